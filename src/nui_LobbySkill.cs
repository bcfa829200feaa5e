/*
 * Drives the lobby skill screen. Open or Open2 finds the "Lobby_Skill" panel, stores it in the
 * static sMat and the instance in sThis, and then DrawGUI fills the level tier labels, unlocks
 * tiers by player level and shows the skill point count. Open_BuySkill needs sMat to be set
 * already; it stores one skill id in m_select_skillid and fills a purchase popup for that skill.
 * The buy buttons send a training request for that id. RecvGetSkillList then refreshes every skill
 * button, closes the popup and redraws points, player state and inventory status. A reset flow
 * asks for confirmation, checks gems locally, sends the reset and requests the skill list again.
 */
using UnityEngine;

using AlsaVik;
using DataBase;

public class nui_LobbySkill : MonoBehaviour {
	/// <summary>
	/// Shared across instances and null until Open or Open2 runs, so isOpen reports false before
	/// then.
	/// </summary>
	public static Transform sMat;
	public static nui_LobbySkill sThis;

	private OPENENTRY entry;
	
	// BuySkill
	public Transform    buyskill_mat;
	/// <summary>
	/// Set in Open_BuySkill. GetSkillDesc, both buy handlers and Press_HowtoSkill read it, so it
	/// must be set before any of them run.
	/// </summary>
	private int         m_select_skillid = 0;
	// Howto Skill
	public Transform	HowtoSkill_mat;
	
	public static bool isOpen(){
		if( sMat == null) return false;
		return sMat.gameObject.activeSelf;
	}
	public void Open(){
		sMat = Telrolin.FindTransform(transform, "Lobby_Skill");
		sMat.gameObject.SetActive(true);
		sThis = this;
		entry = OPENENTRY.Lobby;

		DrawGUI();
	}

	/// <summary>
	/// Same as Open except that entry is set to Dice instead of Lobby.
	/// </summary>
	public void Open2(){
		sMat = Telrolin.FindTransform(transform, "Lobby_Skill");
		sMat.gameObject.SetActive(true);
		sThis = this;
		entry = OPENENTRY.Dice;
		
		DrawGUI();
	}
	/// <summary>
	/// Locks are only hidden here and never shown again, and tier 1 has no lock check. For example,
	/// at player level 12 the locks on tiers 2 and 3 are hidden while tiers 4 and 5 stay locked.
	/// </summary>
	void DrawGUI(){

		Telrolin.Find_UILabel(sMat,"LvLimit1","Label").text = "Lv.1";
		Telrolin.Find_UILabel(sMat,"LvLimit2","Label").text = "Lv.5";
		Telrolin.Find_UILabel(sMat,"LvLimit3","Label").text = "Lv.10";
		Telrolin.Find_UILabel(sMat,"LvLimit4","Label").text = "Lv.20";
		Telrolin.Find_UILabel(sMat,"LvLimit5","Label").text = "Lv.30";

		if( cPlayerBox.sThis.level >= 5)
		   Telrolin.FindTransform(sMat,"LvLimit2","Lock").gameObject.SetActive(false);
		if( cPlayerBox.sThis.level >= 10)
		   Telrolin.FindTransform(sMat,"LvLimit3","Lock").gameObject.SetActive(false);
		if( cPlayerBox.sThis.level >= 20)
		   Telrolin.FindTransform(sMat,"LvLimit4","Lock").gameObject.SetActive(false);
		if( cPlayerBox.sThis.level >= 30)
		   Telrolin.FindTransform(sMat,"LvLimit5","Lock").gameObject.SetActive(false);
		     
		UILabel stx = Telrolin.Find_UILabel(sMat,"Label_SkillPoint");
		stx.text = NetworkConnector.characterInfo.SkillPoint + "";
	}
	public void Close(){
		sMat.gameObject.SetActive(false);

		// Passes the remaining skill points to the lobby so its skill notice matches them once the
		// panel is closed.
		cGUILobby.GetThis().Draw_Notice_Skill(NetworkConnector.characterInfo.SkillPoint);
	}

	public void RecvAddHotSlot(){
	}
	
	public void RecvSetHotSlot(){
	}

	public void Press_Add_SkillPoint(){
	}

