/*
 * Puts the agent at rest. OnStart stops the PlayerController's movement and plays the "Idle1"
 * animation, and OnUpdate returns Success on its first tick, so the task ends at once while the
 * animation keeps playing.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    [TaskDescription("Jump")]
    public class IdleAction : Action
    {
        private PlayerController playerController;
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
        }

        public override void OnStart()
        {
            playerController.StopMove();
            playerController.PlayAnimation("Idle1");
        }

        public override TaskStatus OnUpdate()
        {

            return TaskStatus.Success;
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }
    }
}
