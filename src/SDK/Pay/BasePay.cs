/*
 * Base payment channel component. Every hook is an empty virtual for subclasses to fill, except
 * OnExit, which quits the application, and DelayPay, which schedules a single Pay call after a
 * delay.
 */
using MiniGame.Core;
using UnityEngine;

namespace SDK.Pay
{
    /// <summary>
    /// Pay的实例父类
    /// </summary>
    public class BasePay : MonoBehaviour
    {
        private string payIdentifier;
        //开启获取支付项
        private bool isDelayPay;
        //初始化
        public virtual void Init()
        {
        }
        //是否可以支付
        public virtual void CanProcessPayments()
        {
        }
        //延迟支付
        public void DelayPay(string identifier, float delayTime)
        {
            // Only one delayed payment can be pending. A call made while one is waiting is
            // dropped, not queued, and its identifier is lost.
            if (!isDelayPay)
            {
                isDelayPay = true;
                payIdentifier = identifier;
                Invoke("CallDelayPay", delayTime);
            }
        }
        //调用延迟支付
        private void CallDelayPay()
        {
            Pay(payIdentifier);
            // The flag clears only after Pay returns, which allows the next DelayPay.
            isDelayPay = false;
        }
        //支付
        public virtual void Pay(string identifier)
        {
        }
        //屏蔽声音
        public virtual void OnPause() { }
        //开启声音
        public virtual void OnResume() { }
        //更多游戏
        public virtual void MoreGame() { }
        //退出游戏
        public virtual void OnExit()
        {
            Application.Quit();
        }
    }
}
