/*
 * Moves the player across three lanes. Input reaches PController and contacts reach
 * OnTriggerEnter; both only update state and the target _movePos, which OnUpdate, registered with
 * FrameRefreshManager, eases the transform toward with SmoothDamp, using _utime as the smooth
 * time. Jumps, flights and the fly-back death are timed by the absolute deadline _ctimes, which
 * OnUpdate checks to step through airborne phases and which WTime and UTime turn into remaining
 * time and back around pauses. DropBlood settles damage against invincibility, shield and lives,
 * and UseSkill turns pickups into buffs, skills and counters. SetData must run first, since Init
 * needs the role records.
 */
using UnityEngine;
using MiniGame.FrameWork;
using MiniGame.VO;
using MiniGame.DataBase;
using MiniGame.Enum;

namespace MiniGame.Scenes
{
    public class PlayerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Lane targets: Init overwrites the x of these with +line and -line from FVarVO, so the
        /// 3.2 values only hold before Init. The left lane uses positive x and the right negative
        /// x; Init turns the transform 180 degrees about Y.
        /// </summary>
        private Vector3 _left = new Vector3(3.2f, 0, 0);
        private Vector3 _right = new Vector3(-3.2f, 0, 0);
        private Vector3 _leftWall = new Vector3(3.5f, 0, 0);
        private Vector3 _rightWall = new Vector3(-3.5f, 0, 0);
        private Vector3 _center = Vector3.zero;
        /// <summary>
        /// Lane held before the latest Left or Right input; obstacle subtype 6 sends the player
        /// back to it.
        /// </summary>
        private StandEnum _stand = StandEnum.Center;
        private StandEnum _oldStand = StandEnum.Center;

        /// <summary>
        /// Attack window: OnUpdate clears _isact once Time.time reaches _acttime, and OnMonster
        /// only lets a monster be struck while it is set.
        /// </summary>
        private float _acttime;
        private bool _isact;
        /// <summary>
        /// Roll window: obstacle subtypes 2 and 4 cost no life while _isroll is true.
        /// </summary>
        private float _rolltime;
        private bool _isroll;
        /// <summary>
        /// Absolute Time.time deadline for the current airborne phase or the hold of the fly-back
        /// death; while paused, WTime has turned it into the time remaining.
        /// </summary>
        private float _ctimes;
        /// <summary>
        /// Smooth time passed to SmoothDamp each frame; smaller values reach _movePos faster, and
        /// zero makes the move almost immediate.
        /// </summary>
        private float _utime;

        /// <summary>
        /// Position the transform eases toward every frame; SetPlayerPos(float) changes only its y,
        /// SetPlayerPos(Vector3) the whole vector.
        /// </summary>
        private Vector3 _movePos;
        private bool _isdied;
        /// <summary>
        /// Marks the fly-back death that OnUpdate lands once _ctimes passes.
        /// </summary>
        private bool _hitdied;

        private int _life;
        private FVarVO _fvarVO;
        /// <summary>
        /// Subtype of the last obstacle touched, zeroed on any non-obstacle contact; ResetStand
        /// picks its lane move from it.
        /// </summary>
        private int _obSubtype;

        /// <summary>
        /// Follows Invincible and UnInvincible and only limits input; damage checks read
        /// _pstate.invincible instead.
        /// </summary>
        private bool _inVC;
        private SkillVO _skillVO;
        private LevelVO _levelVO;

        /// <summary>
        /// Last object whose trigger was handled, so further enters from the same object are
        /// ignored until a monster hit clears it.
        /// </summary>
        private GameObject _otherObj;
        private BaseAct _baseAct;
        private BaseSkill _baseSkill;
        private BaseAnimator _icAnimator;

        private AnimatorVO _aniVO;
        private RoleInfoVO _roleVO;
        private DBRoleVO _dbRole;
        private GoodsVO _goodsVO;

        private PlayerState _pstate;

        private BaseItem _item;
        private BasicEffect _icEffect;

        private JumpEnum _jumpEnum = JumpEnum.None;



        /// <summary>
        /// Velocity state SmoothDamp reads and writes by reference; it has to persist across
        /// OnUpdate calls for the easing to stay continuous.
        /// </summary>
        private Vector3 currentVelocity;
        
        
        /// <summary>
        /// Pooled invincible-form model parented under this transform; _roleModel is the normal
        /// child model, and Invincible and UnInvincible keep exactly one of them active.
        /// </summary>
        private GameObject _icModel;
        private GameObject _roleModel;

