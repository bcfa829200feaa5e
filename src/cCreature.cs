/*
 * Runs one monster actor on top of cActor, from setup through combat, falling off edges and death.
 * Awake wires the AI, bones, a hidden ragdoll and a leader election, and Init finishes setup a
 * frame later. SetState loads the monster's database rows and scales its stats by stage rates.
 * Update drives attack decisions, while FixedUpdate follows the ragdoll, runs the fall and hang
 * coroutines and, behind a delay2 timer, refreshes the leader, the target and occasional AI moves.
 * DoDeath runs once per creature: it hands on leadership, updates wave counts and scores, drops
 * loot and destroys the object after a delay. All creatures share one static LeaderActor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cCreature : cActor
{
	/// <summary>
	/// Because &lt;&lt; binds tighter than |, this is (1&lt;&lt;13)|(1&lt;&lt;10), a mask of layers
	/// 13 and 10 (value 9216). CircleMove and UpdateBlockcheck cast their line-of-sight rays toward
	/// the target against it.
	/// </summary>
	LayerMask laser = 1 << 13 | 1 << 10;
	
	/// <summary>
	/// Set only through DeputeLeader. A leading CHAR0 lunges harder in Event_Attack___Start and
	/// skips the 65% roll in UpdateAttack. A leading ARCHER0 backs away from a close target in
	/// UpdateLeader.
	/// </summary>
	public bool m_isLeader = false;
    private GameObject debug_obj;
    private Rigidbody m_ragdoll_MiddleSpine_rigidbody;


    /// <summary>
    /// These three rows are fetched on the first SetState call and reused on every later call, so
    /// later calls only re-derive stats from the cached rows.
    /// </summary>
    private DataBase.Item mon_item = null;
    private DataBase.Monster mon_monster = null;
    private DataBase.MonsterAbility mon_ab = null;

    /// <summary>
    /// Guards DoDeath so the kill counts, scoring and destroy calls happen only once, even if
    /// several hits report death.
    /// </summary>
    private bool isDoingDeath = false;

    private float delay0;
    /// <summary>
    /// Timer handed by reference to Telrolin.delay2 with a 1f period, to gate the leader, target
    /// and AI block in FixedUpdate.
    /// </summary>
    private float delay1;

    /// <summary>
    /// Shared by every creature. Once the leader's object is destroyed, Unity's overloaded == makes
    /// this compare equal to null. That is what lets UpdateLeader call Leader_init and elect again.
    /// </summary>
    private static cActor LeaderActor;

    /// <summary>
    /// Order matters: the bones are set up before the ragdoll, and the ragdoll is hidden before the
    /// leader check. The middle-spine rigidbody is cached only after Bone_init and RagDoll_init
    /// have run, and base.Awake runs last.
    /// </summary>
    void Awake()
    {
        m_Aibase = GetComponent<AIBase>();
		FindTargetActor();
        Bone_init();
        RagDoll_init();
        RagDoll_visible(false);
		Leader_init();

        m_ragdoll_MiddleSpine_rigidbody = m_ragdoll_MiddleSpine.GetComponent<Rigidbody>();
        base.Awake();
    }

    /// <summary>
    /// The first yield delays the shadow, health bar, weapon swap and registration by one frame.
    /// Until then the creature is not in cActor.sActorArray.
    /// </summary>
    public override IEnumerator Init()
    {
        yield return null;
		
        CreateShadow();
        CreateHealthbar();
        ChangeWeapon();
        cActor.sActorArray.Add (this);
    }
	
    /// <summary>
    /// Reads a weapon code from the item row for m_id, removes every 'w' and parses the rest as an
    /// index into cMonsterBox's monster weapon prefabs, so "w3" becomes index 3. An empty code
    /// keeps the current weapon, and any other non-numeric text makes int.Parse throw. The old
    /// weapon's parent object is destroyed, the new one is attached to the "Grip" transform under
    /// the right elbow bone with zero local offset, and m_right_weapon is pointed at its renderer.
    /// </summary>
    public void ChangeWeapon()
    {
        DataBase.Item item = DB.Instance.GetItem_data(m_id);
        if (item.Value.Value == "")
            return;

        string tmp = item.Value.Value.Replace("w", "");
        int idx = int.Parse(tmp);

        GameObject old_obj = m_right_weapon.transform.parent.gameObject;
        DestroyObject(old_obj);

        GameObject obj = Instantiate(cMonsterBox.sThis.m_weapon_monster[idx]) as GameObject;
        obj.transform.parent = Telrolin.FindTransform(m_bone_RightElbow.transform, "Grip");
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        m_right_weapon = obj.GetComponentInChildren<MeshRenderer>();
    }

    /// <summary>
    /// isInit true refills health to the new maximum and opens the boss bar. isInit false
    /// recomputes m_health_max and the other stats but leaves current health as it is.
    /// </summary>
    public override void SetState(bool isInit)
    {

        // Only logs and then carries on, so the lookups below run with the -1 id.
        if (m_id == -1)
            Debug.LogError("Actor m_id 없음");

        if (mon_item == null)
            mon_item = DB.Instance.GetItem_Monster_AtkTypeGrade(m_id);

        if (mon_monster == null)
            mon_monster = DB.Instance.GetMonster(m_id);

        // Must follow the item lookup, because the ability row is keyed by the item's T4 value
        // together with m_level.
        if (mon_ab == null)
            mon_ab = DB.Instance.GetMonsterAbility(mon_item.T4.Value, m_level);

		// Each scaled stat is ability base × MonsterPowerRate(monster stat) × StageLevelRate +
		// upgrade bonus, and the leading 0f makes the sum a float. Example: Vitality 100, power
		// rate 1.2, stage rate 1.5 and bonus 10 give 100×1.2×1.5+10 = 190.
		m_health_max	= (0f + mon_ab.Vitality) * (cStageWave.MonsterPowerRate(mon_monster.Vitality.Value)) * cStageWave.StageLevelRate() + m_State_UpVital;
		if (isInit)
	    	m_health		= (0f + m_health_max);
		
		m_attack 		= (0f + mon_ab.Attack) * (cStageWave.MonsterPowerRate(mon_monster.Attack.Value)) * cStageWave.StageLevelRate() + m_State_UpAtk;
		m_defence 		= (0f + mon_ab.Defence) * (cStageWave.MonsterPowerRate(mon_monster.Defence.Value)) * cStageWave.StageLevelRate() + m_State_UpDefence;
		m_hitRate 		= (0f + mon_ab.HitRate) * (cStageWave.MonsterPowerRate(mon_monster.HitRate.Value)) * cStageWave.StageLevelRate() + m_State_UpHitrate;
		m_parry 		= (0f + mon_ab.Parry) * (cStageWave.MonsterPowerRate(mon_monster.Parry.Value)) * cStageWave.StageLevelRate() + m_State_UpParry;
		m_criticalRate	= (0f + mon_ab.CriticalRate) * (cStageWave.MonsterPowerRate(mon_monster.CriticalRate.Value)) * cStageWave.StageLevelRate() + m_State_UpCrirate;
		m_criticalDamage= (0f + mon_ab.CriticalDamage) * (cStageWave.MonsterPowerRate(mon_monster.CriticalDamage.Value)) * cStageWave.StageLevelRate() + m_State_UpCridmg;
        // Attack speed ignores the database and is 1 plus the bonus. Dodge and element are copied
        // without stage scaling.
        m_attackSpeed	= 1f + m_State_UpAtkSpd;
        m_dodge			= mon_ab.Dodge.Value;
        m_Element		= (int)mon_monster.Element.Value;

        // AtkFrequency is the period that UpdateAttack passes to Telrolin.delay2 between attack
        // decisions.
        AtkFrequency = mon_monster.AttackCycle;
        AtkFrequency2 = mon_monster.Skill1Cycle;
        AtkFrequency3 = mon_monster.Skill2Cycle;
        AtkFrequency4 = mon_monster.Skill3Cycle;
	// Hang compares this with a 0–99 roll. A roll above it lets the creature fall instead of
	// grabbing the edge.
	m_hangPer     = mon_monster.HangRate;

        if (isInit)
        {
            if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
            {
                cGUIBossHp.sThis.Open();
                cGUIBossHp.sThis.initSoft(this, 1f);
            }
        }
    }

    public override void OnOffenceAttackStart(cActor offence)
    {
    }

    public void OnOffenceAttackEnd(cActor offence)
    {
    }

    /// <summary>
    /// A hit lands only when the target is within 45° of the facing and closer than 1.5 units. The
    /// angle uses the full 3D offset, so a height difference widens it. Example: a target 1.0 unit
    /// away and 30° to the side is hit, while the same target at 1.6 units is not.
    /// </summary>
    public override void Event_Attack___Normal(int index)
    {
        if (m_targetActor == null)
            return;

        Vector3 dist = m_targetActor.transform.position - transform.position;
        float ang = Vector3.Angle(transform.forward, dist);
        float dis = Vector3.Distance(m_targetActor.transform.position, transform.position);
        if (ang < 45 && dis < 1.5f)
        {
            m_targetActor.DoDamageReceiver(GetMonsterDamage(this, m_targetActor), false, DamType.NORMAL, DamEffType.NORMAL, this);
        }
    }

    /// <summary>
    /// Warns the current target that a blow is coming, so the target's own OnOffenceDefAlarm can
    /// decide whether to block.
    /// </summary>
    public override void Event_Def___Alarm()
    {
        if (m_targetActor == null)
            return;

        m_targetActor.OnOffenceDefAlarm(this);
    }

    /// <summary>
    /// Each early return below rules out a case where blocking must not start: the player is
    /// caught, the creature is taking an upward hit, the attacker is using a skill or Attack4, the
    /// attacker is not facing it, it is an archer or a boss mid-combo, or it is stunned, downed,
    /// dead or frozen.
    /// </summary>
    public override void OnOffenceDefAlarm(cActor offence)
    {
        if (Telrolin.isCatchingPlayer()) //잡혀있을때 방어하지 말기
            return;

		if ( m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) > 0 )
			return ;

        if (offence == m_targetActor && m_targetActor.is_Skill())
            return;

		if ( offence == m_targetActor && m_targetActor.is_Attack4())
			return ;

        if (cMath.isForward(offence.transform, transform.position) == false)
            return;

        if (charType == CharType.ARCHER0)
            return;

        if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk01) //2발중에 1발 공격때 방어 불가능
                return;

            if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk02) //2발중에 2발 공격때 방어 불가능
                return;

            if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk03) //3방중에 3발 공격때 방어 불가능
                return;
        }

		if ( isState_stun )
			return ;

        if (isMon_down_hit)
            return;
        
        if (isDeath() == true)
            return;

        if (isFreeze == true)
            return;

        // Block chance is 100 minus the clamped hit value. Example: attacker hitRate 50, own parry
        // 40, attacker level 10 against own level 8 gives 80+(10+6) = 96, so the block chance is
        // 4%. At player level 5 or lower the clamp to 99–100 keeps the chance at 1% or less.
        // Otherwise it ranges from 0 to 90%.
        float parry = 80f + (offence.m_hitRate - m_parry + (offence.m_level - m_level) * 3);
		if( cPlayerBox.sThis.level <= 5 )
		{
			parry = Mathf.Clamp(parry, 99f, 100f);
		}
		else 
		{
			parry = Mathf.Clamp(parry, 10f, 100f);
		}
        parry = 100 - parry;
        float rnd = Random.Range(0f, 100f);
        // A block also needs the creature to be grounded, not hanging and not already in the
        // defence state. The ragdoll is hidden so the animator can play the block, and OffDefence
        // clears the flag afterwards.
        if (!is_Defence() && isFloating == false && isHang == false && rnd < parry) //방어
        {
			m_Animator.SetBool("Defence", true);
			LookAt( offence.transform.position );
			
			if( isRagDoll )
				RagDoll_visible(false);
			
			StartCoroutine( OffDefence() );
        }
    }

    /// <summary>
    /// Starts the forward lunge of an attack. A leading CHAR0 is pushed with 300 and every other
    /// creature with 200.
    /// </summary>
    public override void Event_Attack___Start(int index)
    {
		if( charType == CharType.CHAR0 && isLeader() )
		{
			StartCoroutine( m_mover.ForcePushSlow(transform.forward, 300, -0.1f ) );
		}
		else
		{
			StartCoroutine( m_mover.ForcePushSlow(transform.forward, 200, -0.1f ) );
		}
    }

    public override void Event_Attack___End(int index)
    {
    }

    /// <summary>
    /// Runs when this creature's block lands. It does nothing if the target is missing, dead,
    /// frozen or stunned. Otherwise it plays effect 2 half a unit in front of the chest for 2
    /// seconds, and against the player it pushes the target straight away with force 1500 and stops
    /// it.
    /// </summary>
    public override void Event_Defence___A()
    {
		if (m_targetActor == null)
			return;
		
		if(m_targetActor.isDeath())
			return ;
		
		if( m_targetActor.isFreeze )
			return ;
		
		if (m_targetActor.isState_stun)
			return ;
		
        
        Vector3 adj = m_bone_Chest.position + (transform.forward * 0.5f);
        cEffectBox.sThis.DrawEffectIndex(2, adj, null, 2f);

        if (isTargetingPlayer() && m_targetActor )
        {
            Vector3 dir = Vector3.Normalize(m_targetActor.transform.position - transform.position);
            if (m_targetActor.m_mover)
                m_targetActor.m_mover.SetPush(dir, 1500);
            m_targetActor.stop();
        }
    }

    public override void stay()
    {
        StartCoroutine(stay_co());
    }

    /// <summary>
    /// Turns targeting off for 0.5 s. If targeting is already None, it returns at once, so it never
    /// overrides another routine's pause. When the wait ends it always sets tActor.
    /// </summary>
    IEnumerator stay_co()
    {
        if (m_Aibase.m_type == AIBase.TargetType.None)
            yield break;

        m_Aibase.m_type = AIBase.TargetType.None;
        yield return new WaitForSeconds(0.5f);
        m_Aibase.m_type = AIBase.TargetType.tActor;
    }

    public override void stayLong()
    {
    }
	
	public override bool isLeader()
	{
		return m_isLeader;
	}


    /// <summary>
    /// fTIme is the delay before the object is destroyed. A target still in Attack4 gets the
    /// non-slow death, and isSlow then stops Blooood from calling cBroken.Set.
    /// </summary>
    public override void DoDeath(float fTIme)
    {
        if (isDoingDeath)
            return;

        isDoingDeath = true;

		bool isSlow = false;
        if (m_targetActor && m_targetActor.is_Attack4())
        {
            StartCoroutine(Ani_Death(false));
        }
        else
        {
            StartCoroutine(Ani_Death(true));
			isSlow = true;
        }
		
		// Fires only when the kill count equals maxWave-1 and is above zero, for a CHAR0 or
		// ARCHER0 that is not a summon and has not left the ground. Example: with maxWave 5 this
		// happens when KillMonsterCount is 4.
		if( cStageWave.sThis.KillMonsterCount > 0 && cStageWave.sThis.KillMonsterCount == cStageWave.sThis.maxWave -1 && ! isSummon ) //보스웨이브 시작, 노멀몹일시
		{
			if( charType == CharType.CHAR0 || charType == CharType.ARCHER0 )
			{
				if( m_isGroundOut == false )
					DarkLord.sThis.pop_time();
			}
		}

        // Runs before the death counts change. SetNewLeader skips any creature whose isLeader is
        // true, so this creature never picks itself.
        if (isLeader())
        {
            SetNewLeader();
        }

        // Summons don't count toward the stage's death tally or the special kill list, but every
        // creature lowers monsterCount.
        if (isSummon == false)
        {
            cStageWave.sThis.DeathMonsterCount(m_id);

			if( m_isGroundOut )
				cStageWave.Add_special_KillMonAndEtcList(true, false, false);
				
        }
        cStageWave.sThis.monsterCount--;

        // A parent other than the cMonsterBox is taken to be this creature's own wrapper and is
        // destroyed with it. Otherwise only this object is destroyed.
        if (transform.parent != null && !transform.parent.GetComponent<cMonsterBox>())
        {
            Destroy(transform.parent.gameObject, fTIme);
        }
        else
        {
            Destroy(transform.gameObject, fTIme);
        }

        if (debug_obj)
        {
            Destroy(debug_obj);
        }

        StartCoroutine(Blooood(isSlow));

        gameObject.layer = LayerMask.NameToLayer("Ghost");

        // The debuff components are expected to exist whenever their state flag is set, and
        // closing them ends their effects on the corpse.
        if (isState_ice == true)
            GetComponent<cDebuff_ice>().Close();
        if (isState_stun == true)
            GetComponent<cDebuff_stun>().Close();

        // Infinity mode scoring: a boss earns the score of the first boss-flagged wave whose name
        // maps to its id, and any other monster earns a fixed 2 points. Separate kill counters are
        // kept for each.
        if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY)
        {
            if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
            {
                for (int i = 0; i < cStageWave.sThis.wave.Count; i++)
                {
                    if (cStageWave.sThis.wave[i].infinity_isBoss == true)
                    {
                        if (DB.GetActorID(cStageWave.sThis.wave[i].name) == m_id)
                        {
                            cStageWave.sThis.AddInfinityScore(cStageWave.sThis.wave[i].infinity_Score);
                            break;
                        }
                    }
                }
                Spawner.sThis.infinity_kill_boss++;
            }
            else
            {
                cStageWave.sThis.AddInfinityScore(2);
                Spawner.sThis.infinity_kill_mon++;
            }
        }
    }

    /// <summary>
    /// Adds the cBroken component to the ragdoll spine unless the creature has left the ground.
    /// cBroken.Set is called only on the slow death path.
    /// </summary>
    IEnumerator Blooood(bool down_Ani)
    {
        if (m_ragdoll_MiddleSpine && !m_isGroundOut)
        {
            cBroken broken = m_ragdoll_MiddleSpine.gameObject.AddComponent<cBroken>();

            if (down_Ani)
                broken.Set((cActor)this);
        }
        yield return null;
    }

    /// <summary>
    /// A boss plays Dying and gets a camera zoom, and its boss bar closes if the bar is showing
    /// this actor. The coroutine then waits for the Death state. Loot drops once, on the first
    /// frame with progress above 0. Time runs at 0.2 until 40% of the animation has played, then at
    /// 1 with drag cleared. Example: progress 0.3 gives timeScale 0.2 and progress 0.5 gives 1. Any
    /// other creature drops loot immediately. The m_Animator checks end the loops once the object
    /// is destroyed.
    /// </summary>
    IEnumerator Ani_Death(bool ani)
    {
        bool isDropItem = false;
        if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
        {
            m_Animator.SetBool("Dying", true);
            Telrolin.LOOG("Ani_Death 보스");
            ThirdPersonCamera.sThis.zoom_target(1.5f, 2, this, 1f);
            if (nui_softsliderBoss.s_actor == this)
            {
                cGUIBossHp.sThis.Close();
            }

            //죽는 애니 끝나면 사라짐
            while (m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Death"))
            {
                yield return null;
            }


            while (m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f)
            {
                if (!isDropItem)
                {
                    if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0f)
                    {
                        cMonsterBox.sThis.dropitem_boss(m_bone_MiddleSpine.position, m_dropitem);
                        isDropItem = true;
                    }
                }


                if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.4f)
                {   
                    Time.timeScale = 0.2f;
                }
                else
                {
                    Time.timeScale = 1f;
                    m_rbody.drag = 0f;
                }
                yield return null;
            }
            // Restores normal speed even if the loop ended early because the animator was gone.
            Time.timeScale = 1f;
        }
        else
        {
            DropItem();
        }
    }

    /// <summary>
    /// Spawns GoldCnt coins at the body, each worth DropGold. One random pickup follows, then one
    /// object for each pack entry. Does nothing when there is no drop data.
    /// </summary>
    void DropItem()
    {
        if (m_dropitem == null)
            return;

        Vector3 end = transform.position;


        for (int i = 0; i < m_dropitem.GoldCnt; i++)
        {
            GameObject obj = Instantiate(cEffectBox.sThis.m_coin, end, Quaternion.identity) as GameObject;
            obj.GetComponent<Droptem>().m_gold = m_dropitem.DropGold;
            obj.GetComponent<Droptem>().m_drop = null;
        }



        // The single pickup lands at a random point within 0.5 units of the body.
        Vector3 randCir = end + cMath.RandomCircle2(0.5f);
        
        GameObject hp = null;
        // One roll is checked against running totals of the rates. Example: with heartSmall 10 and
        // manaSmall 5, a roll of 12 fails the first test (12 < 10) and passes the second (12 <
        // 15), giving a small mana pickup. Any roll above the sum of all five rates drops nothing.
        float itemdrop = Random.Range(0f, 100f);
        float acc = 0f;
        if (itemdrop < (acc += NetworkConnector.dropItemRate.heartSmall))
        {
            hp = Instantiate(cEffectBox.sThis.dropitem_arr[(int)cEffectBox.DropItemType.HPSMALL], randCir, Quaternion.identity) as GameObject;
        }
        else if (itemdrop < (acc += NetworkConnector.dropItemRate.manaSmall))
        {
            hp = Instantiate(cEffectBox.sThis.dropitem_arr[(int)cEffectBox.DropItemType.MPSMALL], randCir, Quaternion.identity) as GameObject;
        }
        else if (itemdrop < (acc += NetworkConnector.dropItemRate.heart))
        {
            hp = Instantiate(cEffectBox.sThis.dropitem_arr[(int)cEffectBox.DropItemType.HP], randCir, Quaternion.identity) as GameObject;
        }
        else if (itemdrop < (acc += NetworkConnector.dropItemRate.mana))
        {
            hp = Instantiate(cEffectBox.sThis.dropitem_arr[(int)cEffectBox.DropItemType.MP], randCir, Quaternion.identity) as GameObject;
        }
        else if (itemdrop < (acc += NetworkConnector.dropItemRate.speedUp))
        {
            hp = Instantiate(cEffectBox.sThis.dropitem_arr[(int)cEffectBox.DropItemType.SPEEDUP], randCir, Quaternion.identity) as GameObject;
        }
        if (hp)
        {
            hp.GetComponent<Droptem>().m_drop = null;
            hp.rigidbody.useGravity = true;
        }



        for (int i = 0; i < m_dropitem.DropPack.Count; i++)
        {
            DataBase.Item item = DB.Instance.GetItem_data(m_dropitem.DropPack[i].ItemId);
            Telrolin.LOOG("DropItem", item.Icon);

            // Any equipment item uses the generic EQUIP prefab. Other items use the prefab whose
            // name matches the item's icon, and an entry with no matching prefab spawns nothing.
            if (cMyEquip.isEquipItem(item.ID.Value))
            {
                GameObject obj = Instantiate(cEffectBox.sThis.dropitem_arr[(int)cEffectBox.DropItemType.EQUIP], end, Quaternion.identity) as GameObject;
                obj.GetComponent<Droptem>().m_drop = m_dropitem.DropPack[i];
                obj.rigidbody.useGravity = true;
            }
            else
            {
                for (int j = 0; j < cEffectBox.sThis.dropitem_arr.Length; j++)
                {
                    if (cEffectBox.sThis.dropitem_arr[j] == null)
                        continue;

                    if (item.Icon.Value == cEffectBox.sThis.dropitem_arr[j].name)
                    {
                        GameObject obj = Instantiate(cEffectBox.sThis.dropitem_arr[j], end, Quaternion.identity) as GameObject;

                        obj.GetComponent<Droptem>().m_drop = m_dropitem.DropPack[i];
                        obj.rigidbody.useGravity = true;
                        break;
                    }

                }
            }


        }
    }

    void Update()
    {
        // POT creatures skip all per-frame behaviour here and in FixedUpdate.
        if (charType == CharType.POT)
            return;

		ck_Deadzone ();
        UpdateAttack();
        Update_mon_down_hit();
        Update_WalkSpeed();
    }

    void FixedUpdate()
    {
        if (charType == CharType.POT)
            return;


        UpdateGroundOut();

        // isRagDoll mirrors whether the ragdoll skin is shown. While it is, the root transform is
        // dragged to the ragdoll root so the AI and distance checks see where the body actually
        // is.
        if (m_SkinMeshRender_ragdoll)
        {
            if (m_SkinMeshRender_ragdoll.enabled)
            {
                transform.position = m_ragdoll_root.position;
                isRagDoll = true;

            }
            else
            {
                isRagDoll = false;
            }
        }

        // This block runs only when Telrolin.delay2 on delay1 with a 1f period returns true. It
        // also skips ring-out, wake-up and AI while the player is caught.
        if (Telrolin.delay2(ref delay1, 1f))
        {
            UpdateLeader();
            FindTargetActor();
            if (Telrolin.isCatchingPlayer() == false)
            {
                RingOut ();

                // A ragdoll whose spine has slowed below 1 unit/s gets up, unless it is floating,
                // dead, off the ground or hanging.
                if (isRagDoll && isFloating == false && isDeath() == false)
                {
                    if (m_ragdoll_MiddleSpine_rigidbody.velocity.magnitude < 1f )
                    {
                        if( m_isGroundOut == false )
                        {
                            if( isHang == false )
                                RagDoll_wakeup();
                        }
                    }
                }

                AI_sometime();
            }
        }
		
		if( charType == CharType.CHAR0 )
			UpdateBlockcheck();


		bool isFallStart = false;
		// A grounded-out creature more than 0.5 below the ground plane starts the fall animation,
		// but only from idle, run, first attack or damage wake-up.
		if (isStartWay == false && isRagDoll == false && m_isGroundOut && isFallAni() == false )		
		{
			if( GetPos().y < -0.5f ) //떨어짐
			{
				if( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0 ||
					m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Run || 
					m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk01 || 
					m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_damageWakeup)
				{
					StartCoroutine(DoingFallAni());
					isFallStart = true;
				}
			}
		}

		// Otherwise a falling creature below -0.2 tries to grab the edge. Example: at y -0.3 it
		// tries to hang. At y -0.6 while running it starts the fall animation instead and skips
		// the hang that frame.
		if ( isFallStart == false && isHang == false && m_isGroundOut && isFalling() )
		{
			if( GetPos().y < -0.2f )
			{
				DoHang();
			}
		}

        Update_DebugWin();
    }
	
    /// <summary>
    /// Occasional movement, limited to a non-dead creature chasing the player. It waits at least 3
    /// s after m_act_time and is skipped while busy with circling, hanging, stun, freeze, damage
    /// animations or a path already under way.
    /// </summary>
    private void AI_sometime()
    {
        if (isDeath())
            return;

        if (isCircleMove)
            return;

        if (isFloating)
            return;




        if (isHang)
            return;

        if (m_targetActor == null)
            return;

        if (m_targetActor.is_Skill())
            return;

        if (isStop_delay)
            return;




        if (isFreeze)
            return ;

        if (isState_stun)
            return;

        if (m_targetActor != Player.sThis)
            return ;
		
		if(isStartWay)
		    return ;
		
		if (isMon_down_hit)
		    return ;

        if (isAI_GotoActor)
            return;

        if ( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_damage01)
            return;

        if ( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_damage02)
            return;

        if (Time.time - m_act_time < 3.0f)
            return;
		
        // Within 0.4 of the nearest edge it walks to a point 2.1 units inward along that edge's
        // inner direction.
        float dis = Vector3.Distance(transform.position, m_NearEdgePos);
        if (dis < 0.4f)
        {

            Vector3 point = m_NearEdgePos + findEdge.inner * 2.1f;
            AI_GotoActor(point);
            
        }
		else if( charType == CharType.ARCHER0 )
		{
            // An archer in ring-out that has come to a stop walks back to a path point on long
            // maps, or else to the object tagged Playerspawn.
            if (m_isRingout )
            {
                if (m_Animator.GetFloat(cMonsterBox.s_Speed_Hash) < 0.1f)
                {
                    if (cStageWave.sThis.isLongMap)
                    {
                        Vector3 move_edge = Telrolin.FindPointInEdgePlayerPath();
                        AI_GotoActor(move_edge);
                    }
                    else
                    {
                        GameObject spawner = GameObject.FindGameObjectWithTag("Playerspawn");
                        AI_GotoActor(spawner.transform.position);
                    }
                }
            }
		}
    }
	
	
    /// <summary>
    /// Keeps the debug label in step with DarkLord.isDebug: it is created when missing, refreshed
    /// each tick, and destroyed when debug is off. The bracketed hex tags colour the text, for
    /// example "[ff0000]Leader [ffffff]Lv3".
    /// </summary>
    protected void Update_DebugWin()
    {
        if (DarkLord.isDebug)
        {
            if (m_DebugWin)
            {
                string txt = string.Empty;
                if (isLeader())
                {
                    txt = "Leader";
                }

                m_DebugWin.m_label.text = string.Format("[ff0000]{0} [ffffff]Lv{1}", txt, m_level);
            }
            else
            {
                CreateDebugWin();
            }
        }
        else
        {
            if (m_DebugWin)
            {
                Destroy(m_DebugWin.gameObject);
            }
        }



    }

    /// <summary>
    /// Handles facing and the attack trigger only while targeting an actor that is alive and not
    /// caught, and while this creature is grounded, standing and not stunned.
    /// </summary>
    void UpdateAttack()
    {
        if (isDeath() == true)
            return;


        if (m_targetActor == null)
            return;

        if (m_targetActor.isDeath())
            return;


        if (m_targetActor && m_targetActor.is_Catch())
            return;

        if (isFloating)
            return;

        if (isHang)
            return;

        
        if (isState_stun)
            return;

        if (isMon_down_hit)
            return;
        

        if (m_Aibase.m_type == AIBase.TargetType.tActor)
        {
            if (isStop_delay == false )
            {
                if (isFreeze == false)
                {
                    // An archer also keeps turning toward the target during its first attack, to
                    // aim. Other creatures turn only while idle.
                    if (charType == CharType.ARCHER0)
                    {
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk01)
                        {
                            LookAtSmooth(m_targetActor.transform.position);
                        }
                        else
                        {
                            if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0)
                            {
                                LookAtSmooth(m_targetActor.transform.position);
                            }
                        }
                    }
                    else
                    {
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0)
                        {
                            LookAtSmooth(m_targetActor.transform.position);
                        }
                    }
                }
            }


            if (isFreeze == false)
            {
                // Attack decisions come at most once per AtkFrequency, only from Run or Idle0, and
                // only inside the AI's targetChangeTolerance measured from the animator root.
                if (Telrolin.delay2(ref AtkFrequency_dt, AtkFrequency))
                {
					
                    if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Run || m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0)
                    {
                        if (Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance)
                        {
                            // Against the player a creature attacks on a roll below 65. Forcing 0
                            // makes attacks on any other target certain, and a leading CHAR0
                            // always attacks. An archer in ring-out never starts an attack here.
                            int rnd = Random.Range(0, 100);
                            if (m_targetActor != Player.sThis)
                            {
                                rnd = 0;
                            }

                            if (isLeader() && charType == CharType.CHAR0)
                            {
							    m_Animator.SetBool(cMonsterBox.s_Attack_Hash, true);
                            }
                            else
                            {
                                if (rnd < 65)
                                {
                                    if (charType == CharType.ARCHER0)
                                    {
                                        if (m_isRingout)
                                        {

                                        }
                                        else
                                        {
                                            m_Animator.SetBool(cMonsterBox.s_Attack_Hash, true);
                                        }
                                    }
                                    else
                                    {
                                        m_Animator.SetBool(cMonsterBox.s_Attack_Hash, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
    }
	

    /// <summary>
    /// Called from Awake and again whenever the static leader is gone. A live creature already
    /// flagged as leader blocks the election, otherwise this creature takes the role.
    /// </summary>
    protected void Leader_init()
    {
		if( LeaderActor != null )
			return ;
		
        bool isExist_Leader = false;
        List<cActor> tmpSavelist = Telrolin.GetMonstersCreatureOnly();
        if (tmpSavelist != null)
        {
            for (int i = 0; i < tmpSavelist.Count; i++)
            {
                if (tmpSavelist[i] == null) continue;
                if (tmpSavelist[i].isDeath()) continue;

                if (tmpSavelist[i].isLeader())
                {
                    isExist_Leader = true;
                    break;
                }
            }
        }

        if (!isExist_Leader)
        {
            DeputeLeader();
        }
    }

    /// <summary>
    /// Sets both this creature's flag and the shared leader reference. It does not clear the flag
    /// on any earlier leader.
    /// </summary>
    public void DeputeLeader()
    {
        m_isLeader = true;
        LeaderActor = this;
    }

    /// <summary>
    /// Hands leadership to the first living creature in the list that is not already a leader. The
    /// loop stops at that entry even if it is not a cCreature, and then nobody is named.
    /// </summary>
    public void SetNewLeader()
    {
		if( isLeader() == false )
			return ;
		
        List<cActor> tmpSavelist = Telrolin.GetMonstersCreatureOnly();
        if (tmpSavelist != null)
        {
            for (int i = 0; i < tmpSavelist.Count; i++)
            {
                if (tmpSavelist[i] == null) continue;
                if (tmpSavelist[i].isDeath() ) continue;

                if (tmpSavelist[i].isLeader()) //나자신
                {
                    continue;
                }

                cCreature entity = tmpSavelist[i] as cCreature;
                if (entity)
                    entity.DeputeLeader();
                break;
            }
        }
    }
	
	/// <summary>
	/// When the shared leader is gone it re-runs the election first. A leading archer, once past
	/// its entry path, steps back from a target closer than 3 units to a point 3 units straight
	/// away from it, but only if isPointInEdge accepts that point. Example: a target 2 units east
	/// sends it to a point 3 units west.
	/// </summary>
	protected void UpdateLeader()
	{
		if( LeaderActor == null )
		{
            Telrolin.LOOG("리더 없음");
			Leader_init();
		}
		
    
        if (isLeader())
		{
			if( isStartWay == false )
			{
				if (charType == CharType.ARCHER0)
				{
					if( m_targetActor && m_Aibase.m_type == AIBase.TargetType.tActor )
					{
						float dis = Vector3.Distance(transform.position, m_targetActor.transform.position);
						if( dis < 3f )
						{
							Vector3 revEndpos = transform.position - m_targetActor.transform.position;
							revEndpos = revEndpos.normalized;
							
							Vector3 endpos =transform.position + (revEndpos * 3f);
							
							if (isDeath() == false && m_targetActor.isDeath() == false)
							{
								if (Telrolin.isPointInEdge(endpos))
                                {
									AI_GotoActor(endpos);
								}
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// isFallingSound is only ever set, never cleared, so each creature spawns at most one scream.
    /// The scream is parented to the creature so it moves with it.
    /// </summary>
    void FallingSound()
    {
        if (isFallingSound)
            return;

        GameObject fall = Instantiate(cSoundBox.sThis.fallScream_sound) as GameObject; ;
        fall.transform.parent = this.transform;

        isFallingSound = true;
    }
    public override void DoHang()
    {
        StartCoroutine(Hang());
    }

    bool isFallingSound = false;
    /// <summary>
    /// Public progress marker from 0 to 7, set as Hang passes each stage.
    /// </summary>
    public int debug_hang = 0;

    /// <summary>
    /// Only one attempt runs at a time, and dead creatures never hang. On long maps the creature
    /// always falls: it screams, waits 1 s and clears isHang.
    /// </summary>
    IEnumerator Hang()
    {
        if (isDeath())
            yield break;

        if (isHang)
            yield break;


        isHang = true;

        debug_hang = 0;
        if (cStageWave.sThis.isLongMap)
        {
            FallingSound();
            yield return new WaitForSeconds(1f);
            isHang = false;
            yield break;
        }

        // Within 2 s of spawning, or while running, idle off-ragdoll, at full health or rolling,
        // the creature grabs the edge without a roll. Otherwise a 0–99 roll above m_hangPer makes
        // it fall. Example: with m_hangPer 30, rolls of 31–99 fall and rolls of 0–30 hang.
        if (Time.time - m_spawn_time < 2f)
        {

        }
        else
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Run) //뛰고 있는게 아니면 리턴 애니로 판단
            {

            }
            else if (isRagDoll == false && m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0) //rag면 idle0 체크 말기
            {

            }
            else if (m_health == m_health_max) //피가 넘치면 리턴
            {

            }
            else if (isRoll == true)
            {

            }
            else
            {
                int rnd = Random.Range(0, 100);
                if (rnd > m_hangPer)
                {
                    FallingSound();
                    yield return new WaitForSeconds(1f);
                    isHang = false;
                    yield break;
                }
            }
        }

        debug_hang = 1;
        if (isRagDoll)
        {
            RagDoll_sync_inv();
            RagDoll_visible(false);
        }

        // The creature stays on the Water layer while hanging and returns to Creature at the end,
        // or straight away if no edge is found.
        gameObject.layer = LayerMask.NameToLayer("Water");


        Edge edg = null;
        Vector3 find = Vector3.zero;
        Telrolin.FindNearEdgePointFallOnly(transform.position, ref edg, ref find);

        if (edg != null)
        {
            // An edge more than 1.5 units away means a fall, except in the first 2 s after
            // spawning.
            float dis = Vector3.Distance(GetPos(), find);
            if (Time.time - m_spawn_time < 2f)
            {

            }
            else if (dis > 1.5f)
            {
                FallingSound();
                yield return new WaitForSeconds(1f);
                isHang = false;
                yield break;
            }


            // Pins the body for the climb by turning off velocity, root motion and gravity and
            // setting drag to float.MaxValue. AI targeting is paused until the end.
            stop();

            m_rbody.velocity = Vector3.zero;
            m_Animator.applyRootMotion = false;
            m_rbody.useGravity = false;
            m_rbody.drag = float.MaxValue;


            m_Animator.SetInteger("Hang", 1);

            m_Aibase.m_type = AIBase.TargetType.None;

            yield return null;


            debug_hang = 2;

            //코루틴으로 가운데로 다시 자리잡은 다음 애니 시도하게 변경
            if (find != Vector3.zero)
            {
                // HangLock slides the body onto the edge point and sets Hang to 2, which the waits
                // below depend on. A zero point skips it.
                StartCoroutine(HangLock(find, edg));
            }

            debug_hang = 3;

            //애니 끝날때까지 대기
            while (m_Animator.GetInteger("Hang") == 1)
            {
                yield return null;
            }


            while (m_Animator.GetInteger("Hang") != 2)
            {
                yield return null;
            }
            debug_hang = 4;

            // Hang 3 starts the climb. Each of the two waits that follow gives up after 5 s, so a
            // missing climb state cannot trap the coroutine.
            m_Animator.SetInteger("Hang", 3);

            debug_hang = 5;
            float time = 0;
            while (1 == 1)
            {
                if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Mon_Bandit_Climbup"))
                    break;
                time += Time.deltaTime;
                if (time > 5f)
                    break;
                yield return null;
            }

            time = 0;
            while (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f)
            {
                time += Time.deltaTime;
                if (time > 5f)
                    break;
                yield return null;
            }



            m_Animator.applyRootMotion = true;
            m_rbody.drag = 0f;
            gameObject.layer = LayerMask.NameToLayer("Creature");

            debug_hang = 6;

            // After climbing, the creature runs forward for 0.5 s with Speed eased toward 6. Then
            // gravity, AI targeting and Hang 0 are restored.
            time = 0;
            while (time < 0.5f)
            {
                time += Time.deltaTime;
                m_Animator.SetFloat("Speed", 6f, 0.02f, Time.deltaTime);
                yield return null;
            }

            debug_hang = 7;

            stop();
            m_Aibase.m_type = AIBase.TargetType.tActor;
            m_rbody.useGravity = true;
            isHang = false;
            m_Animator.SetInteger("Hang", 0);
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Creature");
            isHang = false;
        }
    }

    /// <summary>
    /// Slides toward the edge point at 5× deltaTime per frame, about 0.2 s. At 60 fps each step
    /// adds about 0.083, so it takes 12 frames. The creature faces along the edge's inner
    /// direction. It stops early if hanging ends, but always snaps to the end and sets Hang 2.
    /// </summary>
    IEnumerator HangLock(Vector3 end, Edge edg)
    {
        Vector3 begin = transform.position;

        float time = 0f;
        while (isHang == true)
        {
            time += Time.deltaTime * 5f;
            if (time >= 1f)
                break;

            time = Mathf.Clamp(time, 0f, 1f);
            transform.position = Vector3.Lerp(begin, end, time);

            LookAt(transform.position + (edg.inner * 10f));

            yield return null;
        }
        transform.position = Vector3.Lerp(begin, end, 1f);
        m_Animator.SetInteger("Hang", 2);
    }
	bool isFallAni()
	{
		if( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Mon_fall )
			return true ;
		
		return false ;
	} 

    /// <summary>
    /// Fall 1 waits up to 5 s for the Mon_fall state, and Fall 2 then waits for 99% playback. The
    /// second FallingSound call finds the flag already set by the first, so it adds no sound.
    /// </summary>
    IEnumerator DoingFallAni()
    {
		if( isFallAni() )
			yield break ;
		
        m_Animator.SetInteger("Fall", 1);
        FallingSound();

        float time = 0f;
		while(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Mon_fall") == false)
		{
			time += Time.deltaTime;
			if( time > 5f )
				break ;
			yield return null;
		}

        m_Animator.SetInteger("Fall", 2);
		
		time = 0f;
        while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f)
        {
			time += Time.deltaTime;
            yield return null;
        }

        FallingSound();
    }
	
    /// <summary>
    /// Waits up to 2 s for the defence state to start, then up to 2 s more for it to reach half
    /// playback, before releasing Defence. Drag is cleared first so the block is not held in place.
    /// </summary>
    protected IEnumerator OffDefence()
    {
		rigidbody.drag = 0f;
		
		float dt = 0f;
		while(is_Defence() == false)
		{
			if( dt > 2f )
				break ;
			
			dt += Time.deltaTime;
			yield return null;
		}
		
		dt = 0f;
        while (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
		{
			if( dt > 2f )
				break ;
			
			dt += Time.deltaTime;
            yield return null;
		}

        m_Animator.SetBool("Defence", false);

    }

    /// <summary>
    /// Blocks at once, skipping the checks and roll in OnOffenceDefAlarm and without turning to
    /// face anyone.
    /// </summary>
    public void Force_Defence()
    {
        m_Animator.SetBool("Defence", true);
        if( isRagDoll )
			RagDoll_visible(false);
		
        StartCoroutine(OffDefence());
    }

    public override bool is_Defence()
    {
        return m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_defence;
    }

    /// <summary>
    /// Strafes around the target. m_targetActor must be non-null on entry. The turn step is
    /// 0.5^distance × 7 degrees, so 3.5° at 1 unit and 0.875° at 3 units, and the side is chosen at
    /// random. Targeting stays None during the move and is restored afterwards only if still None.
    /// </summary>
    public IEnumerator CircleMove()
    {
        if (isCircleMove)
            yield break;

        isCircleMove = true;

        m_Aibase.m_type = AIBase.TargetType.None;

        float dis = Vector3.Distance(m_targetActor.transform.position, transform.position);
        Vector3 dir = Vector3.Normalize(m_targetActor.transform.position - transform.position);
        Vector3 left = Vector3.Cross(dir, Vector3.up);

        float ang = Mathf.Pow(0.5f, dis) * 7f;


        int rnd = Random.Range(0, 2);
        if (rnd == 0)
        {
            LookAt(transform.position + (left * 2f));
        }
        else
        {
            LookAt(transform.position + ((-left) * 2f));
        }
        int count = 0;
        while (1 == 1)
        {
            if (isDeath())
                break;
          
            if (isRagDoll)
                break;

            if (isFloating)
                break;

            if (isHang)
                break;

            if (isStop_delay)
                break;

            if (isFreeze)
                break;

            if (m_targetActor == null)
                break;
            if (m_targetActor.is_Skill())
                break;

            if ( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk01)
                break;

            if (isState_stun)
                break;

            if (m_Aibase.m_type == AIBase.TargetType.Pos)
                break;
            
            if (isMon_down_hit)
                break;
            

            if (isRoll)
                break;
			
			if(m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) > 0 )
				break;

            if (m_isRingout == true)
                break;

            if (isAI_GotoActor)
                break;

            m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 6f, 0.02f, Time.deltaTime);

            if (rnd == 0)
            {
                transform.Rotate(0f, ang, 0f);
            }
            else
            {
                transform.Rotate(0f, -ang, 0f);
            }
			
            float distance = Vector3.Distance(m_targetActor.transform.position, transform.position);
            {
                // A downward ray from one unit ahead of the spine must find ground within 10
                // units, otherwise the strafe stops before stepping off.
                Ray ray = new Ray(m_bone_MiddleSpine.position + transform.forward, Vector3.down);
                RaycastHit hit_info;
                if (Physics.Raycast(ray, out hit_info, 10f, cActor.CreatureLayer_ground))
                {

                }
                else
                {
                    break;
                }
            
            }

            // The strafe also ends once the target is more than 5 units away.
            if (distance > 5f)
                break;

            // The sight ray reaches at most 3.01 units. count is never reset, so the strafe ends
            // after 11 steps in total with no blocker in the way, whether or not they come in a
            // row.
            distance = Mathf.Clamp(distance, 0.01f, 3f);
            Vector3 dir2 = Vector3.Normalize(m_targetActor.transform.position - transform.position);
            {
                Ray ray = new Ray(m_bone_MiddleSpine.position, dir2);
                RaycastHit hit_info;
                if (Physics.Raycast(ray, out hit_info, distance + 0.01f, laser))
                {

                }
                else
                {
                    count++;
                    if (count > 10)
                    {
                        break;
                    }
                }
            }

            yield return new WaitForSeconds(0.02f);
        }

        stop();
        if (m_Aibase.m_type == AIBase.TargetType.None)
        {
            m_Aibase.m_type = AIBase.TargetType.tActor;
        }

       
        // Restarting the 10 s cooldown keeps UpdateBlockcheck from starting another strafe
        // straight away.
        BlockCheck_time = Time.time;

        isCircleMove = false;
    }

    /// <summary>
    /// Counts sight checks blocked in a row, and any clear check resets it.
    /// </summary>
    private int BlockCount = 0;
    private float BlockCheck_time = 0;
    public bool isCircleMove = false;
	
	/// <summary>
	/// Runs for CHAR0 every FixedUpdate. It is skipped for 10 s after BlockCheck_time, so the first
	/// check waits until Time.time reaches 10. When the player is 2–4 units away, a ray up to 5
	/// units on the laser mask that hits something stops the creature and counts a block. After 51
	/// blocks in a row it starts CircleMove.
	/// </summary>
	void UpdateBlockcheck()
	{
        if (isDeath())
            return;

        if (isCircleMove)
            return;

        if (isFloating)
            return;




        if (isHang)
            return;

        if (m_targetActor == null)
            return;

        if (m_targetActor.isDeath())
            return;

        if (m_targetActor.is_Skill())
            return;

        if (isStop_delay)
            return;


        if (isFreeze)
            return;

        if (isState_stun)
            return;

        if (m_targetActor != Player.sThis)
            return;

        if (isStartWay)
            return;

        if (m_Aibase.m_type == AIBase.TargetType.Pos)  //StartWay 와 비슷함 AI_GOTOActor가 핵심임
            return;

        if (isMon_down_hit)
            return;
		
		if ( m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) > 0 )
			return ;

        if (m_isRingout)
            return;

        if (Time.time - BlockCheck_time < 10f)
            return ;

        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_defence)
            return;


        if (Vector3.Distance(m_targetActor.transform.position, transform.position) < 2f)
            return;

        if( isAI_GotoActor )
            return ;
		
        float dis = Vector3.Distance(m_targetActor.transform.position, transform.position);
        if (dis < 4f)
        {
            RaycastHit hit;
            Vector3 dir = Vector3.Normalize(m_targetActor.transform.position - transform.position);
            Ray ray = new Ray(m_bone_MiddleSpine.position, dir);
            if (Physics.Raycast(ray, out hit, 5f, laser))
            {
                BlockCount++;
                stop();
                
                if (BlockCount > 50)
                {
                    BlockCount = 0;
                    StartCoroutine(CircleMove());
                }
            }
            else
            {
                BlockCount = 0;
            }
        }
    }

}
