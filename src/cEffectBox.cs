/*
 * Keeps one persistent set of effect prefabs, animation curves and other prefab and material
 * references assigned in the inspector, and spawns effects from it. Awake registers the first
 * instance as sThis, keeps it across scene loads and, in the editor, logs duplicate effect names.
 * DrawEffectIndex first offers each request to cEffPoolingBox. It instantiates a copy from m_eff
 * only when the pool does not take the request, and destroys that copy after the given seconds.
 * Name lookups are linear scans, and two coroutines delay a blood effect and move a picked-up item
 * icon over its world position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cEffectBox : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake. Static members such as DrawPet read it directly, so they
    /// need that Awake to have run first.
    /// </summary>
    public static cEffectBox sThis;
    /// <summary>
    /// Context-menu entry that logs, for each index into m_curve, what that curve is used for.
    /// </summary>
    [ContextMenu("help")]
    void help()
    {
        Debug.Log("\n Curve 0 : 게임중 카메라워킹");
        Debug.Log("\n Curve 1 : 게임중 카메라워킹");
        Debug.Log("\n Curve 2 : UI_Map 에서 맵포인트 찍을때 버튼이 커졌다 작아지는..");
        Debug.Log("\n Curve 3 : 스토리모드결과창확대");
        Debug.Log("\n Curve 4 : 스토리결과창 레벨업");
        Debug.Log("\n Curve 5 : 게임 중 Critical!! 글씨이미지 튀어나오는 모양새");
        Debug.Log("\n Curve 6 : 유아이 확대");
        Debug.Log("\n Curve 7 : 스테이지클리어 확대축소");
        Debug.Log("\n Curve 8 : 스킬 사용시 카메라 줌인");
        Debug.Log("\n Curve 9 : 칼던지기스킬 갔다오는 칼");
        Debug.Log("\n Curve 10 :  칼던지기 스킬 카메라워킹");
        Debug.Log("\n Curve 11 :  ?? 프로그램에 문의");
        Debug.Log("\n Curve 12 :  ?? 데미지시에 카메라컨트롤예상으로 미리 만들어 둔것?");
        Debug.Log("\n Curve 13 :  ?? 방어 후 공격 시의 카메라컨트롤로 미리 만들어 둔 것?");
    }
    public bool _______________________4;
    public GameObject[] m_weapon_reinforce;

    void Awake()
    {
        // Only the first instance registers and persists. A later instance is not stored and skips
        // the duplicate check.
        if (null == sThis)
        {
            sThis = this;

            GameObject.DontDestroyOnLoad(gameObject);
            eff_overload();
        }
    }
    /// <summary>
    /// Editor-only pairwise name comparison over m_eff, so its cost grows with the square of the
    /// array length. Null slots are skipped, and entries named eff_StepSmoke are exempt. For each
    /// entry it logs the first other index with the same name and then stops, so a duplicated pair
    /// is reported once from each side.
    /// </summary>
    void eff_overload()
    {
        if (Application.isEditor)
        {
            for (int a = 0; a < m_eff.Length; a++)
            {
                if (null == m_eff[a])
                    continue;
                if (m_eff[a].name == "eff_StepSmoke")   // 예외 : 재활용해서 씁니다
                    continue;

                for (int b = 0; b < m_eff.Length; b++)
                {
                    if (null == m_eff[b])
                        continue;
                    if (a == b)
                        continue;

                    if (m_eff[a].name == m_eff[b].name)
                    {
                        Debug.LogError("이펙트중복! " + m_eff[a].name + " " + b);
                        break; 
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the first non-null m_eff prefab whose name matches exactly, or null. The prefab
    /// asset itself is returned, not an instance.
    /// </summary>
    public GameObject findEffect(string effName)
    {
        for (int a = 0; a < m_eff.Length; a++)
        {
            if (null != m_eff[a])
            {
                if (m_eff[a].name == effName)
                    return m_eff[a];
            }
        }
        return null;
    }

    public int debug_eff_idx1;
    public int debug_eff_idx2;
    public GameObject[] m_eff;
    public AnimationCurve[] m_curve;
    public GameObject m_shadow;
    public GameObject m_healthbar;
    public GameObject m_healthbar2;
    public GameObject m_pyTopCollider;

    public bool _______________________0;
    public GameObject m_coin;
    public Texture2D m_coin_silver;
    public Texture2D m_coin_gold;
    public GameObject m_TreasureBox0;
    public GameObject m_TreasureBox1;
    public GameObject m_TreasureBox2;
    public GameObject[] dropitem_arr;
    public enum DropItemType { HPSMALL, MPSMALL, HP, MP, SPEEDUP, EQUIP }

    public bool _______________________1;
    public GameObject m_arrow;
    public GameObject m_arrowbody;
    public GameObject m_mon_axe;
    public GameObject m_AxeBody;
    public GameObject m_skill1;
    public GameObject m_skill6_arrow;

    // 펫 발사체
    public GameObject m_pet_iceball;
    public GameObject m_pet_fireball;
    public GameObject m_pet_electball;
    public GameObject m_pet_darkball;
    public GameObject m_pet_lightball;
    public GameObject[] m_PetArr;
    public GameObject[] m_PetProjectile;
    // 100F 보스 발사체
    public GameObject m_100boss_proj;
    public GameObject m_bossRegor_proj;
    public Material m_ObjTrail_mat;
    public RuntimeAnimatorController m_ObjTrail_cont;

    public bool _______________________2;
    public GameObject[] m_dice_board;
    public GameObject m_dice_plate;
    public GameObject m_dice_corner;
    public GameObject m_dice;
    public GameObject m_dice12;
    public GameObject m_dice_arrow;
    public Material[] m_dice_plate_mat;
    public Material[] m_dice_corner_mat;
    public AnimationCurve m_dice_arrow_curve;
    public GameObject[] m_dice_obj;
    public GameObject m_dice_determined;
    public GameObject m_dice_gradeTag;

    public bool _______________________3;
    public Texture[] zone_A_tex;
    public Texture[] zone_B_tex;
    public Material[] zone_A_mat;
    public Material[] zone_B_mat;
    public Material[] zone_C_mat;
    public Material PlateSub_new;
    public Material PlateSub_new_a;
    public Material PlateSub_InItem_None;
    public Material PlateSub_InItem_None_a;
    public Material Dice_Center_base;
    public Material DicePlate_BG_base;
    public Material DicePlate_Grad_base;
    public Material DicePlate_Logo;

    /// <summary>
    /// Null is returned both when the pool took the request and when the slot is empty, so null
    /// does not mean nothing was shown. effindex is not range-checked against m_eff. The parent is
    /// assigned after Instantiate, and the Transform.parent setter keeps the spawned world position
    /// and rotation.
    /// </summary>
    public GameObject DrawEffectIndex(int effindex, Transform tran, Transform parent, float seconds, bool compulsory = false)
    {
        if (cEffPoolingBox.sThis.Eff_Pooling(effindex, tran.position, tran.rotation, parent, seconds, 0))
            return null;
        if (isMaxEff(compulsory))
            return null;

        if (null != m_eff[effindex])
        {
            GameObject eff = (GameObject)Instantiate(m_eff[effindex], tran.position, tran.rotation);
            Destroy(eff, seconds);
            eff.transform.parent = parent;
            return eff;
        }
        return null;
    }
    /// <summary>
    /// Same flow as the Transform overload but with identity rotation. The defaults give an
    /// unparented effect that lasts 3 seconds.
    /// </summary>
    public GameObject DrawEffectIndex(int effindex, Vector3 pos, Transform parent = null, float seconds = 3.0f, bool compulsory = false)
    {
        if (cEffPoolingBox.sThis.Eff_Pooling(effindex, pos, Quaternion.identity, parent, seconds, 0))
            return null;
        if (isMaxEff(compulsory))
            return null;

        if (null != m_eff[effindex])
        {
            GameObject eff = (GameObject)Instantiate(m_eff[effindex], pos, Quaternion.identity);
            Destroy(eff, seconds);
            eff.transform.parent = parent;
            return eff;
        }
        return null;
    }
    bool isMaxEff(bool compulsory)
    {
        return false;
    }

    public void BloodExplode(Vector3 pos)
    {
        // Defers by 0.02 seconds, then draws m_eff slot 30 for 2 seconds with compulsory set.
        StartCoroutine(BloodExplode_post(pos));
    }
    IEnumerator BloodExplode_post(Vector3 pos)
    {
        yield return new WaitForSeconds(0.02f);
        sThis.DrawEffectIndex(30, pos, null, 2, true);
    }

    /// <summary>
    /// Instantiates the first m_PetArr prefab whose name equals name, at pos with identity
    /// rotation. If no prefab matches, it logs an error and returns null.
    /// </summary>
    public static GameObject DrawPet(string name, Vector3 pos)
    {
        for (int a = 0; a < sThis.m_PetArr.Length; a++)
        {
            if (sThis.m_PetArr[a] != null)
            {
                if (sThis.m_PetArr[a].name == name)
                {
                    if (null == sThis.m_PetArr[a])
                        continue;
                    GameObject pet = (GameObject)Instantiate(sThis.m_PetArr[a], pos, Quaternion.identity);

                    return pet;
                }
            }
        }
        Debug.LogError("DrawPet() pet not found ==>" + name);
        return null;
    }
    public void PlayGetEquipItem(Vector3 worldpos, Droptem drop)
    {
        StartCoroutine(PlayGetEquipItem_post(worldpos, drop));
    }
    /// <summary>
    /// Adds the item icon under the NGUI camera object, fills it from the drop's ItemId and Grade,
    /// and enables its Animator. The loop ends when layer 0 reaches normalized time 1 or the
    /// Animator is gone, and then the icon is destroyed.
    /// </summary>
    IEnumerator PlayGetEquipItem_post(Vector3 worldpos, Droptem drop)
    {
        GameObject currentTransition = NGUITools.AddChild(Telrolin.NUI_Camera().gameObject, cGUI.sThis.Icon_Item);
        UISprite sprite = currentTransition.GetComponentInChildren<UISprite>();

        Telrolin.Icon_Normal(sprite.transform, drop.m_drop.ItemId, drop.m_drop.Grade, 1, 0, Droptem.m_TotalDrop.Count);

        Animator ani = currentTransition.GetComponentInChildren<Animator>();
        ani.enabled = true;

        while (ani && ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            // Each frame, the point 0.5 units above worldpos goes through the main camera's
            // viewport into UI-camera world space. z is forced to 0 so the icon stays on the UI
            // plane.
            Vector3 pp = cGUIMain.s_UICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(worldpos + Vector3.up * 0.5f));
            pp.z = 0;
            currentTransition.transform.position = pp;
            yield return null;
        }
        if (currentTransition)
        {
            Destroy(currentTransition);
        }
    }
}
