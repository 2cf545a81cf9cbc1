// Stand-in for the NavMeshComponents package's NavMeshSurface: the tops of solid boxes become walkable.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All = 0,
        Children = 2
    }

    public class NavMeshSurface : MonoBehaviour
    {
        public int agentTypeID;
        public CollectObjects collectObjects = CollectObjects.All;
        public LayerMask layerMask = ~0;
        internal List<NavMeshTop> m_Tops = new List<NavMeshTop>();

        // Collects the top face of every solid box (its children's, or all) on its layers; character controllers are not walkable.
        public void BuildNavMesh()
        {
            Collider[] sources = collectObjects == CollectObjects.Children ? GetComponentsInChildren<Collider>() : Object.FindObjectsOfType<Collider>();
            List<NavMeshTop> tops = new List<NavMeshTop>();
            foreach (Collider c in sources)
            {
                if (!c.enabled || c.isTrigger || c is CharacterController || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Box box = c.WorldBox();
                tops.Add(new NavMeshTop { minX = box.min.x, maxX = box.max.x, minZ = box.min.z, maxZ = box.max.z, y = box.max.y });
            }
            m_Tops = tops;
            NavMesh.Add(this);
        }
    }
}
