/*
 * A single shared hub for game events. For each event it declares a delegate type, keeps one
 * private multicast field, and offers Add, Remove and Run methods. Subscribers attach handlers
 * with Add and detach them with Remove. Code that raises the event calls Run, which invokes every
 * attached handler in the order they were added, or does nothing when none is attached. All state
 * lives in the one static instance, so handlers stay attached across scene changes until they are
 * removed explicitly.
 */
using System;

namespace MiniGame
{
	public class FightDelegate
	{
		//改变俱乐部
		public delegate void ClubChangeDelegate(int id);
		/// <summary>
		/// Each private field is null until its first Add, and it returns to null once its last
		/// handler is removed.
		/// </summary>
		private ClubChangeDelegate _ccDelegate = null;
		//游戏道具
		public delegate void PUSkillDelegate(int goodsid);
		/// <summary>
		/// This field holds the PUSkill handlers; the PController handlers are kept separately in
		/// _pcntDelegate.
		/// </summary>
		private PUSkillDelegate _pcDelegate = null;
		//玩家死亡
		public delegate void PlayerDieDelegate(bool mstDie);
		private PlayerDieDelegate _pdDelegate = null;
		//倒数计时
		public delegate void CountDownDelegate();
		private CountDownDelegate _cdDelegate = null;
		//游戏暂停
		public delegate void GamePauseDelegate();
		private GamePauseDelegate _gpDelegate = null;
		//游戏开始
		public delegate void GameStartDelegate();
		private GameStartDelegate _gsDelegate = null;
		//速度加快
		public delegate void SpeedAddDelegate(float asp);
		private SpeedAddDelegate _saDelegate = null;
		//瞬间移动复原
		public delegate void ChangeSpeedDelegate();
		private ChangeSpeedDelegate _csDelegate = null;
		//原地复活
		public delegate void ReStartDelegate();
		private ReStartDelegate _rsDelegate = null;
		//刷新时技能
		public delegate void SkillTimeDelegate();
		private SkillTimeDelegate _skDelegate = null;
		//无敌
		public delegate void InvincibleDelegate(bool b);
		private InvincibleDelegate _inDelegate = null;
		//使用物品
		public delegate void UseGoodsDelegate(int goodsid);
		private UseGoodsDelegate _ugDelegate = null;
		//刷新当前时间.
		public delegate void UpdateTimeDelegate();
		private UpdateTimeDelegate _utDelegate = null;
		//写入当前时间
		public delegate void WriteTimeDelegate();
		private WriteTimeDelegate _wtDelegate = null;
		//实体替换
		public delegate void PControllerDelegate(Enum.FightInputEnum fEnum);
		private PControllerDelegate _pcntDelegate = null;
		//新手引导步骤变更
		public delegate void NoviceGuideDelegate();
		private NoviceGuideDelegate _nvgDelegate = null;
        //开始新的地图
        public delegate void ReStartNewDelegate();
        private ReStartNewDelegate _rsnDelegate = null;
        //使用技能
        public delegate void UsedSkillDelegate(bool b);
        private UsedSkillDelegate _usDelegate = null;

		/// <summary>
		/// Created by the static initializer and exposed through Instance. The class still has the
		/// default public constructor, and handlers added on any other instance are never run by
		/// calls made on Instance.
		/// </summary>
		private static FightDelegate _instance = new FightDelegate();
		public static FightDelegate Instance {
			get {	return _instance;}
		}

		public void RunClubChange(int id){
			// Every Run method follows this pattern. With no handlers it returns silently;
			// otherwise it calls each handler in the order added, with the same argument. A
			// handler that throws stops the remaining handlers, and the exception reaches the
			// caller of Run.
			if (_ccDelegate != null) {_ccDelegate (id);}
		}
		
		public void AddClubChange(ClubChangeDelegate func){
			// Adding the same method twice makes it run twice on every Run.
			_ccDelegate += func;
		}
		
		public void RemoveClubChange(ClubChangeDelegate func){
			// Removes the last matching occurrence. Removing a handler that was never added leaves
			// the chain unchanged.
			_ccDelegate -= func;
		}

		public void RunPUSkill(int goodsid){
			if (_pcDelegate != null) {_pcDelegate (goodsid);}
		}
		
		public void AddPUSkill(PUSkillDelegate func){
			_pcDelegate += func;
		}
		
		public void RemovePUSkill(PUSkillDelegate func){
			_pcDelegate -= func;
		}

		/// <summary>
		/// mstDie is passed to every handler unchanged; this class gives it no meaning of its own.
		/// </summary>
		public void RunPDie(bool mstDie){
			if (_pdDelegate != null) {_pdDelegate (mstDie);}
		}
		
		public void AddPDie(PlayerDieDelegate func){
			_pdDelegate += func;
		}
		
		public void RemovePDie(PlayerDieDelegate func){
			_pdDelegate -= func;
		}

