/*
 * A behavior-tree conditional that succeeds when any player on a different team stands within 30
 * units of this agent. It scans GameController's shared player list on every tick and fails
 * otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has enemy Alive, otherwise Failure.")]
    public class HasEnemyInDistance : Conditional
    {
        private PlayerController playerController;


        public HasEnemyInDistance()
        {

        }
        public override void OnAwake()
        {
            // The controller is cached once here and OnUpdate depends on it, so the owning object
            // must carry a PlayerController.
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            bool hasEnemyInDistance = false;
            foreach (var p in GameController.instance.totalPlayers)
            {
                // The distance is a full 3D distance, so a height difference counts. The test is
                // strict, so an enemy exactly 30 units away does not count.
                if (p.team != playerController.team && Vector3.Distance(p.transform.position, playerController.transform.position) < 30)
                {
                    hasEnemyInDistance = true;
                    break;
                }
            }

            return hasEnemyInDistance ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
