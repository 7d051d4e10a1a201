// Stand-in for the phone's touch screen as UGUI's input module reads it, written for MiniGame for the
// host (stubs/Player, tests): UnityStubs.Touch puts a finger on a UI object and sends the pointer events
// to it as Unity's event system does on a phone: down when the finger lands, then up and click (when
// it is lifted over the object it pressed). Each event goes to the first object, from the touched one
// up through its parents, that has an active and enabled handler for it (EventTrigger and so the game's
// EventTriggerListener, Button, Toggle), and to every such handler on that object. The finger is also
// the mouse: Input.mousePosition follows it and mouse button 0 is held while it is down.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStubs
{
    public static class Touch
    {
        private static PointerEventData _pointer;
        private static GameObject _touched;
        private static GameObject _pressed;

        // A tap on go at its place on the screen (see ScreenPosition): Down then Up. True when something
        // on go or above it listens for the press or the click; false, and nothing sent, when go is not
        // shown. Toggle switching comes from its own click handler.
        public static bool Click(GameObject go)
        {
            return go != null && Click(go, ScreenPosition(go));
        }

        // A tap on go at a screen position (pixels from the bottom left), e.g. on a full-screen panel
        // where the code compares Input.mousePosition with a place.
        public static bool Click(GameObject go, Vector2 position)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.Log("[Touch] nothing to touch: " + (go == null ? "null" : go.name + " is not shown"));
                return false;
            }
            bool heard = HandlerOf<IPointerDownHandler>(go) != null || HandlerOf<IPointerClickHandler>(go) != null;
            if (!Down(go, position))
            {
                return false;
            }
            Up(position);
            return heard;
        }

        // The finger lands on go at a screen position (pixels from the bottom left). As in Unity, UI
        // objects hear touches only while the scene has an active EventSystem; without one the touch
        // goes nowhere (false).
        public static bool Down(GameObject go, Vector2 position)
        {
            if (_pointer != null)
            {
                Up(_pointer.position);
            }
            var eventSystem = Object.FindObjectOfType<EventSystem>();
            if (eventSystem == null || !eventSystem.IsActive())
            {
                Debug.Log("[Touch] no active EventSystem: the touch on " + go.name + " goes nowhere");
                return false;
            }
            Host.SetMouse(position, true);
            _pointer = new PointerEventData(eventSystem);
            _pointer.position = position;
            _touched = go;

            var downTarget = HandlerOf<IPointerDownHandler>(go);
            if (downTarget != null)
            {
                Send<IPointerDownHandler>(downTarget, h => h.OnPointerDown(_pointer));
            }
            _pressed = downTarget != null ? downTarget : HandlerOf<IPointerClickHandler>(go);
            return true;
        }

        // The finger, still down, moves to a screen position.
        public static void Move(Vector2 position)
        {
            if (_pointer == null)
            {
                return;
            }
            Host.SetMouse(position, true);
            _pointer.position = position;
        }

        // The finger leaves the screen at a position, over the object it went down on.
        public static void Up(Vector2 position)
        {
            if (_pointer == null)
            {
                return;
            }
            if (position != _pointer.position)
            {
                Move(position);
            }
            Host.SetMouse(position, false);
            var pointer = _pointer;
            if (_pressed != null)
            {
                Send<IPointerUpHandler>(_pressed, h => h.OnPointerUp(pointer));
                if (_touched != null && HandlerOf<IPointerClickHandler>(_touched) == _pressed)
                {
                    Send<IPointerClickHandler>(_pressed, h => h.OnPointerClick(pointer));
                }
            }
            _pointer = null;
            _touched = null;
            _pressed = null;
        }

        // A swipe on go: down at from, moving to from + move in steps, up there. With frames > 0 the
        // engine runs that many frames while the finger moves (a phone swipe takes a few).
        public static bool Swipe(GameObject go, Vector2 from, Vector2 move, int frames)
        {
            if (go == null || !go.activeInHierarchy || !Down(go, from))
            {
                return false;
            }
            int steps = frames > 0 ? frames : 1;
            for (int i = 1; i <= steps; i++)
            {
                if (frames > 0)
                {
                    Host.Frame();
                }
                Move(from + move * ((float)i / steps));
            }
            Up(from + move);
            return true;
        }

        // Where go is on the screen: on the overlay canvas a UI object's world position is in screen pixels.
        public static Vector2 ScreenPosition(GameObject go)
        {
            var p = go.transform.position;
            return new Vector2(p.x, p.y);
        }

        // The object, from go up through its parents, with an active handler of type T.
        private static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // Calls every active handler of type T on go. As in Unity, a handler that throws is logged and the
        // others still run.
        private static void Send<T>(GameObject go, System.Action<T> call) where T : class
        {
            foreach (var handler in Handlers<T>(go))
            {
                try
                {
                    call(handler);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return list;
            }
            foreach (var component in go.GetComponents<Component>())
            {
                var handler = component as T;
                if (handler == null)
                {
                    continue;
                }
                var behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.enabled)
                {
                    continue;
                }
                list.Add(handler);
            }
            return list;
        }
    }
}
