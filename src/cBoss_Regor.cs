/*
 * Drives a boss creature that chooses melee, ranged and a periodic third attack by setting
 * animator flags, summons soldier reinforcements, and sends incoming hits through its own damage
 * handling. Each frame, Update runs UpdateAttack and UpdateSummonMonster. The animation clips
 * later call Event_Attack___Normal with an index, which applies the actual hit or spawns a
 * projectile. Damage forwards to DamageBoss, which may retarget to the attacking player before
 * DoDamage lowers health and DoDeath tears the boss down. Subclasses reuse AtkSequence_id and the
 * two counters for their own attack cycles.
 */
using UnityEngine;

public class cBoss_Regor : cCreature 
{
	private float bossdelay0 = 0;
	/// <summary>
	/// 0 selects the regular melee or ranged cycle and 1 selects the Attack3 follow-up; silence
	/// forces it back to 0.
	/// </summary>
	public int AtkSequence_id = 0;
	/// <summary>
	/// Starts at 1 and is advanced on every regular attack trigger, so the modulo checks fire on
	/// the third, sixth and later triggers.
	/// </summary>
	protected int AtkSequence0_count = 1;
	protected int AtkSequence1_count = 1;
	public cBoss_Regor()
	{
	}
	
	/// <summary>
	/// The target is set to the player and the bones and a hidden ragdoll are prepared before base
	/// initialisation. NameToLayer returns -1 if the layer name is not defined in the project.
	/// </summary>
	private void Awake() 
	{
		this.m_targetActor			= Player.sThis;
		
		this.Bone_init();
		this.RagDoll_init();
		this.RagDoll_visible(false);

		this.charType				= CharType.BOSS1;
		
		this.gameObject.layer		= LayerMask.NameToLayer("CreatureBoss");

		base.Awake();
	}
	
