/*
 * Persists role records keyed by id. The records load when the eager singleton is built, and the
 * whole dictionary is written back on every AddOrUpdate. Adding a role id not seen before advances
 * task 1 by one, while replacing an existing role does not.
 */
using MiniGame.FrameWork;
using ProtoBuf;
using System.Collections.Generic;
using System.IO;

namespace MiniGame.DataBase
{
    public class DBRoleManager : DBManager
    {
        static DBRoleManager _instance = new DBRoleManager();

        public static DBRoleManager Instance
        {
            get
            {
                return DBRoleManager._instance;
            }
        }

        private const string filename = "DBRole.txt";
        private string path = string.Empty;
        private Dictionary<int, DBRoleVO> _dict;

        public DBRoleManager ()
        {
            this.LoadData ();
        }

        /// <summary>
        /// 新增或更新角色
        /// </summary>
        /// <param name="rolevo"></param>
        public void AddOrUpdate(DBRoleVO rolevo)
        {
            // A null role is ignored, and nothing is saved.
            if (rolevo == null) return;
            if (_dict.ContainsKey(rolevo.id))
            {
                // Replaces the stored object outright, so any field the caller left unset takes
                // the new object's default, such as level 1 and life 1.
                _dict[rolevo.id] = rolevo;
            }
            else
            {
                _dict.Add(rolevo.id, rolevo);
                ComUtils.SetTargetTask(1, 1);
            }
            SaveData();
        }
        /// <summary>
        /// 通过角色ID
        /// </summary>
        /// <param name="roleid"></param>
        /// <returns></returns>
        public DBRoleVO GetDBRoleVOById(int roleid)
        {
            // Returns the stored object itself or null. Edits to it reach disk only after a later
            // SaveData.
            return _dict.ContainsKey(roleid) ? _dict[roleid] : null;
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveData()
        {
            if (File.Exists(this.path))
            {
                File.Delete(this.path);
            }
            // The constructor runs LoadData, which sets path, so saving works as soon as the
            // instance exists.
            using (Stream file = File.Create(this.path))
            {
                Serializer.Serialize(file, this._dict);
                file.Close();
            }
        }

        private void LoadData ()
        {
            this.path = this.filePath (DBRoleManager.filename);
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream(DBRoleManager.filename))
            {
                if (stream == null)
                {
                    this._dict = new Dictionary<int, DBRoleVO>();
                }
                else
                {
                    this._dict = Serializer.Deserialize<Dictionary<int, DBRoleVO>>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
        }

        
    }
}
