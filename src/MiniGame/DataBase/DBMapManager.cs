/*
 * Stores challenge progress in two files: one DBMapVO for the current city, point and stars, and a
 * dictionary of per-point records keyed by string. Both load when the eager singleton is built,
 * and each falls back to a default when its stream is unavailable. SaveData rewrites both files
 * together. A change made with UpdateDBMap reaches disk only on the next SaveData, which includes
 * the one that AddOrUpdate triggers.
 */
using UnityEngine;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using ProtoBuf;
using System.IO;
using System.Collections.Generic;

namespace MiniGame.DataBase
{
    public class DBMapManager : DBManager
    {
        static DBMapManager _instance = new DBMapManager();

        public static DBMapManager Instance
        {
            get
            {
                return DBMapManager._instance;
            }
        }

        private const string filename_map = "DBMap.txt";
        private const string filename_point = "DBPoint.txt";

        private string path_map = string.Empty;
        private string path_point = string.Empty;

        private Dictionary<string, DBMPointVO> _dict;

        private DBMapVO _mapVO;

        public DBMapManager()
        {
            this.LoadData(); 
        }
        /// <summary>
        /// 修改大区或挑战点
        /// </summary>
        /// <param name="mapVO"></param>
        public void UpdateDBMap(DBMapVO mapVO)
        {
            // Replaces only the in-memory record; nothing is written until SaveData runs.
            this._mapVO = mapVO;
        }
        /// <summary>
        /// 添加或更新小地图
        /// </summary>
        /// <param name="pointVO"></param>
        public void AddOrUpdate(DBMPointVO pointVO)
        {
            if (pointVO == null) return;
            // A matching key replaces the stored record wholesale, and a new key is added. Either
            // way, both files are then saved.
            if (_dict.ContainsKey(pointVO.key))
            {
                _dict[pointVO.key] = pointVO;
            }
            else
            {
                _dict.Add(pointVO.key, pointVO);
            }
            SaveData();
        }

        public DBMPointVO GetDBPointByKey(string key)
        {
            // Returns the stored instance itself, or null for a key never added.
            return _dict.ContainsKey(key) ? _dict[key] : null;
        }

        public DBMapVO dbMapVO
        {
            get { return _mapVO; }
        }

        /// <summary>
        /// 更新所有数据
        /// </summary>
        public void SaveData()
        {
            // Both old files are removed first, then each is recreated from what is in memory.
            if (File.Exists(this.path_map))
            {
                File.Delete(this.path_map);
            }
            if (File.Exists(this.path_point))
            {
                File.Delete(this.path_point);
            }

            using (Stream file = File.Create(this.path_map))
            {
                Serializer.Serialize(file, this._mapVO);
                file.Close();
            }
            using (Stream file = File.Create(this.path_point))
            {
                Serializer.Serialize(file, this._dict);
                file.Close();
            }
            
        }

        private void LoadData()
        {
            this.path_map = this.filePath(DBMapManager.filename_map);
            this.path_point = this.filePath(DBMapManager.filename_point);
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream(DBMapManager.filename_map))
            {
                if (stream == null)
                {
                    // With no map stream, a DBMapVO with its field defaults is used: city 1, point
                    // 1, star 0.
                    this._mapVO = new DBMapVO();
                }
                else
                {
                    this._mapVO = Serializer.Deserialize<DBMapVO>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream(DBMapManager.filename_point))
            {
                if (stream == null)
                {
                    // The points dictionary is read on its own, so one file can be present without
                    // the other.
                    this._dict = new Dictionary<string, DBMPointVO>();
                }
                else
                {
                    this._dict = Serializer.Deserialize<Dictionary<string, DBMPointVO>>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
    }
}
