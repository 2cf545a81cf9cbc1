/*
 * Moves the agent toward the midpoint between itself and the controllable opponent nearest to the
 * player held in target. It steers along the inherited NavMesh path via
 * PlayerController.aiMoveDirection. Target() recomputes this destination every update, uses the
 * agent's own position when no opponent exists, and substitutes a cached grounded point when the
 * midpoint is off the NavMesh. On arrival, it may jump or walk toward the protected player itself,
 * given by RealTarget(), and then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using System.Linq;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskDescription("Seek the target specified using the Unity NavMesh.")]
    [TaskCategory("Movement")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=3")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}SeekIcon.png")]
    public class ProtectAction : NavMeshMovement
    {
        [Tooltip("The GameObject that the agent is seeking")]
        public SharedGameObject target;
        [Tooltip("If target is null then use the target position")]
        public SharedVector3 targetPosition;

        Animator animator; 
        PlayerController playerController;
        PlayerController targetPlayerController;
        /// <summary>
        /// Grounded substitute for an off-NavMesh destination, kept until an on-mesh destination
        /// clears it; Vector3.zero means none.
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
            groundedPoint = Vector3.zero;
            // Without a target OnUpdate fails.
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
            if ( target == null || target.Value == null||targetPlayerController==null)
                return TaskStatus.Failure;
            if (HasArrived())
            {
                if (animator)
                    animator.PlayInFixedTime("Idle0", 0, 0);

                // This applies only when the last destination was off the NavMesh: the agent steps
                // toward the protected player unless water lies within 10 units ahead or under
                // that player.
                if (groundedPoint != Vector3.zero)
                {
                    if (!playerController.hasWaterInFrontOfMe((RealTarget() - transform.position).normalized, 10)&&!NavMeshUtility.IsAboveWater(RealTarget()))
                    {
                        // Jump when the protected player stands higher than the grounded point;
                        // otherwise walk the remaining offset.
                        if (RealTarget().y > groundedPoint.y)
                        {
                            playerController.Jump((RealTarget() - transform.position).normalized);
                        }
                        else
                            playerController.aiMoveDirection = (RealTarget() - transform.position);
                    }
                    else
                    {
                        // With water ahead, the controller stops and the task still returns
                        // Success.
                        playerController.StopMove();
                    }



                }
                return TaskStatus.Success;
            }
            var destination = Target();
            // A zero destination means no valid target, so the agent gets a zero direction.
            if (destination != Vector3.zero && SetDestination(destination))
            {
                playerController.aiMoveDirection = direction;

            }
            else
                playerController.aiMoveDirection = Vector3.zero;

            return TaskStatus.Running;
        }
        /// <summary>
        /// Position of the protected player itself; targetPosition.Value is read only when target
        /// holds no object.
        /// </summary>
        private Vector3 RealTarget()
        {
            Vector3 ret;
            if (target.Value != null)
                ret = target.Value.transform.position;
            else
                ret = targetPosition.Value;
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
            {
                // Example: this agent at (0,0,0) and the opponent nearest to the protected player
                // at (10,0,4) give a destination of (5,0,2). The point is recomputed every update,
                // so it shifts as both players move.
                var attacker = GameController.instance.totalPlayers.Where(a => a.team != playerController.team && a.canControl).OrderBy(a => Vector3.Distance(targetPlayerController.transform.position, a.transform.position)).FirstOrDefault();
                if (attacker)
                    destination = (attacker.transform.position + playerController.transform.position) * 0.5f;
                else
                    destination = playerController.transform.position;
            }
            if (NavMeshUtility.IsOnNavMesh(destination))
            {
                groundedPoint = Vector3.zero;
                return destination;
            }
            else
            {
                Vector3 candidate;
                // The lookup runs only while no grounded point is stored; a failed lookup leaves
                // the raw destination in use.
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
