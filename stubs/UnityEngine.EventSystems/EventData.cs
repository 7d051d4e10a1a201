// Stand-in for UGUI's event data, UnityEngine.EventSystems.BaseEventData and PointerEventData, written
// for MiniGame: what EventTrigger's and the other pointer handlers receive (NoviceGuideView passes null).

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
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        // Screen position of the finger, in pixels from the bottom left.
        public Vector2 position { get; set; }
    }
}
