/*
 * Android payment channel. Init and Pay call methods on the current Unity activity through JNI and
 * do nothing on other platforms. The Android side reports back by calling PayComplete, PayFailed
 * or payInit on this component. Both outcomes pass the result to PayDelegate listeners and close
 * the payment loading window.
 */
using MiniGame.Core;
using MiniGame.Windows;
using UnityEngine;

namespace SDK.Pay
{
    /// <summary>
    /// 3计费MM短代
    /// </summary>
    public class MMPay : BasePay
{

    private const string APPID = "YOUR_APP_ID";
    private const string APPKEY = "YOUR_APP_KEY";

    public override void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            //依次是msAppId、msAppKey
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // Passes the app id and key to the activity's init method, so the activity must
                // define init with that signature.
                jc.GetStatic<AndroidJavaObject>("currentActivity").Call("init", APPID, APPKEY);
            }
        }
    }

    public override void Pay(string identifier)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // The activity's order method receives the pay-point identifier that PayManager
                // resolved from PayConfig.
                jc.GetStatic<AndroidJavaObject>("currentActivity").Call("order", identifier);
            }
        }
    }

    // android主动调用unity
    private void PayComplete(string str)
    {
        Debug.Log("complete >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);
        // The listeners run before the loading window is hidden.
        PayDelegate.Instance.RunPay(true);
        WindowsManager.Instance.HideWindow(WindowsType.PAY_LOAD_WINDOW);
    }
    private void PayFailed(string str)
    {
        Debug.Log("failed >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);
        PayDelegate.Instance.RunPay(false);
        WindowsManager.Instance.HideWindow(WindowsType.PAY_LOAD_WINDOW);
    }
    private void payInit(string str)
    {
        Debug.Log("payInit >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);
    }
}
}
