/*
 * A behavior-tree conditional that asks the agent's PlayerController whether there is water ahead.
 * It passes transform.forward and 10 to hasWaterInFrontOfMe and succeeds when that call returns
 * true.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if Water Area AheadOfMe")]
    public class IsWaterAheadOfMe : Conditional
    {
        private PlayerController playerController;

        public IsWaterAheadOfMe()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            if (playerController.hasWaterInFrontOfMe(transform.forward, 10))
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
