/*
 * Models a game character used for players, monsters, pets and defence/offence objects, which
 * charType tells apart. It holds combat stats and status flags, finds the animated "Bip01"
 * skeleton and a parallel physics ragdoll, and turns hits into health loss, debuffs and a physical
 * reaction. Awake caches sibling components and registers the actor in one of two static lists,
 * which OnDestroy clears again. Bone_init must run before anything that reads bones (health bar,
 * damage numbers, ragdoll sync), and RagDoll_init before the ragdoll methods. DoDamageReceiver
 * rolls the hit and forwards it to a receiver component, while Damage applies health loss and
 * picks a reaction run as a flag-guarded coroutine. Many virtual hooks (DoDeath, is_Attack4,
 * animation events) are empty here.
 */
using UnityEngine;
using System.Collections;
using System;
using Mosframe;
using System.Collections.Generic;

/// <summary>
/// RequireComponent makes Unity add an Animator along with this script, which Awake relies on
/// because it sets m_Animator.logWarnings without checking for null.
/// </summary>
[RequireComponent(typeof(Animator))]
public class cActor : MonoBehaviour
{
    //---------------------------------------------------------------
    static public LayerMask	CreatureLayer1 = 1024;
    static public LayerMask	CreatureLayer2 = 525312;
    static public LayerMask	CreatureLayer3 = 527360;
    /// <summary>
    /// CreatureLayer_ground is the mask for the downward ground raycasts in UpdateGroundOut and
    /// AI_GotoActor_post; assigning an int to a LayerMask treats it as a bit mask, not as a layer
    /// index.
    /// </summary>
    static public LayerMask	CreatureLayer_ground = 256;
    static public LayerMask Layer_PickObj = 18;
    //--------------------------------------------------------
    static public List<cActor> sActorArray = new List<cActor>();
    /// <summary>
    /// In the base Init each actor joins one of these shared lists: PET and DEFENCE actors go to
    /// sActorETC, all other types to sActorArray. OnDestroy removes the actor from both.
    /// </summary>
    static public List<cActor> sActorETC = new List<cActor>();
    //---------------------------------------------------------------

    public float		m_health;
    /// <summary>
    /// m_health_max is the upper clamp in AddHealth, the divisor of the health-bar ratio and the
    /// amount killMonster deals per blow, so it has to be above 0 for the bar ratio to be a number.
    /// </summary>
    public float		m_health_max;
    public float m_energy;
    public float m_energy_max;
    /// <summary>
    /// charType steers most branching here: which static list the actor joins, isHuman, isMonster,
    /// the Damage path (POT, DEFENCE and OFFENCE take shortcuts), the boss health UI and which
    /// skill-effect column sets a debuff's strength.
    /// </summary>
    public CharType     charType;
    [HideInInspector]
    public int			m_spawn_id;
    public string		m_spawn_type;
    /// <summary>
    /// m_id is filled by Bone_init from DB.GetActorID with GetName, so it depends on the parent
    /// object's name when the actor is parented.
    /// </summary>
    public int			m_id;
    /// <summary>
    /// spawnlist_idx selects the entry of Spawner.sThis.spawnerTexs that whiteMat uses to put the
    /// actor's own textures back after a hit flash.
    /// </summary>
    public int			spawnlist_idx;

    public float m_attack;
    public float m_defence;
    /// <summary>
    /// m_hitRate, m_dodge and m_level feed the hit chance in DoDamageReceiver; hit rate and dodge
    /// count as fractions (multiplied by 100) and each level of difference is worth 2 points.
    /// </summary>
    public float m_hitRate;
    public float m_parry;
    public float m_hangPer;
    public float m_criticalRate;
    public float m_criticalDamage;
    public float m_hitBackRate;
    public float m_hitBackDamage;
    /// <summary>
    /// m_attackSpeed replaces the animator speed while an attack state plays (see
    /// Update_WalkSpeed); a value of exactly 1 skips that rule.
    /// </summary>
    public float m_attackSpeed;
    public float m_grab;
    public float m_dodge;
    /// <summary>
    /// m_quickmove is added to absolute_speed as animator speed while a PLAYER-type actor is in the
    /// run state.
    /// </summary>
    public float m_quickmove;
    /// <summary>
    /// m_Element is a monster's element code for ElementValue; players use the Element of their
    /// weapon and armour items instead.
    /// </summary>
    public int m_Element;
    public int m_level;

    //몬스터 공격주기
    public float AtkFrequency;
    /// <summary>
    /// AtkFrequency_dt is set back to 0 by DoDamage and Reset_AtkFrequency, so taking a hit
    /// restarts the timing measured with it; the other *_dt counters are not touched in this class.
    /// </summary>
    protected float AtkFrequency_dt = 0;
    public float AtkFrequency2;
    protected float AtkFrequency2_dt = 0;
    public float AtkFrequency3;
    protected float AtkFrequency3_dt = 0;
    public float AtkFrequency4;
    protected float AtkFrequency4_dt = 0;

    /// <summary>
    /// m_bone_Chest is set by Bone_init to the same transform as m_bone_MiddleSpine.
    /// </summary>
    [HideInInspector]
    public Transform	m_bone_Chest;

    /// <summary>
    /// m_rbody drag is the brake used throughout: Freeze, Immovable and stop_delay set it to
    /// float.MaxValue to pin the actor and back to 0 to release it.
    /// </summary>
    [HideInInspector]
    public Rigidbody	m_rbody;
    /// <summary>
    /// m_mover supplies the ForcePush knockbacks in Damage and the Remove_Push call before a
    /// ragdoll wakeup, so those paths depend on it.
    /// </summary>
    [HideInInspector]
    public cActorMover	m_mover;
    [HideInInspector]
    public Animator     m_Animator;
    [HideInInspector]
    public GameObject	m_shadow;
    [HideInInspector]
    public cHealthbar	m_healthbar;
    /// <summary>
    /// m_Aibase.m_type is switched here: None while the ragdoll shows, tActor when the actor
    /// recovers or respawns, and Pos while AI_GotoActor walks it to a point.
    /// </summary>
    [HideInInspector]
    public AIBase m_Aibase;
    [HideInInspector]
    public DamageReceiver m_DmgReceiver;
    [HideInInspector]
    public NPC_DamageReceiver m_NpcDmgReceiver;
    [HideInInspector]
    public PlayerAI m_PlayerAi;
    /// <summary>
    /// m_targetActor is the actor this one fights; FindTargetActor fills it, Damage can retarget it
    /// to the attacker, and Damage reads its attack state (is_Attack1/2/4) to choose a reaction.
    /// </summary>
    public cActor m_targetActor;

    /// <summary>
    /// isFloating works as a shared lock: the three floating coroutines and RagDoll_ForceRoll
    /// refuse to start while it is set and clear it on each of their exits, and killMonster holds
    /// back its blows while it is true.
    /// </summary>
    public bool isFloating;
    /// <summary>
    /// isHang makes RagDoll_wakeup, mon_down_hit and RagDoll_ForceRoll refuse to start, cuts the
    /// wakeup wait loops short and ends a running Update_mon_down_hit sequence.
    /// </summary>
    public bool isHang;
    /// <summary>
    /// m_isRingout and m_RingoutLength are written by RingOut: inside the edge they hold false and
    /// -1, outside they hold true and the distance to m_NearEdgePos.
    /// </summary>
    public bool m_isRingout;
    public float m_RingoutLength;
    /// <summary>
    /// m_NearEdgePos is the edge point stored by Telrolin.FindNearEdgePoint in RingOut; Damage
    /// compares the distance to it against 0.4 while the AI walks to a position.
    /// </summary>
    public Vector3 m_NearEdgePos;
    /// <summary>
    /// m_isGroundOut is true when UpdateGroundOut's downward ray finds no ground; RagDoll_ForceRoll
    /// stops early on it, and Update_mon_down_hit pauses while it is set and the actor falls.
    /// </summary>
    public bool m_isGroundOut;
    /// <summary>
    /// isStartWay turns Freeze and Immovable into no-ops.
    /// </summary>
    public bool isStartWay;
    public bool isProtect;
    public bool isSummon;
    public bool Exclude;//Ai_Mover 영향안받기
    /// <summary>
    /// m_ragdoll_root is the root of the separate physics ragdoll and is not assigned in this
    /// class; RagDoll_init, RagDoll_sync, RagDoll_sync_inv, RagDoll_entry, RagDoll_hit and
    /// RagDoll_dying return early when it is null.
    /// </summary>
    public Transform m_ragdoll_root;
    /// <summary>
    /// The m_ragdoll_* transforms are found by RagDoll_init under m_ragdoll_root with the same bone
    /// names as the animated skeleton, so each ragdoll bone pairs with its m_bone_* counterpart in
    /// Ragdoll_Lerp.
    /// </summary>
    [HideInInspector]
    public Transform m_ragdoll_LeftHips;
    [HideInInspector]
    public Transform m_ragdoll_LeftKnee;
    [HideInInspector]
    public Transform m_ragdoll_RightHips;
    [HideInInspector]
    public Transform m_ragdoll_RightKnee;
    [HideInInspector]
    public Transform m_ragdoll_LeftArm;
    [HideInInspector]
    public Transform m_ragdoll_LeftElbow;
    [HideInInspector]
    public Transform m_ragdoll_RightArm;
    [HideInInspector]
    public Transform m_ragdoll_RightElbow;
    [HideInInspector]
    public Transform m_ragdoll_MiddleSpine;
    [HideInInspector]
    public Transform m_ragdoll_Head;
    /// <summary>
    /// The m_bone_* transforms belong to the animated skeleton and are found by Bone_init;
    /// Ragdoll_Lerp blends the ragdoll toward them and DoDamage draws damage numbers at
    /// m_bone_MiddleSpine.
    /// </summary>
    [HideInInspector]
    public Transform m_bone_root;
    [HideInInspector]
    public Transform m_bone_LeftHips;
    [HideInInspector]
    public Transform m_bone_LeftKnee;
    [HideInInspector]
    public Transform m_bone_LeftFoot;
    [HideInInspector]
    public Transform m_bone_RightHips;
    [HideInInspector]
    public Transform m_bone_RightKnee;
    [HideInInspector]
    public Transform m_bone_RightFoot;
    [HideInInspector]
    public Transform m_bone_LeftArm;
    [HideInInspector]
    public Transform m_bone_LeftElbow;
    [HideInInspector]
    public Transform m_bone_RightArm;
    [HideInInspector]
    public Transform m_bone_RightElbow;
    [HideInInspector]
    public Transform m_bone_MiddleSpine;
    [HideInInspector]
    public Transform m_bone_Head;
    /// <summary>
    /// m_SkinMeshRender is the animated body mesh found by Bone_init; the ragdoll methods show
    /// either it or m_SkinMeshRender_ragdoll, and whiteMat and ActorColor change both.
    /// </summary>
    [HideInInspector]
    public SkinnedMeshRenderer m_SkinMeshRender;
    public SkinnedMeshRenderer m_SkinMeshRender_ragdoll;
    /// <summary>
    /// m_part and m_part_ragdoll are extra renderers of the animated and ragdoll bodies;
    /// RagDoll_entry pairs them by index only when both arrays have the same length, and whiteMat
    /// gives element i of each the texture at list index i+1.
    /// </summary>
    public Transform[] m_part;
    public Transform[] m_part_ragdoll;
    /// <summary>
    /// m_brokenBody holds pieces that share one parent object; Broken activates that parent,
    /// detaches it from the actor and throws each piece by its own Rigidbody.
    /// </summary>
    public Transform[] m_brokenBody;
    public GameObject buf_object;
    /// <summary>
    /// These statics are scratch values shared by every actor; UpdateGroundOut overwrites them on
    /// each call, so their contents only mean something within that call.
    /// </summary>
    static RaycastHit temp_hit_info;
    //----------------------------------------------
    static Vector3 temp_actor_pos = new Vector3();
    static Ray temp_ray = new Ray();
    /// <summary>
    /// m_left_weapon and m_right_weapon are hidden when the ragdoll shows and restored by
    /// RagDoll_visible(false); visible_player toggles only the right one.
    /// </summary>
    public MeshRenderer m_left_weapon;
    public MeshRenderer m_right_weapon;
    /// <summary>
    /// The ragdoll weapon renderers are found by RagDoll_init under the ragdoll forearms and are
    /// shown or hidden opposite to the animated weapons by RagDoll_visible.
    /// </summary>
    [HideInInspector]
    public MeshRenderer m_left_ragdoll_weapon;
    [HideInInspector]
    public MeshRenderer m_right_ragdoll_weapon;
    /// <summary>
    /// findEdge and m_NearEdgePos are handed by reference to Telrolin.FindNearEdgePoint in RingOut.
    /// </summary>
    public Edge findEdge;
    /// <summary>
    /// m_RingoutCount counts RingOut calls made while a living, unfrozen non-player is outside the
    /// edge; it resets to 0 back inside, and once it exceeds 15 the next call respawns the actor
    /// through reSpawnCenter.
    /// </summary>
    public int m_RingoutCount;
    //-----------------------------------------------------------------
    public float		m_spawn_time;
    public float		m_act_time;

    public NetworkConnector.MonKill m_dropitem;

    public static cActor sNpcPlayer;
    public cPet m_pet;

    //몬스터 회피
    public bool isRoll = false;
    public nui_debug m_DebugWin;

    //몬스터 멈춤 딜레이
    public bool isStop_delay;
    /// <summary>
    /// isStop_delay_break is raised by stop_delay_break and read and cleared by a running
    /// stop_delay; if none is running, the flag stays set and ends the next stop_delay on its first
    /// frame.
    /// </summary>
    bool isStop_delay_break = false;
    /// <summary>
    /// isFreeze is driven by Freeze; while set, LookAt and LookAtSmooth do nothing,
    /// Update_WalkSpeed keeps the animator at speed 0 and RingOut stops counting toward a respawn.
    /// </summary>
    public bool isFreeze = false;
    /// <summary>
    /// isRagDoll is read but not assigned in this class; it decides whether positions, falling
    /// checks, death-zone checks and hit flashes use the ragdoll or the animated body.
    /// </summary>
    public bool isRagDoll = false;
    /// <summary>
    /// isRagdoll_Lerp stops a second Ragdoll_Lerp from starting while one is blending.
    /// </summary>
    bool isRagdoll_Lerp = false;

    /// <summary>
    /// temp_texArr is a shared scratch reference that whiteMat uses to hold the spawner's texture
    /// list.
    /// </summary>
    static ArrayList temp_texArr;
    public Color Actor_Color;
    /// <summary>
    /// Of these status flags this class reads isState_ice, stun, silence, fascinate, blind, dark
    /// and SpeedUp; the others and most m_State_* amounts are not read here.
    /// </summary>
    public bool isState_ice;
    public bool isState_fire;
    public bool isState_slow;
    public bool isState_stun;
    public bool isState_fetter;
    public bool isState_silence;
    public bool isState_fascinate;
    public bool isState_Up_Atk;
    public float m_State_UpAtk;
    public bool isState_Up_AtkSpd;
    public float m_State_UpAtkSpd;
    public bool isState_Up_Cridmg;
    public float m_State_UpCridmg;
    public bool isState_Up_Crirate;
    public float m_State_UpCrirate;
    public bool isState_Up_Defence;
    public float m_State_UpDefence;
    public bool isState_Up_Energy;
    public float m_State_UpEnergy;
    public bool isState_Up_Hitbackdmg;
    public float m_State_UpHitbackdmg;
    public bool isState_Up_Hitbackrate;
    public float m_State_UpHitbackrate;
    public bool isState_Up_Hitrate;
    public float m_State_UpHitrate;
    public bool isState_Up_Parry;
    public float m_State_UpParry;
    public bool isState_Up_Vital;
    public float m_State_UpVital;
    public bool isState_blind;
    /// <summary>
    /// isState_SpeedUp with a positive m_State_SpeedUp adds that amount to absolute_speed in
    /// Update_WalkSpeed, ahead of the attack and run rules.
    /// </summary>
    public bool isState_SpeedUp;
    public float m_State_SpeedUp;
    public bool isState_water;
    public bool isState_tree;
    public bool isState_dark;
    public bool isState_light;
    /// <summary>
    /// mon_damage_dir keeps the last normalized direction from this actor's root position toward
    /// its attacker, written by Damage.
    /// </summary>
    public Vector3 mon_damage_dir;
    /// <summary>
    /// ElementValue reads Element from these items for PLAYER-type actors, so they need to be set
    /// before such a call.
    /// </summary>
    protected NetworkConnector.ItemInfo m_weapon_itm;
    protected NetworkConnector.ItemInfo m_armor_itm;
    /// <summary>
    /// absolute_speed is the base animator speed applied by Update_WalkSpeed; Freeze and stop_delay
    /// set it to 0 and back to 1, so any other value is overwritten when they release.
    /// </summary>
    public float absolute_speed = 1f;

