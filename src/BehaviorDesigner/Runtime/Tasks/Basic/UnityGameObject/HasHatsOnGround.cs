/*
 * A behavior-tree conditional that succeeds when there is an active "Hat"-tagged object this agent
 * could take. With hatIndex -1, any hat counts. Otherwise a hat counts only if its name parses to
 * an index different from the agent's own hatIndex.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has hats on the ground, otherwise Failure.")]
    public class HasHatsOnGround : Conditional
    {
        private PlayerController playerController;

        public HasHatsOnGround()
        {

        }
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            GameObject[] hats = GameObject.FindGameObjectsWithTag("Hat");
            if (playerController.hatIndex == -1)
            {
                return hats.Length > 0 ? TaskStatus.Success : TaskStatus.Failure;
            }

            foreach (var h in hats)
            {
                // Every hat's name must be an integer string. int.Parse throws a FormatException
                // on anything else, such as a name ending in "(Clone)".
                int hatIndex = int.Parse(h.name);
                if (hatIndex != playerController.hatIndex)
                {
                    return TaskStatus.Success;
    
                }
            }

            return TaskStatus.Failure;
        }
    }
}
