// Stand-in for UnityEngine.EventSystems' BaseEventData, PointerEventData and RaycastResult (filled in by the host).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;

        // Settable here: there are no raycasters to give the camera that saw the press.
        public Camera pressEventCamera { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    // What the pointer is over: the object and the world point hit.
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }
}
