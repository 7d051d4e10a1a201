/*
 * Owns the single player record: currencies, scores, progress counters, and string-encoded values
 * such as daily rewards, energy and plus. Unlike the other managers, it loads nothing at
 * construction. Start must run first, because path and _userVO are set only by LoadData. When no
 * saved record is available, LoadData builds one from the DFCreate seed data through
 * DBCreateManager, which calls back into AddData. Every update saves the whole record and then
 * calls DataManager.Update with GET_PLAYER_LOGIN.
 */
using UnityEngine;
using System;
using ProtoBuf;
using System.IO;
using LitJson;
using MiniGame.FrameWork;
using MiniGame.Core;
using MiniGame.Http;

namespace MiniGame.DataBase
{
    public class DBUserManager : DBManager
    {
        static DBUserManager _instance = new DBUserManager();

        public static DBUserManager Instance
        {
            get
            {
                return DBUserManager._instance;
            }
        }

        private const string filename = "DBUser.txt";
        private string path = string.Empty;
        private DBUserVO _userVO;

        public void Start()
        {
            LoadData();
            // isFirstGame stays true only while Start runs within 10 seconds of the creation time.
            // A record created in this launch keeps it. A launch an hour later clears it and
            // saves, after which this branch is skipped.
            if (this.dbUserVO.isFirstGame == true)
            {
                double totalSecond = (System.DateTime.Now - this.dbUserVO.CreaterUseTime).TotalSeconds;
                this.dbUserVO.isFirstGame = totalSecond <= 10;
                SaveData();
            }
            
        }

        public DBUserVO dbUserVO
        {
            get { return _userVO; }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="dbUserEnum">更新数据类型</param>
        /// <param name="number">数据</param>
        public void UpdateData(DBUserEnum dbUserEnum, int number)
        {
            // Sets the field to number outright. An enum value with no case here changes nothing
            // but still causes a save.
            switch (dbUserEnum)
            {
                case DBUserEnum.CASH: this._userVO.cash = number;
                    break;
                case DBUserEnum.CCOINS: this._userVO.cCoins = number;
                    break;
                case DBUserEnum.COINS:
                    // Passes the gain over the old total, not the new total, to task 11.
                    if (number > this._userVO.coins) ComUtils.SetTargetTask(11, number - this._userVO.coins);
                    // Example: 100 coins set to 150 reports 50 to task 11. Set to 80 instead, it
                    // reports nothing and simply lowers the total.
                    this._userVO.coins = number;
                    break;
                case DBUserEnum.EXTENT: this._userVO.extent = number;
                    break;
                case DBUserEnum.KILL: this._userVO.kill = number;
                    break;
                case DBUserEnum.SCORE: this._userVO.score = number;
                    break;
                case DBUserEnum.TASK: this._userVO.task = number;
                    break;
                case DBUserEnum.TEXTENT: this._userVO.tExtent = number;
                    break;
                case DBUserEnum.TSCORE: this._userVO.tScore = number;
                    break;
                case DBUserEnum.VIP: this._userVO.viplevel = number;
                    break;
                case DBUserEnum.Guide: this._userVO.guide = number;
                    break;
            }
            SaveData();
        }

        public void UpdateData(DBUserEnum dbUserEnum, string items)
        {
            // Only the Daily, Plus and Energy cases store strings; any other enum value still
            // causes a save.
            switch (dbUserEnum)
            {
                case DBUserEnum.Daily: this._userVO.DailySignRewards = items;
                    break;
                case DBUserEnum.Plus: this._userVO.plus = items;
                    break;
                case DBUserEnum.Energy: this._userVO.energy = items;
                    break;
            }
            SaveData();
        }
        /// <summary>
        /// 增加数据
        /// </summary>
        /// <param name="dbUserEnum">类型</param>
        /// <param name="number">数量</param>
        public void AddData(DBUserEnum dbUserEnum, int number)
        {
            // Adds number to the field, so a negative amount subtracts. Only positive cash and
            // coins amounts advance tasks 17 and 11.
            switch (dbUserEnum)
            {
                case DBUserEnum.CASH: this._userVO.cash += number;
                    if (number > 0) ComUtils.SetTargetTask(17, number);
                    break;
                case DBUserEnum.CCOINS: this._userVO.cCoins += number;
                    break;
                case DBUserEnum.COINS: this._userVO.coins += number;
                    if (number > 0) ComUtils.SetTargetTask(11, number);
                    break;
                case DBUserEnum.EXTENT: this._userVO.extent += number;
                    break;
                case DBUserEnum.KILL: this._userVO.kill += number;
                    break;
                case DBUserEnum.SCORE: this._userVO.score += number;
                    break;
                case DBUserEnum.TASK: this._userVO.task += number;
                    break;
                case DBUserEnum.TEXTENT: this._userVO.tExtent += number;
                    break;
                case DBUserEnum.TSCORE: this._userVO.tScore += number;
                    break;
                case DBUserEnum.VIP: this._userVO.viplevel += number;
                    break;
                case DBUserEnum.Guide: this._userVO.guide += number;
                    break;
            }
            SaveData();
        }
        /// <summary>
        /// 保存
        /// </summary>
        public void SaveData()
        {
            if (File.Exists(this.path))
            {
                File.Delete(this.path);
            }
            using (Stream file = File.Create(this.path))
            {
                Serializer.Serialize(file, this._userVO);
                file.Close();
            }
            // Runs after the file is written, on every update of any field.
            DataManager.Instance.Update(HttpCommond.GET_PLAYER_LOGIN, null);
        }

        private void LoadData()
        {
            this.path = this.filePath(DBUserManager.filename);
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream(DBUserManager.filename))
            {
                if (stream == null)
                {
                    // A blank record is created first so that the seed values added during
                    // CreateUser have an object to land in.
                    this._userVO = new DBUserVO();
                    this.CreateUser();
                }
                else
                {
                    this._userVO = Serializer.Deserialize<DBUserVO>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
        }

        private void CreateUser()
        {
            // Seeding goes through AddData, which saves the file. LoadData then runs again before
            // the creation time and first-game flag are stamped and saved.
            DBCreateManager.Instance.CreateUser();
            LoadData();
            dbUserVO.CreaterUseTime = DateTime.Now;
            dbUserVO.isFirstGame = true;
            SaveData();
        }
    }
}
