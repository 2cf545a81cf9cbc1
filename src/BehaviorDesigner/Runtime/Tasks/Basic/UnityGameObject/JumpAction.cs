/*
 * Starts one jump through PlayerController.Jump when the task begins, then waits for landing. It
 * fails at once if Jump reported that no jump was possible; otherwise it runs until onGround is
 * true and then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    [TaskDescription("Jump")]
    public class JumpAction : Action
    {
        /// <summary>
        /// Result of Jump from OnStart, read by every OnUpdate of the same run.
        /// </summary>
        bool canJump;
        PlayerController playerController;
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
        }

        public override void OnStart()
        {
            canJump = playerController.Jump();
        }

        public override TaskStatus OnUpdate()
        {
            if (!canJump)
                return TaskStatus.Failure;
            
            return playerController.onGround ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}
