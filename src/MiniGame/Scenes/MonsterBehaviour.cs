/*
 * Drives one pooled monster in the fight scene. SetData stores its config and calls Init, which
 * registers the monster with MonsterManager and with FightDelegate's speed callbacks.
 * MonsterManager then calls OnUpdate each frame, which advances the monster along +z and recycles
 * it once z passes 2. A collision Hit either knocks it back (BeHit, then OnHitComplete
 * re-registers it) or kills it (Die, then OnComplete returns it to FightPool). Type 3 monsters
 * summon another monster on knockback, and type 4 monsters scatter gold coins that switch to
 * magnet mode after their fly-out.
 */
using MiniGame.FrameWork;
using MiniGame.VO;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    public class MonsterBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Init reuses an existing BaseSkill component on the same object or adds one.
        /// </summary>
        protected BaseSkill _baseSkill;
        protected MonsterVO _monsterVO;
        protected Transform _trans;
        protected Transform _player;
        /// <summary>
        /// Init finds the object named "sky"; the birth and death sounds are played on it.
        /// </summary>
        private GameObject _sky;
        /// <summary>
        /// 移动位置
        /// </summary>
        protected Vector3 _movePos;
        /// <summary>
        /// 移动速度
        /// </summary>
        protected float _speed;
        /// <summary>
        /// 击打次数
        /// </summary>
        private int _hitTimes;
        /// <summary>
        /// 击打中（用于动画播放时，磁铁或者进入可点击）
        /// </summary>
        private bool _inHit;
        /// <summary>
        /// 击中时，反方向飞出的距离
        /// </summary>
        private float _hitflyZ = 50;
        /// <summary>
        /// Height gained during the death fly-out. Init overwrites this value and the z fly
        /// distance from config.
        /// </summary>
        private float _hitflyY = 10;
        /// <summary>
        /// Holds the Time.time of the previous OnUpdate, or 0 to make the next update take the
        /// fixed first-frame step.
        /// </summary>
        private float _time;
        private Vector3[] vet3s;
        private int x;
        private float zpre;
        /// <summary>
        /// Coins dropped per knockback (config "hdGold") and per death (_ddGold, config "ddGold");
        /// only type 4 monsters use them.
        /// </summary>
        private int _hdGold;
        private int _ddGold;
        /// <summary>
        /// Half-width for the x of each coin's landing spot, from config "line".
        /// </summary>
        private int _line;
        /// <summary>
        /// Coins from the latest DropGold, kept so BeginFollow can switch them to magnet mode.
        /// </summary>
        private List<Item35> _iList;
        private System.Random _random = new System.Random();
        /// <summary>
        /// Any assignment resets _time to 0 whatever the value, so the next OnUpdate takes the
        /// first-frame branch.
        /// </summary>
        public float time
        {
            set { _time = 0; }
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="monsterVo"></param>
        public void SetData(MonsterVO monsterVo,Transform player)
        {
            if (monsterVo == null) return;
            _player = player;
            _monsterVO = monsterVo;
            Init();
        }
        public void Hit()
        {
            // Collision hit that counts toward hittimes.
            Hit(true);
        }
        /// <summary>
        /// 击打,主角和怪物碰撞时触发
        /// </summary>
        public void Hit(bool b)
        {
            // _inHit blocks further hits while the knockback tween runs. OnHitComplete clears it,
            // and Init clears it for a reused monster.
            if (_inHit) return;
            _inHit = true;
            // With b false the hit is not counted, but the monster still reacts: knockback, or
            // death if the count has already reached hittimes. Example: hittimes 3 gives two
            // knockbacks, then death on the third counted hit.
            if (b) _hitTimes++;
            if (_hitTimes >= _monsterVO.hittimes)
            {
                Die();
                // Kill count and score are credited on the frame the fatal hit lands, before the
                // death fly-out ends.
                ResultManager.Instance.kill += 1;
                ResultManager.Instance.killScore += _monsterVO.scode;
            }
            else
            { //调用BeHit()
                BeHit();
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public virtual void OnUpdate()
        {
            // The first step after Init or a timer reset moves a fixed _speed, so a long pause
            // does not become one large jump.
            if (_time == 0)
            {
                _time = Time.time;
                _movePos.z += _speed;
            }
            else
            {
                // _speed is the distance per frame at 60 fps. With _speed 0.5 and 1/30 s elapsed,
                // z grows by 0.5 * 60 * (1/30) = 1.0. _time briefly holds the elapsed time before
                // it is set back to the current time.
                _time = Time.time - _time;
                _movePos.z += (_speed * 60) * _time;
                _time = Time.time;
            }

            _trans.position = _movePos;
            // Past z 2 the monster has gone by without being killed. It leaves the manager, drops
            // its speed callback, and OnComplete parks and pools it.
            if (_movePos.z > 2)
            {
                MonsterManager.Instance.Remove(this);
                FightDelegate.Instance.RemoveCSpeed(CSpeed);
                //怪物离开碰撞器范围
                OnComplete();
            }
        }
        /// <summary>
        /// 中断时备注
        /// </summary>
        public void ReStart()
        {
            // Parked far away and deactivated, but not removed from MonsterManager. GameReStart
            // clears the list itself after calling this on each monster.
            base.transform.position = new Vector3(10000, 10000, 10000);
            this.gameObject.SetActive(false);
            FightDelegate.Instance.RemoveCSpeed(CSpeed);
        }
        /// <summary>
        /// Stops updates and speed changes but leaves the object active and where it is.
        /// </summary>
        public virtual void Hide()
        {
            MonsterManager.Instance.Remove(this);
            FightDelegate.Instance.RemoveCSpeed(CSpeed);
        }
        /// <summary>
        /// Unity destroys the object at the end of the frame, so the field resets that follow still
        /// run on this instance.
        /// </summary>
        public virtual void Dispose()
        {
            FightDelegate.Instance.RemoveCSpeed(CSpeed);
            Destroy(this.gameObject);
            if(_iList != null)
                _iList.Clear();
            _iList = null;
            _baseSkill = null;
            _trans = null;
            _player = null;
            _random = null;
        }
        #region logic
        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void Init()
        {
            // Resets per-life state so a monster taken from FightPool starts with no hits and no
            // pending timer.
            _time = 0;
            _hitTimes = 0;
            _inHit = false;
            _hitflyZ = CoefficientConfig.Instance.GetValueByKey("hitflyZ");
            _hitflyY = CoefficientConfig.Instance.GetValueByKey("hitflyY");
            _hdGold = (int)CoefficientConfig.Instance.GetValueByKey("hdGold");
            _ddGold = (int)CoefficientConfig.Instance.GetValueByKey("ddGold");
            _line = (int)CoefficientConfig.Instance.GetValueByKey("line");
            this.gameObject.SetActive(true);
            _sky = GameObject.Find("sky");
            //播放怪物出生音效
            if (_monsterVO.bronsound != 0)
            {
                SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(_monsterVO.bronsound), _sky);
            }
            _trans = transform;
            // A pooled object keeps its BaseSkill between lives, so the component is reused rather
            // than added twice.
            _baseSkill = this.gameObject.GetComponent<BaseSkill>();
            if (_baseSkill == null)
                _baseSkill = this.gameObject.AddComponent<BaseSkill>();
            _baseSkill.SetAnimatorController(_monsterVO.animator);
            _movePos = _trans.position;
            // Base z speed is the global speed. CArrestMonster replaces it after base.Init.
            _speed = ResultManager.Instance.speed;
            MonsterManager.Instance.Add(this);
            // Hide, Die, ReStart, Dispose or passing z 2 undo this registration.
            FightDelegate.Instance.AddCSpeed(CSpeed);
        }
        /// <summary>
        /// 被打击
        /// </summary>
        protected virtual void BeHit()
        {
            // Removed from the manager so OnUpdate does not move it during the tween.
            // OnHitComplete adds it back when the 0.3 s move ends.
            MonsterManager.Instance.Remove(this);
            if (_baseSkill != null) _baseSkill.Play("move", 20);
            _movePos = _trans.position;
            _movePos.z -= _hitflyZ;
            //被敲到后，需要在0.3秒回归正向位移
            iTween.MoveTo(this.gameObject, iTween.Hash("position", _movePos, "time", 0.3f, "oncomplete", "OnHitComplete", "easetype", iTween.EaseType.easeOutSine));
            if (_monsterVO.type == MonsterType.TYPE_3)
            { //呼叫小怪
                CallMonster();
            }
            else if (_monsterVO.type == MonsterType.TYPE_4)
            { //掉落金币
                DropGold(_hdGold);
            }
        }
        /// <summary>
        /// 被打击死亡
        /// </summary>
        public virtual void Die()
        {
            //播放怪物死亡音效
            if (_monsterVO.diesound != 0)
            {
                SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(_monsterVO.diesound), _sky);
            }
            MonsterManager.Instance.Remove(this);
            // A dead monster is not re-added anywhere; it only leaves the scene through OnComplete
            // after the tween.
            FightDelegate.Instance.RemoveCSpeed(CSpeed);
            // Death plays "move" with 8, where knockback uses 20 and recovery uses 0.
            if (_baseSkill != null) _baseSkill.Play("move", 8);
            _movePos = _trans.position;
            _movePos.z -= _hitflyZ;
            _movePos.y += _hitflyY;
            iTween.MoveTo(this.gameObject, iTween.Hash("position", _movePos, "time", 0.3f, "oncomplete", "OnComplete", "easetype", iTween.EaseType.easeOutSine));
            if (_monsterVO.type == MonsterType.TYPE_4)
            {//掉落金币
                DropGold(_ddGold);
            }
        }
        /// <summary>
        /// iTween calls this by name when the knockback tween ends. It resumes normal updates and
        /// accepts hits again.
        /// </summary>
        private void OnHitComplete()
        {
            MonsterManager.Instance.Add(this);
            _baseSkill.Play("move", 0);
            _inHit = false;
        }
        /// <summary>
        /// 回收
        /// </summary>
        protected virtual void OnComplete()
        {
            // Parks the object far off-screen before returning it to FightPool and deactivating
            // it.
            _movePos.x = _movePos.y = _movePos.z = 10000f;
            _trans.position = _movePos;
            FightPool.Instance.Push(this.gameObject);
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// 调速度用
        /// </summary>
        protected virtual void CSpeed()
        {
            _speed = ResultManager.Instance.speed;
        }
        #endregion logic

        #region call 小怪
        /// <summary>
        /// 呼叫小怪
        /// </summary>
        private void CallMonster()
        {
            BaseItem item = null;
            MonsterVO callVO = MonsterConfig.Instance.GetMonsterVOById(_monsterVO.callid);
            // Spawns the monster named by callid through FightPool with type 2. If no object comes
            // back, the call is cancelled.
            GameObject go = FightPool.Instance.Create(callVO.modelId, 2);
            if (go == null) return;
            item = go.GetComponent<BaseItem>();
            // Objects without a BaseItem get an Item21 component.
            if (item == null)
                item = go.AddComponent<Item21>();
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Vector3 vet3 = callVO.position;
            // The config position supplies x and y directly, and its z is an offset from this
            // monster's current z.
            vet3.z += transform.position.z;
            go.transform.position = vet3;
            SItemVO vo = new SItemVO();
            vo.type = 2;
            vo.monsterid = callVO.id;
            item.player = _player;
            item.Show(vo);
        }
        #endregion
        /// <summary>
        /// 磁铁吸引掉落的金币
        /// </summary>
        void BeginFollow()
        {
            // Invoked 0.7 s after DropGold, just after the 0.6 s coin paths finish, so coins
            // switch to magnet mode only once they have landed. Null entries are skipped.
            Item35 item35 = null;
            for (int i = 0; i < _iList.Count;i++)
            {
                item35 = _iList[i];
                if (item35 != null)
                    item35.OnMagnet(true);
            }
        }
        /// <summary>
        /// 掉落金币
        /// </summary>
        private void DropGold(int count)
        {
            GameObject go = null;
            Item35 item = null;
            // Coin template from SItemsConfig key "3_5"; its res and type choose the pooled
            // object.
            SItemVO vo = SItemsConfig.Instance.GetSitemByT_ST("3_5");
            //磁铁吸引
            if (_iList == null) _iList = new List<Item35>();
            else _iList.Clear();
            for (int i = 0; i < count; i++)
            {
                go = FightPool.Instance.Create(vo.res, vo.type);
                go.transform.position = transform.position;
                item = go.GetComponent<Item35>();
                if (item == null)
                    item = go.AddComponent<Item35>();
                GoldItemsManager.Instance.AddItem(item);
                item.player = _player;
                item.Show(vo);
                _iList.Add(item);
                // Each coin follows its own random three-point path from the monster's position
                // over 0.6 s.
                iTween.MoveTo(go, iTween.Hash("path", GetPath(transform.position), "time", 0.6f, "easetype", iTween.EaseType.linear));
            }
            // With count 0, no coins are made and BeginFollow runs over an empty list.
            Invoke("BeginFollow", 0.7f);

        }
        private Vector3[] GetPath(Vector3 vet3)
        {
            vet3s = new Vector3[3];
            //随机产生终点坐标
            x = _random.Next(-_line, _line);
            // The coin lands 1.00 to 39.99 units behind the monster, because Next(100, 4000) gives
            // 100 to 3999, scaled by 0.01.
            zpre = vet3.z - _random.Next(100, 4000) * 0.01f;
            // All three points share x and z and differ only in y (1, 2, 0), so the last point
            // sets the coin at height 0 on its landing spot.
            vet3s[0] = new Vector3(x, 1, zpre);
            vet3s[1] = new Vector3(x, 2, zpre);
            vet3s[2] = new Vector3(x, 0, zpre);
            return vet3s;
        }
    }
}
