// Stand-in for UnityEngine.AI's NavMesh queries, NavMeshHit, NavMeshPath and OffMeshLinkData, on the walkable tops that surfaces built.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
    }

    // There are no off-mesh links, so this is never filled in.
    public struct OffMeshLinkData
    {
        public Vector3 startPos { get; }
        public Vector3 endPos { get; }
    }

    // A walkable rectangle at height y.
    internal struct NavMeshTop
    {
        public float minX, maxX, minZ, maxZ, y;

        public Vector3 Closest(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, minX, maxX), y, Mathf.Clamp(p.z, minZ, maxZ));
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        static readonly List<NavMeshSurface> s_Surfaces = new List<NavMeshSurface>();

        static NavMesh()
        {
            EngineLoop.OnReset += s_Surfaces.Clear;
        }

        internal static void Add(NavMeshSurface surface)
        {
            if (!s_Surfaces.Contains(surface)) s_Surfaces.Add(surface);
        }

        // Every top is of area 0 ("Walkable"); a surface counts while it is enabled on an active object.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            if ((areaMask & 1) == 0) return false;
            s_Surfaces.RemoveAll(s => s == null);
            float best = maxDistance;
            foreach (NavMeshSurface surface in s_Surfaces)
            {
                if (!surface.enabled || !surface.gameObject.activeInHierarchy) continue;
                foreach (NavMeshTop top in surface.m_Tops)
                {
                    Vector3 p = top.Closest(sourcePosition);
                    float d = Vector3.Distance(p, sourcePosition);
                    if (d > best) continue;
                    best = d;
                    hit.position = p;
                    hit.distance = d;
                    hit.hit = true;
                }
            }
            return hit.hit;
        }
    }
}
