// Stand-in for UMeng analytics as the game reaches it, SDK.UMeng.AnalysisManager, written for MiniGame
// from its callers (GameMain, LimitSceneView, the shop, upgrade, VIP and gift-pack windows).
// Nothing is sent anywhere: each call is written to the log, e.g. "[UMeng] Pay 6".
using System.Globalization;

namespace SDK.UMeng
{
    public class AnalysisManager
    {
        private static readonly AnalysisManager _instance = new AnalysisManager();

        public static AnalysisManager Instance
        {
            get { return _instance; }
        }

        public void Init()
        {
            Log("Init");
        }

        public void OnExit()
        {
            Log("OnExit");
        }

        public void OnPause()
        {
            Log("OnPause");
        }

        public void OnResume()
        {
            Log("OnResume");
        }

        public void Event(string eventId)
        {
            Log("Event " + eventId);
        }

        public void Pay(float cash)
        {
            Log("Pay " + cash.ToString(CultureInfo.InvariantCulture));
        }

        public void StartLevel(string level)
        {
            Log("StartLevel " + level);
        }

        public void FinishLevel(string level)
        {
            Log("FinishLevel " + level);
        }

        private static void Log(string call)
        {
            UnityEngine.Debug.Log("[UMeng] " + call);
        }
    }
}
