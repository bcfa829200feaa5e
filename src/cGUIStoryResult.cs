/*
 * Shows the end-of-stage result window and animates what it contains. Open picks a panel under
 * this object: a battle panel for dice stages, or a treasure panel for other cleared stages; a
 * failed non-dice mission gets no panel, only a timed return to adventure mode. When a pet is
 * present, Open first waits for the network and requests the pet's data. Each panel coroutine
 * waits for its Animator to reach the result state, tweens hero and pet experience on the dice
 * path, then calls SetItemScroll, which spawns drop icons one by one before the level-up popup and
 * the Continue button. The steps share sThis, the chosen panel in m_Mat and the old and new values
 * held in cPlayerBox, so m_Mat must be set before a panel coroutine resumes after its first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cGUIStoryResult : MonoBehaviour {
    /// <summary>
    /// Open sets this to the chosen panel, and every later lookup, isVisible and Close work from
    /// it; it is null before the first Open, or after an Open that only took the failed-mission
    /// path.
    /// </summary>
    protected Transform m_Mat; // 이 변수에 연결된 오브젝트를 보여주거나 감춘다

    //----------------------------------------
    // 싱글톤 객체
    public static cGUIStoryResult sThis;

    /// <summary>
    /// Makes Press_Continue route only once. Nothing in this class sets it back to false, so later
    /// presses on the same instance do nothing.
    /// </summary>
    private bool isFinishStoryResult;

    /// <summary>
    /// Level-up effect objects, assigned only in Open_DiceBattle_post before its gauge loops start;
    /// DrawEff_LvUp and DrawEff_LvPetUp toggle them.
    /// </summary>
    Transform Eff_LvUp;
    Transform Eff_LvPetUp;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    ////////////////// Funcs ///////////////////////////////////////////////////////////////////////////
    public cGUIStoryResult() {

    }

    /// <summary>
    /// Registers the singleton; if several instances wake, the last Awake wins.
    /// </summary>
    void Awake() {
        sThis = this;
    }

    /// <summary>
    /// False when there is no instance or no panel chosen yet; otherwise it reports the panel's own
    /// active flag, not whether its parents are active.
    /// </summary>
    public static bool isVisible() { 
        if (sThis == null) return false;
        if (sThis.m_Mat == null) return false;

        return sThis.m_Mat.gameObject.gameObject.activeSelf;
    }

    /// <summary>
    /// Runs as a coroutine because it may have to wait for the network before showing anything.
    /// </summary>
    public void Open() {
        StartCoroutine(Open_post());
    }

    IEnumerator Open_post() {
        // The boss HP bar is hidden first, before any network wait, so it is gone even while the
        // result is still pending.
        cGUIBossHp.sThis.Close();

        //----- 펫 Exp동기화 ------//
        if (Player.sThis && Player.sThis.m_pet)
        {
            // Polls once per second and shows no panel until the check passes, so with a pet and
            // no connection the result window never opens. Without a pet this wait is skipped.
            while (!NetworkConnector.CheckNetworkState())
                yield return new WaitForSeconds(1f);

            // The dice gauge later reads m_pet.m_petInfo.Exp as the pet's new experience.
            NetworkConnector.Instance.SendGetPet(Player.sThis.m_pet.m_petInfo.PetCode, "StageClear");
        }

        if (Telrolin.isDiceStage(DarkLord.sThis.m_mapid_db))
        {
            // The coroutine starts before SetActive, but it yields one frame before touching
            // m_Mat, so the panel is active by then.
            m_Mat = Telrolin.FindTransform(transform, new string[] { "GameResult_Battle" });
            StartCoroutine(Open_DiceBattle_post());
            m_Mat.gameObject.SetActive(true);
        }
        else if (cStageWave.sThis.MissionResult == 0)
        {
            // No panel is chosen on this path, so m_Mat keeps any earlier value.
            StartCoroutine(MissionFail());
        }
        else
        {
            // m_Mat is assigned only after this start, which works because Open_Story_post yields
            // a frame before reading it.
            StartCoroutine(Open_Story_post());
            m_Mat = Telrolin.FindTransform(transform, new string[] { "GameResult_TreasureeMode" });
            m_Mat.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// After 3 seconds it closes whatever panel m_Mat holds (nothing if it is null) and returns to
    /// adventure mode.
    /// </summary>
    IEnumerator MissionFail()
    {
        yield return new WaitForSeconds(3f);
        Close();
        DarkLord.sThis.gotoAdventureMode();
    }

    /// <summary>
    /// Fills the treasure panel, waits for its animation, plays a sound and hands off to
    /// SetItemScroll.
    /// </summary>
    IEnumerator Open_Story_post() {
        cGUIMain.sThis.AutoPlayActive(false);
        yield return null; // Material 을 찾을 시간을 준다

        // The panel can still be missing after the frame wait; then nothing else runs, not even
        // the item scroll.
        if (m_Mat == null) yield break;
        Animator ani = m_Mat.GetComponentInChildren<Animator>();
        if (ani) ani.enabled = true;

        // A positive treasure id means a reward is shown. For the id that SetItemScroll also uses
        // for its gold entry, the icon's text is m_getgold; for other ids the text is empty.
        if (cStageClear.sThis.m_treasureID > 0) {
            Transform icon = Telrolin.FindTransform(m_Mat, new string[] { "GetItem", "Icon_normal" });
            if(cStageClear.sThis.m_treasureID == 302010101)
                Telrolin.Icon_Normal(icon, (uint)cStageClear.sThis.m_treasureID, 0, 0, 0, 50, cStageClear.sThis.m_getgold.ToString(), 0);
            else
                Telrolin.Icon_Normal(icon, (uint)cStageClear.sThis.m_treasureID, 0, 0, 0, 50, string.Empty, 0);

            DataBase.Item dbitem = DB.Instance.GetItem_data(cStageClear.sThis.m_treasureID);
            Telrolin.Find_UILabel(m_Mat, new string[] { "Label_ItemName" }).text = dbitem.Name.Value;

            // Label_gotTreasure is switched on or off explicitly, so a value left from an earlier
            // open is always overwritten.
            if (cMyEquip.isTreasure(cStageClear.sThis.m_treasureID))
                Telrolin.FindTransform(m_Mat, new string[] { "Label_gotTreasure" }).gameObject.SetActive(true);
            else Telrolin.FindTransform(m_Mat, new string[] { "Label_gotTreasure" }).gameObject.SetActive(false);
        }

        // Two waits, each capped at about 5 seconds of deltaTime: first until the named state is
        // current, then until it is 80% through its normalized time. If a cap is hit the code
        // carries on anyway, so a missing state delays the panel by about 5 seconds instead of
        // blocking it.
        float dt = 0.0f;
        while (ani.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_InGame_ResultWindow") == false) {
            if (dt > 5.0f) break;
            dt += Time.deltaTime;
            yield return null;
        }

        dt = 0.0f;
        while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8f) {
            if (dt > 5.0f) break;
            dt += Time.deltaTime;
            yield return null;
        }

        cSoundBox.sThis.PlaySound(58, transform.position);

        SetItemScroll();
    }

    /// <summary>
    /// Fills the dice panel with the values from before the battle, old_Exp, old_pet_Exp and 0
    /// gold, so that the gauges in Open_DiceBattle_post start from them. It also writes
    /// cPlayerBox.level from old_Exp, which becomes the starting level for the level-up check.
    /// </summary>
    void init_DiceBattle()
    {
        cPlayerBox.sThis.level = DB.Instance.GetHeroLevel((uint)cPlayerBox.sThis.old_Exp);
        Transform LvNum = Telrolin.FindTransform(m_Mat, new string[] { "Lv", "LvNum" });
        LvNum.GetComponent<UILabel>().text = cPlayerBox.sThis.level + string.Empty;
        Transform ExpBar = Telrolin.FindTransform(m_Mat, new string[] { "Lv", "ExpBar" });
        ExpBar.GetComponentInChildren<UISlider>().value = DB.Instance.GetHeroLevelBar(cPlayerBox.sThis.level, cPlayerBox.sThis.old_Exp);

        // With a pet, the pet row is shown and filled. Without one, the hero row moves to y = 90
        // and the pet row is hidden.
        if( Player.sThis.m_pet )
        {
            Telrolin.FindTransform(m_Mat, new string[] { "Lv_Pet" }).gameObject.SetActive(true);
            Telrolin.Icon_Pet2(Telrolin.FindTransform(m_Mat, new string[] { "Pet_IconBG" }), Player.sThis.m_pet.m_petInfo, 50);
            int curLevel = DB.Instance.GetPetLevel(Player.sThis.m_pet.m_petInfo.Grade, cPlayerBox.sThis.old_pet_Exp);
            Telrolin.Find_UILabel(m_Mat, new string[] { "Lv_Pet", "LvNum" }).text = curLevel + string.Empty;
            Transform ExpBar_pet = Telrolin.FindTransform(m_Mat, new string[] { "Lv_Pet", "ExpBar" });
            ExpBar_pet.GetComponentInChildren<UISlider>().value = DB.Instance.GetPetLevelBar(Player.sThis.m_pet.m_petInfo.Grade, curLevel, cPlayerBox.sThis.old_pet_Exp);

            Telrolin.LOOG("Pet---Lv", "old-exp", cPlayerBox.sThis.old_pet_Exp, "exp", Player.sThis.m_pet.m_petInfo.Exp, string.Empty, DB.Instance.GetPetLevelBar(Player.sThis.m_pet.m_petInfo.Grade, curLevel, cPlayerBox.sThis.old_pet_Exp));
        }
        else
        {
            Transform lv = Telrolin.FindTransform(m_Mat, new string[] { "Lv" });
            lv.transform.localPosition = new Vector3(lv.localPosition.x, 90, lv.localPosition.z);
            Telrolin.FindTransform(m_Mat, new string[] { "Lv_Pet" }).gameObject.SetActive(false);
        }


        // Gold always starts as 0 with N0 formatting; nothing in this class changes that label
        // afterwards.
        Transform Gold = Telrolin.FindTransform(m_Mat, new string[] { "GoldNum" });
        Gold.GetComponent<UILabel>().text = string.Format("{0:N0}", 0);


        UISprite Image_User = Telrolin.Find_UISprite(m_Mat, new string[] { "Lv", "Image_User" });
        Telrolin.Icon_Face(Image_User, NetworkConnector.characterInfo.Hair, NetworkConnector.characterInfo.Face);

        UILabel Label_EXP = Telrolin.Find_UILabel(m_Mat, new string[] { "Lv", "Label_EXP" });
        // The pet EXP label is written even when the pet row is hidden.
        Label_EXP.text = cPlayerBox.sThis.old_Exp + string.Empty;
        UILabel Label_EXP_pet = Telrolin.Find_UILabel(m_Mat, new string[] { "Lv_Pet", "Label_EXP" });
        Label_EXP_pet.text = cPlayerBox.sThis.old_pet_Exp + string.Empty;


        //--------------------

        Transform DiceMode = Telrolin.FindTransform(m_Mat, new string[] { "DiceModeCombat" });
        // The rank gauge is s_zone out of 10; for example zone 7 gives a fill of 0.7. Only zone 10
        // switches on Eff_MaxRank, and nothing here switches it off.
        Telrolin.Find_UISprite(DiceMode, new string[] { "RankIndicator", "RankGauge" }).fillAmount = (float)nui_dice.s_zone/10.0f;
        Telrolin.Find_UILabel(DiceMode, new string[] { "RankIndicator", "Label" }).text = nui_dice.s_zone.ToString();

        if (nui_dice.s_zone == 10)
        {
            Telrolin.FindTransform(DiceMode, new string[] { "Eff_MaxRank" }).gameObject.SetActive(true);
        }

        // The battle level label is set to 1 in every case.
        Telrolin.Find_UILabel(DiceMode, new string[] { "Label_BattleLV" }).text = 1.ToString();

        float diff = Telrolin.GetDiceDiff();
        Telrolin.FindTransform(DiceMode, new string[] { "Difficulty" }).GetComponent<UISlider>().value = diff;

        // Star k+1 is shown when the star count exceeds k: with 2 stars, Star1 and Star2 are on
        // and Star3 is off.
        for(int k = 0; k < 3; k++)
        {
            Telrolin.FindTransform(DiceMode, new string[] { "Stars", "Star" + (k + 1) }).gameObject.SetActive(nui_dice.s_Plate_BattleStar > k );
        }

        // Points are written only on a clear: 1 star gives +500, 2 give +1500, 3 give +5000, a
        // value of 100 gives +10000, and any other value gives +0. On other results the label
        // keeps its old text.
        if (cStageWave.sThis.MissionResult == 1)
        {
            int Label_Point = 0;
            if (nui_dice.s_Plate_BattleStar == 100)
            {
                Label_Point = 10000;
            }
            else if (nui_dice.s_Plate_BattleStar == 1)
            {
                Label_Point = 500;
            }
            else if (nui_dice.s_Plate_BattleStar == 2)
            {
                Label_Point = 1500;
            }
            else if (nui_dice.s_Plate_BattleStar == 3)
            {
                Label_Point = 5000;
            }
            Telrolin.Find_UILabel(DiceMode, new string[] { "Label_Point" }).text = "+" + Label_Point;
        }
    }

    /// <summary>
    /// Enables the Animator, fills the panel, waits until the result state is 90% through (each
    /// wait capped at about 5 seconds), shows the outcome label and tweens the hero and then the
    /// pet experience, each for about a second, before SetItemScroll.
    /// </summary>
    IEnumerator Open_DiceBattle_post()
    {
        cGUIMain.sThis.AutoPlayActive(false);
        yield return null; // Material 을 찾을 시간을 준다

        if (m_Mat == null) yield break;
        Animator ani = m_Mat.GetComponentInChildren<Animator>();
        ani.enabled = true;
        init_DiceBattle();

        float dt = 0.0f;
        while( ani.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_InGame_ResultWindow" )==false)
        {
            if (dt > 5.0f) break;
            dt += Time.deltaTime;
            yield return null;
        }

        dt = 0.0f;
        while( ani.GetCurrentAnimatorStateInfo(0).normalizedTime<0.9f )
        {
            if (dt > 5.0f) break;
            dt += Time.deltaTime;
            yield return null;
        }


        // Only MissionResult 1 or 0 shows a label; any other value shows neither.
        if (cStageWave.sThis.MissionResult == 1)
        {
            Telrolin.FindTransform(m_Mat, new string[] { "Label_Cleared" }).gameObject.SetActive(true);
        }
        else if (cStageWave.sThis.MissionResult == 0)
        {
            Telrolin.FindTransform(m_Mat, new string[] { "Label_Failed" }).gameObject.SetActive(true);
        }

        Telrolin.LOOG("돈", cPlayerBox.sThis.old_gold, cPlayerBox.sThis.gold);
        Telrolin.LOOG("경험치", cPlayerBox.sThis.old_Exp, cPlayerBox.sThis.Exp);
        // The new Exp is written into characterInfo before the animation, so it is stored even if
        // the gauge loop ends early.
        NetworkConnector.characterInfo.Exp = (uint)cPlayerBox.sThis.Exp;

        Transform LvNum = Telrolin.FindTransform(m_Mat, new string[] { "Lv", "LvNum" });
        Transform ExpBar = Telrolin.FindTransform(m_Mat, new string[] { "Lv", "ExpBar" });
        UISlider ExpSlider = ExpBar.GetComponentInChildren<UISlider>();
        // Looked up here so the DrawEff coroutines started by the gauge methods have their
        // targets.
        Eff_LvUp = Telrolin.FindTransform(m_Mat, new string[] { "Eff_LvUp" });

		Transform LvNum_pet = Telrolin.FindTransform(m_Mat, new string[] { "Lv_Pet", "LvNum" });
        Transform ExpBar_pet = Telrolin.FindTransform(m_Mat, new string[] { "Lv_Pet", "ExpBar" });
        UISlider ExpSlider_pet = ExpBar_pet.GetComponentInChildren<UISlider>();
        Eff_LvPetUp = Telrolin.FindTransform(m_Mat, new string[] { "Lv_Pet", "Eff_LvUp" });
        
        // The sound plays only when experience grew.
        if (cPlayerBox.sThis.old_Exp < cPlayerBox.sThis.Exp) cSoundBox.sThis.PlaySound(57, transform.position);

        // Starts from the level that init_DiceBattle derived from old_Exp, so the effect fires
        // only after the tween crosses into a new level.
        int bakLevel = cPlayerBox.sThis.level;
        dt = 0.0f;
        // dt goes from 0 up to about 1 as the lerp factor; for example old 100 and new 300 show
        // 200 at dt 0.5. The loop can end just below 1, so the extra call with 1.0 lands exactly
        // on the new values, even if the loop broke early on a missing label or slider.
        while (dt < 1.0f) {
            if (LvNum == null) break;
            if (ExpSlider == null) break;
            gauge_LevelUp(dt, LvNum, ExpSlider, ref bakLevel);
            dt += Time.deltaTime;
            yield return null;
        }
        gauge_LevelUp(1.0f, LvNum, ExpSlider, ref bakLevel);

		// The pet tween starts only after the hero tween ends, and its starting level comes from
		// the pet's stored Level, not from old_pet_Exp.
		if(Player.sThis.m_pet) {
	        if (cPlayerBox.sThis.old_pet_Exp < Player.sThis.m_pet.m_petInfo.Exp) cSoundBox.sThis.PlaySound(57, transform.position);
	        bakLevel = Player.sThis.m_pet.m_petInfo.Level;
	        int curLevel = 0;
	        dt = 0.0f;
			
	        while (dt < 1.0f) {
	            if (LvNum_pet == null) break;
	            if (ExpSlider_pet == null) break;
	            gauge_PetLevelUp(dt, ref curLevel, LvNum_pet, ExpSlider_pet, ref bakLevel);
	            dt += Time.deltaTime;
	            yield return null;
	        }
	        gauge_PetLevelUp(1.0f, ref curLevel, LvNum_pet, ExpSlider_pet, ref bakLevel);
		}
        SetItemScroll();
    }

    /// <summary>
    /// Lerps between old_Exp and Exp, turns the result into a level and bar fill, and writes the
    /// level back to cPlayerBox.level on every call, so it ends at the level for Exp. When the
    /// level differs from bakLevel it starts a new effect coroutine and updates bakLevel through
    /// ref. The EXP label is looked up under the slider's parent.
    /// </summary>
    void gauge_LevelUp(float dt, Transform LvNum, UISlider ExpSlider, ref int bakLevel) {
        float ph = Mathf.Lerp(cPlayerBox.sThis.old_Exp, cPlayerBox.sThis.Exp, dt);
        cPlayerBox.sThis.level = DB.Instance.GetHeroLevel((uint)ph);
        LvNum.GetComponent<UILabel>().text = cPlayerBox.sThis.level + string.Empty;
        ExpSlider.value = DB.Instance.GetHeroLevelBar(cPlayerBox.sThis.level, (int)ph);

        if (bakLevel != cPlayerBox.sThis.level) {
            StartCoroutine(DrawEff_LvUp());
            bakLevel = cPlayerBox.sThis.level;
        }
        UILabel label = Telrolin.Find_UILabel(ExpSlider.transform.parent, new string[] { "Label_EXP" });
        label.text = ((int)ph).ToString();
    }

    /// <summary>
    /// The pet version of gauge_LevelUp. It returns the computed level through curLevel and never
    /// writes it into m_petInfo.
    /// </summary>
    void gauge_PetLevelUp(float dt, ref int curLevel, Transform LvNum_pet, UISlider ExpSlider_pet, ref int bakLevel) {
        float ph = Mathf.Lerp(cPlayerBox.sThis.old_pet_Exp, Player.sThis.m_pet.m_petInfo.Exp, dt);
        curLevel = DB.Instance.GetPetLevel(Player.sThis.m_pet.m_petInfo.Grade, (int)ph);
        LvNum_pet.GetComponent<UILabel>().text = curLevel + string.Empty;
        ExpSlider_pet.value = DB.Instance.GetPetLevelBar(Player.sThis.m_pet.m_petInfo.Grade, curLevel, (int)ph);

        if (bakLevel != curLevel) {
            StartCoroutine(DrawEff_LvPetUp());
            bakLevel = curLevel;
        }
        UILabel label = Telrolin.Find_UILabel(ExpSlider_pet.transform.parent, new string[] { "Label_EXP" });
        label.text = ((int)ph).ToString();
    }

    /// <summary>
    /// Only hides the panel. m_Mat stays set, so isVisible then returns false.
    /// </summary>
    public void Close() {
        if (m_Mat) m_Mat.gameObject.SetActive(false);
    }

    /// <summary>
    /// The checks run in order: dice stages go to dice; INFINITY and PVP go to the lobby whatever
    /// the result; other modes go to adventure mode on a clear and to the lobby on a failure. Any
    /// other MissionResult sets the flag and does nothing else.
    /// </summary>
    public void Press_Continue()
    {
        if (isFinishStoryResult)
            return;

        isFinishStoryResult = true;

        if (Telrolin.isDiceStage(DarkLord.sThis.m_mapid_db))
        {
            Close();
            DarkLord.sThis.gotoDice();
        }
        else if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY || cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
        {
            Close();
            DarkLord.sThis.gotoLobby();
        }
        else if (cStageWave.sThis.MissionResult == 1)
        {
            Close();
            DarkLord.sThis.gotoAdventureMode();
        }
        else if (cStageWave.sThis.MissionResult == 0)
        {
            Close();
            DarkLord.sThis.gotoLobby();
        }
    }
    //----------------------------------------------------------------------
    // Item스크롤
    //----------------------------------------------------------------------

        public void SetItemScroll() {
        // Builds the display list: a gold entry first if gold rose, then each equipment drop as
        // its own entry, then non-equipment drops merged by id.
        List<NetworkConnector.DropItem> dropArr = new List<NetworkConnector.DropItem>();
        // For example, old gold 1200 and new gold 1500 give one entry whose PackId is "300". A
        // difference of zero or less adds no gold entry.
        int diffGold = cPlayerBox.sThis.gold - cPlayerBox.sThis.old_gold;

        if (diffGold > 0) {
            NetworkConnector.DropItem item = new NetworkConnector.DropItem();
            item.ItemCnt = 0;
            item.ItemId = 302010101;
            item.PackId = diffGold.ToString();
            item.Grade = 0;
            dropArr.Add(item);
        }

        // Equipment is not merged, so two drops of the same equipment id give two icons, each with
        // its own ItemCnt.
        for (int i = 0; i < Droptem.m_TotalDrop.Count; i++) {
            if (cMyEquip.isEquipItem((int)Droptem.m_TotalDrop[i].ItemId)) {
                NetworkConnector.DropItem item = new NetworkConnector.DropItem();
                item.ItemCnt = (ushort)Droptem.m_TotalDrop[i].ItemCnt;
                item.ItemId = Droptem.m_TotalDrop[i].ItemId;
                item.PackId = Droptem.m_TotalDrop[i].PackId;
                item.Grade = Droptem.m_TotalDrop[i].Grade;
                dropArr.Add(item);
            }
        }

        // isOverlap checks the whole list built so far, so only the first drop of an id adds an
        // entry. Its count is the number of drops with that id, not the sum of their ItemCnt:
        // three drops of one id give a single entry with ItemCnt 3. An id already added as gold or
        // equipment is skipped.
        for (int i = 0; i < Droptem.m_TotalDrop.Count; i++) {
            if (cMyEquip.isEquipItem((int)Droptem.m_TotalDrop[i].ItemId) == false) {
                if (isOverlap(dropArr, Droptem.m_TotalDrop[i].ItemId) == false) {
                    NetworkConnector.DropItem item = new NetworkConnector.DropItem();
                    item.ItemCnt = (ushort)GetItemCount(Droptem.m_TotalDrop, Droptem.m_TotalDrop[i].ItemId);
                    item.ItemId = Droptem.m_TotalDrop[i].ItemId;
                    item.PackId = Droptem.m_TotalDrop[i].PackId;
                    item.Grade = Droptem.m_TotalDrop[i].Grade;
                    dropArr.Add(item);
                }
            }
        }

        StartCoroutine(ItemScrollSequence(dropArr));
    }

    /// <summary>
    /// Spawns one icon every 0.2 seconds under GetItemDisplay, starts the level-up popup, and shows
    /// Continue_Button one second later.
    /// </summary>
    IEnumerator ItemScrollSequence(List<NetworkConnector.DropItem> dropArr) {
        Transform root = Telrolin.FindTransform(m_Mat, new string[] { "GetItemDisplay" });
        Transform more = Telrolin.FindTransform(m_Mat, new string[] { "Dragmore" });
        more.gameObject.SetActive(false);

        for (int i = 0; i < dropArr.Count; i++) {
            if (root == null) break;
			
            GameObject scrollobj = NGUITools.AddChild(root.gameObject, cGUI.sThis.Icon_normal);
            // Icons are spaced 88 units apart with the third icon at x = 0: index 0 sits at -176,
            // index 5 at 264.
            scrollobj.transform.localPosition = new Vector3((i -2) * (44* 2) , 0.718f, 0);

            // The gold entry shows its PackId, which holds the gold amount, in a size 30 font.
            // Other entries show a number only when their count exceeds 1.
            if (dropArr[i].ItemId == 302010101) {
                Telrolin.Icon_Normal(scrollobj.transform, dropArr[i].ItemId, (int)dropArr[i].Grade, 1, 0, 50, dropArr[i].PackId, 0);
                UILabel lab = Telrolin.Find_UILabel(scrollobj.transform, new string[] { "Label" });
                lab.fontSize = 30;
            }
            else if (dropArr[i].ItemCnt <= 1) {
                Telrolin.Icon_Normal(scrollobj.transform, dropArr[i].ItemId, (int)dropArr[i].Grade, 1, 0, 50, string.Empty, 0);
            }
            else {
                Telrolin.Icon_Normal(scrollobj.transform, dropArr[i].ItemId, (int)dropArr[i].Grade, 1, 0, 50, string.Empty + dropArr[i].ItemCnt, 0);
            }
            //////// 스크롤 넘길때 팝업
            scrollobj.AddComponent<UIDragScrollView>();
            // Each icon carries its drop item in nui_click and gets a 74 by 74 trigger collider so
            // it can take clicks and drags.
            nui_click click = scrollobj.AddComponent<nui_click>();
            click.m_drop = dropArr[i];

            BoxCollider collider = scrollobj.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.size = new Vector3(74, 74, 1);
        
            // Dragmore appears once the index passes 5, that is from the seventh icon on.
            if (i > 5)
            {
                more.gameObject.SetActive(true);
            }

            // For example, four icons take about 0.8 seconds before the popup starts.
            yield return new WaitForSeconds(0.2f);
        }
        // The popup runs in parallel, so Continue_Button appears after one second whether or not
        // the popup has been closed.
        StartCoroutine(OpenLevelup());

        yield return new WaitForSeconds(1f);

        Transform contu = Telrolin.FindTransform(m_Mat, new string[] { "Continue_Button" });
        contu.gameObject.SetActive(true);
    }

    /// <summary>
    /// A linear search for an id; an empty list gives false.
    /// </summary>
    public static bool isOverlap(List<NetworkConnector.DropItem> list, uint itemid) {
        for (int i = 0; i < list.Count; i++) {
            if (list[i].ItemId == itemid) return true;
        }
        return false;
    }

    /// <summary>
    /// Counts list entries that share the id, ignoring their ItemCnt; an empty list gives 0.
    /// </summary>
    public static int GetItemCount(List<NetworkConnector.DropItem> list, uint itemid) {
        int count = 0;
        for (int i = 0; i < list.Count; i++) {
            if (list[i].ItemId == itemid) count++;
        }
        return count;
    }

    /// <summary>
    /// Each level change starts its own copy. When copies overlap, the first one to finish hides
    /// the effect while the others are still waiting.
    /// </summary>
    protected IEnumerator DrawEff_LvUp() {
        Eff_LvUp.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        Eff_LvUp.gameObject.SetActive(false);
    }

    protected IEnumerator DrawEff_LvPetUp() {
        Eff_LvPetUp.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        Eff_LvPetUp.gameObject.SetActive(false);
    }
		
	/// <summary>
	/// Waits one frame, then compares the levels derived from old_Exp and Exp; the popup, the
	/// achievements and the goods message happen only when the level rose.
	/// </summary>
	private IEnumerator OpenLevelup() 
	{
	        yield return null;

	        int before = DB.Instance.GetHeroLevel((uint)cPlayerBox.sThis.old_Exp);
	        int after = DB.Instance.GetHeroLevel((uint)cPlayerBox.sThis.Exp);
		
		if (before < after) 
		{
			// Only the highest tier reached is sent 100 (1000 for level 100), and the next tier up
			// is sent 0. For example, a new level of 35 sends 100 for the level 30 achievement and
			// 0 for the level 50 one. Below level 10 nothing is sent.
			if (after >= 100) 
			{
		        GPGSIds.ProgressAchievement("ACHIEVEMENT_LEVEL_100_ID", 1000.0f);
		    }
		    else {
		        if (after >= 50) 
				{
					GPGSIds.ProgressAchievement("ACHIEVEMENT_LEVEL_50_ID", 100.0f);
					GPGSIds.ProgressAchievement("ACHIEVEMENT_LEVEL_100_ID", 0);
		        }
		        else {
		            if (after >= 30) 
					{
						GPGSIds.ProgressAchievement("ACHIEVEMENT_LEVEL_30_ID", 100.0f);
						GPGSIds.ProgressAchievement("ACHIEVEMENT_LEVEL_50_ID", 0);
		            }
		            else {
		                if (after >= 10) 
						{
							GPGSIds.ProgressAchievement("ACHIEVEMENT_LEVEL_10_ID", 100.0f);
							GPGSIds.ProgressAchievement("ACHIEVEMENT_LEVEL_30_ID", 0);
		                }
		            }
		        }
		    }
		
			// Sends the current gem and gold as a semicolon-separated string with a trailing 0.
			NetworkConnector.SendCTChangeGoods(1, 1, cPlayerBox.sThis.gem + ";" + cPlayerBox.sThis.gold + ";0");
	
			// The popup is parented to the UI root with position and scale reset, so it is not
			// placed under the result panel.
			GameObject lvu = Object.Instantiate(cGUI.sThis.nui_Pop_Levelup) as GameObject;
			lvu.transform.parent = Telrolin.GetUIRoot().transform;
			lvu.transform.localPosition = Vector3.zero;
			lvu.transform.localScale = Vector3.one;
			
			cSoundBox.sThis.PlaySound(54, Player.sThis.m_bone_Head.position);

	        // Each stat shows its new value and the increase with one decimal; for example 12.5
	        // rising to 14.0 shows "14.0" and "+1.5".
	        DataBase.HeroAbility before_ha = DB.Instance.GetHeroAbility(before);
	        DataBase.HeroAbility after_ha = DB.Instance.GetHeroAbility(after);
			
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "BG", "Label_Level" }).text = string.Empty + after;
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Attack", "num" }).text = 			after_ha.Attack.Value.ToString("f1");
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Attack", "IncreaseNum" }).text = "+" + (after_ha.Attack.Value - before_ha.Attack.Value).ToString("f1");
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Defence", "num" }).text = 			after_ha.Defence.Value.ToString("f1");
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Defence", "IncreaseNum" }).text = "+" + (after_ha.Defence.Value - before_ha.Defence.Value).ToString("f1");
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Energy", "num" }).text = 			after_ha.Energy.Value.ToString("f1");
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Energy", "IncreaseNum" }).text = "+" + (after_ha.Energy.Value - before_ha.Energy.Value).ToString("f1");
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Vitality", "num" }).text = 			after_ha.Vitality.Value.ToString("f1");
	        Telrolin.Find_UILabel(lvu.transform, new string[] { "Stats", "Vitality", "IncreaseNum" }).text = "+" + (after_ha.Vitality.Value - before_ha.Vitality.Value).ToString("f1");
	
	        Animator ani = Telrolin.Find_Animator(lvu.transform, new string[] { "AniRoot" });
			
			// Waits, each wait capped at about 5 seconds, for the LevelUp state and then for 90%
			// of it. The popup then stays until a mouse press after the first 0.1 second, or until
			// 30 seconds pass, and is then destroyed.
			float dt = 0.0f;
			while (ani.GetCurrentAnimatorStateInfo(0).IsName("LevelUp") == false) 
			{
	            if (dt > 5.0f) break;
	            dt += Time.deltaTime;
	            yield return null;
	        }
	
	        dt = 0.0f;
	        while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f) 
			{
	            if (dt > 5.0f) break;
	            dt += Time.deltaTime;
	            yield return null;
	        }
	
	        dt = 0.0f;
	        while (dt < 30.0f) {
	            dt += Time.deltaTime;
	            if (dt > 0.1f && Input.GetMouseButtonDown(0)) break;
	            yield return null;
	        }
			
	        GameObject.Destroy(lvu);
		}
	}	
}
