// Stand-in for the physics simulation step: rigidbodies falling and resting on boxes, trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders meet only as these axis-aligned boxes, so rotation and collider shape play no
    /// part, unlike Unity, which tests each collider's real geometry.
    /// </summary>
    internal struct Box
    {
        public Vector3 min;
        public Vector3 max;

        public Box(Vector3 center, Vector3 halfSize)
        {
            min = center - halfSize;
            max = center + halfSize;
        }

        public Vector3 center { get { return (min + max) * 0.5f; } }

        public Vector3 Closest(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        public bool OverlapsOn(Box o, int axis, float margin)
        {
            return min[axis] < o.max[axis] - margin && o.min[axis] < max[axis] - margin;
        }

        public bool Overlaps(Box o, float margin)
        {
            return OverlapsOn(o, 0, margin) && OverlapsOn(o, 1, margin) && OverlapsOn(o, 2, margin);
        }

        public Box Grown(float r)
        {
            Vector3 g = new Vector3(r, r, r);
            return new Box { min = min - g, max = max + g };
        }

        public Box Moved(Vector3 d)
        {
            return new Box { min = min + d, max = max + d };
        }

        public Box Union(Box o)
        {
            return new Box { min = Vector3.Min(min, o.min), max = Vector3.Max(max, o.max) };
        }

        // Distance along a unit ray to where it enters the box; a ray that starts inside does not hit.
        public bool Ray(Vector3 origin, Vector3 dir, out float distance)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            distance = 0f;
            for (int a = 0; a < 3; a++)
            {
                if (dir[a] == 0f)
                {
                    if (origin[a] < min[a] || origin[a] > max[a]) return false;
                    continue;
                }
                float t1 = (min[a] - origin[a]) / dir[a];
                float t2 = (max[a] - origin[a]) / dir[a];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter)
                {
                    enter = t1;
                    axis = a;
                }
                exit = Mathf.Min(exit, t2);
            }
            if (axis < 0 || enter < 0f || enter > exit) return false;
            distance = enter;
            return true;
        }
    }

    internal static class PhysicsWorld
    {
        internal struct Contact
        {
            public Collider collider;
            public Vector3 point;
            public Vector3 normal;
        }

        const float Margin = 1e-4f;
        /// <summary>
        /// One friction serves every resting contact and nothing bounces, unlike Unity, which
        /// combines the physic materials of both colliders.
        /// </summary>
        const float Friction = 0.6f;
        static bool s_Ready;
        // Every collider made since the last reset; destroyed ones are dropped as they are found.
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        static Dictionary<(int, int), (Collider, Collider)> s_Triggers = new Dictionary<(int, int), (Collider, Collider)>();
        static HashSet<(int, int)> s_Touching = new HashSet<(int, int)>();

        internal static void Init()
        {
            if (s_Ready) return;
            s_Ready = true;
            EngineLoop.BeforeUpdate += StepBodies;
            EngineLoop.AfterUpdate += CheckTriggers;
            EngineLoop.OnReset += () =>
            {
                s_Colliders.Clear();
                s_Triggers.Clear();
                s_Touching.Clear();
            };
        }

        // Enabled colliders on active scene objects (not prefabs), in the order they were made.
        internal static List<Collider> Colliders()
        {
            s_Colliders.RemoveAll(c => c == null);
            List<Collider> result = new List<Collider>();
            foreach (Collider c in s_Colliders)
            {
                if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.scene.IsValid()) result.Add(c);
            }
            return result;
        }

        // Moves a box by motion, x and z first, then y, against the solid boxes that are not its own; returns the motion made.
        // Across: it stops at a box's face, steps onto boxes no higher than step, and passes out of boxes it is already in.
        // Down: it stands on the highest top between its new bottom and sink above its old one.
        internal static Vector3 Sweep(Box box, Vector3 motion, Func<Collider, bool> own, float step, float sink, List<Contact> contacts)
        {
            List<Collider> solids = new List<Collider>();
            List<Box> boxes = new List<Box>();
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || own(c)) continue;
                solids.Add(c);
                boxes.Add(c.WorldBox());
            }
            Vector3 moved = Vector3.zero;
            foreach (int axis in new[] { 0, 2 })
            {
                float d = motion[axis];
                if (d == 0f) continue;
                int hit = -1;
                for (int i = 0; i < boxes.Count; i++)
                {
                    Box o = boxes[i];
                    if (box.Overlaps(o, Margin) || !box.OverlapsOn(o, 1, Margin) || !box.OverlapsOn(o, 2 - axis, Margin)) continue;
                    if (o.max.y <= box.min.y + step) continue;
                    float gap = d > 0f ? o.min[axis] - box.max[axis] : o.max[axis] - box.min[axis];
                    if (d > 0f ? gap >= -Margin && gap < d : gap <= Margin && gap > d)
                    {
                        d = d > 0f ? Mathf.Max(gap, 0f) : Mathf.Min(gap, 0f);
                        hit = i;
                    }
                }
                Vector3 delta = Vector3.zero;
                delta[axis] = d;
                box = box.Moved(delta);
                moved += delta;
                if (hit >= 0)
                {
                    Vector3 normal = Vector3.zero;
                    normal[axis] = motion[axis] > 0f ? -1f : 1f;
                    contacts.Add(new Contact { collider = solids[hit], point = boxes[hit].Closest(box.center), normal = normal });
                }
            }
            float dy = motion.y;
            int under = -1;
            for (int i = 0; i < boxes.Count; i++)
            {
                Box o = boxes[i];
                if (!box.OverlapsOn(o, 0, Margin) || !box.OverlapsOn(o, 2, Margin)) continue;
                if (motion.y <= 0f)
                {
                    if (o.max.y > box.min.y + dy && o.max.y <= box.min.y + sink && (under < 0 || o.max.y > boxes[under].max.y)) under = i;
                }
                else if (o.min.y >= box.max.y - Margin && o.min.y < box.max.y + dy)
                {
                    dy = Mathf.Max(o.min.y - box.max.y, 0f);
                    under = i;
                }
            }
            if (under >= 0 && motion.y <= 0f) dy = boxes[under].max.y - box.min.y;
            box = box.Moved(new Vector3(0f, dy, 0f));
            moved.y = dy;
            if (under >= 0)
            {
                Vector3 normal = motion.y <= 0f ? Vector3.up : Vector3.down;
                contacts.Add(new Contact { collider = solids[under], point = boxes[under].Closest(box.center), normal = normal });
            }
            return moved;
        }

        /// <summary>
        /// Advances bodies by Time.deltaTime on each call, where Unity moves them in fixed steps of
        /// Time.fixedDeltaTime. Rotation and drag are never simulated here, while Unity turns
        /// bodies on contact and applies Rigidbody.drag.
        /// </summary>
        static void StepBodies()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            HashSet<(int, int)> touching = new HashSet<(int, int)>();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                Vector3 acceleration = rb.m_Acceleration;
                rb.m_Acceleration = Vector3.zero;
                if (rb.useGravity) acceleration += Physics.gravity;
                ConstantForce constant = rb.GetComponent<ConstantForce>();
                if (constant != null && constant.enabled) acceleration += constant.force / rb.mass;
                rb.velocity += acceleration * dt;

                Collider first = null;
                Box body = default;
                foreach (Collider c in Colliders())
                {
                    if (c.isTrigger || c.attachedRigidbody != rb) continue;
                    body = first == null ? c.WorldBox() : body.Union(c.WorldBox());
                    if (first == null) first = c;
                }
                if (first == null)
                {
                    rb.transform.position += rb.velocity * dt;
                    continue;
                }
                List<Contact> contacts = new List<Contact>();
                rb.transform.position += Sweep(body, rb.velocity * dt, c => c.attachedRigidbody == rb, 0f, (body.max.y - body.min.y) * 0.5f, contacts);
                Vector3 v = rb.velocity;
                foreach (Contact contact in contacts)
                {
                    if (contact.normal.y > 0.5f)
                    {
                        v.y = Mathf.Max(v.y, 0f);
                        // Sliding friction from what presses it down.
                        Vector3 across = new Vector3(v.x, 0f, v.z);
                        float speed = across.magnitude;
                        float slow = Friction * Mathf.Max(-acceleration.y, 0f) * dt;
                        across = speed > slow ? across * ((speed - slow) / speed) : Vector3.zero;
                        v.x = across.x;
                        v.z = across.z;
                    }
                    else if (contact.normal.y < -0.5f)
                    {
                        v.y = Mathf.Min(v.y, 0f);
                    }
                    else if (contact.normal.x != 0f)
                    {
                        v.x = 0f;
                    }
                    else
                    {
                        v.z = 0f;
                    }
                    (int, int) key = (rb.GetInstanceID(), contact.collider.GetInstanceID());
                    touching.Add(key);
                    if (s_Touching.Contains(key)) continue;
                    // Only OnCollisionEnter is sent here, while Unity also sends OnCollisionStay
                    // as long as contact lasts and OnCollisionExit when it ends.
                    rb.gameObject.SendMessage("OnCollisionEnter", new Collision(contact.collider), SendMessageOptions.DontRequireReceiver);
                    contact.collider.gameObject.SendMessage("OnCollisionEnter", new Collision(first), SendMessageOptions.DontRequireReceiver);
                }
                rb.velocity = v;
            }
            s_Touching = touching;
        }

        // Trigger messages for pairs with a trigger whose boxes began or ceased to overlap; one of the two must move
        // as a body (a Rigidbody on it or a parent, or a CharacterController).
        static void CheckTriggers()
        {
            List<Collider> all = Colliders();
            int n = all.Count;
            Box[] boxes = new Box[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                boxes[i] = all[i].WorldBox();
                bodies[i] = all[i].attachedRigidbody;
            }
            Dictionary<(int, int), (Collider, Collider)> now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    if (!boxes[i].Overlaps(boxes[j], 0f)) continue;
                    int ida = a.GetInstanceID(), idb = b.GetInstanceID();
                    now[ida < idb ? (ida, idb) : (idb, ida)] = (a, b);
                }
            }
            Dictionary<(int, int), (Collider, Collider)> before = s_Triggers;
            s_Triggers = now;
            foreach (KeyValuePair<(int, int), (Collider, Collider)> pair in before)
            {
                if (!now.ContainsKey(pair.Key)) Send("OnTriggerExit", pair.Value.Item1, pair.Value.Item2);
            }
            // Pairs that are still overlapping get no message, unlike Unity, which sends
            // OnTriggerStay to both objects every physics step.
            foreach (KeyValuePair<(int, int), (Collider, Collider)> pair in now)
            {
                if (!before.ContainsKey(pair.Key)) Send("OnTriggerEnter", pair.Value.Item1, pair.Value.Item2);
            }
        }

        static void Send(string message, Collider a, Collider b)
        {
            if (a != null && a.gameObject.activeInHierarchy) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (b != null && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
