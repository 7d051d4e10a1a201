/*
 * Shows a modal loading screen whose progress bar fills in timed steps and then opens the window
 * that should follow. Show resets the slider and starts a chain of coroutines on
 * FrameRefreshManager. Each step waits 0.1 s, sets the bar, and schedules the next step until the
 * value reaches 1.05. The _type stored by SetData is read only when the chain ends, so it must be
 * set before then. Init must run before Show, because the slider and title lookups search under
 * panel after base.Init.
 */
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Windows;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.Load
{
    class LoadWndView : BasicWindow
    {
        /// <summary>
        /// SetTitle activates the child whose position matches its index argument and hides the
        /// others.
        /// </summary>
        private readonly string[] titels = new [] { "title1", "title2" };
        /// <summary>
        /// SetTitle shows only the child at vIndex, and hides all of them when index is 0.
        /// </summary>
        private readonly string[] vtitels = new[] { "vtitle1", "vtitle2", "vtitle3", "vtitle4", "vtitle5", "vtitle6", "vtitle7" };
        /// <summary>
        /// Target window type set through SetData and read when the progress chain finishes; it
        /// stays 0 until set.
        /// </summary>
        private int _type;
        /// <summary>
        /// Filled by the Slider property on first access and reused afterwards.
        /// </summary>
        private Slider _slider;

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_4; }
        }

        public override string viewName
        {
            get { return "LoadWnd"; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        public override void Init()
        {
            base.Init();

            this.FullRect(panel.FindChild("background").GetComponent<RectTransform>());

            // The bar is display only, with no user dragging and no hover or press transition.
            Slider.interactable = false;
            Slider.transition = Selectable.Transition.None;

            // With index 0, the first title is shown and every vtitle is hidden.
            SetTitle(0, 0);
            SetTitle(0, 0);
            // The localized text holds line breaks as the literal characters backslash and n;
            // these are replaced with real newlines before display.
            panel.Find("txtFCM").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("FANG_CHENMI_INFO").Replace(@"\n", Environment.NewLine);
        }

        public override void Show()
        {
            // Reset before base.Show, so a window shown again starts from an empty bar rather than
            // the value left by the last run.
            Slider.value = 0;
            base.Show();
            // Starts the chain at 0.1; each later step adds 0.1 after another 0.1 s wait.
            FrameRefreshManager.Instance.StartCoroutine(Progress(0.1f));
        }

        public override void SetData(object obj)
        {
            // A null argument keeps the previous _type; any other value must be a boxed int, or
            // the cast throws.
            if (obj == null)
            {
                return;
            }
            _type = (int)obj;
        }

        /// <summary>
        /// Each call is one step: it waits, sets the bar, then starts a new coroutine for the next
        /// step instead of looping. Starting at 0.1, the values run 0.1, 0.2 and so on. About 1.1
        /// is the first value not below 1.05, so there are eleven steps over about 1.1 s. Unity
        /// clamps slider values to the slider's range.
        /// </summary>
        private IEnumerator Progress(float prog)
        {
            yield return new WaitForSeconds(0.1f);
            this.Slider.value = prog;

            // Using 1.05 rather than 1.0 means the step near 1.0 still runs and shows, even if
            // float drift puts it just above 1.0.
            if (prog < 1.05f)
            {
                FrameRefreshManager.Instance.StartCoroutine(Progress(prog + 0.1f));
            }
            else
            {
                WindowsManager.Instance.HideWindow(WindowsType.LOADDING_WINDOW);

                // _type names the window to open after loading; every path except
                // GAME_START_WINDOW opens the home window.
                switch (_type)
                {
                    case WindowsType.GAME_START_WINDOW:
                        FightDelegate.Instance.RunGameStart();
                        WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW);
                        break;
                    default:
                        // When ComUtils.IsPushRoleBuy is true, the home window receives _type
                        // itself as data; otherwise it receives HOME_WINDOW.
                        if (ComUtils.IsPushRoleBuy)
                        {
                            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW, _type);
                        }
                        else
                        {
                            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW, WindowsType.HOME_WINDOW);

                            // For the role upgrade target, home is shown and then hidden again, so
                            // the upgrade window is opened last.
                            if (_type == WindowsType.ROLE_UPGRADE_WINDOW)
                            {
                                WindowsManager.Instance.HideWindow(WindowsType.HOME_WINDOW);
                                WindowsManager.Instance.ShowWindow(WindowsType.ROLE_UPGRADE_WINDOW);
                            }
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Activates the child at index among titels and the child at vIndex among vtitels, and
        /// turns off every other child in both lists. Index 0 hides all vtitles, whatever vIndex
        /// is. For example, SetTitle(1, 3) shows title2 and vtitle4. Each listed name must be found
        /// under panel, or SetActive is called on null and throws.
        /// </summary>
        private void SetTitle(int index, int vIndex)
        {
            var name = string.Empty;
            Transform tran = null;

            for (var i = 0; i < titels.Length; i++)
            {
                name = titels[i];
                tran = panel.FindChild(name);
                if (i == index)
                {
                    tran.gameObject.SetActive(true);
                }
                else
                {
                    tran.gameObject.SetActive(false);
                }
            }

            for (var j = 0; j < vtitels.Length; j++)
            {
                name = vtitels[j];
                tran = panel.FindChild(name);
                if (index == 0)
                {
                    tran.gameObject.SetActive(false);
                }
                else if (j == vIndex)
                {
                    tran.gameObject.SetActive(true);
                }
                else
                {
                    tran.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Finds the Slider at Load/Progress on first use and caches it. It needs panel, so it must
        /// not be read before base.Init.
        /// </summary>
        public Slider Slider
        {
            get { return _slider ?? (_slider = panel.FindChild("Load/Progress").GetComponent<Slider>()); }
        }
    }
}
