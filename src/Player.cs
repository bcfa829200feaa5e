/*
 * Runs the controllable hero, and a hired copy that shares this class, in a Unity scene. SetState
 * and GetState build combat stats by adding the level table, equipment, equipment options, learned
 * skills, the pet and dice-stage buffs. Init waits for the effect box and an equipped weapon
 * before doing so. Each frame, Update caches the animator state, turns mouse, touch or d-pad input
 * into either a move target or a target actor, then drives movement, auto-attack and per-mode win
 * or loss checks. Rolls, grabs, skills, long attacks and object operation run as coroutines that
 * share the flags isRoll, isCatch, isSkill and isOperatingObj to keep each other out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : cActor {
	
	// 조이스틱
	const float dpad_stick_len = 0.2f;
	/// <summary>
	/// A d-pad drag starts only when the first hit on the "input_area" collider is closer than 0.4
	/// to the stick base. Skill2_sword also uses this value as a 0.4 second wait before damage
	/// lands.
	/// </summary>
	const float dpad_start_len = 0.4f;
	
	// 원거리 공격 쿨다운
	const float LongAtk_cooltime = 10.0f;
	
	
	// 플레이어
	public static Player sThis;
	/// <summary>
	/// Set to 1 while heading to a move target and to 0 on arrival or stop. UpdateMove feeds six
	/// times this value into the animator speed parameter.
	/// </summary>
	public float m_Speed;
	/// <summary>
	/// Holds the y of the cross product between the facing and the direction to the move target,
	/// written each FixedUpdateRotate step while the target is more than 1 unit away.
	/// </summary>
	float m_Direction;
	/// <summary>
	/// Update draws a line to the move target through this object and one to the target actor
	/// through debug2_obj, but only when debug_obj is non-null.
	/// </summary>
	GameObject debug_obj;
	GameObject debug2_obj;
	/// <summary>
	/// While true, UpdateTargetAttack_Auto picks no target and Event_Attack___Normal deals no
	/// damage. Animations are not blocked.
	/// </summary>
	public bool NoAttack = false;
	
	// 길찾기
	public bool isDebug;
	
	// Read Database
	DataBase.HeroAbility hero;
	
	// 장비 효과
	public float ab_Vitality;
	public float ab_Energy;
	public float ab_Attack;
	public float ab_Defence;
	public float ab_HitRate;
	public float ab_Parry;
	public float ab_CriticalRate;
	public float ab_CriticalDamage;
	public float ab_HitBackRate;
	public float ab_HitBackDamage;
	public float ab_AttackSpeed;
	public float ab_Grab;
	
	// 장비 옵션
	float op_Vitality;
	float op_Energy;
	float op_Attack;
	float op_Defence;
	float op_HitRate;
	float op_Parry;
	float op_CriticalRate;
	float op_CriticalDamage;
	float op_HitBackRate;
	float op_HitBackDamage;
	float op_AttackSpeed;
	float op_Grab;
	
	// 스킬
	float skill_powerup;
	float skill_healthup;
	float skill_defenceup;
	float skill_energyup;
	float skill_hitrateup;
	float skill_guard;
	float skill_critrateup;
	float skill_critdamageup;
	/// <summary>
	/// A multiplier on every normal hit in Attack_Normal_hit. SetState(true) resets it to 1 and
	/// then overwrites it with the skill's Ability value if that skill is learned.
	/// </summary>
	float skill_comboAtk = 1;
	
	/// <summary>
	/// Roll refuses to run unless this is set, and UpdatePickGround clears the double-click result
	/// without it. Both flags are filled only in SetState(true).
	/// </summary>
	bool Tumble_skill;
	bool Grab_skill;
	/// <summary>
	/// The energy that Roll and Catch subtract when they finish. They also check it up front
	/// against the current energy.
	/// </summary>
	float Tumble_useEnergy;
	float Grab_useEnergy;
	
	// 주사위 버프
	float diceBuff_exp;
	/// <summary>
	/// Dice-stage bonuses. SetState fills each one only while it is still zero, so a value survives
	/// later SetState(true) calls. The hp, def, atk and mp bonuses are flat amounts taken as a
	/// percentage of the hero's base stat.
	/// </summary>
	float diceBuff_hp;
	float diceBuff_def;
	float diceBuff_atk;
	float diceBuff_mp;
	
	// 강화효과
	GameObject m_WeaponEffectReinforce;
	/// <summary>
	/// Both effect objects are parented under the right weapon. WeaponEffectReinforce destroys and
	/// recreates them, so each weapon swap rebuilds them.
	/// </summary>
	GameObject m_WeaponEffectProp;
	
	// 트레일 효과
	public Animator m_eff_trail1;
	/// <summary>
	/// Play_Trail switches on one of these four trails by attack index. eff_offAll_trail switches
	/// them all off, skipping any that are null.
	/// </summary>
	public Animator m_eff_trail2;
	public Animator m_eff_trail3;
	public Animator m_eff_trail4;
	
	// 플레이어 조작
	bool isAttackCancel;
	/// <summary>
	/// True from the moment DoOperateObj or DoTreasureObj commits to an object until one of their
	/// exit paths clears it. For a treasure box it stays true until RecvUseItem_DoTreasureObj.
	/// </summary>
	public bool isOperatingObj;
	/// <summary>
	/// Raised by DoCancelOperate and polled by the DoOperateObj loops. Every exit path of those
	/// coroutines lowers it again.
	/// </summary>
	public bool CancelOperateObj;
	GameObject OperateingObj;
	/// <summary>
	/// Set by camera_event_A_finish, the callback handed to the camera moves in StageClear_Defence.
	/// It is cleared before each move so the wait loop blocks until that move ends.
	/// </summary>
	bool isCamera_event_A_finish;
	/// <summary>
	/// The time of the last d-pad attack press. Update_Input, UpdateDpad and Dpad_Atk_btn all
	/// ignore control for one second after it.
	/// </summary>
	float Press_Atkbtn_time;
	
	// 조이스틱
	bool press_dpad;	
	/// <summary>
	/// The fingerId of the touch that grabbed the stick. Only that finger's Moved and Ended phases
	/// update or release the stick.
	/// </summary>
	int dpad_id;
	
	/// <summary>
	/// Shared by UpdateDpad and UpdatePickGround. While the stick is held, the stick offset is read
	/// from m_hit_info.point, so it keeps the last successful raycast hit even in frames with no
	/// new hit.
	/// </summary>
	Ray ray_ui = new Ray();
	RaycastHit m_hit_info = new RaycastHit();
	
	Rect forward_rect = new Rect(100, 400, 100, 100);
	Rect left_rect = new Rect(0, 500, 100, 100);
	Rect right_rect = new Rect(200, 500, 100, 100);
	Rect fire_rect = new Rect(400, 500, 100, 100);
	
	// 길잃었을 때 예외처리
	Vector3 stop_pos;
	/// <summary>
	/// FixedUpdate counts the consecutive steps spent in the run state with under 0.001 units of
	/// movement. After more than 10 it calls stop, which clears a move that has stalled against
	/// something.
	/// </summary>
	int stop_count;
	
	/// <summary>
	/// Timers for Telrolin.delay2. delay0 limits auto-targeting to every 0.5 seconds, and delay2
	/// limits Update_GameMode checks to once per second.
	/// </summary>
	float delay0;
	float delay1;
	float delay2;
	float delay3;
	
	// 방향 기준점
	Vector3 m_target_pos = Vector3.zero;
	/// <summary>
	/// True for the whole Sprint coroutine. It also blocks ground picking, rotation and
	/// auto-attack.
	/// </summary>
	public bool isSprint;
	/// <summary>
	/// Set by DoMoveTarget and cleared on arrival or stop. FixedUpdateRotate and UpdateMoveTarget
	/// act on m_target_pos only while this is true.
	/// </summary>
	public bool m_isMoveTarget;
	/// <summary>
	/// The time of the last move command. AttackCancel treats any move issued less than 2 seconds
	/// ago as a sign that the player has left the fight.
	/// </summary>
	float MoveTarget_time;
	
	// 애니메이션 스테이트
	public AnimatorStateInfo m_stateInfo; 
	
	
	/// <summary>
	/// Registers the singleton, sets the actor type, starts auto play for the local player when
	/// enabled, and prepares bones and trails before base.Awake runs.
	/// </summary>
	void Awake(){
		
		// Only the first instance claims sThis. Later instances are treated as the hired or PVP
		// player by isNpcPlayer.
		if(sThis == null) {sThis = this;}
		
		charType = CharType.PLAYER;
		
		// 오토플레이 초기화
		m_PlayerAi = GetComponent<PlayerAI>();
		if(DarkLord.isAutoPlay && isPlayer())
		{
			// AutoPlay is called before AutoPlayType is copied, so the type takes effect after
			// auto play has been switched on.
			m_PlayerAi.AutoPlay();
			m_PlayerAi.AutoPlayType = DarkLord.AutoPlayType;	
		}
		
		m_target_pos = transform.position;
		
		Bone_init();
		
		init_EffTrail();
			
		// 오디오 리스너 초기화
		if(isPlayer())
		{
			// Only the local player's listener is enabled, which leaves a single active
			// AudioListener even when a hired player is spawned.
			GetComponent<AudioListener>().enabled = true;
		}
		else
		{
			GetComponent<AudioListener>().enabled = false;
		}	
		
		base.Awake();
	}
	
	/// <summary>
	/// Recomputes this player's stats. With isInit it also re-reads learned skills, the equipped or
	/// hired pet and the dice buffs, and resets health and energy to full. Without isInit only the
	/// derived totals are rebuilt from the cached sums.
	/// </summary>
	public override void SetState(bool isInit){
		
		// Nothing is computed until a weapon is equipped. Init waits on the same condition before
		// its first SetState(true).
		if(cMyEquip.GetEquipedWeapon(OwnEquipList()) == null) { return; }
			
		// The local player takes its level from cPlayerBox, while the hired player derives it from
		// experience. GetState then recomputes m_level from experience in both cases.
		if(hero == null) {
			if(isPlayer())
			{
				m_level = cPlayerBox.sThis.level;
				hero = DB.Instance.GetHeroAbility(m_level);
			}
			else
			{
				m_level = DB.Instance.GetHeroLevel(NetworkConnector.hiredChar.Exp);
				hero = DB.Instance.GetHeroAbility(m_level);
			}
		}
		
		
		// GetState reads this object's pet ability fields, so a fresh blank PetInfo is passed when
		// no pet is found or isInit is false.
		NetworkConnector.PetInfo petOther = new NetworkConnector.PetInfo();
		
		if(isInit)
		{
			// Every skill bonus is zeroed first, so a skill that is no longer learned adds
			// nothing. Each block below then looks up one learned skill id and reads one value at
			// that skill's learned level.
			skill_comboAtk = 1.0f;
			
			skill_powerup = 
			skill_healthup = 
			skill_defenceup = 
			skill_energyup = 
			skill_hitrateup = 
			skill_guard = 
			skill_critrateup = 
			skill_critdamageup = 0;
			
			Tumble_skill = Grab_skill = false;
			Tumble_useEnergy = Grab_useEnergy = 0;
		
			NetworkConnector.SkillInfo learn = cPlayerBox.FindSkill(901010116);
			if(learn != null)
			{ skill_comboAtk = DB.Instance.GetSkill(901010116, learn.level).Ability.Value; }
			
			learn = cPlayerBox.FindSkill(901010117);
			if(learn != null)
			{ Tumble_skill = true; Tumble_useEnergy = DB.Instance.GetSkill(901010117, learn.level).UseEnergy.Value; }
			
			learn = cPlayerBox.FindSkill(901010118);
			if(learn != null)
			{ Grab_skill = true; Grab_useEnergy = DB.Instance.GetSkill(901010118, learn.level).UseEnergy.Value; }
			
			learn = cPlayerBox.FindSkill(901010119);
			if(learn != null)
			{ skill_powerup = DB.Instance.GetSkill(901010119, learn.level).Attack.Value; }
			
			learn = cPlayerBox.FindSkill(901010120);
			if(learn != null)
			{ skill_healthup = DB.Instance.GetSkill(901010120, learn.level).Vitality.Value; }
		
			learn = cPlayerBox.FindSkill(901010122);
			if(learn != null)
			{ skill_defenceup = DB.Instance.GetSkill(901010122, learn.level).Defence.Value; Telrolin.LOOG("skill_defenceup", skill_defenceup); }
			
			learn = cPlayerBox.FindSkill(901010121);
			if(learn != null)
			{ skill_energyup = DB.Instance.GetSkill(901010121, learn.level).Energy.Value; Telrolin.LOOG("skill_energyup", skill_energyup); }
		
			learn = cPlayerBox.FindSkill(901010123);
			if(learn != null)
			{ skill_hitrateup = DB.Instance.GetSkill(901010123, learn.level).HitRate.Value; Telrolin.LOOG("skill_hitrateup", skill_hitrateup); }
		
			learn = cPlayerBox.FindSkill(901010124);
			if(learn != null)
			{ skill_guard = DB.Instance.GetSkill(901010124, learn.level).Parry.Value; Telrolin.LOOG("skill_guard", skill_guard); }
			
			learn = cPlayerBox.FindSkill(901010125);
			if(learn != null)
			{ skill_critrateup = DB.Instance.GetSkill(901010125, learn.level).CriticalRate.Value; Telrolin.LOOG("skill_critrateup", skill_critrateup); }
		
			learn = cPlayerBox.FindSkill(901010126);
			if(learn != null)
			{ skill_critdamageup = DB.Instance.GetSkill(901010126, learn.level).CriticalDamage.Value; Telrolin.LOOG("skill_critdamageup", skill_critdamageup); }
			
			if(isPlayer()){
				// Takes the first owned pet whose PetCode matches the one the character has
				// equipped. If none matches, petOther stays blank.
				for(int i = 0; i < NetworkConnector.petInfo.Count; i ++ ) {
					if(NetworkConnector.petInfo[i].PetCode == NetworkConnector.characterInfo.EquipPet) {
						petOther = NetworkConnector.petInfo[i]; break; } }
			}
			else {
				// A missing hired pet is replaced by an empty one, so the PetCode check and later
				// uses in Init do not face a null.
				if(NetworkConnector.hiredPet == null) { NetworkConnector.hiredPet = new NetworkConnector.PetInfo(); }
				if(NetworkConnector.hiredPet.PetCode > 0) {
					petOther = NetworkConnector.hiredPet; } }					
		
			// Dice buffs apply only to the local player on a dice stage outside the lobby. For
			// example, a hero Vitality of 500 with a Vitality buff of 10 gives diceBuff_hp = 500 ×
			// 10 × 0.01 = 50.
			if(isPlayer())
			if(Telrolin.isDiceStage(DarkLord.sThis.m_mapid_db))
			if(!DarkLord.isLobby()) {
				if(diceBuff_exp == 0) { diceBuff_exp = nui_dice.GetBuff(DataBase.Defines.AbilityType.Null); }
				if(diceBuff_hp == 0) { diceBuff_hp = hero.Vitality.Value * nui_dice.GetBuff(DataBase.Defines.AbilityType.Vitality)*0.01f; }
				if(diceBuff_def == 0) { diceBuff_def = hero.Defence.Value * nui_dice.GetBuff(DataBase.Defines.AbilityType.Defence)*0.01f; }
				if(diceBuff_atk == 0) { diceBuff_atk = hero.Attack.Value * nui_dice.GetBuff(DataBase.Defines.AbilityType.Attack)*0.01f; }
				if(diceBuff_mp == 0) { diceBuff_mp = hero.Energy.Value * nui_dice.GetBuff(DataBase.Defines.AbilityType.Energy)*0.01f; }
			}
		}
		
		// The local player's stats come from characterInfo, and the hired player's from hiredChar.
		// Both use this actor's own equipment list.
		if(isPlayer()) {
			GetState(this, NetworkConnector.characterInfo, OwnEquipList(), petOther, isInit); }
		else {
			GetState(this, NetworkConnector.hiredChar, OwnEquipList(), petOther, isInit); }
		
		// Fills readable strings of each equipped and inventory item on the first equip entry, for
		// inspection. This is skipped for the hired player.
		if(isInit)
		if(!isNpcPlayer())
		{
			cPlayerBox.sThis.m_OwnEquips[0].debug_Equips = new string[OwnEquipList().Count];
			for(int i = 0; i < OwnEquipList().Count; i ++ ) {
				cPlayerBox.sThis.m_OwnEquips[0].debug_Equips[i] = OwnEquipList()[i].ItemId + " " + OwnEquipList()[i].m_icon + "  (" + OwnEquipList()[i].ItemCode + ")  Grade:" + OwnEquipList()[i].Grade + " Star:" + OwnEquipList()[i].Star; }
			
			cPlayerBox.sThis.m_OwnEquips[0].debug_Invens = new string[OwnInvenList().Count];
			for(int i = 0; i < OwnInvenList().Count; i ++ ) {
				cPlayerBox.sThis.m_OwnEquips[0].debug_Invens[i] = OwnInvenList()[i].ItemId + " " + OwnInvenList()[i].m_icon + "  (" + OwnInvenList()[i].ItemCode + ")  Grade:" + OwnInvenList()[i].Grade + " Star:" + OwnInvenList()[i].Star; }
		}
	}
	
	/// <summary>
	/// Static so it can fill any Player from any character record. Equipment sums are re-read only
	/// when isInit is true. Each primary stat is then level table + equipment + option + state
	/// bonus + skill + pet + dice buff, and each secondary stat adds the pet value scaled by the
	/// pet upgrade.
	/// </summary>
	public static void GetState(Player py, NetworkConnector.CharacterInfo character, List<NetworkConnector.ItemInfo> equips, NetworkConnector.PetInfo pet, bool isInit){
	
		// The level is recomputed from experience on every call, even though SetState may have set
		// it from cPlayerBox just before.
		py.m_level = DB.Instance.GetHeroLevel(character.Exp);
		if(py.hero == null){py.hero = DB.Instance.GetHeroAbility(py.m_level); }
		
		if(isInit)
		{
			py.m_weapon_itm = cMyEquip.GetEquipedWeapon(equips);
			py.m_armor_itm = cMyEquip.GetEquipedArmor(equips);
			
			py.ab_Vitality = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.Vitality);
			py.ab_Energy = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.Energy);
			py.ab_Attack = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.Attack);
			py.ab_Defence = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.Defence);
			py.ab_HitRate = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.HitRate);
			py.ab_Parry = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.Parry);
			py.ab_CriticalRate = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.CriticalRate);
			py.ab_CriticalDamage = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.CriticalDamage);
			py.ab_HitBackRate = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.HitBackRate);
			py.ab_HitBackDamage = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.HitBackDamage);
			py.ab_AttackSpeed = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.AttackSpeed);
			py.ab_Grab = cMyEquip.GetEquipAbility(equips, DataBase.Defines.EquipOpt.Grab);
			
			py.op_Vitality = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.Vitality);
			py.op_Energy = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.Energy);
			py.op_Attack = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.Attack);
			py.op_Defence = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.Defence);
			py.op_HitRate = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.HitRate);
			py.op_Parry = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.Parry);
			py.op_CriticalRate = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.CriticalRate);
			py.op_CriticalDamage = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.CriticalDamage);
			py.op_HitBackRate = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.HitBackRate);
			py.op_HitBackDamage = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.HitBackDamage);
			py.op_AttackSpeed = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.AttackSpeed);
			py.op_Grab = cMyEquip.GetOptionStat(equips, DataBase.Defines.EquipOpt.Grab);
		}
		
		// All four ratios are 1, so the multiplications below leave the sums unchanged.
		float a = 1;	// 방어구 체력증가 비율
		float b = 1;	// 장신구 체력증가 비율
		float c = 1;	// 무기 공격력증가 비율
		float d = 1;	// 장신구 공격력증가 비율
		
		// In PVP, maximum health is tripled and the dice health buff is left out. For example, a
		// sum of 500 becomes 1500.
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) {
			py.m_health_max = (py.hero.Vitality.Value + py.ab_Vitality + py.op_Vitality + py.m_State_UpVital + py.skill_healthup + 
			                   pet.m_PetAbility.Vitality.Value)*a*3; }
		else {
			py.m_health_max = (py.hero.Vitality.Value + py.ab_Vitality + py.op_Vitality + py.m_State_UpVital + py.skill_healthup + 
			                   pet.m_PetAbility.Vitality.Value + py.diceBuff_hp)*a; }
		
		py.m_energy_max = (py.hero.Energy.Value + py.ab_Energy + py.op_Energy + py.m_State_UpEnergy + py.skill_energyup + 
		                   pet.m_PetAbility.Energy.Value + py.diceBuff_mp)*b;
		
		// Only an init call refills current health and energy. Other calls change the maximums but
		// keep the current values, which AddHealth and AddEnergy later clamp.
		if(isInit)
		{
		    py.m_health = py.m_health_max;
		    py.m_energy = py.m_energy_max;
		}
		
		py.m_attack = (py.hero.Attack.Value + py.ab_Attack + py.op_Attack + py.m_State_UpAtk + py.skill_powerup +
			              pet.m_PetAbility.Attack.Value + py.diceBuff_atk)*c;
		
		py.m_defence = (py.hero.Defence.Value + py.ab_Defence + py.op_Defence + py.m_State_UpDefence + py.skill_defenceup +
			                pet.m_PetAbility.Defence.Value + py.diceBuff_def)*d;
		
		float petUp = 0;
		petUp = 0;
		// Pet secondary stats scale with the upgrade Stat value. For example, a pet HitRate of
		// 0.05 with Stat 2 adds 0.1 to m_hitRate. Secondary stats take no dice buff.
		petUp = pet.m_PetAbility.HitRate.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_hitRate = py.hero.HitRate.Value + py.ab_HitRate + py.op_HitRate + py.m_State_UpHitrate + py.skill_hitrateup +
			petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.Parry.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_parry = py.hero.Parry.Value + py.ab_Parry + py.op_Parry + py.m_State_UpParry + py.skill_guard + petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.CriticalRate.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_criticalRate = py.hero.CriticalRate.Value + py.ab_CriticalRate + py.op_CriticalRate + py.m_State_UpCrirate + py.skill_critrateup +
			petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.CriticalDamage.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_criticalDamage = py.hero.CriticalDamage.Value + py.ab_CriticalDamage + py.op_CriticalDamage + py.m_State_UpCridmg + py.skill_critdamageup +
			petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.HitBackRate.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_hitBackRate = py.hero.HitBackRate.Value + py.ab_HitBackRate + py.op_HitBackRate + py.m_State_UpHitbackrate +
			petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.HitBackDamage.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_hitBackDamage = py.hero.HitBackDamage.Value + py.ab_HitBackDamage + py.op_HitBackDamage + py.m_State_UpHitbackdmg +
			petUp;
			
		petUp = 0;
		petUp = pet.m_PetAbility.Grab.Value*pet.m_PetUpgrade.Stat.Value;
		// Grab has no state-upgrade term. Dodge below takes only the level table and the pet, and
		// quickmove comes from the pet alone.
		py.m_grab = py.hero.Grab.Value + py.ab_Grab + py.op_Grab + petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.AttackSpeed.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_attackSpeed = py.hero.AttackSpeed.Value + py.ab_AttackSpeed + py.op_AttackSpeed + py.m_State_UpAtkSpd +
			petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.Dodge.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_dodge = py.hero.Dodge.Value + petUp;
		
		petUp = 0;
		petUp = pet.m_PetAbility.QuickMove.Value*pet.m_PetUpgrade.Stat.Value;
		py.m_quickmove = petUp;
	}
	
	/// <summary>
	/// Rebuilds the weapon's glow effects. It takes the reinforce prefab at slot 0, shows one tier
	/// child for each reached threshold, adds an element prefab when the weapon has an element, and
	/// then tries to attach the pet's elemental effect.
	/// </summary>
	public void WeaponEffectReinforce(NetworkConnector.ItemInfo weap)
	{
		Telrolin.LOOG("WeaponEffectReinforce");
		
		// Old effects are removed first. tieWeapon and changeRightWeapon both call this method, so
		// without the removal each swap would stack another copy.
		if(m_WeaponEffectReinforce){ DestroyImmediate(m_WeaponEffectReinforce); }
		if(m_WeaponEffectProp){ DestroyImmediate(m_WeaponEffectProp); }
		
		m_WeaponEffectReinforce = Instantiate(cEffectBox.sThis.m_weapon_reinforce[0]) as GameObject;
		m_WeaponEffectReinforce.transform.parent = m_right_weapon.transform;
		m_WeaponEffectReinforce.transform.localPosition = Vector3.zero;
		m_WeaponEffectReinforce.transform.localRotation = m_right_weapon.transform.localRotation;
		
		Transform eff50 = Telrolin.FindTransform(m_WeaponEffectReinforce.transform, new string[]{"50"});
		eff50.gameObject.SetActive(false);
		Transform eff40 = Telrolin.FindTransform(m_WeaponEffectReinforce.transform, new string[]{"40"});
		eff40.gameObject.SetActive(false);
		Transform eff30 = Telrolin.FindTransform(m_WeaponEffectReinforce.transform, new string[]{"30"});
		eff30.gameObject.SetActive(false);
		Transform eff20 = Telrolin.FindTransform(m_WeaponEffectReinforce.transform, new string[]{"20"});
		eff20.gameObject.SetActive(false);
		Transform eff10 = Telrolin.FindTransform(m_WeaponEffectReinforce.transform, new string[]{"10"});
		eff10.gameObject.SetActive(false);
		
		// The upgrade level comes from the weapon's grade and experience. All five tiers start
		// hidden and are switched on cumulatively. For example, level 35 shows the 30, 20 and 10
		// children and keeps 40 and 50 hidden.
		int level = DB.Instance.GetLevel_EquipUpgrade(weap.Grade, weap.exp);
		
		if(level >= 50) { eff50.gameObject.SetActive(true); }
		if(level >= 40) { eff40.gameObject.SetActive(true); }
		if(level >= 30) { eff30.gameObject.SetActive(true); }
		if(level >= 20) { eff20.gameObject.SetActive(true); }
		if(level >= 10) { eff10.gameObject.SetActive(true); }
		
		if(weap.Element > 0) {
			// The element value indexes the same prefab array as the reinforce effect, whose slot
			// 0 is taken, so elements start at index 1.
			m_WeaponEffectProp = Instantiate(cEffectBox.sThis.m_weapon_reinforce[(int)weap.Element]) as GameObject;
			m_WeaponEffectProp.transform.parent = m_right_weapon.transform;
			m_WeaponEffectProp.transform.localPosition = Vector3.zero;
			m_WeaponEffectProp.transform.localRotation = m_right_weapon.transform.localRotation; }
	
		StartCoroutine(WeaponEff_prop_pet());
	}
	
	/// <summary>
	/// An empty hook called from Awake. A subclass can override it to set up the trail animators.
	/// </summary>
	public virtual void init_EffTrail(){
	}
	
	public void eff_offAll_trail()
	{
		if(m_eff_trail1) { m_eff_trail1.gameObject.SetActive(false); }
		if(m_eff_trail2) { m_eff_trail2.gameObject.SetActive(false); }
		if(m_eff_trail3) { m_eff_trail3.gameObject.SetActive(false); }
		if(m_eff_trail4) { m_eff_trail4.gameObject.SetActive(false); }
	}
	
	/// <summary>
	/// Waits while any attack or hitback state is active, then switches all trails off.
	/// </summary>
	public IEnumerator eff_offAll_trail_co()
	{
		while(isAtk()){
			yield return null; }
		
		eff_offAll_trail();
	}
	
	/// <summary>
	/// Returns true while the layer-0 transition is one that leaves an attack: a cancel, hit,
	/// dodge, grab, block or death, a combo step returning to idle, or idle and run switching.
	/// FixedUpdate then hides the trails.
	/// </summary>
	bool isCheck_Eff_offAll_trail(){
		
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_AnyState_AtkCancel) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_AnyState_Damage) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_AnyState_Dodge) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_AnyState_CatchMove) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_AnyState_Defence) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_AnyState_Dying) return true;
		
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_Atk02_Idle) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_Atk03_Idle) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_Atk04_Idle) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_Damage_Idel) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_Idle_Run) return true;
		if(m_Animator.GetAnimatorTransitionInfo(0).nameHash == cMonsterBox.Hash_Run_Idle) return true;
		
		return false;
	}
	
	/// <summary>
	/// Called from Event_Attack___Start with the attack's trail index. The chosen trail is enabled
	/// and follows the animator's speed, so faster attacks play faster trails. An index outside 1
	/// to 4 does nothing, and the chosen trail is not checked for null.
	/// </summary>
	void Play_Trail(int index)
	{
		if(index == 1)
		{
			m_eff_trail1.gameObject.SetActive(true);
			m_eff_trail1.speed = m_Animator.speed;
		}
		else if(index == 2)
		{
			m_eff_trail2.gameObject.SetActive(true);
			m_eff_trail2.speed = m_Animator.speed;
		}
		else if(index == 3)
		{
			m_eff_trail3.gameObject.SetActive(true);
			m_eff_trail3.speed = m_Animator.speed;
		}
		else if(index == 4)
		{
			m_eff_trail4.gameObject.SetActive(true);
			m_eff_trail4.speed = m_Animator.speed;
		}
	}
	
	/// <summary>
	/// Looks up the spawner by object name on every call and asks it to spawn the given map and
	/// wave.
	/// </summary>
	public void StartSpawnMonster(int mapid, int dbid, int waveIdx)
	{
		GameObject.Find("NPC_Spawner").GetComponent<Spawner>().spawing(mapid, dbid, waveIdx);
		Telrolin.LOOG("mapid", mapid, dbid);
	}
	
	/// <summary>
	/// The startup coroutine. It waits for the effect box and an equipped weapon, computes stats,
	/// registers the actor, dresses the character, chooses the stance by scene, wires the HUD, and
	/// spawns the pet.
	/// </summary>
	public override IEnumerator Init(){
		
		// 얘가 있어야 펫 매니져 초기화. 왜그런지는 확인안해봄.
		while (cEffectBox.sThis == null) { yield return null; }
		while (cMyEquip.GetEquipedWeapon(OwnEquipList()) == null) { yield return null; }
		
		// Stats are computed before the actor joins sActorArray, so other actors never see it
		// without stats.
		SetState(true);
		sActorArray.Add(this);
		
		if(isNpcPlayer())
		{
			cEffectBox.sThis.DrawEffectIndex(42, transform.position, null, 3, true);
		}
		
		if(isPlayer()) { changeHead(NetworkConnector.characterInfo.Hair, NetworkConnector.characterInfo.Face); }
		else { changeHead(NetworkConnector.hiredChar.Hair, NetworkConnector.hiredChar.Face); }
		tieWeapon(cMyEquip.GetEquipedWeapon(OwnEquipList()).m_icon);
		
		// On the character-creation screen and in the lobby the character only stands. On a map it
		// draws the weapon, and on map 999990 holdWeap skips straight to the end of each
		// animation.
		if(nui_CreateCharacter.isOpen())
		{
			m_Animator.SetInteger("Stand", 1);
		}
		else if(DarkLord.sThis.m_mapid != -1)
		{
			if(DarkLord.sThis.m_mapid == 999990)
			{ StartCoroutine(holdWeap(true)); }
			else
			{ StartCoroutine(holdWeap(false)); }
			CreateShadow();
			
			if(isNpcPlayer())
			{ CreateHealthbar(); }
		}
		else if(DarkLord.isLobby()){
			m_Animator.SetInteger("Stand", 1);
		}
		
		// Excluded actors are skipped by the alarm and attack-start loops. PVP clears this flag
		// below for both players.
		Exclude = true;
		
		if(isPlayer()) {
			Telrolin.DestroyPet();
			// float.MaxValue as the duration keeps the magnet timer running for the whole session.
			MagnetPlayer(float.MaxValue);
		}
		else if(isNpcPlayer()) {
			sNpcPlayer = this;
		}
		
		// A short pause before the HUD work, which then waits until cGUIMain exists.
		yield return new WaitForSeconds(0.5f);
		
		
		if(!DarkLord.isLobby())
		{
			while(cGUIMain.sThis == null) { yield return null; }
			
			if(isPlayer())
			{
				if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
				{
					Telrolin.Find_UILabel(cGUIMain.sThis.m_Mat, new string[]{"PVP_BasicInfo", "PlayerID"}).text = cPlayerBox.sThis.nickname;
					Exclude = false; // 양쪽 체력바를 한쪽에서 관리하고 있음 때문에...
					// PVP hands control to auto play after 3 seconds and hides the skill slots.
					StartCoroutine(delay_PVP_Auto(3));
					cGUIMain.sThis.off_SkillSlots();
				}
				else
				{
					Telrolin.Find_UILabel(cGUIMain.sThis.m_Mat, new string[]{"InGame_BasicInfo", "nick"}).text = cPlayerBox.sThis.nickname;
				}
			}
			else if(isNpcPlayer())
			{
				if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
				{
					Exclude = false; // 양쪽 체력바를 한쪽에서 관리하고 있음 때문에...
					Telrolin.Find_UILabel(cGUIMain.sThis.m_Mat, new string[]{"PVP_BasicInfo", "Player_another", "PlayerID"}).text = NetworkConnector.hiredChar.NickName;
					
					Transform npcWeapon = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"PVP_BasicInfo", "Icon_Item_Weapon", "Icon_normal"});
					npcWeapon.parent.gameObject.SetActive(true);
					Telrolin.Icon_Normal(npcWeapon, cMyEquip.GetEquipedWeapon(NetworkConnector.hiredEquipItems), 50, false);
					
					Transform npcArmor = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"PVP_BasicInfo", "Icon_Item_Armor", "Icon_normal"});
					npcArmor.parent.gameObject.SetActive(true);
					Telrolin.Icon_Normal(npcArmor, cMyEquip.GetEquipedArmor(NetworkConnector.hiredEquipItems), 50, false);
					
					Transform pet = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"PVP_BasicInfo", "Player_another", "Pet_IconBG"});
					
					if(NetworkConnector.hiredPet != null && NetworkConnector.hiredPet.PetCode > 0) {
						pet.gameObject.SetActive(true);
						Telrolin.Icon_Pet2(pet, NetworkConnector.hiredPet, 50);
					}
					else {
						pet.gameObject.SetActive(false);
					}
				}
				else
				{
				
					Transform hired = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"InGame_MercenaryInfo"});
					hired.gameObject.SetActive(true);
					Telrolin.Find_UILabel(cGUIMain.sThis.m_Mat, new string[]{"InGame_MercenaryInfo", "nick"}).text = NetworkConnector.hiredChar.NickName;
					Transform pet = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"InGame_MercenaryInfo", "Pet_IconBG"});
					
					if(NetworkConnector.hiredPet != null && NetworkConnector.hiredPet.PetCode > 0) {
						pet.gameObject.SetActive(true);
						Telrolin.Icon_Pet2(pet, NetworkConnector.hiredPet, 50);
					}
					else {
						pet.gameObject.SetActive(false);
					}
				}
			}
		}
		
		
		
		if(isPlayer())
		{
			if(NetworkConnector.characterInfo.EquipPet == 0)
			{
				if(cGUIMain.sThis) {
					Transform icon = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"InGame_BasicInfo", "Pet_IconBG"});
					icon.gameObject.SetActive(false);
				}
			}
			else
			{
				for(int i = 0; i < NetworkConnector.petInfo.Count; i ++ ) {
					if(NetworkConnector.petInfo[i].PetCode == NetworkConnector.characterInfo.EquipPet) {
						NetworkConnector.PetInfo info = NetworkConnector.petInfo[i];
						DataBase.Item item = DB.Instance.GetItem_data((int)info.ItemId);
						// SetState(true) runs again after the pet spawns. It reads the pet from
						// NetworkConnector and also refills health and energy to the new maximums.
						Pet_spawn((string)item.Icon, info);
						this.SetState(true);
						break; } }
			}
			
			if(cGUIMain.sThis) {
				cGUIMain.sThis.init_consume(); }
		}
		else
		{
			if(NetworkConnector.hiredPet == null) { NetworkConnector.hiredPet = new NetworkConnector.PetInfo(); }
			if(NetworkConnector.hiredPet.PetCode > 0) {
				Telrolin.LOOG("NetworkConnector.hiredPet.PetCode", NetworkConnector.hiredPet.PetCode);
				NetworkConnector.PetInfo info = NetworkConnector.hiredPet;
				DataBase.Item item = DB.Instance.GetItem_data((int)info.ItemId);
				Pet_spawn((string)item.Icon, info);
				this.SetState(true);
			}
		}
		
		// Zero-value calls refresh the HUD health and energy bars without changing either value.
		AddHealth(0);
		AddEnergy(0);
	}
	
	/// <summary>
	/// Waits up to 2 seconds for Pet_spawn to set m_pet, and gives up after that. It then attaches
	/// one effect chosen by the pet's element value, 1 to 5, to the right weapon.
	/// </summary>
	IEnumerator WeaponEff_prop_pet()
	{
		float dt = 0;
		while(m_pet == null)
		{
			dt += Time.deltaTime;
			if(dt > 2.0f)
			{ yield break; }
			yield return null;
		}
		
		GameObject eff = null;
		
		if(m_pet.m_petInfo.m_PetAbility.Elemental.Value == 1){ // 불
			eff = Instantiate(cEffectBox.sThis.m_eff[133]) as GameObject; }
		
		else if(m_pet.m_petInfo.m_PetAbility.Elemental.Value == 2){ // 물
			eff = Instantiate(cEffectBox.sThis.m_eff[134]) as GameObject; }
		
		else if(m_pet.m_petInfo.m_PetAbility.Elemental.Value == 3){ // 대지
			eff = Instantiate(cEffectBox.sThis.m_eff[135]) as GameObject; }
		
		else if(m_pet.m_petInfo.m_PetAbility.Elemental.Value == 4){ // 바람
			eff = Instantiate(cEffectBox.sThis.m_eff[136]) as GameObject; }
		
		else if(m_pet.m_petInfo.m_PetAbility.Elemental.Value == 5){ // 빛
			eff = Instantiate(cEffectBox.sThis.m_eff[137]) as GameObject; }
		
		
		eff.transform.parent = m_right_weapon.transform;
		eff.transform.localPosition = Vector3.zero;
		eff.transform.localRotation = m_right_weapon.transform.localRotation;
	}
	
	/// <summary>
	/// Turns on auto play for the PVP match after the given delay.
	/// </summary>
	IEnumerator delay_PVP_Auto(float sec)
	{
		yield return new WaitForSeconds(sec);
		m_PlayerAi.AutoPlay();
		m_PlayerAi.AutoPlayType = DarkLord.AutoPlayType;
	}
	
	/// <summary>
	/// Finds the costume prefab whose name matches the equipped armor's icon, instantiates it at
	/// pos and returns its Player. It returns null when no costume matches. A wrong tag or layer is
	/// only logged.
	/// </summary>
	public static Player CreatePlayer(List<NetworkConnector.ItemInfo> eqipitems, Vector3 pos)
	{
		for(int i = 0; i < cItembox.sThis.m_costume.Count; i ++ ) {
			
			if(cItembox.sThis.m_costume[i] == null) { continue; }
			
			// equipment 태그는 Player 태그와 충돌이 있으니...
			if(cItembox.sThis.m_costume[i].name == cMyEquip.GetEquipedArmor(eqipitems).m_icon)
			{
				GameObject obj = Instantiate(cItembox.sThis.m_costume[i].gameObject, pos, Quaternion.identity) as GameObject;
				Player py = obj.GetComponentInChildren<Player>();
				if(py.gameObject.tag != "Player") { Debug.LogError("Player 생성 실패(Tag)"); }
				if(py.gameObject.layer != LayerMask.NameToLayer("Player")) { Debug.LogError("Player 생성 실패(Layer)"); }
				
				return py;
			} }
		
		return null;
	}
	
	/// <summary>
	/// Each part whose name contains Hair01, Hair02, Face01 or Face02 is switched on or off to
	/// match the chosen style. Values other than 1 and 2 leave those parts untouched.
	/// </summary>
	public void changeHead(int hair, int face)
	{
		Telrolin.LOOG("changeHead", hair, face);
		for(int i = 0; i < m_part.Length; i ++ )
		{
			// hair
			if(hair == 1) {
				if(m_part[i].name.IndexOf("Hair01") > -1) { m_part[i].gameObject.SetActive(true); }
				else if(m_part[i].name.IndexOf("Hair02") > -1) { m_part[i].gameObject.SetActive(false); }
			}
			else if(hair == 2) {
				if(m_part[i].name.IndexOf("Hair02") > -1) { m_part[i].gameObject.SetActive(true); }
				else if(m_part[i].name.IndexOf("Hair01") > -1) { m_part[i].gameObject.SetActive(false); }
			}
			
			// face
			if(face == 1) {
				if(m_part[i].name.IndexOf("Face01") > -1) { m_part[i].gameObject.SetActive(true); }
				else if(m_part[i].name.IndexOf("Face02") > -1) { m_part[i].gameObject.SetActive(false); }
			}
			else if(face == 2) {
				if(m_part[i].name.IndexOf("Face02") > -1) { m_part[i].gameObject.SetActive(true); }
				else if(m_part[i].name.IndexOf("Face01") > -1) { m_part[i].gameObject.SetActive(false); }
			}
		}
	}
	
	/// <summary>
	/// Plays the weapon-draw sequence. It waits up to 2 seconds for Stand, advances Stand to 20
	/// percent, triggers holdWeapon, moves the weapon to the hand once holdWeap plays, and resets
	/// the parameter when the clip ends. With skip set, each clip is forced to its end.
	/// </summary>
	IEnumerator holdWeap(bool skip)
	{
		stop();
		m_Animator.SetInteger("Stand", 1);
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Stand")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		m_Animator.SetInteger("Stand", 2);
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.2) {
			if(skip) { m_Animator.Play("Stand", 0, 1.0f); }
			yield return null; }
		
		m_Animator.SetInteger("holdWeapon", 1);
		
		Telrolin.LOOG("무기를 잡는다");
		
		// This wait has no timeout, so the sequence stalls if the holdWeap state is never entered.
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("holdWeap")) {
			yield return null; }
		
		changeRightWeapon(cMyEquip.GetEquipedWeapon(OwnEquipList()).m_icon);
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			if(skip) { m_Animator.Play("holdWeap", 0, 1.0f); }
			yield return null; }
		
		m_Animator.SetInteger("holdWeapon", 0);
	}
	
	/// <summary>
	/// The reverse of holdWeap. It plays the tie animation and moves the weapon to the spine's
	/// WeaponHold once tieWeap plays. Used after stage clear.
	/// </summary>
	IEnumerator tieWeap()
	{
		stop();
		m_Animator.SetInteger("Stand", 1);
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Stand")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		m_Animator.SetInteger("Stand", 2);
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < dpad_stick_len) { yield return null; }
		m_Animator.SetInteger("tieWeapon", 1);
		
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("tieWeap")) {
			yield return null; }
		
		tieWeapon(cMyEquip.GetEquipedWeapon(OwnEquipList()).m_icon);
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			yield return null; }
		
		m_Animator.SetInteger("tieWeapon", 0);
		stop();
	}
	
	/// <summary>
	/// Puts the named weapon on the back. The current weapon's parent object is destroyed, the
	/// matching prefab from cItembox is spawned under WeaponHold on the middle spine, and the
	/// effects are rebuilt. If no prefab matches, the old weapon is already gone and nothing
	/// replaces it.
	/// </summary>
	public void tieWeapon(string weaponname)
	{
		if(m_right_weapon) { DestroyImmediate(m_right_weapon.transform.parent.gameObject); }
		
		Transform target = null;
		for(int i = 0; i < cItembox.sThis.m_weapon.Count; i ++ ) {
			if(cItembox.sThis.m_weapon[i] == null) { continue; }
			if(cItembox.sThis.m_weapon[i].name == weaponname) {
				target = cItembox.sThis.m_weapon[i]; break; } }
		
		if(target == null) { return; }
		
		Transform azimuth = Telrolin.FindTransform(m_bone_MiddleSpine, new string[]{"WeaponHold"});
		
		if(azimuth) {
			GameObject obj = Instantiate(target.gameObject, azimuth.position, azimuth.rotation) as GameObject;
			if(obj) {
				obj.transform.parent = azimuth;
				m_right_weapon = obj.GetComponentInChildren<MeshRenderer>();
				
				WeaponEffectReinforce(cMyEquip.GetEquipedWeapon(OwnEquipList()));
			}
		}
	}
	
	/// <summary>
	/// Draws and then sheathes the weapon in one go, stopping early at each step if the animator
	/// disappears.
	/// </summary>
	public IEnumerator PrideWeapon()
	{
		if(m_Animator) {
			m_Animator.applyRootMotion = false;
			m_Animator.SetInteger("holdWeapon", 1); }
		
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("holdWeap")) {
			if(m_Animator == null) { break; }
			yield return null; }
		
		changeRightWeapon(cMyEquip.GetEquipedWeapon(OwnEquipList()).m_icon);
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			if(m_Animator == null) { break; }
			yield return null; }
		
		if(m_Animator) {
			m_Animator.SetInteger("holdWeapon", 0);
			m_Animator.SetInteger("tieWeapon", 1); }
		
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("tieWeap")) {
			if(m_Animator == null) { break; }
			yield return null; }
		
		tieWeapon(cMyEquip.GetEquipedWeapon(OwnEquipList()).m_icon);
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			if(m_Animator == null) { break; }
			yield return null; }
		
		if(m_Animator) {
			m_Animator.SetInteger("tieWeapon", 0); }
	}
	
	/// <summary>
	/// Spawns the pet only when none exists or force is set. The pet appears at the lobby's
	/// PetPosition in the lobby and at the head bone elsewhere, is linked to this master, and its
	/// HUD icon goes into forceIcon, the player slot or the mercenary slot.
	/// </summary>
	public void Pet_spawn(string name, NetworkConnector.PetInfo petinfo, bool force = false, Transform forceIcon = null)
	{
		if(petinfo == null) { return; }
		if(name == string.Empty) { return; }
		
		if(force || getPet() == null)
		{
			if(isPlayer()) {
				Telrolin.LOOG("펫소환", m_pet, petinfo.Grade);
			} else {
				Telrolin.LOOG("용병펫소환", m_pet, petinfo.Grade);
			}
			
			Vector3 pos;
			
			if(cGUILobby.GetThis()){
				GameObject lobbycave = GameObject.Find("Lobby_cave");
				pos = Telrolin.FindTransform(lobbycave.transform, new string[]{"PetPosition"}).transform.position;
			}else{
				pos = m_bone_Head.position;
			}
			
			// DrawPet's result is used without a null check, so the pet name must match a drawable
			// prefab.
			GameObject obj = cEffectBox.DrawPet(name, pos);
			m_pet = obj.GetComponentInChildren<cPet>();
			m_pet.m_petInfo = petinfo;
			m_pet.m_master = this;
			
			if(cGUIMain.sThis)
			{
				if(forceIcon != null) {
					forceIcon.gameObject.SetActive(true);
					Telrolin.Icon_Pet2(forceIcon, petinfo, 10); }
				else if(isPlayer()) {
					Transform icon = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"InGame_BasicInfo", "Pet_IconBG"});
					icon.gameObject.SetActive(true);
					Telrolin.Icon_Pet2(icon, petinfo, 10); }
				else {
					Transform icon = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"InGame_MercenaryInfo", "Pet_IconBG"});
					icon.gameObject.SetActive(true);
					Telrolin.Icon_Pet2(icon, petinfo, 10); }
			}
		}
	}
	
	public cActor getPet()
	{
		return m_pet;
	}
	
	/// <summary>
	/// Toggles only the renderer on the mesh found by GetComponentInChildren. The long attack hides
	/// the weapon this way and stop shows it again.
	/// </summary>
	public void VisibleWeapon(bool isVis)
	{
		if(m_right_weapon) { m_right_weapon.transform.gameObject.renderer.enabled = isVis; }
	}
	
	public bool isVisibleWeapon()
	{
		if(m_right_weapon) { return m_right_weapon.gameObject.renderer.enabled; }
		
		return false;
	}
	
	/// <summary>
	/// The hand version of tieWeapon. It parents the weapon under Grip below the right elbow bone.
	/// It exits early if that bone is not set, and removes the old weapon with Destroy, which takes
	/// effect at the end of the frame.
	/// </summary>
	public void changeRightWeapon(string weaponname)
	{
		if(m_bone_RightElbow == null) { return; }
		
		if(m_right_weapon) { Destroy(m_right_weapon.transform.parent.gameObject); }
		
		Transform target = null;
		for(int i = 0; i < cItembox.sThis.m_weapon.Count; i ++ ) {
			if(cItembox.sThis.m_weapon[i] == null) { continue; }
			if(cItembox.sThis.m_weapon[i].name == weaponname) {
				target = cItembox.sThis.m_weapon[i]; break; } }
		
		if(target == null) {
			return; }
		
		Transform azimuth = Telrolin.FindTransform(m_bone_RightElbow, new string[]{"Grip"});
		
		if(azimuth) {
			GameObject obj = Instantiate(target.gameObject, azimuth.position, azimuth.rotation) as GameObject;
			if(obj) {
				obj.transform.parent = azimuth;
				m_right_weapon = obj.GetComponentInChildren<MeshRenderer>();
				
				WeaponEffectReinforce(cMyEquip.GetEquipedWeapon(OwnEquipList()));
			}
		}
	}
	
	/// <summary>
	/// Equips the item locally, recomputes the stats, and then tells the server. The other change
	/// methods below follow the same pattern for their own slots.
	/// </summary>
	public void changeRightWeapon(NetworkConnector.ItemInfo item) {
		cPlayerBox.sThis.SetWeapon(OwnEquipList(), OwnInvenList(), item);
		SetState(true);
		NetworkConnector.Instance.SendEquipItem(item.ItemCode);
	}
	public void changeCloth(NetworkConnector.ItemInfo item) {
		cPlayerBox.sThis.SetArmor(OwnEquipList(), OwnInvenList(), item);
		NetworkConnector.Instance.SendEquipItem(item.ItemCode); }
	public void changeRing(NetworkConnector.ItemInfo item) {
		cPlayerBox.sThis.SetRing(OwnEquipList(), OwnInvenList(), item);
		SetState(true);
		NetworkConnector.Instance.SendEquipItem(item.ItemCode); }
	public void changeNecklace(NetworkConnector.ItemInfo item) {
		cPlayerBox.sThis.SetNecklace(OwnEquipList(), OwnInvenList(), item);
		SetState(true);
		NetworkConnector.Instance.SendEquipItem(item.ItemCode); }
	public void changeBracelets(NetworkConnector.ItemInfo item) {
		cPlayerBox.sThis.SetBracelets(OwnEquipList(), OwnInvenList(), item);
		SetState(true);
		NetworkConnector.Instance.SendEquipItem(item.ItemCode);
	}
	public void changeCharm(NetworkConnector.ItemInfo item) {
		cPlayerBox.sThis.SetCharm(OwnEquipList(), OwnInvenList(), item);
		SetState(true);
		NetworkConnector.Instance.SendEquipItem(item.ItemCode);
	}
	
	/// <summary>
	/// Stats are recomputed before the unequip request is sent. The slot to clear is derived from
	/// the item id.
	/// </summary>
	public void unEquip(NetworkConnector.ItemInfo item)
	{
		SetState(true);
		NetworkConnector.Instance.SendUnequipItem(DataBase.Defines.GetEquipType((int)item.ItemId));
	}
	
	/// <summary>
	/// After a normal hit, decides whether the combo should stop. It does nothing in PVP or when
	/// another run is already active, and does nothing when a move command was issued in the last 2
	/// seconds. Otherwise, once the attack is 70 percent played, it stops unless a suitable monster
	/// is still close.
	/// </summary>
	IEnumerator AttackCancel()
	{
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) { yield break; }
		
		if(isAttackCancel) { yield break; }
		isAttackCancel = true;
		
		yield return new WaitForSeconds(0.1f);
		
		if(m_isMoveTarget && Time.time - MoveTarget_time < 2) {}
		else {
			bool isBreak = false;
			
			while(isAttack1())
			{
				if(m_isMoveTarget && Time.time - MoveTarget_time < 2) { isBreak = true; break; }
				yield return null;
			}
			while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.7f)
			{
				if(m_isMoveTarget && Time.time - MoveTarget_time < 2) { isBreak = true; break; }
				yield return null;
			}
			
			if(!isBreak) {
				
				// The combo ends when no monster is found, when the nearest is a pot, when it is
				// over 3 units away, or in auto play when it is ringed out or down.
				cActor mon = Telrolin.FindNearMonster(this, transform, 45, dpad_stick_len);
				
				if(mon == null) { stop(); }
				else if(mon.charType == CharType.POT) { stop(); }
				else if(mon && Vector3.Distance(transform.position, mon.transform.position) > 3) { stop(); }
				else if(m_PlayerAi.isAutoPlay) {
					if(mon.m_isRingout) { stop(); }
					if(mon.isMon_down_hit) { stop(); }} }
		}
		
		isAttackCancel = false;
	}
	
	/// <summary>
	/// Walks to an operable object and charges it. It refuses while another operation runs, while
	/// not idle, or when the object is finished. If the move target changes before the player is
	/// within 1 unit, it quits and clears its flags. Progress then grows by deltaTime × chargeSpeed
	/// until the object finishes or the operation is cancelled.
	/// </summary>
	IEnumerator DoOperateObj(GameObject OperateObj){
		if(isOperatingObj) { yield break; }
		if(!isIdle()) { yield break; }
		OperateingObj = OperateObj;
		cOperateObj OperateingComp = OperateObj.GetComponent<cOperateObj>();
		if(OperateingComp.isFinished) { yield break; }
		isOperatingObj = true;
		
		Vector3 operpos = OperateObj.transform.position;
		SetMoveTarget(operpos);
		
		float dis = int.MaxValue;
		while(dis > 1.0f)
		{
			dis = Vector3.Distance(transform.position, operpos);
			if(dis > 1.0f && (!m_isMoveTarget || m_target_pos != operpos)) {
				OperateingObj = null; isOperatingObj = false; CancelOperateObj = false; yield break; }
			yield return null;
		}
		
		CancelOperateObj = false;
		
		m_Animator.SetInteger("Operating", 1);
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("조작을 시작하였습니다"), Color.green);
		float dt = 0;
		while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Operate")) {
			if(dt > 2) { break; }
			dt += Time.deltaTime;
			yield return null; }
		
		m_Animator.SetInteger("Operating", 2);
		dt = 0;
		while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			if(CancelOperateObj) { break; }
			if(dt > 2) { break; }
			dt += Time.deltaTime;
		}
		
		while(!OperateingComp.isFinished)
		{
			if(CancelOperateObj) { break; }
			OperateingComp.AddProgress(Time.deltaTime * OperateingComp.chargeSpeed);
			yield return null;
		}
		
		// A cancelled operation wipes the object's progress only if the object asks for it through
		// ResetCharging.
		if(CancelOperateObj && OperateingComp.ResetCharging) {
			OperateingComp.ResetProgress(); }
		
		m_Animator.SetInteger("Operating", 0);
		OperateingObj = null;
		isOperatingObj = false;
		CancelOperateObj = false;
	}
	
	/// <summary>
	/// Requests a cancel of the current operation. The request is ignored while the object's
	/// progress is still below 5. For example, at m_prog 3 the charge continues.
	/// </summary>
	public void DoCancelOperate()
	{
		if(OperateingObj == null) { return; }
		if(!isOperatingObj) { return; }
		
		cOperateObj operatingComp = OperateingObj.GetComponent<cOperateObj>();
		if(operatingComp && operatingComp.m_prog < 5) { return; }
		
		CancelOperateObj = true;
		if(operatingComp) { cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("조작 취소"), Color.red); }
	}
	
	/// <summary>
	/// Walks to within 1.3 units of a treasure box, then asks it for a key. If FindKey returns 0, a
	/// message is shown and the state is reset. Otherwise a use-item request goes to the server,
	/// and the operation flags stay set until RecvUseItem_DoTreasureObj arrives.
	/// </summary>
	IEnumerator DoTreasureObj(GameObject Treasure){
		if(isOperatingObj) { yield break; }
		if(!isIdle()) { yield break; }
		
		OperateingObj = Treasure;
		cTreasureBox TreasureComp = Treasure.GetComponent<cTreasureBox>();
		isOperatingObj = true;
		
		Vector3 operpos = Treasure.transform.position;
		SetMoveTarget(operpos);
		
		float dis = int.MaxValue;
		while(dis > 1.3f)
		{
			dis = Vector3.Distance(transform.position, operpos);
			if(dis > 1.3f && (!m_isMoveTarget || m_target_pos != operpos)) {
				OperateingObj = null; isOperatingObj = false; CancelOperateObj = false; yield break; }
			yield return null;
		}
		
		ulong itemcode = TreasureComp.FindKey();
		if(itemcode == 0) {
			cGUI.sThis.m_SystemMessage.AddMessage(TreasureComp.GetKeyStr(), Color.red);
			CancelOperateObj = false;
			OperateingObj = null;
			isOperatingObj = false;
			CancelOperateObj = false;
			
			yield break;
		}
		
		cGUI.sThis.m_SystemMessage.AddMessage(TreasureComp.GetKeyStr2(), Color.green);
		
		NetworkConnector.SendUseItem(itemcode, 1, "DoTreasureObj");
	}
	
	/// <summary>
	/// The server's reply to the treasure key use. It marks the spawned box as touched and releases
	/// the operation flags.
	/// </summary>
	public void RecvUseItem_DoTreasureObj()
	{
		if(Spawner.m_treasureBox) {
			Spawner.m_treasureBox.GetComponent<cTreasureBox>().SetTouch(); }
		
		CancelOperateObj = false;
		OperateingObj = null;
		isOperatingObj = false;
		CancelOperateObj = false;
	}
	
	/// <summary>
	/// Marks a newly cleared story stage for its effect. Infinity and PVP are skipped. Only when
	/// the stage count equals the current map id is clearStage_story_eff_level set to the next id,
	/// so a count of 5 on map 5 gives 6. Replays, where the count is larger, do nothing.
	/// </summary>
	void ClearNextStory(){
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY) { return; }
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) { return; }
		if(NetworkConnector.stageInfo.Count > DarkLord.sThis.m_mapid) { return; }
		
		if(NetworkConnector.stageInfo.Count == DarkLord.sThis.m_mapid)
		{
			cPlayerBox.sThis.clearStage_story_eff_level = DarkLord.sThis.m_mapid+1;
		}
	}
	
	/// <summary>
	/// Marks success, locks movement, waits delay seconds, sheathes the weapon and shows the result
	/// screen. The overload below is the same with a fixed 1 second wait.
	/// </summary>
	public IEnumerator Stage_Clear(float delay){
		
		cStageWave.sThis.isStageClearResult = true;
	
		nui_dice.MissionResult = cStageWave.sThis.MissionResult = 1;
		
		Immovable(true);
		ClearNextStory();
		
		yield return new WaitForSeconds(delay);
		
		StartCoroutine(tieWeap());
		
		cStageClear.exe_draw();
	}
	
	public IEnumerator Stage_Clear(){
		cStageWave.sThis.isStageClearResult = true;
		
		nui_dice.MissionResult = cStageWave.sThis.MissionResult = 1;
		
		Immovable(true);
		ClearNextStory();
		
		yield return new WaitForSeconds(1);
		
		StartCoroutine(tieWeap());
		
		cStageClear.exe_draw();
	}
	
	/// <summary>
	/// Clears a mission stage with a cut-scene that depends on event_clear_type. Type 1 shows a
	/// seal passage opening, type 2 plays the boss death, and any other value simply kills the
	/// monsters. Spawning stops first, and every path ends in stage_clear, the weapon being
	/// sheathed and the result screen.
	/// </summary>
	IEnumerator StageClear_Defence()
	{
		Telrolin.LOOG("미션성공 StageClear_Defence");
		
		cStageWave.sThis.isStageClearResult = true;
		
		nui_dice.MissionResult = cStageWave.sThis.MissionResult = 1;
		
		Immovable(true);
		Spawner.isSpawingbreak = true;
		ClearNextStory();
		
		List<cActor> mons = Telrolin.GetMonstersCreatureUndead();
		
		// 봉인
		if(cStageWave.sThis.event_clear_type == 1)
		{
			// Monsters are frozen and any running skill is allowed to finish before the camera
			// leaves the player.
			foreach(cActor m in mons) { m.Freeze(true); }
			while(isSkill) { yield return null; }
			
			GameObject seal = GameObject.FindGameObjectWithTag("Seal_passage");
			if(seal == null)
			{ Telrolin.LOOG("Error!!   Seal_passage 없음"); }
			
			isCamera_event_A_finish = false;
			ThirdPersonCamera.sThis.to_pos(sThis, seal.transform.position, ThirdPersonCamera.sThis.m_curves[3], camera_event_A_finish);
			sThis.Freeze(true);
			cGUI.sThis.m_Occlude.Open();
			// Each camera move reports completion through camera_event_A_finish. The flag is
			// cleared before the move, so this loop waits for that move alone.
			while(!isCamera_event_A_finish) { yield return null; }
			
			cSeal_passage passage = seal.GetComponent<cSeal_passage>();
			passage.SetOpenPassage();
			
			while(!passage.isOpenPassage()) { yield return null; }
			
			isCamera_event_A_finish = false;
			ThirdPersonCamera.sThis.to_actor(seal.transform.position, sThis, ThirdPersonCamera.sThis.m_curves[3], camera_event_A_finish);
			while(!isCamera_event_A_finish) { yield return null; }
			
			cGUI.sThis.m_Occlude.Close();
			
			sThis.Freeze(false);
			foreach(cActor m in mons) { m.Freeze(false); }
			
			cMonsterBox.sThis.KillMonsters();
			cStageWave.sThis.stage_clear();
		}
		// 보스사망
		else if(cStageWave.sThis.event_clear_type == 2)
		{
			foreach(cActor m in mons) { m.Freeze(true); }
			while(isSkill) { yield return null; }
			
			isCamera_event_A_finish = false;
			
			cActor boss = Telrolin.FindBoss();
			Vector3 bosspos = boss.transform.position;
			
			ThirdPersonCamera.sThis.to_pos(sThis, boss.transform.position, ThirdPersonCamera.sThis.m_curves[3], camera_event_A_finish);
			sThis.Freeze(true);
			cGUI.sThis.m_Occlude.Open();
			while(!isCamera_event_A_finish) { yield return null; }
			
			boss.Freeze(false);
			// The boss is unfrozen so it can play its death, and the cast assumes it is a
			// cBoss_skeleton.
			StartCoroutine((boss as cBoss_skeleton).DoDeath_Skel());
			
			while(!boss.isDeath()) { yield return null; }
			
			yield return new WaitForSeconds(3);
			
			isCamera_event_A_finish = false;
			ThirdPersonCamera.sThis.to_actor(bosspos, sThis, ThirdPersonCamera.sThis.m_curves[3], camera_event_A_finish);
			while(!isCamera_event_A_finish) { yield return null; }
			cGUI.sThis.m_Occlude.Close();
			
			sThis.Freeze(false);
			foreach(cActor m in mons) { m.Freeze(false); }
			
			cMonsterBox.sThis.KillMonsters();
			
			yield return new WaitForSeconds(5);
			cStageWave.sThis.stage_clear();
		}
		// 전부제거
		else
		{
			cMonsterBox.sThis.KillMonsters();
			cStageWave.sThis.stage_clear();
		}
		
		yield return new WaitForSeconds(1);
		StartCoroutine(tieWeap());
		
		cStageClear.exe_draw();
	}
	
	void camera_event_A_finish()
	{
		isCamera_event_A_finish = true;
	}
	
	/// <summary>
	/// The per-frame driver. m_stateInfo is cached first, because isIdle, isRun and the isAttack
	/// helpers all read it. Then come input, arrival at the move target, stick or click control,
	/// auto-attack, movement and the mode checks.
	/// </summary>
	void Update(){
		
		if(cGUIMain.sThis == null) { return; }
		if(m_Animator == null) { return; }
		
		m_stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
		
		UpdateAction();
		
		Update_Input();
		
		UpdateMoveTarget();
		
		if(nui_setting.isDpad)
		{ UpdateDpad(); }
		else
		{ UpdatePickGround(); }
		
		UpdateTargetAttack_Auto();
		
		UpdateMove();
		
		Update_WalkSpeed();
		
		if(debug_obj) {
			if(m_targetActor) {
				debug2_obj.renderer.enabled = true;
				Telrolin.CubeLine_mod(debug2_obj, 
				                 transform.position, 
				                 m_targetActor.transform.position + new Vector3(0, 0.1f, 0)); }
			else {
				debug2_obj.renderer.enabled = false; }
			
			if(m_isMoveTarget) {
				debug_obj.renderer.enabled = true;
					Telrolin.CubeLine_mod(debug_obj, 
					                 transform.position, 
					                 m_target_pos + new Vector3(0, 0.1f, 0)); }
			else {
				debug_obj.renderer.enabled = false; }
		}
		
		Update_GameMode();
		
		// While the button is up, the grab direction indicator is parked at y = 100, which is also
		// the height isShowCatchDirection looks for.
		if(CatchDirection && !Telrolin.GetMouseBtn()) { CatchDirection.transform.position = Vector3.up*100; }
	}
	
	/// <summary>
	/// Runs at most once a second, for the local player only. It decides the win or loss rules of
	/// the current game mode.
	/// </summary>
	void Update_GameMode()
	{
		if(Telrolin.delay2(ref delay2, 1.0f))
		{
			if(isPlayer())
			{
				if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.NORMAL) {
					if(cStageWave.sThis.isStageClear() && 
					   !cGUIStoryResult.isVisible() && 
					   cStageWave.sThis.isStageClearResult == false)
					{ StartCoroutine(Stage_Clear()); }
				}
				else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.DEFENCE) {
					// Defence mode: the timer running out clears the stage, and the surviving
					// share of defended objects is checked against defence_condition. For example,
					// 3 of 5 gives 60, which fails a condition of 70. Both checks can fire on the
					// same tick.
					if(cStageWave.sThis.isStageClearResult == false && cStageWave.sThis.MissionResult == -1)
					{
						if(cGUITimer.sThis.isTimerZero()) {
							StartCoroutine(StageClear_Defence()); }
						
						int obj_count = Telrolin.GetDefenceObjCount();
						float obj_rate = (float)obj_count / (float)cStageWave.sThis.defence_max_count * 100;
						
						if(obj_rate < cStageWave.sThis.defence_condition) { 
							Telrolin.LOOG("미션실패");
							mission_fail(); }
					}
				}
				else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.OFFENCE)
				{
					// Offence mode: the timer running out fails, and clearing every offence object
					// wins.
					if(cStageWave.sThis.isStageClearResult == false && cStageWave.sThis.MissionResult == -1)
					{
						if(cGUITimer.sThis.isTimerZero()) { 
							Telrolin.LOOG("미션실패");
							mission_fail(); }
						
						int obj_count = Telrolin.OffenceObj_Count();
						if(obj_count == 0) {
							StartCoroutine(StageClear_Defence()); }
					}
				}
				else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.OPERATE)
				{
					// Operate mode: the timer running out fails, and finishing operate_max_count
					// objects wins.
					if(cStageWave.sThis.isStageClearResult == false && cStageWave.sThis.MissionResult == -1)
					{
						if(cGUITimer.sThis.isTimerZero()) { 
							Telrolin.LOOG("미션실패");
							mission_fail(); }
						
						int obj_count = Telrolin.OperateObjFinish_Count();
						if(obj_count == cStageWave.sThis.operate_max_count) {
							StartCoroutine(StageClear_Defence()); }
					}
				}
				else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
				{
					// PVP: DoDeath sets MissionResult to 1 when the opponent dies. At time-out the
					// player wins only with strictly more health than the opponent, so a tie
					// counts as a loss.
					if(cStageWave.sThis.MissionResult == 1 && cStageWave.sThis.isStageClearResult == false)
					{ StartCoroutine(Stage_Clear()); }
					
					if(cStageWave.sThis.MissionResult == -1 && cGUIMain.sThis.isTimerZero())
					{
						if(sThis.m_health > sNpcPlayer.m_health)
						{ StartCoroutine(Stage_Clear()); }
						else
						{ mission_fail(); }
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// DoMoveTarget raises SetRun when a move arrives mid-attack. Once the first attack state has
	/// ended, this clears SetRun, Attack and reAttack, so the queued run can take over.
	/// </summary>
	void UpdateAction()
	{
		if(m_Animator.GetBool(cMonsterBox.s_SetRun_Hash))
		{
			if(!isAttack1()) {
				m_Animator.SetBool(cMonsterBox.s_SetRun_Hash, false);
				m_Animator.SetBool(cMonsterBox.s_Attack_Hash, false);
				m_Animator.SetBool(cMonsterBox.s_reAttack_Hash, false);
			}
		}
	}
	
	/// <summary>
	/// Feeds the move speed to the animator when there is no target actor. With a target,
	/// UpdateTargetAttack_Auto drives the speed instead. It also kills the player after a fall
	/// below the death zone.
	/// </summary>
	void UpdateMove()
	{
		if(isRoll) { return; }
		if(isHang) { return; }
		if(isCatch) { return; }
		if(isSkill) { return; }
		
		if(m_targetActor == null)
		{
			m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, m_Speed*6, 0.02f, Time.deltaTime);
		}
		
		// Setting drag to float.MaxValue pins the body in place. Other methods read drag ≥
		// MaxValue as "fallen" and ignore input. The isDeath check makes the lethal damage run
		// only once.
		if(transform.position.y < DarkLord.deathzone)
		{
			if(m_rbody.drag < float.MaxValue)
			{ m_rbody.drag = float.MaxValue;}
			
			if(isDeath() == false)
			{
				DoDamage(this, m_health_max, false, DamEffType.NORMAL);
				DoDeath(0);
			}
		}
	}
	
	void Update_Input()
	{
		if(cStageWave.sThis == null) { return; }
		
		if(isNpcPlayer()) { return; }
		
		if(m_PlayerAi)
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY)
		if(!m_PlayerAi.infinity_battle_ready) { return; }
		
		if(m_PlayerAi)
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) { return; }
		
		
		if(nui_tutorial.isDoingTutorial()) { return; }
		if(Time.time - Press_Atkbtn_time < 1) { return; }
		if(isFreeze) { return; }
		if(isState_stun) { return; }
		
		if(m_rbody.drag >= float.MaxValue) { return; }
	}
	
	/// <summary>
	/// Reads the on-screen stick from the mouse in the editor and from touches on a device. While
	/// the stick is held, it moves the knob and sets a move target about 1.2 units away in the
	/// stick's direction, rotated to match the camera. isControllable blocks only the move target,
	/// not the knob.
	/// </summary>
	void UpdateDpad()
	{
		bool isControllable = true;
		
		if(cStageWave.sThis == null) { isControllable = false; }
		if(isNpcPlayer()) { isControllable = false; }
		if(m_PlayerAi)
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY)
		if(!m_PlayerAi.infinity_battle_ready) { isControllable = false; }
		
		if(Time.time - Press_Atkbtn_time < 1) { isControllable = false; }
		if(isFreeze) { isControllable = false; }
		if(isState_stun) { isControllable = false; }
		if(m_rbody.drag >= float.MaxValue) { isControllable = false; }
		
		
		Vector3 posStick = cGUIMain.sThis.dpad_stick.transform.parent.position;
		
		if(Application.isEditor)
		{
			if(Input.GetMouseButtonUp(0))
			{
				press_dpad = false;
			}
			else if(Input.GetMouseButton(0))
			{
				if(cGUIMain.s_UICamera) {
					ray_ui = cGUIMain.s_UICamera.ScreenPointToRay(Input.mousePosition);
				}
				
				if(cGUIMain.s_UICamera)
				if(Physics.Raycast(ray_ui, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")))
				{
					float dis = Vector3.Distance(posStick, m_hit_info.point);
					if(!press_dpad)
					if(m_hit_info.collider.name == "input_area")
					if(dis < dpad_start_len)
					{
						press_dpad = true;
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < Input.touches.Length; i ++ )
			{
				// Only the finger that grabbed the stick can release it. The first Began touch on
				// input_area close enough to the base claims it.
				if(Input.touches[i].phase == TouchPhase.Ended && dpad_id == Input.touches[i].fingerId)
				{
					press_dpad = false;
				}
				else if(Input.touches[i].phase == TouchPhase.Began && !press_dpad)
				{
					if(cGUIMain.s_UICamera) {
						ray_ui = cGUIMain.s_UICamera.ScreenPointToRay(Input.touches[i].position);
					}
					
					if(cGUIMain.s_UICamera)
					if(Physics.Raycast(ray_ui, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")))
					{
						float dis = Vector3.Distance(posStick, m_hit_info.point);
						if(!press_dpad)
						if(m_hit_info.collider.name == "input_area")
						if(dis < dpad_start_len)
						{
							press_dpad = true;
							dpad_id = Input.touches[i].fingerId;
						}
					}
				}
				else if(Input.touches[i].phase == TouchPhase.Moved && press_dpad && dpad_id == Input.touches[i].fingerId)
				{
					if(cGUIMain.s_UICamera) {
						ray_ui = cGUIMain.s_UICamera.ScreenPointToRay(Input.touches[i].position);
					}
					
					if(cGUIMain.s_UICamera)
					if(Physics.Raycast(ray_ui, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")))
					{
					}
				}
			}
		}
		
		
		if(press_dpad)
		{
			// The offset is clamped to 0.2 and its x and y become the ground x and z. The move
			// point is the negated direction × 1.2, turned by CameraRotate − 45.
			Vector3 v = m_hit_info.point - posStick;
			v = Vector3.ClampMagnitude(v, dpad_stick_len);
			
			cGUIMain.sThis.dpad_stick.transform.position = posStick + v;
			
			Vector3 dir = new Vector3(v.x, 0, v.y).normalized;
			Vector3 pos = transform.position + cMath.Rotate3(-dir*1.2f, cStageWave.sThis.CameraRotate-45);
			
			// 노멀, 카오스 모드 공용
			if(isControllable) {
				SetMoveTarget(pos); }
		}
		else
		{
			cGUIMain.sThis.dpad_stick.transform.localPosition = Vector3.zero;
			
			// With the stick released, swipes are still read for back-dash rolls.
			MouseDrag();
		}
	}
	
	/// <summary>
	/// The d-pad attack button. It targets the nearest monster that is not ground-out and stamps
	/// Press_Atkbtn_time, which blocks stick movement and repeated presses for one second.
	/// </summary>
	public void Dpad_Atk_btn()
	{
		if(cStageWave.sThis == null) { return; }
		if(isNpcPlayer()) { return; }
		if(m_PlayerAi)
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY)
		if(!m_PlayerAi.infinity_battle_ready) { return; }
		
		if(Time.time - Press_Atkbtn_time < 1) { return; }
		if(isFreeze) { return; }
		if(isState_stun) { return; }
		if(m_rbody.drag >= float.MaxValue) { return; }
		
		cActor mon = Telrolin.FindNearMonster_GroundOut(this, transform.position);
		if(mon) {
			Press_Atkbtn_time = Time.time;
			SetTargetActor(mon);
		}
	}
	
	/// <summary>
	/// Click and tap control when the d-pad is off. A hit on the UI is swallowed. During the early
	/// tutorial only PickObj is hit. PickObj starts an operation or opens a treasure. PickGround
	/// either picks a target actor near the click or sets a move point.
	/// </summary>
	void UpdatePickGround()
	{
		if(isDeath()) { return; }
		
		// 공중
		if(isRoll) { return; }
		if(isHang) { return; }
		
		// 잡기
		if(isCatch) { return; }
		if(isSkill) { return; }
		if(m_Animator.GetInteger(cMonsterBox.s_holdWeap_Hash) > 0) { return; }
		if(m_Animator.GetInteger(cMonsterBox.s_UpAtk_Hash) > 0) { return; }
		if(isNpcPlayer()) { return; }
		
		if(isFreeze) { return; }
		
		if(m_rbody.drag >= float.MaxValue) { return; }
		
		if(isState_stun) { return; }
		
		if(is_Defence()) { return; }		
		
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) { return; }
		
		if(isSprint) { return; }
		
			
		if(m_PlayerAi)
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY)
		if(!m_PlayerAi.infinity_battle_ready) { return; }
		
		// MouseDrag runs before the click handling so a swipe is tracked even when the press lands
		// on UI.
		MouseDrag();
		
		if(Telrolin.MouseBtnDown())
		{
			if(GuiControl.isPopup) { return; }
			if(Messagebox.isMessagebox) { return; }
			if(Time.timeScale == 0) { return; }
			if(cGUIStoryResult.isVisible()) { return; }
			
			Vector3 pos = transform.position;
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			bool isDoubleClick = this.isDoubleClick();
			if(!Tumble_skill) { isDoubleClick = false; }
			
			bool isPickObj = false;
			
			if(cGUIMain.s_UICamera) {
				ray_ui = cGUIMain.s_UICamera.ScreenPointToRay(Input.mousePosition);
			}
			if(cGUIMain.s_UICamera && Physics.Raycast(ray_ui, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI"))) {}
			else if(NetworkConnector.characterInfo.TutorialStep == 1 && nui_tutorial.tut_index < 22)
			{
				if(Physics.Raycast(ray, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickObj")))
				{
					Telrolin.LOOG("pick tut", m_hit_info.transform.name);
					
					pos = m_hit_info.point;
					pos.y = transform.position.y;
					
					if(nui_tutorial.tut_index == 21) {
						cActor myg = Telrolin.FindNearMonster(sThis, sThis.transform.position, true);
						SetTargetActor(myg);
					} else {
						SetMoveTarget(pos);
					}
					
					Telrolin.Find<Animator>(m_hit_info.transform.parent).SetInteger("Ready", 2);
				}
			}
			else if (Physics.Raycast(ray, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickObj")))
			{
				isPickObj = true;
				
				if(m_hit_info.collider.GetComponent<cOperateObj>()) {
					Telrolin.LOOG("PickObj-cOperateObj");
					LookAt(m_hit_info.collider.transform.position);
					StartCoroutine(DoOperateObj(m_hit_info.collider.gameObject));}
				if(m_hit_info.collider.GetComponent<cTreasureBox>()) {
					Telrolin.LOOG("PickObj-cTreasureBox");
					LookAt(m_hit_info.collider.transform.position);
					StartCoroutine(DoTreasureObj(m_hit_info.collider.gameObject));}
			}
			else if(Physics.Raycast(ray, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround")))
			{
				pos = m_hit_info.point;
				pos.y = transform.position.y;
				
				// 타겟 액터 찾기
				if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) {
					cActor other = Telrolin.FindNearPlayerOnly(this, transform.position);
					float disCheck = float.MaxValue;
					if(other != null) { 
						disCheck = Vector3.Distance(pos, other.project_pos());
					}
					
					if(disCheck < 1.5f) {
						SetTargetActor(other);
					}else{
						m_targetActor = null;
					}
				}
				else {
					// dis is the distance from the click to the monster, and dis2 is its angle off
					// the path from the player to the click. A click within 1.5 targets it, or a
					// different monster lying straight along the path within width 1. A click
					// farther than 1 but within 15 degrees of the path uses width 0.8 instead. Any
					// target more than 4 from the click is then dropped.
					cActor mon = Telrolin.FindNearMonster(this, pos, false);
					if(mon != null)
					{
						float dis = Vector3.Distance(pos, mon.project_pos());
						float dis2 = cMath.Angle(transform.position, pos-transform.position, mon.transform.position);
						
						if(dis < 1.5f) {
							cActor mon2 = Telrolin.FindNearMonsterStraight(this, transform.position, pos, 1);
							if(mon2 != null && mon != mon2) {
								SetTargetActor(mon2);
								Telrolin.LOOG("Straight A");
							} else { SetTargetActor(mon); } }
						else if(dis > 1 && dis2 < 15) {
							cActor mon2 = Telrolin.FindNearMonsterStraight(this, transform.position, pos, 0.8f);
							if(mon2 != null && mon != mon2) {
								SetTargetActor(mon2);
								Telrolin.LOOG("Straight B");
							} else { SetTargetActor(mon); } }
						else {
							m_targetActor = null; }
						
						if(m_targetActor)
						if(dis > 4) { m_targetActor = null; }
					}
					else {
						m_targetActor = null;
					}
				}
				
				if(m_targetActor != null)
				if(m_targetActor.isDeath()) { m_targetActor = null; }
				
				// Without a target, the move point is pushed past the click by half the click
				// distance. For example, a click 3 units away moves the point 1.5 units farther
				// along the same direction.
				float stepDis = Vector3.Distance(transform.position, m_hit_info.point)*0.5f;
				if(m_targetActor == null) { if(stepDis > 0.5f) { pos += (Vector3.Normalize(pos - new Vector3(transform.position.x, 0, transform.position.z))*stepDis); } }
				
				if(m_targetActor != null) {
					m_isMoveTarget = false; }
				
				// 이동 명령만 저장
				if(m_targetActor == null)
				if(!isPickObj)
				{ SetMoveTarget(pos); }
			}
		}
		
		if(Application.isEditor)
		if(cGUIMain.sThis)
		if(Input.GetMouseButtonUp(1))
		{
			// Editor-only right-click: sends the nearest archer monster's AI to the clicked ground
			// point.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out m_hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround")))
			{
				Telrolin.LOOG("right-click");
				cActor mon = Telrolin.FindNearMonsterArcher(this, transform.position);
				if(mon){
					mon.AI_GotoActor(m_hit_info.point);
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps m_Speed at 1 while farther than 0.9 from the move target, and on arrival clears the
	/// target and sets the speed to 0. A push or a roll, hang or grab pauses the check.
	/// </summary>
	void UpdateMoveTarget()
	{
		if(!m_isMoveTarget) { return; }
		if(m_mover.m_isPush) { return; }
		
		if(isRoll) { return; }
		if(isHang) { return; }
		if(isCatch) { return; }
		
		float dis = Vector3.Distance(transform.position, m_target_pos);
		
		if(dis > 0.9f) {
			m_Speed = 1;
		} else {
			m_Speed = 0;
			m_isMoveTarget = false;
		}
	}
	
	/// <summary>
	/// Physics-step work: rotation, the ground-out check, stuck detection while running, a clamp
	/// that stops the body rising above y = 2, and hiding trails once an attack is left.
	/// </summary>
	void FixedUpdate()
	{
		if(cGUIMain.sThis == null) { return; }
		
		FixedUpdateRotate();
		
		UpdateGroundOut();
		
		if(isRun())
		{
			if(Vector3.Distance(transform.position, stop_pos) < 0.001f)
			{
				stop_count ++;
				if(stop_count > 10)
				{
					stop_count = 0;
					stop();
				}
			}
			else
			{
				stop_count = 0;
			}
			
			stop_pos = transform.position;
		}
		
		// 대충 예외처리
		if(transform.position.y > 2.0f)
		{
			transform.position = new Vector3(transform.position.x, 2.0f, transform.position.z);
			m_rbody.velocity = new Vector3(m_rbody.velocity.x, 0, m_rbody.velocity.z);
			Telrolin.LOOG("high-jump~~~~~~~~~~~~");
		}
		
		if(isCheck_Eff_offAll_trail())
		{ eff_offAll_trail(); }
	}
	
	/// <summary>
	/// Turns toward the target actor if it is alive and not ground-out, otherwise toward the move
	/// target. Many action states leave the rotation to their own code.
	/// </summary>
	void FixedUpdateRotate(){
		if(m_mover.m_isPush) { return; }
		if(isRoll) { return; }
		if(isHang) { return; }
		if(isDeath()) { return; }
		if(isSkill) { return; }
		if(isCatch) { return; }
		if(m_Animator.GetInteger(cMonsterBox.s_holdWeap_Hash) > 0) { return; }
		if(m_Animator.GetInteger(cMonsterBox.s_UpAtk_Hash) > 0) { return; }
		if(isAttack4()){ return; }
		if(isState_ice) { return; }
		if(isState_stun) { return; }
		if(isLongAtk()) { return; }
		if(isSprint) { return; }
		
		if(m_targetActor != null){
			if(!m_targetActor.isDeath())
			if(!m_targetActor.m_isGroundOut)
			{
				LookAtSmooth(m_targetActor.transform.position, 2000); }
		}
		else if(m_isMoveTarget){
			Vector3 v = m_Animator.rootRotation * Vector3.forward;
			Vector3 dd = (m_target_pos - m_Animator.rootPosition).normalized;
			
			float dis = Vector3.Distance(transform.position, m_target_pos);
			
			if(dis > 1)
			{
				// The cross product's y is the sine of the turn angle with a sign. When the target
				// is behind, or more than 0.3 to the side, the body turns by 30 × that value each
				// step, otherwise by 10 ×. For example, a target 90 degrees to the side turns the
				// body 30 degrees per step.
				m_Direction = Vector3.Cross(v, dd).y;
				
				bool isMF = cMath.isForward(transform.position, transform.forward, m_target_pos);
				
				if(!isMF || Mathf.Abs(Vector3.Cross(v, dd).y) > 0.3f)
				{
					transform.Rotate(0f, Vector3.Cross(v, dd).y * 30, 0f);
				}
				else 
				{
					transform.Rotate(0f, Vector3.Cross(v, dd).y * 10, 0f);
				}
			}
		}
	}
	
	/// <summary>
	/// Every 0.5 seconds, while idle or running with no target, it picks a nearby foe. Once there
	/// is a target, it attacks when close and roughly in front, or otherwise runs toward it.
	/// </summary>
	void UpdateTargetAttack_Auto()
	{
		if(isRoll) { return; }
		if(isHang) { return; }
		if(isCatch) { return; }
		if(NoAttack) { return; }
		if(is_Defence()) { return; }
		if(isSkill) { return; }
		if(isDeath()) { return; }
		if(isLongAtk()) { return; }
		if(isSprint) { return; }
		
		if(Telrolin.delay2(ref delay0, 0.5f) && m_targetActor == null)
		{
			if(!isAtk())
			if(isIdle() || isRun())
			{
				// In PVP only players count. Elsewhere dead monsters and pots are skipped. Either
				// way the foe must be within 2 units.
				if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) 
				{
					cActor mon = Telrolin.FindNearPlayerOnly(this, transform, 20, 0.5f);
					if(mon)
					{
						float dis = Vector3.Distance(mon.transform.position, transform.position);
						if(dis < 2) { SetTargetActor(mon); }
					}
				}
				else
				{
					cActor mon = Telrolin.FindNearMonster(this, transform, 20, 0.5f);
					if(mon && !is_Defence())
					{
						if(mon.isDeath()) { return; }
						if(mon.charType == CharType.POT) { return; }
						
						float dis = Vector3.Distance(mon.transform.position, transform.position);
						if(dis < 2) { SetTargetActor(mon); return; }
					}
				}
				
				// Idle fallback: tutorial players and d-pad players need a monster within 0.5,
				// while others accept one within 2.
				if(m_targetActor == null)
				if(!isAtk())
				if(isIdle())
				{
					cActor mon = Telrolin.FindNearMonster(this, transform.position, true);
					if(mon) {
						float dis = Vector3.Distance(transform.position, mon.transform.position);
						if(NetworkConnector.characterInfo.TutorialStep < 2) {
							if(dis < 0.5f) {
								SetTargetActor(mon);
							}
						}
						else if(nui_setting.isDpad) {
							if(dis < 0.5f) {
								SetTargetActor(mon);
							}
						}
						else {
							if(dis < 2) {
								SetTargetActor(mon);
							}
						}
					}
				}
			}
		}
		
		if(m_targetActor == null) { return; }
		
		if(m_targetActor.isDeath()) { return; }
		
		float dist = Vector3.Distance(m_targetActor.transform.position, transform.position);
		// Attacks when dist < 1.5 with Angle_back's result under 200, or when dist < 2.5 with it
		// under 90. Otherwise the run speed of 6 is set so the player closes in.
		float angle_diff = cMath.Angle_back(transform.position, transform.forward, m_targetActor.transform.position, dpad_stick_len);
		
		if(dist < 1.5f && angle_diff < 200) { 
			if(!m_Animator.GetBool(cMonsterBox.s_Attack_Hash)) { 
				DoAttack();
			} }
		
		else if(dist < 2.5f && angle_diff < 90) {
			if(!m_Animator.GetBool(cMonsterBox.s_Attack_Hash)) {
				DoAttack();
			} }
		
		else if(m_targetActor){
			m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 6, 0.02f, Time.deltaTime);
		}
		
	}
	
	/// <summary>
	/// Starts a dash toward pos unless an action state blocks it, a pyWall lies within 1 unit ahead
	/// of the middle spine, an attack is playing, or pos is 1 unit or less away.
	/// </summary>
	public void Sprint(Vector3 pos)
	{
		if(isCatch) { return; }
		if(isSkill) { return; }
		if(isRoll) { return; }
		if(isHang) { return; }
		if(isDeath()) { return; }
		if(isState_ice) { return; }
		if(isState_stun) { return; }
		if(is_Defence()) { return; }
		
		Vector3 v = Vector3.Normalize(pos - transform.position);
		
		Ray ray = new Ray(m_bone_MiddleSpine.position, v);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1.0f, 1 << LayerMask.NameToLayer("pyWall")))
		{ 
			return;
		}
		
		if(isAtk()) { return; }
		
		float dis = Vector3.Distance(transform.position, pos);
		if(dis > 1)
		{
			StartCoroutine(Sprint(v, 3000, -0.3f));
		}
	}
	
	/// <summary>
	/// The dash animation itself. It faces far along dir, waits up to 3 seconds for the Dash state,
	/// keeps facing dir until half the clip has played, then stops.
	/// </summary>
	public IEnumerator Sprint(Vector3 dir, float strength, float up)
	{
		if(isSprint) { yield break; }
		isSprint = true;
		LookAt(transform.position + dir * LongAtk_cooltime);
		m_Animator.SetInteger("Dash", 1);
		
		bool start = false;
		float dt = 0;
		while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Dash")) {
			dt += Time.deltaTime;
			if(dt > 3) { break; }
			yield return null;
		}
		
		while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f) {
			if(!start) {
				m_Animator.SetInteger("Dash", 2);
				start = true;
			}
			LookAt(transform.position + dir * LongAtk_cooltime);
			yield return null;
		}
		
		m_Animator.SetInteger("Dash", 0);
		stop();
		isSprint = false;
	}
	
	/// <summary>
	/// The move is deferred through a coroutine, so a command given during the first attack or
	/// damage01 takes effect only after that state ends. Several pending calls each apply in turn.
	/// </summary>
	public void SetMoveTarget(Vector3 pos)
	{
		if(isDeath()) { return; }
		
		StartCoroutine(SetMoveTargetForAtk(pos));
	}
		
	IEnumerator SetMoveTargetForAtk(Vector3 pos)
	{
		while(m_stateInfo.nameHash == cMonsterBox.sThis.m_damage01) { yield return null; }
		while(isAttack1()) { yield return null; }
		
		DoMoveTarget(pos);
	}
	
	/// <summary>
	/// Applies a move. It cancels any operation, flags SetRun when an attack is playing so
	/// UpdateAction can end it, and drops the target actor.
	/// </summary>
	void DoMoveTarget(Vector3 pos)
	{
		if(isOperatingObj) { DoCancelOperate(); }
		
		if(isAtk())
		{ m_Animator.SetBool(cMonsterBox.s_SetRun_Hash, true); }
		
		m_Animator.SetBool(cMonsterBox.s_Attack_Hash, false);
		m_Animator.SetBool(cMonsterBox.s_reAttack_Hash, false);
		m_target_pos = pos;
		m_isMoveTarget = true;
		m_targetActor = null;
		MoveTarget_time = Time.time;
	}
	
	/// <summary>
	/// Ignored while dead or casting a skill. Choosing a target cancels any operation.
	/// </summary>
	public void SetTargetActor(cActor actor)
	{
		if(isDeath()) { return; }
		if(isSkill) { return; }
		if(isOperatingObj) { DoCancelOperate(); }
		
		m_targetActor = actor;
	}
	
	/// <summary>
	/// These state helpers compare the state cached at the start of Update, not the live animator
	/// state.
	/// </summary>
	public bool isIdle()
	{
		if(m_stateInfo.nameHash == cMonsterBox.sThis.m_Idle0) { return true; }
		return false;
	}
	
	public bool isRun()
	{
		if(m_stateInfo.nameHash == cMonsterBox.sThis.m_Run) { return true; }
		return false;
	}
	
	public bool isAttack1()
	{
		if(m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk01) { return true; }
		return false;
	}
	
	public bool isAttack2()
	{
		if(m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk02) { return true; }
		return false;
	}
	
	public bool isAttack3()
	{
		if(m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk03) { return true; }
		return false;
	}
	
	public bool isAttack4()
	{
		if(m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk04) { return true; }
		return false;
	}
	
	public bool isHitBack()
	{
		if(m_stateInfo.nameHash == cMonsterBox.sThis.m_hitBack) { return true; }
		return false;
	}
	
	/// <summary>
	/// Counts the hitback counterattack as an attack as well as the four combo states.
	/// </summary>
	public bool isAtk(){
		if(isAttack1()) { return true; }
		if(isAttack2()) { return true; }
		if(isAttack3()) { return true; }
		if(isAttack4()) { return true; }
		if(isHitBack()) { return true; }
		return false;
	}
	
	/// <summary>
	/// True for any player-type actor that is not the singleton, that is, the hired or PVP copy.
	/// </summary>
	public bool isNpcPlayer()
	{
		if(charType != CharType.PLAYER) { return false; }
		if(sThis == this) { return false; }
		return true;
	}
	
	Vector3 bak_mousePos;
	float bak_mousePressTime;
	
	/// <summary>
	/// Two presses count as a double click when they come less than 0.3 seconds apart and less than
	/// 0.05 apart in screen-ratio units. Each call overwrites the stored press, so it must run
	/// exactly once per press.
	/// </summary>
	bool isDoubleClick()
	{
		bool ret = false;
		
		float mouseDis = Vector3.Distance(Telrolin.mousePosRate(Input.mousePosition), Telrolin.mousePosRate(bak_mousePos));
		if(mouseDis < 0.05f && 
		   Time.time - bak_mousePressTime < 0.3f)
		{ ret = true; }
		
		bak_mousePos = Input.mousePosition;
		bak_mousePressTime = Time.time;
		
		return ret;
	}
	
	Vector3 bak_mousePos2;
	float bak_mousePressTime2;
	bool mousedown;
	float bak_CamRotate;
	
	/// <summary>
	/// A release more than 0.22 screen-ratio units from its press and within 0.3 seconds of it
	/// counts as a swipe and triggers BackDash.
	/// </summary>
	void MouseDrag(){
		
		if(Telrolin.MouseBtnDown()){
			
			bak_mousePos2 = Input.mousePosition;
			mousedown = true;
			bak_mousePressTime2 = Time.time;
		}
		
		if(Telrolin.MouseBtnUp()){
			if(mousedown){
				float mouseDis = Vector3.Distance(Telrolin.mousePosRate(Input.mousePosition), Telrolin.mousePosRate(bak_mousePos2));
				if(mouseDis > 0.22f &&
				   Time.time - bak_mousePressTime2 < 0.3f)
				{
					BackDash(bak_mousePos2, Input.mousePosition); } }
			mousedown = false;
		}
	}
	
	/// <summary>
	/// Rolls opposite to the swipe. The vector from release to press is flattened, normalized,
	/// turned by CameraRotate − 45 and laid onto the ground plane.
	/// </summary>
	void BackDash(Vector3 v0, Vector3 v1){
		
		Vector3 m_hitPos = v0-v1;
		m_hitPos.z = 0;
		m_hitPos.Normalize();
		
		Vector3 vPos = (Vector3)cMath.Rotate2(m_hitPos, cStageWave.sThis.CameraRotate - 45);
		
		Vector3 pos = new Vector3(vPos.x, 0, vPos.y) * 1.0f;
		
		StartCoroutine(Roll(pos));
	}
	
	/// <summary>
	/// The roll, which needs the tumble skill and enough energy. For 0.05 seconds it strips pushes,
	/// then faces dir on the PlayerGhost layer while Roll plays, until RollCuv reaches 0.9, the
	/// player is frozen, or 2 seconds pass. Energy is spent at the end.
	/// </summary>
	public IEnumerator Roll(Vector3 dir)
	{
		if(isDeath()) { yield break; }
		if(isCatch) { yield break; }
		if(isSkill) { yield break; }
		if(isRoll) { yield break; }
		if(!Tumble_skill) { yield break; }
		
		if(m_energy < Tumble_useEnergy)
		{
			if(isPlayer())
			{
				cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			}
			
			yield break;
		}
		
		isRoll = true;
		m_targetActor = null;
		
		if(isOperatingObj) { DoCancelOperate(); }
		if(isLongAtk()) { LongAttack_cancel(); }
		
		// A player above 0.5 is snapped to the ground before rolling.
		if(transform.position.y > 0.5f) { transform.position = new Vector3(transform.position.x,  0, transform.position.z); }
		
		// 구르는 도중에는 밀어내기가 먹히지 않게
		float time = 0;
		while(time < 0.05f) {
			time += Time.deltaTime;
			
			m_mover.Remove_Push();
			stop();
			yield return null;
		}
		
		gameObject.layer = LayerMask.NameToLayer("PlayerGhost");
		
		LookAt(transform.position + dir * LongAtk_cooltime);
		yield return null;
		
		m_Animator.SetBool("Roll", true);
		
		bool off = false;
		time = 0;
		while(m_Animator.GetFloat("RollCuv") < 0.9f)
		{
			m_mover.Remove_Push();
			
			if(isFreeze) { break; }
			
			if(!off)
			if(m_Animator.GetFloat("RollCuv") > dpad_stick_len) {
				off = true;
			}
			
			time += Time.deltaTime;
			if(time > 2) { break; }
			
			yield return null;
		}
		
		m_Animator.SetBool("Roll", false);
		stop();
		
		// Restoring the Player layer ends the roll's pass-through of other bodies.
		gameObject.layer = LayerMask.NameToLayer("Player");
		m_rbody.detectCollisions = true;
		
		AddEnergy(-Tumble_useEnergy);
		
		cStageWave.Add_special_KillMonAndEtcList(false, true, false);
		
		isRoll = false;
	}

	/// <summary>
	/// The launcher combo. It swings upward, then jumps only if a click came during the swing and a
	/// monster is within 3. After the jump, a click on an edge-inside ground point within 2 seconds
	/// performs a slam there, and otherwise a rolling drop plays.
	/// </summary>
	IEnumerator UpAttack(){
		if(m_Animator.GetInteger(cMonsterBox.s_UpAtk_Hash) > 0) { yield break; }
		
		m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 1);
		stop();
		
		cActor mon = Telrolin.FindNearMonster(this, transform.position, false);
		if(mon) { LookAt(mon.GetPos()); }
		
		bool isInput = false;
		
		float dt = 0;
		while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_LUpAtk") &&
		      !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_RUpAtk")) {
			if(dt > 2) { break; }
			dt += Time.deltaTime;
			yield return null; }
		
		while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			if(Input.GetMouseButtonDown(0))
			{ isInput = true; }
			
			yield return null;
		}

		dt = 0;
		while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_LUpAtk_wait") &&
		      !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_RUpAtk_wait")) {
			if(dt > 2) { break; }
			dt += Time.deltaTime;
			yield return null; }
		
		while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			if(Input.GetMouseButtonDown(0))
			{ isInput = true; yield return null; }
			
			yield return null;
		}
		
		cActor mn = Telrolin.FindNearMonster(this, transform, 110, 0.5f);
		// Without a monster within 3 horizontal units, the combo ends into a run.
		if(mn == null || (mn && Vector3.Distance(transform.position, new Vector3(mn.transform.position.x, 0, mn.transform.position.z)) > 3)) {
			m_Animator.SetBool("SetRun", true);
			stop();
			m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 0);
			yield break;
		}
		
		if(isInput) {
			m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 2);
		} else {
			m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 0);
			yield break;
		}

		dt = 0;
		while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_UpATk_Jump")) {
			if(dt > 3) { break; }
			dt += Time.deltaTime;
			yield return null; }
		
		while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) { yield return null; }
		
		m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 3);
		
		
		yield return new WaitForSeconds(0.1f);
		
		RaycastHit hit_info = new RaycastHit();
		
		dt = 0;
		GameObject eff = cEffectBox.sThis.DrawEffectIndex(124, m_bone_Chest.position, null, 3, true);
		eff.transform.rotation = transform.rotation;
		Animator eff_ani = eff.GetComponentInChildren<Animator>();
		while(dt < 2.0f)
		{
			dt += Time.deltaTime;
			
			// Clicks are read only after the first 0.5 seconds of the 2-second window, and must
			// land inside the play area to count.
			if(dt > 0.5f)
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround")))
				{
					if(Telrolin.isPointInEdge(hit_info.point)) {
						m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 5);
						break;
					}
				}
			}
			
			yield return null;
		}
		
		if(eff_ani)
		{
			eff_ani.SetInteger("End", 1);
		}
		
		if(m_Animator.GetInteger(cMonsterBox.s_UpAtk_Hash) == 5)
		{
			yield return new WaitForSeconds(0.3f);
			LookAt(hit_info.point);
			m_rbody.velocity = Vector3.zero;
			
			Vector3 start = transform.position;
			Vector3 target = new Vector3(hit_info.point.x, transform.position.y, hit_info.point.z);
			
			dt = 0;
			// The slam glides to the clicked point over 0.2 seconds, then hits monsters within 2.
			// For example, attack 120, defence 40 and grab 1.5 give (120 − 40) × 1.5 = 120. Bosses
			// are damaged but not floated.
			while(dt < dpad_stick_len)
			{
				dt += Time.deltaTime;
				transform.position = Vector3.Lerp(start, target, Mathf.InverseLerp(0, dpad_stick_len, dt));
				yield return null;
			}
			
			transform.position = target;
			
			
			cEffectBox.sThis.DrawEffectIndex(126, transform.position, null, 3, true);
			
			float dmg = 0;
			List<cActor> mons = Telrolin.FindNearMonsters(this, transform.position, 2.0f, true);
			if(mons != null){
				for(int i = 0; i < mons.Count; i ++ ) {
					
					cActor mo = mons[i];
					if(mo == null) { continue; }
					
					dmg = (m_attack - mo.m_defence) * m_grab;
					
					mo.DoDamageReceiver(dmg, false, DamType.NORMAL, DamEffType.NORMAL, this);
					
					if(mo.charType == CharType.BOSS0 || mo.charType == CharType.BOSS1) { continue; }
					
					StartCoroutine(mo.RagDoll_floating2(Vector3.up));
				}
			}
			
			m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 0);
		}
		else
		{
			m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 4);
			dt = 0;
			while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_UpAtk_RollAtk_Downing")) {
				if(dt > 2) { break; }
				dt += Time.deltaTime;
				yield return null; }
			
			while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) { yield return null; }
			
			m_Animator.SetInteger(cMonsterBox.s_UpAtk_Hash, 0);
		}
	}
	
	float LongAtk_cooltime_time;
	bool isLongAtk_cool_ready;
	GameObject LongAtk_ready_eff;
	
	/// <summary>
	/// The long attack. Holding still near the screen centre for 0.3 seconds readies it. Releasing
	/// near the centre fires, and releasing elsewhere cancels. Once the 10-second cooldown ends, a
	/// ready effect appears on the left hand.
	/// </summary>
	void MousePressLong()
	{
		if(isAtk()) { return; }
		// 원거리 공격 ready
		if(Telrolin.MouseBtnDown())
		{
			bak_mousePos3 = Input.mousePosition;
			mousedown3 = true;
			bak_mousePress_dt3 = 0;
		}
		
		if(Telrolin.MouseBtnUp())
		{
			mousedown3 = false;
			bak_mousePress_dt3 = 0;
			
			if(isLongAtk_cool_ready)
			if(m_Animator.GetInteger(cMonsterBox.s_LongAtk_Hash) == 2){
				float dis = Vector3.Distance(Telrolin.mousePosRate(Input.mousePosition), new Vector3(0.5f, 0.5f, 0));
				if(dis < dpad_stick_len)
				{ StartCoroutine(LongAttack_shoot()); }
				else{ LongAttack_cancel(); }
			}
		}
		
		if(isLongAtk_cool_ready)
		if(Telrolin.GetMouseBtn())
		{
			bak_mousePress_dt3 += Time.deltaTime;
			if(bak_mousePress_dt3 > 0.3f)
			{
				float dis = Vector3.Distance(Telrolin.mousePosRate(Input.mousePosition), new Vector3(0.5f, 0.5f, 0));
				float dis2 = Vector3.Distance(Telrolin.mousePosRate(Input.mousePosition), Telrolin.mousePosRate(bak_mousePos3));
				// Ready needs the press to have moved less than 0.1 and to lie within 0.2 of the
				// centre, both in screen-ratio units.
				if(dis2 < 0.1f && dis < dpad_stick_len)
				if(!isLongAtk()) { StartCoroutine(LongAttack_ready()); }
			}
		}
		
		if(!isLongAtk_cool_ready)
		if(Time.time - LongAtk_cooltime_time > LongAtk_cooltime)
		{
			if(LongAtk_ready_eff == null)
			{
				Transform lefthand_from_left = Telrolin.FindTransform(m_bone_LeftElbow, new string[]{"Bip01 L Hand"});
				LongAtk_ready_eff = cEffectBox.sThis.DrawEffectIndex(120, transform.position, lefthand_from_left, float.MaxValue, true);
				LongAtk_ready_eff.transform.localPosition = Vector3.zero;
			}
			else
			{
				Telrolin.Active_ParticlesChild(LongAtk_ready_eff.transform, true);
			}
			
			isLongAtk_cool_ready = true;
		}
	}
	
	Vector3 bak_mousePos3;
	float bak_mousePress_dt3;
	bool mousedown3;
	
	bool isCancel_LongAtk;
	
	/// <summary>
	/// Hides the weapon, faces the nearest creature, and plays the ready pose. A cancel raised by
	/// LongAttack_cancel ends it.
	/// </summary>
	IEnumerator LongAttack_ready()
	{
		isCancel_LongAtk = false;
		
		cSoundBox.sThis.PlaySound(18, transform.position);
		
		VisibleWeapon(false);
		
		cActor mon = Telrolin.FindNearMonsterCreatureOnly(this, transform.position);
		if(mon) { LookAt(mon.GetPos()); }
		
		m_Animator.SetInteger(cMonsterBox.s_LongAtk_Hash, 1);
		
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("LongAtk_Ready")) { 
			
			if(isCancel_LongAtk) { yield break; }
			
			if(time > 3) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		m_Animator.SetInteger(cMonsterBox.s_LongAtk_Hash, 2);
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			
			if(isCancel_LongAtk) { yield break; }
			
			yield return null; }
	}
	
	/// <summary>
	/// Starts the cooldown, waits 0.2 seconds, then hits monsters within 4 units that are within 60
	/// degrees of facing or closer than 0.7. Damage varies by ±10 percent and has a floor of 1, so
	/// a base of 100 lands between 90 and 110.
	/// </summary>
	IEnumerator LongAttack_shoot()
	{
		LongAtk_cooltime_time = Time.time;
		isLongAtk_cool_ready = false;
		
		yield return new WaitForSeconds(dpad_stick_len);
		
		m_Animator.SetInteger(cMonsterBox.s_LongAtk_Hash, 3);
		
		cEffectBox.sThis.DrawEffectIndex(119, transform, null, 3, true);
		
		cSoundBox.sThis.PlaySound(41, transform.position);
		
		Telrolin.Active_ParticlesChild(LongAtk_ready_eff.transform, false);
		
		List<cActor> mons = Telrolin.FindNearMonsters(this, transform.position, 4.0f, true);
		if(mons != null){
			for(int i = 0; i < mons.Count; i ++ ) {
				cActor mon = mons[i];
				
				if(mon != null){
					Vector3 vv = mon.transform.position - transform.position;
					float ang = Vector3.Angle(transform.forward, vv);
					float dis = Vector3.Distance(mon.transform.position, transform.position);
					
					if(ang < 60 || dis < 0.7f) {
						float formal = Telrolin.DamageFormal(mon.m_defence, m_level, m_attack);
						float damage = formal;
						
						// 편차
						damage += damage*Random.Range(-0.1f, 0.1f);
						damage = Mathf.Clamp(damage, 1, damage);
						
						mon.DoDamageReceiver(damage, false, DamType.JUMP3, DamEffType.NORMAL, this); }
				}
			}
		}
		
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("LongAtk_Shoot")) {
			
			if(isCancel_LongAtk) { break; }
			
			if(time > 3) { break; }
			time += Time.deltaTime;
			yield return null; }
	
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			
			if(isCancel_LongAtk) { break; }
			
			yield return null; }
		
		m_Animator.SetInteger(cMonsterBox.s_LongAtk_Hash, 0);
		
		VisibleWeapon(true);
	}
	
	/// <summary>
	/// Aborts the long attack. The running coroutines see isCancel_LongAtk, the animator is reset,
	/// and the weapon shows again.
	/// </summary>
	public void LongAttack_cancel(){
		
		isCancel_LongAtk = true;
		
		m_Animator.SetInteger(cMonsterBox.s_LongAtk_Hash, 0);
		
		VisibleWeapon(true);
		
		bak_mousePress_dt3 = 0;
	}
	
	bool isLongAtk()
	{
		if(m_Animator.GetInteger(cMonsterBox.s_LongAtk_Hash) > 0) { return true; }
		return false;
	}
	
	float bak_mousePress_dt4;
	bool isReadyCatchDir;
	GameObject CatchDirection;
	RaycastHit m_hit_info2;
	
	/// <summary>
	/// Aiming a grab. A press within 0.1 of the screen centre, outside an attack, starts aiming.
	/// While it is held, an arrow effect points at the ground hit and is scaled to a distance
	/// clamped to 0 to 4. On release, a monster within 15 degrees of the arrow is grabbed if
	/// isPossibleCatch allows it.
	/// </summary>
	void MousePressCenter()
	{
		if(Telrolin.MouseBtnDown())
		{
			bak_mousePress_dt4 = 0;
			float dis = Vector3.Distance(Telrolin.mousePosRate(Input.mousePosition), new Vector3(0.5f, 0.5f, 0));
			if(dis < 0.1f)
			if(!isAtk())
			{
				isReadyCatchDir = true;
			}
		}
		
		if(Telrolin.MouseBtnUp())
		{
			if(isReadyCatchDir)
			{
				cActor mon = Telrolin.FindNearMonsterAngle(transform.position, CatchDirection.transform.forward, 0.3f, 5);
				if(mon && Grab_skill && cMath.Angle(transform.position, CatchDirection.transform.forward, mon.transform.position) < 15 )
				{
					if(isPossibleCatch(mon))
					{
						StartCoroutine(Catch(mon));
					}
					else
					{
						cGUIMain.sThis.Draw_InGameMessage(Localization.Get("잡기에 실패했습니다"));
					}
				}
			}
			
			isReadyCatchDir = false;
			bak_mousePress_dt4 = 0;
		}
		
		if(isReadyCatchDir)
		if(Telrolin.GetMouseBtn())
		{
			bak_mousePress_dt4 += Time.deltaTime;
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out m_hit_info2, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround")))
			{
				if(CatchDirection == null)
				{
					CatchDirection = cEffectBox.sThis.DrawEffectIndex(129, transform.position, null, float.MaxValue, true);
				}
				else
				{
					float dis = Vector3.Distance(transform.position, m_hit_info2.point);
					dis = Mathf.Clamp(dis, 0, 4);
					
					cMath.LookAt(CatchDirection.transform, m_hit_info2.point);
					CatchDirection.transform.position = transform.position + Vector3.up * 0.1f;
					CatchDirection.transform.localScale = new Vector3(dis, 0, dis);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true only when the arrow exists and sits at exactly y = 100, the height Update parks
	/// it at on release.
	/// </summary>
	bool isShowCatchDirection()
	{
		if(CatchDirection != null)
		{
			if(CatchDirection.transform.position.y == 100)
			{
				return true;
			}
		}
		
		return false;
	}
	
	float Attack_last_time;
	
	public bool isCatch;
	public bool isSkill;
	
	/// <summary>
	/// Requests an attack through the Attack bool. The swing and its hits come from animation
	/// events.
	/// </summary>
	public void DoAttack()
	{
		if(is_Defence()){ return; }
		
		m_Animator.SetBool(cMonsterBox.s_Attack_Hash, true);
	}
	
	// 몬스터의 AI 에게 정보를 제공해상

	public override void Event_Def___Alarm(){
		
		float dis1 = 0;
		float dis2 = 0;
		
		for(int i = 0; i < sActorArray.Count; i ++ ) {
			
			if(sActorArray[i] == null) { continue; }
			
			if(sActorArray[i].isDeath()) { continue; }
			if(sActorArray[i].isHang) { continue; }
			if(sActorArray[i].isStartWay) { continue; }
			if(sActorArray[i].Exclude) { continue; }
			if(sActorArray[i] == this) { continue; }
			
			dis1 = Vector3.Distance(transform.position, sActorArray[i].transform.position);
			dis2 = cMath.Angle(transform.position, transform.forward, sActorArray[i].transform.position);
			
			if(dis1 < 2 && dis2 < 30)
			{
				sActorArray[i].OnOffenceDefAlarm(this);
			}
		}
	}
	
	/// <summary>
	/// Decides whether this player blocks an incoming attack. The attacker's rate is 80 + hitRate −
	/// parry + 3 × level difference, clamped to 20..100, and the chance to block is 100 minus it.
	/// For example, 80 − 5 + 6 = 81 gives a 19 percent block. The attacker must be within 1.5, or
	/// 2.2 for bosses.
	/// </summary>
	public override void OnOffenceDefAlarm(cActor offence){
		
		if(isRoll) { return; }
		if(isHang) { return; }
		if(isCatch) { return; }
		if(isSkill) { return; }
		if(isDeath()) { return; }
		if(isOperatingObj) { return; }
		if(isState_ice) { return; }
		if(isState_stun) { return; }
		if(m_Animator.GetInteger(cMonsterBox.s_UpAtk_Hash) > 0) { return; }
		
		float Atk_rate = 80 + (offence.m_hitRate - m_parry + (offence.m_level - m_level) * 3);
		
		Atk_rate = Mathf.Clamp(Atk_rate, 20f, 100f);
		Atk_rate = 100f - Atk_rate;

		float rand1 = Random.Range(0f, 100f);

		float dis = Vector3.Distance(transform.position, ((cActor)offence).transform.position);
		
		float check_dis = 1.5f;
		if(offence.charType == CharType.BOSS0 || offence.charType == CharType.BOSS1) { check_dis = 2.2f; }
		
		if((dis < check_dis) && rand1 < Atk_rate && !is_Defence()){
			
			if(isLongAtk()) { LongAttack_cancel(); }
			stop();
			
			// On a block, a random block pose from 1 to 4 plays, the attacker is pushed back, and
			// every nearby non-player actor within 3 resets its attack rhythm.
			m_Animator.SetInteger(cMonsterBox.s_Defence_Hash, Random.Range(1, 5));
			LookAt(((cActor)offence).transform.position);
			
			Vector3 pos_Defeffect = m_bone_Chest.position+transform.forward*0.5f;
			cEffectBox.sThis.DrawEffectIndex(2, pos_Defeffect, null, 3, true);
			
			StartCoroutine(Defence_off(offence));
			
			Vector3 vpush = Vector3.Normalize(transform.position - ((cActor)offence).transform.position);
			StartCoroutine(offence.m_mover.ForcePush(vpush, -1000, -0.1f));
			
			// 근방의 몬스터 공격 재갱신
			for(int i = 0; i < sActorArray.Count; i ++ )
			{
				if(sActorArray[i] == null) { continue; }
				float dis2 = Vector3.Distance(transform.position, sActorArray[i].transform.position);
				if(3 > dis2)
				{
					if(this == sActorArray[i]) { continue; }
					if(sActorArray[i].isDeath()) { continue; }
					if(sActorArray[i].isHang) { continue; }
					if(sActorArray[i].isStartWay) { continue; }
					if(sActorArray[i].Exclude) { continue; }
					if(sActorArray[i].charType == CharType.PLAYER) { continue; }
					
					sActorArray[i].Reset_AtkFrequency();
				}
			}
		}
	}
	
	public override void OnOffenceAttackStart(cActor offence)
	{
	}
	
	/// <summary>
	/// Finishes a block. It waits up to 2 seconds for a block state, plays the recovery pose, then
	/// may counter. The counter triggers when m_hitBackRate × 100 exceeds a random 0..99, so 0.25
	/// gives 25 percent.
	/// </summary>
	IEnumerator Defence_off(cActor offence)
	{
		stop();
		
		float dt = 0;
		while(m_Animator && !is_Defence()) {
			if(dt > 2) { break; }
			dt += Time.deltaTime;
			yield return null; }
		
		m_Animator.SetInteger(cMonsterBox.s_Defence_Hash, 100);
		
		dt = 0;
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
			if(dt > 3) { break; }
			dt += Time.deltaTime;
			yield return null; }
		
		int rnd = Random.Range(0, 100);
		if(m_hitBackRate*100 > rnd)
		{ m_Animator.SetInteger(cMonsterBox.s_Defence_Hash, 101); }
		else
		{ m_Animator.SetInteger(cMonsterBox.s_Defence_Hash, 0); }
	}
	
	public void OnOffenceAttackEnd(cActor offence)
	{
	}
	
	// 상태머신 
	
	public override void stop(){
		
		if(m_Animator == null) { return; }
		
		m_targetActor = null;
		m_Speed = 0;
		m_Animator.SetBool(cMonsterBox.s_Attack_Hash, false);
		m_Animator.SetBool(cMonsterBox.s_reAttack_Hash, false);
		m_isMoveTarget = false;
		
		if(isVisibleWeapon() == false) { VisibleWeapon(true); }
		base.stop();
	}
	
	/// <summary>
	/// The hit event from the attack animations. Indexes 1000 and 1001 are skill swings with their
	/// own range and angle, 2000 to 2002 are the launcher hits, and any other index deals a normal
	/// hit when an attack state is playing, then checks whether the combo should end.
	/// </summary>
	public override void Event_Attack___Normal(int index){
		
		if(NoAttack) { return; }
		
		Attack_last_time = Time.time;
		
		if(index == 1000)
		{
			Attack_Normal_Skill(index, 3.5f, 60, DamType.WEAKEN, 901010109);
		}
		else if(index == 1001)
		{
			int id = 901010115;
			Attack_Normal_Skill(index, 4, 110, DamType.JUMP3, id);
		}
		else if(index == 2000 || index == 2001)
		{
			Attack_Normal_Skill(index, 2.0f, 90, DamType.UpAtkDamage, 0);
		}
		else if(index == 2002)
		{
			Attack_Normal_Skill(index, 2.0f, 90, DamType.UpAtkRoll, 0);
		}
		else if(isAtk())
		{
			Attack_Normal_hit();
			
			StartCoroutine(AttackCancel());
		}
	}
	
	/// <summary>
	/// Normal hit. When the target is a player, actors within 5 are candidates, otherwise monsters
	/// within 2. A candidate is hit if it is within 40 degrees and 2 units, or closer than 0.9.
	/// </summary>
	void Attack_Normal_hit()
	{
		bool isPlayertarget = false;
		if(m_targetActor)
		if(m_targetActor.charType == CharType.PLAYER)
		{ isPlayertarget = true; }
		
		List<cActor> mons = null;
		if(isPlayertarget)
		{
			mons = Telrolin.FindNearActorList(this, transform.position, 5, false);
		}
		else
		{
			mons = Telrolin.FindNearMonsters(this, transform.position, 2.0f, false);
		}
		
		if(mons != null)
		{
			for(int i = 0; i < mons.Count; i ++ ) {
				cActor mo = mons[i];
				
				if(mo != null)
				{
					if(mo == null) { continue; }
					
					Vector3 vv = mo.transform.position - transform.position;
					float ang = Vector3.Angle(transform.forward, vv);
					float dis = Vector3.Distance(mo.transform.position, transform.position);
					
					if(ang < 40 && dis < 2.0f || dis < 0.9f)
					{
						float formal = Telrolin.DamageFormal(mo.m_defence, m_level, m_attack);
						// Base damage × the combo multiplier, varied by ±10 percent, with a floor
						// of 1.
						float damage = formal * skill_comboAtk;
						
						// 편차
						damage += damage*Random.Range(-0.1f, 0.1f);
						damage = Mathf.Clamp(damage, 1, damage);
						
						float randCri = Random.Range(0f, 100f);
						// The critical chance is the rate × 100, capped at 50. A critical adds
						// m_criticalDamage × damage, so 100 with 0.5 becomes 150.
						float myCR = m_criticalRate*100;
						myCR = Mathf.Clamp(myCR, 0, 50);
						
						if(randCri < myCR)
						{ 
							mo.DoDamageReceiver(damage + m_criticalDamage * damage, true, DamType.NORMAL, DamEffType.NORMAL, this);
							
							ThirdPersonCamera.sThis.shakeRight(ThirdPersonCamera.sThis.shakeRight_sec, 7, 8 );
							
							// 펫 효과
							if(m_pet)
							if(m_pet.m_petInfo.m_PetAbility.Elemental.Value == 5) // 빛
							{
								// A light-element pet heals 1 percent of the pre-critical damage
								// on each critical hit.
								float heal = damage*0.01f;
								AddHealth(heal);
							}
							
						} else { 
							mo.DoDamageReceiver(damage, false, DamType.NORMAL, DamEffType.NORMAL, this); } } }
				}
			}
	}
	
	/// <summary>
	/// Deals skill-swing damage. In PVP it hits the nearest player within the angle and range.
	/// Elsewhere it hits monsters within range and angle, or closer than 0.7. Launcher types deal a
	/// flat 1 and rely on the damage type. Skill 901010109 also applies debuff 1100000101.
	/// </summary>
	public void Attack_Normal_Skill(int index, float range, float angle, DamType type, int skillid)
	{
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) {
			cActor mon = Telrolin.FindNearPlayerOnly(this, transform, angle, 0.5f);
			
			if(mon)
			{
				float dist = Vector3.Distance(transform.position, mon.transform.position);
				if(dist < range) {
					float damage = cPlayerBox.GetSkill_damage(cPlayerBox.FindSkill(skillid), this, mon);
					mon.DoDamageReceiver(damage, false, type, DamEffType.NORMAL, this);
					
					if(skillid == 901010109) {
						mon.Debuff_Add(1100000101, this);
					}
				}
			}
		}
		else {
			if(type == DamType.UpAtkDamage || type == DamType.UpAtkRoll) {
				List<cActor> mons = Telrolin.FindNearMonsters(this, transform.position, range, true);
				if(mons != null)
				{
					NetworkConnector.SkillInfo learn = cPlayerBox.FindSkill(skillid);
					for(int i = 0; i < mons.Count; i ++ ) {
						cActor mon = mons[i];
						if(mon != null)
						{
							Vector3 vv = mon.transform.position - transform.position;
							float ang = Vector3.Angle(transform.forward, vv);
							float dis = Vector3.Distance(mon.transform.position, transform.position);
							
							if(ang < angle || dis < 0.7f) {
								mon.DoDamageReceiver(1, false, type, DamEffType.NORMAL, this);
							}
						}
					}
				}
			}
			else {
				List<cActor> mons = Telrolin.FindNearMonsters(this, transform.position, range, true);
				if(mons != null)
				{
					NetworkConnector.SkillInfo learn = cPlayerBox.FindSkill(skillid);
					for(int i = 0; i < mons.Count; i ++ ) {
						cActor mon = mons[i];
						if(mon != null)
						{
							Vector3 vv = mon.transform.position - transform.position;
							float ang = Vector3.Angle(transform.forward, vv);
							float dis = Vector3.Distance(mon.transform.position, transform.position);
							
							if(ang < angle || dis < 0.7f) {
								float damage = cPlayerBox.GetSkill_damage(learn, this, mon);
								mon.DoDamageReceiver(damage, false, type, DamEffType.NORMAL, this);
								
								if(skillid == 901010109) {
									mon.Debuff_Add(1100000101, this);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// When a swing starts, nearby actors within 2.5 units and 50 degrees are told, and the swing's
	/// trail restarts.
	/// </summary>
	public override void Event_Attack___Start(int index){
		
		if(isDeath()) { return;}
		
		for(int i = 0; i < sActorArray.Count; i ++ ) {
			
			if(sActorArray[i] == null) { continue; }
			
			if(sActorArray[i].isDeath()) { continue; }
			if(sActorArray[i].isHang) { continue; }
			if(sActorArray[i].isStartWay) { continue; }
			if(sActorArray[i].Exclude) { continue; }
			if(sActorArray[i] == this) { continue; }
			
			float dis1 = Vector3.Distance(transform.position, sActorArray[i].transform.position);
			float dis2 = cMath.Angle(transform.position, transform.forward, sActorArray[i].transform.position);
			
			if(dis1 < 2.5f && dis2 < 50)
			{ 
				sActorArray[i].OnOffenceAttackStart(this);
			}
		}
		
		eff_offAll_trail();
		Play_Trail(index);
	}
	
	/// <summary>
	/// After the fourth combo attack, reAttack loops the combo while the target is alive.
	/// </summary>
	public override void Event_Attack___End(int index){
		if(isAttack4())
		if(m_targetActor && !m_targetActor.isDeath())
		{
			m_Animator.SetBool("reAttack", true);
		}
	}
	
	/// <summary>
	/// Incoming damage. Tutorial step 1 and values under 1 are zeroed. A ready long attack is
	/// cancelled, health drops and the damage number shows.
	/// </summary>
	public override void DoDamage(cActor offence, float val, bool isCritical, DamEffType effType){
		
		if(NetworkConnector.characterInfo.TutorialStep == 1) { val = 0; }
		if(val < 1) { val = 0; }
		
		if(isLongAtk()) { LongAttack_cancel(); }
		
		AddHealth(-val);
		Healthbar_reload();
		
		nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position, Color.red);
	}
	
	/// <summary>
	/// Revives after an ad. RecvUseInstantItem(true) follows once the ad closes or 120 seconds
	/// pass, whichever comes first.
	/// </summary>
	public void reviveMovie()
	{
		Messagebox.CloseAll();
		
		if(giveupItems_mat) { giveupItems_mat.gameObject.SetActive(false); }
		
		nui_dice.MissionResult = cStageWave.sThis.MissionResult = -1;
		
		StartCoroutine(reviveMovie_post());
	}
	
	IEnumerator reviveMovie_post()
	{
		UnityAdsHelper.ShowMyAds();
		
		float dt = 0;
		while(UnityAdsHelper.isShowingUnityAds)
		{
			dt += Time.deltaTime;
			if(dt > 120)
			{
				break;
			}
			yield return null;
		}
		
		RecvUseInstantItem(true);
	}
	
	/// <summary>
	/// Revives for gems. The server's answer arrives through RecvUseInstantItem.
	/// </summary>
	public void revive()
	{	
		Messagebox.CloseAll();
		
		if(giveupItems_mat) { giveupItems_mat.gameObject.SetActive(false); }
		
		nui_dice.MissionResult = cStageWave.sThis.MissionResult = -1;
		NetworkConnector.SendUseInstantItem(402010101, 1, 0, 0, "revive");
	}
	
	/// <summary>
	/// Clears the revive pose after 0.2 seconds, unfreezes the player, then after 1 second points
	/// monster AIs back at a target and repaths auto play on long maps.
	/// </summary>
	IEnumerator revive_post()
	{
		yield return new WaitForSeconds(dpad_stick_len);
		
		this.m_Animator.SetBool("revive", false);
		Freeze(false);
		
		yield return new WaitForSeconds(1f);
		
		List<cActor> monArr = Telrolin.GetMonstersCreatureOnly();
		foreach(cActor mon in monArr)
		{
			if(mon.m_Aibase) {
				mon.m_Aibase.SetTargetActor();
			}
		}
		
		if(this.m_PlayerAi.isAutoPlay && cStageWave.sThis.isLongMap)
		{
			this.m_PlayerAi.ResolveFindPath();
		}
	}
	
	/// <summary>
	/// Restores the player after a revive. Failure ends the mission. Success refills health and
	/// energy, protects the player for 3 seconds, moves it to the path edge on long maps or the
	/// spawn tag elsewhere, and clears debuffs.
	/// </summary>
	public void RecvUseInstantItem(bool success)
	{
		if(!success) { mission_fail(); return; }
		
		AddHealth(m_health_max, true);
		AddEnergy(m_energy_max, true);
		
		m_Animator.SetBool("Dying", false);
		m_Animator.SetBool("revive", true);
		gameObject.layer = LayerMask.NameToLayer("Player");
		
		GameObject start = GameObject.FindGameObjectWithTag("Playerspawn");
		
		stop();
		
		StartCoroutine(Protect(3));
		
		if(cStageWave.sThis.isLongMap)
		{
			transform.position = Telrolin.FindPointInEdgePlayerPath();
		}
		else
		{
			if(start) {
				transform.position = start.transform.position;
			}
		}
		
		Remove_Debuff();
		
		StartCoroutine(revive_post());
	}
	
	/// <summary>
	/// Death. When the PVP opponent dies while the local player lives, the match is marked won for
	/// Update_GameMode. A PVP player loses after 2 seconds, while elsewhere a revive prompt
	/// follows.
	/// </summary>
	public override void DoDeath(float fTime = 0)
	{
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
		if(isNpcPlayer())
		if(cStageWave.sThis.MissionResult == -1)
		if(sThis.isDeath() == false)
		{
			nui_dice.MissionResult = cStageWave.sThis.MissionResult = 1;
		}
		
		if(isState_ice){ this.GetComponent<cDebuff_ice>().Close(); }
		
		StartCoroutine(AniDying());
		
		this.m_Animator.SetBool("Attack", false);
		this.m_Speed = 0;
		
		stop();
		
		if(isOperatingObj) { DoCancelOperate(); }
		
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
		{
			if(isPlayer())
			{ StartCoroutine(mission_fail_delay(2.0f)); }
		}
		else
		{
			StartCoroutine(Messagebox_revive());
		}
	}
	
	IEnumerator AniDying()
	{
		m_Animator.SetBool("Dying", true);
		
		float dt = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Dying_Cycle")) {
			if(dt > 3) { break; }
			dt += Time.deltaTime;
			yield return null; }
		
		m_Animator.SetBool("Dying", false);
	}
	
	/// <summary>
	/// Offers revival after 3 seconds, unless the mission already failed or the prompt is open. It
	/// offers an ad-or-gem choice when an ad is ready, or gems only. The gem price is the fourth
	/// '|' field of the item's value.
	/// </summary>
	IEnumerator Messagebox_revive()
	{
		if(cStageWave.sThis.MissionResult == 0) { yield break; }
		if(Messagebox.FindMessagebox(1000)) { yield break; }
		if(isNpcPlayer()) { yield break; }
		
		yield return new WaitForSeconds(3);
		
		if(cStageWave.sThis.MissionResult == 0) { yield break; }
		if(Messagebox.FindMessagebox(1000)) { yield break; }
		
		DataBase.Item dbitem = DB.Instance.GetItem_data(402010101);
		string[] spl = dbitem.Value.Value.Split('|');
		int reqGem = int.Parse(spl[3]);
		
		if(UnityAdsHelper.isMyReady())
		{
			GameObject msg = MessageboxYesNoCancel.Play("", Localization.Get("부활하시겠습니까?"), Localization.Get("동영상보고 부활하기"), reviveMovie, reqGem.ToString(), revive, Localization.Get("아니오"), mission_fail);
			msg.GetComponent<MessageboxYesNoCancel>().SetIconButton("", "gem", "");
		}
		else
		{
			GameObject msg = MessageboxYesNo.Play("", string.Format("보석 {0} 사용하여 부활하시겠습니까?", reqGem), Localization.Get("예"), revive, Localization.Get("아니오"), mission_fail);
			
			Telrolin.FindTransform(msg.transform, new string[]{"Gem"}).gameObject.SetActive(true);
			Telrolin.Find_UILabel(msg.transform, new string[]{"Gem", "Label"}).text = ""+reqGem;
		}
		
		if(Telrolin.isDiceStage(DarkLord.sThis.m_mapid_db))
		{ GiveUpItems(); }
	}
	
	IEnumerator mission_fail_delay(float sec)
	{
		yield return new WaitForSeconds(sec);
		mission_fail();
	}
	
	/// <summary>
	/// Marks failure, locks movement, hides the give-up list, and shows the result screen.
	/// </summary>
	public void mission_fail()
	{
		nui_dice.MissionResult = cStageWave.sThis.MissionResult = 0;
		Immovable(true);
		
		if(giveupItems_mat) { giveupItems_mat.gameObject.SetActive(false); }
		
		cStageClear.exe_draw();
	}
	
	public override void DoHang()
	{
		StartCoroutine(Hang());
	}
	
	/// <summary>
	/// Grabs the nearest fall edge. Physics and root motion are suspended, the player is placed 0.1
	/// outside the edge, the hang plays for 1 second, and the climb runs until Climbup reaches 0.8
	/// or 3 seconds pass.
	/// </summary>
	IEnumerator Hang(){
		if(isDeath()) { yield break; }
		if(isHang) { yield break; }
		if(isRoll) { yield break; }
		isHang = true;
		
		Edge edg = null;
		Vector3 find = Vector3.zero;
		Telrolin.FindNearEdgePointFallOnly(transform.position, ref edg, ref find);
		
		if(edg != null){
			
			stop();
			m_rbody.velocity = Vector3.zero;
			
			gameObject.layer = LayerMask.NameToLayer("Water");
			m_Animator.applyRootMotion = false;
			m_rbody.useGravity = false;
			
			yield return null;
			
			transform.position = find + edg.inner * -0.1f;
			LookAt(transform.position + edg.inner * LongAtk_cooltime);
			m_Animator.SetInteger("Hang", 1);
			
			yield return new WaitForSeconds(1);
			
			transform.position = find + edg.inner * -0.1f;
			m_Animator.SetInteger("Hang", 2);
			
			float time = 0;
			while(m_Animator.GetFloat("Climbup") < 0.8f)
			{
				time += Time.deltaTime;
				if(time > 3) { break; }
				yield return null;
			}
			
			Telrolin.LOOG("hang end");
			isHang = false;
			m_rbody.useGravity = true;
			m_Animator.applyRootMotion = true;
			m_Animator.SetInteger("Hang", 0);
			gameObject.layer = LayerMask.NameToLayer("Player");
		}
		else { isHang = false; }
	}
	
	/// <summary>
	/// Grabs the nearest creature if allowed, and shows the failure message otherwise.
	/// </summary>
	public bool Catch_Near()
	{
		cActor mon = Telrolin.FindNearMonsterCreatureOnly(this, transform.position);
		if(mon) {
			SetTargetActor(mon);
			
			if(isPossibleCatch(mon))
			{
				StartCoroutine(Catch(mon));
				return true;
			}
			
			cGUIMain.sThis.Draw_InGameMessage(Localization.Get("잡기에 실패했습니다"));
		}
		
		return false;
	}
	
	/// <summary>
	/// Grabbing needs the grab skill, enough energy, a free player, and a grabbable target. Pots,
	/// bosses, defence and offence objects, players, and targets that are floating, hanging, ringed
	/// out, frozen, blocking, rolling, down or waking are all refused.
	/// </summary>
	public bool isPossibleCatch(cActor actor)
	{
		if(isDeath()) { return false; }
		if(isCatch) { return false; }
		if(isSkill) { return false; }
		if(isRoll) { return false; }
		if(isState_ice) { return false; }
		if(isState_stun) { return false; }
		if(!Grab_skill) { return false; }
		if(is_Defence()) { return false; }
		if(actor == null) { return false; }
		if(actor.isRagDoll) { return false; }
		
		if(actor.charType == CharType.POT) { return false; }
		if(actor.charType == CharType.BOSS0 || actor.charType == CharType.BOSS1) {
			return false; }
		
		if(actor.charType == CharType.DEFENCE || actor.charType == CharType.OFFENCE) { return false; }
		
		if(actor.charType == CharType.PLAYER) { return false; }
		
		if(actor.isFloating) { return false; }
		if(actor.isHang) { return false; }
		if(actor.m_isRingout) { return false; }
		if(actor.isState_ice) { return false; }
		if(actor.is_Defence()) { return false; }
		if(actor.isRoll) { return false; }
		if(Telrolin.isCatchingPlayer()) { return false; }
		
		if(m_energy < Grab_useEnergy)
		{
			if(isPlayer() && m_PlayerAi.isAutoPlay == false)
			{
				cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			}
			
			return false;
		}
		
		if(actor.isMon_down_hit) { return false; }
		if(actor.m_Animator.GetBool("Wakeup")) { return false; }
		if(actor.m_Animator.GetBool("Wakeup2")) { return false; }
		
		return true;
	}
	
	/// <summary>
	/// The grab. It dashes to the target, sets up a ragdoll hold on the left hand, and throws it. A
	/// 20 percent roll makes the monster block instead. Every failure path goes through
	/// Catch_break.
	/// </summary>
	public IEnumerator Catch(cActor actor){
		
		isCatch = true;
		SetTargetActor(actor);
		
		stop();
		
		while(isAttack1()) { yield return null; }
		while(isAttack2()) { yield return null; }
		while(isAttack3()) { yield return null; }
		while(isAttack4()) { yield return null; }
		
		if(actor == null) { Catch_break(null); yield break; }
		
		int monDefence = 0;
		int rnd = Random.Range(0, 100);
		if(rnd < 20) { monDefence = 1; }
		
		gameObject.layer = LayerMask.NameToLayer("PlayerGhost");
		LookAt(actor.transform.position);
		
		StartCoroutine(actor.stop_delay(2));
		stop();
		m_mover.Remove_Push();
		
		float time = 0;
		float fspeed = 20;
		
		m_Animator.applyRootMotion = false;
		
		int shadowCount = 0;
		float time2 = 0;
		
	time = 0;
	m_Animator.SetInteger("Catch", 1);
	while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CatchMove")) {
		
		if(actor == null || actor.isDeath() || time > 2 || isFreeze) {
			Catch_break(null); yield break; }
		time += Time.deltaTime;
		yield return null; }
	
	time = 0;
	// Dash phase: the body moves at velocity 20 toward the target until within 0.7, with up to 20
	// after-images. A blocking roll forces the monster to defend during this phase.
	while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
		
		if(actor == null || actor.isDeath() || time > 4 || isFreeze) {
			Catch_break(null); yield break; }
		
		float dis = Vector3.Distance(transform.position, actor.transform.position);
		
		if(monDefence == 1)
		{
			actor.stop_delay_break();
			cCreature mon = actor as cCreature;
			mon.Force_Defence();
			
			monDefence = 2;
		}
		
		if(dis < 0.7f) { break; }
		
		if(shadowCount < 20)
		if(Telrolin.delay2(ref time2, 0.01f)) {
			shadowCount ++;
			cEffectBox.sThis.DrawEffectIndex(57, transform, null, 2, true);
			}

		if(dis > 1) {
			LookAt(actor.transform.position);
		}
		m_rbody.velocity = transform.forward * fspeed;
		time += Time.deltaTime;
		yield return null; }
	
	m_Animator.SetInteger("Catch", 2);
	
	if(actor) { actor.LookAt(transform.position); }
	
	time = 0;
	// Follow-up chase for up to 1 second. It stops if the target is more than 2 away and no longer
	// in front.
	while(true) {
		
		if(actor == null || actor.isDeath() || isFreeze) {
			Catch_break(null); yield break; }
		
		if(shadowCount < 20)
		if(Telrolin.delay2(ref time2, 0.01f)) {
			shadowCount ++;
			cEffectBox.sThis.DrawEffectIndex(57, transform, null, 2, true);
			}
		
		float dis = Vector3.Distance(transform.position, actor.transform.position);
		
		if(dis < 0.7f) { break; }
		
		actor.LookAt(transform.position);
		
		if(dis > 1) {
			LookAt(actor.transform.position);
		}
		m_rbody.velocity = transform.forward * fspeed;
		if(dis > 2)
		if(!cMath.isForward(transform, actor.transform.position)) { break; }
		
		if(time > 1)
		{ break; }
		
		time += Time.deltaTime;
		yield return null; }
	
	m_rbody.velocity = Vector3.zero;
		
	m_Animator.SetInteger("Catch", 3);
	
	if(actor == null) { Catch_break(null); yield break; }
	
	actor.RagDoll_sync();	// 방향 맞춤
	
	bool isSuccess = true;
	time = 0;
	while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Catch")) {
		if(time > 2) { break; }
		time += Time.deltaTime;
		yield return null; }
	
	m_Animator.SetInteger("Catch", 4);
	time = 0;
	while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
		
		if(actor == null || isFreeze) { Catch_break(null); yield break; }
		
		if(time > 2)
		{
			stop();
			actor.stop();
			break;
		}
		
		time += Time.deltaTime;
		
		if(Vector3.Distance(transform.position, actor.transform.position) < 0.5f)
		{
			stop();
			actor.stop();
			break;
		}
		
		if(actor.isRagDoll) { isSuccess = false; }
		
		yield return null;
	}
	
	// The grab fails if the target went ragdoll, is farther than 1.5, the player froze, the block
	// roll came up, or the target is not in front. A block also pushes the player back.
	if(isSuccess == false ||
	   Vector3.Distance(transform.position, actor.transform.position) > 1.5f ||
	   isFreeze)
	{
		Catch_break(null);
		yield break;
	}
	
	if(monDefence > 0)
	{
		Vector3 dir = Vector3.Normalize(transform.position - actor.transform.position);
		m_mover.SetPush(dir, 3000, -0.1f);
		
		cGUIMain.sThis.Draw_InGameMessage(Localization.Get("잡기에 실패했습니다"));
		
		Catch_break(null);
		yield break;
	}
	
	if(cMath.isForward(transform, actor.transform.position) == false)
	{
		Catch_break(null);
		yield break;
	}
	
	if(actor == null) { Catch_break(null); yield break; }
	
	actor.RagDoll_entry();
	
	actor.RagDoll_drag_hand(5);
	actor.RagDoll_mass(LongAtk_cooltime);
	
	Transform Lhand = Telrolin.FindTransform(m_bone_LeftElbow, new string[]{"Bip01 L Hand"});
	// An invisible, kinematic cube on the left hand holds the ragdoll's spine through a hinge
	// joint, which keeps the body in the hand during the lift.
	GameObject cube = Telrolin.drawCube(actor.m_bone_Head.position + new Vector3(0, -0.1f, 0), 0.1f, 0);
	HingeJoint hj = cube.AddComponent<HingeJoint>();
	if(hj) {
		hj.autoConfigureConnectedAnchor = true;
		hj.connectedAnchor = new Vector3(0, -1, 0);
		hj.axis = new Vector3(1, 0, 0);
		hj.connectedBody = actor.m_ragdoll_MiddleSpine.rigidbody;
		hj.useLimits = true;
		JointLimits limits = new JointLimits();
		limits.max = 1;
		limits.min = 1;
		hj.limits = limits;
		
		cube.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		cube.collider.enabled = false;
		cube.transform.position = Lhand.position + transform.forward*0.01f + transform.up*0.1f;
		cube.rigidbody.isKinematic = true;
		cube.renderer.enabled = false;
		cube.transform.parent = Lhand.transform;
	}
	
	GameObject indicator_circle = cEffectBox.sThis.DrawEffectIndex(66, transform.position, transform, 5, true);
	Animator ic_ani = indicator_circle.GetComponentInChildren<Animator>();
	ic_ani.SetInteger("Done", 0);
	
	m_Animator.SetInteger("Catch", 5);
	
	bool damage = false;
	bool look = false;
	RaycastHit hit_info = new RaycastHit();
	
	time = 0;
	while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_CatchAtk_CatchNJump")) {
		
		if(actor == null || isFreeze) { Catch_break(cube); yield break; }
		
		if(time > 2) { break; }
		
		time += Time.deltaTime;
		
		yield return null; }
	
	time = 0;
	while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
	{
		if(time > 3) { break; }
		time += Time.deltaTime;
		
		if(Input.GetMouseButtonDown(0))
		{
			if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround"))) {
					look = true;
				}
			}
		}
		
		if(look)
		{ LookAtSmooth(hit_info.point, 700); }
		
		yield return null;
	}
	
	time = 0;
	while(true)
	{
		if(time > dpad_stick_len) { break; }
		time += Time.deltaTime;
		
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround"))) {
				look = true;
			}
		}
		
		if(look)
		{ LookAtSmooth(hit_info.point, 700); }
		
		yield return null;
	}
	
	m_Animator.SetInteger("Catch", 6);

	float AddEner = 0;
	time = 0;
	bool dety = false;
	
	while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Xeon_CatchAtk_throw")) {
		if(actor == null || isFreeze) { Catch_break(cube); yield break; }
		if(time > 2) { break; }
		time += Time.deltaTime;
		yield return null; }
	
	time = 0;
	while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
	{
		if(time > 3) { break; }
		time += Time.deltaTime;
		
		if(actor == null || isFreeze) { Catch_break(cube); yield break; }
		
		if(Input.GetMouseButtonDown(0))
		{
			if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.3f)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround"))) {
					look = true;
				}
			}
		}
		
		if(look)
		{ LookAtSmooth(hit_info.point, 700); }

		if(!dety)
		{
			// At 30 percent of the throw, the hinge is released and the ragdoll is flung. With an
			// aim click it goes toward the clicked point with 250, otherwise forward and down.
			if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f){
			
				Destroy(cube);
				
				actor.RagDoll_drag_hand(0);
				actor.RagDoll_mass(3);
				yield return null;
				
				Vector3 downvec = Vector3.Normalize(hit_info.point - m_bone_Head.position);
				downvec = cMath.Rotate4(downvec, cMath.Angle(transform.position, transform.forward, hit_info.point));
				
				if(look) { 
					actor.m_ragdoll_Head.rigidbody.AddForce(downvec * 250, ForceMode.Impulse); }
				else { 
					actor.m_ragdoll_Head.rigidbody.AddForce(transform.forward*100 + -transform.up*200, ForceMode.Impulse); }
					
				ic_ani.SetInteger("Done", 1);
				dety = true;
			}
		}

		if(!damage) if(actor) {
			if(actor.m_ragdoll_root.position.y < 0.5f)
			if(cube == null){
				// When the ragdoll drops below 0.5, it takes (attack − defence) × grab. Monsters
				// within 2 of it take the same formula, non-bosses float, and each one floated
				// returns 3 energy.
				float dmg = (m_attack - actor.m_defence) * m_grab;
				// 이 코드가 없으면 껍데기가 남을 수 있어서 강제로 박음.
				actor.transform.position = new Vector3(actor.m_ragdoll_root.position.x, 0, actor.m_ragdoll_root.position.z);
				
				// 사운드
				
				actor.m_NpcDmgReceiver.Damage(dmg, false, DamType.NoPush, DamEffType.NORMAL, this);
				cSoundBox.sThis.PlaySound(29, transform.position);
				
				List<cActor> mons = Telrolin.FindNearMonsters(this, actor.m_ragdoll_root.position, 2.0f, true);
				if(mons != null) {
					int healCount = 0;
					for(int i = 0; i < mons.Count; i ++ ) {
						
						cActor mo = mons[i];
						
						if(mo == null) { continue; }
						if(mo == actor) { continue; }
						
						dmg = (m_attack - mo.m_defence) * m_grab;
						
						mo.m_NpcDmgReceiver.Damage(dmg, false, DamType.NORMAL, DamEffType.NORMAL, this);
						
						if(mo.charType == CharType.BOSS0 || mo.charType == CharType.BOSS1) { continue; }
						
						healCount ++;
						
						StartCoroutine(mo.RagDoll_floating2(Vector3.up));
						
					}
					
					AddEner = healCount*30*0.1f;
				}
				
				if(actor.m_isRingout)
				{
					cEffectBox.sThis.DrawEffectIndex(9, actor.transform, null, 2, true);
				}
				
				damage = true;
			} }
		
		yield return null; }
	
	if(actor == null || isFreeze) { Catch_break(cube); yield break; }
	
	gameObject.layer = LayerMask.NameToLayer("Player");
	
	// The energy refund goes through Catch_post, and the grab's cost is deducted afterwards.
	StartCoroutine(Catch_post(actor, AddEner));
	
	m_Animator.SetInteger("Catch", 0);
	stop();
	
	AddEnergy(-Grab_useEnergy);
	
	cStageWave.Add_special_KillMonAndEtcList(false, false, true);
	
	m_Animator.applyRootMotion = true;
	isCatch = false;
	}
	
	/// <summary>
	/// Resets every flag, layer and animator setting the grab changed, and destroys the hold cube
	/// if there is one.
	/// </summary>
	void Catch_break(GameObject cube)
	{
		isCatch = false;
		if(cube) { Destroy(cube); }
		gameObject.layer = LayerMask.NameToLayer("Player");
		m_Animator.SetInteger("Catch", 0);
		m_Animator.applyRootMotion = true;
		stop();
	}
	
	/// <summary>
	/// Adds 9 when the thrown target ends ground-out, caps the refund at 15, then grants it. For
	/// example, 12 + 9 becomes 15.
	/// </summary>
	IEnumerator Catch_post(cActor actor, float AddEner)
	{
		yield return new WaitForSeconds(0.5f);
		
		if(actor)
		if(actor.m_isGroundOut) { AddEner += 9.0f; }
		
		AddEner = Mathf.Clamp(AddEner, 0, 15);
		
		if(AddEner > 0) { DoEnergyUp(AddEner); }
	}
	
	bool isPossibleSkill()
	{
		if(isSkill) { return false; }
		if(isCatch) { return false; }
		if(isRoll) { return false; }
		if(isDeath()) { return false; }
		if(isOperatingObj) { return false; }
		if(isState_silence) { return false; }
		if(isState_ice) { return false; }
		if(isState_stun) { return false; }
		
		return true;
	}
	
	// 스킬 사용
	
	public IEnumerator Skill1(NetworkConnector.SkillInfo lenSkill)
	{
		if(!isPossibleSkill()) { yield break; }
		
		DataBase.Skill dbsk = DB.Instance.GetSkill(lenSkill.itemid, lenSkill.level);
		
		if(m_energy < dbsk.UseEnergy.Value)
		{
			cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			yield break;
		}
		
		isSkill = true;
		
		cActor mon = Telrolin.FindNearMonster(this, transform.position, true);
		if(mon) {
			LookAt(mon.transform.position); }
		
		lenSkill.isCooltime = true;
		
		if(m_Animator) { m_Animator.SetInteger("Sk1", 1); }
		
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill1")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		if(m_Animator) { m_Animator.SetInteger("Sk1", 2); }
		
		time = 0;
		bool look = false;
		RaycastHit hit_info = new RaycastHit();
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk1", 3); }
		float seconds = 0.01f;
		time = 0;
		look = false;
		while(time < seconds)
		{
			time += Time.deltaTime;
			
			if(Input.GetMouseButtonDown(0))
			{
				if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast(ray, out hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround"))) {
						look = true;
					}
				}
			}
			
			if(look)
			{ LookAtSmooth(hit_info.point, 8000); }
			
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk1", 4); }
		
		Time.timeScale = 1;
		
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill_Atk")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		bool fire = false;
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!fire){
					if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.37f)
					{
						GameObject sk = Instantiate(cEffectBox.sThis.m_skill1, transform.position, Quaternion.identity) as GameObject;
						
						if(sk) {
							cProjectile_skill1 pro = sk.GetComponent<cProjectile_skill1>();
							pro.Set(transform.position, transform.forward, this, lenSkill);
						}
						
						fire = true;}
				}
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk1", 0); }
		
		AddEnergy(-dbsk.UseEnergy.Value);
		
		isSkill = false;
	}
	
	/// <summary>
	/// Drops a delayed sword on every non-pot, non-excluded actor within 4 units, then holds the
	/// pose for 1.5 seconds before ending.
	/// </summary>
	public IEnumerator Skill2(NetworkConnector.SkillInfo lenSkill)
	{
		if(!isPossibleSkill()) { yield break; }
		
		DataBase.Skill dbsk = DB.Instance.GetSkill(lenSkill.itemid, lenSkill.level);
		
		if(m_energy < dbsk.UseEnergy.Value)
		{
			cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			yield break;
		}
		
		isSkill = true;
		
		lenSkill.isCooltime = true;
		
		if(m_Animator) { m_Animator.SetInteger("Sk2", 1); }
		
		float time = 0;
		bool start = false;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill2")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!start) {
				m_Animator.SetInteger("Sk2", 2);
				start = true; }
			
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk2", 3); }
		
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill2_Atk")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		List<cActor> monarr = Telrolin.FindNearActorList(this, transform.position, 4.0f, true);

		if(monarr != null){
			foreach(cActor m in monarr){
				if(m.charType == CharType.POT) {
				}
				else {
				if(m.Exclude) { continue; }
				
				float delay = Random.Range(0, 0.5f);
				
				StartCoroutine(Skill2_sword(m, delay, lenSkill));
				
			}}
		}
		
		yield return new WaitForSeconds(1.5f);
		
		if(m_Animator) { m_Animator.SetInteger("Sk2", 4); }
		
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill2_end")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk2", 0); }
		
		AddEnergy(-dbsk.UseEnergy.Value);
		
		isSkill = false;
	}
	
	/// <summary>
	/// Waits up to 0.5 seconds at random, shows the sword, and deals skill damage 0.4 seconds later
	/// if the target still exists.
	/// </summary>
	IEnumerator Skill2_sword(cActor mon, float delay, NetworkConnector.SkillInfo skinfo)
	{
		yield return new WaitForSeconds(delay);
		
		cEffectBox.sThis.DrawEffectIndex(18, mon.transform, null, 2, true);

		yield return new WaitForSeconds(dpad_start_len);
		
		if(mon) {
			float damage = cPlayerBox.GetSkill_damage(skinfo, this, mon);
			mon.DoDamageReceiver(damage, false, DamType.SKILL, DamEffType.NORMAL, this);
		}
	}
	
	/// <summary>
	/// Plays the skill's stages with a 0.1-second aim window. No damage is dealt in this coroutine
	/// itself.
	/// </summary>
	public IEnumerator Skill3(NetworkConnector.SkillInfo lenSkill)
	{
		if(!isPossibleSkill()) { yield break; }
		
		DataBase.Skill dbsk = DB.Instance.GetSkill(lenSkill.itemid, lenSkill.level);
		
		if(m_energy < dbsk.UseEnergy.Value)
		{
			cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			yield break;
		}
		
		isSkill = true;
		
		cActor mon = Telrolin.FindNearMonster(this, transform.position, true);
		if(mon) {
			LookAt(mon.transform.position); }
		
		lenSkill.isCooltime = true;
		
		if(m_Animator) { m_Animator.SetInteger("Sk3", 1); }
		
		bool start = false;
		RaycastHit hit_info = new RaycastHit();
		bool look = false;
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill3")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!start) {
				m_Animator.SetInteger("Sk3", 2);
				start = true; }
			
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk3", 3); }
		
		float seconds = 0.1f;
		time = 0;
		look = false;
		
		Time.timeScale = 1;
		
		while(time < seconds)
		{
			time += Time.deltaTime;
			
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround"))) {
					look = true;
				}
			}
			
			if(look)
			{ LookAtSmooth(hit_info.point, 2000); }
			
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk3", 4); }
		
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill3_Atk")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		if(m_Animator) { m_Animator.SetInteger("Sk3", 0); }
		
		AddEnergy(-dbsk.UseEnergy.Value);
		
		isSkill = false;
	}
	
	public IEnumerator Skill4(NetworkConnector.SkillInfo lenSkill)
	{
		if(!isPossibleSkill()) { yield break; }
		
		DataBase.Skill dbsk = DB.Instance.GetSkill(lenSkill.itemid, lenSkill.level);
		
		if(m_energy < dbsk.UseEnergy.Value)
		{
			cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			yield break;
		}
		
		isSkill = true;
		
		cActor mon = Telrolin.FindNearMonster(this, transform.position, true);
		if(mon) {
			LookAt(mon.transform.position); }
		
		lenSkill.isCooltime = true;
		
		if(m_Animator) { m_Animator.SetInteger("Sk4", 1); }
		
		bool start = false;
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill4")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!start) {
				m_Animator.SetInteger("Sk4", 2);
				start = true; }
			
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk4", 3); }
		
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill4_Atk")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		if(m_Animator) { m_Animator.SetInteger("Sk4", 0); }
		
		AddEnergy(-dbsk.UseEnergy.Value);
		
		isSkill = false;
	}
	
	/// <summary>
	/// Slows time from 1 toward 0.2 by SmoothStep over the wind-up, throws the weapon at 50 percent
	/// of Skill5_throw, and waits for it to return.
	/// </summary>
	public IEnumerator Skill5(NetworkConnector.SkillInfo lenSkill)
	{
		if(!isPossibleSkill()) { yield break; }
		
		DataBase.Skill dbsk = DB.Instance.GetSkill(lenSkill.itemid, lenSkill.level);
		
		if(m_energy < dbsk.UseEnergy.Value)
		{
			cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			yield break;
		}
		
		isSkill = true;
		
		lenSkill.isCooltime = true;
		
		if(m_Animator) { m_Animator.SetInteger("Sk5", 1); }
		
		bool start = false;
		RaycastHit hit_info = new RaycastHit();
		bool look = false;
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill5")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!start) {
				m_Animator.SetInteger("Sk5", 2);
				start = true; }
			
			if(Input.GetMouseButtonDown(0))
			{
				if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast(ray, out hit_info, Mathf.Infinity, 1 << LayerMask.NameToLayer("PickGround"))) {
						look = true;
					}
				}
			}
			
			if(look)
			{ LookAtSmooth(hit_info.point, 3000); }
			
			Time.timeScale = Mathf.SmoothStep(1, dpad_stick_len, m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
			
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk5", 3); }
		
		Time.timeScale = 1;
		
		bool isBoomerang = false;
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill5_throw")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!isBoomerang)
			{
				if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
				{
					StartCoroutine(Skill5_boomerang(hit_info.point));
					isBoomerang = true;
				}
			}
			
			if(hit_info.point != Vector3.zero) {
				LookAtSmooth(hit_info.point, 3000); }
			
			yield return null;
		}
		
		while(isSkill5_boomerang)
		{
			yield return null;
		}
		
		if(m_Animator) { m_Animator.SetInteger("Sk5", 4); }
		
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill5_get")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		if(m_Animator) { m_Animator.SetInteger("Sk5", 0); }
		
		AddEnergy(-dbsk.UseEnergy.Value);
		
		isSkill = false;
	}
	
	bool isSkill5_boomerang;
	
	/// <summary>
	/// Clones the weapon, hides the original, and spins the clone around its Center along a spline
	/// from the elbow to the aim point and back. time grows by 0.75 per second, so the flight lasts
	/// about 1.33 seconds. Without an aim point it flies 3 units ahead.
	/// </summary>
	IEnumerator Skill5_boomerang(Vector3 pickpoint)
	{
		isSkill5_boomerang = true;
		
		GameObject weap = Instantiate(m_right_weapon.transform.parent.gameObject, m_right_weapon.transform.position, Quaternion.identity) as GameObject;
		
		
		
		if(weap)
		{
			MeshRenderer mesh = m_right_weapon.GetComponentInChildren<MeshRenderer>();
			mesh.enabled = false;
			
			weap.transform.rotation = transform.rotation;
			
			Transform center = Telrolin.FindTransform(weap.transform, new string[]{"Center"});
			center.parent = null;
			weap.transform.parent = center;
			
			cProjectile_skill5 proj = center.gameObject.AddComponent<cProjectile_skill5>();
			
			GameObject eff = cEffectBox.sThis.DrawEffectIndex(35, center, center, 5, true);
			
			Vector3 p1 = pickpoint;
			if(p1 == Vector3.zero)
			{
				p1 = m_bone_RightElbow.position + transform.forward*3;
				Telrolin.LOOG("아무것도 안찍음");
			}
			p1.y = m_bone_RightElbow.position.y;
			
			ArrayList pointArr = new ArrayList();
			pointArr.Add(m_bone_RightElbow.position);
			pointArr.Add(p1);
			pointArr.Add(m_bone_RightElbow.position);

			float time = 0;
			float dt = 0;
			
			while(time < 1)
			{
				float rot = -Time.smoothDeltaTime*2000;
				center.Rotate(0, rot, 0);
				
				Vector3 pos = Telrolin.LengthInterpSpline(pointArr, dt, 3);
				center.position = pos;
				
				time += Time.smoothDeltaTime*0.75f;
				dt = Telrolin.curve(9, time);
				yield return null;
			}
			
			pointArr.Clear();
			
			Destroy(center.gameObject);
			
			mesh.enabled = true;
		}
		
		isSkill5_boomerang = false;
	}
	
	/// <summary>
	/// Calls an arrow rain 1 unit ahead at 30 percent of the attack and waits until it ends.
	/// </summary>
	public IEnumerator Skill6(NetworkConnector.SkillInfo lenSkill)
	{
		if(!isPossibleSkill()) { yield break; }
		
		DataBase.Skill dbsk = DB.Instance.GetSkill(lenSkill.itemid, lenSkill.level);
		
		if(m_energy < dbsk.UseEnergy.Value)
		{
			cGUIMain.sThis.Draw_InGameMessage("[00ff00]"+Localization.Get("기력이 없습니다"));
			yield break;
		}
		
		isSkill = true;
		
		cActor mon = Telrolin.FindNearMonster(this, transform.position, true);
		if(mon) {
			LookAt(mon.transform.position); }
		
		lenSkill.isCooltime = true;
		
		if(m_Animator) { m_Animator.SetInteger("Sk6", 1); }
		
		bool start = false;
		float time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill6")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!start) {
				m_Animator.SetInteger("Sk6", 2);
				start = true; }
			
			yield return null;
		}
		
		Time.timeScale = 1;
		
		bool isAttack = false;
		if(m_Animator) { m_Animator.SetInteger("Sk6", 3); }
		
		time = 0;
		while(m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Skill6_Atk")) {
			if(time > 2) { break; }
			time += Time.deltaTime;
			yield return null; }
		
		while(m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			if(!isAttack){
				if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
				{
					StartCoroutine(Skill6_Arrow(transform.position + transform.forward * 1.0f));
					isAttack = true;
				}
			}
			
			yield return null;
		}
		
		while(isSkill6_Arrow)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		if(m_Animator) { m_Animator.SetInteger("Sk6", 0); }
		
		AddEnergy(-dbsk.UseEnergy.Value);
		
		isSkill = false;
	}
	
	bool isSkill6_Arrow;
	
	/// <summary>
	/// After 0.7 seconds, actors within 2 take damage and debuff 1100000454 every 0.2 seconds for 1
	/// second, five times in all. The effect is destroyed at 2 seconds.
	/// </summary>
	IEnumerator Skill6_Arrow(Vector3 pickpoint)
	{
		isSkill6_Arrow = true;
		
		Vector3 targetpos = transform.position;
		if(pickpoint == Vector3.zero)
		{
			targetpos = transform.position;
		}
		else
		{
			targetpos = pickpoint;
		}
		
		GameObject eff = Instantiate(cEffectBox.sThis.m_skill6_arrow, targetpos, Quaternion.identity) as GameObject;
		
		float total = 2;
		float atktime = 1;
		Destroy(eff, total);
		
		yield return new WaitForSeconds(0.7f);
		NetworkConnector.SkillInfo learn = cPlayerBox.FindSkill(901010110);
		
		float time = 0;
		while(time < atktime)
		{
			List<cActor> mons = Telrolin.FindNearActorList(this, targetpos, 2.0f, true);
			if(mons != null) {
				for(int i = 0; i < mons.Count; i ++ ) {
					cActor mon = mons[i];
					if(mon != null) {
						mon.DoDamageReceiver(cPlayerBox.GetSkill_damage(learn, this, mon), false, DamType.WEAKEN, DamEffType.NORMAL, this);
						mon.Debuff_Add(1100000454, this);
					}
				} }
			
			time += dpad_stick_len;
			yield return new WaitForSeconds(dpad_stick_len);
		}
		
		yield return new WaitForSeconds(total - atktime - 0.7f);
		
		isSkill6_Arrow = false;
	}
	
	public bool isMagnet;
	public float Magnet_dt;
	public float Magnet_sec;
	
	/// <summary>
	/// Restarts the timer. A running MagnetPlayer_post reads the reset fields, so calling again
	/// extends an active magnet.
	/// </summary>
	public void MagnetPlayer(float sec)
	{
		Magnet_dt = 0; Magnet_sec = sec;
		StartCoroutine(MagnetPlayer_post());
	}
	
	IEnumerator MagnetPlayer_post()
	{
		if(isMagnet){ yield break; }
		isMagnet = true;
		
		while(Magnet_dt < Magnet_sec)
		{
			Magnet_dt += Time.deltaTime;
			yield return null;
		}
		
		isMagnet = false;
	}
	
	// 무적 깜빡임
	public IEnumerator Protect(float time)
	{
		// Blinks the body and its parts every 0.1 seconds for the given time, so 3 seconds gives
		// 30 toggles. The player ends up visible.
		if(isProtect) { yield break; }
		isProtect = true;
		
		float sec = 0.1f;
		float t = 0;
		while(t < time)
		{
			bool vis = !m_SkinMeshRender.enabled;
			m_SkinMeshRender.enabled = vis;
			for(int i = 0; i < m_part.Length; i ++ ) {
				if(m_part[i].renderer) { m_part[i].renderer.enabled = vis; } }
			
			t += sec;
			yield return new WaitForSeconds(sec);
		}
		
		m_SkinMeshRender.enabled = true;
		for(int i = 0; i < m_part.Length; i ++ ) {
			if(m_part[i].renderer) { m_part[i].renderer.enabled = true; } }
		
		isProtect = false;
	}
	
	public override bool is_Skill() { return isSkill; }
	public override bool is_Attack1() { return isAttack1(); }
	public override bool is_Attack2() { return isAttack2(); }
	public override bool is_Attack4() { return isAttack4(); }
	public override bool is_Catch() { return isCatch; }
	
	/// <summary>
	/// Reads the live animator state, not the cached one, and matches any of the four block states.
	/// </summary>
	public override bool is_Defence()
	{
		int hash = m_Animator.GetCurrentAnimatorStateInfo(0).nameHash;
		if(hash == cMonsterBox.sThis.m_defence) { return true; }
		if(hash == cMonsterBox.sThis.m_defence2) { return true; }
		if(hash == cMonsterBox.sThis.m_defence3) { return true; }
		if(hash == cMonsterBox.sThis.m_defence4) { return true; }
		return false;
	}
	
	public override bool is_Tumble() { return isRoll; }
	
	public override void AddHealth(float val, bool absolute = false)
	{
		// The invincible flag keeps health full. Otherwise val is added, or set when absolute is
		// true. The result is clamped to 0..max and the HUD ratio is updated.
		if(DarkLord.isInvincible) { m_health = m_health_max; }
		else
		{
			if(absolute) { m_health = val; }
			else { m_health += val; }
			
			if(val > 0) { cGUIMain.sThis.DrawEff_HP_up(); }
		}
		
		m_health = Mathf.Clamp(m_health, 0, m_health_max);
		
		if(cGUIMain.sThis) { cGUIMain.sThis.SetHealth(this, m_health / m_health_max); }
	}
	
	public void AddEnergy(float val, bool absolute = false)
	{
		// Works like AddHealth, but invincibility fills energy only for the local player.
		if(DarkLord.isInvincible && isPlayer()) { m_energy = m_energy_max; }
		else
		{
			if(absolute) { m_energy = val; }
			else { m_energy += val; }
			
			if(val > 0) { cGUIMain.sThis.DrawEff_Energy_up(); }
		}
		
		m_energy = Mathf.Clamp(m_energy, 0, m_energy_max);
		
		if(cGUIMain.sThis) { cGUIMain.sThis.SetEnergy(this, m_energy / m_energy_max); }
	}
	
	public void DoHealthUp(float val)
	{
		AddHealth(val);
		Healthbar_reload();
		nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position, Color.green);
	}
	
	public void DoEnergyUp(float val)
	{
		AddEnergy(val);
		nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position, Color.blue);
	}
	
	Transform giveupItems_mat;
	
	/// <summary>
	/// Shows the warning of drops that will be lost, filled by SetItemScroll.
	/// </summary>
	void GiveUpItems()
	{
		giveupItems_mat = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, new string[]{"Pop_GiveUpItemWarning"});
		giveupItems_mat.gameObject.SetActive(true);
		SetItemScroll();
	}
	
	/// <summary>
	/// Builds the list of drops. Gold comes first, as item 302010101 with the amount in PackId.
	/// Equipment follows, each piece on its own. Other items come last, merged by id with their
	/// counts summed.
	/// </summary>
	public void SetItemScroll()
	{
		List<NetworkConnector.DropItem> arr = new List<NetworkConnector.DropItem>();
		
		if(Droptem.m_TotalGold > 0) {
			NetworkConnector.DropItem gold = new NetworkConnector.DropItem();
			gold.ItemCnt = 0;
			gold.ItemId = 302010101;
			gold.PackId = Droptem.m_TotalGold.ToString();
			gold.Grade = 0;
			
			arr.Add(gold); }
		
		for(int i = 0; i < Droptem.m_TotalDrop.Count; i ++ )
		{
			if(cMyEquip.isEquipItem((int)Droptem.m_TotalDrop[i].ItemId))
			{
				NetworkConnector.DropItem d1 = new NetworkConnector.DropItem();
				d1.ItemCnt = Droptem.m_TotalDrop[i].ItemCnt;
				d1.ItemId = Droptem.m_TotalDrop[i].ItemId;
				d1.PackId = Droptem.m_TotalDrop[i].PackId;
				d1.Grade = Droptem.m_TotalDrop[i].Grade;
				
				arr.Add(d1);
			}
		}
		
		for(int i = 0; i < Droptem.m_TotalDrop.Count; i ++ )
		{
			if(!cMyEquip.isEquipItem((int)Droptem.m_TotalDrop[i].ItemId))
			{
				if(cGUIStoryResult.isOverlap(arr, Droptem.m_TotalDrop[i].ItemId) == false)
				{
					NetworkConnector.DropItem d2 = new NetworkConnector.DropItem();
					d2.ItemCnt = (ushort)(cGUIStoryResult.GetItemCount(Droptem.m_TotalDrop, Droptem.m_TotalDrop[i].ItemId));
					d2.ItemId = Droptem.m_TotalDrop[i].ItemId;
					d2.PackId = Droptem.m_TotalDrop[i].PackId;
					d2.Grade = Droptem.m_TotalDrop[i].Grade;
					
					arr.Add(d2);
				}
			}
		}
		
		Transform root = Telrolin.FindTransform(giveupItems_mat, new string[]{"Scroll View"});
		StartCoroutine(ItemScrollSequence(root, arr));
	}
	
	/// <summary>
	/// Rebuilds the scroll's icons, with the gold label larger. One frame later it enables the grid
	/// and resets the scroll position.
	/// </summary>
	IEnumerator ItemScrollSequence(Transform root, List<NetworkConnector.DropItem> dropArr) {
		
		Telrolin.Destroy_Child(root);
		
		for(int i = 0; i < dropArr.Count; i ++ ) {
			if(root == null) { break; }
			GameObject scrollobj = NGUITools.AddChild(root.gameObject, cGUI.sThis.Icon_normal);
			
			if(dropArr[i].ItemId == 302010101) {
				Telrolin.Icon_Normal(scrollobj.transform, dropArr[i].ItemId, dropArr[i].Grade, 1, 0, 50, dropArr[i].PackId, 0, false, false);
				UILabel lab = Telrolin.Find_UILabel(scrollobj.transform, new string[]{"Label"});
				lab.fontSize = 30; }
			else if(dropArr[i].ItemCnt <= 1) {
				Telrolin.Icon_Normal(scrollobj.transform, dropArr[i].ItemId, dropArr[i].Grade, 1, 0, 50); }
			else {
				Telrolin.Icon_Normal(scrollobj.transform, dropArr[i].ItemId, dropArr[i].Grade, 1, 0, 50, ""+dropArr[i].ItemCnt); }
			
			scrollobj.AddComponent<UIDragScrollView>();
			
			nui_click click = scrollobj.AddComponent<nui_click>();
			click.m_drop = dropArr[i];
			
			BoxCollider collider = scrollobj.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			collider.size = new Vector3(74, 74, 1);
		}
		
		yield return null;
		
		root.GetComponent<UIGrid>().enabled = true;
		root.GetComponent<UIScrollView>().ResetPosition();
	}
}
