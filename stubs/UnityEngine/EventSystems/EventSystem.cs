// Stand-in for the Unity engine: EventSystem, UIBehaviour and the pointer event data (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;

        public static EventSystem current
        {
            get { return currentSystem != null ? currentSystem : FindObjectOfType<EventSystem>(); }
            set { currentSystem = value; }
        }
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    // Scene-side event wiring component; the code only imports it statically.
    public class EventTrigger : MonoBehaviour
    {
    }
}
