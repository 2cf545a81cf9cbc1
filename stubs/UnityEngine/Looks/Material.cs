// Stand-in for UnityEngine's Material and Shader (a material's colour; shaders are only names).
namespace UnityEngine
{
    public class Shader : Object
    {
        // Every shader name is taken as built in.
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        // Instance id of the renderer that made this copy for itself (0: a shared material).
        internal int instanceOwner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
        }
    }
}
