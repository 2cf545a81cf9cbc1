/*
 * Follows the GameObject in the shared target, moving only while it is at least moveDistance away.
 * The inherited SetDestination finds the path, and its direction is passed to
 * PlayerController.aiMoveDirection. When the agent comes back within range, it stops the path,
 * plays Idle0 once and halts the controller. hasMoved switches between the running and idle
 * phases, so each animation starts once per transition. The task fails only when target or its
 * value is null; otherwise it keeps running.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskDescription("Follows the specified target using the Unity NavMesh.")]
    [TaskCategory("Movement")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    public class FollowTarget : NavMeshMovement
    {
        public SharedGameObject target;
        private bool hasMoved = false;
        private PlayerController playerController = null;
        private Animator animator = null;

        [Tooltip("Start moving towards the target if the target is further than the specified distance")]
        public float moveDistance = 10;
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
            animator = GetComponent<Animator>();
        }

        public override void OnStart()
        {
            base.OnStart();
            hasMoved = false;
        }
        public override TaskStatus OnUpdate()
        {
            if (target == null || target.Value == null)
                return TaskStatus.Failure;
            var moveTargetPosition = target.Value.transform.position;

            if ((moveTargetPosition - transform.position).magnitude >= moveDistance)
            {

                if (SetDestination(moveTargetPosition))
                    playerController.aiMoveDirection = direction;
                else
                    playerController.aiMoveDirection = Vector3.zero;
                if (!hasMoved )
                {
                    playerController.PlayAnimation("Run");
                }
                // Marks the running phase, so later updates skip replaying Run.
                hasMoved = true;
            }
            else
            {
                if (hasMoved)
                {
                    if ((moveTargetPosition - transform.position).magnitude < moveDistance)
                    {
                        // The NavMesh path is stopped before the controller itself, and Idle0
                        // plays only on this running-to-idle transition.
                        Stop();

                        if (hasMoved)
                        {
                            playerController.PlayAnimation("Idle0");
                        }
                        playerController.StopMove();
                        hasMoved = false;
                    }
                }

                if (!hasMoved)
                {
                    // In the idle phase, the controller is stopped on every update so the agent
                    // stays put while the target remains close.
                    playerController.StopMove();
                }
            }
            return TaskStatus.Running;
        }
        public override void OnReset()
        {
            base.OnReset();
            moveDistance = 10;
        }
    }
}
