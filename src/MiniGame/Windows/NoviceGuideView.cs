/*
 * Steps a player through a list of GuideVO tutorial steps, with _step as the next index and _tstep
 * as the last one. Each CheckGuide call uses up one step: TYPE_1 points a hand at a named scene
 * object at once, while TYPE_2 makes the player invincible and polls every frame until the run's
 * extent reaches the step's target, then pauses and shows the hand. OnUpHandler reacts to taps
 * only while _inGuide is set, and either advances the guide or finishes it through
 * GuideMananger.EndGuide.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniGame.Enum;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.VO;
using MiniGame.Scenes;

namespace MiniGame.Windows
{
    // 新手引导界面
    public class NoviceGuideView : UnLimitWindowView
    {
        // 新手引导数组
        private List<GuideVO> _list;

        // 总进度
        private int _tstep = 0;

        // 当前进度
        private int _step = 0;

        // 新手引导vo
        private GuideVO _guideVO;

        // 正在新手引导中
        private bool _inGuide = false;

        // 手指
        private GameObject _hand;

        // 按钮这个手指指向的unity对象
        private GameObject _btnGuide;

        // 按键上 事件监听
        private EventTriggerListener _event;

        // 手指的名字
        private string _handname = string.Empty;

        public NoviceGuideView()
        { }

        // 界面层级注册
        public override int layer
        {
            get
            {
                return WindowsLayer.WindowLayer_4;
            }
        }

        // 注册界面名字
        // 直接使用prefab名字
        public override string viewName
        {
            get { return "NoviceGuide"; }
        }

        /// <summary>
        /// 创建界面调用初始化
        /// </summary>
        public override void Init()
        {
            InitUI();
            // Registering CheckGuide with FightDelegate lets fight code start the next step.
            // Dispose removes the same delegate so no callback reaches a destroyed view.
            FightDelegate.Instance.AddGuide(CheckGuide);
        }

        /// <summary>
        /// 设置引导数据
        /// </summary>
        /// <param name="obj"></param>
        public override void SetData(object obj)
        {
            _list = obj as List<GuideVO>;

            // A null or empty list leaves _step and _tstep unchanged. With three steps, _tstep
            // becomes 2, so the guide ends once _step reaches 3.
            if (_list != null && _list.Count > 0)
            {
                _step = 0;
                _tstep = _list.Count - 1;
            }
        }

        /// <summary>
        /// 每次打开窗体时调用
        /// </summary>
        public override void Show()
        {
            base.Show();

            // The first step starts as soon as the window opens, so SetData must already have
            // supplied the list.
            CheckGuide();
        }

        /// <summary>
        /// 释放这个窗体
        /// </summary>
        public override void Dispose()
        {
            // Both callbacks are unhooked before the panel is destroyed, so neither OnUpdate nor
            // CheckGuide runs against destroyed objects.
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            FightDelegate.Instance.RemoveGuide(CheckGuide);

            panel.parent = null;
            GameObject.Destroy(panel.gameObject);
            panel = null;
            base.Dispose();
        }

        /// <summary>
        /// 新手引导流程
        /// </summary>
        private void CheckGuide()
        {
            // Needs a non-empty list and a _step no greater than _tstep, or the index is out of
            // range.
            _guideVO = _list[_step];

            if (_guideVO.type == GuideType.TYPE_1)
            {
                _inGuide = true;
                ShowGuide();
            }
            else if (_guideVO.type == GuideType.TYPE_2)
            {
                // _inGuide stays false while the player runs toward the target, so taps are
                // ignored until OnUpdate shows the hand.
                _inGuide = false;

                // 进入无敌状态
                FightDelegate.Instance.RunInvincible(true);

                // 每帧判断如果到了引导位置则停止
                FrameRefreshManager.Instance.AddUpdate(OnUpdate);
            }

            // _step moves forward before any tap is handled, so OnUpHandler compares it with
            // _tstep to tell whether the finished step was the last.
            _step++;
        }

        // 刷新引导的位置
        // 如果到了或者超出了引导位置则停止游戏
        private void OnUpdate()
        {
            // Removing the update before anything else makes this fire only once per TYPE_2 step,
            // the first frame the extent reaches or passes the target.
            if (ResultManager.Instance.extent >= _guideVO.extent)
            {
                FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);

                // 可以操作
                _inGuide = true;

                // 游戏暂停
                FightDelegate.Instance.RunGamePause();

                // 显示引导
                ShowGuide();
            }
        }

        /// <summary>
        /// 显示引导
        /// </summary>
        private void ShowGuide()
        {
            _handname = _guideVO.res;
            _hand = PoolManager.Instance.GetUIPrefab(_handname);
            // Parenting the hand to the panel draws it on this view's layer and destroys it along
            // with the panel.
            _hand.transform.parent = panel;

            if (_guideVO.type == GuideType.TYPE_1)
            {
                // The hand is placed at the world position of the scene object named by uiname.
                _btnGuide = GameObject.Find(_guideVO.uiname);
                _hand.transform.position = _btnGuide.transform.position;
            }
            else if (_guideVO.type == GuideType.TYPE_2)
            {
                _hand.transform.localPosition = _guideVO.position;
            }

            _hand.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 响应单击事件
        /// </summary>
        /// <param name="go"></param>
        protected override void OnUpHandler(GameObject go)
        {
            if (!_inGuide)
                return;

            // A tap after the hand's button was clicked, before the next step shows its hand, does nothing.
            if (_guideVO.type == GuideType.TYPE_1 && _hand != null)
            {
                // 判断落到的区域
                uVet3 = _hand.transform.position - dVet3;

                // A tap counts when dVet3 lies within 40 units horizontally and 30 vertically of
                // the hand. For example, a hand at (100,200) and a dVet3 of (130,180) give
                // (-30,20), which is a hit.
                if (Mathf.Abs(uVet3.x) <= 40 && Mathf.Abs(uVet3.y) <= 30)
                {
                    if (_hand != null)
                    {
                        _hand.transform.parent = null;
                        GameObject.Destroy(_hand);
                    }

                    _hand = null;

                    _event = _btnGuide.GetComponent<EventTriggerListener>();
                    // The button's own click handler runs with a null event. The next step is not
                    // started here.
                    _event.OnPointerClick(null);

                    // 如果最后走完了
                    if (_step > _tstep)
                    {
                        GuideMananger.Instance.EndGuide();
                    }
                }
            }
            else if (_guideVO.type == GuideType.TYPE_2)
            {
                uVet3 = Input.mousePosition - dVet3;

                // The larger axis of the offset decides the gesture: horizontal beyond ±20 is Left
                // or Right, vertical beyond ±10 is Jump or Roll, and anything smaller is Fight.
                // For example, (25,-15) is horizontal and past 20, so it is Right.
                if (Mathf.Abs(uVet3.x) > Mathf.Abs(uVet3.y))
                {
                    if (uVet3.x > 20)
                    {
                        fiEnum = FightInputEnum.Right;
                    }
                    else if (uVet3.x < -20)
                    {
                        fiEnum = FightInputEnum.Left;
                    }
                    else
                    {
                        fiEnum = FightInputEnum.Fight;
                    }
                }
                else
                {
                    if (uVet3.y > 10)
                    {
                        fiEnum = FightInputEnum.Jump;
                    }
                    else if (uVet3.y < -10)
                    {
                        fiEnum = FightInputEnum.Roll;
                    }
                    else
                    {
                        fiEnum = FightInputEnum.Fight;
                    }
                }

                // Only the gesture that matches the step's subtype resumes play. A wrong gesture
                // leaves the game paused and the hand still shown.
                if (_guideVO.subtype == GuideType.SUBTYPE_1 && fiEnum == FightInputEnum.Jump
                    || _guideVO.subtype == GuideType.SUBTYPE_2 && fiEnum == FightInputEnum.Roll
                    || _guideVO.subtype == GuideType.SUBTYPE_3 && fiEnum == FightInputEnum.Left
                    || _guideVO.subtype == GuideType.SUBTYPE_4 && fiEnum == FightInputEnum.Right
                    || _guideVO.subtype == GuideType.SUBTYPE_5 && fiEnum == FightInputEnum.Fight)
                {
                    // 开始游戏
                    FightDelegate.Instance.RunGameStart();

                    // 人物执行操作
                    FightDelegate.Instance.RunPController(fiEnum);

                    // 手指消失
                    if (_hand != null)
                    {
                        _hand.transform.parent = null;
                        GameObject.Destroy(_hand);
                    }

                    _hand = null;

                    // 继续走流程
                    if (_step <= _tstep)
                    {
                        // The next step starts within the same tap, and after the last step
                        // control passes to EndGuide.
                        CheckGuide();
                    }
                    else
                    {
                        GuideMananger.Instance.EndGuide();
                    }
                }
            }
        }
    }
}
