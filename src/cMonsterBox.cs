/*
 * Keeps one persistent instance that caches Animator hashes and runs world effects that must
 * outlive a single actor: a thrown-off weapon, killing the box's monsters, and scattering boss
 * loot. Awake makes the first instance the singleton and keeps it across scene loads, then AniHash
 * fills the instance state hashes and the static parameter hashes. The transition hashes are
 * computed once at type initialization and are compared elsewhere with
 * AnimatorTransitionInfo.nameHash; cPet_Normal does this with Hash_Idle_Attack. Every effect runs
 * as a coroutine started on this object, so it runs for as long as this box exists, not the actor.
 * dropitem_boss starts one dropitem_delay coroutine for each coin and each matched drop entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Mosframe;
using DarkTonic.MasterAudio;

using Holoville.HOTween;

public class cMonsterBox : MonoBehaviour {
    //싱글톤
    public static cMonsterBox sThis;
	public GameObject[] m_weapon_monster;

    /// <summary>
    /// Full-path state hashes ("Base Layer.X"), for comparison with the Animator's current state.
    /// They are 0 until AniHash runs. m_hitBack hashes the state name Xeon_DefAtk01 as it stands.
    /// </summary>
    public int m_Atk01;
    public int m_Atk02;
    public int m_Atk03;
    public int m_Atk04;
    public int m_hitBack;
    public int m_Run;
    public int m_Idle0;
    public int m_wakeup01;
    public int m_wakeup02;
	public int m_wakeup03;
    public int m_damage01;
    public int m_damage02;
	public int m_damage03;
	public int m_damage04;
	public int m_damageWakeup;
    public int m_Mon_fall;
    public int m_AtkCancel;

	// 방어
	public int m_defence;
	public int m_defence2;
	public int m_defence3;
	public int m_defence4;
	
	/// <summary>
	/// Animator parameter-name hashes, shared by all instances. They are 0 until some instance's
	/// Awake has run AniHash. Each later instance writes the same values again.
	/// </summary>
	public static int s_holdWeap_Hash;
	public static int s_Attack_Hash;
	public static int s_Attack2_Hash;
	public static int s_Attack3_Hash;
	public static int s_Attack4_Hash;
	public static int s_Speed_Hash;
	public static int s_SetRun_Hash;
	public static int s_Defence_Hash;
	public static int s_Damage_Hash;
	public static int s_Direction_Hash;
	public static int s_reAttack_Hash;
	public static int s_LongAtk_Hash;
	public static int s_UpAtk_Hash;
	public static int s_UpAtkDamage_Hash;
	public static int s_DamageWakeup_Hash;
	
	public static int s_Damage3_Hash;
	public static int s_Damage4_Hash;
	
	


    /// <summary>
    /// Transition names in Unity's "Source -&gt; Destination" form. These are initialized
    /// statically, so they are ready before any Awake runs.
    /// </summary>
    public static int Hash_AnyState_AtkCancel = Animator.StringToHash("AnyState -> Base Layer.AtkCancel");
    public static int Hash_AnyState_Dodge = Animator.StringToHash("AnyState -> Base Layer.Xeon_Dodge");
    public static int Hash_AnyState_CatchMove = Animator.StringToHash("AnyState -> Base Layer.CatchMove");
    public static int Hash_Atk02_Idle = Animator.StringToHash("Base Layer.Atk02 -> Base Layer.Idle0");
    public static int Hash_Atk03_Idle = Animator.StringToHash("Base Layer.Atk03 -> Base Layer.Idle0");
    public static int Hash_Atk04_Idle = Animator.StringToHash("Base Layer.Atk04 -> Base Layer.Idle0");
    public static int Hash_Damage_Idel = Animator.StringToHash("Base Layer.Damage -> Base Layer.Idle0");
    public static int Hash_Idle_Run = Animator.StringToHash("Base Layer.Idle0 -> Base Layer.Run");
    public static int Hash_Run_Idle = Animator.StringToHash("Base Layer.Run -> Base Layer.Idle0");
    public static int Hash_AnyState_Damage = Animator.StringToHash("AnyState -> Base Layer.Damage");
    public static int Hash_AnyState_Defence = Animator.StringToHash("AnyState -> Base Layer.Defence");
    public static int Hash_AnyState_Dying = Animator.StringToHash("AnyState -> Base Layer.Dying");
	public static int Hash_Idle_Attack = Animator.StringToHash("Base Layer.Idle -> Base Layer.Attack");

    ///////////////////////////////////////////////
    private void Awake() {
		// Only the first instance becomes sThis and survives scene loads. A later instance keeps
		// its own hashes but neither replaces sThis nor persists.
		if (sThis == null) {
			sThis = this;
			DontDestroyOnLoad(gameObject);
		}

		//hash
        AniHash();
    }
    public void AniHash() {
        m_Atk01 = Animator.StringToHash("Base Layer.Atk01");
        m_Atk02 = Animator.StringToHash("Base Layer.Atk02");
        m_Atk03 = Animator.StringToHash("Base Layer.Atk03");
        m_Atk04 = Animator.StringToHash("Base Layer.Atk04");
        m_hitBack = Animator.StringToHash("Base Layer.Xeon_DefAtk01");
        m_Run = Animator.StringToHash("Base Layer.Run");
        m_Idle0 = Animator.StringToHash("Base Layer.Idle0");
        m_wakeup01 = Animator.StringToHash("Base Layer.Wakeup");
        m_wakeup02 = Animator.StringToHash("Base Layer.Wakeup2");
        m_wakeup03 = Animator.StringToHash("Base Layer.Wakeup3");
        m_damage01 = Animator.StringToHash("Base Layer.Damage");
        m_damage02 = Animator.StringToHash("Base Layer.Damage2");
        m_AtkCancel = Animator.StringToHash("Base Layer.AtkCancel");
		
		m_defence = Animator.StringToHash("Base Layer.Defence");
		m_defence2 = Animator.StringToHash("Base Layer.Defence2");
		m_defence3 = Animator.StringToHash("Base Layer.Defence3");
		m_defence4 = Animator.StringToHash("Base Layer.Defence4");
		
		m_damage03 = Animator.StringToHash("Base Layer.Damage3");
		m_damage04 = Animator.StringToHash("Base Layer.Damage4");
		m_damageWakeup = Animator.StringToHash("Base Layer.DamageWakeup");
		
		m_Mon_fall = Animator.StringToHash("Base Layer.Mon_fall");
		
		s_holdWeap_Hash = Animator.StringToHash("holdWeapon");
		s_Attack_Hash = Animator.StringToHash("Attack");
		s_Attack2_Hash = Animator.StringToHash("Attack2");
		s_Attack3_Hash = Animator.StringToHash("Attack3");
		s_Attack4_Hash = Animator.StringToHash("Attack4");
		s_Speed_Hash = Animator.StringToHash("Speed");
		s_SetRun_Hash = Animator.StringToHash("SetRun");
		s_Defence_Hash = Animator.StringToHash("Defence");
		s_Damage_Hash = Animator.StringToHash("Damage");
		s_Direction_Hash = Animator.StringToHash("Direction");
		s_reAttack_Hash = Animator.StringToHash("reAttack");
		s_LongAtk_Hash = Animator.StringToHash("LongAtk");
		s_UpAtk_Hash = Animator.StringToHash("UpAtk");
		s_UpAtkDamage_Hash = Animator.StringToHash("UpAtkDamage");
		s_DamageWakeup_Hash = Animator.StringToHash("DamageWakeup");
		
		s_Damage3_Hash = Animator.StringToHash("Damage3");
		s_Damage4_Hash = Animator.StringToHash("Damage4");
		
		
    }
    //무기 날리기
    public void DetachWeapon(cActor act, Vector3 dir) {
        // The coroutine is started on the box, so it keeps running even if the actor's own scripts
        // are disabled.
        StartCoroutine(DetachWeapon_post(act, dir));
    }
    // post processing
    private IEnumerator DetachWeapon_post(cActor act, Vector3 dir) {
        // An actor with no right-hand weapon gets no effect and keeps its weapon state.
        if (act.m_right_weapon == null)
            yield break;
        // Clones the weapon's parent object with everything under it, placed at the weapon's world
        // position. The rotation is then set by LookAt so the clone faces along dir.
        GameObject weap = Instantiate(act.m_right_weapon.transform.parent.gameObject, act.m_right_weapon.transform.position, Quaternion.identity) as GameObject;
		if (weap) {
			weap.transform.LookAt(weap.transform.position + dir * 2);

			MeshRenderer ren = weap.GetComponentInChildren<MeshRenderer>();
			if (ren) {
				ren.gameObject.layer = LayerMask.NameToLayer("Pot");	// 이펙트에 의해 멀어지지 않게
				ren.renderer.enabled = true;
				ren.gameObject.AddComponent<Rigidbody>();
				ren.gameObject.AddComponent<BoxCollider>();
				// The new collider ignores collisions for the first 0.3 s. After that it is
				// switched on, but only if the renderer still exists.
				ren.rigidbody.detectCollisions = false;
				ren.rigidbody.maxAngularVelocity = 200;

				// The torque axis is perpendicular to both dir and up, so the clone spins end over
				// end. For dir=(1,0,0): normalize(-1,5,0) ≈ (-0.196,0.981,0), giving a force of
				// about (-78,392,0). It flies mostly upward and a little against dir.
				Vector3 perpen = Vector3.Cross(dir, Vector3.up);
				ren.rigidbody.AddTorque(perpen * 50);
				ren.rigidbody.AddForce(Vector3.Normalize(-dir + Vector3.up * 5) * 400);

				yield return new WaitForSeconds(0.3f);

				if (ren) {
					ren.rigidbody.detectCollisions = true;
				}
			}

			// The clone is removed 3 s after this point. When a renderer was found, this point
			// comes after the 0.3 s wait. The real weapon is hidden, not destroyed.
			Destroy(weap, 3.0f);

			if (act.m_right_weapon) {
				act.m_right_weapon.gameObject.SetActive(false);
			}
		}
    }

    //몬스터 상자내의 몬스터 죽이기
    public void KillMonsters() {
        // Each non-null actor runs killMonster as a coroutine owned by the box, one after another
        // in list order.
        List<cActor> list = Telrolin.GetMonstersCreatureUndead();

        foreach (cActor am in list) {
            if (am) {
                StartCoroutine(am.killMonster());
            }
        }
    }

	/// <summary>
	/// A null result spawns nothing. Otherwise GoldCnt coins spawn, and each coin carries the full
	/// DropGold value; with GoldCnt 3 and DropGold 10 that is three coins of 10 each. Each piece
	/// gets its own offset from RandomCircle2(0.5f) and an outward direction from pos. Each also
	/// gets a random start delay of 0–0.5 s, so pieces pop out over half a second.
	/// </summary>
	public void dropitem_boss(Vector3 pos, NetworkConnector.MonKill dropitem)
	{
		//골드 드랍
		if(dropitem == null)
			return;

        for (int i = 0; i < dropitem.GoldCnt; i++) {
            Vector3 rpos = cMath.RandomCircle2(0.5f);
            Vector3 p = pos + rpos;
            Vector3 d = Vector3.Normalize(p - pos);
            float time = UnityEngine.Random.Range(0.0f, 0.5f);

            // A null drop with a positive gold value passes the guard in dropitem_delay and takes
            // its gold branch.
            NetworkConnector.DropItem temp = null;
            StartCoroutine(dropitem_delay(cEffectBox.sThis.m_coin, p, d, time, dropitem.DropGold, temp));
        }

        for(int j = 0; j < dropitem.DropPack.Count; j++) {
			// The prefab is chosen by category. Equipment uses dropitem_arr[15] and
			// treasure/consumable/crafting items use dropitem_arr[11]. Anything else uses the
			// first non-null prefab whose name equals the item's icon name. If no name matches,
			// that entry spawns nothing.
			DataBase.Item item = DB.Instance.GetItem_data((int)dropitem.DropPack[j].ItemId);
			Telrolin.LOOG(new object[]{"보스드롭", item.ID, item.Icon});

			// 장비타입
			if(cMyEquip.isEquipItem((int)item.ID.Value)) {
	            Vector3 rpos = cMath.RandomCircle2(0.5f);
	            Vector3 p = pos + rpos;
	            Vector3 d = Vector3.Normalize(p - pos);
	            float time = UnityEngine.Random.Range(0.0f, 0.5f);
				StartCoroutine(dropitem_delay(cEffectBox.sThis.dropitem_arr[15], p, d, time, 0, dropitem.DropPack[j]));
			}
			// 보물 및 소모, 제작 타입
			else if(cMyEquip.isTreasureAndEtc((int)item.ID.Value)) {
	            Vector3 rpos = cMath.RandomCircle2(0.5f);
	            Vector3 p = pos + rpos;
	            Vector3 d = Vector3.Normalize(p - pos);
	            float time = UnityEngine.Random.Range(0.0f, 0.5f);
				StartCoroutine(dropitem_delay(cEffectBox.sThis.dropitem_arr[11], p, d, time, 0, dropitem.DropPack[j]));
			}
			// 기타 아이템들.. icon 이름이랑 비교해서 드롭아이템 처리해야함.. 좋은 방법은 아니다.. -_-;;
			else { // 기타 아이템들
				for(int i = 0; i < cEffectBox.sThis.dropitem_arr.Length; i++) {
					if(cEffectBox.sThis.dropitem_arr[i] == null)
						continue;
					if(item.Icon.Value == cEffectBox.sThis.dropitem_arr[i].name) {
			            Vector3 rpos = cMath.RandomCircle2(0.5f);
			            Vector3 p = pos + rpos;
			            Vector3 d = Vector3.Normalize(p - pos);
			            float time = UnityEngine.Random.Range(0.0f, 0.5f);
						StartCoroutine(dropitem_delay(cEffectBox.sThis.dropitem_arr[i], p, d, time, 0, dropitem.DropPack[j]));
						break;
					}
				}
			}
		}
	
	}

    private IEnumerator dropitem_delay(GameObject obj, Vector3 pos, Vector3 dir, float time, int gold, NetworkConnector.DropItem drop) {
		// A null drop without gold ends the coroutine before anything spawns.
		if(drop == null && gold <= 0)
			yield break;
			
        // The delay happens after the guard, so a skipped drop does not wait. The prefab must have
        // a Rigidbody and a Droptem component. A launch direction of (1,0,0) gives a force of
        // (150,100,0).
        yield return new WaitForSeconds(time);

        GameObject item = Instantiate(obj, pos, Quaternion.identity) as GameObject;
        if (item) {
            item.rigidbody.AddForce(dir * 150 + Vector3.up * 100);
            item.rigidbody.useGravity = true;
            // A drop carries either gold or item data, never both. Gold wins whenever it is
            // positive.
            if (gold > 0) {
                item.GetComponent<Droptem>().m_gold = gold;
            }
            else {  // 보물 및 유물은 어느 순간에 몬스터 아이템과 동기화..
				if(drop == null)
					yield break;
                item.GetComponent<Droptem>().m_drop = drop;
            }

        }
    }
}