	// BuySkill
	public static bool isOpen_BuySkill(){
		// Checks sThis first because the method is static and no instance may have opened the
		// panel yet.
		if( sThis == null) return false;
		if( sThis.buyskill_mat == null) return false;
		return sThis.buyskill_mat.gameObject.activeSelf;
	}
	// sklevel= 스킬의 현재 레벨.
	public void Open_BuySkill(int sk){
		// Looks the popup up under sMat, so Open or Open2 must have run first.
		buyskill_mat = Telrolin.FindTransform(sMat, "Panel_Popup_BuyUpSkill");
		buyskill_mat.gameObject.SetActive(true);
		m_select_skillid = sk;		

		NetworkConnector.SkillInfo sk_new = cPlayerBox.FindSkill(m_select_skillid);
		int sklevel = 0;
		int next_sklevel = 0;
		// A skill the player does not own yet counts as level 0, so the popup offers level 1.
		if( sk_new != null)
			sklevel = sk_new.level;

		next_sklevel = sklevel;
		// Caps the offered level at 10. Level 3 offers level 4, while level 10 stays 10 and is
		// labelled MAX.
		if( next_sklevel != 10)
			next_sklevel++;

		// Skill data is read for the next level, so the cost, required hero level and description
		// all describe the level being bought.
		DataBase.Skill dbskill = DB.Instance.GetSkill( m_select_skillid, next_sklevel);
		DataBase.Item dbitem = DB.Instance.GetItem_data( m_select_skillid);
		
		// Skill Name
		Telrolin.Find_UILabel(buyskill_mat, "skillname").text = dbitem.Name;
		// Icon
		Telrolin.Find_UISprite(buyskill_mat, "Icon_Skill", "Sprite").spriteName = dbitem.Icon.Value;

		// LvUp level
		if( next_sklevel != 10)
			Telrolin.Find_UILabel(buyskill_mat, "Icon_Skill", "Label").text = next_sklevel + "";
		else
			Telrolin.Find_UILabel(buyskill_mat, "Icon_Skill", "Label").text = "MAX";
		
		// Skill Desc
		string colol = "[00ff00]";
		// Red marks a required hero level above the player's level. The colour string also serves
		// as the flag checked below when enabling the gold button.
		if( cPlayerBox.sThis.level < dbskill.HeroLevel.Value)
			colol = "[ff0000]";

		string send = "\n\n" + colol + Localization.Get("요구레벨") + ": " + dbskill.HeroLevel.Value;

		Telrolin.Find_UILabel(buyskill_mat, "desc").text = GetSkillDesc(next_sklevel)+ send;

		// The gem price label is a fixed 10 and is not read from the skill data.
		Telrolin.Find_UILabel(buyskill_mat, "New_Button_Gem", "Image", "Label").text = 10 +"";
		Telrolin.Find_UILabel(buyskill_mat, "New_Button_Gold", "Image", "Label").text = dbskill.Cost.Value +"";

		// The gold button is disabled when the level requirement is unmet or the skill is already
		// at level 10, and enabled otherwise.
		if( colol == "[ff0000]" || sklevel == 10){
			cGUI.sThis.DoActive_btn( Telrolin.FindTransform(buyskill_mat,"New_Button_Gold"), false);
		}
		else {
			cGUI.sThis.DoActive_btn( Telrolin.FindTransform(buyskill_mat,"New_Button_Gold"), true);
		}
		
		Telrolin.FindTransform(buyskill_mat, "New_Button_HowtoUse").gameObject.SetActive( false);
	}

