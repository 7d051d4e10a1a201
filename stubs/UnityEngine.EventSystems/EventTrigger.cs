// Stand-in for UGUI's UnityEngine.EventSystems.EventTrigger, written for MiniGame: the base of the game's
// EventTriggerListener, which overrides these handlers to call its onClick/onDown/onUp delegates.
// Unity's EventTrigger also runs triggers set up in the editor; there is no editor here, so the base
// handlers do nothing.

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
