// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and ParticleSystemRenderer (materials and sorting; nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        // Unity's rule: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial.instanceOwner != GetInstanceID())
                {
                    sharedMaterial = new Material(sharedMaterial);
                    sharedMaterial.name += " (Instance)";
                    sharedMaterial.instanceOwner = GetInstanceID();
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
