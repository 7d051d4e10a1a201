/*
 * A pause window on BasicWindow with one button: Init finds the child named Continue under panel
 * and wires its click to OnContinueClick. That handler plays a click sound, hides this window and
 * then shows the start window, so control goes back to the HUD. layer puts the window on
 * WindowLayer_3.
 */
using System.Collections.Generic;
using MiniGame.Core;
using MiniGame.FrameWork;
using UnityEngine;

namespace MiniGame.Windows
{
    /// <summary>
    /// 暂停窗口. The HUD (GameStartWindowView.OnStopGameClick) has already stopped the run
    /// (ComUtils.IsGameStop, FightDelegate.RunGamePause) when this opens; "Continue" hides it and
    /// shows the HUD with -10, which resumes the run.
    /// </summary>
    public class GameStopWindowView : BasicWindow
    {
        private readonly string[] NameStrings = new[] { "Continue" };
        private readonly List<Transform> Transforms = new List<Transform>();

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_3; }
        }

        public override string viewName
        {
            get { return "GameStopWindow"; }
        }

        public override void Init()
        {
            base.Init();
            // Collects the children of panel whose names are in NameStrings into Transforms;
            // InitTransform only walks that list, so it must run after this lookup.
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            InitTransform();
        }

        private void InitTransform()
        {
            for (int i = 0, length = Transforms.Count; i < length; i++)
            {
                // Matches by exact name; if no Continue child was found, nothing is wired and no
                // error is raised.
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnContinueClick;
                }
            }
        }

        private void OnContinueClick(GameObject go)
        {
            // Looks up sound 1003 and plays it on the parent of panel before the window is hidden.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            WindowsManager.Instance.HideWindow(WindowsType.GAME_STOP_WINDOW);
            WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW, -10);
        }
    }
}
