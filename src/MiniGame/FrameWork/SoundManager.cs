using UnityEngine;

namespace MiniGame.FrameWork
{
    /// <summary>
    /// Plays the game's sounds on the object given, background music under the music switch and
    /// effects under the effects switch (SoundGlobalManager sets both). The clips are art and not
    /// shipped, and the stand-in host has no audio output, so a sound that may play is not heard.
    /// </summary>
    public class SoundManager
    {
        private static readonly SoundManager _instance = new SoundManager();

        public static SoundManager Instance
        {
            get { return _instance; }
        }

        private bool _playBg = true;
        private bool _playEffect = true;

        /// <summary>
        /// The music switch.
        /// </summary>
        public bool PlayBg
        {
            get { return _playBg; }
            set { _playBg = value; }
        }

        /// <summary>
        /// The effects switch.
        /// </summary>
        public bool PlayEffect
        {
            set { _playEffect = value; }
        }

        /// <summary>
        /// Plays vo on go; an unknown sound (null) or a missing object plays nothing.
        /// </summary>
        public void Play(SoundVO vo, GameObject go)
        {
            if (vo == null || go == null)
            {
                return;
            }
            if (vo.isBg ? !_playBg : !_playEffect)
            {
                return;
            }
            // No clip and no audio output here: nothing to be heard.
        }
    }
}
