using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.VO.Energy;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// Energy table from energy.txt, created on the first Instance access.
    /// </summary>
    public class EnergyConfig
    {
        private static EnergyConfig _instance;
        private readonly Dictionary<int, EnergyVo> _energyVos;

        public EnergyConfig()
        {
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("energy.txt"))
            {
                _energyVos = Serializer.Deserialize<Dictionary<int, EnergyVo>>(stream);
                stream.Close();
            }
        }

        public static EnergyConfig Instance
        {
            get { return _instance ?? (_instance = new EnergyConfig()); }
        }

        public EnergyVo[] GetEnergyVos
        {
            // Gives null when the table is missing or empty.
            get { return _energyVos != null && _energyVos.Any() ? _energyVos.Values.ToArray() : null; }
        }

        /// <summary>
        /// Gives null when the table is empty. Gives an empty array when the table has entries but
        /// none of this type.
        /// </summary>
        public EnergyVo[] GetByTypeEnergyVo(int type)
        {
           return _energyVos != null && _energyVos.Any()
                ? _energyVos.Values.Where(x => x.type == type).ToArray()
                : null;
        }

    }
}
