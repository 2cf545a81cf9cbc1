/*
 * Chases another player by heading for a point ahead of it, taken from
 * targetPlayerController.getNextPathPosition for this agent's team. It steers with the inherited
 * NavMesh direction. Target() picks that point and caches it in lastNextPathPosition; when the
 * point is off the NavMesh, it swaps in a grounded point from NavMeshUtility.getGroundedPoint,
 * kept in groundedPoint. On arrival, OnUpdate uses RealTarget(), the uncorrected point, to jump,
 * walk the last stretch or stop before water, then succeeds. Both cached vectors use Vector3.zero
 * as "not set" and are cleared in OnStart.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskDescription("Seek the target specified using the Unity NavMesh.")]
    [TaskCategory("Movement")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=3")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}SeekIcon.png")]
    public class InterceptAction : NavMeshMovement
    {
        [Tooltip("The GameObject that the agent is seeking")]
        public SharedGameObject target;
        [Tooltip("If target is null then use the target position")]
        public SharedVector3 targetPosition;

        Animator animator; 
        PlayerController playerController;
        PlayerController targetPlayerController;
        /// <summary>
        /// Cached intercept point. Target() keeps it while the target player is less than 10 units
        /// farther away than the point, and the arrival branch clears it.
        /// </summary>
        Vector3 lastNextPathPosition;
        /// <summary>
        /// Grounded substitute for an off-NavMesh intercept point; once set, it is reused until an
        /// on-mesh destination clears it.
        /// </summary>
        Vector3 groundedPoint;
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
            animator = GetComponent<Animator>();
        }
        public override void OnStart()
        {
            base.OnStart();
            playerController.PlayAnimation("Run");
            lastNextPathPosition = Vector3.zero;
            groundedPoint = Vector3.zero;
            // Looked up once per run; a target without a PlayerController makes OnUpdate fail.
            if (target.Value != null)
                targetPlayerController = target.Value.GetComponent<PlayerController>();
            // The first path is requested only while the agent stands on the NavMesh.
            if (navMeshAgent.isOnNavMesh)
            {
                SetDestination(Target());
            }
        }
        public override TaskStatus OnUpdate()
        {
            if ( target == null || target.Value == null || targetPlayerController == null)
                return TaskStatus.Failure;
            // HasArrived comes from NavMeshMovement; every branch below ends the chase with
            // Success.
            if (HasArrived())
            {

                if (animator)
                    animator.PlayInFixedTime("Idle0", 0, 0);

                // groundedPoint is non-zero only when the real destination was off the
                // NavMesh and a grounded substitute was used. From there the agent jumps up or
                // walks the rest of the way unless water lies ahead.
                if (groundedPoint != Vector3.zero)
                {
                    // The agent stops instead if a water check within 10 units along the direction
                    // to the real point hits, or if the real point itself is above water.
                    if (!playerController.hasWaterInFrontOfMe((RealTarget() - transform.position).normalized, 10)&&!NavMeshUtility.IsAboveWater(RealTarget()))
                    {
                        // Example: a grounded point at y 0 and a real point at y 1.5 make the
                        // agent jump; a real point not above y 0 is walked to.
                        if (RealTarget().y > groundedPoint.y)
                        {
                            playerController.Jump((RealTarget() - transform.position).normalized);
                        }
                        else
                            playerController.aiMoveDirection = (RealTarget() - transform.position);
                    }
                    else
                    {
                        playerController.SetHorizontalVelocity(Vector3.zero);
                        playerController.StopMove();
                    }



                }
                else
                {
                    playerController.SetHorizontalVelocity(Vector3.zero);
                    playerController.StopMove();
                }

                // Clearing the cache makes the next run ask getNextPathPosition again.
                lastNextPathPosition = Vector3.zero;
                return TaskStatus.Success;
            }
            var destination = Target();
            // Vector3.zero means no usable target, so the agent gets a zero direction instead of a
            // path to the world origin.
            if (destination != Vector3.zero && SetDestination(destination))
            {
                playerController.aiMoveDirection = direction;

            }
            else
                playerController.aiMoveDirection = Vector3.zero;
            playerController.PlayAnimation("Run");
            return TaskStatus.Running;
        }
        /// <summary>
        /// Returns the cached intercept point, or asks getNextPathPosition and caches the answer.
        /// Unlike Target(), it never substitutes a grounded point and never refreshes the cache by
        /// distance.
        /// </summary>
        private Vector3 RealTarget()
        {
            Vector3 ret;
            if (targetPlayerController == null)
            {
                ret = target.Value.transform.position + target.Value.transform.forward * 6f;
            }
            else
                if (lastNextPathPosition != Vector3.zero)
                ret = lastNextPathPosition;
            else
            {
                ret = targetPlayerController.getNextPathPosition(playerController.team);
                lastNextPathPosition = ret;
            }

            return ret;


        }
        private Vector3 Target()
        {
            if (target == null || target.Value == null || targetPlayerController == null)
                return Vector3.zero;
            Vector3 destination;
            if (targetPlayerController == null)
            {
                destination = this.target.Value.transform.position + this.target.Value.transform.forward * 6f;
            }
            else
                if (lastNextPathPosition != Vector3.zero && Vector3.Distance(targetPlayerController.transform.position, transform.position) - Vector3.Distance(lastNextPathPosition, transform.position) < 10f)
                destination = lastNextPathPosition;
            else
            {
                // The cache is kept while (distance to target player) minus (distance to cached
                // point) is under 10. Example: target 30 away and point 25 away gives 5, so the
                // point is kept; target 40 away and point 25 away gives 15, so a new point is
                // fetched and cached.
                destination = targetPlayerController.getNextPathPosition(playerController.team);
                lastNextPathPosition = destination;
            }



            // An on-mesh destination is used as it is and drops any grounded substitute.
            if (NavMeshUtility.IsOnNavMesh(destination))
            {
                groundedPoint = Vector3.zero;
                return destination;
            }
            else
            {
                Vector3 candidate;
                // The grounded point is looked up only while none is stored; if the lookup fails,
                // the raw off-mesh destination is returned to SetDestination.
                if (groundedPoint == Vector3.zero && NavMeshUtility.getGroundedPoint(destination, out candidate))
                {
                    groundedPoint = candidate;
                }
                if (groundedPoint != Vector3.zero)
                {
                    destination = groundedPoint;
                }
            }


            return destination;

        }
        public override void OnReset()
        {
            base.OnReset();
            target = null;
            targetPosition = Vector3.zero;
        }
    }
}
