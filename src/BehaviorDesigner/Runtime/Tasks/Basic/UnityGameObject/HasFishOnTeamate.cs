/*
 * A behavior-tree conditional that succeeds when any player on this agent's team holds the fish.
 * It scans GameController's player list on every tick and stops at the first carrier.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class HasFishOnTeamate : Conditional
    {
        private PlayerController playerController;


        public HasFishOnTeamate()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            bool hasFishOnTeamate = false;
            foreach (var p in GameController.instance.totalPlayers)
            {
                // This agent is not excluded here, because the test is only team equality. The
                // task therefore also succeeds when the agent itself carries the fish.
                if (p.team == playerController.team && p.hasFish)
                {
                    hasFishOnTeamate = true;
                    break;
                }
            }

            return hasFishOnTeamate ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