        /// <summary>
        /// Shows the invincible model and restricts PController to lane changes and Run until
        /// UnInvincible.
        /// </summary>
        public void Invincible()
        {
            _inVC = true;
            _icModel.SetActive(true);
            _roleModel.SetActive(false);
        }
        public void UnInvincible()
        {
            _inVC = false;
            _icModel.SetActive(false);
            _roleModel.SetActive(true);
        }
        /// <summary>
        /// Ends the rush skill and returns to the run animation, unless the player is dead, so a
        /// death animation keeps playing.
        /// </summary>
        public void UnRush()
        { 
            _baseSkill.StopSkill();

            if (!_isdied) 
            { 
                _baseAct.UseAct(_aniVO.run);
            }
        }

        /// <summary>
        /// Revives after a death: clears the death flags, restores the role's starting life and
        /// applies goods 8 through UseSkill. ResetStand then moves the player by the last touched
        /// item's subtype, e.g. subtype 9 puts them in the left lane, while any subtype outside 7
        /// to 11, including 0 after a monster, snaps them to the current lane on the ground.
        /// </summary>
        public void Rebirth()
        {
            ComUtils.IsDie = false;
            _isdied = false;
            _hitdied = false;
            _life = _dbRole.life;
            ResultManager.Instance.life = _life;

            // Passing true for rebirth stops the revival buff from being reported through RunUGoods
            // as a picked-up good.
            UseSkill(8, true);
            ResetStand();
            _baseAct.UseAct(_aniVO.run);
            MoveStart();
        }
        /// <summary>
        /// Full reset for a new run. OnUpdate is unregistered first so no frame eases or advances
        /// jump phases while flags, life and position are reset, and it is registered again only
        /// after every component has restarted and ResultManager is cleared.
        /// </summary>
        public void ReStart()
        { 
            UnRush();
            UnInvincible();

            FrameRefreshManager.Instance.RemoveUpdate(new UpdateEvent(OnUpdate));

            ComUtils.IsDie = false;
            _isdied = false;
            _hitdied = false;

            _life = _dbRole.life;
            ResultManager.Instance.life = _life;

            _stand = StandEnum.Center;
            _jumpEnum = JumpEnum.None;
            // Setting transform and target together places the player at the centre lane at once
            // instead of easing there.
            _movePos = this.transform.position = _center;

            _baseAct.ReStart();
            _baseSkill.ReStart();

            _icEffect.Play();
            _icAnimator.Play();
            _pstate.ReStart();

            _baseAct.Play();
            _baseAct.UseAct(_aniVO.run);
            ResultManager.Instance.ReStart();
            FrameRefreshManager.Instance.AddUpdate(new UpdateEvent(OnUpdate));

            MoveStart();
        }
        /// <summary>
        /// Marks the death globally and strips skills and buffs; _isdied is set by the damage
        /// paths, not here.
        /// </summary>
        public void Die()
        {
            ComUtils.IsDie = true;
            _baseSkill.StopSkill();
            _pstate.RemoveAll();
        }
        /// <summary>
        /// Pulls the target 0.1 below its current height with a 0.1 smooth time, so the next frames
        /// ease the player slightly downward; Rebirth and ReStart end with it.
        /// </summary>
        private void MoveStart()
        {
            _movePos.y -= 0.1f;
            _utime = 0.1f;
        }
        /// <summary>
        /// Freezes the player: effects, animation, skill and buff timers stop, OnUpdate is
        /// unregistered, then WTime turns _ctimes into a remaining duration. Calls must alternate
        /// with GameStart, whose UTime turns it back into a deadline.
        /// </summary>
        public void GamePause()
        {
            _icEffect.Stop();
            _icAnimator.Stop();

            _baseAct.Stop();

            _baseAct.GamePause();
            _baseSkill.GamePause();

            _pstate.GamePause();

            FrameRefreshManager.Instance.RemoveUpdate(new UpdateEvent(OnUpdate));

            // Example: a landing due at 10.5 paused at 10.0 leaves 0.5; resuming at 20.0 gives
            // 20.5, so the pause does not shorten the jump.
            WTime();
        }
        public void GameStart()
        {
            _icEffect.Play();
            _icAnimator.Play();

            _baseAct.Play();

            _baseAct.GameStart();
            _baseSkill.GameStart();

            _pstate.GameStart();

            // UTime runs before OnUpdate is registered, so the first frame already compares
            // against an absolute deadline.
            UTime();

            FrameRefreshManager.Instance.AddUpdate(new UpdateEvent(OnUpdate));
        }

