using MiniGame.FrameWork;
using UnityEngine;

namespace MiniGame.Core
{
    /// <summary>
    /// The sound switches of the home menu: music and effects, each on until switched off, kept in
    /// PlayerPrefs so the choice holds at the next start. Start hands the saved switches to
    /// SoundManager.
    /// </summary>
    public class SoundGlobalManager
    {
        private const string SOUND_BG = "SOUND_BG";
        private const string SOUND_EFFECT = "SOUND_EFFECT";

        private static readonly SoundGlobalManager _instance = new SoundGlobalManager();

        public static SoundGlobalManager Instance
        {
            get { return _instance; }
        }

        public void Start()
        {
            SoundManager.Instance.PlayBg = PlayerPrefs.GetInt(SOUND_BG, 1) == 1;
            SoundManager.Instance.PlayEffect = PlayerPrefs.GetInt(SOUND_EFFECT, 1) == 1;
        }

        /// <summary>
        /// Switches the music on or off.
        /// </summary>
        public void StartUpBg(bool on)
        {
            SoundManager.Instance.PlayBg = on;
            PlayerPrefs.SetInt(SOUND_BG, on ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Switches the effects on or off.
        /// </summary>
        public void StartUpEffect(bool on)
        {
            SoundManager.Instance.PlayEffect = on;
            PlayerPrefs.SetInt(SOUND_EFFECT, on ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
