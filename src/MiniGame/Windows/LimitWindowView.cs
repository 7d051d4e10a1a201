/*
 * Shows a modal, vertically scrolling map of cities built from MapPointConfig and scrolls it to
 * the player's current city. Init creates one pooled Map prefab with a CityMono for each city
 * entry, in list order, so _cityMonos and _list share indexes. Show fills each CityMono with its
 * city data, shows the star total, scrolls, and advances the guide after 0.1 s.
 * ComUtils.IsHideAllButton is called with true on Show and with false on Hide. Dispose detaches
 * the map children and releases the CityMono components.
 */
namespace MiniGame.Windows
{
    using System.Collections;
    using System.Collections.Generic;
    using MiniGame.Core;
    using MiniGame.DataBase;
    using MiniGame.FrameWork;
    using DG.Tweening;
    using MiniGame.VO;
    using UnityEngine;
    using UnityEngine.UI;

    public class LimitWindowView : BasicWindow
    {
        private Transform _content;
        private Transform _bottom;
        private Transform _cloudTop;
        private Transform _cloudDown;

        private GameObject _btnHome;

        private Text _txtStar;

        /// <summary>
        /// 滚动条
        /// </summary>
        private RectTransform _scrollRect;

        /// <summary>
        /// 城市mono
        /// </summary>
        private CityMono _cityMono;

        /// <summary>
        /// 城市mono列表
        /// </summary>
        private List<CityMono> _cityMonos;

        private List<CityVO> _list;
        private CityVO _cityVO;

        /// <summary>
        /// Target local position for _content; only y is ever assigned, so x and z stay 0.
        /// </summary>
        private Vector3 conVet3 = Vector3.zero;

        private float cHigh;

        private float bRect;

        private float mRect;

        public LimitWindowView()
        {
        }

        protected override bool ismodel
        {
            get
            {
                return true;
            }
        }

        public override int layer
        {
            get
            {
                return WindowsLayer.WindowLayer_1;
            }
        }

        public override string viewName
        {
            get
            {
                return "LimitWindow";
            }
        }

        public override void Init()
        {
            base.Init();

            _content = panel.FindChild("MapList/Content");
            _cloudTop = panel.FindChild("Cloud_top");
            _cloudDown = panel.FindChild("Cloud_down");

            _bottom = panel.FindChild("Bottom");

            _btnHome = panel.FindChild("Bottom/Home").gameObject;

            _txtStar = panel.FindChild("Bottom/Star/Value").GetComponent<Text>();

            EventTriggerListener.Get(_btnHome).onClick = OnClickHandler;

            _list = MapPointConfig.Instance.cityList;
            _cityMonos = new List<CityMono>();
            GameObject go = null;
            // Creates one map entry per city; the name map0, map1 and so on records its index.
            for (int i = 0; i < _list.Count; i++)
            {
                go = PoolManager.Instance.GetHUDPrefab("Map");

                go.name = "map" + i;

                // Setting parent directly keeps the world transform, so the scale is reset to one
                // afterwards.
                go.transform.parent = _content;
                go.transform.localScale = Vector3.one;

                _cityMono = go.AddComponent<CityMono>();
                _cityMonos.Add(_cityMono);
            }

            _scrollRect = panel.FindChild("MapList").GetComponent<RectTransform>();

            // The scroll viewport is sized to the adapted screen width and height.
            _scrollRect.sizeDelta = new Vector2(AdaptationManager.realWide, AdaptationManager.realHigh);

            Top(_cloudTop);
            Bottom(_bottom);

            Bottom(_cloudDown);
        }

        public override void SetData(object obj)
        {
        }

        public override void Show()
        {
            // Called before base.Show and undone in Hide, so the two calls must stay paired.
            ComUtils.IsHideAllButton(true);
            base.Show();

            // City data, stars and scroll position are refreshed on every Show, not only at Init.
            SetMapPoint();

            // The guide step is advanced 0.1 s after the window is shown.
            FrameRefreshManager.Instance.StartCoroutine(DelayTime());
        }

        public override void Hide()
        {
            ComUtils.IsHideAllButton(false);
            base.Hide();
        }

        public override void Dispose()
        {
            // Unparents the map entries from _content before the references are dropped.
            if (_content != null)
            {
                _content.DetachChildren();
            }

            _content = null;
            _bottom = null;
            _cloudTop = null;
            _cloudDown = null;

            _btnHome = null;

            _txtStar = null;

            _scrollRect = null;

            // Each CityMono's Despose is called before the list is cleared and released.
            if (_cityMonos != null)
            {
                for (int i = 0; i < _cityMonos.Count; i++)
                {
                    _cityMono = _cityMonos[i];
                    _cityMono.Despose();
                    _cityMono = null;
                }

                _cityMonos.Clear();
                _cityMonos = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Computes the y that brings the given city into view, using 960 as the height of each
        /// city entry. cHigh is the total content height, bRect is half of what exceeds the screen,
        /// and mRect is half the gap between the screen and one entry. Example: 4 cities on a
        /// 1280-high screen give cHigh 3840, bRect 1280 and mRect 160. Index 1 gives y = 1280 − 0 =
        /// 1280; since 1 &lt; 2 the margin is subtracted, giving 1120.
        /// </summary>
        private void CenterToSelected(int index)
        {
            cHigh = 960 * _list.Count;
            bRect = (cHigh - AdaptationManager.realHigh) * 0.5f;
            mRect = (AdaptationManager.realHigh - 960) * 0.5f;

            conVet3.y = bRect - 960 * (index - 1);
            // Indexes in the upper half of the list add the margin and the rest subtract it; with
            // 4 cities, indexes 2 and above add it.
            if (index >= (int)(_list.Count * 0.5f))
            {
                conVet3.y += mRect;
            }
            else
            {
                conVet3.y -= mRect;
            }

            // Tweens _content's local position to the target over 0.1 s, reading and writing it
            // through getter and setter lambdas.
            DOTween.To(() => { return _content.localPosition; }, s => { _content.localPosition = s; }, conVet3, 0.1f);
        }

        /// <summary>
        /// Relies on _cityMonos being at least as long as _list; both were built from the same
        /// count in Init.
        /// </summary>
        private void SetMapPoint()
        {
            for (int i = 0; i < _list.Count; i++)
            {
                _cityVO = _list[i];
                _cityMono = _cityMonos[i];
                _cityMono.SetData(_cityVO);
            }

            _txtStar.text = DBMapManager.Instance.dbMapVO.star.ToString();

            // The stored current city index chooses the scroll target.
            CenterToSelected(DBMapManager.Instance.dbMapVO.city);
        }

        /// <summary>
        /// The home button only hides this window through WindowsManager.
        /// </summary>
        private void OnClickHandler(GameObject go)
        {
            WindowsManager.Instance.HideWindow(WindowsType.LIMIT_WINDOW);
        }

        private IEnumerator DelayTime()
        {
            yield return new WaitForSeconds(0.1f);
            GuideMananger.Instance.DoNextStep();
        }
    }
}
