// Stand-in for the carrier billing SDK that the game's Android activity carries, reached through
// AndroidJavaObject.Call on currentActivity (see AndroidJavaObject.cs), written for MiniGame from
// SDK.Pay.MMPay and PayDelegate. "init" is accepted. "order" (one paycode) is answered at the start of
// the frame after the order's, as the phone does, by UnitySendMessage("GameMain", "PayFailed", paycode): the purchase
// is not paid. Only a test's own call, setting CarrierBilling.AnswerPaid = true, makes it answer
// "PayComplete".
using UnityEngine;

namespace UnityStubs
{
    public static class CarrierBilling
    {
        internal const string ActivityClass = "com.unity3d.player.UnityPlayer.currentActivity";

        // The object the answers go to (MMPay sits on GameMain).
        private const string Receiver = "GameMain";

        // False: every order is answered PayFailed. For tests only; nothing else sets it.
        public static bool AnswerPaid;

        internal static void Call(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "init":
                    Debug.Log("[Billing] init");
                    break;
                case "order":
                    string paycode = args != null && args.Length > 0 && args[0] != null ? args[0].ToString() : string.Empty;
                    Debug.Log("[Billing] order " + paycode);
                    // A touch reaches the game between frames, so the first Later is the frame the
                    // touch belongs to; the answer comes on the frame after it, as on the phone.
                    Host.Later(() => Host.Later(() => Answer(paycode)));
                    break;
                default:
                    Debug.Log("[Billing] " + methodName + " ignored");
                    break;
            }
        }

        private static void Answer(string paycode)
        {
            string method = AnswerPaid ? "PayComplete" : "PayFailed";
            var receiver = GameObject.Find(Receiver);
            if (receiver == null)
            {
                Debug.Log("[Billing] " + method + " " + paycode + " lost: no object " + Receiver);
                return;
            }
            Debug.Log("[Billing] " + method + " " + paycode);
            receiver.SendMessage(method, paycode);
        }
    }
}
