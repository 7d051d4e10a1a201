/*
 * Second free claim window, pack type 10 with two reward slots, handling claim and close the same
 * way as the first free window. After closing in checkpoint mode it rolls a gift drop and picks a
 * follow-up pack window by level; without a drop it returns to WndType or home. Outside checkpoint
 * mode nothing is opened.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Scenes;
using MiniGame.VO;
using MiniGame.Windows;
using SDK.Reference;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBFree1WindowView : LBBaseWindowView
    {
        public override string viewName
        {
            get { return "LBfree1"; }
        }

        public override void Init()
        {
            // Set before base Init, which reads them to load the pack and its two slots.
            lbType = 10;
            ItemStrings = new[] { "item1", "item2" };
            base.Init();
        }

        protected override void CheckScode()
        {
            Texts[NameStrings[1]].text = LanguageConfig.Instance.GetValueByKey("LiJiLingQu");
            _goGameObjects[NameStrings[4]].SetActive(true);
        }

        /// <summary>
        /// Grants every reward with no cost or one-time check, then closes.
        /// </summary>
        protected override void OnBuyClick(GameObject go)
        {
            if (!RewardList.Any())
            {
                return;
            }

            for (int i = 0, imax = RewardList.Count; i < imax; i++)
            {
                if (RewardList[i] == null || !RewardList[i].Any())
                {
                    continue;
                }

                var goodsVo = GoodsConfig.Instance.GetGoodsVOById(RewardList[i][0]);
                if (goodsVo.subtype != GoodsEnum.Coin && goodsVo.subtype != GoodsEnum.Diamond)
                {
                    DBGoodsManager.Instance.AddOrUpdate(RewardList[i][0], RewardList[i][1]);
                }
                else
                {
                    DBUserManager.Instance.AddData(goodsVo.subtype == GoodsEnum.Coin ? DBUserEnum.COINS : DBUserEnum.CASH, RewardList[i][1]);
                }
            }

            ComUtils.Tips(panel, RewardDictionary.Aggregate(string.Empty, (current, reward) => current + (reward.Key + "x" + reward.Value + " ")));
            OnCloseClick(null);
        }

        protected override void OnCloseClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPosition(false);
            FrameRefreshManager.Instance.StartCoroutine(WaitPanelAnim());
        }

        private IEnumerator WaitPanelAnim()
        {
            yield return new WaitForSeconds(0.3f);

            // ChecLiBao reads WndType before it is cleared below, so this order matters.
            WindowsManager.Instance.HideWindow(WindowsType.LB_FREE1_WINDOW);

            ChecLiBao();

            WndType = -1;
        }

        /// <summary>
        /// Level 1 rolls IsDropGiftA and opens the GGHH pack. Other levels roll IsDropGift: level 2
        /// opens GGJP, level 3 opens JS, and higher levels offer the first of three roles the
        /// player lacks, falling back to JS when all three are owned.
        /// </summary>
        protected void ChecLiBao()
        {
            if (ResultManager.Instance.model != ModeType.CHECKPOINT)
            {
                return;
            }
            var checkPoint = CheckPointManager.Instance.Level;
            switch (checkPoint)
            {
                case 1:
                    if (GiftManager.Instance.IsDropGiftA())
                    {
                        WindowsManager.Instance.ShowWindow(WindowsType.LB_GGHH_WINDOW, WndType);
                    }
                    else
                    {
                        ShowView();
                    }
                    break;

                default:
                    if (GiftManager.Instance.IsDropGift())
                    {
                        switch (checkPoint)
                        {
                            case 2:
                                WindowsManager.Instance.ShowWindow(WindowsType.LB_GGJP_WINDOW, WndType);
                                break;

                            case 3:
                                WindowsManager.Instance.ShowWindow(WindowsType.LB_JS_WINDOW, WndType);
                                break;

                            default:
                                // The role window gets the role's LiBaoEnum value plus WndType as
                                // one int; with WndType -1 it receives that value minus 1.
                                if (DBRoleManager.Instance.GetDBRoleVOById((int)RoleEnum.艾尔瓦) == null)
                                {
                                    WindowsManager.Instance.ShowWindow(WindowsType.LB_ROLE_WINDOW, (int)LiBaoEnum.艾尔瓦 + WndType);
                                } else if (DBRoleManager.Instance.GetDBRoleVOById((int)RoleEnum.赫恩妮特) == null)
                                {
                                    WindowsManager.Instance.ShowWindow(WindowsType.LB_ROLE_WINDOW, (int)LiBaoEnum.赫恩妮特 + WndType);
                                } else if (DBRoleManager.Instance.GetDBRoleVOById((int)RoleEnum.玛佛亚) == null)
                                {
                                    WindowsManager.Instance.ShowWindow(WindowsType.LB_ROLE_WINDOW, (int)LiBaoEnum.玛佛亚 + WndType);
                                }
                                else
                                {
                                    WindowsManager.Instance.ShowWindow(WindowsType.LB_JS_WINDOW, WndType);
                                }
                                break;
                        }
                    }
                    else
                    {
                        ShowView();
                    }
                    break;
            }
        }

        /// <summary>
        /// WndType of -1 falls back to the home window.
        /// </summary>
        private void ShowView()
        {
            WindowsManager.Instance.ShowWindow(WndType != -1 ? WndType : WindowsType.HOME_WINDOW);
        }
    }
}
