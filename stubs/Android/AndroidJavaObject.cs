// Stand-in for Unity's bridge to the phone's Java side, UnityEngine.AndroidJavaObject and
// AndroidJavaClass, written for MiniGame from its one caller, SDK.Pay.MMPay:
//     new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")
// is the game's activity, which carries the carrier billing SDK (UnityStubs.CarrierBilling):
// Call("init", appId, appKey) is accepted; Call("order", paycode) is answered on the next frame by a
// UnitySendMessage to the object "GameMain": PayFailed, or PayComplete only when a test has set
// CarrierBilling.AnswerPaid. Other classes, fields and methods are accepted, logged and ignored.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        internal AndroidJavaObject(string className)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            if (_className == UnityStubs.CarrierBilling.ActivityClass)
            {
                UnityStubs.CarrierBilling.Call(methodName, args);
                return;
            }
            Debug.Log("[Android] " + _className + "." + methodName + " ignored");
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(UnityStubs.CarrierBilling.ActivityClass);
            }
            Debug.Log("[Android] " + _className + "." + fieldName + " unknown, default value");
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
