/*
 * Displays one city on the map. It sets the background sprite from the MapBg path and keeps one
 * PointMono per checkpoint. Existing point objects are reused, and more are created from the
 * MapPoint HUD prefab when a city has more points than before. Surplus point objects are hidden
 * rather than destroyed. Despose releases the point components and drops the list.
 */
using MiniGame.VO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Windows
{
    public class CityMono: MonoBehaviour
    {
        private Image _bg;
        private Transform _trans;
        private MPointVO _pointVO;
        private List<MPointVO> _pointList;

        private PointMono _pointUI;
        private List<PointMono> _pointUIList = new List<PointMono>();

        private void Awake()
        {
            // The bg child is cached in Awake, so SetData must be called after the component has
            // awoken.
            _bg = transform.FindChild("bg").GetComponent<Image>();
        }


        public void SetData(CityVO cityVO) {
            if (cityVO == null)
            {
                return;
            }
            _bg.overrideSprite = PoolManager.Instance.GetSprite("MapBg/" + cityVO.bg);
            _pointList = cityVO.list;
            if (_pointList != null)
            {
                // With more point objects than points, the first ones are given the new points and
                // the rest are hidden.
                if (_pointUIList.Count > _pointList.Count)
                {
                    for (int i = 0; i < _pointUIList.Count; i++)
                    {
                        _pointUI = _pointUIList[i];
                        if (i >= _pointList.Count)
                        {
                            _pointUI.Hide();
                        }
                        else
                        {
                            _pointVO = cityVO.list[i];
                            _pointUI.SetData(_pointVO);
                        }
                    }
                }
                else {
                    for (int i = 0; i < _pointList.Count; i++)
                    {
                        if (i >= _pointUIList.Count)
                        {
                            // New objects are named MapPoint0, MapPoint1 and so on by index,
                            // parented to this city, and given a PointMono at runtime.
                            _trans = PoolManager.Instance.GetHUDPrefab("MapPoint").transform;
                            _trans.name = string.Concat("MapPoint", i);
                            _trans.parent = this.transform;
                            _pointUI = _trans.gameObject.AddComponent<PointMono>();
                            _pointUIList.Add(_pointUI);
                        }
                        else {
                            _pointUI = _pointUIList[i];
                        }
                        _pointVO = cityVO.list[i];
                        _pointUI.SetData(_pointVO);
                    }
                }
            }
        }

        public void Despose()
        {
            _bg = null;
            _trans = null;
            if (_pointUIList != null)
            {
                for (int i = 0; i < _pointUIList.Count; i++)
                {
                    _pointUI = _pointUIList[i];
                    _pointUI.Despose();
                    _pointUI = null;
                }
                _pointUIList.Clear();
                // The list is set to null, so SetData must not be called after Despose.
                _pointUIList = null;
            }
        }

    }
}
