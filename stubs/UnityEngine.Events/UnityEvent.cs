// Stand-in for Unity's UnityEngine.Events.UnityEvent family (UnityEventBase, UnityEvent<T0>), written for
// MiniGame from its callers: Toggle.ToggleEvent (a UnityEvent<bool>) gets AddListener and
// RemoveAllListeners in HomeWindowView. Only runtime listeners exist here.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _calls.Add(call);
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