	public override void Event_Attack___Normal(int index)
	{
		if(null == m_targetActor)	return;
		if(isDeath())					return;

		// The angle is measured between the boss's facing and the offset to the target, so angle <
		// 90 means the target is in the front half.
		var target_diff	= m_targetActor.transform.position - transform.position;
		var angle		= Vector3.Angle(transform.forward, target_diff);
		var distance	= Vector3.Distance(m_targetActor.transform.position, transform.position);

		Telrolin.LOOG("Regor 공격", index);

		// Index 0 lands only within 2.5 units and in front of the boss; index 2 uses the same test
		// with 1.5 times the damage.
		if(index == 0){
			if(distance < 2.5f && angle < 90){
				m_targetActor.DoDamageReceiver(GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
			}
		}
		else if(index == 1){
			// Index 1 spawns the boss projectile at the boss's position and facing, and passes
			// this boss as the last argument of Set.
			GameObject projGo	= Instantiate(cEffectBox.sThis.m_bossRegor_proj, transform.position, transform.rotation) as GameObject;
			if(projGo){
				var proj		= projGo.GetComponent<cProjectile_100boss>();
				proj.Set(transform.position, transform.forward, this);
			}
		}
		else if(index == 2){
			if(distance < 2.5f && angle < 90){
				m_targetActor.DoDamageReceiver(GetMonsterDamage(this, m_targetActor) * 1.5f, false, DamType.IMPACT, DamEffType.NORMAL, this);
			}
		}

	}

	public override void Event_Attack___Start(int index)
	{

	}

	void Update()
	{
		// Re-applied every frame, so any other change to the rigidbody mass is set back to 5.
		if( m_rbody && m_rbody.mass != 5.0f)
			m_rbody.mass = 5.0f;
		ck_Deadzone(); 
		UpdateAttack();
		UpdateSummonMonster();
	}

	void SetTargetPlayer()
	{
		Telrolin.drawCube(Player.sThis.transform.position);
		m_targetActor		= Player.sThis;
		m_Aibase.SetTargetActor();
	}

	void UpdateSummonMonster(){
		if(!isDeath()){
			// Summoning is gated by Telrolin.delay2 on bossdelay0 with a 2.0 period, and goes
			// ahead only while cStageWave counts exactly one monster.
			if(Telrolin.delay2(ref bossdelay0, 2.0f)){
				if(1== cStageWave.sThis.monsterCount){
					//소환할 몹이 2가지임
					if(Spawner.sThis.spawnpoint_way.Length>0){
						StartCoroutine(Spawner.sThis.SpawningWaySummon("Act_Monster_Soldier", m_level));
						StartCoroutine(Spawner.sThis.SpawningWaySummon("Act_Monster_SoldierArcher", m_level));
					}
					else{
						Vector3 ranpos;
						int count=0;
						// Samples points in a 5-unit circle around the boss until isPointInEdge
						// accepts one. After 102 samples (count 0 to 101) it stops, and the last
						// sample is used even if it was rejected.
						while(true){
							ranpos		= GetPos() + cMath.RandomCircle2(5.0f);
							if(Telrolin.isPointInEdge(ranpos))	break;
							if(count>100)	break;
							count++;
						}
						StartCoroutine(Spawner.sThis.SpawningPosSummon("Act_Monster_Soldier", ranpos, m_level));

						count=0;
						while(true){
							ranpos		= GetPos() + cMath.RandomCircle2(5.0f);
							if(Telrolin.isPointInEdge(ranpos))	break;
							if(count>100)	break;
							count++;
						}
						StartCoroutine(Spawner.sThis.SpawningPosSummon("Act_Monster_SoldierArcher", ranpos, m_level));
					}
				}
			}
		}
	}

	void UpdateAttack()
	{
		if(isDeath())						return;
		if(m_targetActor == null)		return;
		if(m_targetActor.isDeath())		return;
		if(isFloating)					return;		// 볼이 잡아준 상태가 되면 리턴!
		if(isHang)						return;

		if(m_Aibase.m_type == AIBase.TargetType.tActor){
			if(!isStop_delay){
				if(!isFreeze){
					// Turns toward the target at rate 300 only while idle, so a playing attack
					// keeps its direction.
					if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0){
						LookAtSmooth(m_targetActor.transform.position, 300);
					}
				}
			}

			if(!isAttack()){
				if(isState_silence)	AtkSequence_id = 0;
				
				// Sequence 0 uses one shared timer. A target closer than targetChangeTolerance
				// gets melee; a farther target gets Attack2 unless the boss is silenced.
				if(AtkSequence() == 0){
					if(Telrolin.delay2(ref AtkFrequency_dt, AtkFrequency))	
					{
						// 플레이머가 공격범위 안, 밖냐에 따라 나눠진다
						if(Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance){
							m_Animator.SetBool("Attack", true);
						}
						else{
							if(!isState_silence){
								m_Animator.SetBool("Attack2", true);
							}
						}

						// With the counter starting at 1, counts 1 and 2 do nothing. Count 3 sets
						// AtkSequence_id to 1, and the counter becomes 4.
						if(AtkSequence0_count%3 == 0){
							AtkSequence_id = 1;
						}
						AtkSequence0_count++;
					}		
				}

				// Sequence 1 plays Attack3 with an object trail on the AtkFrequency2 timer, then
				// returns to sequence 0.
				if(AtkSequence() == 1 && !isState_silence){
					if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2))	
					{
						m_Animator.SetBool("Attack3", true);
						StartCoroutine(Draw_ObjTrail(2.0f, 1.0f, 0.03f));
						AtkSequence_id = 0;
						AtkSequence1_count++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Compares the layer-0 state hash with the four attack states held by cMonsterBox.
	/// UpdateAttack uses it to avoid starting an attack while one is playing.
	/// </summary>
	public bool isAttack() {
		if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk01)	return true;
		if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk02)	return true;
		if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk03)	return true;
		if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk04)	return true;
		return false;
	}

	public int AtkSequence() {
		return AtkSequence_id;
	}

	/// <summary>
	/// The chained assignment zeroes all four attack timers at once.
	/// </summary>
	protected void ResetAtkFrequency()
	{
		this.AtkFrequency_dt	= 
		this.AtkFrequency2_dt	= 
		this.AtkFrequency3_dt	= 
		this.AtkFrequency4_dt	= 0.0f;
	}

	public override void Damage(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
	{
		DamageBoss(val, isCritical, type, effType, offence);
	}
	// 보스몬스터는 다시 살아나지 않기 때문에, 공격도 받지 않는다
	protected void DamageBoss(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
	{
		if(isDeath()){
			DrawDamageEff(effType);
			StartCoroutine(whiteMat());
			return;
		}

		if(type == DamType.Miss)
		{
			if(m_bone_MiddleSpine)
			{
				nui_DamageNumber.sThis.DrawNumber(-99999, m_bone_MiddleSpine.position, Color.gray);
			}
			return;
		}

		// 누가 보스를 때렸다!
		// 실제로 데미지를 주기 전에, 보스의 타겟을 체크
		// 타겟을 바꿀지 말지는, AIBase 에서 결정한다
		// AIBase 에서 결정하기 위해서는, 타겟액터를 알려줘야 한다
		if(offence && offence.charType == CharType.PLAYER){
			// Only a player attacker replaces the target; any other attacker leaves the target
			// unchanged.
			this.m_targetActor		= offence;
			this.m_Aibase.SetTargetActor();
		}

		// 얼음 상태이면, 강제로 얼음 디버프가 터짐
		// 주의, Vector3.Normalize이거 2개 존재하니 헷갈리지 말것
		if(isState_ice){
			DoDamage(offence, val, isCritical, DamEffType.Ice);
			if(isDeath()){
				GetComponent<cDebuff_ice>().Close();
			}
		}
		else{
			// A true Defence bool on the animator blocks the damage, though the push below still
			// applies.
			if(!this.m_Animator.GetBool("Defence"))
				DoDamage(offence, val, isCritical, effType);
		}

		if(offence){
			// The push runs along the unit vector from the boss to the attacker. A killing hit
			// passes different ForcePush arguments than a hit the boss survives.
			Vector3 forceVec	 = Vector3.Normalize(offence.transform.position - this.transform.position);
			if(isDeath()){
				StartCoroutine(m_mover.ForcePush(forceVec, -5000, 3000));
			}
			else{
				StartCoroutine(m_mover.ForcePush(forceVec, -500, -0.1f));
			}
		}
	}
	
	public override void DoDamage(cActor offence, float val, bool isCritical, DamEffType effType)
	{
		// The death check runs last, so the killing hit still refreshes the bar and draws its
		// number.
		this.AddHealth(-val, false);

		Healthbar_reload();

		DrawDamageEff(effType);

		StartCoroutine(whiteMat());
		
		nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position, Color.yellow);
		
		if(isCritical){
			cGUIMain.sThis.DrawEff_Critical();
		}
		
		if(isDeath()){
			DoDeath();
		}
	}
	
	public void DoDeath()
	{
		// Uses the Ghost layer after death, clears all monsters except in INFINITY mode, removes
		// the health bar, and finishes through the base DoDeath with 10.0f.
		gameObject.layer		= LayerMask.NameToLayer("Ghost");

		if(cStageWave.sThis.m_gameMode != cStageWave.GAMEMODE.INFINITY){
			cMonsterBox.sThis.KillMonsters();
		}

		Destroy(m_healthbar);

		DoDeath(10.0f);
	}
}
