namespace MiniGame.FrameWork
{
    /// <summary>
    /// A sound to play, built by SoundConfig from a row of sound.txt.
    /// </summary>
    public class SoundVO
    {
        public string name;
        public string path;

        /// <summary>
        /// Background music (under the music switch) rather than an effect.
        /// </summary>
        public bool isBg;
        public bool loop;
        public float distance;
        public float volume;
        public SourceType type;
    }
}
