// Stand-in for DOTween (namespace DG.Tweening): DOTween.To and the extension methods MiniGame calls
// (Kill, Pause, Play, PlayForward, PlayBackwards, SetAutoKill, SetEase, From, and the Transform shortcuts
// DOLocalMoveX/Y, DOScale, DOLocalRotate), written from its callers.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // A tween of any Vector3 value; it has no target, so it lives until it completes or is killed.
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Create(new VectorTweener(getter, setter, endValue, duration, -1, null));
        }

        internal static Tweener Create(Tweener t)
        {
            TweenManager.Add(t);
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tweener t)
        {
            if (t == null || !t.active)
            {
                return;
            }
            TweenManager.Kill(t);
        }

        public static T Pause<T>(this T t) where T : Tweener
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        // Goes on in the direction it last had.
        public static T Play<T>(this T t) where T : Tweener
        {
            if (t != null && t.active)
            {
                t.isPlaying = t.isBackwards ? t.position > 0 : !t.isComplete;
            }
            return t;
        }

        public static void PlayForward(this Tweener t)
        {
            if (t == null || !t.active)
            {
                return;
            }
            t.isBackwards = false;
            t.isPlaying = !t.isComplete;
        }

        // Runs back to the start; a tween already at its start stays where it is.
        public static void PlayBackwards(this Tweener t)
        {
            if (t == null || !t.active)
            {
                return;
            }
            t.isBackwards = true;
            t.isPlaying = t.position > 0;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tweener
        {
            if (t != null && t.active)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            if (t != null && t.active)
            {
                t.ease = ease;
            }
            return t;
        }

        // The tween runs from the given end value to the target's present value; the target jumps to
        // the given value at once.
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && t.active && !t.startupDone)
            {
                t.SetFrom();
            }
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(new VectorTweener(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0, 0), duration, 0, target));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(new VectorTweener(() => target.localPosition, x => target.localPosition = x, new Vector3(0, endValue, 0), duration, 1, target));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create(new VectorTweener(() => target.localScale, x => target.localScale = x, endValue, duration, -1, target));
        }

        // Only RotateMode.FastBeyond360 is used: the Euler angles go from the present ones to endValue
        // by their plain difference.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.Create(new VectorTweener(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), endValue, duration, -1, target));
        }
    }
}
