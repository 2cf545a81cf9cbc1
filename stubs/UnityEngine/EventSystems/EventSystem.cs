// Stand-in for UnityEngine.EventSystems' EventSystem (the current one; the host dispatches the events).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        static EventSystem()
        {
            EngineLoop.OnReset += () => current = null;
        }

        void OnEnable()
        {
            current = this;
        }

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
