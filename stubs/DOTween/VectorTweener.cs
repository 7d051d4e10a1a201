// Stand-in for DOTween (namespace DG.Tweening): the one kind of tween MiniGame makes, a Vector3 value
// reached through a getter and a setter (position, scale, Euler angles), optionally on one axis only.
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class VectorTweener : Tweener
    {
        // -1 all axes, else the one axis (0 x, 1 y) the tween changes.
        private readonly int _axis;
        private readonly DOGetter<Vector3> _getter;
        private readonly DOSetter<Vector3> _setter;
        private Vector3 _startValue;
        private Vector3 _endValue;

        internal VectorTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, int axis, Object target)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _axis = axis;
            this.duration = duration;
            this.target = target;
        }

        internal override void Startup()
        {
            _startValue = _getter();
            if (_axis >= 0)
            {
                // The other axes keep whatever they have while the tween runs.
                _endValue = WithAxis(_startValue, _endValue);
            }
        }

        internal override void SetFrom()
        {
            var from = _endValue;
            _endValue = _getter();
            _startValue = _axis >= 0 ? WithAxis(_endValue, from) : from;
            startupDone = true;
            Set(_startValue);
        }

        internal override void Apply(float easedShare)
        {
            Set(_startValue + (_endValue - _startValue) * easedShare);
        }

        private void Set(Vector3 value)
        {
            if (_axis >= 0)
            {
                value = WithAxis(_getter(), value);
            }
            _setter(value);
        }

        // baseValue with the tweened axis taken from axisValue.
        private Vector3 WithAxis(Vector3 baseValue, Vector3 axisValue)
        {
            if (_axis == 0)
            {
                baseValue.x = axisValue.x;
            }
            else
            {
                baseValue.y = axisValue.y;
            }
            return baseValue;
        }
    }
}
