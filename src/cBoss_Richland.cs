/*
 * Extends the Regor boss with four health-based attack patterns, scripted projectile volleys, a
 * warp away from a close target and a dash-in electric attack. Update runs UpdateAttack,
 * UpdateSummonMonster and UpdateWarp. UpdateAttack maps the health fraction to a pattern. On each
 * threshold crossing it first runs the PatternChange coroutine, during which patterns pause and
 * normal damage is ignored. Patterns only set animator flags; the animation events then call
 * Event_Attack___Normal. Indices 1 and 3 look up named effect objects in the scene and fire
 * cProjectile_richland shots from their child transforms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class cBoss_Richland : cBoss_Regor 
{
	private float richbossdelay0 = 0;
	private float richbossdelay1 = 0;
	
	/// <summary>
	/// True while PatternChange runs; it blocks pattern attacks and normal damage.
	/// </summary>
	private bool isPatternChange = false;
	/// <summary>
	/// Counts pattern changes already done, from 0 up to 3. Each health band compares it to its own
	/// number so its change runs only once.
	/// </summary>
	private int PatternIndex = 0;
	
	public cBoss_Richland()
	{
	}
	
	private void Awake() 
	{
		this.m_targetActor			= Player.sThis;
		
		this.Bone_init();
		this.RagDoll_init();
		this.RagDoll_visible(false);

		this.charType				= CharType.BOSS1;
		
		this.gameObject.layer		= LayerMask.NameToLayer("CreatureBoss");

		//공격반복 빈도 특수화
		AtkFrequency			= 2.0f;
		// The four attack timers get periods of 2, 4, 2 and 4, set before base.Awake runs.
		AtkFrequency2			= 4.0f;
		AtkFrequency3			= 2.0f;
		AtkFrequency4			= 4.0f;

		base.Awake();
	}
	
	public override void Event_Attack___Normal(int index)
	{
		if(null == m_targetActor)	return;
		if(isDeath())					return;

		var target_diff	= m_targetActor.transform.position - transform.position;
		var angle		= Vector3.Angle(transform.forward, target_diff);
		var distance	= Vector3.Distance(m_targetActor.transform.position, transform.position);

		Telrolin.LOOG("Richland 공격", index);

		if(index == 0){
			if(distance < 2.5f && angle < 90){
				m_targetActor.DoDamageReceiver(GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
			}
		}
		else if(index == 1){
			StartCoroutine(Atk1());
		}
		else if(index == 2){
			// Index 2 has no facing test: any target within 2.8 units takes ten times the monster
			// damage.
			if(distance < 2.8f){
				m_targetActor.DoDamageReceiver(GetMonsterDamage(this, m_targetActor) * 10, false, DamType.IMPACT, DamEffType.NORMAL, this);
			}
		}
		else if(index == 3){
			StartCoroutine(Atk3());
		}
	}
	
	IEnumerator Atk1()
	{
		// Fires only if an instance of the Atk3 circle effect exists. Shots leave from its "init"
		// child along that child's forward, turned by a random value in [-20, 20] through
		// cMath.Rotate4.
		GameObject mCircle		= GameObject.Find("EFF_Boss_Richland_Atk3(Clone)");
		if(mCircle){
			var center				= Telrolin.FindTransform(mCircle.transform, "init");
			var firepos				= center.position;
			// Three shots, 0.3 seconds apart; a failed Instantiate skips both the shot and its
			// wait.
			for(int i=0; i<3; ++i)
			{
				GameObject proj		= Instantiate(cEffectBox.sThis.m_eff[60], firepos, transform.rotation) as GameObject;
				if(proj){
					var pro			= proj.GetComponent<cProjectile_richland>();
					Vector3 rnd		= cMath.Rotate4(center.forward, Random.Range(-20f, 20f));
					pro.Set(firepos, rnd, this);
					yield return new WaitForSeconds(0.3f);
				}
			}
		}
	}

	IEnumerator Atk3()
	{
		// The three vertical panel children of the Atk4 effect act as emitters. Each fires along
		// its negative up axis, turned by a random value in [-50, 50].
		GameObject mCircle		= GameObject.Find("EFF_Boss_Richland_Atk4(Clone)");
		if(mCircle){
			var dir1				= Telrolin.FindTransform(mCircle.transform, "VerticalPanelDefault1");
			var dir2				= Telrolin.FindTransform(mCircle.transform, "VerticalPanelDefault2");
			var dir3				= Telrolin.FindTransform(mCircle.transform, "VerticalPanelDefault3");

			// Five rounds of three shots with 0.25 seconds after each round, 15 projectiles in
			// total.
			for(int i=0; i<5; ++i)
			{
				{
					GameObject proj		= Instantiate(cEffectBox.sThis.m_eff[60], dir1.position, transform.rotation) as GameObject;
					if(proj){
						var pro			= proj.GetComponent<cProjectile_richland>();
						Vector3 rnd		= cMath.Rotate4(-dir1.up, Random.Range(-50f, 50f));
						pro.Set(dir1.position, rnd, this);
					}
				}
				{
					GameObject proj		= Instantiate(cEffectBox.sThis.m_eff[60], dir2.position, transform.rotation) as GameObject;
					if(proj){
						var pro			= proj.GetComponent<cProjectile_richland>();
						Vector3 rnd		= cMath.Rotate4(-dir2.up, Random.Range(-50f, 50f));
						pro.Set(dir2.position, rnd, this);
					}
				}
				{
					GameObject proj		= Instantiate(cEffectBox.sThis.m_eff[60], dir3.position, transform.rotation) as GameObject;
					if(proj){
						var pro			= proj.GetComponent<cProjectile_richland>();
						Vector3 rnd		= cMath.Rotate4(-dir3.up, Random.Range(-50f, 50f));
						pro.Set(dir3.position, rnd, this);
					}
				}

				yield return new WaitForSeconds(0.25f);
			}
		}
	}

	public override void Event_Attack___Start(int index)
	{

	}

	void Update()
	{
		if( m_rbody && m_rbody.mass != 5.0f)
			m_rbody.mass = 5.0f;

		ck_Deadzone(); 
		UpdateAttack();
		UpdateSummonMonster();
		UpdateWarp();
	}

	void UpdateSummonMonster(){
		if(!isDeath()){
			// Uses the same reinforcement rule and random-point search as the base boss, but on a
			// 3.0 period, and both position spawns use the archer prefab name.
			if(Telrolin.delay2(ref richbossdelay0, 3.0f)){
				if(1== cStageWave.sThis.monsterCount){
					//소환할 몹이 2가지임
					if(Spawner.sThis.spawnpoint_way.Length>0){
						StartCoroutine(Spawner.sThis.SpawningWaySummon("Act_Monster_Soldier", m_level));
						StartCoroutine(Spawner.sThis.SpawningWaySummon("Act_Monster_SoldierArcher", m_level));
					}
					else{
						Vector3 ranpos;
						int count=0;
						while(true){
							ranpos		= GetPos() + cMath.RandomCircle2(5.0f);
							if(Telrolin.isPointInEdge(ranpos))	break;
							if(count>100)	break;
							count++;
						}
						StartCoroutine(Spawner.sThis.SpawningPosSummon("Act_Monster_SoldierArcher", ranpos, m_level));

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

	void UpdateWarp(){
		DoWarp();
	}

	void DoWarp()
	{
		if(null == m_targetActor)		return;
		// 던젼같은 곳에서는 워프하지 말자
		if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY){
			return;
		}

		// Distance is measured from the animator root position. A target closer than 1.5 units,
		// while not attacking or dead, triggers a warp at most once per 1.0 delay2 period.
		float dis			= Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition);
		
		if(!isAttack()){
			if(!isDeath()){
				if(dis < 1.5f){
					if(Telrolin.delay2(ref richbossdelay1, 1.0f)){
						GameObject[] points		= GameObject.FindGameObjectsWithTag("warp_point");
						// Maps each warp point's distance to the target onto the point's index, so
						// the points can be walked from nearest to farthest.
						Dictionary<float, int>	sorter	= new Dictionary<float, int>();
						for(int i=0; i<points.Length; ++i ){
							var dis2 = Vector3.Distance(points[i].transform.position, m_targetActor.transform.position);
							sorter.Add(dis2, i);
						}

						// If no position in the order matches, such as a single point with randSel
						// 2, selId stays 0.
						int selId = 0;						
						int count = 0;
						// With int bounds the upper bound of Random.Range is excluded, so randSel
						// is 1 or 2 and the farthest or second-farthest point is chosen. Example:
						// with 5 points and randSel 2 the loop stops at count 3, the fourth in
						// ascending order.
						int randSel = Random.Range(1, 3);
						foreach(var i in sorter.OrderBy(ky=>ky.Key)){
							if(count == (sorter.Count-randSel)){
								selId = i.Value;
								break;
							}
							count++;
						}

						Vector3 warpPos			= points[selId].transform.position;
						StartCoroutine(Warp_post(warpPos));
					}
				}
			}
		}
	}
	
	IEnumerator Warp_post(Vector3 pos)
	{
		// Root motion is off so the rigidbody velocity moves the boss, and the Ghost layer is used
		// for the dash; both are restored after the loop.
		m_Animator.SetInteger("Warp", 1);
		StartCoroutine(Draw_ObjTrail(1.0f, 1.0f, 0.03f));
		gameObject.layer		= LayerMask.NameToLayer("Ghost");
		m_Animator.applyRootMotion = false;

		float	 dt				= 0;

		// Dashes at 25 units per second toward the point until within 1 unit, or until 3 seconds
		// of frame time have passed.
		while(dt < 3.0f){
			float dis			= Vector3.Distance(pos, m_Animator.rootPosition);
			if(dis > 1.0f){
				LookAt(pos);
				m_rbody.velocity = transform.forward * 25.0f;
			}
			else{
				break;
			}
			dt			+= Time.deltaTime;
			yield return null;
		}

		m_Animator.applyRootMotion = true;
		m_Animator.SetInteger("Warp", 0);
		gameObject.layer		= LayerMask.NameToLayer("CreatureBoss");

		LookAt(m_targetActor.transform.position);
		// Right after a warp, both ranged timers are set to 0.2 below their periods instead of the
		// zero that ResetAtkFrequency gives.
		AtkFrequency2_dt		= AtkFrequency2 - 0.2f;
		AtkFrequency4_dt		= AtkFrequency4 - 0.2f;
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
					// Turns at rate 700 during Atk02, Atk04 and idle.
					if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk02){
						LookAtSmooth(m_targetActor.transform.position, 700);
					}
					else if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk04){
						LookAtSmooth(m_targetActor.transform.position, 700);
					}
					else if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0){
						LookAtSmooth(m_targetActor.transform.position, 700);
					}
				}
			}

			if(!isAttack()){
				
				// Health fraction picks the band: above 0.75 is A, above 0.5 is B, above 0.25 is
				// C, above 0 is D. Example: 600 of 1000 gives 0.6. With PatternIndex 0 the change
				// runs first, and B attacks start once isPatternChange clears.
				float per	= m_health / m_health_max;
				if(per > 0.75f){
					AtkPattern_A();
				}
				else if(per > 0.5f){
					if(PatternIndex == 0){
						StartCoroutine(PatternChange());
					}
					else if(!isPatternChange){
						AtkPattern_B();
					}
				}
				else if(per > 0.25f){
					if(PatternIndex == 1){
						StartCoroutine(PatternChange());
					}
					else if(!isPatternChange){
						AtkPattern_C();
					}
				}
				else if(per > 0.0f){
					if(PatternIndex == 2){
						StartCoroutine(PatternChange());
					}
					else if(!isPatternChange){
						AtkPattern_D();
					}
				}
			}

		}
	}

	IEnumerator PatternChange()
	{
		// Guards against a second concurrent run. PatternIndex is incremented before the first
		// yield, so from the next frame the band takes its else branch.
		if(isPatternChange)							yield break;
		
		isPatternChange		= true;
		PatternIndex++;

		m_Animator.SetBool("PatternChange", true);
		
		// 애니메이션 도착대기
		float dt	= 0;
		// Waits up to about 2 seconds for the animator to reach the change state, then clears the
		// flag so the change does not trigger again.
		while(!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Boss_Richland_PatternChange")){
			if(dt > 2)		break;
			dt		+= Time.deltaTime;
			yield return null;
		}
		
		// 공격 트리거 off하기
		m_Animator.SetBool("PatternChange", false);
		
		// 애니메이션 끝날때까지 기다림
		dt = 0;
		// Then waits until the state's normalized time reaches 1, again capped near 2 seconds,
		// before patterns and damage resume.
		while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f){
			if(dt > 2.0f)				break;
			dt				+= Time.deltaTime;
			yield return null;
		}

		isPatternChange = false;
	}

	void AtkPattern_A()
	{
		// Pattern A starts melee in range on the AtkFrequency timer and Attack2 on the
		// AtkFrequency2 timer unless silenced. Every attack started zeroes all four timers.
		if(Telrolin.delay2(ref AtkFrequency_dt, AtkFrequency))		{
			if(Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance){
				m_Animator.SetBool("Attack", true);
				ResetAtkFrequency();
			}
		}
		if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2)){
			if(!isState_silence){
				m_Animator.SetBool("Attack2", true);
				ResetAtkFrequency();
			}
		}
	}

	void AtkPattern_B()
	{
		bool isInEdge = false;
		// Silence counts as in range, so a silenced boss only uses melee.
		if(Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance){
			isInEdge = true;
		}

		if(isState_silence){
			isInEdge = true;
		}

		// 공격범위에 있으면 공격1발
		if(isInEdge){
			if(Telrolin.delay2(ref AtkFrequency_dt, AtkFrequency)){
				m_Animator.SetBool("Attack", true);
			}
		}

		// Out of range, Attack2 and Attack4 share AtkFrequency2_dt. Whenever the shared counter is
		// a multiple of 3, the next ranged turn becomes Attack4.
		if(!isInEdge && AtkSequence() == 0){
			if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2)){
				m_Animator.SetBool("Attack2", true);
				if(AtkSequence0_count%3 == 0){
					AtkSequence_id = 1;
				}
				AtkSequence0_count++;
			}
		}

		if(!isInEdge && AtkSequence() == 1){
			if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2)){
				m_Animator.SetBool("Attack4", true);
				AtkSequence_id = 0;
				AtkSequence1_count++;
			}
		}
	}

	void AtkPattern_C()
	{
		bool isInEdge = false;
		if(Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance){
			isInEdge = true;
		}

		if(isState_silence){
			isInEdge = true;
		}

		// 공격범위에 있으면 공격1발
		if(isInEdge){
			if(Telrolin.delay2(ref AtkFrequency_dt, AtkFrequency)){
				m_Animator.SetBool("Attack", true);
			}
		}

		// Pattern C drops the sequence and uses Attack4 for every ranged attack.
		if(!isInEdge){
			if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2)){
				m_Animator.SetBool("Attack4", true);
			}
		}
	}

	void AtkPattern_D()
	{
		bool isInEdge = false;
		if(Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance){
			isInEdge = true;
		}

		if(isState_silence){
			isInEdge = true;
		}

		// 공격범위에 있으면 공격1발
		if(isInEdge){
			if(Telrolin.delay2(ref AtkFrequency_dt, AtkFrequency)){
				m_Animator.SetBool("Attack", true);
			}
		}

		if(!isInEdge && AtkSequence() == 0){
			if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2)){
				m_Animator.SetBool("Attack4", true);
				// Whenever the counter is a multiple of 4, the next ranged turn runs
				// AtkElectricCircle.
				if(AtkSequence0_count%4 == 0){
					AtkSequence_id = 1;
				}
				AtkSequence0_count++;
			}
		}

		if(!isInEdge && AtkSequence() == 1){
			if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2)){
				StartCoroutine(AtkElectricCircle());
			}
		}
	}

	IEnumerator AtkElectricCircle()
	{
		// Attack3 value 1 starts the approach and value 2 the strike. Root motion is off while the
		// rigidbody closes in at 15 units per second, until within 1.5 units or after 2 seconds.
		m_Animator.SetInteger("Attack3", 1);
		m_Animator.applyRootMotion = false;
		
		float dt = 0;
		// 플레이어에 가깝게 가야한다
		while(dt < 2.0f){
			float dis			= Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition);
			if(dis > 1.5f){
				LookAt(m_targetActor.transform.position);
				m_rbody.velocity = transform.forward * 15.0f;
			}
			else{
				break;
			}
			dt			+= Time.deltaTime;
			yield return null;
		}

		m_Animator.applyRootMotion = true;
		m_Animator.SetInteger("Attack3", 2);

		// The return to sequence 0 happens only when the coroutine finishes.
		AtkSequence_id = 0;
		AtkSequence1_count++;

	}

	public override void Damage(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
	{
		// Unlike DamageBoss, this version never retargets, ignores hits while the pattern change
		// state plays, and always uses the NORMAL effect outside ice.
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

		// 특수 애니메이션
		if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Boss_Richland_PatternChange")){
			return;
		}


		// 얼음 상태이면, 강제로 얼음 디버프가 터짐
		if(isState_ice){
			DoDamage(offence, val, isCritical, DamEffType.Ice);
			if(isDeath()){
				GetComponent<cDebuff_ice>().Close();
			}
		}
		else{
			// Both the Defence flag and a running PatternChange block the damage, but the push
			// below still applies.
			if(!this.m_Animator.GetBool("Defence"))
				if(!isPatternChange)
					DoDamage(offence, val, isCritical, DamEffType.NORMAL);
		}

		Vector3 forceVec	 = Vector3.Normalize(offence.transform.position - this.transform.position);
		if(isDeath()){
			StartCoroutine(m_mover.ForcePush(forceVec, -5000, 3000));
		}
		else{
			StartCoroutine(m_mover.ForcePush(forceVec, -500, -0.1f));
		}
	}
}
