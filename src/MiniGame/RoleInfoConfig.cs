/*
 * Loads the role table from role.txt into an int-keyed dictionary and provides lookups by id, by
 * type, and for all rows. The instance is created on the first read of Instance. Each query scans
 * the values by their fields rather than using the dictionary key. A null return from an array
 * query means the table itself is missing, since a loaded table with no matches yields an empty
 * array.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame
{
    /// <summary>
    /// 角色信息表类
    /// </summary>
    public class RoleInfoConfig
    {
            private static RoleInfoConfig _instance;
            /// <summary>
            /// Unlike the other tables this field is not readonly, though nothing here assigns it
            /// outside the constructor.
            /// </summary>
            private Dictionary<int, RoleInfoVO> _roleInfos;

            private RoleInfoConfig()
            {
                using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("role.txt"))
                {
                    _roleInfos = Serializer.Deserialize<Dictionary<int, RoleInfoVO>>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }

            /// <summary>
            /// 单例模式
            /// </summary>
            public static RoleInfoConfig Instance
            {
                // The file is loaded during the first access, so that first call carries the
                // deserialization cost.
                get { return _instance ?? (_instance = new RoleInfoConfig()); }
            }

            /// <summary>
            /// 根据id获取RoleInfoVO值
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public RoleInfoVO GetByIdRoleInfo(int id)
            {
                // Returns the first row in enumeration order whose id field matches, or null when
                // none matches or the table is missing.
                return _roleInfos != null ? _roleInfos.Values.FirstOrDefault(a => a.id == id) : null;
            }

            /// <summary>
            /// 根据不同的type获取RoleInfoVO值
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            public RoleInfoVO[] GetByTypeRoleInfo(int type)
            {
                // Collects every row with the given type into a new array, in enumeration order;
                // no match gives an empty array.
                return _roleInfos != null ? _roleInfos.Values.Where(a => a.type == type).ToArray() : null;
            }

            /// <summary>
            /// 获取全部RoleInfoVO List
            /// </summary>
            /// <returns></returns>
            public RoleInfoVO[] GetRoleInfo()
            {
                // Returns a new array on each call, so changes to the array do not affect the
                // stored dictionary.
                return _roleInfos != null ? _roleInfos.Values.ToArray() : null;
            }
    }
}
