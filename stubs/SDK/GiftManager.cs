// Stand-in for the publisher SDK's switchboard SDK.Reference.GiftManager, written for MiniGame from its
// callers (GameMain, HomeWindowView, VipWindowView, the gift-pack and check-point windows, GameIntroView).
// Its answers are fixed:
//   ShowPrice()   true   buy labels and prices are shown
//   ShowButton()  true   the gift packs show their buy buttons
//   ShowExit()    true   the back button opens the exit dialog
//   IsDropGift()  true   level gift pushes on
//   IsDropGiftA() true   the second kind of level gift push on
//   ShowAct()     false  no activity button
//   GetAbout()    a short about text of this stand-in's own
//   GetGift(), OnExit()  nothing but a log line

namespace SDK.Reference
{
    public class GiftManager
    {
        private static readonly GiftManager _instance = new GiftManager();

        public static GiftManager Instance
        {
            get { return _instance; }
        }

        public bool ShowPrice()
        {
            return true;
        }

        public bool ShowButton()
        {
            return true;
        }

        public bool ShowExit()
        {
            return true;
        }

        public bool IsDropGift()
        {
            return true;
        }

        public bool IsDropGiftA()
        {
            return true;
        }

        public bool ShowAct()
        {
            return false;
        }

        public string GetAbout()
        {
            // "|" breaks the line in the caller (GameIntroView).
            return "About|This text comes from the stand-in of the publisher SDK, not from a publisher.";
        }

        public void GetGift()
        {
            UnityEngine.Debug.Log("[GiftManager] GetGift");
        }

        public void OnExit()
        {
            UnityEngine.Debug.Log("[GiftManager] OnExit");
        }
    }
}
