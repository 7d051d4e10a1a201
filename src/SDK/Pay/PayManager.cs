/*
 * Singleton front for the active payment channel. Add reuses or attaches an MMPay component on the
 * given object and initializes it once. Pay turns a numeric pay id into an identifier through
 * PayConfig and hands it to the channel. Every other call forwards to the channel and is ignored
 * until Add has set one.
 */
using UnityEngine;

namespace SDK.Pay
{
    /// <summary>
    ///  支付管理
    /// </summary>
    public class PayManager
    {
        private BasePay _pay;

        private bool _inited = false;

        private static readonly PayManager _instance = new PayManager();

        public static PayManager Instance
        {
            get { return _instance; }
        }

        public void Add(GameObject obj)
        {
            // Once Init has succeeded, later Add calls are ignored, so the channel stays on the
            // first object.
            if (_inited)return;
            _pay = obj.GetComponent<MMPay>();
            if (_pay == null)
            {
                _pay = obj.AddComponent<MMPay>();
            }
            if (_pay == null)
            {
                _pay = obj.AddComponent<BasePay>();
            }
            Init();
        }

        public void Pay(int payid)
        {
            if (_pay == null)
                return;
            var pvo = PayConfig.Instance.GetPayVOById(payid);
            _pay.Pay(pvo.identifier);
        }

        public void MoreGame()
        {
            if (_pay == null)
                return;
            _pay.MoreGame();
        }

        public void OnPause()
        {
            if (_pay == null)
                return;
            _pay.OnPause();
        }

        public void OnResume()
        {
            if (_pay == null)
                return;
            _pay.OnResume();
        }

        public void OnExit()
        {
            if (_pay == null)
                return;
            _pay.OnExit();
        }

        private void Init()
        {
            if (_pay == null)
                return;
            if (!_inited)
            {
                // Init runs before CanProcessPayments, and _inited is set only after both, so
                // neither runs twice.
                _pay.Init();
                _pay.CanProcessPayments();
                _inited = true;
            }
        }
        //是否无网络连接
        private bool noConnection
        {
            // True when the device reports that no network is reachable.
            get { return Application.internetReachability == NetworkReachability.NotReachable; }
        }
    }
}
