/*
 * Fills one ground tile in limit mode from the current level's map table. ReSetData picks the map
 * for id mid + _index and rebuilds the tile's children from a randomly chosen screen in that map's
 * range. On tile index 2 it also swaps the ground texture. ReLoadMaps loads the table on first
 * use, keyed by ResultManager's mapid.
 */
using MiniGame.VO;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 限时模式
    /// </summary>
    public class LimitClubMono : UnLimitClubMono
    {
        private MapLimitVO mlVO;
        private Dictionary<int, MapVO> _dict;

        public override void ReSetData(int mid)
        {
            // Example: mid 10 on tile _index 2 gives map 12. A repeat call for 12 returns at once,
            // even when map 12 was missing.
            if (_mapid == mid + _index) return;

            if (_dict == null) ReLoadMaps();

            _mapid = mid + _index;
            if (_dict.ContainsKey(_mapid))
                _mapvo = _dict[_mapid];
            else
                _mapvo = null;

            // When no map matches, the old children stay in place, and _mapid is still updated.
            if (_mapvo != null)
            {
                ResetAllChild();
                //如果是第二块地皮，换上地图
                if (_index == 2 && _mapvo.material != string.Empty)
                {
                    material.mainTexture = PoolManager.Instance.GetTexture(_mapvo.material);
                }
                // Random.Next excludes its upper bound, so start 5 and end 8 pick screen 5, 6 or
                // 7.
                int r = _random.Next(_mapvo.start, _mapvo.end);
                _mpoolVo = MapPoolConfig.Instance.GetScreenById(r);
                if (_mpoolVo != null)
                {
                    _sitems = _mpoolVo.list;
                    for (int i = 0; i < _sitems.Count; i++)
                        AddChild(_sitems[i]);
                }
            }
        }
        public override void ReLoadMaps()
        {
            // The dictionary belongs to the level in ResultManager's mapid.
            mlVO = MapLimitConfig.Instance.GetMapLimitById(ResultManager.Instance.mapid);
            if(mlVO != null)
                _dict = mlVO.dict;
        }
    }
}