		/// <summary>
		/// Argument-less events like this one carry no data; handlers only learn that the event was
		/// raised.
		/// </summary>
		public void RunCountDown(){
			if (_cdDelegate != null) {_cdDelegate ();}
		}
		
		public void AddCountDown(CountDownDelegate func){
			_cdDelegate += func;
		}
		
		public void RemoveCountDown(CountDownDelegate func){
			_cdDelegate -= func;
		}

		public void RunGamePause(){
			if (_gpDelegate != null) {_gpDelegate ();}
		}
		
		public void AddGamePause(GamePauseDelegate func){
			_gpDelegate += func;
		}
		
		public void RemoveGamePause(GamePauseDelegate func){
			_gpDelegate -= func;
		}

		public void RunGameStart(){
			if (_gsDelegate != null) {_gsDelegate ();}
		}
		
		public void AddGameStart(GameStartDelegate func){
			_gsDelegate += func;
		}
		
		public void RemoveGameStart(GameStartDelegate func){
			_gsDelegate -= func;
		}

		/// <summary>
		/// asp is forwarded as is; no clamping or validation happens here.
		/// </summary>
		public void RunSpeedAdd(float asp){
			if (_saDelegate != null) {_saDelegate (asp);}
		}
		
		public void AddSpeedAdd(SpeedAddDelegate func){
			_saDelegate += func;
		}
		
		public void RemoveSpeedAdd(SpeedAddDelegate func){
			_saDelegate -= func;
		}

		public void RunCSpeed(){
			if (_csDelegate != null) {_csDelegate ();}
		}
		
		public void AddCSpeed(ChangeSpeedDelegate func){
			_csDelegate += func;
		}
		
		public void RemoveCSpeed(ChangeSpeedDelegate func){
			_csDelegate -= func;
		}
		
		public void RunReStart(){
			if (_rsDelegate != null) {_rsDelegate ();}
		}
		
		public void AddReStart(ReStartDelegate func){
			_rsDelegate += func;
		}
		
		public void RemoveReStart(ReStartDelegate func){
			_rsDelegate -= func;
		}

		public void RunSkillTime(){
			if (_skDelegate != null) {_skDelegate ();}
		}
		
		public void AddSkillTime(SkillTimeDelegate func){
			_skDelegate += func;
		}
		
		public void RemoveSkillTime(SkillTimeDelegate func){
			_skDelegate -= func;
		}

		public void RunInvincible(bool b){
			if (_inDelegate != null) {_inDelegate (b);}
		}
		
		public void AddInvincible(InvincibleDelegate func){
			_inDelegate += func;
		}
		
		public void RemoveInvincible(InvincibleDelegate func){
			_inDelegate -= func;
		}

		public void RunUGoods(int goodsid){
            if (_ugDelegate != null)
			{
				_ugDelegate (goodsid);
			}
		}
		
		public void AddUGoods(UseGoodsDelegate func){
			_ugDelegate += func;
		}
		
		public void RemoveUGoods(UseGoodsDelegate func){
			_ugDelegate -= func;
		}

		public void RunUTime(){
			if (_utDelegate != null) {_utDelegate ();}
		}
		
		public void AddUTime(UpdateTimeDelegate func){
			_utDelegate += func;
		}
		
		public void RemoveUTime(UpdateTimeDelegate func){
			_utDelegate -= func;
		}
		
		public void RunWTime(){
			if (_wtDelegate != null) {_wtDelegate ();}
		}
		
		public void AddWTime(WriteTimeDelegate func){
			_wtDelegate += func;
		}
		
		public void RemoveWTime(WriteTimeDelegate func){
			_wtDelegate -= func;
		}

		public void RunPController(Enum.FightInputEnum fEnum){
			if (_pcntDelegate != null) {_pcntDelegate (fEnum);}
		}
		
		public void AddPController(PControllerDelegate func){
			_pcntDelegate += func;
		}
		
		public void RemovePController(PControllerDelegate func){
			_pcntDelegate -= func;
		}
		
		public void RunGuide(){
			if (_nvgDelegate != null) {_nvgDelegate ();}
		}
		
		public void AddGuide(NoviceGuideDelegate func){
			_nvgDelegate += func;
		}
		
		public void RemoveGuide(NoviceGuideDelegate func){
			_nvgDelegate -= func;
		}

		public void RunStartNew(){
			if (_rsnDelegate != null) {_rsnDelegate ();}
		}
		
		public void AddStartNew(ReStartNewDelegate func){
			_rsnDelegate += func;
		}
		
		public void RemoveStartNew(ReStartNewDelegate func){
			_rsnDelegate -= func;
		}
		
		/// <summary>
		/// Like RunInvincible, this passes its bool flag straight through to each handler.
		/// </summary>
		public void RunUSkill(bool b){
			if (_usDelegate != null) {_usDelegate (b);}
		}
		
		public void AddUSkill(UsedSkillDelegate func){
			_usDelegate += func;
		}
		
		public void RemoveUSkill(UsedSkillDelegate func){
			_usDelegate -= func;
		}
	}
}
