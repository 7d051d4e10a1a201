/*
 * Applies the new-player seed data from DFCreate.txt by passing its values to the user, goods and
 * role managers, each of which saves its own file. CreateUser is the entry point, and it reads the
 * file again on every call. Apart from the last parsed record, nothing is kept here.
 */
using UnityEngine;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using ProtoBuf;
using System.IO;

namespace MiniGame.DataBase
{
    public class DBCreateManager : DBManager {
        static DBCreateManager _instance = new DBCreateManager();

        public static DBCreateManager Instance {
            get {
                return DBCreateManager._instance;
            }
        }

        private const string filename = "DFCreate.txt";

        private DFUserVO _dfUser;

        public void CreateUser ()
        {
            this.LoadData ();
        }

        private void LoadData ()
        {
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream(filename))
            {
                this._dfUser = Serializer.Deserialize<DFUserVO> (stream);
                stream.Close ();
                stream.Dispose ();
                if (this._dfUser == null)
                    return;
                // AddData adds to the current totals instead of setting them. A positive cash
                // amount also advances task 17, and a positive coins amount advances task 11.
                DBUserManager.Instance.AddData(DBUserEnum.CASH, _dfUser.chash);
                DBUserManager.Instance.AddData(DBUserEnum.COINS, _dfUser.coins);
                if (_dfUser.goods != null)
                {
                    DFGoodsVO dFGoodsVO = null;
                    for (int n = 0; n < _dfUser.goods.Count; n ++ )
                    {
                        dFGoodsVO = _dfUser.goods[n];
                        if (dFGoodsVO != null)
                        {
                            // Counts accumulate, so a goodsid listed twice ends up with the sum of
                            // both numbers. Each call rewrites the goods file.
                            DBGoodsManager.Instance.AddOrUpdate(dFGoodsVO.goodsid, dFGoodsVO.number);
                        }
                    }
                }
                   
                DFRoleVO dFRoleVOCache = null;
                DBRoleVO dBRoleVOCache = null;
                for (int j = 0; j < this._dfUser.roles.Count; j ++ )
                {
                    dFRoleVOCache = this._dfUser.roles[j];
                    if (dFRoleVOCache != null)
                    {
                        // Builds a fresh DBRoleVO for each entry. AddOrUpdate replaces any stored
                        // role with the same id, and it advances task 1 only for ids not yet
                        // stored.
                        dBRoleVOCache = new DBRoleVO();
                        dBRoleVOCache.id = dFRoleVOCache.roleid;
                        dBRoleVOCache.level = dFRoleVOCache.level;
                        dBRoleVOCache.life = dFRoleVOCache.life;
                        DBRoleManager.Instance.AddOrUpdate(dBRoleVOCache);
                    }
                        
                }
            }
        }
    }
}
