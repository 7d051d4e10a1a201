/*
 * Swipe-input view for the endless-mode fight screen, on layer 1 and using the FightWindow prefab.
 * Init sizes the panel to the adapted screen. Show sets press and release listeners on the panel,
 * and Hide clears them. A press records the pointer position, and the release turns the movement
 * since then into one FightInputEnum command sent to FightDelegate.
 */
using MiniGame.Core;
using MiniGame.Enum;
using UnityEngine;

/// <summary>
/// 无限闯关主界面
/// </summary>
namespace MiniGame.Windows
{
    /// <summary>
    /// 无限闯关界面
    /// </summary>
    public class UnLimitWindowView : BasicWindow
    {
        public override int layer
        {
            get { return WindowsLayer.WindowLayer_1; }
        }

        public override string viewName
        {
            get { return "FightWindow"; }
        }
        /// <summary>
        /// Pointer position recorded at press; the release handler subtracts it to get the swipe.
        /// </summary>
        protected Vector3 dVet3;
        protected Vector3 uVet3;
        /// <summary>
        /// Last command sent; it starts as Run and is overwritten on every release.
        /// </summary>
        protected FightInputEnum fiEnum = FightInputEnum.Run;//操作状态

        public override void Init()
        {
            // InitUI calls base.Init itself, so it is not called again here.
            InitUI();
        }

        public override void SetData(object obj)
        {
            
        }

        public override void Show()
        {
            base.Show();
            // The handlers are assigned rather than added, so repeated Show calls do not stack
            // them.
            EventTriggerListener.Get(panel.gameObject).onDown = OnDownHandler;
            EventTriggerListener.Get(panel.gameObject).onUp = OnUpHandler;
        }

        public override void Hide()
        {
            base.Hide();
            EventTriggerListener.Get(panel.gameObject).onDown = null;
            EventTriggerListener.Get(panel.gameObject).onUp = null;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        protected void InitUI()
        {
            base.Init();
            var boxCollider2D = panel.GetComponent<BoxCollider2D>();
            if (boxCollider2D != null)
            {
                boxCollider2D.size = new Vector2(AdaptationManager.realWide, AdaptationManager.realHigh);
                boxCollider2D.isTrigger = false;
            }
            var rectTransform = panel.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(AdaptationManager.realWide, AdaptationManager.realHigh);
            }
        }
        //鼠标按下
        private void OnDownHandler(GameObject go)
        {
            dVet3 = Input.mousePosition;
        }
        //鼠标松开
        protected virtual void OnUpHandler(GameObject go)
        {
            // The axis with the larger absolute movement decides, and a tie goes to the vertical
            // branch. Example: a release 30 px right and 5 px up gives Right, while 15 px right
            // and 5 px up stays within the 20 px threshold and gives Fight.
            uVet3 = Input.mousePosition - dVet3;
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
                // Vertical swipes use a smaller 10 px threshold: 12 px up gives Jump, 12 px down
                // gives Roll, and anything within ±10 counts as a tap and gives Fight.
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
            FightDelegate.Instance.RunPController(fiEnum);
        }
    }
}
