// Stand-in for Unity's UnityEngine.Events.UnityEvent family (UnityEventBase, UnityEvent, UnityEvent<T0>),
// written for MiniGame from its callers: Toggle.ToggleEvent (a UnityEvent<bool>) gets AddListener and
// RemoveAllListeners in HomeWindowView; Button.onClick is a UnityEvent. Only runtime listeners exist here.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _calls.Remove(call);
        }

        public override void RemoveAllListeners()
        {
            _calls.Clear();
        }

        public void Invoke()
        {
            // A listener added or removed during the call takes effect from the next Invoke.
            foreach (var call in _calls.ToArray())
            {
                call();
            }
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _calls.Remove(call);
        }

        public override void RemoveAllListeners()
        {
            _calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in _calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
