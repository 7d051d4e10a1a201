/*
 * Singleton holding the currently selected map checkpoint. SetData copies the checkpoint's level
 * id, star thresholds, default drop list and name, and flags whether it is the saved progress
 * point. It also passes the checkpoint's resource id to ResultManager. RunOverpoint, called after
 * a level, rolls the drop table to replace the drop list and turns ResultManager.tscore into one
 * to three stars. It then advances the saved progress if that point was cleared, and stores the
 * best stars and the map's star total through DBMapManager. SetData must run before RunOverpoint.
 */
using LitJson;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.Scenes;
using MiniGame.VO;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Windows
{
    public class CheckPointManager
    {
        private string _name = string.Empty;
        private bool _isfirst = false;
        private int _level;
        private int _star;
        private int _star1;
        private int _star2;
        private int _star3;
        /// <summary>
        /// Starts as the checkpoint's configured list and is replaced by the rolled drop in
        /// DropItems.
        /// </summary>
        private List<DropItemVO> _items;

        private System.Random _random = new System.Random();
        private MPointVO _mPointVO;
        /// <summary>
        /// Roll between 0 and 9999, compared against the cumulative drop weights.
        /// </summary>
        private int _roll = 0;
        private int _proSum = 0;
        private List<DropVO> _drops = null;

        private DBMapVO _dbMapVO;
        private DBMPointVO _dbMPointVO;
        private List<CityVO> _citys;
        private CityVO _cityVO;


        private static CheckPointManager _instance = new CheckPointManager();
        public static CheckPointManager Instance
        {
            get { return _instance; }
        }

        public bool isfirst
        {
            get { return _isfirst; }
        }

        public int Level
        {
            get { return _level; }
        }

        public string name { get { return _name; } }

        public int star
        {
            get { return _star; }
        }

        public int Star1Score
        {
            get { return _star1; }
        }

        public int Star2Score
        {
            get { return _star2; }
        }

        public int Star3Score
        {
            get { return _star3; }
        }

        public List<DropItemVO> DropItemVos
        {
            get { return _items; }
        }

        public void SetData(int cityid, int pointid)
        {
            _citys = MapPointConfig.Instance.cityList;
            // If the point id is not found, _mPointVO ends on the city's last point. If the city
            // id is not found, _mPointVO keeps its earlier value.
            for (int i = 0; i < _citys.Count; i++)
            {
                _cityVO = _citys[i];
                if (_cityVO.id == cityid)
                {
                    for (int j = 0; j < _cityVO.list.Count; j++)
                    {
                        _mPointVO = _cityVO.list[j];
                        if (_mPointVO.id == pointid)
                        {
                            break;
                        }
                    }
                    break;
                }
            }
            SetData(_mPointVO);
        }


        public void SetData(MPointVO mPointVO)
        {
            _isfirst = false;
            _mPointVO = mPointVO;
            this._level = mPointVO.id;
            this._star1 = mPointVO.star1;
            this._star2 = mPointVO.star2;
            this._star3 = mPointVO.star3;
            _items = mPointVO.list;
            _name = mPointVO.name;
            _dbMapVO = DBMapManager.Instance.dbMapVO;
            // The saved city and point mark the progress point, and UpdateData moves them past it
            // once it is cleared.
            if (_dbMapVO.city == mPointVO.cityid && _dbMapVO.point == mPointVO.id)
            {
                _isfirst = true;
            }
            ResultManager.Instance.mapid = mPointVO.resid;
        }

        #region 过关数值计算


        /// <summary>
        /// 通关掉落 持久化数据
        /// </summary>
        public void RunOverpoint()
        {
            DropItems();
            UpdateData();
        }

        private void UpdateData()
        {
            _star = ResultManager.Instance.tscore;
            // For example, with star2 = 2000 and star3 = 3000, a score of 2500 gives 2 stars. Any
            // score below star2 gives 1, because star1 is not checked here.
            if (_star >= _star3)
            {
                _star = 3;
            }
            else if (_star >= _star2)
            {
                _star = 2;
            }
            else
            {
                _star = 1;
            }

            _dbMapVO = DBMapManager.Instance.dbMapVO;
            // Progress advances only when the saved progress point is the one cleared. The point
            // id always increases by one, and the city increases too when the cleared point is its
            // city's last. For example, clearing city 1's last point 10 gives city 2, point 11.
            if (_dbMapVO.city == _mPointVO.cityid && _dbMapVO.point == _mPointVO.id)
            {
                _citys = MapPointConfig.Instance.cityList;
                for (int i = 0; i < _citys.Count; i++)
                {
                    _cityVO = _citys[i];
                    if (_cityVO.id == _dbMapVO.city)
                    {
                        if (_cityVO.list[_cityVO.list.Count - 1].id == _dbMapVO.point)
                        {
                            _dbMapVO.city++;
                        }
                        _dbMapVO.point++;
                        break;
                    }
                }
            }
            // Records are keyed "cityid_pointid", for example "2_11".
            _dbMPointVO = DBMapManager.Instance.GetDBPointByKey(string.Concat(_mPointVO.cityid, "_", _mPointVO.id));

            if (_dbMPointVO != null)
            {
                // Only an improvement counts, and the map total grows by the difference. For
                // example, going from 1 to 3 stars adds 2.
                if (_dbMPointVO.star < _star)
                {
                    _dbMapVO.star = _dbMapVO.star + _star - _dbMPointVO.star;
                    _dbMPointVO.star = _star;
                }
            }
            else
            {
                // On a first clear, a new record is created and its full star count is added to
                // the map total.
                _dbMPointVO = new DBMPointVO();
                _dbMPointVO.key = string.Concat(_mPointVO.cityid, "_", _mPointVO.id);
                _dbMPointVO.star = _star;
                _dbMapVO.star += _star;
            }
            DBMapManager.Instance.UpdateDBMap(_dbMapVO);
            DBMapManager.Instance.AddOrUpdate(_dbMPointVO);

        }

        #endregion

        private void DropItems()
        {
            _proSum = 0;
            // Weights accumulate toward 10000. For example, with weights 3000 and 5000, a roll of
            // 2500 picks the first drop and 6000 picks the second. If the roll exceeds the sum,
            // _items keeps the checkpoint's own list.
            _roll = _random.Next(0, 10000);
            _drops = DropConfig.Instance.GetDropsById(_mPointVO.dropid);
            for (int i = 0; i < _drops.Count; i++)
            {
                _proSum += _drops[i].pro;
                if (_proSum >= _roll)
                {
                    _items = _drops[i].list;
                    break;
                }
            }
        }
    }
}
