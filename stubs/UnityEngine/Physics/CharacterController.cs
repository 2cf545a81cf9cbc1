// Stand-in for UnityEngine's CharacterController (a box that moves, climbs steps and stops at solid boxes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public float stepOffset = 0.3f;

        /// <summary>
        /// The controller collides as a box built from radius and height here, unlike Unity's
        /// capsule.
        /// </summary>
        internal override Box WorldBox()
        {
            return BoxAround(center, new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius));
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
            Box box = WorldBox();
            List<PhysicsWorld.Contact> contacts = new List<PhysicsWorld.Contact>();
            float sink = Mathf.Max(stepOffset, (box.max.y - box.min.y) * 0.5f);
            Vector3 moved = PhysicsWorld.Sweep(box, motion, c => c.gameObject == gameObject, stepOffset, sink, contacts);
            transform.position += moved;
            CollisionFlags flags = CollisionFlags.None;
            foreach (PhysicsWorld.Contact contact in contacts)
            {
                flags |= contact.normal.y > 0.5f ? CollisionFlags.Below : contact.normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
            }
            foreach (PhysicsWorld.Contact contact in contacts)
            {
                ControllerColliderHit hit = new ControllerColliderHit(contact.collider, contact.point, contact.normal);
                gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
            }
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        readonly Collider m_Collider;
        readonly Vector3 m_Point;
        readonly Vector3 m_Normal;

        internal ControllerColliderHit(Collider collider, Vector3 point, Vector3 normal)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
        }

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
    }
}
