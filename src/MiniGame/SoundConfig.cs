/*
 * Loads the sound table from sound.txt into an int-keyed dictionary of voice rows. For each
 * request it copies the row's fields into a new SoundVO marked as a server source. The instance is
 * created by a static field initializer when the class is first used.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame {
    public class SoundConfig {
        public SoundConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("sound.txt")) {
                _voices = Serializer.Deserialize<Dictionary<int, VoiceVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        private static SoundConfig _instance = new SoundConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static SoundConfig Instance {
            get { return _instance; }
        }

        Dictionary<int, VoiceVO> _voices;

        /// <summary>
        /// These two fields hold only the last call's values; they are overwritten on every
        /// GetSoundById call.
        /// </summary>
        VoiceVO _voice;
        SoundVO _soundvo;

        public SoundVO GetSoundById(int id) {
            // Cleared first, so an unknown id cannot leave the previous call's row in place and
            // return it.
            _voice = null;
            if (_voices.ContainsKey(id)) {
                _voice = _voices[id];
            }

            if (_voice == null) {
                return null;
            }

            // A new SoundVO is built each call, so results returned earlier are not altered by
            // later calls.
            _soundvo = new SoundVO();
            _soundvo.isBg = _voice.isBg;
            _soundvo.loop = _voice.loop;
            // The row's name serves as both the name and the load path.
            _soundvo.name = _soundvo.path = _voice.name;
            _soundvo.distance = _voice.distance;
            _soundvo.volume = _voice.volume;
            _soundvo.type = SourceType.SERVER;
            return _soundvo;
        }
    }
}
