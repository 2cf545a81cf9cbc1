/*
 * Behavior tree action that walks the agent to a NavMesh point picked by
 * NavMeshUtility.RandomPoint within 20 units of its position. It steers through
 * PlayerController.aiMoveDirection rather than a NavMeshAgent path. OnStart tries to pick the
 * point, and OnUpdate retries while target is still Vector3.zero. Each update re-aims at the point
 * and succeeds within 1 unit, stopping the controller. Vector3.zero is the "no point yet" marker
 * shared by both methods.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    [TaskDescription("Jump")]
    public class GotoClosestNavMeshPoint : Action
    {
        private Animator animator;
        private PlayerController playerController;
        /// <summary>
        /// Chosen destination; Vector3.zero means none has been found, so a point exactly at the
        /// world origin counts as missing.
        /// </summary>
        private Vector3 target;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
            animator = GetComponent<Animator>();
        }

        public override void OnStart()
        {
            base.OnStart();
            Vector3 meshPoint;
            if (NavMeshUtility.RandomPoint(transform.position, 20f, out meshPoint))
            {
                target = meshPoint;
                playerController.PlayAnimation("Run");
                // The raw offset is passed, not a normalized direction; OnUpdate recomputes it
                // every update as the agent moves.
                playerController.aiMoveDirection = meshPoint - transform.position;
            }

        }


        public override TaskStatus OnUpdate()
        {
            Vector3 meshPoint;
            if (target == Vector3.zero && NavMeshUtility.RandomPoint(transform.position, 20f, out meshPoint))
            {
                Debug.LogError("goto closest navmesh Point");
                target = meshPoint;
                playerController.PlayAnimation("Run");
                playerController.aiMoveDirection = meshPoint - transform.position;
            }
            if (target != Vector3.zero)
            {
                
                playerController.aiMoveDirection = target - transform.position;
                // Example: agent at (0,0,0) and target at (0.6,0,0.6) gives a distance of about
                // 0.85, so the controller stops and the task returns Success.
                if (Vector3.Distance(transform.position, target) < 1f)
                {
                    playerController.StopMove();
                    return TaskStatus.Success;
                }
            }
            else
            {
                // No point was found this update, so the agent is held still and the task keeps
                // Running to retry the pick next update.
                playerController.StopMove();
            }
            return TaskStatus.Running;
        }
    }
}
