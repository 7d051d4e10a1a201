/*
 * Countdown view on window layer 4, built from the "CountDown" prefab. Init finds the countdown
 * child and stretches the panel's collider and RectTransform to the adapted screen size. Every
 * Show plays a sound and activates that child.
 */
using MiniGame.Core;
using MiniGame.FrameWork;
using UnityEngine;

namespace MiniGame.Windows
{
    /// <summary>
    /// 倒计时
    /// </summary>
    public class CountDownWindowView : BasicWindow
    {
        private Transform _countdown;

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_4; }
        }

        public override string viewName
        {
            get { return "CountDown"; }
        }

        public override void Init()
        {
            base.Init();
            // Cached only in Init, and CountedDown reads it, so Init must run before the first
            // Show.
            _countdown = panel.FindChild("countdown");
            var boxCollider2D = panel.GetComponent<BoxCollider2D>();
            if(boxCollider2D!=null)
            {
                // The collider and the rect both take AdaptationManager's real width and height,
                // so the panel covers the whole adapted screen.
                boxCollider2D.size=new Vector2(AdaptationManager.realWide,AdaptationManager.realHigh);
                boxCollider2D.isTrigger = false;
            }
            var rectTransform = panel.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(AdaptationManager.realWide, AdaptationManager.realHigh);
            }
        }

        public override void Show()
        {
            base.Show();
            CountedDown();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private void CountedDown()
        {
            // Sound 1046 plays on the panel's parent object, so the panel needs a parent when it
            // is shown.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1046), panel.parent.gameObject);
            _countdown.gameObject.SetActive(true);
        }
    }
}
