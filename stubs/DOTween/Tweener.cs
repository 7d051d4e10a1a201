// Stand-in for DOTween (namespace DG.Tweening): the tween object, its callbacks, Ease and RotateMode,
// written for MiniGame from its callers (the windows' show/hide and button tweens, LimitWindowView's
// DOTween.To). A tween advances each frame by Time.deltaTime, eased; it plays as soon as it is made
// (callers Pause it at once and later PlayForward/PlayBackwards it); onStepComplete fires at either end,
// onComplete at the end of a forward play; with auto-kill on (the default) a completed tween is killed.
// A tween whose target object has been destroyed is dropped.

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        // The ease a tween has unless SetEase says otherwise.
        OutQuad,
        InCubic,
        OutBack
    }

    public enum RotateMode
    {
        // Rotates by the plain difference of the Euler angles, beyond 360 if asked, not by the shortest way.
        FastBeyond360
    }

    public abstract class Tweener
    {
        public TweenCallback onComplete;
        public TweenCallback onStepComplete;

        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool isComplete;
        internal bool startupDone;
        internal float position;

        // The object the tween works on (null for DOTween.To); once it is destroyed the tween is dropped.
        internal UnityEngine.Object target;

        // Takes the start value from the target when the tween first plays.
        internal abstract void Startup();

        // Sets the target to the value at this eased share (0 start, 1 end) of the way.
        internal abstract void Apply(float easedShare);

        // Swaps start and end: the given end becomes the start, the target's present value the end,
        // and the target jumps to the start.
        internal abstract void SetFrom();

        internal bool HasLostTarget()
        {
            return !ReferenceEquals(target, null) && target == null;
        }

        internal void Goto(float newPosition)
        {
            if (!startupDone)
            {
                Startup();
                startupDone = true;
            }
            position = newPosition < 0 ? 0 : (newPosition > duration ? duration : newPosition);
            float share = duration > 0 ? position / duration : (isBackwards ? 0 : 1);
            Apply(EaseManager.Evaluate(ease, share));
        }
    }

    internal static class EaseManager
    {
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((BackOvershoot + 1) * t + BackOvershoot) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }
}
