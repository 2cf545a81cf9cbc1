// Stand-in for UnityEngine.AI's NavMeshAgent: straight paths over the walkable tops; it never moves its object.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float height = 2f;
        public float baseOffset;
        public int agentTypeID;
        public int areaMask = NavMesh.AllAreas;
        public bool autoTraverseOffMeshLink = true;
        public bool isStopped;
        bool m_HasPath;
        Vector3 m_Destination;

        // Where the agent stands on the walkable tops.
        Vector3 footPosition { get { return transform.position - Vector3.up * baseOffset; } }

        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled && NavMesh.SamplePosition(footPosition, out NavMeshHit hit, height, areaMask); }
        }

        // No off-mesh links exist.
        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }

        public Vector3 destination
        {
            get { return m_Destination; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            // The path here exists as soon as this returns true, unlike Unity's, which may still
            // be pending.
            if (!isOnNavMesh || !NavMesh.SamplePosition(target, out NavMeshHit hit, Mathf.Infinity, areaMask)) return false;
            m_Destination = hit.position;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
        }

        void OnDisable()
        {
            ResetPath();
        }

        public void CompleteOffMeshLink()
        {
            // Nothing to complete: the agent is never on a link.
        }

        // Corners: where the agent stands now, then the end of the path.
        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath();
                if (m_HasPath) p.m_Corners = new[] { footPosition, m_Destination };
                return p;
            }
        }

        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(footPosition, m_Destination) : 0f; } }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath) return Vector3.zero;
                Vector3 toEnd = m_Destination - footPosition;
                float distance = toEnd.magnitude;
                return distance <= Mathf.Max(stoppingDistance, 0.01f) ? Vector3.zero : toEnd / distance * speed;
            }
        }

        /// <summary>
        /// This velocity changes at once to the desired one, or to zero when stopped, whereas
        /// Unity's agent speeds up and slows down by its acceleration.
        /// </summary>
        public Vector3 velocity { get { return isStopped ? Vector3.zero : desiredVelocity; } }
    }
}
