/*
 * Limit-mode fight view in which the level length comes from the MapLimitVO of ResultManager's
 * mapid, and finishing it ends the run. ReSetMap, called from Init and ReStartNew, advances the
 * new-player guide, logs the level start, and sets _endIndex and the total distance. CreateClub
 * fills the base list with LimitClubMono tiles. RunOverMap counts finished maps until the count
 * passes _endIndex, then pauses the fight and shows the pass window once.
 */
using MiniGame.Core;
using MiniGame.VO;
using MiniGame.Windows;
using SDK.UMeng;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 限时模式，和新手指引步骤相关
    /// </summary>
    public class LimitSceneView : UnLimitSceneView
    {
        private MapLimitVO mlVO;
        private bool _isOver;
        public override void Init()
        {
            base.Init();

            // The mode is set to CHECKPOINT before ReSetMap reads the map configuration.
            ResultManager.Instance.model = ModeType.CHECKPOINT;
            ReSetMap();
        }
        protected override void CreateClub()
        {
            _clubs = new System.Collections.Generic.List<UnLimitClubMono>();
            // Each of the UnLimitClubMono.COUNT tiles is a pooled "FightClub" prefab that shares
            // the view's material and player transform.
            for (int i = 0; i < UnLimitClubMono.COUNT; i++)
            {
                Transform clubgo = PoolManager.Instance.GetPrefab("FightClub").transform;
                _mono = clubgo.gameObject.AddComponent<LimitClubMono>();
                _mono.id = i;
                _mono.material = _material;
                _mono.player = _player.transform;
                _clubs.Add(_mono);
            }
        }
        protected override void RunOverMap()
        {
            _runIndex++;
            // Example: with mlVO.count 10, the pass sequence runs on the 11th finished map.
            // _isOver stops it repeating until ReStart clears it.
            if (_runIndex > _endIndex)
            {
                if (_isOver) return;
                _isOver = true;
                FightDelegate.Instance.RunGamePause();
                AnalysisManager.Instance.FinishLevel(ResultManager.Instance.mapid.ToString());
                CheckPointManager.Instance.RunOverpoint();
                WindowsManager.Instance.ShowWindow(WindowsType.PASS_CHECKPOINT_WINDOW);
            }
        }
        protected override void ReStartNew()
        {
            // ReSetMap runs before the base restart, so _endIndex and allExtent match the current
            // mapid.
            ReSetMap();
            base.ReStartNew();
        }
        protected override void ReStart()
        {
            base.ReStart();
            _isOver = false;
        }
        private void ReSetMap()
        {
            //新手指引执行下一步
            GuideMananger.Instance.DoNextStep();
            AnalysisManager.Instance.StartLevel(ResultManager.Instance.mapid.ToString());
            mlVO = MapLimitConfig.Instance.GetMapLimitById(ResultManager.Instance.mapid);
            _endIndex = mlVO.count;
            // The total distance counts 40 units per map, so count 25 gives 1000.
            ResultManager.Instance.allExtent = _endIndex * 40;
        }
    }
}