    //-------------------------------
    public void Awake()
    {
        // Awake caches the sibling components once; apart from the Animator any of them may be
        // missing, and later code null-checks some of them before use.
        useGUILayout = false;
        m_rbody = GetComponent<Rigidbody>();
        m_mover = GetComponent<cActorMover>();
        m_Animator = GetComponent<Animator>();
        m_Animator.logWarnings = false;
        m_Aibase = GetComponent<AIBase>();
        m_DmgReceiver = GetComponent<DamageReceiver>();
        m_NpcDmgReceiver = GetComponent<NPC_DamageReceiver>();

        // Zero drag is the released state that Freeze, Immovable and stop_delay return to.
        if (m_rbody)
            m_rbody.drag = 0;

        // StartCoroutine runs Init up to its first yield at once, so the actor is already in its
        // static list when Awake returns.
        StartCoroutine(Init());
    }
	/// <summary>
	/// Init is virtual; an override that does not call the base leaves the actor out of both static
	/// lists.
	/// </summary>
	public virtual IEnumerator Init()
	{
        if (charType == CharType.PET || charType == CharType.DEFENCE)
            sActorETC.Add(this);
        else
            sActorArray.Add(this);

        yield return null;
	}
    /// <summary>
    /// The shadow is spawned from cEffectBox.sThis.m_shadow 0.1 above the actor, scaled to 0.8 and
    /// parented so it follows; calling this again makes another shadow and m_shadow keeps only the
    /// newest.
    /// </summary>
    public void CreateShadow()
    {
        m_shadow = Instantiate(cEffectBox.sThis.m_shadow, new Vector3(transform.position.x,transform.position.y + 0.1f,transform.position.z), Quaternion.identity) as GameObject;
        if(m_shadow != null)
        {
            m_shadow.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            m_shadow.transform.parent = gameObject.transform;
        }
    }

  	/// <summary>
  	/// Same as CreateShadow() with a caller-chosen uniform scale; CreateShadow(0.8f) gives the same
  	/// result.
  	/// </summary>
  	public void CreateShadow(float	size)
	{
        m_shadow = Instantiate(cEffectBox.sThis.m_shadow, 
			                       new Vector3(transform.position.x,transform.position.y + 0.1f,transform.position.z), Quaternion.identity) as GameObject;
		if ( m_shadow != null ) 
		{
			m_shadow.transform.localScale = new Vector3(size, size, size);
			m_shadow.transform.parent	= gameObject.transform;
		}
	}

  	/// <summary>
  	/// The health bar is placed 1 unit above the head bone, so Bone_init must have set m_bone_Head
  	/// first; parenting makes it move with the actor.
  	/// </summary>
  	public void CreateHealthbar()
	{
        GameObject obj = Instantiate(cEffectBox.sThis.m_healthbar, new Vector3(transform.position.x, m_bone_Head.position.y + 1f, transform.position.z), Quaternion.identity) as GameObject;

        m_healthbar = obj.GetComponent<cHealthbar>();
        if (m_healthbar != null)
        {
			m_healthbar.transform.parent	= gameObject.transform;
        }
	}

    /// <summary>
    /// The bar material uses _CutoffX as the filled fraction; for example 30 health of 120 gives
    /// 0.25.
    /// </summary>
    public void Healthbar_reload()
    {
        float ratio = m_health/m_health_max;
        if (m_healthbar && m_healthbar.m_material)
            m_healthbar.m_material.SetFloat("_CutoffX", ratio);

        // Bosses also drive the shared boss HP widget: when it is hidden and no actor owns the
        // soft slider it is opened and initialized, and while visible each update passes the new
        // ratio with this actor.
        if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
        {
            if (!cGUIBossHp.isVisible())
            {
                if (nui_softsliderBoss.s_actor == null)
                {
                    cGUIBossHp.sThis.Open();
                    cGUIBossHp.sThis.initSoft(this, m_health / m_health_max);
                }
            }
            else
            {
                cGUIBossHp.sThis.SetHP(ratio, this);
            }
        }
    }

    //nui 디버깅
    public void CreateDebugWin()
    {
        // Only one debug window is made per actor; later calls keep the existing one.
        if (m_DebugWin == null)
        {
            m_DebugWin = nui_debug.Create("aaa", transform);
        }
    }

    /// <summary>
    /// When the actor sits under a parent that is not a cMonsterBox, the whole parent is destroyed;
    /// otherwise only this object goes. The "== false" uses UnityEngine.Object's bool conversion,
    /// which is true when the component is missing.
    /// </summary>
    public void DestroyActor()
    {
        if (transform.parent != null && transform.parent.GetComponent<cMonsterBox>() == false)
            Destroy(transform.parent.gameObject);
        else
            Destroy(transform.gameObject);
    }

	/// <summary>
	/// SetState is a virtual hook with no base behaviour.
	/// </summary>
	public virtual void SetState(bool isInit = false)
	{	
	}

	/// <summary>
	/// Each lookup searches from the bone found before it, so the chain runs root, spine, then hips
	/// to knee to foot, upper arms to forearms, and head, and the steps must stay in this order.
	/// Only a missing left upper arm or skinned mesh is logged.
	/// </summary>
	public void Bone_init()
	{
		m_bone_root					= Telrolin.FindTransform(transform                   , new string[] {"Bip01"});
		m_bone_MiddleSpine			= Telrolin.FindTransform(m_bone_root                 , new string[] {"Bip01 Spine"});
		m_bone_LeftHips				= Telrolin.FindTransform(m_bone_MiddleSpine          , new string[] {"Bip01 L Thigh"});
		m_bone_LeftKnee				= Telrolin.FindTransform(m_bone_LeftHips             , new string[] {"Bip01 L Calf"});
		m_bone_LeftFoot				= Telrolin.FindTransform(m_bone_LeftKnee             , new string[] {"Bip01 L Foot"});
		
		m_bone_RightHips			= Telrolin.FindTransform(m_bone_MiddleSpine          , new string[] {"Bip01 R Thigh"});
		m_bone_RightKnee			= Telrolin.FindTransform(m_bone_RightHips            , new string[] {"Bip01 R Calf"});
		m_bone_RightFoot			= Telrolin.FindTransform(m_bone_RightKnee            , new string[] {"Bip01 R Foot"});
		
		m_bone_LeftArm				= Telrolin.FindTransform(m_bone_MiddleSpine          , new string[] {"Bip01 L UpperArm"});
        if (m_bone_LeftArm == null)
            Debug.LogError("m_bone_LeftArm 없음");
		m_bone_LeftElbow			= Telrolin.FindTransform(m_bone_LeftArm              , new string[] {"Bip01 L Forearm"});
		
		m_bone_RightArm				= Telrolin.FindTransform(m_bone_MiddleSpine          , new string[] {"Bip01 R UpperArm"});
		m_bone_RightElbow			= Telrolin.FindTransform(m_bone_RightArm             , new string[] {"Bip01 R Forearm"});
		
		m_bone_Head					= Telrolin.FindTransform(m_bone_MiddleSpine          , new string[] {"Bip01 Head"});
		
        m_bone_Chest				= m_bone_MiddleSpine;
        m_SkinMeshRender			= GetComponentInChildren<SkinnedMeshRenderer>();
        if (m_SkinMeshRender == null)
            Debug.LogError("m_SkinMeshRender 없음");
		
		// The left weapon is the first MeshRenderer under the left forearm, so that bone must have
		// been found; the right one is looked up under a "Grip" child of the right forearm and
		// stays as it was when there is none.
		m_left_weapon					= m_bone_LeftElbow.GetComponentInChildren<MeshRenderer>();
        var _v = Telrolin.FindTransform(m_bone_RightElbow, new string[] { "Grip" });
        if(_v)
		    m_right_weapon					= _v.GetComponentInChildren<MeshRenderer>(); 

        // m_id comes from GetName, which returns the parent's name when the actor has one.
        m_id = DB.GetActorID(GetName());
    }

    //ragdoll---------------
    public void RagDoll_init()
    {
        // RagDoll_init needs m_ragdoll_root assigned; it resolves the Bone_init bone names inside
        // the ragdoll, finds the ragdoll weapons, then parks the ragdoll with RagDoll_Sleep. Only
        // the root, left upper arm and head are reported when missing.
        if (m_ragdoll_root == null)
        {
            Debug.LogError("m_ragdoll_root 없음");
            return;
        }
        m_ragdoll_MiddleSpine = Telrolin.FindTransform(m_ragdoll_root, new string[] { "Bip01 Spine" });
        m_ragdoll_LeftHips = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 L Thigh" });
        m_ragdoll_LeftKnee = Telrolin.FindTransform(m_ragdoll_LeftHips, new string[] { "Bip01 L Calf" });
        m_ragdoll_RightHips = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 R Thigh" });
        m_ragdoll_RightKnee = Telrolin.FindTransform(m_ragdoll_RightHips, new string[] { "Bip01 R Calf" });
        m_ragdoll_LeftArm = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 L UpperArm" });
        if (m_ragdoll_LeftArm == null)
            Debug.LogError("m_ragdoll_LeftArm 없음");
        m_ragdoll_LeftElbow = Telrolin.FindTransform(m_ragdoll_LeftArm, new string[] { "Bip01 L Forearm" });
        m_ragdoll_RightArm = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 R UpperArm" });
        m_ragdoll_RightElbow = Telrolin.FindTransform(m_ragdoll_RightArm, new string[] { "Bip01 R Forearm" });
        m_ragdoll_Head = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 Head" });
        if (m_ragdoll_Head == null)
            Debug.LogError("m_ragdoll_Head 없음");

        m_left_ragdoll_weapon = m_ragdoll_LeftElbow.GetComponentInChildren<MeshRenderer>();
        m_right_ragdoll_weapon = m_ragdoll_RightElbow.GetComponentInChildren<MeshRenderer>();

        RagDoll_Sleep();
    }
    /// <summary>
    /// Parks the ragdoll at (0, 10, 0) and puts all eleven ragdoll bodies to sleep, so they stop
    /// simulating until a force or velocity change wakes them.
    /// </summary>
    public void RagDoll_Sleep()
    {
        m_ragdoll_root.transform.position = new Vector3(0, 10, 0);
        m_ragdoll_root.rigidbody.Sleep();
        m_ragdoll_MiddleSpine.rigidbody.Sleep();
        m_ragdoll_LeftHips.rigidbody.Sleep();
        m_ragdoll_LeftKnee.rigidbody.Sleep();
        m_ragdoll_RightHips.rigidbody.Sleep();
        m_ragdoll_RightKnee.rigidbody.Sleep();
        m_ragdoll_LeftArm.rigidbody.Sleep();
        m_ragdoll_LeftElbow.rigidbody.Sleep();
        m_ragdoll_RightArm.rigidbody.Sleep();
        m_ragdoll_RightElbow.rigidbody.Sleep();
        m_ragdoll_Head.rigidbody.Sleep();
    }
    /// <summary>
    /// Turns each ragdoll bone's collider and gravity on or off together. The collider type per
    /// bone is fixed (box on root and spine, sphere on head, capsule on limbs), so a prefab with
    /// another type makes GetComponent return null here.
    /// </summary>
    public void RagDoll_enable(bool enable)
    {
        m_ragdoll_root.GetComponent<BoxCollider>().enabled = enable;
        m_ragdoll_root.transform.rigidbody.useGravity = enable;

        
        
        m_ragdoll_LeftHips.GetComponent<CapsuleCollider>().enabled = enable;
        m_ragdoll_LeftHips.transform.rigidbody.useGravity = enable;
        m_ragdoll_LeftKnee.GetComponent<CapsuleCollider>().enabled = enable;  
        m_ragdoll_LeftKnee.transform.rigidbody.useGravity = enable;
        m_ragdoll_RightHips.GetComponent<CapsuleCollider>().enabled = enable;  
        m_ragdoll_RightHips.transform.rigidbody.useGravity = enable;  
        m_ragdoll_RightKnee.GetComponent<CapsuleCollider>().enabled = enable; 
        m_ragdoll_RightKnee.transform.rigidbody.useGravity = enable; 
        
        m_ragdoll_LeftArm.GetComponent<CapsuleCollider>().enabled = enable;  
        m_ragdoll_LeftArm.transform.rigidbody.useGravity = enable; 
        m_ragdoll_LeftElbow.GetComponent<CapsuleCollider>().enabled = enable;  
        m_ragdoll_LeftElbow.transform.rigidbody.useGravity = enable; 
        m_ragdoll_RightArm.GetComponent<CapsuleCollider>().enabled = enable;  
        m_ragdoll_RightArm.transform.rigidbody.useGravity = enable; 
        m_ragdoll_RightElbow.GetComponent<CapsuleCollider>().enabled = enable;   
        m_ragdoll_RightElbow.transform.rigidbody.useGravity = enable; 


        m_ragdoll_MiddleSpine.GetComponent<BoxCollider>().enabled = enable;   
        m_ragdoll_MiddleSpine.transform.rigidbody.useGravity = enable; 
        m_ragdoll_Head.GetComponent<SphereCollider>().enabled = enable;   
        m_ragdoll_Head.transform.rigidbody.useGravity = enable; 
    }
    public void RagDoll_physics_enable(bool enable)
    {
    }
    /// <summary>
    /// detectCollisions switches whether the eleven ragdoll bodies collide, leaving the colliders'
    /// enabled state and gravity alone, unlike RagDoll_enable.
    /// </summary>
    public void RagDoll_physics_collision(bool enable)
    {
        m_ragdoll_root.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_LeftHips.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_LeftKnee.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_RightHips.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_RightKnee.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_LeftArm.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_LeftElbow.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_RightArm.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_RightElbow.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_MiddleSpine.transform.rigidbody.detectCollisions = enable;
        m_ragdoll_Head.transform.rigidbody.detectCollisions = enable;
    }
    /// <summary>
    /// Drag goes only on the outer bodies (knees, forearms and head), so limbs swing more slowly
    /// while hips, upper arms and torso keep their own drag.
    /// </summary>
    public void RagDoll_drag_hand(float drag)
    {
        m_ragdoll_LeftKnee.rigidbody.drag = drag;
        m_ragdoll_RightKnee.rigidbody.drag = drag;
        m_ragdoll_LeftElbow.rigidbody.drag = drag;
        m_ragdoll_RightElbow.rigidbody.drag = drag;
        m_ragdoll_Head.rigidbody.drag = drag;
    }
    /// <summary>
    /// Mass goes only on the two torso bodies, the root and the spine.
    /// </summary>
    public void RagDoll_mass(float mass)
    {
        m_ragdoll_MiddleSpine.rigidbody.mass = mass;
        m_ragdoll_root.rigidbody.mass = mass;
    }
    /// <summary>
    /// Moves the ragdoll root to a given pose and zeroes all eleven velocities, so the ragdoll
    /// starts from rest there instead of keeping earlier motion.
    /// </summary>
    public void RagDoll_pos(Vector3 pos, Quaternion rot)
    {
        m_ragdoll_root.transform.position = pos;
        m_ragdoll_root.transform.rotation = rot;

        m_ragdoll_root.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftHips.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftKnee.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightHips.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightKnee.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftArm.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftElbow.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightArm.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightElbow.rigidbody.velocity = Vector3.zero;
        m_ragdoll_MiddleSpine.rigidbody.velocity = Vector3.zero;
        m_ragdoll_Head.rigidbody.velocity = Vector3.zero;
    }
    /// <summary>
    /// Copies only the root's world pose from the animated skeleton and zeroes all ragdoll
    /// velocities so the ragdoll doesn't carry motion from before.
    /// </summary>
    public void RagDoll_sync() //본 => 랙돌
    {
        if (m_ragdoll_root == null)
            return;
        m_ragdoll_root.transform.position = m_bone_root.transform.position;
        m_ragdoll_root.transform.rotation = m_bone_root.transform.rotation;

        m_ragdoll_root.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftHips.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftKnee.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightHips.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightKnee.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftArm.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftElbow.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightArm.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightElbow.rigidbody.velocity = Vector3.zero;
        m_ragdoll_MiddleSpine.rigidbody.velocity = Vector3.zero;
        m_ragdoll_Head.rigidbody.velocity = Vector3.zero;
    }
    /// <summary>
    /// Moves the actor's own transform to the ragdoll root's position so the animated body
    /// reappears where the ragdoll lies; rotation is not copied, and ragdoll velocities are
    /// cleared.
    /// </summary>
    public void RagDoll_sync_inv()//본 <= 랙돌
    {
        if (m_ragdoll_root == null)
            return;
        transform.position = m_ragdoll_root.transform.position;

        m_ragdoll_root.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftHips.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftKnee.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightHips.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightKnee.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftArm.rigidbody.velocity = Vector3.zero;
        m_ragdoll_LeftElbow.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightArm.rigidbody.velocity = Vector3.zero;
        m_ragdoll_RightElbow.rigidbody.velocity = Vector3.zero;
        m_ragdoll_MiddleSpine.rigidbody.velocity = Vector3.zero;
        m_ragdoll_Head.rigidbody.velocity = Vector3.zero;
    }
    /// <summary>
    /// Switches to the ragdoll body: it syncs the ragdoll to the animated pose only when not
    /// already ragdolled, so a ragdoll in motion is not snapped back, then hides the animated mesh,
    /// weapons and parts, shows the ragdoll mesh and parts, and sets the AI target type to None.
    /// Unlike RagDoll_visible(true) it does not enable the ragdoll weapons.
    /// </summary>
    public void RagDoll_entry()
    {
        if (m_ragdoll_root == null)
            return;
        if (!isRagDoll)
        {
            RagDoll_sync();
        }
        m_SkinMeshRender.enabled = false;
        m_SkinMeshRender_ragdoll.enabled = true;

        if(m_left_weapon)
            m_left_weapon.enabled = false;
        if (m_right_weapon)
            m_right_weapon.enabled = false;

        // With matching lengths one loop swaps each pair; otherwise the two arrays are walked
        // separately so neither is indexed past its end.
        if (m_part.Length == m_part_ragdoll.Length)
        {
            for (int i = 0; i < m_part.Length; i++)
            {
                if (m_part[i].renderer)
                    m_part[i].renderer.enabled = false;
                if (m_part_ragdoll[i].renderer)
                    m_part_ragdoll[i].renderer.enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < m_part.Length; i++)
            {
                if (m_part[i].renderer)
                    m_part[i].renderer.enabled = false;
            }
            for (int i = 0; i < m_part_ragdoll.Length; i++)
            {
                if (m_part_ragdoll[i].renderer)
                    m_part_ragdoll[i].renderer.enabled = true;
            }
        }

        if(m_Aibase)
            m_Aibase.m_type = AIBase.TargetType.None;
    }

