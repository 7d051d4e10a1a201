// Stand-in for UGUI's event handler interfaces in UnityEngine.EventSystems, written for MiniGame: the
// pointer handlers that EventTrigger (and so the game's EventTriggerListener), Button and Toggle implement.

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
