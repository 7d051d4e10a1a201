// Stand-in for DOTween (namespace DG.Tweening): the loop that moves every live tween once a frame, driven
// by the stand-in engine's frame (UnityStubs.Host.Tick) with Time.deltaTime, as DOTween's own updater does.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tweener> _tweens = new List<Tweener>();
        private static bool _hooked;

        internal static void Add(Tweener t)
        {
            if (!_hooked)
            {
                _hooked = true;
                UnityStubs.Host.Tick += Update;
            }
            _tweens.Add(t);
        }

        internal static void Kill(Tweener t)
        {
            // No onKill callback runs here, unlike DOTween, which fires OnKill whenever a tween is
            // killed.
            t.active = false;
            t.isPlaying = false;
            _tweens.Remove(t);
        }

        private static void Update()
        {
            // Every tween advances by plain Time.deltaTime; DOTween also multiplies by
            // DOTween.timeScale and the tween's own timeScale.
            float dt = Time.deltaTime;
            foreach (var t in _tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                if (t.HasLostTarget())
                {
                    Kill(t);
                    continue;
                }
                if (!t.isPlaying)
                {
                    continue;
                }
                t.Goto(t.isBackwards ? t.position - dt : t.position + dt);
                if (!t.isBackwards && t.position >= t.duration)
                {
                    t.isPlaying = false;
                    t.isComplete = true;
                    Call(t.onStepComplete);
                    Call(t.onComplete);
                    if (t.active && t.autoKill && t.isComplete)
                    {
                        Kill(t);
                    }
                }
                else if (t.isBackwards && t.position <= 0)
                {
                    t.isPlaying = false;
                    t.isComplete = false;
                    Call(t.onStepComplete);
                }
                else
                {
                    t.isComplete = false;
                }
            }
        }

        // As DOTween's safe mode does, a callback that throws is logged and the tweens go on.
        private static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