    /// <summary>
    /// show=true gives the ragdoll look; show=false restores the animated mesh, weapons and parts,
    /// hides the ragdoll side and sets the AI target type back to tActor. The recovery paths here
    /// (wakeup, respawn, knock-down, launch, Ragdoll_Lerp) call it with false.
    /// </summary>
    public void RagDoll_visible(bool show)
    {
        if (show)
        {
            m_SkinMeshRender.enabled = false;
            m_SkinMeshRender_ragdoll.enabled = true;

            if (m_left_weapon)
                m_left_weapon.enabled = false;
            if (m_right_weapon)
                m_right_weapon.enabled = false;

            if (m_left_ragdoll_weapon)
                m_left_ragdoll_weapon.enabled = true;
            if (m_right_ragdoll_weapon)
                m_right_ragdoll_weapon.enabled = true;

            RagDoll_physics_enable(true);

            for (int i = 0; i < m_part.Length; i++)
            {
                if (m_part[i].renderer)
                    m_part[i].renderer.enabled = false;

            }
            for (int i = 0; i < m_part_ragdoll.Length; i++)
            {
                if (m_part_ragdoll[i].renderer)
                    m_part_ragdoll[i].renderer.enabled = true;
            }
        }
        else
        {
            RagDoll_physics_enable(false);
            m_SkinMeshRender.enabled = true;
            m_SkinMeshRender_ragdoll.enabled = false;

            if (m_left_weapon)
                m_left_weapon.enabled = true;
            if (m_right_weapon)
                m_right_weapon.enabled = true;

            if (m_left_ragdoll_weapon)
                m_left_ragdoll_weapon.enabled = false;
            if (m_right_ragdoll_weapon)
                m_right_ragdoll_weapon.enabled = false;

            
            for (int i = 0; i < m_part.Length; i++)
            {
                if (m_part[i].renderer)
                    m_part[i].renderer.enabled = true;                
            }
            for (int i = 0; i < m_part_ragdoll.Length; i++)
            {
                if (m_part_ragdoll[i].renderer)
                    m_part_ragdoll[i].renderer.enabled = false;
            }

            if (m_Aibase)
                m_Aibase.m_type = AIBase.TargetType.tActor;
        }
    }

    /// <summary>
    /// hide and unhide act only on PLAYER-type actors and cast this to Player, so such an actor
    /// must be a Player; its pet is toggled with it.
    /// </summary>
    public void hide()
    {
        if (charType == CharType.PLAYER)
        {
            gameObject.SetActive(false);
            if (((Player)this).m_pet)
                ((Player)this).m_pet.gameObject.SetActive(false);
        }
    }
    public void unhide()
    {
        if (charType == CharType.PLAYER)
        {
            gameObject.SetActive(true);
            if (((Player)this).m_pet)
                ((Player)this).m_pet.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows or hides the animated body, the right weapon and all parts; the left weapon and the
    /// ragdoll are left alone, and nothing happens when Bone_init found no skinned mesh.
    /// </summary>
    public void visible_player(bool isEnable)
    {
        if(m_SkinMeshRender == null)
            return;

        m_SkinMeshRender.enabled = isEnable;
        if(m_right_weapon)
            m_right_weapon.renderer.enabled = isEnable;

        for (int i = 0; i < m_part.Length; i++)
        {
            if (m_part[i].renderer)
                m_part[i].renderer.enabled = isEnable;
        }
    }

    /// <summary>
    /// Monster version of visible_player: body and parts only, no weapons.
    /// </summary>
    public void visible_mon(bool isEnable)
    {
		if(m_SkinMeshRender == null)
			return;

        m_SkinMeshRender.enabled = isEnable;
        
        for (int i = 0; i < m_part.Length; i++)
        {
            if (m_part[i].renderer)
                m_part[i].renderer.enabled = isEnable;
        }
    }

    /// <summary>
    /// Passes the ragdoll root position, its local right axis and a point 100 units up to
    /// cMath.isForward; RagDoll_wakeup plays the Wakeup2 recovery when this is true and the Wakeup
    /// one otherwise.
    /// </summary>
    public bool isRagDoll_up()
    {
        Vector3 dir = m_ragdoll_root.right;
        bool bIsForward = cMath.isForward(m_ragdoll_root.position, dir, Vector3.up * 100);

        return bIsForward;
    }

    /// <summary>
    /// Refuses while held by stop_delay, while hanging, or when either wakeup bool is already set,
    /// which keeps two wakeups from overlapping; it clears any mover push before starting.
    /// </summary>
    public void RagDoll_wakeup()
    {
        if (isStop_delay)
            return;

        if (isHang)
            return;

        if (m_Animator.GetBool("Wakeup"))
            return;

        if (m_Animator.GetBool("Wakeup2"))
            return;

        m_mover.Remove_Push();

        if (isRagDoll_up())
            StartCoroutine(RagDoll_wakeup_up());
        else
            StartCoroutine(RagDoll_wakeup_down());
    }
    /// <summary>
    /// Recovery used when isRagDoll_up is false: root motion is turned off so the snap to the
    /// ragdoll position sticks, the actor faces the ragdoll head and turns 180 degrees, the Wakeup
    /// bool is raised, and one frame later the animated body replaces the ragdoll.
    /// </summary>
    IEnumerator RagDoll_wakeup_down()
    {
        m_Animator.applyRootMotion = false;
        transform.position = m_ragdoll_root.position;

        LookAt(m_ragdoll_Head.transform.position);
        transform.Rotate(0, 180, 0);
        m_Animator.SetBool("Wakeup", true);
        yield return null;
        RagDoll_visible(false);

        // Each wait is capped at about 1 second of frame time and ends early when the actor hangs:
        // first until the Wakeup state is entered, then until 90% of its clip has played.
        float dt = 0;
        while (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Wakeup"))
        {
            dt += Time.deltaTime;
            if (dt > 1)
                break;
            if (isHang)
                break;
            yield return null;
        }

        dt = 0;
        while (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f)
        {
            dt += Time.deltaTime;
            if (dt > 1)
                break;
            if (isHang)
                break;
            yield return null;
        }
        // Clearing the bool and restoring root motion ends the wakeup; the AI goes back to
        // targeting an actor.
        m_Animator.SetBool("Wakeup", false);
        if (m_Aibase)
            m_Aibase.m_type = AIBase.TargetType.tActor;

        m_Animator.applyRootMotion = true;
    }
    /// <summary>
    /// Same sequence as RagDoll_wakeup_down with the Wakeup2 bool and state and without the 180
    /// degree turn, so the actor ends up facing where the ragdoll head was.
    /// </summary>
    IEnumerator RagDoll_wakeup_up()
    {
        m_Animator.applyRootMotion = false;
        transform.position = m_ragdoll_root.position;

        LookAt(m_ragdoll_Head.transform.position);
        m_Animator.SetBool("Wakeup2", true);
        yield return null;
        RagDoll_visible(false);

        float dt = 0;
        while (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Wakeup2"))
        {
            dt += Time.deltaTime;
            if (dt > 1)
                break;
            if (isHang)
                break;
            yield return null;
        }

        dt = 0;
        while (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f)
        {
            dt += Time.deltaTime;
            if (dt > 1)
                break;
            if (isHang)
                break;
            yield return null;
        }

        m_Animator.SetBool("Wakeup2", false);
        if (m_Aibase)
            m_Aibase.m_type = AIBase.TargetType.tActor;
        m_Animator.applyRootMotion = true;
    }

    /// <summary>
    /// Throws the ragdoll as a hit reaction: it enters ragdoll mode, lifts the root to height 1.2,
    /// turns it toward the hit point at that height and applies a fixed tilt, then over the next
    /// frames spreads the arms and kicks the legs up while pushing the spine along dir.
    /// </summary>
    public IEnumerator RagDoll_hit(Vector3 pos, Vector3 dir)
    {
        if (m_ragdoll_root == null)
            yield break;

        RagDoll_entry();

        m_ragdoll_root.rigidbody.transform.position = new Vector3(m_ragdoll_root.rigidbody.transform.position.x,1.2f, m_ragdoll_root.rigidbody.transform.position.z);
        Vector3 tar = pos;
        tar.y = m_ragdoll_root.rigidbody.transform.position.y;
        
        m_ragdoll_root.rigidbody.transform.transform.LookAt(tar);
        m_ragdoll_root.rigidbody.transform.Rotate(-10, 180, -90);
        m_ragdoll_Head.rigidbody.transform.Rotate(0, 0, 90);


        // Random.Range with ints excludes the maximum, so rnd is 0 or 1: 0 sets fixed arm angles
        // at once, 1 waits a frame and pushes both forearms outward from the spine with force 100.
        int rnd = UnityEngine.Random.Range(0, 2);
        if (rnd == 0)
        {
            m_ragdoll_LeftArm.localRotation = Quaternion.Euler(0, 0, 90);
            m_ragdoll_RightArm.localRotation = Quaternion.Euler(30, 30, 100);
        }
        else
        {
            yield return null;
            m_ragdoll_LeftElbow.rigidbody.AddForceAtPosition(Vector3.Normalize(m_ragdoll_LeftElbow.position - m_ragdoll_MiddleSpine.position) * 100, m_ragdoll_MiddleSpine.position);
            m_ragdoll_RightElbow.rigidbody.AddForceAtPosition(Vector3.Normalize(m_ragdoll_RightElbow.position - m_ragdoll_MiddleSpine.position) * 100, m_ragdoll_MiddleSpine.position);
        }
        yield return null;
        // The knees are pushed up with 500 at their midpoint and the spine with dir times 2000, so
        // dir (1,0,0) gives the torso (2000,0,0).
        Vector3 center = Vector3.Lerp(m_ragdoll_LeftKnee.position, m_ragdoll_RightKnee.position, 0.5f);
        m_ragdoll_LeftKnee.rigidbody.AddForceAtPosition(Vector3.up * 500, center);
        m_ragdoll_RightKnee.rigidbody.AddForceAtPosition(Vector3.up * 500, center);
        m_ragdoll_MiddleSpine.rigidbody.AddForce(dir * 2000);
    }
    /// <summary>
    /// Death launch: the head joint's X angle limits are set to 0 so the head stays rigid in flight
    /// and restored at the end. The root gets an impulse of 150 times dir sideways and 350 up with
    /// drag 20, e.g. dir (0.6,0,0.8) gives (90,350,120); the head spins while the root rises faster
    /// than 5, and once rising slows to 2 drag returns to 0 and a downward force of 160 is added
    /// every 0.01 s until the root is at height 1 or lower.
    /// </summary>
    public IEnumerator RagDoll_dying(Vector3 dir)
    {
        if (m_ragdoll_root == null)
            yield break;
        RagDoll_entry();
      
        
        ConfigurableJoint joint = m_ragdoll_Head.GetComponent<ConfigurableJoint>();
        SoftJointLimit bak_lx = joint.lowAngularXLimit;
        SoftJointLimit bak_hx = joint.highAngularXLimit;
        SoftJointLimit sx = new SoftJointLimit();
        sx.limit = 0;
        joint.lowAngularXLimit = sx;
        joint.highAngularXLimit = sx;

        Vector3 force = new Vector3(dir.x * 150, 350, dir.z * 150);

        m_ragdoll_root.rigidbody.drag = 20;
        m_ragdoll_root.rigidbody.AddForce(force, ForceMode.Impulse);
        yield return new WaitForSeconds(0.05f);
        m_ragdoll_Head.rigidbody.maxAngularVelocity = 700;
        while (m_ragdoll_root.rigidbody.velocity.y > 2)
        {
            if (m_ragdoll_root.rigidbody.velocity.y > 5)
                m_ragdoll_Head.rigidbody.AddRelativeTorque(new Vector3(0, 0, 1) * 300);
            yield return new WaitForSeconds(0.01f);
        }
        
        m_ragdoll_root.rigidbody.drag = 0;
        while (m_ragdoll_root.position.y > 1)
        {
            m_ragdoll_root.rigidbody.AddForce(new Vector3(0, -160, 0));
            yield return new WaitForSeconds(0.01f);
        }
        joint.lowAngularXLimit = bak_lx;
        joint.highAngularXLimit = bak_hx;
    }
    /// <summary>
    /// Knock-up for skill hits and critical Attack4 hits, refused while iced, without a ragdoll
    /// head or while already floating. It locks the head joint like RagDoll_dying and launches with
    /// 30 times dir sideways and 550 up, e.g. dir (1,0,0) gives (30,550,0). Rising is capped at 3 s
    /// and the forced fall at 5 s, then it waits up to 5 s for the root to reach height 0.3 or
    /// lower before clearing isFloating.
    /// </summary>
    public IEnumerator RagDoll_floating(Vector3 dir)
    {
        if (isState_ice)
            yield break;

        if (m_ragdoll_Head == null)
            yield break;
        if (isFloating)
            yield break;
        isFloating = true;
        if (m_targetActor)
            LookAt(m_targetActor.transform.position);

        RagDoll_entry();
       
        
        ConfigurableJoint joint = m_ragdoll_Head.GetComponent<ConfigurableJoint>();
        SoftJointLimit bak_lx = joint.lowAngularXLimit;
        SoftJointLimit bak_hx = joint.highAngularXLimit;
        SoftJointLimit sx = new SoftJointLimit();
        sx.limit = 0;
        joint.lowAngularXLimit = sx;
        joint.highAngularXLimit = sx;

        Vector3 force = new Vector3(dir.x * 30, 550, dir.z * 30);

        m_ragdoll_root.rigidbody.drag = 20;
        m_ragdoll_root.rigidbody.AddForce(force, ForceMode.Impulse);

        float elaped = 0;
        yield return new WaitForSeconds(0.05f);

        // The root is checked again after each wait; every such exit clears isFloating so later
        // floats are not blocked.
        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }
        
        m_ragdoll_Head.rigidbody.maxAngularVelocity = 700;
        while (m_ragdoll_root.rigidbody.velocity.y > 1)
        {
            // elaped grows by one frame's deltaTime per pass, so the caps count frame time.
            if(elaped > 3)
                break;
            elaped += Time.deltaTime;
            if (m_ragdoll_root.rigidbody.velocity.y > 5)
                m_ragdoll_Head.rigidbody.AddRelativeTorque(new Vector3(0, 0, 1) * 300);
            yield return new WaitForSeconds(0.01f);
        }

        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }

        elaped = 0;
        m_ragdoll_root.rigidbody.drag = 0;
        while (m_ragdoll_root.position.y > 1)
        {
            if (elaped > 5)
                break;
            elaped += Time.deltaTime;
            m_ragdoll_root.rigidbody.AddForce(new Vector3(0, -200, 0));
            yield return new WaitForSeconds(0.01f);
        }
        // The saved head joint limits are put back once the fall loop ends.
        joint.lowAngularXLimit = bak_lx;
        joint.highAngularXLimit = bak_hx;

        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }
        elaped = 0;
        bool isStand = false;
        while (!isStand)
        {
            if (elaped > 5)
                break;
            elaped += Time.deltaTime;
            if (m_ragdoll_root.position.y <= 0.3f)
                isStand = true;
            yield return null;
        }
        isFloating = false;
    }
    /// <summary>
    /// RagDoll_floating2 follows RagDoll_floating step for step with a lower launch of 300 up;
    /// Damage uses it for JUMP2 hits.
    /// </summary>
    public IEnumerator RagDoll_floating2(Vector3 dir)
    {
        if (isState_ice)
            yield break;

        if (m_ragdoll_Head == null)
            yield break;
        if (isFloating)
            yield break;
        isFloating = true;
        if (m_targetActor)
            LookAt(m_targetActor.transform.position);

        RagDoll_entry();


        ConfigurableJoint joint = m_ragdoll_Head.GetComponent<ConfigurableJoint>();
        SoftJointLimit bak_lx = joint.lowAngularXLimit;
        SoftJointLimit bak_hx = joint.highAngularXLimit;
        SoftJointLimit sx = new SoftJointLimit();
        sx.limit = 0;
        joint.lowAngularXLimit = sx;
        joint.highAngularXLimit = sx;

        Vector3 force = new Vector3(dir.x * 30, 300, dir.z * 30);

        m_ragdoll_root.rigidbody.drag = 20;
        m_ragdoll_root.rigidbody.AddForce(force, ForceMode.Impulse);

        float elaped = 0;
        yield return new WaitForSeconds(0.05f);

        if (m_ragdoll_Head == null)
        {
            isFloating = false;
            yield break;
        }

        m_ragdoll_Head.rigidbody.maxAngularVelocity = 700;
        while (m_ragdoll_root.rigidbody.velocity.y > 1)
        {
            if (elaped > 3)
                break;
            elaped += Time.deltaTime;
            if (m_ragdoll_root.rigidbody.velocity.y > 5)
                m_ragdoll_Head.rigidbody.AddRelativeTorque(new Vector3(0, 0, 1) * 300);
            yield return new WaitForSeconds(0.01f);
        }

        elaped = 0;

        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }

        m_ragdoll_root.rigidbody.drag = 0;
        while (m_ragdoll_root.position.y > 1)
        {
            if (elaped > 5)
                break;
            elaped += Time.deltaTime;
            m_ragdoll_root.rigidbody.AddForce(new Vector3(0, -200, 0));
            yield return new WaitForSeconds(0.01f);
        }
        joint.lowAngularXLimit = bak_lx;
        joint.highAngularXLimit = bak_hx;

        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }

        elaped = 0;
        bool isStand = false;
        while (!isStand)
        {
            if (elaped > 5)
                break;
            elaped += Time.deltaTime;
            if (m_ragdoll_root.position.y <= 0.3f)
                isStand = true;
            yield return null;
        }
        isFloating = false;
    }
    /// <summary>
    /// RagDoll_floating3 has the same steps with a longer, flatter throw of 200 times dir sideways
    /// and 350 up, e.g. dir (0,0,1) gives (0,350,200); Damage uses it for JUMP3 hits.
    /// </summary>
    public IEnumerator RagDoll_floating3(Vector3 dir)
    {
        if (isState_ice)
            yield break;

        if (m_ragdoll_Head == null)
            yield break;
        if (isFloating)
            yield break;
        isFloating = true;
        if (m_targetActor)
            LookAt(m_targetActor.transform.position);

        RagDoll_entry();


        ConfigurableJoint joint = m_ragdoll_Head.GetComponent<ConfigurableJoint>();
        SoftJointLimit bak_lx = joint.lowAngularXLimit;
        SoftJointLimit bak_hx = joint.highAngularXLimit;
        SoftJointLimit sx = new SoftJointLimit();
        sx.limit = 0;
        joint.lowAngularXLimit = sx;
        joint.highAngularXLimit = sx;

        Vector3 force = new Vector3(dir.x * 200, 350, dir.z * 200);

        m_ragdoll_root.rigidbody.drag = 20;
        m_ragdoll_root.rigidbody.AddForce(force, ForceMode.Impulse);

        float elaped = 0;
        yield return new WaitForSeconds(0.05f);

        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }

        m_ragdoll_Head.rigidbody.maxAngularVelocity = 700;
        while (m_ragdoll_root.rigidbody.velocity.y > 1)
        {
            if (elaped > 3)
                break;
            elaped += Time.deltaTime;
            if (m_ragdoll_root.rigidbody.velocity.y > 5)
                m_ragdoll_Head.rigidbody.AddRelativeTorque(new Vector3(0, 0, 1) * 300);
            yield return new WaitForSeconds(0.01f);
        }

        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }

        elaped = 0;
        m_ragdoll_root.rigidbody.drag = 0;
        while (m_ragdoll_root.position.y > 1)
        {
            if (elaped > 5)
                break;
            elaped += Time.deltaTime;
            m_ragdoll_root.rigidbody.AddForce(new Vector3(0, -200, 0));
            yield return new WaitForSeconds(0.01f);
        }
        joint.lowAngularXLimit = bak_lx;
        joint.highAngularXLimit = bak_hx;

        if (m_ragdoll_root == null)
        {
            isFloating = false;
            yield break;
        }

        elaped = 0;
        bool isStand = false;
        while (!isStand)
        {
            if (elaped > 5)
                break;
            elaped += Time.deltaTime;
            if (m_ragdoll_root.position.y <= 0.3f)
                isStand = true;
            yield return null;
        }
        isFloating = false;
    }

    /// <summary>
    /// Throws the ragdoll through the head body with strength sideways and up vertically, so
    /// Damage's (-damDir, 150, -5) gives a mostly sideways throw pressed slightly down. It refuses
    /// while floating, hanging or ragdolled, moves the actor to the Ghost layer, and for 2 seconds
    /// watches m_isGroundOut, stopping early when the ground is lost; isFloating is cleared on both
    /// exits.
    /// </summary>
    public IEnumerator RagDoll_ForceRoll(Vector3 dir, float strength, float up)
    {
        if (isFloating)
            yield break;

        if (isHang)
            yield break;
        if (isRagDoll)//이건 랙돌타는거 체크.
            yield break;

        isFloating = true;
        gameObject.layer = LayerMask.NameToLayer("Ghost");
        m_rbody.velocity = new Vector3(0, 0, 0);
        Vector3 force = new Vector3(dir.x * strength, up, dir.z * strength);
        RagDoll_entry();
        m_ragdoll_Head.rigidbody.AddForce(force, ForceMode.Impulse);
        
        
        float time = 0;
        while (time < 2)
        {
            if (m_isGroundOut)
            {
                Telrolin.LOOG("그라운드이탈");
                isFloating = false;
                yield break;
            }
            time += Time.deltaTime;
            yield return null;
        }

        time = 0;

        if (isRagDoll_up())
        { 
        
        }
        
        isFloating = false;
    }

    /// <summary>
    /// Blends a lying ragdoll back into the animated pose over 1/speed seconds, so speed 2 takes
    /// about 0.5 s. Physics is disabled first so gravity and collisions don't fight the scripted
    /// motion; start poses are snapshotted, while targets are read from the animated bones each
    /// frame so the blend follows the running animation.
    /// </summary>
    public IEnumerator Ragdoll_Lerp(float speed)
    {
        if (isRagdoll_Lerp)
            yield break;
        isRagdoll_Lerp = true;
        transform.position = m_ragdoll_root.position;

        
        RagDoll_enable(false);

        Quaternion head_rot = m_ragdoll_Head.localRotation;
        Vector3 head_pos = m_ragdoll_Head.localPosition;
        Quaternion root_rot = m_ragdoll_root.rotation;
        Vector3 root_pos = m_ragdoll_root.position;
        Quaternion spine_rot = m_ragdoll_MiddleSpine.rotation;
        Vector3 spine_pos = m_ragdoll_MiddleSpine.position;
        Quaternion Larm_rot = m_ragdoll_LeftArm.rotation;
        Vector3 Larm_pos = m_ragdoll_LeftArm.position;
        Quaternion LeftElbow_rot = m_ragdoll_LeftElbow.rotation;
        Vector3 LeftElbow_pos = m_ragdoll_LeftElbow.position;
        Quaternion Rarm_rot = m_ragdoll_RightArm.rotation;
        Vector3 Rarm_pos = m_ragdoll_RightArm.position;
        Quaternion RightElbow_rot = m_ragdoll_RightElbow.rotation;
        Vector3 RightElbow_pos = m_ragdoll_RightElbow.position;
        Quaternion LeftHips_rot = m_ragdoll_LeftHips.rotation;
        Vector3 LeftHips_pos = m_ragdoll_LeftHips.position;
        Quaternion LeftKnee_rot = m_ragdoll_LeftKnee.rotation;
        Vector3 LeftKnee_pos = m_ragdoll_LeftKnee.position;
        Quaternion RightHips_rot = m_ragdoll_RightHips.rotation;
        Vector3 RightHips_pos = m_ragdoll_RightHips.position;
        Quaternion RightKnee_rot = m_ragdoll_RightKnee.rotation;
        Vector3 RightKnee_pos = m_ragdoll_RightKnee.position;

        // Neck, clavicles, pelvis and Spine1 have no cached fields, so they are looked up in both
        // skeletons on every call and must exist in both.
        Transform nect_ragdoll = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 Neck" });
        Quaternion nect_rot_ragdoll = nect_ragdoll.rotation;
        Vector3 nect_pos_ragdoll = nect_ragdoll.position;
        Transform nect = Telrolin.FindTransform(m_bone_MiddleSpine, new string[] { "Bip01 Neck" });

        Transform LClavicle_ragdoll = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 L Clavicle" });
        Quaternion LClavicle_rot_ragdoll = LClavicle_ragdoll.rotation;
        Vector3 LClavicle_pos_ragdoll = LClavicle_ragdoll.position;
        Transform LClavicle = Telrolin.FindTransform(m_bone_MiddleSpine, new string[] { "Bip01 L Clavicle" });

        Transform RClavicle_ragdoll = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 R Clavicle" });
        Quaternion RClavicle_rot_ragdoll = RClavicle_ragdoll.rotation;
        Vector3 RClavicle_pos_ragdoll = RClavicle_ragdoll.position;
        Transform RClavicle = Telrolin.FindTransform(m_bone_MiddleSpine, new string[] { "Bip01 R Clavicle" });

        Transform Pelvis_ragdoll = Telrolin.FindTransform(m_ragdoll_root, new string[] { "Bip01 Pelvis" });
        Quaternion Pelvis_rot_ragdoll = Pelvis_ragdoll.rotation;
        Vector3 Pelvis_pos_ragdoll = Pelvis_ragdoll.position;
        Transform Pelvis = Telrolin.FindTransform(m_bone_root, new string[] { "Bip01 Pelvis" });

        Transform spine1_ragdoll = Telrolin.FindTransform(m_ragdoll_MiddleSpine, new string[] { "Bip01 Spine1" });
        Quaternion spine1_rot_ragdoll = spine1_ragdoll.rotation;
        Vector3 spine1_pos_ragdoll = spine1_ragdoll.position;
        Transform spine1 = Telrolin.FindTransform(m_bone_MiddleSpine, new string[] { "Bip01 Spine1" });

        // v can overshoot 1 on the last frame; Lerp and Slerp clamp t to 1, so the pose lands on
        // the animated one. The head is blended in local space, the other bones in world space.
        float v = 0;
        while(v < 1)
        {
            v += Time.deltaTime *speed;
            m_ragdoll_Head.localRotation = Quaternion.Slerp(head_rot, m_bone_Head.localRotation, v); 
            m_ragdoll_Head.localPosition = Vector3.Lerp(head_pos, m_bone_Head.localPosition, v);
            m_ragdoll_root.rotation = Quaternion.Slerp(root_rot, m_bone_root.rotation, v);
            m_ragdoll_root.position = Vector3.Lerp(root_pos, m_bone_root.position, v);
            m_ragdoll_MiddleSpine.rotation = Quaternion.Slerp(spine_rot, m_bone_MiddleSpine.rotation, v);
            m_ragdoll_MiddleSpine.position = Vector3.Lerp(spine_pos, m_bone_MiddleSpine.position, v);
            m_ragdoll_LeftArm.rotation = Quaternion.Slerp(Larm_rot, m_bone_LeftArm.rotation, v);
            m_ragdoll_LeftArm.position = Vector3.Lerp(Larm_pos, m_bone_LeftArm.position, v);
            m_ragdoll_LeftElbow.rotation = Quaternion.Slerp(LeftElbow_rot, m_bone_LeftElbow.rotation, v);
            m_ragdoll_LeftElbow.position = Vector3.Lerp(LeftElbow_pos, m_bone_LeftElbow.position, v);
            m_ragdoll_RightArm.rotation = Quaternion.Slerp(Rarm_rot, m_bone_RightArm.rotation, v);
            m_ragdoll_RightArm.position = Vector3.Lerp(Rarm_pos, m_bone_RightArm.position, v);
            m_ragdoll_RightElbow.rotation = Quaternion.Slerp(RightElbow_rot, m_bone_RightElbow.rotation, v);
            m_ragdoll_RightElbow.position = Vector3.Lerp(RightElbow_pos, m_bone_RightElbow.position, v);
            m_ragdoll_LeftHips.rotation = Quaternion.Slerp(LeftHips_rot, m_bone_LeftHips.rotation, v);
            m_ragdoll_LeftHips.position = Vector3.Lerp(LeftHips_pos, m_bone_LeftHips.position, v);
            m_ragdoll_LeftKnee.rotation = Quaternion.Slerp(LeftKnee_rot, m_bone_LeftKnee.rotation, v);
            m_ragdoll_LeftKnee.position = Vector3.Lerp(LeftKnee_pos, m_bone_LeftKnee.position, v);
            m_ragdoll_RightHips.rotation = Quaternion.Slerp(RightHips_rot, m_bone_RightHips.rotation, v);
            m_ragdoll_RightHips.position = Vector3.Lerp(RightHips_pos, m_bone_RightHips.position, v);
            m_ragdoll_RightKnee.rotation = Quaternion.Slerp(RightKnee_rot, m_bone_RightKnee.rotation, v);
            m_ragdoll_RightKnee.position = Vector3.Lerp(RightKnee_pos, m_bone_RightKnee.position, v);

            nect_ragdoll.rotation = Quaternion.Slerp(nect_rot_ragdoll, nect.rotation, v);
            nect_ragdoll.position = Vector3.Lerp(nect_pos_ragdoll, nect.position, v);
            spine1_ragdoll.rotation = Quaternion.Slerp(spine1_rot_ragdoll, spine1.rotation, v);
            spine1_ragdoll.position = Vector3.Lerp(spine1_pos_ragdoll, spine1.position, v);
            LClavicle_ragdoll.rotation = Quaternion.Slerp(LClavicle_rot_ragdoll, LClavicle.rotation, v);
            LClavicle_ragdoll.position = Vector3.Lerp(LClavicle_pos_ragdoll, LClavicle.position, v);
            RClavicle_ragdoll.rotation = Quaternion.Slerp(RClavicle_rot_ragdoll, RClavicle.rotation, v);
            RClavicle_ragdoll.position = Vector3.Lerp(RClavicle_pos_ragdoll, RClavicle.position, v);
            Pelvis_ragdoll.rotation = Quaternion.Slerp(Pelvis_rot_ragdoll, Pelvis.rotation, v);
            Pelvis_ragdoll.position = Vector3.Lerp(Pelvis_pos_ragdoll, Pelvis.position, v);
            yield return null;
        }

        // Physics comes back on before the ragdoll is hidden and the animated body shown.
        RagDoll_enable(true);    
        RagDoll_visible(false);
        isRagdoll_Lerp = false;
    }

    /// <summary>
    /// Returns the parent's name for a parented actor and its own name otherwise; Bone_init uses it
    /// for the DB id lookup.
    /// </summary>
    public string GetName()
    {
        if (transform.parent)
            return transform.parent.name;
        else
            return transform.name;
    }

    /// <summary>
    /// AddHealth clamps health at 0, so 0 is the dead value; a negative health set directly also
    /// counts.
    /// </summary>
    public bool isDeath()
	{
        if (m_health <= 0)
            return true;
        return false;
	}

	/// <summary>
	/// True when this is not a PLAYER-type actor and the local player's current target is this
	/// actor; Damage uses it to pick player-specific reactions.
	/// </summary>
	public bool isTargetingPlayer()
	{
        if (charType != CharType.PLAYER && Player.sThis.m_targetActor == this)
            return true;
        return false;
	}
    
	/// <summary>
	/// Falling means a downward speed above 1 on the active body, the ragdoll root while ragdolled
	/// and the actor's rigidbody otherwise; a y velocity of -0.5 is not falling, -2 is.
	/// </summary>
	public bool isFalling()
	{
        if (isRagDoll)
        {
			if(m_ragdoll_root.rigidbody.velocity.y < -1)
				return true;
		}
		
		if(!isRagDoll)
		{
			if(m_rbody.velocity.y < -1)
				return true;
		}
		return false;
	}

    /// <summary>
    /// Only PET, POT, DEFENCE and OFFENCE count as non-human, so monsters and players are human
    /// here; isPossibleBuff lets debuffs land only on humans.
    /// </summary>
    public bool isHuman()
    {
        if(charType == CharType.PET || charType == CharType.POT || charType == CharType.DEFENCE || charType == CharType.OFFENCE)
            return false;

        return true;
    }

    /// <summary>
    /// Monster types are ARCHER0, WARRIOR, BOSS0 and BOSS1; ElementValue and killMonster depend on
    /// this.
    /// </summary>
    public bool isMonster()
    {
        if (charType == CharType.ARCHER0 || charType == CharType.WARRIOR || charType == CharType.BOSS0 || charType == CharType.BOSS1)
            return true;
        return false;
    }

    /// <summary>
    /// Compares identity with the local Player.sThis, unlike the charType PLAYER checks, which any
    /// actor of that type passes.
    /// </summary>
    public bool isPlayer()
    {
        if (Player.sThis == this)
            return true;

        return false;
    }

	/// <summary>
	/// Casts from 1 unit above the actor (ragdoll root when ragdolled) straight down up to 50 units
	/// against the ground mask; no hit means the actor is off the ground. Nothing changes while
	/// cEdge.EdgeArr is null, so m_isGroundOut keeps its last value then.
	/// </summary>
	protected void UpdateGroundOut()
	{
		if(cEdge.EdgeArr == null)
			return;

        if (isRagDoll)
            temp_actor_pos = m_ragdoll_root.position;
        else
            temp_actor_pos = transform.position;

		temp_ray.origin = temp_actor_pos + new Vector3(0, 1, 0);
		temp_ray.direction = Vector3.down;
		if (Physics.Raycast(temp_ray, out temp_hit_info, 50, CreatureLayer_ground))
			m_isGroundOut = false;
		else
			m_isGroundOut = true;
	}

	/// <summary>
	/// Non-players only: inside the edge the ring-out state is reset, outside it the distance to
	/// the nearest edge point is stored and counted. The count rises only while alive and unfrozen,
	/// so after 16 counted calls outside the 17th respawns the actor and resets the count.
	/// </summary>
	public void RingOut()
	{
        Vector3 actorPos;
        if (isRagDoll)
            actorPos = m_ragdoll_root.position;
        else
            actorPos = transform.position;

        if (charType != CharType.PLAYER)
        {
            Telrolin.FindNearEdgePoint(actorPos, ref findEdge, ref m_NearEdgePos);
            if (Telrolin.isPointInEdge(actorPos))
            {
                m_isRingout = false;
                m_RingoutLength = -1;
                m_RingoutCount = 0;
            }

            else
            {
				if(m_RingoutCount > 15)
				{
					reSpawnCenter();
					m_RingoutCount = 0;
					return;
				}
                    
                m_isRingout = true;
                m_RingoutLength = Vector3.Distance(actorPos, m_NearEdgePos);
                if (!isDeath() && !isFreeze)
                {
                    m_RingoutCount += 1;
                }
            }
        }
	}
	/// <summary>
	/// Moves the actor back into the arena at a random offset within 0.5 of a point on the player
	/// path on long maps, or of the object tagged Playerspawn; with neither, the position is
	/// unchanged. It leaves ragdoll view first and sets the AI back to actor targeting.
	/// </summary>
	public void reSpawnCenter()
	{
		if(isRagDoll)
			RagDoll_visible(false);
		
		Vector2 rnd = cMath.RandomCircle(0.5f);
		GameObject playerSpawn = GameObject.FindGameObjectWithTag("Playerspawn");

		if (cStageWave.sThis.isLongMap)
		{
			transform.position = Telrolin.FindPointInEdgePlayerPath() + new Vector3(rnd.x, 0, rnd.y);			
		}
		else if (playerSpawn)
		{
			transform.position = playerSpawn.transform.position + new Vector3(rnd.x, 0, rnd.y);
		}
		cEffectBox.sThis.DrawEffectIndex(42, transform.position, null, 3, true);//피격
        m_Aibase.m_type = AIBase.TargetType.tActor;
	}

    /// <summary>
    /// Teleports a monster: it leaves ragdoll view first so the animated body moves with the
    /// transform, then clears rigidbody velocity so it does not slide on from earlier motion.
    /// </summary>
    public void SetPosMon(Vector3 pos)
    {
        if (isRagDoll)
            RagDoll_visible(false);
        transform.position = pos;
        m_rbody.velocity = Vector3.zero;
    }

	/// <summary>
	/// Turns a little toward pos each frame: the y of the cross product of facing and target
	/// direction is positive for targets to the right and shrinks near alignment. Facing (0,0,1)
	/// with a target straight right gives 1, so at speed 300 and 0.016 s the turn is 4.8 degrees.
	/// </summary>
	public void LookAtSmooth(Vector3 pos, float speed = 300)
	{
        if (isFreeze)
            return;
        Vector3 from = transform.rotation * Vector3.forward;
        Vector3 to = (pos - transform.position).normalized;
        transform.Rotate(0, Vector3.Cross(from, to).y * Time.smoothDeltaTime * speed, 0);

	}
	/// <summary>
	/// Snaps to face target on the ground plane; dropping y keeps the actor upright when the target
	/// is higher or lower. Frozen actors don't turn.
	/// </summary>
	public void LookAt(Vector3 target)
	{
        if (isFreeze)
            return;
        Vector3 relative = target - transform.position;
        
        relative.y = 0;
        Vector3 relativeNormal = Vector3.Normalize(relative);
        Quaternion targetRotation = Quaternion.LookRotation(relativeNormal);
        transform.rotation = targetRotation;
	}	
    /// <summary>
    /// Right-multiplying turns the actor around its own up axis by angle degrees.
    /// </summary>
    public void AddRotate(float angle)
    {
        transform.rotation = transform.rotation * Quaternion.Euler(0, angle, 0);
    }
	/// <summary>
	/// Clears the attack bool and sets the speed parameter to zero through cMonsterBox's hashes;
	/// subclasses can extend it.
	/// </summary>
	public virtual void stop()
	{
        m_Animator.SetBool(cMonsterBox.s_Attack_Hash, false);
        m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 0f);
	}
    /// <summary>
    /// Holds the actor for sec seconds by keeping absolute_speed at 0 and drag at float.MaxValue
    /// each frame, one at a time. It ends early without an animator, on entering ragdoll or on
    /// stop_delay_break, then restores speed 1 and drag 0 and clears both flags.
    /// </summary>
    public IEnumerator stop_delay(float sec)
    {
        if (m_rbody == null)
            yield break;

        if (isStop_delay)
            yield break;
        isStop_delay = true;        
        float time = 0;
        while (time < sec)
        {
            if (m_Animator == null)
                break;
            if (isRagDoll)
                break;
            if (isStop_delay_break)
                break;
            absolute_speed = 0;
            m_rbody.drag = float.MaxValue;
            time += Time.deltaTime;
            yield return null;
        }

        if (m_Animator)
            absolute_speed = 1;
        if (m_rbody)
            m_rbody.drag = 0;

        isStop_delay = false;
        isStop_delay_break = false;
    }
    /// <summary>
    /// Asks a running stop_delay to end on its next frame.
    /// </summary>
    public void stop_delay_break()
    {
        isStop_delay_break = true;
    }
    /// <summary>
    /// Freezing stops the animator, the base speed and rigidbody movement; dead actors are not
    /// frozen, but unfreezing works for any actor. Both are ignored while isStartWay is set or
    /// without an animator.
    /// </summary>
    public void Freeze(bool frz)
    {
		if(isStartWay)
			return;
		
		if (m_Animator == null)
			return;
		
		if (frz)
		{		
			if (isDeath()) return;
			
			isFreeze = true;
			m_Animator.speed = 0;
			absolute_speed = 0;

            if (m_rbody)
                m_rbody.drag = float.MaxValue;
		}
		else
		{
			isFreeze = false;
			m_Animator.speed = 1;
			absolute_speed = 1;

            if (m_rbody)
                m_rbody.drag = 0;
		}
    }
	
    //연출물 체크용========================	
    public void Immovable(bool isEnable)
    {
		// Immovable only pins or frees the rigidbody through drag and leaves animation running,
		// unlike Freeze; it needs m_rbody to be present.
		if(isStartWay)
			return;
		
        if (m_Animator == null)
			return;

        if (isEnable)
        {
            if (isDeath()) return;
            m_rbody.drag = float.MaxValue;

        }
        else
        {
            m_rbody.drag = 0;
        }
    }

    /// <summary>
    /// The first matching rule sets animator speed: frozen gives 0; speed-up gives absolute_speed +
    /// m_State_SpeedUp (1 + 0.2 = 1.2); attacking with m_attackSpeed other than 1 uses
    /// m_attackSpeed alone, e.g. 1.3; a running PLAYER-type actor gets absolute_speed +
    /// m_quickmove; otherwise absolute_speed.
    /// </summary>
    public void Update_WalkSpeed()
    {
        if (isFreeze)
            m_Animator.speed = 0;
        else if (isState_SpeedUp && m_State_SpeedUp > 0)
            m_Animator.speed = absolute_speed + m_State_SpeedUp;
        else if (m_attackSpeed != 1 && isAttacking())
            m_Animator.speed = m_attackSpeed;
        else if (charType == CharType.PLAYER && isRuning())
            m_Animator.speed = absolute_speed + m_quickmove;
        else
            m_Animator.speed = absolute_speed;
    }
    /// <summary>
    /// Compares the layer 0 state hash with the hashes held by cMonsterBox.sThis; Atk01 to Atk04
    /// and the attack-cancel state all count as attacking.
    /// </summary>
    public bool isAttacking()
    {
        if (m_Animator == null)
            return false;

        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk01)
            return true;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk02)
            return true;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk03)
            return true;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk04)
            return true;
        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_AtkCancel)
            return true;
        return false;
    }
    /// <summary>
    /// Running means layer 0 is in the state whose hash is cMonsterBox.sThis.m_Run.
    /// </summary>
    public bool isRuning()
    {
        if (m_Animator == null)
            return false;

        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Run)
            return true;
        return false;
    }
    //=============================================
    public Vector3 GetPos()
    {
        // While ragdolled the real body is the ragdoll root, so callers get its position instead
        // of the animated transform.
        if (isRagDoll)
        {
            return m_ragdoll_root.transform.position;
        }
        else
            return transform.position;
    }
    /// <summary>
    /// Without a spine bone the actor position is returned. Otherwise cMath.planeLineIntersect gets
    /// the origin and up vector together with the main camera position and the normalized
    /// spine-to-camera direction.
    /// </summary>
    public Vector3 project_pos()
    {
        if(m_bone_MiddleSpine == null)
            return transform.position;
        
        Vector3 camToPC = Vector3.Normalize(Camera.main.transform.position - m_bone_MiddleSpine.position);
        return cMath.planeLineIntersect(Vector3.zero, Vector3.up, Camera.main.transform.position, camToPC);
    }
	/// <summary>
	/// Kills an actor that has dropped below DarkLord.deathzone, checking the ragdoll root while
	/// ragdolled and the transform in any case; the return keeps DoDeath from running twice when
	/// both are low.
	/// </summary>
	public void ck_Deadzone()
	{
        //캐릭터가 벼랑 밑으로 떨어지면 바로 죽여 버려 
        if (isRagDoll && !isDeath())
        {
            if (m_ragdoll_root.position.y < DarkLord.deathzone)
            {
                DoDeath(0);
                return;
            }
        }
        if (!isDeath())
        {
            if (transform.position.y < DarkLord.deathzone)
            {
                DoDeath(0);
            }
        }
	}

    /// <summary>
    /// isWhiteMat lets only one hit flash run at a time; hits during a flash don't extend it.
    /// </summary>
    bool isWhiteMat = false;
    /// <summary>
    /// Flashes the actor white for 0.15 seconds by swapping main textures to
    /// cGUI.sThis.m_white_mat's on the visible body, then restores the spawner's textures on both
    /// bodies: entry 0 on both skinned meshes and entry i on m_part[i-1] and m_part_ragdoll[i-1],
    /// so a list [body, a, b] needs two parts on each side. Reading renderer.material gives the
    /// renderer its own material copy, so only this actor changes.
    /// </summary>
    public IEnumerator whiteMat()
    {
        if(m_SkinMeshRender == null)
            yield break;
        if (isWhiteMat)
            yield break;
        isWhiteMat = true;
        float time = 0;
        while (time < 0.15f)
        {
            time += Time.deltaTime;
            if (isRagDoll)
            {
                if (m_SkinMeshRender_ragdoll.material.mainTexture != cGUI.sThis.m_white_mat.mainTexture)
                    m_SkinMeshRender_ragdoll.material.mainTexture = cGUI.sThis.m_white_mat.mainTexture;

                for (int i = 0; i < m_part_ragdoll.Length; i++)
                {
                    m_part_ragdoll[i].renderer.material.mainTexture = cGUI.sThis.m_white_mat.mainTexture;
                }
            }
            else
            {
                if (m_SkinMeshRender.material.mainTexture != cGUI.sThis.m_white_mat.mainTexture)
                {
                   
                    m_SkinMeshRender.material.mainTexture = cGUI.sThis.m_white_mat.mainTexture;
                    for (int i = 0; i < m_part.Length; i++)
                    {
                        m_part[i].renderer.material.mainTexture = cGUI.sThis.m_white_mat.mainTexture;
                    }
                }
            }
           
            yield return null;
        }
        // The spawner reference is found by the NPC_Spawner tag the first time a flash ends
        // without one.
        if (Spawner.sThis == null)
        {
            Telrolin.LOOG("spawner......등록");
            GameObject spawner = GameObject.FindGameObjectWithTag("NPC_Spawner");
            Spawner.sThis = spawner.GetComponent<Spawner>();
        }

        temp_texArr = (ArrayList)Spawner.sThis.spawnerTexs[spawnlist_idx];
        m_SkinMeshRender.material.mainTexture = (Texture)temp_texArr[0];
        m_SkinMeshRender_ragdoll.material.mainTexture = (Texture)temp_texArr[0];
        for (int i = 1; i < temp_texArr.Count; i++)
        {
            m_part[i-1].renderer.material.mainTexture = (Texture)temp_texArr[i];
            m_part_ragdoll[i-1].renderer.material.mainTexture = (Texture)temp_texArr[i];
        }

        isWhiteMat = false;
    }
	/// <summary>
	/// Picks a target only when there is none or the current non-player target has died: the
	/// nearest defence object if any, else the local player, then tells the AI. Fascinated actors
	/// keep their current target.
	/// </summary>
	protected void FindTargetActor()
	{
        if (isState_fascinate)
            return;
		
		//타겟이 없으면, 방어지 or 플레이어
		if(m_targetActor == null)
		{
			cActor defence = Telrolin.FindNearDefence(transform.position);
			if(defence)
				m_targetActor = defence;
			else
				m_targetActor = Player.sThis;

			m_Aibase.SetTargetActor();
			return;
		}
		
		//방어지 죽었으면, 플레이어로
		if (m_targetActor && m_targetActor.isDeath() && m_targetActor != Player.sThis)
		{
			m_targetActor = Player.sThis;			
			m_Aibase.SetTargetActor();			
			return;
		}
	}
	/// <summary>
	/// Tints, through the shader's _Color, every material of the animated mesh, the material of
	/// each part, and the ragdoll mesh and parts when a ragdoll mesh exists.
	/// </summary>
	public void ActorColor(Color col)
	{
        Actor_Color = col;
        for (int i = 0; i < m_SkinMeshRender.materials.Length; i++)
        {
            m_SkinMeshRender.materials[i].SetColor("_Color", col);
	    }

        for (int i = 0; i < m_part.Length; i++)
        {
            if (m_part[i].renderer)
                m_part[i].renderer.material.SetColor("_Color", col);
        }
        if(m_SkinMeshRender_ragdoll)
        {
            m_SkinMeshRender_ragdoll.material.SetColor("_Color", col);
            for (int i = 0; i < m_part_ragdoll.Length; i++)
            {
                if (m_part_ragdoll[i].renderer)
                    m_part_ragdoll[i].renderer.material.SetColor("_Color", col);
            }
        }

    }
    /// <summary>
    /// Rolls whether the hit lands, applies pet element debuffs for player attacks, then passes the
    /// hit to the actor's receiver component, NPC receiver first. The NPC receiver gets the crit
    /// flag; the generic one gets the attacker first and no crit flag.
    /// </summary>
    public void DoDamageReceiver(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
    {
        //명중율
        float attackRatio = 80 + (offence.m_hitRate * 100 - m_dodge * 100 + (offence.m_level - m_level) * 2);
        // The hit chance starts at 80 and is clamped to 25..99. Attacker hitRate 0.1 and level 12
        // against dodge 0.05 and level 10 give 80 + 10 - 5 + 4 = 89, so a roll below 11 out of
        // 0..100 turns the hit into a Miss.
        attackRatio = Mathf.Clamp(attackRatio, 25, 99);

        float hitrate = UnityEngine.Random.Range(0f, 100f);
        if (hitrate < 100 - attackRatio)
            type = DamType.Miss;
        //펫 옵션 효과
        if (offence.charType == CharType.PLAYER && offence.m_pet)
        {
            // Pet element values 1 to 3 always attempt their debuff; 4 and 5 only when a 0..100
            // roll is below 0.5, a 0.5% chance. They are attempted whether or not the hit became a
            // Miss, and each still goes through isPossibleBuff.
            if (offence.m_pet.m_petInfo.m_PetAbility.Elemental.Value == 1)//화
            {
                Debuff_Add(20001, offence);
            }
            else if (offence.m_pet.m_petInfo.m_PetAbility.Elemental.Value == 2)//수
            {
                Debuff_Add(20002, offence);
            }
            else if (offence.m_pet.m_petInfo.m_PetAbility.Elemental.Value == 3)//목
            {
                Debuff_Add(20003, offence);
            }
            else if (offence.m_pet.m_petInfo.m_PetAbility.Elemental.Value == 4)//명
            {
                // Random.Range with floats returns 0..100 here, so this check passes on about one
                // roll in two hundred.
                if(UnityEngine.Random.Range(0f, 100f) <0.5f)
                    Debuff_Add(20006, offence);
            }
            else if (offence.m_pet.m_petInfo.m_PetAbility.Elemental.Value == 5)//암
            {
                if (UnityEngine.Random.Range(0f, 100f) < 0.5f)
                    Debuff_Add(20005, offence);
            }
        }


        // NPC actors are routed to m_NpcDmgReceiver; an actor with neither receiver ignores the
        // hit.
        if (m_NpcDmgReceiver)
            m_NpcDmgReceiver.Damage(val, isCritical, type, effType, offence);
        else if (m_DmgReceiver)
            m_DmgReceiver.Damage(offence, val, type, effType);
    }
    /// <summary>
    /// Debuffs land only on living, non-ragdolled human actors that aren't silenced, and not while
    /// the player is catching; compulsory skips only the catch, tumble and player-skill checks.
    /// </summary>
    public bool isPossibleBuff(bool compulsory)
    {
        if (!isHuman())
            return false;
        if (isDeath())
            return false;

        if (isRagDoll)
            return false;
        if (Telrolin.isCatchingPlayer())
            return false;

        if (!compulsory && is_Catch())
            return false;
        if (!compulsory && is_Tumble())
            return false;

        if (!compulsory && isPlayer() && is_Skill())
            return false;
        if (isState_silence)
            return false;

        return true;
    }
    /// <summary>
    /// Closes every cDebuff component on this object and its children.
    /// </summary>
    public void Remove_Debuff()
    {
        cDebuff[] deb = GetComponentsInChildren<cDebuff>();
        for (int i = 0; i < deb.Length; i++)
        {
            deb[i].Close();
        }
    }
    /// <summary>
    /// Applies a debuff or buff by id. Each kind lives in one component that is looked up before a
    /// new one is added, so a repeat calls Set again instead of stacking. Ids 11111, 20001, 20002,
    /// 20003, 20005, 20006 and 20007 are handled directly; any other id is read from
    /// DBPlus.SkillEffect_dic and lands with value1 percent chance unless compulsory.
    /// </summary>
    public void Debuff_Add(int itemid, cActor offence = null, bool compulsory = false)
    {
        if (isPossibleBuff(compulsory) == false)
            return;

        if (itemid == 11111)
        {
            cDebuff_SpeedUp deb = GetComponent<cDebuff_SpeedUp>();
            if (deb == null)
                deb = gameObject.AddComponent<cDebuff_SpeedUp>();

            // Id 11111 sets the speed-up component with 15 and 0.2.
            deb.Set(this, 15, 0.2f);
        }
        else if (itemid == 20001)//화
        {
            cDebuff_fire _fire = GetComponent<cDebuff_fire>();
            if (_fire == null)
                _fire = gameObject.AddComponent<cDebuff_fire>();
            // The pet ids cast the attacker to Player and need its pet; fire strength is ab_Attack
            // * 0.001 * pet level, so 500 attack and level 4 give 2.
            Player play = offence as Player;
            _fire.Set(this, 3, 0.5f, (play.ab_Attack * 0.001f * play.m_pet.m_petInfo.Level));
        }
        else if (itemid == 20002)//수
        {
            cDebuff_water _water = GetComponent<cDebuff_water>();
            if (_water == null)
                _water = gameObject.AddComponent<cDebuff_water>();
            Player play = offence as Player;

            // Water strength falls by 0.1 per pet star and is clamped to 0.6..1: 0 stars give 1, 3
            // give 0.7, 5 or more give 0.6.
            float per = 1-0.1f * play.m_pet.m_petInfo.Star;
            per = Mathf.Clamp(per, 0.6f, 1f);
            _water.Set(this, 3, per);
        }
        else if (itemid == 20003)//목
        {
            cDebuff_tree _tree = GetComponent<cDebuff_tree>();
            if (_tree == null)
                _tree = gameObject.AddComponent<cDebuff_tree>();
            Player play = offence as Player;
            // Tree strength is ab_Attack * 0.001 without the pet level, so 500 gives 0.5.
            _tree.Set(this, 3, 1f, play.ab_Attack * 0.001f);
        }
        else if (itemid == 20005)//암
        {
            cDebuff_dark _cdark = GetComponent<cDebuff_dark>();
            if(_cdark == null)
                _cdark = gameObject.AddComponent<cDebuff_dark>();
            _cdark.Set(this, 3);
        }
        else if (itemid == 20006)//명
        {
            cDebuff_light _light = GetComponent<cDebuff_light>();
            if(_light == null)
                _light = gameObject.AddComponent<cDebuff_light>();
            _light.Set(this, 3,offence);
        }
        else if (itemid == 20007)  //기절 
        {
            cDebuff_stun _dstun = GetComponent<cDebuff_stun>();
            if(_dstun == null)
                _dstun = gameObject.AddComponent<cDebuff_stun>();
            _dstun.Set(this,3);
        }
        else
        {
            string id = itemid.ToString().Trim();

            DBPlus.SkillEff skillEff = DBPlus.SkillEffect_dic[itemid];
            
            // value1 is the chance in percent, so 30 lands when a 0..100 roll is below 30.
            if (compulsory || UnityEngine.Random.Range(0f, 100f) < skillEff.value1)
            {
                // Effects are matched by name against the SkillsEff enum text. For most, the
                // strength column depends on the target: value3 for bosses, value4 for PLAYER-type
                // actors, value2 for the rest.
                if (skillEff.name == DataBase.Defines.SkillsEff.Freeze.ToString())
                {
                    cDebuff_ice _obj = GetComponent<cDebuff_ice>();
                    if (_obj == null)
                        _obj = gameObject.AddComponent<cDebuff_ice>();
                    float val = 0;
                    if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
                        val = skillEff.value3;
                    else if (charType == CharType.PLAYER)
                        val = skillEff.value4;
                    else
                        val = skillEff.value2;

                    _obj.Set(this, val);
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.Burn.ToString())
                {
                    cDebuff_fire _obj = GetComponent<cDebuff_fire>();
                    if (_obj == null)
                        _obj = gameObject.AddComponent<cDebuff_fire>();

                    // Burn takes value2, value3 and value9 whatever the target type.
                    _obj.Set(this, skillEff.value2, skillEff.value3, skillEff.value9);
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.Slow.ToString())
                {
                    cDebuff_slow _obj = GetComponent<cDebuff_slow>();
                    if (_obj == null)
                        _obj = gameObject.AddComponent<cDebuff_slow>();
                    float val = 0;
                    if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
                        val = skillEff.value3;
                    else if (charType == CharType.PLAYER)
                        val = skillEff.value4;
                    else
                        val = skillEff.value2;

                    // Slow passes a fixed 0.6 as its second value.
                    _obj.Set(this, val, 0.6f);
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.Stun.ToString())
                {
                    cDebuff_stun _obj = GetComponent<cDebuff_stun>();
                    if (_obj == null)
                        _obj = gameObject.AddComponent<cDebuff_stun>();
                    float val = 0;
                    if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
                        val = skillEff.value3;
                    else if (charType == CharType.PLAYER)
                        val = skillEff.value4;
					else
						val = skillEff.value2;
					
                    _obj.Set(this, val);
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.Fetter.ToString())
                {
                    cDebuff_fetter _obj = GetComponent<cDebuff_fetter>();
                    if (_obj == null)
                        _obj = gameObject.AddComponent<cDebuff_fetter>();
                    float val = 0;
                    if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
                        val = skillEff.value3;
                    else if (charType == CharType.PLAYER)
                        val = skillEff.value4;
					else
						val = skillEff.value2;
					
                    _obj.Set(this, val);
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.Silence.ToString())
                {
					cDebuff_silence _obj = GetComponent<cDebuff_silence>();
					if (_obj == null)
						_obj = gameObject.AddComponent<cDebuff_silence>();
					float val = 0;
					if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
						val = skillEff.value3;
					else if (charType == CharType.PLAYER)
						val = skillEff.value4;
					else
						val = skillEff.value2;
					
					_obj.Set(this, val);
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.Fascinate.ToString())
                {
                    cDebuff_fascinate _obj = GetComponent<cDebuff_fascinate>();
                    if (_obj == null)
                        _obj = gameObject.AddComponent<cDebuff_fascinate>();
                    float val = 0;
                    if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
                        val = skillEff.value3;
                    else if (charType == CharType.PLAYER)
                        val = skillEff.value4;
                    else
                        val = skillEff.value2;
                    
                    _obj.Set(this, val);
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.StatUp.ToString())
                {
                    // StatUp uses value2 as the amount and value8 as the stat name; only Attack,
                    // Defence and AttackSpeed are handled, other names do nothing.
                    float val = skillEff.value2;
                    if (skillEff.value8 == "Attack")
                    {
                        cDebuff_UpAtk _obj = GetComponent<cDebuff_UpAtk>();
                        if (_obj == null)
                            _obj = gameObject.AddComponent<cDebuff_UpAtk>();
                        _obj.Set(this, val, skillEff.value9);
                    }
                    else if (skillEff.value8 == "Defence")
                    {
                        cDebuff_UpDef _obj = GetComponent<cDebuff_UpDef>();
                        if (_obj == null)
                            _obj = gameObject.AddComponent<cDebuff_UpDef>();
                        _obj.Set(this, val, skillEff.value9);
                    }
                    else if (skillEff.value8 == "AttackSpeed")
                    {
                        cDebuff_UpAtkspd _obj = GetComponent<cDebuff_UpAtkspd>();
                        if (_obj == null)
                            _obj = gameObject.AddComponent<cDebuff_UpAtkspd>();
                        _obj.Set(this, val, skillEff.value9);
                    }
                }
                else if (skillEff.name == DataBase.Defines.SkillsEff.Blind.ToString())
                {
                    cDebuff_blind _obj = GetComponent<cDebuff_blind>();
                    if (_obj == null)
                        _obj = gameObject.AddComponent<cDebuff_blind>();
                    float val = 0;
                    if (charType == CharType.BOSS0 || charType == CharType.BOSS1)
                        val = skillEff.value3;
                    else if (charType == CharType.PLAYER)
                        val = skillEff.value4;
                    else
                        val = skillEff.value2;

                    _obj.Set(this, val);
                }
            }
        }
    }

    /// <summary>
    /// Main hit handler: it drops hits from blinded attackers, pet hits during a player catch and
    /// hits while rolling, flashes an already dead actor, gives POT, DEFENCE and OFFENCE a plain
    /// health loss and ends misses with a grey number. Otherwise it applies damage unless defending
    /// and picks one reaction, a death animation or ragdoll for a kill, else a push, knock-down,
    /// launch or ragdoll float.
    /// </summary>
    public virtual void Damage(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
    {
        if(offence && offence.isState_blind)
            return;

        if (offence && offence.charType == CharType.PET && Telrolin.isCatchingPlayer())
            return;

        if (isRoll)
            return;
		
		//한번죽으면, 뒷처리를 해줘야...
		if (isDeath())
		{
            // A dead actor only shows the hit effect and flash, with no health change or reaction.
            DrawDamageEff(effType);
            StartCoroutine(whiteMat());
			return;
		}        
		// In tutorial step 1, a frozen actor is unfrozen by a hit and nui_tutorial.tut_index is
		// set, unless the index already equals 200.
		if(NetworkConnector.characterInfo.TutorialStep ==1 && isFreeze && nui_tutorial.tut_index != 200)
        {
            Freeze(false);
            nui_tutorial.tut_index = 22;
        }
		
		// Without an attacker its own position stands in, so damDir comes out zero or near zero
		// (Vector3.Normalize gives zero for tiny vectors) and pushes get no clear direction.
		Vector3 offencePos = Vector3.zero;
        Quaternion offenceRot = Quaternion.identity;

        if (offence == null)
        {
            offencePos = transform.position;
            offenceRot = transform.rotation;
        }
        else
        {
            offencePos = offence.transform.position;
            offenceRot = offence.transform.rotation;
        }

        Vector3 damDir = Vector3.zero;
        // damDir points from this actor's root toward the attacker; reactions use -damDir or a
        // negative push strength to move it away.
        if (m_Animator)
            mon_damage_dir = damDir = Vector3.Normalize(offencePos - m_Animator.rootPosition);

        //그냥 플레이어 공처럼 왔다갔다
        if (charType == CharType.POT)
        {
            //----------------------------------------------
            AddHealth(-val);
            //----------------------------------------------
            if (isDeath())
            {
                // POT actors only lose health through AddHealth, skipping DoDamage's bar, effect
                // and number, and get DoDeath(3) once at 0.
                DoDeath(3);
            }
            return;
        }

        // DEFENCE and OFFENCE actors go through DoDamage with the normal effect whatever effType
        // was passed, and get DoDeath(3) at 0 health, with no hit reaction.
        if (charType == CharType.DEFENCE)//m_spawner.isDefenceMode -> 방어모드
        {
            DoDamage(offence, val, isCritical, DamEffType.NORMAL);
            
            if (isDeath())
            {
                DoDeath(3);//defence death..local mode
            }
            return;
        }

        if (charType == CharType.OFFENCE)
        {
            DoDamage(offence, val, isCritical, DamEffType.NORMAL);

            if (isDeath())
            {
                DoDeath(3);
            }
            return;
        }

        //플레이어 회피
        if (type == DamType.Miss)
        {
            // A miss asks nui_DamageNumber to draw -99999 in gray at the spine and changes nothing
            // else.
            if (m_bone_MiddleSpine)
                nui_DamageNumber.sThis.DrawNumber(-99999, m_bone_MiddleSpine.position, Color.gray);
            return;
        }

        // Frozen targets take an extra DoDamage with the ice effect on top of the regular one
        // further down.
        if (isState_ice)
            DoDamage(offence, val, isCritical, DamEffType.Ice);

		//화염지대 공격에 의한건 넉백이 생기면 결순서가 꼬임
		if (type != DamType.SKILL)	
		{
			//공격중에는 반응안함.
			if (m_targetActor != null && m_targetActor.m_Animator.GetBool(cMonsterBox.s_Attack_Hash) && m_targetActor.m_Animator.GetBool(cMonsterBox.s_SetRun_Hash))
				return;
		}

		
        // Hits that get here (non-skill hits were dropped just above while this actor's target is
        // both attacking and running) can retarget: in defence mode to any attacker, in Pos mode
        // back to actor targeting unless within 0.4 of the nearest edge point, otherwise to a
        // PLAYER-type attacker.
        if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.DEFENCE)//방어전에서는 플레이어가 맞은 것으로 처리
        {
			if(offence)
				m_targetActor = offence;
		}
        else if (m_Aibase && m_Aibase.m_type == AIBase.TargetType.Pos)
        {
            float nearLength = Vector3.Distance(transform.position, m_NearEdgePos);
            if (nearLength < 0.4f)
            {
            }

            else
                m_Aibase.SetTargetActor();
        }
        else if (offence != null && offence.charType == CharType.PLAYER)
        {
            m_targetActor = offence;
        }
        // While the animator's Defence bool is set the actor takes no damage here, but can still
        // be pushed back by -300 below.
        if (!m_Animator.GetBool(cMonsterBox.s_Defence_Hash))
            DoDamage(offence, val, isCritical, effType);

        // isAttack means the local player targets this actor; it allows the player-specific push
        // and knock-down reactions.
        bool isAttack = false;

        if (isTargetingPlayer())
            isAttack = true;



        if (isDeath() && isFloating)	//공중에뜬 상태에서 데스가 발생하면,floating 종료시 랙돌처리 못함. 강제종료
        {
            m_NpcDmgReceiver.DoDeath();
            if (isCritical)
                cMonsterBox.sThis.DetachWeapon(this, damDir);
        }
        else if (isDeath())
        {
            // Undead actors break apart through Broken with a sound; Broken returns false and does
            // nothing without pieces or a target.
            if (Telrolin.isUndead(this))
            {
                Broken();
				cSoundBox.sThis.PlaySound(33, transform.position, 1);
            }
            else
            {
                // Against an Attack4 attacker the ragdoll is thrown away with strength 150 and a
                // slight downward push; otherwise one kill in five (Range 0..4 giving 0) plays the
                // knock-down and the rest use RagDoll_dying. The NPC receiver's DoDeath runs in
                // both cases, so m_NpcDmgReceiver must exist.
                if (m_targetActor && m_targetActor.is_Attack4())
                {
                    StartCoroutine(RagDoll_ForceRoll(-damDir, 150, -5));
                    m_NpcDmgReceiver.DoDeath();
                }
                else
                {
                    int down_hit = UnityEngine.Random.Range(0, 5);
                    if(down_hit == 0)
                        StartCoroutine(mon_down_hit(offencePos));
                    else
                        StartCoroutine(RagDoll_dying(-damDir));

                    m_NpcDmgReceiver.DoDeath();
                }
            }
            // On a critical kill the weapon is detached toward damDir, in either death branch.
            if (isCritical)
                cMonsterBox.sThis.DetachWeapon(this, damDir);

        }
        else
        {
                
            // While the player is catching, surviving actors get no hit reaction.
            if (Telrolin.isCatchingPlayer())
            { 
            }
            else
            {

                // Reactions for surviving hits, first match wins: NoPush gets none, UpAtkDamage
                // launches, UpAtkRoll keeps a launched actor juggling, then defence push -300, pet
                // -500, weaken -70, stun -70 facing the attacker; ragdolled or dark actors get the
                // knock-down, and actors with a mover get the attack-based choice below.
                if (type == DamType.NoPush)
                {
                }
				else if(type == DamType.UpAtkDamage)
				{
                    UpAtkDamage();
				}
				else if(type == DamType.UpAtkRoll && m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) > 0)
				{
                    UpAtkDamage_hit();
				}
                
                else if (m_Animator.GetBool(cMonsterBox.s_Defence_Hash))
                {
                    StartCoroutine(m_mover.ForcePush(damDir, -300, -0.1f));
                }
                else if (type == DamType.PET)
                {
                    StartCoroutine(m_mover.ForcePush(damDir, -500, -0.1f));
                }
                else if (type == DamType.WEAKEN)
                {
                    StartCoroutine(m_mover.ForcePush(damDir, -70, -0.1f));
                }
                else if (isState_stun)
                {
                    LookAt(offencePos);
                    StartCoroutine(m_mover.ForcePush(damDir, -70, -0.1f));
                }
                else if (isRagDoll)
                {
                    StartCoroutine(mon_down_hit(offencePos));
                }
                else if (isState_dark)
                {
                    StartCoroutine(mon_down_hit(offencePos));
                }
                else if (m_mover != null)
                {
                    // SKILL, JUMP2 and JUMP3 pick the three floating throws; an Attack4 attacker
                    // floats the actor on a crit and knocks it down otherwise; when the player
                    // targets this actor, Attack1 and Attack2 push it with -500 and other attacks
                    // knock it down; remaining hits push with -500.
                    int rand = UnityEngine.Random.Range(0, 10);
                    if (type == DamType.SKILL)
                    {
                        StartCoroutine(RagDoll_floating(-damDir));
                    }
                    else if (type == DamType.JUMP2)
                    {
                        StartCoroutine(RagDoll_floating2(-damDir));
                    }
					else if(type == DamType.JUMP3)
					{
                        StartCoroutine(RagDoll_floating3(-damDir));
					}
                    else if (isCritical && m_targetActor && m_targetActor.is_Attack4())
                    {
                        StartCoroutine(RagDoll_floating(-damDir));
                    }
                    else if (m_targetActor && m_targetActor.is_Attack4())
                    {
                        StartCoroutine(mon_down_hit(offencePos));
                    }
                    else if (isAttack && m_targetActor && m_targetActor.is_Attack1())
                    {
                        StartCoroutine(m_mover.ForcePush(damDir, -500, -0.1f));	 //평타
                    }
                    else if (isAttack && m_targetActor && m_targetActor.is_Attack2())
                    {
                        StartCoroutine(m_mover.ForcePush(damDir, -500, -0.1f));	 //해머
                    }
                    else if (isAttack)
                    {
                        StartCoroutine(mon_down_hit(offencePos));
                    }
                    else
                    {
                        if (rand == 0)
                            StartCoroutine(m_mover.ForcePush(damDir, -500, -0.1f));
                        else
                            StartCoroutine(m_mover.ForcePush(damDir, -500, -0.1f));
                    }
                }
            }
        }
    }
    /// <summary>
    /// NORMAL draws a pooled effect, Ice and Dot draw effect-box effects on the actor, and any
    /// other type draws nothing.
    /// </summary>
    public void DrawDamageEff(DamEffType effType)
    {
        if (effType == DamEffType.NORMAL)
        {
            cEffPoolingBox.sThis.Eff_Pooling(1, transform.position, transform.rotation, transform, 2, 2);
        }
        else if (effType == DamEffType.Ice)
        {
            cEffectBox.sThis.DrawEffectIndex(68, transform, null, 3, true);//피격펑
        }
        else if (effType == DamEffType.Dot)
        {
            cEffectBox.sThis.DrawEffectIndex(70, transform, null, 3, true);//도트펑
        }
    }
    /// <summary>
    /// The blood effect is drawn on the floor under the actor at height 0.1.
    /// </summary>
    public void DrawBloodDeath()
    {
        Vector3 pos = transform.position;
        pos.y = 0.1f;
        cEffectBox.sThis.DrawEffectIndex(29,pos, null, 3, true);
    }
    /// <summary>
    /// Applies a hit in a fixed order: health loss, health bar, effect, white flash, damage number
    /// at the spine (so Bone_init must have run), a critical screen effect only when the attacker
    /// is the local player, and a reset of the attack timer.
    /// </summary>
    public virtual void DoDamage(cActor offence, float val, bool isCritical, DamEffType effType)
    {
        AddHealth(-val);
        Healthbar_reload();
        DrawDamageEff(effType);
        StartCoroutine(whiteMat());
        nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position);

        if (isCritical && offence.isPlayer())
            cGUIMain.sThis.DrawEff_Critical();
        AtkFrequency_dt = 0;
    }
    /// <summary>
    /// Shatters the actor into its m_brokenBody pieces; it needs pieces, a target and a type other
    /// than DEFENCE or OFFENCE, else returns false. The pieces' parent is activated at the spine
    /// and unparented so it outlives the actor, and each piece is thrown away from the target: dir
    /// (1,0,0) with random 50 and -20 gives (250,300,-20). Pieces go after 3 s, their parent after
    /// 4 s.
    /// </summary>
    public bool Broken()
    {
        if (m_brokenBody == null)
            return false;

        if (m_brokenBody.Length == 0)
            return false;

        if (m_targetActor == null)
            return false;

        if (charType == CharType.DEFENCE || charType == CharType.OFFENCE)
            return false;

        Destroy(m_healthbar);
        Destroy(m_shadow);

        GameObject broken = m_brokenBody[0].parent.gameObject;
        broken.SetActive(true);
        if (isRagDoll)
            broken.transform.position = m_ragdoll_MiddleSpine.position;
        else
            broken.transform.position = m_bone_MiddleSpine.position;
        broken.transform.parent = null;

        DoDeath(0);

		DrawDamageEff(DamEffType.NORMAL);
        cEffectBox.sThis.BloodExplode(m_bone_MiddleSpine.position);

        Vector3 dir = Vector3.Normalize(transform.position - m_targetActor.transform.position);

        for (int i = 0; i < m_brokenBody.Length; i++)
        {
            // Integer Random.Range excludes the maximum, so the side offsets run from -150 to 149.
            int randX = UnityEngine.Random.Range(-150, 150);
            int randZ = UnityEngine.Random.Range(-150, 150);
            Vector3 force = new Vector3(dir.x * 200 + randX, 300, dir.z * 200 + randZ);

            m_brokenBody[i].rigidbody.AddForce(force);
            m_brokenBody[i].rigidbody.maxAngularVelocity = 50;
            m_brokenBody[i].rigidbody.AddRelativeTorque(dir * 20);

            Destroy(m_brokenBody[i].gameObject, 3);

            m_brokenBody[i].gameObject.AddComponent<cBroken>();
        }
        Destroy(broken, 4);

        return true;
    }
    /// <summary>
    /// The base damage from Telrolin.DamageFormal varies by a random ±10% and is floored at 1: 40
    /// with +5% gives 42, and 0.5 becomes 1.
    /// </summary>
    static public float GetMonsterDamage(cActor mon, cActor target)
    {
        float damage = Telrolin.DamageFormal(target.m_defence, mon.m_level, mon.m_attack);
        float per = UnityEngine.Random.Range(-0.1f, 0.1f);

        damage += damage * per;

        if (damage < 1)
            damage = 1;
        return damage;
    }
    //--------------------------------------
    public IEnumerator mon_down_hit(Vector3 offencePos)
    {
        // Starts a knock-down, refused while the player catches, rolling or hanging. It leaves
        // ragdoll view, faces the attacker, clears the three damage ints and sets Damage3 or
        // Damage4 to 1 by parity of a running hit count: an odd count picks Damage4, an even one
        // Damage3. Update_mon_down_hit must then be called each frame to advance and finish the
        // sequence.
        if (Telrolin.isCatchingPlayer())
            yield break;

        if (isRoll)
            yield break;

        if (isHang)
            yield break;

        Mon_down_hit_StartTime = Time.time;
        if (isRagDoll)
            RagDoll_visible(false);
        isMon_down_hit = true;
        Mon_down_hit_count += 1;

        if ((Mon_down_hit_count % 2) == 0)
            Mon_down_hit_rnd = 0;
        else
            Mon_down_hit_rnd = 1;


        LookAt(offencePos);
        // All three ints are cleared first so a sequence in progress restarts at its first stage.
        m_Animator.SetInteger("DamageWakeup", 0);
        m_Animator.SetInteger("Damage3", 0);
        m_Animator.SetInteger("Damage4", 0);
        Mon_down_hit_delay0 = 0;

        if (Mon_down_hit_rnd == 0)
            m_Animator.SetInteger("Damage3", 1);
        else if (Mon_down_hit_rnd == 1)
            m_Animator.SetInteger("Damage4", 1);

        yield return null;
    }
    /// <summary>
    /// State shared by mon_down_hit and Update_mon_down_hit: the chosen variant, whether a sequence
    /// is active, the hit count for alternating, the time spent lying and the start time for the 5
    /// s timeout.
    /// </summary>
    protected int Mon_down_hit_rnd = 0;
    public bool isMon_down_hit = false;
    protected int Mon_down_hit_count = 0;
    protected float Mon_down_hit_delay0;
    protected float Mon_down_hit_StartTime;
    /// <summary>
    /// Advances the knock-down one step per call. The chosen damage int goes 1 → 2 once the
    /// animator is in that damage state → 3 once its clip has played; after 0.5 s lying,
    /// DamageWakeup goes 1 → 2 once in the wakeup state, and when that clip ends all ints return to
    /// 0 and the flag clears. Each early return waits for the next call.
    /// </summary>
    public void Update_mon_down_hit()
    {
        if (!isMon_down_hit)
            return;


        // Dark holds the sequence still and keeps moving its start time forward so the timeout
        // can't fire.
        if (isState_dark)
        {
            Mon_down_hit_StartTime = Time.time;
            return;
        }


        // After 5 seconds the flag is cleared but the rest still runs this call; before that, a
        // falling actor off the ground is left alone.
        if (Time.time - Mon_down_hit_StartTime > 5)
            isMon_down_hit = false;
        else if (m_isGroundOut && isFalling())
            return;

        if (m_Animator.GetInteger(cMonsterBox.s_DamageWakeup_Hash) == 0)
        {
            if (Mon_down_hit_rnd == 0)
            {
                if (m_Animator.GetInteger(cMonsterBox.s_Damage3_Hash) == 1)
                {
                    if (m_Animator)
                    {
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash != cMonsterBox.sThis.m_damage03)
                            return;
                    }
                    m_Animator.SetInteger(cMonsterBox.s_Damage3_Hash, 2);
                }
                if (m_Animator.GetInteger(cMonsterBox.s_Damage3_Hash) == 2)
                {
                    if (m_Animator)
                    {
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                            return;
                    }
                    m_Animator.SetInteger(cMonsterBox.s_Damage3_Hash, 3);
                }
            }
            else if (Mon_down_hit_rnd == 1)
            {
                if (m_Animator.GetInteger(cMonsterBox.s_Damage4_Hash) == 1)
                {
                    if (m_Animator)
                    {
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash != cMonsterBox.sThis.m_damage04)
                            return;
                    }
                    m_Animator.SetInteger(cMonsterBox.s_Damage4_Hash, 2);
                }
                if (m_Animator.GetInteger(cMonsterBox.s_Damage4_Hash) == 2)
                {
                    if (m_Animator)
                    {
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                            return;
                    }
                    m_Animator.SetInteger(cMonsterBox.s_Damage4_Hash, 3);
                }
            }
        }

        // Death or hanging ends the sequence at its current stage, leaving the animator ints as
        // they are.
        if (isDeath())
        {
            isMon_down_hit = false;
            return;
        }

        if (isHang)
        {
            isMon_down_hit = false;
            return;
        }



        if (m_Animator.GetInteger(cMonsterBox.s_DamageWakeup_Hash) == 0)
        {
            if (m_Animator.GetInteger(cMonsterBox.s_Damage3_Hash) == 3 || m_Animator.GetInteger(cMonsterBox.s_Damage4_Hash) == 3)
            {

                // Mon_down_hit_delay0 counts frame time spent at stage 3; waking starts after 0.5
                // s.
                Mon_down_hit_delay0 += Time.deltaTime;
                if (Mon_down_hit_delay0 < 0.5f)
                    return;
                m_Animator.SetInteger(cMonsterBox.s_DamageWakeup_Hash, 1);
            }
        }
        if (m_Animator.GetInteger(cMonsterBox.s_DamageWakeup_Hash) == 1)
        {
            if (m_Animator)
            {
                if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash != cMonsterBox.sThis.m_damageWakeup)
                    return;
            }
            m_Animator.SetInteger(cMonsterBox.s_DamageWakeup_Hash, 2);
        }

        if (m_Animator.GetInteger(cMonsterBox.s_DamageWakeup_Hash) == 2)
        {
            if (m_Animator)
            {
                if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                    return;
            }
            m_Animator.SetInteger(cMonsterBox.s_DamageWakeup_Hash, 0);
            m_Animator.SetInteger(cMonsterBox.s_Damage3_Hash, 0);
            m_Animator.SetInteger(cMonsterBox.s_Damage4_Hash, 0);
            isMon_down_hit = false;
        }
    }
    /// <summary>
    /// These attack-state and stance queries default to false; Damage and isPossibleBuff ask them
    /// of this actor and its target, so those reactions depend on subclass overrides.
    /// </summary>
    public virtual bool is_Skill()
    {
        return false;
    }
    public virtual bool is_Attack1()
    {
        return false;
    }
    public virtual bool is_Attack2()
    {
        return false;
    }
    public virtual bool is_Attack4()
    {
        return false;
    }
    public virtual bool is_Catch()
    {
        return false;
    }
    public virtual bool is_Defence()
    {
        return false;
    }	
    public virtual bool is_Tumble()
    {
        return false;
    }
    /// <summary>
    /// absolute=true sets health directly, otherwise val is added; either way it is clamped to
    /// 0..m_health_max, so 50 of 100 with -70 ends at 0 and with +70 at 100.
    /// </summary>
    public virtual void AddHealth(float val, bool absolute = false)
    {
        if (absolute)
            m_health = val;
        else
            m_health += val;

        m_health = Mathf.Clamp(m_health, 0, m_health_max);
    }
    /// <summary>
    /// isKillMoster keeps a second killMonster from starting.
    /// </summary>
    bool isKillMoster = false;
    /// <summary>
    /// Repeatedly deals m_health_max as a normal hit from the local player through the NPC
    /// receiver, waiting 1 s after each, while the actor is a living monster not floating; it stops
    /// at death or when dt passes 30. dt gains one frame's deltaTime per pass, so the 1 s waits are
    /// not counted toward that limit.
    /// </summary>
    public IEnumerator killMonster()
    {
        if (isKillMoster)
            yield break;
        if(isDeath())
            yield break;
        isKillMoster = true;
        float dt = 0;
        while (true)
        {
            if (m_NpcDmgReceiver && isMonster() && m_health > 0 && !isFloating)
            {
                m_NpcDmgReceiver.Damage(m_health_max, false, DamType.NORMAL, DamEffType.NORMAL, Player.sThis);
                yield return new WaitForSeconds(1);
            }

            if (isDeath())
                break;

            if (dt > 30)
                break;

            dt += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Static scratch for ElementValue, shared by all actors.
    /// </summary>
    static int offence_element = 0;
    static int defence_element = 0;

    /// <summary>
    /// Element multiplier for a hit: players use their weapon item's element when attacking and
    /// their armour item's when defending, monsters use m_Element. Codes 1, 2 and 3 form a cycle: 1
    /// vs 3, 2 vs 1 and 3 vs 2 give 1.3, the reverse pairs give 0.7, and any other pair gives 1.
    /// </summary>
    static public float ElementValue(cActor offence, cActor defence)
    {
        if (offence.charType == CharType.PLAYER && defence.isMonster())
        {
            offence_element = offence.m_weapon_itm.Element;
            defence_element = defence.m_Element;
        }else if (offence.isMonster() && defence.charType == CharType.PLAYER)
        {
            offence_element = offence.m_Element;
            defence_element = defence.m_armor_itm.Element;
        }else if (offence.charType == CharType.PLAYER && defence.charType == CharType.PLAYER)
        {
            offence_element = offence.m_weapon_itm.Element;
            defence_element = defence.m_armor_itm.Element;
        }else if (offence.isMonster() && defence.isMonster())
        {
            offence_element = offence.m_Element;
            defence_element = defence.m_Element;
        }

        if (offence_element == 1 && defence_element == 2) ///화火 ->수水
        {
            return 0.7f;  
        }else if (offence_element == 1 && defence_element == 3)///화火 -> 목
        {
           return 1.3f;  
        }else if (offence_element == 2 && defence_element == 1)////수水 ->화火
        {
           return 1.3f;  
        }else if (offence_element == 2 && defence_element == 3)////수水 ->목
        {
           return 0.7f;  
        }else if (offence_element == 3 && defence_element == 1)////목 -> 화火
        {  
           return 0.7f;  
        }else if (offence_element == 3 && defence_element == 2)////목 -> 수水
        {  
           return 1.3f;  
       }
        return 1f;
    }


    /// <summary>
    /// isObjTrail lets only one body trail run per actor.
    /// </summary>
    bool isObjTrail = false;
    /// <summary>
    /// Leaves afterimages of the body: each step bakes the skinned mesh, spawns an object with it,
    /// the trail material on every slot and the trail animator controller, and destroys it after
    /// destroy_sec. With frequency 0 it makes one per frame until sec of frame time passes,
    /// otherwise one every frequency seconds, so sec 0.3 and frequency 0.1 give three. The log
    /// reads the parent's name, so the actor must be parented.
    /// </summary>
    public IEnumerator Draw_ObjTrail(float sec, float destroy_sec, float frequency)
    {
        if (isObjTrail)
            yield break;
        isObjTrail = true;
        Mesh mesh = new Mesh();
        mesh.name = "bakemesh";
        Material[] mats = new Material[m_SkinMeshRender.materials.Length];
        for (int i = 0; i < mats.Length; i++)
        {

            mats[i] = cEffectBox.sThis.m_ObjTrail_mat;
        }
        int count = 0;
        float dt = 0;
        while (dt < sec)
        {
            m_SkinMeshRender.BakeMesh(mesh);
            GameObject obj = new GameObject();
            obj.name = "ObjTrail";
            obj.AddComponent<MeshFilter>();
            obj.GetComponent<MeshFilter>().mesh = mesh;
            MeshRenderer rnd = obj.AddComponent<MeshRenderer>();
            obj.transform.rotation = m_SkinMeshRender.transform.rotation;
            obj.transform.position = m_SkinMeshRender.transform.position;
            rnd.materials = mats;
            Animator ani = obj.AddComponent<Animator>();
            ani.runtimeAnimatorController = cEffectBox.sThis.m_ObjTrail_cont;
            Destroy(obj, destroy_sec);
            count += 1;

            if (frequency == 0)
            {
                dt += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            else
            {
                dt += frequency;
                yield return new WaitForSeconds(frequency);
            }
        }
        Telrolin.LOOG("Draw_ObjTrail", transform.parent.name, count);
        isObjTrail = false;
    }

    /// <summary>
    /// isObjTrailWeapon lets only one weapon trail run per actor.
    /// </summary>
    bool isObjTrailWeapon = false;
    /// <summary>
    /// Leaves copies of the right weapon mesh every 0.02 s for about sec seconds, each destroyed
    /// after destroy_sec and carrying a cTrailWeapon with curve and sec. Between the previous and
    /// current pose it adds interpolate extra copies at fractions (i+1)/(interpolate+1), so 3 gives
    /// 0.25, 0.5 and 0.75 and fast swings leave no gaps. It needs m_right_weapon with a MeshFilter.
    /// </summary>
    public IEnumerator Draw_ObjTrailWeapon(float sec, float destroy_sec, int interpolate, int curve)
    {
        if (isObjTrailWeapon)
            yield break;
        isObjTrailWeapon = true;

        Quaternion oldrot = m_right_weapon.transform.rotation;
        Vector3 oldpos = m_right_weapon.transform.position;
        Material[] mats = new Material[m_right_weapon.materials.Length];
        for (int i = 0; i < mats.Length; i++)
            mats[i] = cEffectBox.sThis.m_ObjTrail_mat;
        int count = 0;
        float dt = 0;
        while (dt < sec)
        {
            GameObject obj = new GameObject();
            obj.name = "ObjTrail";
            obj.AddComponent<MeshFilter>();
            obj.GetComponent<MeshFilter>().mesh = m_right_weapon.GetComponent<MeshFilter>().mesh;
            MeshRenderer rnd = obj.AddComponent<MeshRenderer>();
            obj.transform.rotation = m_right_weapon.transform.rotation;
            obj.transform.position = m_right_weapon.transform.position;
            rnd.materials = mats;
            Animator ani = obj.AddComponent<Animator>();
            ani.runtimeAnimatorController = cEffectBox.sThis.m_ObjTrail_cont;
            cTrailWeapon tw = obj.AddComponent<cTrailWeapon>();
            tw.curveidx = curve;
            tw.sec = sec;

            Destroy(obj, destroy_sec);
            count += 1;

            for (int i = 0; i < interpolate; i++)
            {
                float val = (i + 1) / (interpolate + 1.0f);

                Quaternion rot = Quaternion.Slerp(oldrot, m_right_weapon.transform.rotation, val);
                Vector3 pos = Vector3.Lerp(oldpos, m_right_weapon.transform.position, val);

                GameObject obj2 = new GameObject();
                obj2.name = "ObjTrail";
                obj2.AddComponent<MeshFilter>();
                obj2.GetComponent<MeshFilter>().mesh = m_right_weapon.GetComponent<MeshFilter>().mesh;
                MeshRenderer rnd2 = obj2.AddComponent<MeshRenderer>();
                obj2.transform.rotation = rot;
                obj2.transform.position = pos;
                rnd2.materials = mats;
                Animator ani2 = obj2.AddComponent<Animator>();
                ani2.runtimeAnimatorController = cEffectBox.sThis.m_ObjTrail_cont;
                cTrailWeapon tw2 = obj2.AddComponent<cTrailWeapon>();
                tw2.curveidx = curve;
                tw2.sec = sec;
                Destroy(obj2, destroy_sec);
                count += 1;
            }
            oldrot = m_right_weapon.transform.rotation;
            oldpos = m_right_weapon.transform.position;

            dt += 0.02f;
            yield return new WaitForSeconds(0.02f);
        }
        Telrolin.LOOG("ObjTrailWeapon-count", transform.parent.name, count);
        isObjTrailWeapon = false;
    }
    /// <summary>
    /// The local player gets the own equipment list; every other actor gets the hired equipment
    /// list.
    /// </summary>
    public List<NetworkConnector.ItemInfo> OwnEquipList()
    {
        if (isPlayer())
            return NetworkConnector.EquipItems;
        else if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
            return NetworkConnector.hiredEquipItems;
        else
            return NetworkConnector.hiredEquipItems;
    }
    /// <summary>
    /// Returns the shared inventory list for any actor.
    /// </summary>
    public List<NetworkConnector.ItemInfo> OwnInvenList()
    {
        if (Player.sThis == this)
            return NetworkConnector.Inven;
        return NetworkConnector.Inven;
    }
    /// <summary>
    /// Same reset DoDamage performs, for callers outside a hit.
    /// </summary>
    public void Reset_AtkFrequency()
    {
        AtkFrequency_dt = 0;
    }
    //==========================================================
    public void UpAtkDamage()
    {
        // Starts the launch reaction; UpAtkDamage_post ignores the call while one is running, i.e.
        // while the UpAtkDamage int is above 0.
        StartCoroutine(UpAtkDamage_post());
    }
    /// <summary>
    /// Launch sequence driven by the UpAtkDamage int: 1 requests the launch state (waiting up to 2
    /// s), 2 fires the rigidbody up at 15 and pulls it down above height 2 while the clip plays,
    /// then the actor is held at most 2.5 high and pulled down until below 0.2. UpAtkDamage_hit
    /// moves the int through 3..5 while airborne; 6 requests the landing state, and after that clip
    /// and 0.5 s the int returns to 0.
    /// </summary>
    IEnumerator UpAtkDamage_post()
    {
        if(m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) > 0)
            yield break;
        
		// A ragdolled actor is moved to the ragdoll and switched to the animated body first,
		// because the launch moves m_rbody.
		if(isRagDoll)
		{
			RagDoll_sync_inv();
			RagDoll_visible(false);
		}
		
        m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 1);
        float dt = 0;
        while (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Mon_UpAtkDamage"))
        {
            if (dt > 2f)
                break;
            dt += Time.deltaTime;
            yield return null;
        }
        m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 2);
        m_rbody.velocity = Vector3.up * 15;
        while (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            if (transform.position.y > 2)
                m_rbody.AddForce(Vector3.down * Time.deltaTime * 2000);
            yield return null;
        }
        while (true)
        {
            if (transform.position.y > 2.5f)
            {
                m_rbody.velocity = Vector3.zero;
                transform.position = new Vector3(transform.position.x, 2.5f, transform.position.z);
            }
            else
                m_rbody.AddForce(Vector3.down * Time.deltaTime * 1000);
            if (transform.position.y < 0.2f)
                break;
            yield return null;
        }

        m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 6);

        dt = 0;
        while (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Mon_UpAtkDamage_Downing"))
        {
            if (dt > 2f)
                break;
            dt += Time.deltaTime;
            yield return null;
        }
        while (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 0);
    }
    /// <summary>
    /// Each juggle hit steps the int 2 → 3 → 4 → 5, then alternates 4 and 5, and sets upward speed
    /// to 5 to keep the actor in the air; values outside 2..5 are left as they are.
    /// </summary>
    void UpAtkDamage_hit()
    {
        if (m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) == 2)
            m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 3);
        else if (m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) == 3)
            m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 4);
        else if (m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) == 4)
            m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 5);
        else if (m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) == 5)
            m_Animator.SetInteger(cMonsterBox.s_UpAtkDamage_Hash, 4);
        
        m_rbody.velocity = Vector3.up * 5;
    }

    //Animator Event
    public virtual void Event_Attack___Normal(int index)
    {

    }
    /// <summary>
    /// These animation-event and attack hooks have no base behaviour; only subclass overrides give
    /// them an effect.
    /// </summary>
    public virtual void Event_Def___Alarm()
    {

    }
    public virtual void OnOffenceDefAlarm(cActor offence)
    {

    }
    public virtual void Event_Attack___Start(int index)
    {

    }
    public virtual void Event_Attack___End(int index)
    {

    }
    public virtual void Event_Defence___A()
    {

    }
    public virtual void OnOffenceAttackStart(cActor offence)
    {

    }
    /// <summary>
    /// Removes the actor from both static lists whichever it joined; List.Remove returns false for
    /// the other one.
    /// </summary>
    void OnDestroy()
    {
        sActorArray.Remove(this);
        sActorETC.Remove(this);
    }
    public virtual void stay()
    {

    }
    public virtual void stayLong()
    {

    }
    public virtual bool isLeader()
    {
        return false;
    }
    /// <summary>
    /// ck_Deadzone, Broken and Damage call DoDeath; its effect comes from subclass overrides, as
    /// the base body is empty.
    /// </summary>
    public virtual void DoDeath(float fTime = 0)
    {

    }
    public virtual void DoHang()
    {

    }
    /// <summary>
    /// Starts the light-element knock-down on this actor; offence must be set because its attack is
    /// read.
    /// </summary>
    public void wakeup_light(cActor offence)
    {
        StartCoroutine(wakeup_light_post(offence));
    }
    /// <summary>
    /// Deals 70% of the attacker's m_attack through DoDamageReceiver, so the hit roll applies
    /// (attack 100 gives 70), then drives the Down int: 1 until Mon_Down_SamePosition is entered (3
    /// s cap), 2 until that clip ends, 3 after 1 s until Down_Wakeup is entered (3 s cap), and 0
    /// once half of it has played. Death stops the waits.
    /// </summary>
    IEnumerator wakeup_light_post(cActor offence)
    {
        if (isDeath())
            yield break;
        DoDamageReceiver(offence.m_attack*0.7f, false, DamType.NORMAL, DamEffType.NORMAL, offence);

        m_Animator.SetInteger("Down", 1);
        float time = 0;
        while (!isDeath() && m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Mon_Down_SamePosition"))
        {
            if(time > 3)
                break;
            time += Time.deltaTime;
            yield return null;
        }
        m_Animator.SetInteger("Down", 2);
        while(!isDeath() && m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1);
        if (!isDeath())
            m_Animator.SetInteger("Down", 3);

        time = 0;
        while (!isDeath() && m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Down_Wakeup"))
        {
            if (time > 3)
                break;
            time += Time.deltaTime;
            yield return null;
        }
        while (!isDeath() && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
        {
            yield return null;
        }
        if(!isDeath() && m_Animator)
            m_Animator.SetInteger("Down", 0);
    }

    // 캐릭터가 꼼수로 적을 밀어서 출구로 몰아넣는걸 방지하기 위해서 
    // isAI_GotoActor 를 넣었다.
    // aibase, rbody, mover
    public void AI_GotoActor(Vector3 targetpos)
    {
        // Only one walk runs at a time, and the request is dropped when there is no ground under
        // targetpos.
        StartCoroutine(AI_GotoActor_post(targetpos));
    }
    public bool isAI_GotoActor = false;
    /// <summary>
    /// The ray starts 1 above targetpos and looks 10 down on the ground mask. The walk ends when
    /// the AI leaves position mode, the actor gets within 0.8, or 8 s pass; the flag stays set 1 s
    /// longer, so requests in that second are ignored.
    /// </summary>
    IEnumerator AI_GotoActor_post(Vector3 targetpos)
    {
        Ray ray = new Ray(targetpos + Vector3.up, Vector3.down);
        RaycastHit hit_info;
        if (Physics.Raycast(ray, out hit_info, 10f, CreatureLayer_ground))
        { 
        
        }else
            yield break;

        if (isAI_GotoActor)
           yield break;
        isAI_GotoActor = true;        
        
        m_Aibase.SetTargetPos(targetpos);
        float dt = 0;
        while (dt < 8)
        {            
            float dis = Vector3.Distance(this.transform.position, targetpos);
            if (m_Aibase.m_type != AIBase.TargetType.Pos)
                break;
            if (dis < 0.8f)
                break;
            dt += Time.deltaTime;
            yield return null;
        }
        m_Aibase.SetTargetActor();
        yield return new WaitForSeconds(1);
        isAI_GotoActor = false;
    }
}
