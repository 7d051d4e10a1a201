/*
 * Plays an intro in which five panels named 1 to 5 slide into view one after another, hold, slide
 * back out, and then hand over to the game start window. Init collects the named children and
 * builds a paused, reusable forward and backward tween for each panel, and Show starts the chain.
 * Tweeners and GoGameObjects are keyed by child name, and tween keys carry a Forward or Backward
 * suffix, so every later lookup depends on the names in TransformNameStrings. After the exit, a
 * completion handler rewinds the tweens and resets visibility before the next Show.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.Load
{
    public class StartGameWndView : BasicWindow
    {
        /// <summary>
        /// Indexes 0 to 4 are the sliding panels; index 5 is the Icon background, which is
        /// stretched to the screen and gets no tweens.
        /// </summary>
        private readonly string[] TransformNameStrings = new[] { "1", "2", "3", "4", "5", "Icon"};  
        /// <summary>
        /// InitTransform matches these entries by name, so their order in the list does not matter.
        /// </summary>
        private readonly List<Transform> Transforms = new List<Transform>();
        /// <summary>
        /// Child name to its GameObject, used to switch each panel on as its entry tween starts.
        /// </summary>
        private readonly Dictionary<string, GameObject> GoGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Keys are the child name plus Forward or Backward, for example 3Forward or 3Backward.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();
      
        public override int layer
        {
            get { return WindowsLayer.WindowLayer_4; }
        }

        public override string viewName
        {
            get { return "StartGameWnd"; }
        }

        public override void Init()
        {
            base.Init();
         
            // Transforms is passed in to collect the children named in TransformNameStrings;
            // InitTransform reads it next.
            panel.GetTransformInChild(TransformNameStrings, Transforms);

            InitTransform();
        }
   
        public override void Show()
        {
            base.Show();

            PlayForwardAnim();
        }

        //初始化动画初始位置
        private void InitTransform()
        {
            // If no named children were found, the method returns and nothing is registered.
            if (!Transforms.Any())
            {
                return;
            }
            for (int i = 0, count = Transforms.Count; i < count; i++)
            {
                GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                //设置动画初始位置
                if (Transforms[i].name == TransformNameStrings[0])
                {
                    // From() makes the forward tween start offset by the screen width and move
                    // back to the current local X, so panel 1 enters from the right in 0.3 s.
                    // Backward moves it out to the same side in 0.8 s.
                    Tweeners[Transforms[i].name + "Forward"] = Transforms[i].DOLocalMoveX(AdaptationManager.realWide, 0.3f).From();
                    Tweeners[Transforms[i].name + "Backward"] = Transforms[i].DOLocalMoveX(AdaptationManager.realWide, 0.8f);

                }
                else if (Transforms[i].name == TransformNameStrings[1])
                {
                    // Panel 2 uses the negative width, so it enters from and leaves to the left;
                    // forward takes 0.5 s.
                    Tweeners[Transforms[i].name + "Forward"] = Transforms[i].DOLocalMoveX(-AdaptationManager.realWide, 0.5f).From();
                    Tweeners[Transforms[i].name + "Backward"] = Transforms[i].DOLocalMoveX(-AdaptationManager.realWide, 0.8f);
                }
                else if (Transforms[i].name == TransformNameStrings[2])
                {
                    // Panels 3 and 4 use the screen height instead, so they enter from above and
                    // below respectively.
                    Tweeners[Transforms[i].name + "Forward"] = Transforms[i].DOLocalMoveY(AdaptationManager.realHigh, 0.5f).From();
                    Tweeners[Transforms[i].name + "Backward"] = Transforms[i].DOLocalMoveY(AdaptationManager.realHigh, 0.8f);
                }
                else if (Transforms[i].name == TransformNameStrings[3])
                {
                    Tweeners[Transforms[i].name + "Forward"] = Transforms[i].DOLocalMoveY(-AdaptationManager.realHigh, 0.5f).From();
                    Tweeners[Transforms[i].name + "Backward"] = Transforms[i].DOLocalMoveY(-AdaptationManager.realHigh, 0.8f);
                }
                else if (Transforms[i].name == TransformNameStrings[4])
                {
                    Tweeners[Transforms[i].name + "Forward"] = Transforms[i].DOLocalMoveX(-AdaptationManager.realWide, 0.5f).From();
                    Tweeners[Transforms[i].name + "Backward"] = Transforms[i].DOLocalMoveX(-AdaptationManager.realWide, 0.8f);
                }
                //初始化背景缩放
                if (Transforms[i].name == TransformNameStrings[5])
                {
                    this.FullRect(Transforms[i].GetComponent<RectTransform>());
                }
                else
                {
                    // Each sliding panel's tweens are paused and kept alive after they complete,
                    // so they can be replayed and rewound. Each panel starts hidden until the
                    // chain activates it.
                    Tweeners[Transforms[i].name + "Forward"].Pause();
                    Tweeners[Transforms[i].name + "Forward"].SetAutoKill(false);
                    // OutBack overshoots slightly before it settles at the target.
                    Tweeners[Transforms[i].name + "Forward"].SetEase(Ease.OutBack);
                    Tweeners[Transforms[i].name + "Backward"].Pause();
                    Tweeners[Transforms[i].name + "Backward"].SetAutoKill(false);
                    GoGameObjects[Transforms[i].name].SetActive(false);
                }
            }
        }


        /// <summary>
        /// Each panel's forward tween starts in the onComplete of the previous one, so entry is
        /// strictly sequential. Panel 1 takes 0.3 s and each of the other four takes 0.5 s, about
        /// 2.3 s before WaitAnim begins. The handlers are reassigned on every call and replace
        /// those from the previous run.
        /// </summary>
        private void PlayForwardAnim()
        {
            // The intro sound runs in its own coroutine, alongside the tween chain.
            FrameRefreshManager.Instance.StartCoroutine(WaitSound());

            GoGameObjects[TransformNameStrings[0]].SetActive(true);
            Tweeners[TransformNameStrings[0] + "Forward"].PlayForward();
            Tweeners[TransformNameStrings[0] + "Forward"].onComplete = () =>
            {
                GoGameObjects[TransformNameStrings[1]].SetActive(true);
                Tweeners[TransformNameStrings[1] + "Forward"].PlayForward();
                Tweeners[TransformNameStrings[1] + "Forward"].onComplete = () =>
                {
                    GoGameObjects[TransformNameStrings[2]].SetActive(true);
                    Tweeners[TransformNameStrings[2] + "Forward"].PlayForward();
                    Tweeners[TransformNameStrings[2] + "Forward"].onComplete = () =>
                    {
                        GoGameObjects[TransformNameStrings[3]].SetActive(true);
                        Tweeners[TransformNameStrings[3] + "Forward"].PlayForward();
                        Tweeners[TransformNameStrings[3] + "Forward"].onComplete = () =>
                        {
                            GoGameObjects[TransformNameStrings[4]].SetActive(true);
                            Tweeners[TransformNameStrings[4] + "Forward"].PlayForward();
                            Tweeners[TransformNameStrings[4] + "Forward"].onComplete = () =>
                            {
                                FrameRefreshManager.Instance.StartCoroutine(WaitAnim());
                            };
                        };
                    };
                };
            };
        }

        private IEnumerator WaitSound()
        {
            // Yielding a plain value waits one frame before the sound plays.
            yield return 1;
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1038), panel.parent.gameObject);
        }

        /// <summary>
        /// After a one-second hold, all five panels slide out together over 0.8 s. The window is
        /// hidden and the fight is started 0.5 s later, before the exit tweens finish.
        /// </summary>
        private IEnumerator WaitAnim()
        {
            yield return new WaitForSeconds(1);

            Tweeners[TransformNameStrings[0] + "Backward"].PlayForward();
            Tweeners[TransformNameStrings[1] + "Backward"].PlayForward();
            Tweeners[TransformNameStrings[2] + "Backward"].PlayForward();
            Tweeners[TransformNameStrings[3] + "Backward"].PlayForward();
            Tweeners[TransformNameStrings[4] + "Backward"].PlayForward();

            yield return new WaitForSeconds(0.5f);

            GoGameObjects[TransformNameStrings[5]].SetActive(false);
            //关闭欢迎界面
            WindowsManager.Instance.HideWindow(WindowsType.START_GAME_WINDOW);

            //显示游戏界面
            WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW);
            //开始战斗
            FightDelegate.Instance.RunGameStart();

            //动画播放完恢复Transforms
            Tweeners[TransformNameStrings[4] + "Backward"].onComplete = () =>
            {
                // This runs when panel 5's exit ends, after the window has already been hidden.
                // PlayBackwards rewinds each kept tween toward its start, and every tracked object
                // is turned off.
                foreach (var t in Tweeners.Values)
                {
                    t.PlayBackwards();
                }
                foreach (var g in GoGameObjects.Values)
                {
                    g.SetActive(false);
                }
                    
                // Only the Icon background is turned back on, matching the state InitTransform
                // leaves: panels hidden, background visible.
                GoGameObjects[TransformNameStrings[5]].SetActive(true);
            };
        }
    }
}
