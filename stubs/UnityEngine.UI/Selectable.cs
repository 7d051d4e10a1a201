// Stand-in for UGUI's UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup and Slider, written for MiniGame
// from its windows: they switch interactable and transition, set Toggle.isOn (which fires onValueChanged when
// it changes, as HomeWindowView's page toggles need; their ToggleGroup keeps one of them on) and Slider.value.
// A touch (UnityStubs.Touch) switches a Toggle when the component is active and interactable; a Button takes
// the click (the game listens to none of its clicks, so nothing follows).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None
        }

        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        // How the look follows the state; there is no look here, so it is only kept.
        public Transition transition { get; set; }

        public virtual bool IsInteractable()
        {
            return _interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        // A change (not a write of the same value) calls onValueChanged with the new value.
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                Transform parent = transform.parent;
                if (_isOn && parent != null && parent.GetComponent<ToggleGroup>() != null)
                {
                    // One on at a time in a group: the others switch off first (and fire with false).
                    for (int i = 0; i < parent.childCount; i++)
                    {
                        Toggle other = parent.GetChild(i).GetComponent<Toggle>();
                        if (other != null && other != this)
                        {
                            other.isOn = false;
                        }
                    }
                }
                if (_onValueChanged != null)
                {
                    _onValueChanged.Invoke(_isOn);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (isOn && transform.parent != null && transform.parent.GetComponent<ToggleGroup>() != null)
            {
                // A group keeps its one toggle on (allowSwitchOff off, as the home pages have it).
                return;
            }
            isOn = !isOn;
        }
    }

    // The toggles under the node that carries it (the prefab text has no references, so a Toggle's group
    // is the ToggleGroup on its parent) switch each other off.
    public class ToggleGroup : UIBehaviour
    {
    }

    public class Slider : Selectable
    {
        private float _value;

        // From 0 to 1 (the slider's default range).
        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }
}
