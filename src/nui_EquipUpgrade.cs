/*
 * Runs an equipment upgrade popup. Open takes the target item from the pressed card, switches the
 * shared inventory into upgrade mode and resets the preview. move_AddIcon and move_RemoveIcon
 * animate material icons into and out of m_ItemArr, and each change calls DrawStat to recompute
 * the target experience totalexp. While the popup is shown, Update eases runExp toward that target
 * each frame and redraws the level bar and stat labels. Press_Upgrade checks materials and gold,
 * sets the static isUpgrading flag and starts a coroutine that sends the material codes;
 * RecvEquipUpgrade plays the done animation and clears the flag, and RecvGetItemList reloads the
 * item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

public class nui_EquipUpgrade : MonoBehaviour
{
    // Public member variables.
    public Transform m_Mat;

    /// <summary>
    /// Set only by Open, so GetTransform and isVisible return null and false until a popup has been
    /// opened once.
    /// </summary>
    static public nui_EquipUpgrade sThis = null;
    /// <summary>
    /// Set by Press_Upgrade and cleared by RecvEquipUpgrade_post or the next Open; while set,
    /// Close, a second press and both icon moves return at once.
    /// </summary>
    public static bool isUpgrading;
    public NetworkConnector.ItemInfo m_item;
    /// <summary>
    /// Icon GameObjects for the chosen materials, each carrying the cItemInfo added in
    /// move_AddIcon; the count drives the gold cost and the "+N" label.
    /// </summary>
    public List<GameObject> m_ItemArr = new List<GameObject>();

    public static Transform GetTransform()
    {
        if (sThis == null)
        {
            return null;
        }
        return sThis.m_Mat;
    }

    public static bool isVisible()
    {
        if (sThis == null)
        {
            return false;
        }
        return sThis.m_Mat.gameObject.activeSelf;
    }
	
	/// <summary>
	/// The button must sit under a CardItem, whose svitem becomes the target. ClearItemArray runs
	/// before initDrawStat and DrawStat, so the first preview sums no materials and starts at the
	/// item's own exp.
	/// </summary>
	public void Open(UIButton btn)
    {
        sThis = this;
		
        // Activate root.
		m_Mat = Telrolin.FindTransform (this.transform, "Equip_Pop_Upgrade");
		m_Mat.gameObject.SetActive (true);
		
        // Get item info.
        var cardroot = Telrolin.FindParent<CardItem>(btn.transform);
        m_item =  cardroot.svitem;
        Telrolin.LOOG("cardroot", cardroot);

        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "UserView").gameObject.SetActive(false);
        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "Screen").gameObject.SetActive(true);

        nui_inventory.Inven_mode = nui_inventory.MODE.EquipUpgrade;
        nui_inventory.sThis.Reload_inven();

        nGUIPop_Compare.sThis.Close_Lobby_Pop_Compare();
        cMyEquip.DeSelectAllItems();
        ClearItemArray();
        initDrawStat();
        DrawStat();
        Active_Upgrade_btn();
        // On tutorial step 1, the shared tutorial index is advanced and that step is played;
        // Close, the done popup and each added icon do the same.
        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            nui_tutorial.PlayTutorial2(nui_tutorial.tut_index += 1);
        }
        // Clears any flag left over from an earlier upgrade.
        isUpgrading = false;
    }

    public void Close()
    {
        // Ignored while an upgrade is in flight, so the popup stays open until the server reply is
        // handled.
        if (isUpgrading)
            return;
        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "UserView").gameObject.SetActive(true);
        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "Screen").gameObject.SetActive(false);
        nui_inventory.Inven_mode = nui_inventory.MODE.Normal;
        nui_inventory.sThis.Reload_inven();

        m_Mat.gameObject.SetActive(false);
        cMyEquip.DeSelectAllItems();
        ClearItemArray();
        // Passes m_item, which RecvGetItemList may already have replaced with the refreshed copy.
        nGUIPop_Compare.sThis.Reload_Pop_Compare(m_item);
        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            nui_tutorial.PlayTutorial2(nui_tutorial.tut_index += 1);
        }
    }

    /// <summary>
    /// Caps the level at ten per star: a 3-star item at level 30 or more is max. A star value
    /// outside 1 to 5 always returns false.
    /// </summary>
    public static bool isCurMaxLevel(NetworkConnector.ItemInfo item)
    {
        int nLevel = DB.Instance.GetLevel_EquipUpgrade(item.Grade, item.exp);

        bool isMax = false;
        switch (item.Star)
        {
            case 1:
                if (nLevel >= 10) isMax = true;
                break;
            case 2:
                if (nLevel >= 20) isMax = true;
                break;
            case 3:
                if (nLevel >= 30) isMax = true;
                break;
            case 4:
                if (nLevel >= 40) isMax = true;
                break;
            case 5:
                if (nLevel >= 50) isMax = true;
                break;
        }
        return isMax;
    }

    /// <summary>
    /// Unlike isCurMaxLevel, this uses the grade-wide cap from DB and ignores stars; a null item
    /// counts as not max.
    /// </summary>
    public static bool isMaxLevel(NetworkConnector.ItemInfo item)
    {
        if (item == null)
            return false;
        int nLevel = DB.Instance.GetLevel_EquipUpgrade(item.Grade, item.exp);
        int nMaxLevel = DB.Instance.GetMaxLevel_EquipUpgrade(item.Grade);   // 장비등급에 따른 최대레벨
        if (nLevel >= nMaxLevel)
            return true;
        return false;
    }

    /// <summary>
    /// Disables the button's collider at max level, so presses are not received. Switching the
    /// object off and on makes its components run their disable and enable handling again.
    /// </summary>
    void Active_Upgrade_btn()
    {
        if (Upgrade_btn == null)
        {
            Upgrade_btn = Telrolin.Find_UIButton(m_Mat, "Yes_Button", "New_Button_Upgrade");
        }
        if (isMaxLevel(m_item))
            Upgrade_btn.collider.enabled = false;
        else
            Upgrade_btn.collider.enabled = true;

        Upgrade_btn.gameObject.SetActive(false);
        Upgrade_btn.gameObject.SetActive(true);
    }

    void initDrawStat()
    {
        // Starts the preview tween at the item's real exp, so nothing animates on open.
        startExp = runExp = m_item.exp;
    }

    /// <summary>
    /// Draws the current bar from where exp sits between the previous and next level thresholds.
    /// For example, prev 100, next 200 and exp 150 give 0.5 and "50.0%". The 0.01 floor keeps an
    /// empty bar visible. It then sets the tween target from the materials.
    /// </summary>
    void DrawStat()
    {
        Transform ficn = Telrolin.FindTransform(m_Mat, "Position_Icon_Target","Icon_normal");
        Telrolin.Icon_Normal(ficn, m_item.ItemId, (int)m_item.Grade, m_item.Star, m_item.ItemCode);



        int prevExp = DB.Instance.GetPrevExp_EquipUpgrade(m_item.Grade, m_item.exp);
        int nextExp = DB.Instance.GetNextExp_EquipUpgrade(m_item.Grade, m_item.exp);

        Transform Exp_Before = Telrolin.FindTransform(m_Mat, "Exp_Before");
        Exp_Before.GetComponent<UISlider>().value = Mathf.Clamp((float)Mathf.InverseLerp(prevExp, nextExp, m_item.exp), 0.01f, float.MaxValue);

        int nLevel = DB.Instance.GetLevel_EquipUpgrade(m_item.Grade, m_item.exp);
        Transform Label_before = Telrolin.FindTransform(m_Mat, "Label_before", "Label");
        Label_before.GetComponent<UILabel>().text = "Lv." + nLevel;
        Telrolin.LOOG("강화타겟아이템", nLevel, m_item.exp);
        Telrolin.Find_UILabel(m_Mat, "ExpBg", "ExpNum").text = string.Format("{0:f1}%", Exp_Before.GetComponent<UISlider>().value * 100);

        int sumItemArrExp = 0;
        for (int i = 0; i < m_ItemArr.Count; ++i)
        {
            var itm = m_ItemArr[i].GetComponent<cItemInfo>();
            if (itm)
            {
                // Each material adds the Xp value of the upgrade row for its own grade and level,
                // not its raw exp.
                int nItemLevel = DB.Instance.GetLevel_EquipUpgrade(itm.m_iteminfo.Grade, itm.m_iteminfo.exp);
                
                DataBase.EquipmentUpgrade eq = DB.Instance.GetEquipUpgrade(itm.m_iteminfo.Grade, nItemLevel);
                sumItemArrExp += (int)eq.Xp.Value;
            }
        }

        // Restarting from the currently shown runExp makes the after bar move on from where it is,
        // not jump back to the item's exp.
        startExp = runExp;
        totalexp = m_item.exp + sumItemArrExp;
        // The target is capped by grade and star: exp 500 plus materials 800 with a cap of 1000
        // gives 1000.
        totalexp = Mathf.Clamp(totalexp, 0, DB.Instance.GetExpMaxStar_EquipUpgrade(m_item.Grade, m_item.Star));
        // Resets the tween parameter, so DrawPreviewExp animates from startExp to the new target
        // again.
        dt = 0f;

        // Cost
        Telrolin.Find_UILabel(m_Mat, "Yes_Button", "New_Button_Upgrade", "Image", "Label").text = GetCostUpgrade().ToString() + string.Empty;
    }
    /// <summary>
    /// Widget references filled lazily by Update; DrawStat uses a local of the same name for
    /// Exp_Before instead.
    /// </summary>
    private Transform Exp_After;
    private Transform Exp_Before;
    private UILabel Label_after;
    private UILabel Label_after_Label;
    private UIButton Upgrade_btn;
    private UILabel ab1;
    private UILabel ab2;
	
    /// <summary>
    /// Looks each widget up once, then redraws the preview every frame. Label_after must be found
    /// before ab1 and ab2, because those two are searched under it.
    /// </summary>
    void Update()
    {
        if (isVisible() == false)
            return;
        if (m_item == null)
            return;
        if (Exp_After == null)
        {
            Exp_After = Telrolin.FindTransform(m_Mat, "Exp_After");            
        }
        if (Exp_Before == null)
        {
            Exp_Before = Telrolin.FindTransform(m_Mat, "Exp_Before");
        }
        if (Label_after == null)
        {
            Label_after = Telrolin.Find_UILabel(m_Mat, "Label_after");
        }
        if (Label_after_Label == null)
        {
            Label_after_Label = Telrolin.Find_UILabel(m_Mat, "Label_after", "Label");
        }
        if (ab1 == null)
        {
            ab1 = Telrolin.Find_UILabel(Label_after.transform, "Label_UpgradeStat1");
        }
        if (ab2 == null)
        {
            ab2 = Telrolin.Find_UILabel(Label_after.transform, "Label_UpgradeStat2");
        }
        DrawPreviewExp();
        Preview_UpgradeStat();
    }

	#region // Upgrade_Preview
    /// <summary>
    /// runExp is the exp shown in the preview, startExp and totalexp are the tween ends, and dt is
    /// its parameter.
    /// </summary>
    private int runExp = 0;
    private int totalexp = 0;
    private int startExp = 0;
    private float dt = 0;

    /// <summary>
    /// At the grade cap it shows MAX and a full before bar. Otherwise it draws the after bar and
    /// level from runExp and shows MAX once runExp reaches the star cap. It hides the before bar
    /// whenever the preview level differs from the current one.
    /// </summary>
    void DrawPreviewExp()
    {
        if (isMaxLevel(m_item))
        {
            Label_after.text = "MAX";
            Exp_Before.GetComponent<UISlider>().value = 1.0f;
            Label_after_Label.text = "Lv." + DB.Instance.GetMaxLevel_EquipUpgrade(m_item.Grade);
        }
        else
        {
            Label_after.text = "After";
            int prevExp = DB.Instance.GetPrevExp_EquipUpgrade(m_item.Grade, runExp);
            int nextExp = DB.Instance.GetNextExp_EquipUpgrade(m_item.Grade, runExp);
            Exp_After.GetComponent<UISlider>().value = Mathf.Clamp((float)Mathf.InverseLerp(prevExp, nextExp, runExp), 0.01f, float.MaxValue);

            int nLevel = DB.Instance.GetLevel_EquipUpgrade(m_item.Grade, runExp);
            Label_after_Label.text = "Lv." + nLevel;

            int maxexp = DB.Instance.GetExpMaxStar_EquipUpgrade(m_item.Grade, m_item.Star);
            if (maxexp <= runExp)
            {
                Label_after.text = "MAX";
                Exp_After.GetComponent<UISlider>().value = 1;
            }

            int nCurEquipLevel = DB.Instance.GetLevel_EquipUpgrade(m_item.Grade, m_item.exp);
            if (nCurEquipLevel != nLevel)
            {
                Exp_Before.GetComponent<UISlider>().gameObject.SetActive(false);
            }
            else
            {
                Exp_Before.GetComponent<UISlider>().gameObject.SetActive(true);
            }
            // Updated after drawing, so labels show the previous frame's value. For example, start
            // 100, total 300 and dt 0.25 give 150. Mathf.Lerp clamps dt, so runExp holds at
            // totalexp once dt passes 1.
            runExp = (int)Mathf.Lerp(startExp, totalexp, dt);
        }
        // Advancing at twice deltaTime makes the tween last about half a second.
        dt += Time.deltaTime * 2.0f;
    }

    /// <summary>
    /// Reused scratch item, so the preview can carry runExp without changing m_item.exp.
    /// </summary>
    NetworkConnector.ItemInfo tempitem = new NetworkConnector.ItemInfo();
    /// <summary>
    /// The base ability uses the equip type's ability. A "%" expression scales the value by 100, so
    /// 0.125 shows as "12.5%". Both labels turn green while any material is queued and gray
    /// otherwise. The sub-stat label is blank when ObtainSubStat gives zero or less.
    /// </summary>
    void Preview_UpgradeStat()
    {
        tempitem.ItemId = m_item.ItemId;
        tempitem.Grade = m_item.Grade;
        tempitem.Star = m_item.Star;
        tempitem.m_Equipment = m_item.m_Equipment;
        tempitem.m_EquipOption = m_item.m_EquipOption;
        tempitem.exp = runExp;

        var eqtype = Defines.GetEquipType((int)tempitem.ItemId);
        string strColor = "[ffffff]";
        Defines.AbilityType ab = Defines.GetAbility(eqtype);
        string expression = Defines.BaseAbExpression(ab);
        if (expression == "%")
            ab1.text = strColor + ab + " " + string.Format("{0:0.##}", Defines.GetBaseAbility(tempitem) * 100) + expression;
        else
            ab1.text = strColor + ab + " " + string.Format("{0:0.##}", Defines.GetBaseAbility(tempitem)) + expression;

        if (m_ItemArr.Count > 0)
        {
            ab1.color = ab2.color = Color.green;
        }
        else
        {
            ab1.color = ab2.color = Color.gray;
        }

        Defines.EquipOpt eqopt = Defines.EquipOpt.Attack;
        float val = 0;
        NGUI_EquipInvenItem.ObtainSubStat(tempitem, ref eqopt, ref val);
        expression = Defines.EquipOptExpression(eqopt);
        if (val > 0)
        {
            if (expression == "%")
                ab2.text = string.Format("{0} {1:0.##}{2}", eqopt, val * 100, expression);
            else
                ab2.text = string.Format("{0} {1:0.##}{2}", eqopt, val, expression);
        }
        else
            ab2.text = string.Empty;
    }

    /// <summary>
    /// Checks run in order: no materials, then too little gold, each with a message, then an
    /// upgrade already running. level_bak keeps the pre-upgrade level for the done popup.
    /// </summary>
    public void Press_Upgrade()
    {
        if (nui_tutorial.isOpen()) nui_tutorial.sThis.Close();

        if (m_ItemArr.Count == 0)
        {
            cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("재료를 넣어주세요"), Color.red);
            return;
        }
        if (cPlayerBox.sThis.gold < GetCostUpgrade())
        {
            if (cGUI.sThis)
            {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
            }
            return;
        }
        if (isUpgrading)
            return;

        isUpgrading = true;

        level_bak = DB.Instance.GetLevel_EquipUpgrade(m_item.Grade, m_item.exp);
        Telrolin.LOOG("Press_Upgrade");
        Transform ani = Telrolin.FindTransform(m_Mat, "AniRoot");
        Animator doneAni = ani.GetComponent<Animator>();
        doneAni.enabled = true;
        StartCoroutine(Press_Upgrade_post());
    }

    private int level_bak = 0;

    /// <summary>
    /// The progress bar fills at 0.2 per second, so about five seconds pass before sending.
    /// Material ItemCodes are joined with ";", for example "11;12;13". If the network check fails,
    /// it waits one second and sends anyway, then destroys the icons.
    /// </summary>
    IEnumerator Press_Upgrade_post()
    {
        Transform progress = Telrolin.FindTransform(m_Mat, "bg_Progress");
        UISprite prog = progress.GetComponent<UISprite>();
        float dt = 0;
        while (dt < 1.0f)
        {
            prog.fillAmount = dt;
            dt += Time.deltaTime * 0.2f;
            yield return null;
        }
        string eqlist = string.Empty;
        int eqsz = m_ItemArr.Count;
        for (int i = 0; i < eqsz; ++i)
        {
            cItemInfo info = m_ItemArr[i].GetComponent<cItemInfo>();
            if (info)
            {
                if (i == m_ItemArr.Count - 1)
                    eqlist += info.m_iteminfo.ItemCode;
                else
                    eqlist = eqlist + info.m_iteminfo.ItemCode + ";";
            }
        }

        if (NetworkConnector.CheckNetworkState() == false)
        {
            yield return new WaitForSeconds(1.0f);
        }
        NetworkConnector.SendEquipUpgrade(m_item.ItemCode, eqlist);
        ClearItemArray();
    }

    /// <summary>
    /// Entry point for the server's upgrade reply; the work runs as a coroutine so the animation
    /// can wait.
    /// </summary>
    public void RecvEquipUpgrade(int ItemCode, int ItemExp)
    {
        StartCoroutine(RecvEquipUpgrade_post(ItemCode, ItemExp));
    }

    /// <summary>
    ///  Equip Upgrade  Done.
    /// </summary>

    IEnumerator RecvEquipUpgrade_post(int ItemCode, int ItemExp)
    {
        // Draw particle.
        Transform done = Telrolin.FindTransform(m_Mat, "AniRoot");
        // Drives the Animator's "Done" integer to 1, then 2 after one second, then 0 a frame later
        // before disabling it. isUpgrading is cleared between those last two steps.
        Animator ani = done.GetComponent<Animator>();
        ani.enabled = true;
        ani.SetInteger("Done", 1);
        yield return new WaitForSeconds(1.0f);
        ani.SetInteger("Done", 2);
        isUpgrading = false;
        yield return null;
        ani.SetInteger("Done", 0);
        ani.enabled = false;

        // Switching the root off and on makes its children run their disable and enable handling
        // again.
        m_Mat.gameObject.SetActive(false);
        m_Mat.gameObject.SetActive(true);

        cMyEquip.DeSelectAllItems();
        nui_inventory.Enable_InvenItem_pre();
        StartCoroutine(Draw_Upgrade_Done(ItemCode));
    }

    /// <summary>
    /// Shows the done popup with level_bak as the old level and a new level read from m_item.exp at
    /// that frame. The 0.1 second wait keeps the opening click from closing it. GetMouseButtonDown
    /// is true only on the press frame, so the loop waits for a fresh click.
    /// </summary>
    IEnumerator Draw_Upgrade_Done(int ItemCode)
    {
        Transform root = Telrolin.FindTransform(this.transform, "Pop_Upgrade_Done");
        Telrolin.Find_UILabel(root, "Label_Upgrade_1").gameObject.SetActive(false);
        Telrolin.Find_UILabel(root, "Label_Upgrade_2").gameObject.SetActive(false);
        Telrolin.Find_UILabel(root, "Label_SkillUpgrade").gameObject.SetActive(true);
        Telrolin.Find_UILabel(root, "Label_SkillUpgrade").text = "Lv";
        Telrolin.FindTransform(root, "Icon_Item").gameObject.SetActive(true);
        Telrolin.FindTransform(root, "Position_Icon").gameObject.SetActive(false);
        Transform iconNormal = Telrolin.FindTransform(root, "Icon_normal");
        Telrolin.Icon_Normal_RemoveEquiped(iconNormal, m_item, 50, false);
        root.gameObject.SetActive(true);
        yield return null;
        Telrolin.Find_UILabel(root, "Label_SkillUpgrade", "num_before").text = "" + level_bak;
        Telrolin.Find_UILabel(root, "Label_SkillUpgrade", "num_after").text = "" + DB.Instance.GetLevel_EquipUpgrade(m_item.Grade, m_item.exp);

        yield return new WaitForSeconds(0.1f);
        while (Input.GetMouseButtonDown(0)==false)
        {
            yield return null;
        }
        // close after mouse touch.
        root.gameObject.SetActive(false);
        Telrolin.FindTransform(root, "Icon_Item").gameObject.SetActive(false);
        Telrolin.FindTransform(root, "Position_Icon").gameObject.SetActive(true);
        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            nui_tutorial.PlayTutorial2(nui_tutorial.tut_index += 1);
        }
    }

    /// <summary>
    /// Replaces m_item with the inventory entry that has the same ItemCode, then redraws. The
    /// materials were already cleared, so the new target equals the new exp.
    /// </summary>
    public void RecvGetItemList()
    {
        m_item = cMyEquip.FindItem(m_item.ItemCode);
        DrawStat();
        nui_inventory.sThis.Reload_inven();
    }

    /// <summary>
    /// Rejects an item already queued and any request during an upgrade. The icon joins m_ItemArr
    /// before it flies, so a repeat request made mid-flight is rejected too. Depth 100 plus three
    /// per queued icon draws later icons above earlier ones. The flight to the source slot takes
    /// about a third of a second.
    /// </summary>
    public IEnumerator move_AddIcon(NetworkConnector.ItemInfo serveritem, Vector3 pos)
    {
        if (isItemContains(serveritem))
        {
            yield break;
        }
        if (isUpgrading)
            yield break;

        GameObject icn = Instantiate(cGUI.sThis.Icon_normal , pos, Quaternion.identity) as GameObject;
        icn.transform.parent = GetTransform();
        icn.transform.localScale = Vector3.one;
        cItemInfo info = icn.AddComponent<cItemInfo>();
        info.m_iteminfo = serveritem;
        Telrolin.Icon_Normal(icn.transform, serveritem, 100 + (m_ItemArr.Count * 3), false);
        UIWidget icnWidget = icn.GetComponent<UIWidget>();
        var startsize = icnWidget.width;
        Transform SourceIcon = Telrolin.FindTransform(m_Mat, "Position_Icon_Source");
        UIWidget SourceWidget = SourceIcon.GetComponent<UIWidget>();
        m_ItemArr.Add(icn);

        float dt = 0;
        while (dt < 1.0f)
        {
            // Unity's null check also catches an icon destroyed mid-flight by ClearItemArray.
            if (icn == null)
                break;
            Vector3 moving = cMath.smoothstep(pos, SourceIcon.position, dt);
            icn.transform.position = moving;

            float size = Mathf.Lerp(startsize, SourceWidget.width, dt);
            icnWidget.width = (int)size;
            icnWidget.height = (int)size;
            dt += Time.deltaTime * 3.0f;
            yield return null;
        }
        icn.transform.position = SourceIcon.position;
        DrawItemArrayCount();
        // isSelect is set only after the icon lands.
        serveritem.isSelect = true;
        DrawStat();
        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            nui_tutorial.PlayTutorial2(nui_tutorial.tut_index += 1);
        }

    }

    /// <summary>
    /// Reverses move_AddIcon, shrinking the icon toward 75 while it flies to topos. It stays in
    /// m_ItemArr until landing, so it still counts toward cost during the flight.
    /// </summary>
    public IEnumerator move_RemoveIcon(NetworkConnector.ItemInfo serveritem, Vector3 topos)
    {
        if (isItemContains(serveritem) == false)
            yield break;
        if (isUpgrading)
            yield break;

        Transform SourceIcon = Telrolin.FindTransform(m_Mat, "Position_Icon_Source");
        UIWidget SourceWidget = SourceIcon.GetComponent<UIWidget>();
        var startsize = SourceWidget.width;

        GameObject icn = null;
        int sz = m_ItemArr.Count;
        for (int i = 0; i < sz; ++i)
        {
            cItemInfo info = m_ItemArr[i].GetComponent<cItemInfo>();
            // Compares ItemInfo references, not ItemCode, as isItemContains does.
            if (info.m_iteminfo == serveritem)
            {
                icn = info.gameObject;
                break;
            }
        }
        if (icn != null)
        {
            UIWidget icnWidget = icn.GetComponent<UIWidget>();

            float dt = 0;
            while (dt < 1.0f)
            {
                if (icn == null)
                    break;
                Vector3 moving = cMath.smoothstep(SourceIcon.position, topos, dt);
                icn.transform.position = moving; 
                float size = Mathf.Lerp(startsize, 75, dt);
                icnWidget.width = (int)size;
                icnWidget.height = (int)size;
                dt += Time.deltaTime * 3.0f;
                yield return null;
            }

            m_ItemArr.Remove(icn);
            Destroy(icn);
            DrawItemArrayCount();
            serveritem.isSelect = false;
            nui_inventory.sThis.Reload_inven();
            DrawStat();
        }
    }

    bool isItemContains(NetworkConnector.ItemInfo item)
    {
        for(int i=0;i<m_ItemArr.Count; ++i)
        {
            cItemInfo info = m_ItemArr[i].GetComponent<cItemInfo>();
            if (info.m_iteminfo == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Destroys every material icon, empties the list and hides the count label.
    /// </summary>
    void ClearItemArray()
    {
        int sz = m_ItemArr.Count;
        for (int i = 0; i < sz; ++i)
        {
            Destroy(m_ItemArr[i]);
        }
        m_ItemArr.Clear();
        Transform tbg = Telrolin.FindTransform(m_Mat, "MaterialEA");
        tbg.gameObject.SetActive(false);
    }

    /// <summary>
    /// The count label shows only for two or more materials: three give "+3", and one hides it.
    /// Depth 1000 keeps it above the icons.
    /// </summary>
    void DrawItemArrayCount()
    {
        if (m_ItemArr.Count > 1)
        {
            Transform tbg = Telrolin.FindTransform(m_Mat, "MaterialEA");
            tbg.gameObject.SetActive(true);
            tbg.GetComponent<UILabel>().text = "+" + m_ItemArr.Count;
            tbg.GetComponent<UILabel>().depth = 1000;
        }
        else
        {
            Transform tbg = Telrolin.FindTransform(m_Mat, "MaterialEA");
            tbg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gold per material times material count: Need_Gold 200 with three materials costs 600. The
    /// row is looked up from the target's real exp, so the cost does not follow the previewed
    /// level.
    /// </summary>
    int GetCostUpgrade()
    {
        int cost = 0;
        DataBase.EquipmentUpgrade eq = DB.Instance.GetEquipUpgrade2(m_item.Grade, m_item.exp);
        cost = (int)eq.Need_Gold.Value * m_ItemArr.Count;

        return cost;
    }

    /// <summary>
    /// Sends back the most recently added material to a fixed point.
    /// </summary>
    public void Press_SourceBtn()
    {
        if (m_ItemArr.Count == 0)
        {
            return;
        }
        Telrolin.LOOG("Press_SourceBtn");
        GameObject gobj = m_ItemArr[m_ItemArr.Count-1];
        cItemInfo info = gobj.GetComponent<cItemInfo>();
        StartCoroutine(move_RemoveIcon(info.m_iteminfo, new Vector3(50.8f,0,0)));
    }

    /// <summary>
    /// Queues every inventory item of the selected tab's category except the target itself. Each
    /// coroutine runs to its first yield at once, so the duplicate check and list add happen per
    /// call, and items already queued are skipped.
    /// </summary>
    public void SelectAll()
    { 
        if (NGUI_EquipInventory.sSelectTab == (int)Defines.EquipType.Weapon)
        {
            int sz = NetworkConnector.Inven.Count;
            for (int i = 0; i < sz; ++i)
            {
                if (cMyEquip.isWeaponId((int)NetworkConnector.Inven[i].ItemId))
                {
                    if (NetworkConnector.Inven[i].ItemCode == m_item.ItemCode)
                    {
                        continue;
                    }
                    StartCoroutine(move_AddIcon(NetworkConnector.Inven[i], new Vector3(50.8f,0,0)));
                }
            }
        }
        else if (NGUI_EquipInventory.sSelectTab == (int)Defines.EquipType.Armor)
        {
            int sz = NetworkConnector.Inven.Count;
            for (int i = 0; i < sz; ++i)
            {
                if (cMyEquip.isArmorId((int)NetworkConnector.Inven[i].ItemId))
                {
                    if (NetworkConnector.Inven[i].ItemCode == m_item.ItemCode)
                    {
                        continue;
                    }
                    StartCoroutine(move_AddIcon(NetworkConnector.Inven[i], new Vector3(50.8f,0,0)));
                }
            }
        }
        else if (NGUI_EquipInventory.sSelectTab == (int)Defines.EquipType.Accessory)
        {
            int sz = NetworkConnector.Inven.Count;
            for (int i = 0; i < sz; ++i)
            {
                if (cMyEquip.isAccessory((int)NetworkConnector.Inven[i].ItemId))
                {
                    if (NetworkConnector.Inven[i].ItemCode == m_item.ItemCode)
                    {
                        continue;
                    }
                    StartCoroutine(move_AddIcon(NetworkConnector.Inven[i], new Vector3(50.8f,0,0)));
                }
            }
        }
    }
    #endregion 
}
