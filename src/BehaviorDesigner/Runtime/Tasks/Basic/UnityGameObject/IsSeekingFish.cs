/*
 * A behavior-tree conditional that reports this agent's PlayerController.isSeekingFish flag. It
 * succeeds when the flag is true and fails when it is false.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class IsSeekingFish : Conditional
    {
        public float randomProbability = 0;
        private PlayerController playerController;


        public IsSeekingFish()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            return (playerController.isSeekingFish) ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
