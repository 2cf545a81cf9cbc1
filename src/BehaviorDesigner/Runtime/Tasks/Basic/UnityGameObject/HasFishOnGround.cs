/*
 * A behavior-tree conditional that finds GameController's fish and succeeds when it is usable. The
 * fish counts only if it exists, is tagged "Fish" and is active, and in that case it is published
 * through targetGameObject for later tasks. In every other case the shared variable is cleared and
 * the task fails, so readers never see a stale fish.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish on the ground, otherwise Failure.")]
    public class HasFishOnGround : Conditional
    {
        public const string fishTag = "Fish";
        [Tooltip("The Fish On the Ground ")]
        public SharedGameObject targetGameObject;
        public override TaskStatus OnUpdate()
        {
            GameObject fishGameObject = null;

            if (GameController.instance.fish != null)
            {
                fishGameObject = GameController.instance.fish.gameObject;
            }
            // A fish object whose tag is currently something other than "Fish" is treated as
            // absent.
            if (fishGameObject && fishGameObject.tag != fishTag)
            {
                fishGameObject = null;
            }

            // activeSelf reads only the object's own active flag, not whether its parents are
            // active.
            if (fishGameObject && fishGameObject.activeSelf)
            {
                this.targetGameObject.Value = fishGameObject;
            }
            else
            {
                this.targetGameObject.Value = null;
            }

            return (this.targetGameObject.Value != null ? TaskStatus.Success : TaskStatus.Failure);
        }

        public override void OnReset()
        {
            // The shared target is cleared on reset, so a restarted tree starts with no fish.
            this.targetGameObject.Value = null;
        }
    }
}
