// Stand-in for UnityEngine's Physics queries (rays, sphere casts, overlaps) against the colliders' boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Layers here are numbered as first named, so there is no "Ignore Raycast" layer: rays default to all layers.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if ((c.WorldBox().Closest(position) - position).sqrMagnitude <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }

        static List<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            // UseGlobal means Unity's default queriesHitTriggers, which is true.
            bool triggers = query != QueryTriggerInteraction.Ignore;
            List<Collider> result = new List<Collider>();
            foreach (Collider c in PhysicsWorld.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger)) result.Add(c);
            }
            return result;
        }

        // A ray (radius 0) or a sphere swept against each box grown by the radius; boxes it starts in are not hit.
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length == 0f) return false;
            Vector3 dir = direction / length;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Candidates(layerMask, query))
            {
                // Every collider is tested as its box here, unlike Unity, which tests each
                // collider's own shape.
                Box box = c.WorldBox();
                if (radius > 0f && (box.Closest(origin) - origin).sqrMagnitude < radius * radius) continue;
                if (!box.Grown(radius).Ray(origin, dir, out float distance) || distance > best) continue;
                Vector3 at = origin + dir * distance;
                best = distance;
                found = true;
                hitInfo.m_Collider = c;
                hitInfo.m_Point = radius > 0f ? box.Closest(at) : at;
            }
            return found;
        }
    }
}
