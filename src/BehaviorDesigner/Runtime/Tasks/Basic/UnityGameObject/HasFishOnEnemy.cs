/*
 * A behavior-tree conditional that succeeds when any player on a different team currently holds
 * the fish. On every tick it scans GameController's player list and reads each player's hasFish
 * flag.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class HasFishOnEnemy : Conditional
    {
        private PlayerController playerController;

    
        public HasFishOnEnemy()
        {
        
        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            bool hasFishOnEnemy = false;
            foreach (var p in GameController.instance.totalPlayers)
            {
                // The loop stops at the first match, since the result only needs one enemy
                // carrier. An empty player list leaves the flag false and gives Failure.
                if (p.team != playerController.team && p.hasFish)
                {
                    hasFishOnEnemy = true;
                    break;
                }
            }

            return hasFishOnEnemy ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