	// Skill DESC
	string GetSkillDesc(int sklevel){
		// Fills the single placeholder in the item description with one stat chosen by skill id.
		// Ratio stats are multiplied by 100, so an Ability of 0.15 prints as 15. Ids not listed
		// return the description unformatted.
		DataBase.Item dbitem = DB.Instance.GetItem_data( m_select_skillid);
		DataBase.Skill dbskill = DB.Instance.GetSkill( m_select_skillid, sklevel);

		string desc_txt = dbitem.Desc.Value;
		
		if( m_select_skillid == 901010101){     // 치명타.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Ability.Value*100f);
		}else if( m_select_skillid == 901010116){ // 마비수류탄
			desc_txt = string.Format( dbitem.Desc.Value,    dbskill.Ability.Value);
		}else if( m_select_skillid == 901010117){ // 텀블링
			desc_txt = string.Format( dbitem.Desc.Value,    dbskill.UseEnergy.Value);
		}else if( m_select_skillid == 901010102){ // 패리
			desc_txt = string.Format( dbitem.Desc.Value,   dbskill.Ability.Value*100f);
		}else if( m_select_skillid== 901010118){  // 충격 수류탄.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.UseEnergy.Value);
		}else if( m_select_skillid== 901010119){    // 미사일.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Attack.Value);
		}else if( m_select_skillid== 901010109){    // 방어력.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Ability.Value*100f);
		}else if( m_select_skillid== 901010120){    // 체력.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Vitality.Value);
		}else if( m_select_skillid== 901010122){    // 방리
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Defence.Value);
		}else if( m_select_skillid== 901010121){    // 에너지
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Energy.Value);
		}else if( m_select_skillid== 901010115){	// 도전의 폭발물
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Ability.Value*100f);
		}else if( m_select_skillid== 901010123){	// 명중
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.HitRate.Value*100f);
		}else if( m_select_skillid== 901010124){	// 회피
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Parry.Value*100f);
		}else if( m_select_skillid== 901010110){	// 데미지감소.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.Ability.Value*100f);
		}else if( m_select_skillid== 901010125){	// 치명타률상승.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.CriticalRate.Value*100f);
		}else if( m_select_skillid== 901010126){	// 치명타피해상승.
			desc_txt = string.Format( dbitem.Desc.Value, dbskill.CriticalDamage.Value*100f);
		}			
		
		return desc_txt;
	}

	public void Close_BuySkill(){
		// Expects Open_BuySkill to have set buyskill_mat.
		buyskill_mat.gameObject.SetActive(false);
	}

	public void Press_BuySkill_Gem(){
		// Sends the selected id with 0 as the second argument, where Press_BuySkill_skillpoint
		// sends 1. The outcome comes back through the receive methods, not as a return value.
		NetworkConnector.SendTrainingSkill( (uint)m_select_skillid, 0);
	}
	public void Press_BuySkill_skillpoint(){
		NetworkConnector.SendTrainingSkill( (uint)m_select_skillid, 1);
	}
	public void RecvTrainingSkill( int skillId, byte skillLevel){
		
	}
	public void RecvGetSkillList(){
		// Draw
		nui_click_skill[] or = sMat.GetComponentsInChildren<nui_click_skill>(true);
		for( int i=0;i<or.Length;i++)
			or[i].reload_click_skill();
		
		Close_BuySkill();
		UILabel stx = Telrolin.Find_UILabel(sMat,"Label_SkillPoint");
		stx.text = NetworkConnector.characterInfo.SkillPoint + "";

		// Player state and the inventory status panel are refreshed through their static sThis
		// instances after the skill buttons and points.
		Player.sThis.SetState(true);

		nui_inventory.sThis.DrawStatus();
	}

	// HowtoSkill
	public static bool isOpen_HowtoSkill(){
		if( sThis == null) return false;
		if( sThis.HowtoSkill_mat == null) return false;
		return sThis.HowtoSkill_mat.gameObject.activeSelf;
	}
	public void Press_HowtoSkill(){
		// Only two skill ids have a tutorial image. For any other id nothing happens and
		// HowtoSkill_mat keeps its previous value.
		if( m_select_skillid == 901010117){
			HowtoSkill_mat = Telrolin.FindTransform( buyskill_mat, "ImageTuto_Tumbling");
			HowtoSkill_mat.gameObject.SetActive(true);
		}
		else if( m_select_skillid == 901010118){
			HowtoSkill_mat = Telrolin.FindTransform( buyskill_mat, "ImageTuto_Catch");
			HowtoSkill_mat.gameObject.SetActive(true);
		}
	}
	public void Close_HowtoSkill(){
		// Hides both tutorial images whichever one was shown.
		Telrolin.FindTransform( buyskill_mat, "ImageTuto_Tumbling").gameObject.SetActive(false);
		Telrolin.FindTransform( buyskill_mat, "ImageTuto_Catch").gameObject.SetActive(false);
	}


	public void Press_ResetSkillPoint()
	{
		Telrolin.LOOG( "Press_ResetSkillPoint");

		// The dialog shows a gem cost of 20, and ResetSkillPoint_yes checks the same amount before
		// sending.
		cGUI.YesNoBox( string.Empty, Localization.Get("스킬포인트를 모두 초기화합니다"), 
		              "gem", "20" , 
		              new EventDelegate.Callback( ResetSkillPoint_yes),
		              "No", new EventDelegate.Callback( ResetSkillPoint_no)
		              );
	}

	void ResetSkillPoint_yes(){
		// When gems are short, only a red system message is added and the dialog stays open.
		// Otherwise the reset is sent and the dialog is closed.
		if( cPlayerBox.sThis.gem < 20)
		{
			if( cGUI.sThis)
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
		}else{
			NetworkConnector.SendResetSkillPoint();
			
			cGUI.YesNoBox_Close();
		}
	}
	void ResetSkillPoint_no(){
		cGUI.YesNoBox_Close();
	}


	public void RecvResetSkillPoint()
	{
		// 스킬리스트 받고. 화면에 그리고
		NetworkConnector.SendGetSkillList();

		// DrawGUI runs at once with the current characterInfo values, without waiting for the
		// skill list requested above.
		DrawGUI();
	}
}
