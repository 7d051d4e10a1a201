using System.Collections.Generic;
using System.Linq;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame
{
	public class GuideConfig
	{
		private Dictionary<int, List<GuideVO>> _dict;
		private int _tstep;

		public GuideConfig()
		{
			using (var stream = ConfigLoadManager.Instance.LoadFileToStream("guide.txt"))
			{
				_dict = Serializer.Deserialize<Dictionary<int, List<GuideVO>>>(stream);
				stream.Close();

				stream.Dispose();

				// tstep is the highest guide id in the file. With an empty file First() throws and
				// the class cannot load.
				_tstep = _dict.Keys.OrderByDescending(x => x).First();
			}
		}

		private static GuideConfig _instance = new GuideConfig();

		public static GuideConfig Instance
		{
			get
			{
				return _instance;
			}
		}

		public int tstep
		{
			get { return _tstep; }
		}

		/// <summary>
		/// Returns null for an unknown id.
		/// </summary>
		public List<GuideVO> GetListGuideById(int id)
		{
			if (_dict.ContainsKey(id))
			{
				return _dict[id];
			}

			return null;
		}
	}
}
