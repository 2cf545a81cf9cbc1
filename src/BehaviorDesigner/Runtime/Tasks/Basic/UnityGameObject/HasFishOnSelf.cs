/*
 * A behavior-tree conditional that succeeds while this agent's own PlayerController reports
 * hasFish and fails otherwise. The controller is cached in OnAwake, before the first OnUpdate
 * reads it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish on the myself, otherwise Failure.")]
    public class HasFishOnSelf : Conditional
    {
        private PlayerController playerController;

    
        public HasFishOnSelf()
        {
        
        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            return playerController.hasFish ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
