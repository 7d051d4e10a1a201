/*
 * A Unity entry-point component. It keeps itself, the UI canvas and the event system alive across
 * scene loads, and it wires up the game's managers in Start. It then relays Unity's Update,
 * LateUpdate and FixedUpdate ticks to the frame refresh manager every frame. Start ends by opening
 * the loading window and the start scene, so registration has to run before those two calls.
 */
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using MiniGame.Windows;
using SDK.Pay;
using SDK.Reference;
using SDK.UMeng;
using UnityEngine;

namespace MiniGame
{
	public class GameMain : MonoBehaviour
    {
        private const string LIBAO_BUY_LAB = "LIBAO_BUY_LAB";

        [SerializeField]
        private GameObject canvas;      //uguid 默认加载界面.
        [SerializeField]
        private GameObject eventSystem;
        public void SetBuyText(string value)
        {
            // int.Parse throws on non-numeric text. Only a stored value of 1 makes GetBuyText
            // return true.
            PlayerPrefs.SetInt(LIBAO_BUY_LAB, int.Parse(value));
            PlayerPrefs.Save();
        }

        public bool GetBuyText()
        {
            // A missing key reads as 0, so this returns false until SetBuyText stores 1.
            return PlayerPrefs.GetInt(LIBAO_BUY_LAB) == 1;
        }

        private void Awake()
		{
			DontDestroyOnLoad(this);            //unguid 设置物体不被摧毁.
			DontDestroyOnLoad(canvas);
            DontDestroyOnLoad(eventSystem);

			Application.targetFrameRate = GameGlobal.targetFrameRate;   //unguid 设置游戏刷新率
			Screen.sleepTimeout = SleepTimeout.NeverSleep;  //unguid 设置游戏不休眠.
		}

		private void Start()
		{
			DataManager.Instance.proxyManager = ProxyManager.Instance;

			FrameRefreshManager.Instance.MainMonoScript = this;
			// Scenes and windows must be registered before the ShowWindow and ShowScene calls at
			// the end of Start look them up.
			RegisterManager.Instance.Init();

			LayersManager.Instance.Init(canvas.transform);

			SoundGlobalManager.Instance.Start();

			// Passes the 640 by 960 reference resolution together with the device's actual screen
			// size.
			AdaptationManager.SetScreen(640f,960f,Screen.width,Screen.height);

			DBUserManager.Instance.Start();

			PayManager.Instance.Add(gameObject);

            AnalysisManager.Instance.Init();

            WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW);
            ScenesManager.Instance.ShowScene(SceneID.StartSceneID);
        }

        private void Update()
        {
            FrameRefreshManager.Instance.RunUpdate();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // OnExit runs on every Escape press, even when ShowExit then returns false and no
                // exit window appears.
                GiftManager.Instance.OnExit();

                if (GiftManager.Instance.ShowExit())
                {
                    WindowsManager.Instance.ShowWindow(WindowsType.EXIT_WINDOW);
                }
            }
        }

        private void LateUpdate()
        {
            FrameRefreshManager.Instance.RunLateUpdate();
        }

        private void FixedUpdate()
        {
            FrameRefreshManager.Instance.RunFixedUpdate();
        }

        private void OnApplicationQuit()
        {
            AnalysisManager.Instance.OnExit();

            Application.Quit();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                AnalysisManager.Instance.OnPause();
            }
            else
            {
                AnalysisManager.Instance.OnResume();

                // The energy check runs only on resume, and only when a callback has been
                // assigned.
                if (ComUtils.CheckEnergyTimer != null)
                {
                    ComUtils.CheckEnergyTimer();
                }
            }
        }
    }

    public class GameGlobal
    {
        /// <summary>
        /// Applied to Application.targetFrameRate in GameMain.Awake.
        /// </summary>
        public const int targetFrameRate = 60;
    }
}
