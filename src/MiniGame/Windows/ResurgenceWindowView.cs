using System.Collections;
using System.Collections.Generic;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Fb;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Windows
{
    /// <summary>
    /// 复活窗口. The price of the next revival of this run (resurgence.txt, by the number of
    /// revivals so far) is paid in diamonds: "Yes" pays, counts the revival and starts the
    /// countdown (10030), at whose end FightDelegate.RunCountDown revives the player. "No", or
    /// "Yes" short of diamonds (after the tip), ends the run: the results (10012) in the endless
    /// run, the level-failed window (10027) in a level.
    /// </summary>
    public class ResurgenceWindowView : BasicWindow
    {
        private readonly string[] NameStrings = new[] { "Price", "Yes", "No" };
        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly Dictionary<string, Text> Texts = new Dictionary<string, Text>();

        private DBUserVO _dbUserVo;
        private int _price;

        /// <summary>
        /// Set by the first button press, so the choice is taken once per Show.
        /// </summary>
        private bool _isClick;

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_3; }
        }

        public override string viewName
        {
            get { return "ResurgenceWindow"; }
        }

        public override void Init()
        {
            base.Init();
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            InitTransform();
        }

        public override void Show()
        {
            _isClick = false;
            // Re-read on every show: the diamonds may have changed since the last one.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            SetInfoData();
            base.Show();
        }

        private void InitTransform()
        {
            for (int i = 0, length = Transforms.Count; i < length; i++)
            {
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    Texts[Transforms[i].name] = Transforms[i].GetComponent<Text>();
                }
                else if (Transforms[i].name.Equals(NameStrings[1]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnYesClick;
                }
                else if (Transforms[i].name.Equals(NameStrings[2]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnNoClick;
                }
            }
        }

        private void SetInfoData()
        {
            // The n-th revival of a run is the row with num n; past the last row the dearest row
            // holds.
            ResurgenceVo resurgenceVo =
                ResurgenceConfig.Instance.GetByNumResurgenceVo(ResultManager.Instance.Resurgence + 1) ??
                ResurgenceConfig.Instance.GetMaxResurgenceVo;
            _price = resurgenceVo != null ? resurgenceVo.price : 0;
            if (Texts.ContainsKey(NameStrings[0]))
            {
                Texts[NameStrings[0]].text = _price.ToString();
            }
        }

        /// <summary>
        /// Waits for the tip to show, then ends the run.
        /// </summary>
        private IEnumerator WaitEnd()
        {
            yield return new WaitForSeconds(0.2f);
            EndRun();
        }

        private void OnYesClick(GameObject go)
        {
            if (_isClick) return;
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (_price > _dbUserVo.cash)
            {
                _isClick = true;
                ComUtils.Tips(panel, "钻石不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitEnd());
                return;
            }
            _isClick = true;
            DBUserManager.Instance.AddData(DBUserEnum.CASH, -_price);
            ResultManager.Instance.Resurgence++;
            ComUtils.IsResurgence = true;
            // The HUD shows again (after a revival its Show ends the item cooldowns and puts the
            // stars back) and the countdown runs over it.
            WindowsManager.Instance.HideWindow(WindowsType.RESURGENCE_WINDOW);
            WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW);
            WindowsManager.Instance.ShowWindow(WindowsType.COUNT_DOWN_WINDOW);
        }

        /// <summary>
        /// No revival: the run is over.
        /// </summary>
        private void OnNoClick(GameObject go)
        {
            if (_isClick) return;
            _isClick = true;
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            EndRun();
        }

        private void EndRun()
        {
            WindowsManager.Instance.HideWindow(WindowsType.RESURGENCE_WINDOW);
            if (ResultManager.Instance.model == ModeType.CHECKPOINT)
            {
                WindowsManager.Instance.ShowWindow(WindowsType.CHECKPOINT_MAP_FAIL);
            }
            else
            {
                WindowsManager.Instance.ShowWindow(WindowsType.LOTTERY_REAR_WINDOW);
            }
        }
    }
}
