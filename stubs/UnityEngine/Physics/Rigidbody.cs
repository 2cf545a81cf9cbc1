// Stand-in for UnityEngine's Rigidbody, ConstantForce and Collision (gravity, forces, resting on boxes).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum CollisionDetectionMode
    {
        ContinuousDynamic = 2
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        // Every move is swept, so all modes behave alike.
        public CollisionDetectionMode collisionDetectionMode;
        bool m_IsKinematic;
        // Force / mass and accelerations added since the last step.
        internal Vector3 m_Acceleration;

        static Rigidbody()
        {
            PhysicsWorld.Init();
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                m_IsKinematic = value;
                if (value)
                {
                    velocity = Vector3.zero;
                    m_Acceleration = Vector3.zero;
                }
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            switch (mode)
            {
                case ForceMode.Force:
                    m_Acceleration += force / mass;
                    break;
                case ForceMode.Acceleration:
                    m_Acceleration += force;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
            }
        }
    }

    /// <summary>
    /// Only force is applied, while Unity's ConstantForce also has relativeForce, torque and
    /// relativeTorque.
    /// </summary>
    public class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    /// <summary>
    /// Offers only gameObject, unlike Unity's Collision, which also gives contacts, collider,
    /// rigidbody and relativeVelocity.
    /// </summary>
    public class Collision
    {
        readonly Collider m_Collider;

        internal Collision(Collider collider)
        {
            m_Collider = collider;
        }

        public GameObject gameObject { get { return m_Collider.gameObject; } }
    }
}
