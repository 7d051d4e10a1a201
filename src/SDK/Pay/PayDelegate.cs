/*
 * Singleton multicast hub for payment results. Windows add and remove handlers, and RunPay calls
 * every registered handler with the success flag, doing nothing when there are none.
 */
using UnityEngine;

namespace SDK.Pay
{
    /// <summary>
    /// 支付回调
    /// </summary>
    public class PayDelegate
    {
        private static PayDelegate _instance=new PayDelegate();
        public static PayDelegate Instance
        {
            get { return _instance; }
        }

        public delegate void PayCash(bool success);
        private PayCash _pcDelegate;

        public void RunPay(bool success)
        {
            if (_pcDelegate != null)
            {
                _pcDelegate(success);
            }
        }

        public void AddPay(PayCash func)
        {
            // Adding the same handler twice makes it run twice for each result.
            _pcDelegate += func;
        }

        public void RemovePay(PayCash func)
        {
            _pcDelegate -= func;
        }
    }
}
