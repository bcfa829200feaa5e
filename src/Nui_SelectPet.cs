/*
 * Drives the lobby pet popup: it shows or hides the popup root found under this object, fills one
 * pet's card, and sends equip, unequip and sell requests through NetworkConnector. Awake stores
 * the instance in sThis and the popup root in sMat, and the other members rely on that having run.
 * SelectPetCard waits a frame, closes and reopens the popup, then redraws every part of the card
 * from the given PetInfo and keeps it in m_SelectPet, which the equip and sell actions read later.
 * The ability helpers are public static and use only the PetInfo passed in plus lookups, never the
 * popup state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class nui_SelectPet : MonoBehaviour
{
    /// <summary>
    /// Instance whose Awake ran last.
    /// </summary>
    public	static nui_SelectPet sThis;
    /// <summary>
    /// Popup root; null until Awake, and isOpen reports false while it is null.
    /// </summary>
    public	static Transform sMat;

    /// <summary>
    /// Pet last drawn by SelectPetCard_post; changePet, DoSell and SellYes act on it, and DoSell
    /// returns early while it is still null.
    /// </summary>
    public  NetworkConnector.PetInfo m_SelectPet;

    /// <summary>
    /// Reused buffer that GetPet_thirdAbility clears and refills on each DrawPetOpion call, so it
    /// only ever holds the current pet's extra effects.
    /// </summary>
    public	List<PetAb> petAbList = new List<PetAb> (); // 펫 능력치 정보 리스트
    /// <summary>
    /// One extra effect: its type and its value after the enchant and upgrade multipliers.
    /// </summary>
    public class PetAb { public DataBase.Defines.PetAbilityType type; public float val; }

    /// <summary>
    /// Cached "Compare_Selected" card in SelectPetCard_post; DrawStat and DrawPetOpion read it, so
    /// they must run after that assignment.
    /// </summary>
    Transform cardroot;
    /// <summary>
    /// Six slots each, allocated on the first DrawStar call and refilled with fresh lookups every
    /// call.
    /// </summary>
    Transform[] m_stars;
    Transform[] m_starsBG;

    void Awake()
    {
        sThis = this;
        sMat = Telrolin.FindTransform(transform, "Lobby_Inventory_Pop_Pet");
    }

    public static bool isOpen() 
    {
        if (sMat == null) return false; 
        return sMat.gameObject.activeSelf;
    }

    void Open()
    {
        // StartCoroutine runs Open_post up to its first yield right away, so the popup is visible
        // and NoPetGUI has run before Open returns.
        StartCoroutine(Open_post());
    }

    IEnumerator Open_post()
    {
        // Showing the popup also hides the lobby's bottom buttons and main panel; Close undoes
        // both.
        sMat.gameObject.SetActive(true);
        // 바탕 버튼들은 끈다.
        cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
        cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);

        NoPetGUI();

        // Swaps the inventory's UserView for Screen; Close swaps them back.
        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "UserView").gameObject.SetActive(false);
        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "Screen").gameObject.SetActive(true);
        
        yield return null;
    }

    /// <summary>
    /// Enables the upgrade button's collider, waits one frame, then turns the button object off and
    /// on again, which makes Unity rerun its disable and enable callbacks.
    /// </summary>
    IEnumerator DrawUpgrade_btn()
    {
        Transform btn = Telrolin.FindTransform(sMat, "Position_upgrade", "ButtonDefault");
        btn.collider.enabled = true;
        yield return null;

        btn.gameObject.SetActive(false);
        btn.gameObject.SetActive(true);
    }

    void NoPetGUI()
    {
        //펫이 없을경우에는 없음으로 펫선택창과 강화창을 비노출
        if (NetworkConnector.petInfo.Count == 0)
        {
            // An empty pet list shows only the NoPet notice; otherwise the five sections come
            // back. Position_unequip is not touched here, and SelectPetCard_post sets it per pet.
            Telrolin.FindTransform(sMat, "NoPet").gameObject.SetActive(true);
            Telrolin.FindTransform(sMat, "Position_equip").gameObject.SetActive(false);
            Telrolin.FindTransform(sMat, "Position_Sell").gameObject.SetActive(false);
            Telrolin.FindTransform(sMat, "Position_upgrade").gameObject.SetActive(false);
            Telrolin.FindTransform(sMat, "Compare_Selected").gameObject.SetActive(false);
            Telrolin.FindTransform(sMat, "PetImage_Position").gameObject.SetActive(false);
        }
        else 
        {
            Telrolin.FindTransform(sMat, "NoPet").gameObject.SetActive(false);
            Telrolin.FindTransform(sMat, "Position_equip").gameObject.SetActive(true);
            Telrolin.FindTransform(sMat, "Position_Sell").gameObject.SetActive(true);
            Telrolin.FindTransform(sMat, "Position_upgrade").gameObject.SetActive(true);
            Telrolin.FindTransform(sMat, "Compare_Selected").gameObject.SetActive(true);
            Telrolin.FindTransform(sMat, "PetImage_Position").gameObject.SetActive(true);
        }
    }

    public void Close()
    {
        // The root is looked up again from this object's children before hiding it.
        sMat = Telrolin.FindTransform(transform, "Lobby_Inventory_Pop_Pet");
        sMat.gameObject.SetActive(false);

        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "UserView").gameObject.SetActive(true);
        Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "Screen").gameObject.SetActive(false);

        // 바탕 버튼들을 키자.
        if (!cGUILobby.GetThis().Lobby_Inventory.gameObject.activeSelf)
        {
            // Lobby panels come back only when the inventory screen is not open; otherwise they
            // stay hidden behind it.
            cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(true);
            cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);
        }
    }

    public void SelectPetCard(NetworkConnector.PetInfo SelectPet)
    {
        // Public entry for picking a pet card; all of the work is deferred to the coroutine.
        StartCoroutine(SelectPetCard_post(SelectPet));
    }

    IEnumerator SelectPetCard_post(NetworkConnector.PetInfo SelectPet)
    {
        // One frame passes before anything is redrawn.
        yield return null;
        // Close then Open resets the popup, and Open's NoPetGUI turns on Position_equip and
        // Position_upgrade again. The steps further down then override those two for this pet, so
        // they must stay after this pair.
        Close();
        Open();

        m_SelectPet = SelectPet;
        // Item row for the pet's ItemId, used for the icon and the name.
        DataBase.Item dbitem = DB.Instance.GetItem_data( (int)SelectPet.ItemId );

        cardroot = Telrolin.FindTransform(sMat, "Compare_Selected");

        // 등급
        cardroot.GetComponent<Animator>().SetInteger("Grade", (int)SelectPet.Grade);
        Telrolin.LOOG("SelectPet", SelectPet.Grade, SelectPet.Exp);
        // The level from Grade and Exp picks the upgrade row whose Sell_Gold is shown as the
        // card's price.
        int lv = DB.Instance.GetPetLevel(SelectPet.Grade, (int)SelectPet.Exp);
        DataBase.PetUpgrade upg = DB.Instance.GetPetUpgrade(m_SelectPet.Grade, lv);
        Telrolin.Find_UILabel(sMat, "Compare_Selected", "Price").text = upg.Sell_Gold.Value + "";
        
        // 프로필 사진
        UITexture tex = NGUI_PetItems.GetPetIcon(dbitem.Icon.Value);
        // When no icon is found, the image keeps whatever texture it had before, for example the
        // previously selected pet's.
        if (tex != null)
        {
            Transform image = Telrolin.FindTransform(sMat, "PetImage_Position", "Image_Pet_BookofChilly");
            UITexture cardtex = image.GetComponent<UITexture>();
            cardtex.mainTexture = tex.mainTexture;
        }

        // 속성
        Telrolin.Find_UISprite(cardroot, "Position_Icon", "Icon_normal", "Property").spriteName = "card_att_0"+SelectPet.m_PetAbility.Elemental.Value.ToString();

        DrawStar(SelectPet);

        // 등급(티어)
        UISprite gradetag = Telrolin.Find_UISprite(cardroot, "GradeTag");
        // The tier tag is drawn from the pet's Star count, the same value DrawStar uses for filled
        // stars.
        nGUIPop_Compare.DrawGrade(gradetag, SelectPet.Star);

        // 펫이름
        Telrolin.Find_UILabel(cardroot, "ItemName").text = dbitem.Name.Value;

        // Lv
        Telrolin.Find_UILabel(cardroot, "Grade", "GradeVal").text = "" + DB.Instance.GetPetLevel(SelectPet.Grade, (int)SelectPet.Exp);

        // 경험치바
        SetExp(SelectPet);

        // 스탯1/2
        DrawStat(SelectPet);

        // 옵션공격
        DrawPetOpion(SelectPet);

        // 탭 버튼을 장착 상태에 따라 다르게 활성화
        if (isEquipedPet(m_SelectPet.PetCode)) // 탭 버튼을 장착 상태에 따라 다르게 활성화
        {
            // Exactly one of equip or unequip is shown, based on whether PetCode matches the
            // character's equipped pet.
            Telrolin.FindTransform(sMat, "Position_equip").gameObject.SetActive(false);
            Telrolin.FindTransform(sMat, "Position_unequip").gameObject.SetActive(true);
        }
        else 
        {
            Telrolin.FindTransform(sMat, "Position_equip").gameObject.SetActive(true);
            Telrolin.FindTransform(sMat, "Position_unequip").gameObject.SetActive(false);
        }

        // The upgrade button appears only when the pet has reached the level cap for its current
        // star count.
        bool isCurMaxLv = isCurMaxLevel(m_SelectPet); // 선택한 펫이 강화단계의 현재 최대 레벨에 도달했는지. 강화 가능하지는 안은 상태
        if (isCurMaxLv)  // 선택한 펫이 강화단계의 현재 최대 레벨에 도달했으므로, 다음 강화단계로의 진급이 필요한 상태로
        {
            Telrolin.FindTransform(sMat, "Position_upgrade").gameObject.SetActive(true);
        }
        else {
            Telrolin.FindTransform(sMat, "Position_upgrade").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Compares the level from GetLevel_PetUpgrade with Star times 10 for stars 1 to 5: Star 2 with
    /// level 20 gives true, with level 19 false. Any other Star value, such as 0 or 6, always gives
    /// false.
    /// </summary>
    public static bool isCurMaxLevel(NetworkConnector.PetInfo pet) // 선택한 펫이 강화단계의 현재 최대 레벨에 도달했는지.
    {
        // Takes the level from GetLevel_PetUpgrade, not the GetPetLevel used for the card's level
        // label.
        int tmplevel = DB.Instance.GetLevel_PetUpgrade(pet.Grade, (int)pet.Exp);
        
        bool isCurMaxLv = false;
        
        switch (pet.Star)
        {
        case 1:
            if (tmplevel >= 10)
                isCurMaxLv = true;
            break;
        case 2:
            if (tmplevel >= 20)
                isCurMaxLv = true;
            break;
        case 3:
            if (tmplevel >= 30)
                isCurMaxLv = true;
            break;
        case 4:
            if (tmplevel >= 40)
                isCurMaxLv = true;
            break;
        case 5:
            if (tmplevel >= 50)
                isCurMaxLv = true;
            break;
        }

        return isCurMaxLv;
    }

    /// <summary>
    /// Shows filled stars "1" to "6" for index &lt; Star and backgrounds "BG1" to "BG6" for index
    /// &lt; MaxStar. With Star 3 and MaxStar 5, stars 1 to 3 and BG1 to BG5 are on and the rest are
    /// off; a Star above 6 lights all six.
    /// </summary>
    void DrawStar(NetworkConnector.PetInfo pet)
    {
        int level = DB.Instance.GetPetLevel(pet.Grade, (int)pet.Exp);
        DataBase.PetUpgrade upgrade = DB.Instance.GetPetUpgrade(pet.Grade, level);
        int MaxStar = DB.Instance.GetMaxStar_PetUpgrade(pet.Grade);

        Transform gradestar = Telrolin.FindTransform(sMat, "Compare_Selected", "GradeStar");
        // The arrays are created only once, but the children are looked up again on every call.
        if (m_stars == null)
        {
            m_stars = new Transform[6];
            m_starsBG = new Transform[6];
        }

        m_stars[0] = Telrolin.FindTransform(gradestar, "" + 1);
        m_stars[1] = Telrolin.FindTransform(gradestar, "" + 2);
        m_stars[2] = Telrolin.FindTransform(gradestar, "" + 3);
        m_stars[3] = Telrolin.FindTransform(gradestar, "" + 4);
        m_stars[4] = Telrolin.FindTransform(gradestar, "" + 5);
        m_stars[5] = Telrolin.FindTransform(gradestar, "" + 6);

        m_starsBG[0] = Telrolin.FindTransform(gradestar, "BG" + 1);
        m_starsBG[1] = Telrolin.FindTransform(gradestar, "BG" + 2);
        m_starsBG[2] = Telrolin.FindTransform(gradestar, "BG" + 3);
        m_starsBG[3] = Telrolin.FindTransform(gradestar, "BG" + 4);
        m_starsBG[4] = Telrolin.FindTransform(gradestar, "BG" + 5);
        m_starsBG[5] = Telrolin.FindTransform(gradestar, "BG" + 6);

        for (int i = 0; i < 6; ++i)
        {
            m_stars[i].gameObject.SetActive(i < pet.Star);
            m_starsBG[i].gameObject.SetActive(i < MaxStar);
        }
    }

    /// <summary>
    /// The bar fill is Exp's position between the previous and next thresholds: prev 100, next 200
    /// and Exp 150 give 0.5.
    /// </summary>
    void SetExp(NetworkConnector.PetInfo pet)
    {
        DataBase.Item item = DB.Instance.GetItem_data((int)pet.ItemId);
        int level = DB.Instance.GetPetLevel(pet.Grade, (int)pet.Exp);

        Transform itemexp = Telrolin.FindTransform(sMat, "Compare_Selected", "ItemExp");
        int prev = DB.Instance.GetPrevExp_PetUpgrade(pet.Grade, (int)pet.Exp);
        int next = DB.Instance.GetNextExp_PetUpgrade(pet.Grade, (int)pet.Exp);

        // InverseLerp already keeps the result in 0..1 and returns 0 when prev equals next, so the
        // Clamp's only effect is to raise 0 to 0.01 and keep a sliver of bar visible.
        float per = Mathf.Clamp(Mathf.InverseLerp(prev, next, pet.Exp), 0.01f, float.MaxValue);
        itemexp.GetComponent<UISlider>().value = per;
    }

    /// <summary>
    /// Writes the two main stats as "Type value" with up to two decimals. If Elemental is outside 1
    /// to 5, neither helper assigns anything and both labels read "Null 0".
    /// </summary>
    void DrawStat(NetworkConnector.PetInfo petinfo)
    {
        float val = 0;
        DataBase.Defines.PetAbilityType type = DataBase.Defines.PetAbilityType.Null;

        GetPet_baseAbility (petinfo, ref type, ref val);
        Telrolin.Find_UILabel(cardroot, "Defaultstat").text = type.ToString() + " " + val.ToString("0.##");
        
        // Only val is reset between the two calls; type carries over but is overwritten whenever
        // Elemental is in range.
        val = 0;

        GetPet_secondAbility (petinfo, ref type, ref val);
        Telrolin.Find_UILabel(cardroot, "Defaultstat", "Addstat0").text = type.ToString() + " " + val.ToString("0.##");
        
        // The bar label shows the grade's maximum level, for example "Max Lv.50" if the lookup
        // returns 50.
        int maxlv = DB.Instance.GetMaxLevel_PetUpgrade(petinfo.Grade);
        Telrolin.Find_UILabel(cardroot, "ItemExp", "Label").text = "Max Lv."+maxlv;
    }

    /// <summary>
    /// Elemental picks the stat: 1 Attack, 2 Defence, 3 Vitality, 4 Defence, 5 Attack. The value is
    /// the raw stat times the enchant for Grade and Star times m_PetUpgrade.Stat: Attack 10,
    /// enchant 1.5 and Stat 2 give 30. Any other Elemental leaves both ref arguments unchanged.
    /// </summary>
    public static void GetPet_baseAbility (NetworkConnector.PetInfo petinfo, ref DataBase.Defines.PetAbilityType type, ref float val)
    {
        float enchant = DB.Instance.GetEnchant(petinfo.Grade, petinfo.Star);

        if (petinfo.m_PetAbility.Elemental.Value == 1)
        {
            type = DataBase.Defines.PetAbilityType.Attack;
            val = petinfo.m_PetAbility.Attack.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;
        }
        else if (petinfo.m_PetAbility.Elemental.Value == 2)
        {
            type = DataBase.Defines.PetAbilityType.Defence;
            val = petinfo.m_PetAbility.Defence.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;
        }
        else if (petinfo.m_PetAbility.Elemental.Value == 3)
        {
            type = DataBase.Defines.PetAbilityType.Vitality;
            val = petinfo.m_PetAbility.Vitality.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;
        }
        else if (petinfo.m_PetAbility.Elemental.Value == 4)
        {
            type = DataBase.Defines.PetAbilityType.Defence;
            val = petinfo.m_PetAbility.Defence.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;
        }
        else if (petinfo.m_PetAbility.Elemental.Value == 5)
        {
            type = DataBase.Defines.PetAbilityType.Attack;
            val = petinfo.m_PetAbility.Attack.Value*enchant * petinfo.m_PetUpgrade.Stat.Value;
        }
    }

    /// <summary>
    /// Same scaling as the base ability, with the mapping 1 Defence, 2 Vitality, 3 Energy, 4
    /// Energy, 5 Vitality; out-of-range Elemental leaves the arguments unchanged.
    /// </summary>
    public static void GetPet_secondAbility (NetworkConnector.PetInfo petinfo, ref DataBase.Defines.PetAbilityType type, ref float val)
    {
        float enchant = DB.Instance.GetEnchant(petinfo.Grade, petinfo.Star);

        if (petinfo.m_PetAbility.Elemental.Value == 1)
        {
            type = DataBase.Defines.PetAbilityType.Defence;
            val = petinfo.m_PetAbility.Defence.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;

        }
        else if (petinfo.m_PetAbility.Elemental.Value == 2)
        {
            type = DataBase.Defines.PetAbilityType.Vitality;
            val = petinfo.m_PetAbility.Vitality.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;
        }
        else if (petinfo.m_PetAbility.Elemental.Value == 3)
        {
            type = DataBase.Defines.PetAbilityType.Energy;
            val = petinfo.m_PetAbility.Energy.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;
        }
        else if (petinfo.m_PetAbility.Elemental.Value == 4)
        {
            type = DataBase.Defines.PetAbilityType.Energy;
            val = petinfo.m_PetAbility.Energy.Value * enchant*petinfo.m_PetUpgrade.Stat.Value;
        }
        else if (petinfo.m_PetAbility.Elemental.Value == 5)
        {
            type = DataBase.Defines.PetAbilityType.Vitality;
            val = petinfo.m_PetAbility.Vitality.Value * enchant * petinfo.m_PetUpgrade.Stat.Value;
        }
    }

    /// <summary>
    /// Fills the caller's list with one entry per positive stat, in this fixed order: HitRate,
    /// Parry, CriticalRate, CriticalDamage, HitBackRate, HitBackDamage, AttackSpeed, Dodge, Grab,
    /// QuickMove. That gives up to ten entries, and stats at zero or below are left out.
    /// </summary>
    public static void GetPet_thirdAbility (NetworkConnector.PetInfo petinfo, List<PetAb> list )
    {
        float enchant = DB.Instance.GetEnchant(petinfo.Grade, petinfo.Star);

        // Clearing first means the list holds only this pet's entries, even when the caller passes
        // in a reused list.
        list.Clear ();

        if (petinfo.m_PetAbility.HitRate.Value > 0)
        {    
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.HitRate;
            // The first six rate-type stats are also multiplied by 100: HitRate 0.05 with enchant
            // 1 and Stat 1 gives 5.
            ab.val = petinfo.m_PetAbility.HitRate.Value*100f*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }
        
        if (petinfo.m_PetAbility.Parry.Value > 0)
        {    // ParryRate
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.Parry;
            ab.val = petinfo.m_PetAbility.Parry.Value*100f*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }
        
        if (petinfo.m_PetAbility.CriticalRate.Value > 0)
        {    // CriticalRate
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.CriticalRate;
            ab.val = petinfo.m_PetAbility.CriticalRate.Value*100f*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }

        if (petinfo.m_PetAbility.CriticalDamage.Value > 0)
        {    // CriticalDamage
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.CriticalDamage;
            ab.val = petinfo.m_PetAbility.CriticalDamage.Value*100f*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }

        if (petinfo.m_PetAbility.HitBackRate.Value > 0)
        {    // HitBackRate
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.HitBackRate;
            ab.val = petinfo.m_PetAbility.HitBackRate.Value*100f*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }
        
        if (petinfo.m_PetAbility.HitBackDamage.Value > 0)
        {    // HitBackDamage
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.HitBackDamage;
            ab.val = petinfo.m_PetAbility.HitBackDamage.Value*100f*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }

        if (petinfo.m_PetAbility.AttackSpeed.Value > 0)
        {    // AttackSpeed
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.AttackSpeed;
            // AttackSpeed, Dodge, Grab and QuickMove get no ×100 scaling.
            ab.val = petinfo.m_PetAbility.AttackSpeed.Value*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }

        if (petinfo.m_PetAbility.Dodge.Value > 0)
        {
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.Dodge;
            ab.val = petinfo.m_PetAbility.Dodge.Value*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }
        
        if (petinfo.m_PetAbility.Grab.Value > 0)
        {
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.Grab;
            ab.val = petinfo.m_PetAbility.Grab.Value*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }
        
        if (petinfo.m_PetAbility.QuickMove.Value > 0)
        {
            PetAb ab = new PetAb ();
            ab.type = DataBase.Defines.PetAbilityType.QuickMove;
            ab.val = petinfo.m_PetAbility.QuickMove.Value*enchant * petinfo.m_PetUpgrade.Stat.Value;
            list.Add (ab);
        }

        // Logs every entry with its index, type and value.
        for (int i = 0; i < list.Count; ++i )
        {
            Telrolin.LOOG ("list", i, list[i].type, list[i].val);
        }
    }

    /// <summary>
    /// Blanks all six rows of name, "c" and "r" labels, then fills rows from petAbList in order.
    /// Only the first five entries are written, so the sixth row stays empty and any further
    /// entries are not shown.
    /// </summary>
    void DrawPetOpion(NetworkConnector.PetInfo pet)
    {
        GetPet_thirdAbility(pet, petAbList); // 펫 효과 능력

        Transform parent = cardroot;
        // Blanking every label first keeps a previous pet's rows from staying on screen when this
        // pet has fewer effects.
        UILabel type1 = Telrolin.Find_UILabel(parent, "Addstat1"); type1.text = "";
        UILabel type2 = Telrolin.Find_UILabel(parent, "Addstat2"); type2.text = "";
        UILabel type3 = Telrolin.Find_UILabel(parent, "Addstat3"); type3.text = "";
        UILabel type4 = Telrolin.Find_UILabel(parent, "Addstat4"); type4.text = "";
        UILabel type5 = Telrolin.Find_UILabel(parent, "Addstat5"); type5.text = "";
        UILabel type6 = Telrolin.Find_UILabel(parent, "Addstat6"); type6.text = "";

        UILabel type1c = Telrolin.Find_UILabel(parent, "Addstat1c"); type1c.text = "";
        UILabel type2c = Telrolin.Find_UILabel(parent, "Addstat2c"); type2c.text = "";
        UILabel type3c = Telrolin.Find_UILabel(parent, "Addstat3c"); type3c.text = "";
        UILabel type4c = Telrolin.Find_UILabel(parent, "Addstat4c"); type4c.text = "";
        UILabel type5c = Telrolin.Find_UILabel(parent, "Addstat5c"); type5c.text = "";
        UILabel type6c = Telrolin.Find_UILabel(parent, "Addstat6c"); type6c.text = "";

        UILabel val1 = Telrolin.Find_UILabel(parent, "Addstat1r"); val1.text = "";
        UILabel val2 = Telrolin.Find_UILabel(parent, "Addstat2r"); val2.text = "";
        UILabel val3 = Telrolin.Find_UILabel(parent, "Addstat3r"); val3.text = "";
        UILabel val4 = Telrolin.Find_UILabel(parent, "Addstat4r"); val4.text = "";
        UILabel val5 = Telrolin.Find_UILabel(parent, "Addstat5r"); val5.text = "";
        UILabel val6 = Telrolin.Find_UILabel(parent, "Addstat6r"); val6.text = "";

        if (petAbList.Count > 0)
        {
            type1.text = petAbList[0].type.ToString();
            type1c.text = "";
            // The value gets up to two decimals followed by the suffix PetAbExpression returns for
            // the type; the "c" label is always left empty.
            val1.text = petAbList[0].val.ToString("0.##")+DataBase.Defines.PetAbExpression(petAbList[0].type);
        }
        if (petAbList.Count > 1)
        {
            type2.text = petAbList[1].type.ToString();
            type2c.text = "";
            val2.text = petAbList[1].val.ToString("0.##")+DataBase.Defines.PetAbExpression(petAbList[1].type);
        }
        if (petAbList.Count > 2)
        {
            type3.text = petAbList[2].type.ToString();
            type3c.text = "";
            val3.text = petAbList[2].val.ToString("0.##")+DataBase.Defines.PetAbExpression(petAbList[2].type);
        }
        if (petAbList.Count > 3)
        {
            type4.text = petAbList[3].type.ToString();
            type4c.text = "";
            val4.text = petAbList[3].val.ToString("0.##")+DataBase.Defines.PetAbExpression(petAbList[3].type);
        }
        if (petAbList.Count > 4)
        {
            type5.text = petAbList[4].type.ToString();
            type5c.text = "";
            val5.text = petAbList[4].val.ToString("0.##")+DataBase.Defines.PetAbExpression(petAbList[4].type);
        }
    }

    public void Equip_Pet ()
    {
        // Public entry that just forwards to changePet.
        changePet();
    }
    
    void changePet()
    {
        DataBase.Item item = DB.Instance.GetItem_data((int)m_SelectPet.ItemId);

        // Only when SendEquipPet returns true is the pet spawned, using the item's Icon as its
        // name, and the popup closed. On false, nothing spawns and the popup stays open.
        if (NetworkConnector.Instance.SendEquipPet (m_SelectPet.PetCode)){
            StartCoroutine(SpawnPet((string)item.Icon, m_SelectPet));
            Close();
        }
    }

    /// <summary>
    /// True when any non-null entry in cEffectBox.sThis.m_PetArr has exactly this name; null slots
    /// are skipped, and an empty array gives false.
    /// </summary>
    bool isPossibleEquipPet(string name_str)
    {
        for (int i = 0; i < cEffectBox.sThis.m_PetArr.Length; ++i)
        {
            if (cEffectBox.sThis.m_PetArr[i] != null)
            { 
                if (cEffectBox.sThis.m_PetArr[i].name == name_str)
                { 
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Destroys the current pet, waits one frame, spawns the new one, then reapplies the right-hand
    /// weapon from the player's equipped list.
    /// </summary>
    public IEnumerator SpawnPet(string name, NetworkConnector.PetInfo petinfo)
    {
        Telrolin.DestroyPet();
        yield return null;
        Player.sThis.Pet_spawn(name, petinfo, false);

        Player.sThis.changeRightWeapon(cMyEquip.GetEquipedWeapon( Player.sThis.OwnEquipList() ) );
    }

    /// <summary>
    /// Removes the pet locally before sending the unequip request, without waiting for a reply, and
    /// then closes the popup.
    /// </summary>
    public void UnEquip()
    {
        Telrolin.LOOG( "UnEquip");
        Telrolin.DestroyPet();
        NetworkConnector.Instance.SendUnEquipPet();
        Close();
    }
    public void RecvUnequipPet()
    {
        // Reloads the inventory and reapplies the right-hand weapon from the equipped list.
        nui_inventory.sThis.Reload_inven();
        Player.sThis.changeRightWeapon(cMyEquip.GetEquipedWeapon(Player.sThis.OwnEquipList()));
    }

    public void DoSell()
    {
        // Does nothing until a pet has been selected.
        if (m_SelectPet == null) return;

        // An equipped pet is never offered for sale; the notice's OK button calls SellOk, which
        // does nothing.
        if (isEquipedPet(m_SelectPet.PetCode))
        {
            string desc = string.Format(Localization.Get("장착된 펫은 판매 할 수 없습니다."));
            MessageboxOk.Play("", desc, Localization.Get("예"), SellOk);
        }
        else {
            // The price comes from GetPetUpgrade2 with the raw Exp, then is formatted into the
            // localized question; only "Yes" leads to SellYes.
            DataBase.PetUpgrade upgrade = DB.Instance.GetPetUpgrade2(m_SelectPet.Grade, (int)m_SelectPet.Exp);
            string desc = string.Format(Localization.Get("펫을 {0}에 판매하시겠습니까?"), upgrade.Sell_Gold.Value);
            MessageboxYesNo.Play("", desc, Localization.Get("예"), SellYes, Localization.Get("아니오"), null);
        }
    }

    void SellYes()
    {
        // Sends the PetCode of whichever pet is in m_SelectPet when "Yes" is pressed.
        NetworkConnector.Instance.SendPetSell(m_SelectPet.PetCode);
    }
    void SellOk()
    {
    }

    public void RecvEquipSell(ulong itmCode)
    {
        // Refreshes the pet sections and the inventory, updates the gold display, then closes the
        // popup; itmCode is not read.
        ReloadAndSort();
        cGUILobby.GetThis().ReloadGold();
        Close();
    }

    public void ReloadAndSort()
    {
        // NoPetGUI runs first, so selling the last pet switches the popup to its NoPet state.
        NoPetGUI();
        nui_inventory.sThis.Reload_inven();
    }

    public static bool isEquipedPet(ulong petcode)
    {
        // A pet counts as equipped only when its code equals the character's EquipPet value.
        if (petcode == NetworkConnector.characterInfo.EquipPet)
            return true;

        return false;
    }
}
