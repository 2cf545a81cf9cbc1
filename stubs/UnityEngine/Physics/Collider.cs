// Stand-in for UnityEngine's Collider and BoxCollider (each an axis-aligned box in world space).
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        static Collider()
        {
            PhysicsWorld.Init();
        }

        protected Collider()
        {
            PhysicsWorld.s_Colliders.Add(this);
        }

        // The Rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract Box WorldBox();

        // Rotation is ignored: the box keeps the world axes.
        internal Box BoxAround(Vector3 center, Vector3 halfSize)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 size = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
            return new Box(transform.position + Vector3.Scale(center, scale), Vector3.Scale(halfSize, size));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Box WorldBox()
        {
            return BoxAround(center, size * 0.5f);
        }
    }
}
