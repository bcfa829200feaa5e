/*
 * Runs the adventure-mode zone map. It shows ten stage points for one zone at a time and opens a
 * stage-ready popup for the chosen point. Open shows the panel, hides the lobby and starts on the
 * zone that holds the next stage to play (stageInfo.Count / 10, clamped to 0..7); DrawPointinfo
 * then redraws the zone. The zone index, the chosen stage's item and number, and
 * cStageWave.sThis.stage_level carry state between the handlers. Open must run before
 * DrawPointinfo, because it sets sMat, and Open_StageReady must run before the difficulty, reward
 * and close handlers, because it sets Stage_mat and stage_dbitem.
 */
using UnityEngine;
using System.Collections;

public class nui_AdventureMode : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake and read by the static visibility checks and by other screens, such as this
	/// file reaching nui_EpicMode.sThis.
	/// </summary>
	public static nui_AdventureMode sThis;
	/// <summary>
	/// Root panel transform, looked up on the first Open and kept for the life of the app, because
	/// it is static.
	/// </summary>
	public static Transform		sMat;
	
	/// <summary>
	/// Zone shown, kept in 0..7 by every writer; zone z covers map numbers z*10 to z*10+9.
	/// </summary>
	int zone_area_idx = 0;
	
	/// <summary>
	/// Cache of the StagePoint0..9 transforms, filled on the first DrawPointinfo while slot 0 is
	/// still null.
	/// </summary>
	Transform[] points = new Transform[10];

	void Awake() {
		
		sThis		= this;
	}
	
	public static bool isVisible() {
		// False until both the instance and the panel exist, so it is false before the first Open.
		if( sThis && sMat ) {
			if( sMat.gameObject.activeSelf ) {
				return true;
			}
		}
		
		return false;
	}
	
	public void Open() {
		
		if( sMat == null )
			sMat		= Telrolin.FindTransform(transform, "Panel_AdventureMode");
		
		sMat.gameObject.SetActive(true);
		
		cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
		
		// Example: 23 stage entries gives 23/10 = 2, so the third zone opens with the next stage
		// on it.
		zone_area_idx	= NetworkConnector.stageInfo.Count/10;
		zone_area_idx	= Mathf.Clamp(zone_area_idx, 0, 7);
		
		DrawPointinfo();
	}
	
	public void Close() {
		sMat.gameObject.SetActive(false);
		
		nui_EpicMode.sThis.Open();
		
		cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);
	}
	
	public void Press_PrevZone() {
		
		// At zone 0 this clamps back to 0, and the same zone is still redrawn.
		zone_area_idx--;
		zone_area_idx	= Mathf.Clamp(zone_area_idx, 0, 7);
		
		DrawPointinfo();
	}
	
	public void Press_NextZone() {
		
		zone_area_idx++;
		zone_area_idx	= Mathf.Clamp(zone_area_idx, 0, 7);

		DrawPointinfo();
	}
	
	void DrawPointinfo() {

		Telrolin.LOOG("NetworkConnector.stageInfo.Count", NetworkConnector.stageInfo.Count);
		
		// The current-stage effect is hidden first and is shown again only if a point in this zone
		// is the current stage.
		Transform eff	= Telrolin.FindTransform(sMat, "Zone", "Container_Stages", "Eff_CurrentStage_Normal");
		eff.gameObject.SetActive(false);
		
		if( points[0] == null ) { 
			for( int i = 0; i < 10; i++ ) {
				points[i]	= Telrolin.FindTransform(sMat, "Zone", "Container_Stages", "StagePoint"+i);
			}
		}
		
		for( int i = 0; i < 10; i++ ) {
			// 맵넘버
			int mapnum	= GetMapNum(i);
			
			// Point states for Count = 23 in zone 2: map numbers 20..22 are below Count (cleared),
			// 23 equals Count (current, gets the effect), and 24..29 are above it (lock shown).
			if( NetworkConnector.stageInfo.Count > mapnum ) {
				Telrolin.FindTransform(points[i],"Lock").gameObject.SetActive(false);
				points[i].GetComponent<BoxCollider>().enabled	= true;
			}
			else if( NetworkConnector.stageInfo.Count == mapnum ) {
				Telrolin.FindTransform(points[i],"Lock").gameObject.SetActive(false);
				points[i].GetComponent<BoxCollider>().enabled	= true;
				
				// Reparents the shared effect under the current point and centres it there.
				eff.parent	= points[i];
				eff.localPosition	= Vector3.zero;
				eff.gameObject.SetActive(true);

				Telrolin.LOOG("현재스테이지", NetworkConnector.stageInfo.Count);
			}
			else {
				Telrolin.FindTransform(points[i],"Lock").gameObject.SetActive(true);
			}
			
			
			// 맵라벨
			UILabel label	= Telrolin.Find_UILabel(points[i],"Label");
			
			// Map number 23 becomes "3;4", so the label reads "3-4".
			string[] ss	= GetInverseMapid(mapnum).Split(';');
			label.text	= ss[0] +"-"+ ss[1];

			label.gameObject.SetActive(true);
			
			
			// 등급
			int mapid	= GetDbMapid(i);
			DataBase.Item dbitem	= DB.Instance.GetItem_data(mapid);
			
			// The item's Value field is pipe-separated, and its fourth field is used as the grade
			// sprite name.
			ss	= (dbitem.Value.Value).Split('|');
			Telrolin.Find_UISprite(points[i],"MapGrade_Normal").spriteName	= ss[3];
		}

		Telrolin.Find_UILabel(sMat,"StageName","Label").text	= "Zone "+(zone_area_idx+1);
		
		
		
		
		// 우하단 위치
		Transform here	= Telrolin.FindTransform(sMat, "MapProgress","Here");
		
		Transform parent	= null;
		if( zone_area_idx+1 < 10 ) {
			// MapProgress children have two-digit names, so zone index 2 looks up "03".
			parent	= Telrolin.FindTransform(sMat, "MapProgress", "0"+(zone_area_idx+1));
		}
		else {
			parent	= Telrolin.FindTransform(sMat, "MapProgress", ""+(zone_area_idx+1));
		}
		
		
		here.parent	= parent;
		// Keeps y and z so the marker only snaps horizontally onto the zone's progress node.
		here.localPosition	= new Vector3(0, here.localPosition.y, here.localPosition.z);
		
		// Tints the zone background with the colour of that zone's progress node.
		Telrolin.Find_UISprite(sMat, "Zone", "BG").color	= parent.GetComponent<UISprite>().color;
	}
	
	
	int GetMapNum(int index) {
		// Example: index 4 in zone 2 gives map number 24.
		return index + zone_area_idx*10;
	}
	
	int GetDbMapid(int index) {
		// Example: zone 2, index 3 gives 1001010101 + 200 + 3 = 1001010304.
		return 1001010101 + zone_area_idx*100 + index;
	}

	string GetInverseMapid(int mapnum) {
		// Both parts are one-based: map number 0 gives "1;1" and 29 gives "3;10".
		int idx1	= mapnum/10 + 1;
		int idx2	= mapnum%10 + 1;

		return idx1 +";"+ idx2;
	}



	// 맵선택
	public void Press_StagePoint(UIButton btn) {

		// The button name carries the point index, so "StagePoint7" gives 7, which must match the
		// cached point order.
		string btnName	= btn.name.Replace("StagePoint", "");
		int index	= int.Parse(btnName);
		
		int mapnum	= GetMapNum(index);
		int mapid	= GetDbMapid(index);
		
		DataBase.Item dbitem	= DB.Instance.GetItem_data(mapid);
		
		Transform isLock	= Telrolin.FindTransform(btn.transform, "Lock");
		
		Telrolin.LOOG("Press_StagePoint", btn.name, dbitem.ID.Value);
		
		// A stage can be started only when its lock is hidden, so the current and cleared stages
		// can start.
		Open_StageReady(dbitem, mapnum, !isLock.gameObject.activeSelf);
	}

	
	public static bool isVisible_StageReady() {
		
		if( sThis == null ) {
			return false;
		}
		
		if( sThis != null )
		if( sThis.Stage_mat == null ) {
			return false;
		}
		
		return sThis.Stage_mat.gameObject.activeSelf;
	}
	
	// 스테이지준비
	public Transform	Stage_mat;
	Animator			Stage_ani;
	
	DataBase.Item		stage_dbitem;
	int					stage_id;
	
	/// <summary>
	/// Stores the chosen stage for DrawTreasure, DrawMonsters and the later stage entry, then
	/// builds the popup.
	/// </summary>
	public void Open_StageReady(DataBase.Item dbitem, int mapnum, bool isActive) {
		
		stage_dbitem	= dbitem;
		stage_id	= mapnum;
		
		
		// 오픈
		Stage_mat	= Telrolin.FindTransform(sMat, "Pop_StageReady");
		Stage_mat.gameObject.SetActive(true);
		
		Stage_ani	= Telrolin.Find_Animator(Stage_mat, "AniRoot");
		Stage_ani.SetInteger("Close", 0);
		
		if( isActive ) {
			cGUI.sThis.DoActive_btn(Telrolin.FindTransform(Stage_mat, "New_Button_Common_Start"), true);
		}
		else {
			cGUI.sThis.DoActive_btn(Telrolin.FindTransform(Stage_mat, "New_Button_Common_Start"), false);
		}
		
		// DrawMonsters must run after stage_id is set; Press_Normal resets the difficulty to 1
		// each time the popup opens.
		DrawMonsters();
		off_stagelevel();
		Press_Normal();
		
		Transform hard	= Telrolin.FindTransform(Stage_mat, "New_Button_Common_Hard");
		
		// Hard is enabled only for cleared stages, whose map number is below the stage count; the
		// current stage offers Normal only.
		if( NetworkConnector.stageInfo.Count > mapnum ) {
			cGUI.sThis.DoActive_btn(hard, true);
		}
		else {
			cGUI.sThis.DoActive_btn(hard, false);
		}
		
		string[] ss	= GetInverseMapid(mapnum).Split(';');
		Telrolin.Find_UILabel(Stage_mat, "StageTitleBG", "Label").text	= "STAGE "+ ss[0] +"-"+ ss[1];
		
		
		// The current-stage effect is hidden while the popup is open; the close coroutine restores
		// it.
		active_cur_stage_eff(false);
	}
	
	public void Close_StageReady() {
		StartCoroutine(Close_StageReady_post());
	}
	/// <summary>
	/// Sets the Close parameter, waits until the animator reaches SceneSet_Close (giving up after
	/// about 10 seconds of frame time), then waits for that clip to finish before hiding the popup.
	/// </summary>
	IEnumerator Close_StageReady_post() {
		
		Stage_ani.SetInteger("Close", 1);
		
		float	dt	= 0;
		while( !Stage_ani.GetCurrentAnimatorStateInfo(0).IsName("SceneSet_Close") ) {
			if( dt > 10.0f )
				break;
			
			dt	+= Time.deltaTime;
			yield return null;
		}
		
		// 애니 끝날때까지 대기
		while( Stage_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f ) {
			yield return null;
		}
		
		Stage_mat.gameObject.SetActive(false);
		
		// Brings the effect back only if the zone on screen holds the current stage.
		if( NetworkConnector.stageInfo.Count/10 == zone_area_idx ) {
			active_cur_stage_eff(true);
		}
	}
	
	public void Press_StageReady_Start() {
		// The start button's collider is switched off before any check, so it stays off on every
		// path below.
		Telrolin.FindTransform(Stage_mat, "New_Button_Common_Start").gameObject.collider.enabled	= false;
		
		// 영혼석검사
		if( Telrolin.isDraffInven() ) {
			MessageboxOk.Play(string.Empty, Localization.Get("인벤토리의 아이템이 소지 한도를 초과하였습니다.\n계속 게임을 진행하시려면 인벤토리 정리를 먼저 하셔야 합니다."), Localization.Get("확인"));
			return;
		}
		
		if( cPlayerBox.sThis.SoulStone < 1 ) {
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("영혼석이 없습니다"), Color.red);
			return;
		}


		// Starting requires room in the inventory and at least one soul stone; the request is sent
		// only after both checks pass.
		NetworkConnector.SendUseStageSubItem(0);
		
	}
	
	/// <summary>
	/// Waits 0.5 s and then runs RecvGetHired, which waits another 0.5 s before entering the stage.
	/// </summary>
	public IEnumerator Press_Entry_post() {
		yield return new WaitForSeconds(0.5f);
		
		// 용병고용
		StartCoroutine(RecvGetHired(0));
	}
	
	public IEnumerator RecvGetHired(int cost) {
		yield return new WaitForSeconds(0.5f);
		
		Telrolin.LOOG("RecvGetHired", cStageWave.sThis.stage_level, stage_dbitem.Icon.Value, stage_id);

		// Enters the stage using the Icon value of the stored stage item and the stored map
		// number.
		DarkLord.InStage(stage_dbitem.Icon.Value, stage_id);
	}

	
	void DrawMonsters() {
		System.Collections.Generic.List<int>	itemid	= cStageWave.sThis.GetAppearMonsterList(stage_id);
		
		Transform monsters	= Telrolin.FindTransform(Stage_mat, "Display_Monsters");
		
		// All four monster slots are hidden first, so slots beyond the list stay hidden.
		for( int i = 0; i < 4; i++ ) {
			Telrolin.FindTransform(monsters, "Icon_Item"+(i+1)).gameObject.SetActive(false);
		}

		for( int i = 0; i < itemid.Count; i++ ) {
			if( i > itemid.Count - 1 ) {
				continue;
			}
			
			DataBase.Item dbitem	= DB.Instance.GetItem_data(itemid[i]);
			
			Telrolin.Find_UISprite(monsters, "Icon_Item"+(i+1), "Icon_normal", "Icon").spriteName	= "Icon_"+ dbitem.Icon.Value;
			Telrolin.FindTransform(monsters, "Icon_Item"+(i+1)).gameObject.SetActive(true);
			
			DataBase.Monster monster	= DB.Instance.GetMonster(itemid[i]);
			// The element value is appended after "card_att_0", so element 3 uses "card_att_03".
			Telrolin.Find_UISprite(monsters, "Icon_Item"+(i+1), "Property").spriteName	= "card_att_0"+ monster.Element.Value;
			Telrolin.Find_UISprite(monsters, "Icon_Item"+(i+1), "Stars").spriteName		= string.Empty;
		}
	}
	
	void off_stagelevel() {
		// Normal
		Transform obj	= Telrolin.FindTransform(Stage_mat, "New_Button_Common_Normal");
		Telrolin.FindTransform(obj, "Tag_Select_normal").gameObject.SetActive(false);
		
		// Hard
		obj	= Telrolin.FindTransform(Stage_mat, "New_Button_Common_Hard");
		Telrolin.FindTransform(obj, "Tag_Select_Hard").gameObject.SetActive(false);
	}
	
	public void Press_Normal() {
		off_stagelevel();
		
		// Normal
		Transform obj	= Telrolin.FindTransform(Stage_mat, "New_Button_Common_Normal");
		Telrolin.FindTransform(obj, "Tag_Select_normal").gameObject.SetActive(true);
		
		cStageWave.sThis.stage_level	= 1;
		DrawTreasure();
	}
	public void Press_Hard() {
		off_stagelevel();
		
		// Hard
		Transform obj	= Telrolin.FindTransform(Stage_mat, "New_Button_Common_Hard");
		Telrolin.FindTransform(obj, "Tag_Select_Hard").gameObject.SetActive(true);
		
		cStageWave.sThis.stage_level	= 2;
		DrawTreasure();		
	}
	
	void DrawTreasure() {
		// Rewards are looked up by the stage item's ID, and the four icons are filled from the
		// Normal or Hard set to match stage_level; any other level draws nothing.
		DataBase.TreasureReward dbReward	= DB.Instance.GetTreasureReward(stage_dbitem.ID.Value);
		
		if( cStageWave.sThis.stage_level == 1 ) {
			Transform sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item1", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Normal1.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item2", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Normal2.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item3", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Normal3.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item4", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Normal4.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			// sel points to the fourth slot at this line, so only that icon gets the colour.
			sel.GetComponent<UISprite>().color	= Telrolin.ColorTo(139, 173, 255);
		}
		else if( cStageWave.sThis.stage_level == 2 ) {
			Transform sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item1", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Hard1.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item2", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Hard2.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item3", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Hard3.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			sel	= Telrolin.FindTransform(Stage_mat, "Display_Treasures", "Icon_Item4", "Icon_normal");
			Telrolin.Icon_Normal(sel, dbReward.Hard4.Value, 0, 0, 0, 50, string.Empty, 0, false, false);
			
			sel.GetComponent<UISprite>().color	= Telrolin.ColorTo(139, 173, 255);
		}
	}
	
	
	/// <summary>
	/// Finds the effect by path each time because DrawPointinfo reparents it under the current
	/// stage point.
	/// </summary>
	void active_cur_stage_eff(bool isActive) {
		Transform	eff	= Telrolin.FindTransform(sMat, "Zone", "Container_Stages", "Eff_CurrentStage_Normal");
		eff.gameObject.SetActive(isActive);
	}
}
