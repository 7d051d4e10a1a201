/*
 * Runs an endless-mode fight scene. The player stays near the origin while three track pieces move
 * toward +z each frame at ResultManager.speed; once the piece under the player has fully passed,
 * ClubOver sends it to the front through FightDelegate and every piece refreshes its map.
 * SceneLoaded builds the player, camera and pieces and subscribes to FightDelegate events. Those
 * events drive starting, pausing, dying, reviving, restarting and sprint speed, with _pause and
 * _die deciding whether the track, monsters and coins move. Dispose undoes the subscriptions and,
 * only if the scene was loaded, destroys what SceneLoaded built.
 */
using MiniGame.CameraControll;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.VO;
using MiniGame.Windows;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 无尽模式的战斗场景: 主角站在原点跑, 跑道(三块地皮)和上面的物品迎面移来. 场景载入后摆好
    /// 主角, 跟随的摄像机, 地皮和输入面板, 等 FightDelegate 的 GameStart 开跑; 跑动时每帧按速度
    /// 前移地皮, 累计距离, 每跑过一块地皮(40米)把它移到最前面换上新的物品.
    /// </summary>
    public class UnLimitSceneView : BaseSceneView
    {
        /// <summary>
        /// 地皮远端越过主角身后这个距离, 这块地皮就算跑过了.
        /// </summary>
        protected const float PASS_Z = 5f;
        /// <summary>
        /// 主角死亡后, 等死亡动作播完再弹出复活窗口.
        /// </summary>
        private const float DIE_WAIT = 1.5f;

        protected List<UnLimitClubMono> _clubs;
        protected UnLimitClubMono _mono;
        /// <summary>
        /// 地皮共用的材质.
        /// </summary>
        protected Material _material;
        protected GameObject _player;
        /// <summary>
        /// 主角脚下是第几块地皮(从1数起): 跑过一块加一.
        /// </summary>
        protected int _runIndex;
        /// <summary>
        /// 终点: 闯关模式跑完这么多块地皮结束; 无尽模式没有终点.
        /// </summary>
        protected int _endIndex;

        private PlayerBehaviour _playerBehaviour;
        private CameraFollow _camera;
        private GameObject _sky;
        /// <summary>
        /// 主角脚下那块地皮的id.
        /// </summary>
        private int _nearId;
        /// <summary>
        /// 基础速度和冲刺的倍数.
        /// </summary>
        private float _speed;
        private float _rate = 1f;
        /// <summary>
        /// 暂停中(载入后等待 GameStart 也算).
        /// </summary>
        private bool _pause = true;
        /// <summary>
        /// 主角已死, 等待复活或重新开始.
        /// </summary>
        private bool _die;
        private bool _isLoaded;
        private Vector3 _pos;
        private float _step;

        public override void Init()
        {
            base.Init();
            // A new run. The endless mode; LimitSceneView sets 2 after this.
            ResultManager.Instance.ReStart();
            ResultManager.Instance.model = 1;
            _runIndex = 1;
            _endIndex = 0;
        }

        /// <summary>
        /// 场景载入后(载入会清掉场景里的一切)摆好这一局.
        /// </summary>
        public override void SceneLoaded()
        {
            base.SceneLoaded();
            _isLoaded = true;
            _sky = new GameObject("sky");

            MonsterManager.Instance.Start();
            GoldItemsManager.Instance.Start();

            // The base speed is read before SetSpeed writes speed back, so a rate of 1 leaves it
            // unchanged.
            _speed = ResultManager.Instance.speed;
            _rate = 1f;
            SetSpeed();

            // Order matters: the camera targets the player, and each piece needs both the player
            // transform and _material before ResetClubs places items.
            CreatePlayer();
            CreateCamera();
            _material = ResourceManager.Instance.GetObject("Material/FightClub") as Material;
            CreateClub();
            ResetClubs();

            WindowsManager.Instance.ShowWindow(WindowsType.UNLIMIT_WINDOW);

            // Subscribed last, once everything the handlers use exists.
            FightDelegate.Instance.AddGameStart(GameStart);
            FightDelegate.Instance.AddGamePause(GamePause);
            FightDelegate.Instance.AddReStart(ReStart);
            FightDelegate.Instance.AddStartNew(ReStartNew);
            FightDelegate.Instance.AddPDie(PDie);
            FightDelegate.Instance.AddCountDown(CountDown);
            FightDelegate.Instance.AddSpeedAdd(SpeedAdd);
        }

        /// <summary>
        /// 离开场景: 退订事件, 清理主角, 怪物, 金币, 对象池和特效, 删掉场景里的对象, 关掉战斗窗口.
        /// </summary>
        public override void Dispose()
        {
            // Unsubscribing runs even when the scene never loaded, so no handler fires on a
            // disposed view.
            FightDelegate.Instance.RemoveGameStart(GameStart);
            FightDelegate.Instance.RemoveGamePause(GamePause);
            FightDelegate.Instance.RemoveReStart(ReStart);
            FightDelegate.Instance.RemoveStartNew(ReStartNew);
            FightDelegate.Instance.RemovePDie(PDie);
            FightDelegate.Instance.RemoveCountDown(CountDown);
            FightDelegate.Instance.RemoveSpeedAdd(SpeedAdd);
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);

            WindowsManager.Instance.HideWindow(WindowsType.UNLIMIT_WINDOW);
            WindowsManager.Instance.HideWindow(WindowsType.GAME_START_WINDOW);

            // The objects exist only after SceneLoaded; clearing this flag also tells a pending
            // WaitResurgence not to open its window.
            if (_isLoaded)
            {
                _isLoaded = false;
                if (_playerBehaviour != null)
                {
                    _playerBehaviour.Dispose();
                }
                MonsterManager.Instance.Clean();
                GoldItemsManager.Instance.Clean();
                if (_camera != null)
                {
                    _camera.Hide();
                    Object.Destroy(_camera.gameObject);
                }
                if (_clubs != null)
                {
                    for (int i = 0; i < _clubs.Count; i++)
                    {
                        if (_clubs[i] != null)
                        {
                            Object.Destroy(_clubs[i].gameObject);
                        }
                    }
                    _clubs.Clear();
                }
                if (_player != null)
                {
                    Object.Destroy(_player);
                }
                if (_sky != null)
                {
                    Object.Destroy(_sky);
                }
                FightPool.Instance.Clean();
                EffectManager.Instance.Clean();
            }
            _playerBehaviour = null;
            _camera = null;
            _clubs = null;
            _mono = null;
            _player = null;
            _sky = null;
            _material = null;
            base.Dispose();
        }

        #region 场景对象
        /// <summary>
        /// 主角: 出战角色的模型(role.txt model)挂在 "Player" 下, 带动画控制器和碰撞盒.
        /// </summary>
        private void CreatePlayer()
        {
            RoleInfoVO roleVO = RoleInfoConfig.Instance.GetByIdRoleInfo(ResultManager.Instance.roleid);
            _player = new GameObject("Player");
            GameObject model = PoolManager.Instance.GetRolePrefab(roleVO.model);
            model.name = roleVO.model;
            model.transform.SetParent(_player.transform, false);
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _player.AddComponent<Animator>();
            // The box stands on the ground (y 0 to 1), whichever model is shown.
            BoxCollider box = _player.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0, 0.5f, 0);
            _playerBehaviour = _player.AddComponent<PlayerBehaviour>();
            _playerBehaviour.SetData(roleVO);
        }

        private void CreateCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            _camera = go.AddComponent<CameraFollow>();
            _camera.target = _player.transform;
            _camera.Show();
        }

        /// <summary>
        /// 三块地皮轮流使用.
        /// </summary>
        protected virtual void CreateClub()
        {
            _clubs = new List<UnLimitClubMono>();
            for (int i = 0; i < UnLimitClubMono.COUNT; i++)
            {
                Transform clubgo = PoolManager.Instance.GetPrefab("FightClub").transform;
                // After the loop _mono refers to the last piece created.
                _mono = clubgo.gameObject.AddComponent<UnLimitClubMono>();
                // Ids 0, 1, 2 fix each piece's start slot and the id passed to ClubChange.
                _mono.id = i;
                _mono.material = _material;
                _mono.player = _player.transform;
                _clubs.Add(_mono);
            }
        }

        /// <summary>
        /// 地皮回到开局的位置: 第一块从主角身后 PASS_Z 处开始, 摆上第 1, 2, 3 张地图.
        /// </summary>
        private void ResetClubs()
        {
            _runIndex = 1;
            _nearId = 0;
            for (int i = 0; i < _clubs.Count; i++)
            {
                // startZ = 5 - 20 = -15, so piece 0 spans z -35 to 5 under the player, piece 1 is
                // centred at -55 and piece 2 at -95.
                _clubs[i].ReStart(PASS_Z - UnLimitClubMono.LENGTH * 0.5f);
            }
            // A second loop so every piece has its place reset by ReStart before maps are chosen;
            // with run index 1 the pieces get maps 1, 2 and 3.
            for (int i = 0; i < _clubs.Count; i++)
            {
                _clubs[i].ReSetData(_runIndex);
            }
        }
        #endregion

        #region 跑动
        /// <summary>
        /// 跑完了一块地皮, 踏上下一块: 无尽模式只计数.
        /// </summary>
        protected virtual void RunOverMap()
        {
            _runIndex++;
        }

        private void OnUpdate()
        {
            // speed is the distance of one frame at 60 frames a second.
            _step = ResultManager.Instance.speed * 60f * Time.deltaTime;
            // extent adds the distance run: speed 0.5 at 30 fps adds 0.5 * 60 / 30 = 1 per frame.
            ResultManager.Instance.extent += _step;
            for (int i = 0; i < _clubs.Count; i++)
            {
                _pos = _clubs[i].transform.position;
                _pos.z += _step;
                _clubs[i].transform.position = _pos;
            }
            // Only the piece under the player is tested: its near edge (centre minus 20) must move
            // past z 5, which takes 40 units from the start, so at most one piece changes per
            // frame.
            if (_clubs[_nearId].transform.position.z - UnLimitClubMono.LENGTH * 0.5f > PASS_Z)
            {
                ClubOver();
            }
        }

        /// <summary>
        /// 脚下的地皮跑过了: 它移到最前面, 三块地皮换上各自的地图.
        /// </summary>
        private void ClubOver()
        {
            // The run index rises first, so ReSetData sees the new index together with the shifted
            // queue.
            RunOverMap();
            FightDelegate.Instance.RunClubChange(_nearId);
            // With three pieces the near piece goes 0, 1, 2, 0 and so on.
            _nearId = (_nearId + 1) % _clubs.Count;
            for (int i = 0; i < _clubs.Count; i++)
            {
                _clubs[i].ReSetData(_runIndex);
            }
        }

        /// <summary>
        /// 跑道速度 = 基础速度 x 冲刺倍数; 通知怪物跟着变速.
        /// </summary>
        private void SetSpeed()
        {
            // Example: base 0.5 with a sprint rate of 2 gives 1.0; a rate of 1 restores 0.5.
            ResultManager.Instance.speed = _speed * _rate;
            FightDelegate.Instance.RunCSpeed();
        }

        /// <summary>
        /// 跑道和怪物, 金币一起动或停. The track's update is added before the monsters' so that a
        /// monster sets its own position after its piece has moved in the same frame.
        /// </summary>
        private void SetRun(bool run)
        {
            // Removing first keeps OnUpdate from being registered twice and puts it ahead of the
            // monsters' update when re-added.
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            if (run)
            {
                FrameRefreshManager.Instance.AddUpdate(OnUpdate);
                MonsterManager.Instance.GameStart();
                GoldItemsManager.Instance.GameStart();
            }
            else
            {
                MonsterManager.Instance.GamePause();
                GoldItemsManager.Instance.GamePause();
            }
        }
        #endregion

        #region FightDelegate
        private void GameStart()
        {
            // Repeated starts are ignored.
            if (!_pause)
            {
                return;
            }
            _pause = false;
            _playerBehaviour.GameStart();
            // While dead the player resumes but the track stays stopped until CountDown.
            if (!_die)
            {
                SetRun(true);
            }
        }

        private void GamePause()
        {
            if (_pause)
            {
                return;
            }
            _pause = true;
            _playerBehaviour.GamePause();
            if (!_die)
            {
                SetRun(false);
            }
        }

        /// <summary>
        /// 重新开始这一局: 主角, 地皮, 怪物, 金币和速度都回到开局, 立即开跑.
        /// </summary>
        protected virtual void ReStart()
        {
            // Stopped now; SetRun(true) at the end registers it again.
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            _pause = false;
            _die = false;
            _camera.UnShaking();
            // The player's restart also restarts the run's result (ResultManager.ReStart).
            _playerBehaviour.ReStart();
            // Read after the player's restart, so the base speed comes from the reset result
            // rather than a sprint-multiplied value.
            _speed = ResultManager.Instance.speed;
            _rate = 1f;
            SetSpeed();
            // The last run's monsters and coins go before the pieces take their new ones.
            MonsterManager.Instance.GameReStart();
            // Paused right after so its update is not running when SetRun(true) re-adds it behind
            // the track's.
            MonsterManager.Instance.GamePause();
            GoldItemsManager.Instance.GameReStart();
            // Also resets the run index to 1 and the near piece to 0.
            ResetClubs();
            SetRun(true);
        }

        /// <summary>
        /// 换一张地图重新开始(闯关模式的下一关).
        /// </summary>
        protected virtual void ReStartNew()
        {
            for (int i = 0; i < _clubs.Count; i++)
            {
                // Maps reload before ReStart's ResetClubs picks maps from them.
                _clubs[i].ReLoadMaps();
            }
            ReStart();
        }

        /// <summary>
        /// 主角死亡: 跑道停下, 摄像机震动, 死亡动作播完后弹出复活窗口.
        /// </summary>
        private void PDie(bool mstDie)
        {
            // A second death report before revival or restart is ignored.
            if (_die)
            {
                return;
            }
            _die = true;
            // When paused, the track was already stopped.
            if (!_pause)
            {
                SetRun(false);
            }
            _playerBehaviour.Die();
            _camera.Shaking();
            // The wait runs through FrameRefreshManager's StartCoroutine.
            FrameRefreshManager.Instance.StartCoroutine(WaitResurgence());
        }

        private IEnumerator WaitResurgence()
        {
            // WaitForSeconds counts scaled game time.
            yield return new WaitForSeconds(DIE_WAIT);
            // A restart or a revival in the meantime has nothing left to offer.
            if (_die && _isLoaded)
            {
                WindowsManager.Instance.ShowWindow(WindowsType.RESURGENCE_WINDOW);
            }
        }

        /// <summary>
        /// 复活倒计时结束: 主角复活, 接着跑.
        /// </summary>
        private void CountDown()
        {
            if (!_die)
            {
                // Only a dead player can be revived here.
                return;
            }
            _die = false;
            _camera.UnShaking();
            _playerBehaviour.Rebirth();
            // If paused, the next GameStart resumes the track, since _die is now false.
            if (!_pause)
            {
                SetRun(true);
            }
        }

        /// <summary>
        /// 冲刺: 速度乘以 asp 倍, 1 为恢复.
        /// </summary>
        private void SpeedAdd(float asp)
        {
            // PlayerState sends the sprint multiplier when a sprint starts and 1 when it ends.
            _rate = asp;
            SetSpeed();
        }
        #endregion
    }
}