        /// <summary>
        /// Registers the pause, resume and pickup callbacks, stores the role data that Init reads,
        /// then builds the player. PController is registered at the end of Init, once the
        /// components it uses exist.
        /// </summary>
        public void SetData(RoleInfoVO roleVO)
        {
            FightDelegate.Instance.AddWTime(new FightDelegate.WriteTimeDelegate(WTime));
            FightDelegate.Instance.AddUTime(new FightDelegate.UpdateTimeDelegate(UTime));
            FightDelegate.Instance.AddPUSkill(new FightDelegate.PUSkillDelegate(UseSkill));

            _roleVO = roleVO;
            _dbRole = DBRoleManager.Instance.GetDBRoleVOById(roleVO.id);

            ComUtils.IsDie = false;
            Init();
        }

        /// <summary>
        /// Undoes the registrations made by SetData and Init. Each Remove builds a new delegate; C#
        /// delegate equality compares target and method, so it matches the instance added earlier.
        /// Component Dispose calls are skipped where the field is null.
        /// </summary>
        public void Dispose()
        {
            FightDelegate.Instance.RemovePController(new FightDelegate.PControllerDelegate(PController));
            FightDelegate.Instance.RemoveWTime(new FightDelegate.WriteTimeDelegate(WTime));
            FightDelegate.Instance.RemoveUTime(new FightDelegate.UpdateTimeDelegate(UTime));

            ResultManager.Instance.ReStart();

            FightDelegate.Instance.RemovePUSkill(new FightDelegate.PUSkillDelegate(UseSkill));
            FrameRefreshManager.Instance.RemoveUpdate(new UpdateEvent(OnUpdate));

            if (_pstate != null)
            {
                _pstate.Dispose();
            }
            _pstate = null;

            if (_baseAct != null)
            {
                _baseAct.Dispose();
            }
            _baseAct = null;

            if (_baseSkill != null)
            {
                _baseSkill.Dispose();
            }
            _baseSkill = null;

            _aniVO = null;
            
            if (_icAnimator != null)
            {
                _icAnimator.Dispose();
            }
            _icAnimator = null;
            _roleVO = null;
            _item = null;
            _fvarVO = null;
            _skillVO = null;
           
            _icModel = null;
            _roleModel = null;
        }
        /// <summary>
        /// Input handler. A dead player ignores all input, and while _inVC is set only Left, Right
        /// and Run pass. Each case changes jump state, lane or target and sets _utime so SmoothDamp
        /// paces the move.
        /// </summary>
        private void PController(FightInputEnum fiEnum)
        {
            if (_isdied)
            {
                return;
            }
            if (_inVC && fiEnum != FightInputEnum.Right && fiEnum != FightInputEnum.Left && fiEnum != FightInputEnum.Run)
            {
                return;
            }
            switch (fiEnum)
            {
                // Roll is ignored in flight. On the ground it opens a roll window lasting
                // rolltime; in the air it cancels the jump, and the descent smooth time depends on
                // the jump kind, with a big jump at or above fhigh using the jumpdown animation
                // instead of rolling.
                case FightInputEnum.Roll:
                    if (_jumpEnum == JumpEnum.Fly)
                    { 
                        return;
                    }
                    if (_jumpEnum == JumpEnum.None)
                    {
                        _isroll = true;
                        _baseAct.UseAct(_aniVO.rolling);

                        _rolltime = Time.time + _aniVO.rolltime;
                    }
                    else
                    {
                        if (_jumpEnum == JumpEnum.BigJump)
                        { 
                            if (this.transform.position.y >= _fvarVO.fhigh)
                            {
                                _baseAct.UseAct(_aniVO.jumpdown);
                                _utime = _fvarVO.dbtime;
                            }
                            else
                            {
                                _baseAct.UseAct(_aniVO.rolling);
                                _utime = _fvarVO.dmtime;
                            }
                            
                        }
                        else if (_jumpEnum == JumpEnum.HighJump)
                        {
                            _baseAct.UseAct(_aniVO.rolling);
                            _utime = _fvarVO.dmtime;
                        }
                        else
                        {
                            _baseAct.UseAct(_aniVO.rolling);
                            _utime = _fvarVO.djtime;
                        }
                        // SetPlayerPos(0) only changes y, so the lane is kept; with the state back
                        // at None, OnUpdate no longer runs the landing phases.
                        SetPlayerPos(0);
                        _jumpEnum = JumpEnum.None;
                    }
                    break;
                case FightInputEnum.Run:
                   
                    // Skipped during a big jump or flight so their airborne animation is not
                    // replaced.
                    if (_jumpEnum != JumpEnum.BigJump && _jumpEnum != JumpEnum.Fly)
                    { 
                        _baseAct.UseAct(_aniVO.run);
                    }
                    break;
                // Moves one lane toward positive x: Center to Left, Right to Center, otherwise
                // Left. SetPlayerPos keeps the height of the current jump state, so lane changes
                // also work mid-air; only grounded and flying states switch animation.
                case FightInputEnum.Left:
                    _oldStand = _stand;
                    _utime = _fvarVO.lrtime;
                    if (_jumpEnum == JumpEnum.None)
                    {
                        _baseAct.UseAct(_aniVO.left);
                    }
                    else if (_jumpEnum == JumpEnum.Fly)
                    {
                        _baseAct.UseAct(_aniVO.flyleft);
                    }
                    if (_stand == StandEnum.Center)
                    {    
                        _stand = StandEnum.Left;
                        SetPlayerPos(_left);
                    }
                    else if (_stand == StandEnum.Right)
                    {
                        _stand = StandEnum.Center;
                        SetPlayerPos(_center);
                    }
                    else
                    {
                        _stand = StandEnum.Left;
                        SetPlayerPos(_left);
                    }
                    break;
                // Mirror of Left toward negative x: Center to Right, Left to Center, otherwise
                // Right.
                case FightInputEnum.Right:
                    _oldStand = _stand;
                    _utime = _fvarVO.lrtime;
                    if (_jumpEnum == JumpEnum.None)
                    {
                        _baseAct.UseAct(_aniVO.right);
                    }
                    else if (_jumpEnum == JumpEnum.Fly)
                    {
                        _baseAct.UseAct(_aniVO.flyright);
                    }
                    if (_stand == StandEnum.Center)
                    {
                        _stand = StandEnum.Right;
                        SetPlayerPos(_right);
                    }
                    else if (_stand == StandEnum.Left)
                    {
                        _stand = StandEnum.Center;
                        SetPlayerPos(_center);
                    }
                    else
                    {
                        _stand = StandEnum.Right;
                        SetPlayerPos(_right);
                    }
                    break;
                // Jumps only start from the ground, and _pstate.highJump selects the higher one.
                // _ctimes marks when the rise ends and OnUpdate begins the descent, e.g. jtime 0.4
                // at Time.time 12 starts the descent at 12.4; _utime is the rise smooth time.
                case FightInputEnum.Jump:
                    if (_jumpEnum == JumpEnum.None)
                    {
                        if (_pstate.highJump)
                        {
                            _jumpEnum = JumpEnum.HighJump;
                            SetPlayerPos(_fvarVO.mjhigh);
                            _baseAct.UseAct(_aniVO.highjump);
                            _ctimes = _fvarVO.mjtime + Time.time;
                            _utime = _fvarVO.mjtime;
                        }
                        else
                        {
                            _jumpEnum = JumpEnum.Jump;
                            SetPlayerPos(_fvarVO.jhigh);
                            _baseAct.UseAct(_aniVO.jump);
                            _ctimes = _fvarVO.jtime + Time.time;
                            _utime = _fvarVO.jtime;
                        }
                    }
                    break;
                // Attack only on the ground; while the window lasts, OnMonster lets the player
                // strike monsters of subtypes 1, 3 and 4.
                case FightInputEnum.Fight:
                    if (_jumpEnum == JumpEnum.None)
                    {
                        _isact = true;
                        _acttime = Time.time + _aniVO.acttime;
                        _baseAct.UseAct(_aniVO.act);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the player: lane x values from FVarVO, a Rigidbody, transform facing and centre
        /// lane, action and skill components, buff state, animation set and both models. Order
        /// matters: _baseSkill takes _baseAct.animator, so PlayerAct is set up first, and _dbRole
        /// and _roleVO must already hold the role.
        /// </summary>
        private void Init()
        {
            _fvarVO = new FVarVO();
            _left.x = _fvarVO.line;
            _right.x = -_fvarVO.line;
            _leftWall.x = _fvarVO.wall;
            _rightWall.x = -_fvarVO.wall;

            // Unity only sends trigger events when one side has a Rigidbody; kinematic without
            // gravity lets OnUpdate move the transform directly without physics acting on it.
            Rigidbody rigidbody = this.gameObject.GetComponent<Rigidbody>();
            if (rigidbody == null)
            {
                rigidbody = this.gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            rigidbody.angularDrag = 0;
            rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;

            this.transform.position = _center;
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            this.transform.localScale = Vector3.one;
            _stand = StandEnum.Center;
            _baseAct = this.gameObject.GetComponent<PlayerAct>();
            if (_baseAct == null)
            {
                _baseAct = this.gameObject.AddComponent<PlayerAct>();
            }
            _baseAct.SetAnimatorController(_roleVO.animation);
           
            _baseSkill = this.gameObject.GetComponent<BaseSkill>();
            if (_baseSkill == null)
            {
                _baseSkill = this.gameObject.AddComponent<BaseSkill>();
            }
            _baseSkill.animator = _baseAct.animator;
           
            // Buff state reads the role level and keeps a reference back to this player.
            _pstate = new PlayerState();

            _pstate.roleLevel = _dbRole.level;
            _pstate.player = this;
            RLPlusManager.Instance.SetLevel(_roleVO, _dbRole.level);


            _aniVO = AnimatorConfig.Instance.GetAnimatorById(_roleVO.animatorid);
            _baseAct.UseAct(_aniVO.run);
            

            
            // The normal model is the child whose name is the role's model field.
            _roleModel = this.transform.FindChild(_roleVO.model).gameObject;

            // The invincible model comes from the pool, is placed at local zero under this
            // transform and stays hidden until Invincible.
            _icModel = PoolManager.Instance.GetRolePrefab(_roleVO.icmodel);
            _icModel.transform.parent = this.transform;
            _icModel.transform.localPosition = Vector3.zero;
            _icModel.transform.localRotation = Quaternion.Euler(Vector3.zero);

            _icAnimator = _icModel.GetComponent<BaseAnimator>();
            if (_icAnimator == null)
            {
                _icAnimator = _icModel.AddComponent<BaseAnimator>();
            }
            _icAnimator.SetAnimatorController(_roleVO.icanimation);


            _icModel.SetActive(false);

            // The invincible effect is parented to _icModel, so it is shown and hidden with that
            // model.
            GameObject icEffect = PoolManager.Instance.GetEffectPrefab(_roleVO.iceffect);
            icEffect.transform.parent = _icModel.transform;
            icEffect.transform.localPosition = Vector3.zero;
            icEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);

            _icEffect = icEffect.GetComponent<BasicEffect>();
            if (_icEffect == null)
            {
                _icEffect = icEffect.AddComponent<BasicEffect>();
            }
            _icEffect.Clear();

           

            _life = _dbRole.life;
            ResultManager.Instance.life = _life;
            // Input is registered last, after everything PController uses exists.
            FightDelegate.Instance.AddPController(new FightDelegate.PControllerDelegate(PController));

        }

        /// <summary>
        /// Dispatches on item type: 1 to OnObstacles, 2 to OnMonster, 3 to OnProps, while 5 and 6
        /// only get OnTouch and other types do nothing. A repeat enter from the same object is
        /// skipped, and _obSubtype is zeroed for non-obstacles so a later ResetStand takes its
        /// default case.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject == _otherObj)
            {
                return;
            }
            _otherObj = other.gameObject;
            _item = _otherObj.GetComponent<BaseItem>();
            if (_item.sItemVo.type != 1)
            {
                _obSubtype = 0;
            }
            switch (_item.sItemVo.type)
            {
                case 1:
                    OnObstacles(_item.sItemVo);
                    break;
                case 2:
                    OnMonster(_item.sItemVo);
                    break;
                case 3:
                    OnProps(_item.sItemVo);
                    break;
                case 5:
                case 6:
                    _item.OnTouch();
                    break;
            }
        }
        /// <summary>
        /// Obstacle effect by subtype: 0 and 7 to 11 kill unless _pstate.invincible; 1 and 3 always
        /// go through DropBlood; 2 and 4 only when not rolling; 5 kills even when invincible and
        /// drops the invincible model; 6 bounces back to the previous lane.
        /// </summary>
        private void OnObstacles(SItemVO vo)
        {
            _obSubtype = vo.subtype;
            switch (vo.subtype)
            {
                // Kills outright regardless of remaining lives and lands the player at y 0; an
                // invincible player makes the item BeHit instead.
                case 0:
                    if (_pstate.invincible)
                    {
                        if (_item != null)
                        {
                            _item.BeHit();
                        }
                    }
                    else
                    {
                        _isdied = true;
                        _jumpEnum = JumpEnum.None;
                        SetPlayerPos(0);
                        _life = 0;
                        ResultManager.Instance.life = _life;
                        _baseAct.UseAct(_aniVO.hitdie);
                        FightDelegate.Instance.RunPDie(false);
                    }
                    break;
                case 1:
                case 3:
                    DropBlood();
                    break;
                case 2:
                case 4:
                
                    if (!_isroll)
                    {
                        DropBlood();
                    }
                    break;
                case 5:
                    _isdied = true;
                    _life = 0;
                    ResultManager.Instance.life = _life;
                    UnInvincible();
                    _baseAct.UseAct(_aniVO.falldie);
                    FightDelegate.Instance.RunPDie(false);
                    break;
                // Bounce back to _oldStand at half the lane-change smooth time, e.g. lrtime 0.2
                // gives 0.1.
                case 6:
                    _stand = _oldStand;
                    _utime = _fvarVO.lrtime * 0.5f;
                    switch (_oldStand)
                    {
                        case StandEnum.Center:
                            SetPlayerPos(_center);
                            break;
                        case StandEnum.Left:
                            SetPlayerPos(_left);
                            break;
                        case StandEnum.Right:
                            SetPlayerPos(_right);
                            break;
                    }
                    break;
                // When invincible, these subtypes push the player to a lane chosen in ResetStand
                // instead of killing.
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                    if (!_pstate.invincible)
                    {
                        _isdied = true;
                        _life = 0;
                        ResultManager.Instance.life = _life;
                        _baseAct.UseAct(_aniVO.hitdie);
                        FightDelegate.Instance.RunPDie(false);
                    }
                    else
                    {
                        ResetStand();
                    }
                    break;
            }
        }
        /// <summary>
        /// Moves the player off the last obstacle by its subtype: 7 shifts Center to Left and any
        /// other lane to Center, 8 does the same toward Right, and 9, 10 and 11 force Left, Center
        /// and Right. Zero smooth time makes the next SmoothDamp almost a snap. Any other subtype
        /// teleports transform and target to the current lane at y 0.
        /// </summary>
        private void ResetStand()
        {
            switch (_obSubtype)
            { 
                case 7:
                    _utime = 0;
                    if (_stand == StandEnum.Center)
                    {
                        _stand = StandEnum.Left;
                        SetPlayerPos(_left);
                    }
                    else
                    {
                        _stand = StandEnum.Center;
                        SetPlayerPos(_center);
                    }
                    break;
                case 8:
                    _utime = 0;
                    if (_stand == StandEnum.Center)
                    {
                        _stand = StandEnum.Right;
                        SetPlayerPos(_right);
                    }
                    else
                    {
                        _stand = StandEnum.Center;
                        SetPlayerPos(_center);
                    }
                    break;
                case 9:
                    _utime = 0;
                    _stand = StandEnum.Left;
                    SetPlayerPos(_left);
                    break;
                case 10:
                    _utime = 0;
                    _stand = StandEnum.Center;
                    SetPlayerPos(_center);
                    break;
                case 11:
                    _utime = 0;
                    _stand = StandEnum.Right;
                    SetPlayerPos(_right);
                    break;
                default:
                    if (_stand == StandEnum.Left)
                    {
                        this.transform.position = _movePos = _left;
                    }
                    else if (_stand == StandEnum.Right)
                    {
                        this.transform.position = _movePos = _right;
                    }
                    else
                    {
                        this.transform.position = _movePos = _center;
                    }
                    break;
            }
        }
        /// <summary>
        /// Monster contact by subtype: 1 is struck while attacking and hittable, else costs a life;
        /// 2 always costs a life. For 3 and 4 the checks run attack, then invincibility, then
        /// shield, which is spent and still lets a hittable monster be struck.
        /// </summary>
        private void OnMonster(SItemVO vo)
        {
            switch (vo.subtype)
            {
                case 1:
                    if (_isact && _item.canhit)
                    {
                        _item.OnMonsterHit();
                        // Clearing _otherObj means a later enter from this same object is handled
                        // again.
                        _otherObj = null;
                    }
                    else
                    {
                        DropBlood(true);
                    }
                    break;
                case 2:
                    DropBlood(true);
                    break;
                case 3:
                case 4:
                    if (_isact && _item.canhit)
                    {
                        _item.OnMonsterHit();
                        _otherObj = null;
                    }
                    else if (_pstate.invincible)
                    {
                        DropBlood(true);
                    }
                    else if (_pstate.shield)
                    {
                        DropBlood(true);
                        if (_item.canhit)
                        {
                            _item.OnMonsterHit();
                            _otherObj = null;
                        }
                    }
                    else
                    {
                        // Without attack, invincibility or shield, life is forced to 1 so
                        // DropBlood's decrement kills: 3 lives become 1, then 0, starting the
                        // fly-back death.
                        _life = 1;
                        DropBlood(true);
                        _item.OnMonsterHit(false);
                    }
                    break;
            }
        }
        private void OnProps(SItemVO vo)
        {
            // The goods id goes to UseSkill, which also reports the pickup.
            UseSkill(vo.goodsid);
        }
        private void DropBlood()
        {
            DropBlood(false);
        }
        /// <summary>
        /// Settles damage in priority order: invincibility makes the item BeHit, a shield is
        /// consumed and its skill stopped, otherwise one life is lost. The _isdied check keeps a
        /// second hit from running the death again. On the last life a monster throws the player up
        /// and back, any other hit drops them to the ground; a non-lethal hit hides the item and
        /// plays behit.
        /// </summary>
        private void DropBlood(bool ismonster)
        {
            if (_pstate.invincible)
            {
                if (_item != null)
                {
                    _item.BeHit();
                }
            }
            else if (_pstate.shield)
            {
                _pstate.shield = false;
                _baseSkill.StopSkill();
            }
            else
            {
                if (_isdied)
                {
                    return;
                }
                _life--;
                iTween.ShakePosition(this.gameObject, new Vector3(0, 2, 0), 0.3f);
                ResultManager.Instance.life = _life;
                // Example: 2 lives become 1, which hides the item; 1 life becomes 0 and the death
                // branch runs.
                if (_life <= 0)
                {
                    _isdied = true;
                    _jumpEnum = JumpEnum.None;
                    if (ismonster)
                    {
                        FightDelegate.Instance.RunPDie(true);
                        _hitdied = true;
                        // Fly-back: rise to y 4.7, z 6.4 over diefly, hold for diestand more, then
                        // OnUpdate lowers y to 0 with diedown smoothing. Example: diefly 0.5 and
                        // diestand 1 at Time.time 30 start the drop at 31.5.
                        _movePos.y = 4.7f;
                        _movePos.z = 6.4f;
                        _utime = _fvarVO.diefly;
                        _ctimes = Time.time + _utime + _fvarVO.diestand;
                        _baseAct.UseAct(_aniVO.hitflydie);
                    }
                    else
                    {
                        FightDelegate.Instance.RunPDie(false);
                        SetPlayerPos(0);
                        _baseAct.UseAct(_aniVO.hitdie);
                    }
                }
                else
                {
                    if (_item != null)
                    {
                        _item.Hide();
                    }
                    _baseAct.UseAct(_aniVO.behit);
                }
            }
        }
        /// <summary>
        /// Sets the target lane while forcing y to the height of the current jump state: jhigh,
        /// mjhigh, bjhigh for big jump and flight, else 0. Callers pass lane vectors, so only their
        /// x and z matter.
        /// </summary>
        private void SetPlayerPos(Vector3 pos)
        {
            if (_jumpEnum == JumpEnum.Jump)
            {
                pos.y = _fvarVO.jhigh;
            }
            else if (_jumpEnum == JumpEnum.HighJump)
            {
                pos.y = _fvarVO.mjhigh;
            }
            else if (_jumpEnum == JumpEnum.BigJump || _jumpEnum == JumpEnum.Fly)
            { 
                pos.y = _fvarVO.bjhigh;
            }
            else
            {
                pos.y = 0;
            }
            _movePos = pos;
        }
        /// <summary>
        /// Changes only the target height and keeps the lane.
        /// </summary>
        private void SetPlayerPos(float y)
        {
            _movePos.y = y;
        }
        /// <summary>
        /// Eases toward _movePos, then steps the jump state once the deadline passes: big jump and
        /// flight go to Down over half bjtime, normal and high jumps to Down over jdown, and Down
        /// returns to None with the run animation. It also closes the attack and roll windows and
        /// lowers a fly-back death after its hold.
        /// </summary>
        private void OnUpdate()
        {
            this.transform.position = Vector3.SmoothDamp(this.transform.position, _movePos, ref currentVelocity, _utime);
            if (_jumpEnum != JumpEnum.None && Time.time >= _ctimes)
            {
                // Each deadline drops the target to y 0; in Down it is already there.
                SetPlayerPos(0);
                if (_jumpEnum == JumpEnum.BigJump)
                {
                    _jumpEnum = JumpEnum.Down;
                    _utime = _fvarVO.bjtime * 0.5f;
                    _ctimes = Time.time + _utime;
                    _baseAct.UseAct(_aniVO.jumpdown);
                }
                else if (_jumpEnum == JumpEnum.Fly)
                {
                    _jumpEnum = JumpEnum.Down;
                    _utime = _fvarVO.bjtime * 0.5f;
                    _ctimes = Time.time + _utime;
                    _baseAct.UseAct(_aniVO.flydown);
                }
                else if (_jumpEnum == JumpEnum.Down)
                {
                    _jumpEnum = JumpEnum.None;
                    _baseAct.UseAct(_aniVO.run);
                }
                else
                {
                    _jumpEnum = JumpEnum.Down;
                    _utime = _fvarVO.jdown;
                    _ctimes = Time.time + _utime;
                    _baseAct.UseAct(_aniVO.down);
                }
            }
            if (_isact && _acttime <= Time.time)
            {
                _isact = false;
            }
            if (_isroll && _rolltime <= Time.time)
            {
                _isroll = false;
            }
            if (_hitdied && _ctimes <= Time.time)
            {
                // Repeats every frame after the hold while _hitdied stays set, keeping the target
                // at y 0.
                _utime = _fvarVO.diedown;
                SetPlayerPos(0);
            }
        }
        private void UseSkill(int goodsid)
        {
            // Pickup path; false means the good is reported through RunUGoods.
            UseSkill(goodsid,false);
        }
        private void UTime()
        {
            // Resume: adds the current time to the remaining duration, restoring an absolute
            // deadline.
            _ctimes += Time.time;
        }
        private void WTime()
        {
            // Pause: subtracts the current time, leaving the duration still to run.
            _ctimes -= Time.time;
        }
        /// <summary>
        /// Applies a good. Unknown ids return with nothing reported. A subtype 1 good taken during
        /// flight, big jump or high jump is only reported as not applied through RunUSkill(false).
        /// Otherwise it is reported as applied, passed to the touched item, its skill is fetched
        /// and the subtype decides the effect.
        /// </summary>
        private void UseSkill(int goodsid, bool rebirth)
        {
            _goodsVO = GoodsConfig.Instance.GetGoodsVOById(goodsid);
            {
                if (_goodsVO == null)
                {
                    return;
                }
            }

            
            if ((_pstate.fly || _pstate.bigJump || _pstate.highJump) && (_goodsVO.subtype == 1))
            {
                //影响了
                FightDelegate.Instance.RunUSkill(false);
                
            }else
            {//没影响
                FightDelegate.Instance.RunUSkill(true);
            if (!rebirth)
            {
                FightDelegate.Instance.RunUGoods(goodsid);
            }
            if (_item != null)//刚刚在触发collider中的物品
            {
                _item.OnTouch(_goodsVO);
            }
            
                // The skill id joins the text of skillid and the role id, e.g. skillid 3 and role
                // 12 give "312", parsed as 312.
                _skillVO = SkillConfig.Instance.GetSkillById(int.Parse(_goodsVO.skillid + string.Empty + _roleVO.id));
            // Subtypes 0, 1, 2, 4, 7 and 8 add a buff and start the skill at the role's level; 0
            // also plays the rush animation, which UnRush ends.
            switch (_goodsVO.subtype)
            {
                case 0://冲刺
                    _pstate.AddBuff(_skillVO);
                    _baseSkill.UseSkill(_skillVO, _dbRole.level);
                    _baseAct.UseAct(_aniVO.rush);
                    break;
                case 1://无敌
                case 2://护盾
                case 4://金币磁铁
                case 7://清屏
                case 8://自动发酵
                    _pstate.AddBuff(_skillVO);
                    _baseSkill.UseSkill(_skillVO, _dbRole.level);
                    break;
                case 11://飞行
                    // An invincible player makes the item BeHit instead of taking off.
                    if (_pstate.invincible)
                    {
                        if (_item != null)
                        {
                            _item.BeHit();
                        }
                    }
                    else
                    {
                        _jumpEnum = JumpEnum.Fly;
                        _pstate.AddBuff(_skillVO);
                        _baseAct.UseAct(_aniVO.fly);
                        _baseSkill.UseSkill(_skillVO, _dbRole.level);
                        _levelVO = _skillVO.GetLevelVO(_dbRole.level);
                        // The skill result becomes bjhigh, so lane changes during flight keep this
                        // height. The deadline is bjtime plus the level's time, e.g. 0.5 and 6 at
                        // Time.time 40 start the descent at 46.5.
                        _fvarVO.bjhigh = _skillVO.results;
                        SetPlayerPos(_fvarVO.bjhigh);
                        _ctimes = _fvarVO.bjtime + _levelVO.time + Time.time;
                        _utime = _fvarVO.bjtime;
                    }
                    break;
                case 6://大跳
                    if (_pstate.invincible)
                    {
                        if (_item != null)
                        {
                            _item.BeHit();
                        }
                    }
                    else
                    {
                        // Same timing and height rules as flight, with the big jump animation.
                        _jumpEnum = JumpEnum.BigJump;
                        _pstate.AddBuff(_skillVO);
                        _baseAct.UseAct(_aniVO.bigjump);
                        _levelVO = _skillVO.GetLevelVO(_dbRole.level);
                        _fvarVO.bjhigh = _skillVO.results;
                        SetPlayerPos(_fvarVO.bjhigh);
                        _ctimes = _fvarVO.bjtime + _levelVO.time + Time.time;
                        _utime = _fvarVO.bjtime;
                    }
                    break;
                case 3://加命
                    // Adds one life and publishes the new count to ResultManager.
                    _life++;
                    ResultManager.Instance.life = _life;
                    break;
                case 5://加币
                    // Twofold makes each coin pickup worth 2 instead of 1.
                    if (_pstate.twofold)
                    {
                        ResultManager.Instance.bcoins += 2;
                    }
                    else
                    {
                        ResultManager.Instance.bcoins += 1;
                    }
                    break;
            }
            }//没影响
        }
    }
}
