/*
 * Keeps the player's task records in a dictionary keyed by a local id. The singleton is built on
 * first request, loads the records then, and writes them all back after every SetTaskVo. Lookups
 * search the values by type and taskId rather than by key, so the key only serves as a storage
 * slot handed out on insert.
 */
using Assets.Script.DataBase.VO;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using ProtoBuf;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Assets.Script.DataBase.Common
{
    public class DBTaskManager : DBManager
    {
        private DBTaskManager()
        {
            LoadData();
        }

        private const string filename = "DBTask.txt";
        private static DBTaskManager _instance = null;

        public static DBTaskManager Instance
        {
            get
            {
                if (_instance == null) _instance = new DBTaskManager();
                return _instance;
            }
        }

        private string path = string.Empty;
        private Dictionary<int, DBTaskVO> _dbTaskVos;

        public DBTaskVO GetByIdDbTaskVo(int type, int taskId)
        {
            // Scans every record and returns the first one matching both type and taskId. It
            // returns null when nothing matches or the store is empty.
            return _dbTaskVos != null && _dbTaskVos.Any() ? _dbTaskVos.Values.FirstOrDefault(x => x.type == type && x.taskId==taskId) : null;
        }

        public DBTaskVO[] GetAllDbTaskVos
        {
            // Returns null rather than an empty array when there are no records, so an empty store
            // reads as null.
            get { return _dbTaskVos != null && _dbTaskVos.Any() ? _dbTaskVos.Values.ToArray() : null; }
        }
       
        public void SetTaskVo(DBTaskVO dbTaskVo)
        {
            // Keeps the record's id when that id is already a key. Otherwise it writes a new id
            // into the passed record: Count + 1, or 1 when empty. With three stored records, a new
            // record becomes id 4.
            _dbTaskVos[_dbTaskVos.ContainsKey(dbTaskVo.id) ? dbTaskVo.id : (dbTaskVo.id = _dbTaskVos.Any() ? _dbTaskVos.Values.Count + 1 : 1)] = dbTaskVo;
            SaveData();
        }

        private void SaveData()
        {
            if (File.Exists(this.path))
            {
                File.Delete(this.path);
            }
            using (Stream file = File.Create(this.path))
            {
                Serializer.Serialize(file, this._dbTaskVos);
                file.Close();
            }
        }

        private void LoadData()
        {
            this.path = this.filePath(filename);
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream(filename))
            {
                if (stream == null)
                {
                    this._dbTaskVos = new Dictionary<int, DBTaskVO>();
                }
                else
                {
                    this._dbTaskVos = Serializer.Deserialize<Dictionary<int, DBTaskVO>>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
    }
}
