// Stand-in for Behavior Designer Movement's NavMeshMovement (base of the tasks that walk a NavMeshAgent).
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public abstract class NavMeshMovement : Action
    {
        public SharedFloat arriveDistance = 0.2f;
        public SharedBool stopOnTaskEnd = true;
        protected NavMeshAgent navMeshAgent;

        // Unit vector, flat, from the penguin toward the next corner of the agent's path.
        protected Vector3 direction
        {
            get
            {
                Vector3[] corners = navMeshAgent.path.corners;
                if (corners.Length < 2)
                {
                    return Vector3.zero;
                }
                Vector3 toCorner = corners[1] - transform.position;
                toCorner.y = 0f;
                return toCorner.normalized;
            }
        }

        public override void OnAwake()
        {
            navMeshAgent = gameObject.GetComponentInChildren<NavMeshAgent>(true);
        }

        protected bool SetDestination(Vector3 destination)
        {
            navMeshAgent.isStopped = false;
            return navMeshAgent.SetDestination(destination);
        }

        /// <summary>
        /// Unlike Behavior Designer's NavMeshMovement, which treats the distance as infinite while
        /// the agent's path is still pending, this stub reads remainingDistance directly.
        /// </summary>
        protected bool HasArrived()
        {
            return navMeshAgent.remainingDistance <= arriveDistance.Value;
        }

        protected void Stop()
        {
            navMeshAgent.isStopped = true;
        }

        public override void OnEnd()
        {
            if (stopOnTaskEnd.Value)
            {
                Stop();
            }
        }

        public override void OnReset()
        {
            arriveDistance = 0.2f;
            stopOnTaskEnd = true;
        }
    }
}
