// Stand-in for a NavMeshSurface's data baked in the editor: the surface is built as the scene opens.
using UnityEngine;
using UnityEngine.AI;

public class NavMeshBake : MonoBehaviour
{
    void Awake()
    {
        GetComponent<NavMeshSurface>().BuildNavMesh();
    }
}
