/*
 * Keeps the countdown object inactive until it is activated. OnHide deactivates it, hides the
 * countdown window and then tells FightDelegate to run the countdown.
 */
using MiniGame.Core;
using UnityEngine;

namespace MiniGame.Windows
{
    /// <summary>
    /// 游戏开始倒计时
    /// </summary>
    public class CountdownBehaviour : MonoBehaviour
    {
        void Awake()
        {
            gameObject.SetActive(false);
        }

        //隐藏
        private void OnHide()
        {
            gameObject.SetActive(false);
            WindowsManager.Instance.HideWindow(WindowsType.COUNT_DOWN_WINDOW);
            FightDelegate.Instance.RunCountDown();
        }
    }
}
