/*
 * A behavior-tree conditional that succeeds when at least one threatening enemy is bearing down on
 * this agent. An enemy counts when it is on another team, is not holding the fish, can be
 * controlled, is within 20 units, has momentum above 10 and faces the agent.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class IsBeSurrounded : Conditional
    {
        private PlayerController playerController;

        public IsBeSurrounded()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            int hasEnemySurroundingCount = 0;
            foreach (var p in GameController.instance.totalPlayers)
            {

                if (p.team != playerController.team && !p.hasFish && p.canControl) //check Enemy Or not.
                {
                    // A dot product above 0.8 means the enemy's forward direction is within about
                    // 36.9 degrees of the direction to this agent. Momentum is mass times
                    // horizontal speed, so mass 2 at speed 6 gives 12 and passes, while mass 2 at
                    // speed 4 gives 8 and fails.
                    if (Vector3.Dot(p.transform.forward, (playerController.transform.position - p.transform.position).normalized) > 0.8f &&
                p.mass * p.currentHorizontalVelocityLength > 10f)
                    {
                        if (Vector3.Distance(p.transform.position, playerController.transform.position) < 20)
                        {
                            hasEnemySurroundingCount++;
                        }
                    }
                }
            }

            return hasEnemySurroundingCount >= 1 ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
