// Stand-in for UnityEngine.UI's Graphic (colour and raycast flag of a UI element; nothing is drawn).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }
}
