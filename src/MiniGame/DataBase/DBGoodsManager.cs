/*
 * Holds the player's goods counts in a dictionary keyed by goodsid. The records load when the
 * eagerly created singleton is built, and the whole dictionary is rewritten on each change. Every
 * save also calls DataManager.Update with GET_PLAYER_LOGIN. GetDBGoodsVOById returns the stored
 * object itself, so editing it changes the cached data without saving.
 */
using UnityEngine;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using ProtoBuf;
using System.IO;
using System.Collections.Generic;
using MiniGame.Core;
using MiniGame.Http;

namespace MiniGame.DataBase
{
    public class DBGoodsManager : DBManager {
        static DBGoodsManager _instance = new DBGoodsManager();

        public static DBGoodsManager Instance
        {
            get
            {
                return DBGoodsManager._instance;
            }
        }

        private const string filename = "DBGoods.txt";
        private string path = string.Empty;
        private Dictionary<int, DBGoodsVO> _dict;

        private DBGoodsVO _goodsVo;

        public DBGoodsManager() {
            this.LoadData();
        }

        public void AddOrUpdate(int goodsid, int number)
        {
            if(_dict.ContainsKey(goodsid))
            {
                this._goodsVo = this._dict[goodsid];
                // Adds rather than sets: a stock of 3 plus a number of 2 gives 5, and a negative
                // number lowers the count.
                this._goodsVo.number += number;
            }
            else
            {
                this._goodsVo = new DBGoodsVO();
                this._goodsVo.goodsid = goodsid;
                this._goodsVo.number = number;
                this._dict.Add(goodsid, this._goodsVo);
            }
            this.SaveData();
        }

        public DBGoodsVO GetDBGoodsVOById(int goodsid)
        {
            if (_dict.ContainsKey(goodsid))
                return _dict[goodsid];
            return null;
        }

        public void SaveData()
        {
            if (File.Exists(this.path))
            {
                File.Delete(this.path);
            }
            // Writes the whole dictionary to the persistent path that LoadData set, replacing the
            // previous file.
            using (Stream file = File.Create(this.path))
            {
                Serializer.Serialize(file, this._dict);
                file.Close();
            }
            DataManager.Instance.Update(HttpCommond.GET_PLAYER_LOGIN, null);
        }

        private void LoadData ()
        {
            this.path = this.filePath (DBGoodsManager.filename);
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream(DBGoodsManager.filename))
            {
                if (stream == null)
                {
                    // When no stored stream is available, the inventory starts empty.
                    this._dict = new Dictionary<int, DBGoodsVO>();
                }
                else
                {
                    this._dict = Serializer.Deserialize<Dictionary<int, DBGoodsVO>>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
    }
}
