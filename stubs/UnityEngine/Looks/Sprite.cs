// Stand-in for UnityEngine's Sprite (a rectangle of a texture).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; private set; }
    }
}
