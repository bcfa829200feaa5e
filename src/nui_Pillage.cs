/*
 * Drives the pillage panel. Opening it requests the treasure list, and RecvGetTreasureList builds
 * one reusable row per treasure set, each with four treasure icons, a reward icon and a reward
 * button. Prev and Next scroll those rows by moving a SpringPanel to fixed page offsets.
 * Open_SelectOpponent, given a treasure, requests opponents whose reply fills up to four player
 * slots. Starting a pillage then runs a chain in which each Recv method sends the next request,
 * ending in gotoPVP. State carried between these steps sits in statics (sMat, m_select_treasure,
 * m_select_user) and in the isPress_SelectOpponent_Start guard.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class nui_Pillage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; static methods such as isVisible read the instance through it, so they report
	/// false before any instance has awoken.
	/// </summary>
	public static nui_Pillage sThis;

	/// <summary>
	/// Panel root, shared statically and looked up only on the first Open; later opens reuse it.
	/// </summary>
	public static Transform sMat;

	/// <summary>
	/// Assigned in DrawTreasureList, so SpringPage relies on the list having been drawn at least
	/// once.
	/// </summary>
	private Transform m_scroll;

	/// <summary>
	/// 현재 페이지
	/// </summary>
	private int m_page = 0;

	/// <summary>
	/// Cached from m_scroll on the first SpringPage call.
	/// </summary>
	private SpringPanel m_spring;

	/// <summary>
	/// Treasure chosen for pillaging; its id is sent for the opponent lookup and again for the
	/// count check before a fight.
	/// </summary>
	public static NetworkConnector.TreasureItem m_select_treasure = null;

	public Transform mat_SelectOpponent;

	/// <summary>
	/// Guard against repeated start presses; reset when the popup opens and whenever a start
	/// attempt is refused.
	/// </summary>
	bool isPress_SelectOpponent_Start = false;

	/// <summary>
	/// 선택자 태그
	/// </summary>
	private Transform m_SelectTag;
	/// <summary>
	/// Index 0 to 3 into NetworkConnector.pillageCharInfo for the chosen opponent; reset to 0 on
	/// each popup open, matching the tag placed on Point1.
	/// </summary>
	public static int m_select_user = 0;

	void Awake ()
	{
		sThis = this;
	}

	public static bool isVisible ()
	{
		if (sThis && sMat && sMat.gameObject.activeSelf)
			return true;
		else
			return false;
	}


	public void Open ()
	{
		if (sMat == null)
			sMat = Telrolin.FindTransform (transform, "Panel_PillageMode");

		// Shows the pillage panel and hides Pop_EpicMode; Close reverses both.
		sMat.gameObject.SetActive (true);
		Telrolin.FindTransform (transform, "Pop_EpicMode").gameObject.SetActive (false);

		Reload_Treasure ();
	}

	void Reload_Treasure ()
	{
		// The no-argument NUI_Dummy call happens only when the send returns true;
		// RecvGetTreasureList later calls it with false.
		if (NetworkConnector.SendGetTreasureList (0, "Pillage")) {
			Telrolin.NUI_Dummy ();
		}
	}

	public void Close ()
	{
		Telrolin.FindTransform (transform, "Pop_EpicMode").gameObject.SetActive (true);
		sMat.gameObject.SetActive (false);
	}




#region ================보물 읽어오기  +++++++++++++++++++++++++++++++++++++++++++++++++++++++

	/// <summary>
	/// 보물 목록을 서버에서 읽어온것 적용
	/// </summary>
	/// <param name="totalCnt">Total count.</param>
	public void RecvGetTreasureList (int totalCnt)
	{
		Telrolin.NUI_Dummy (false);

		DrawTreasureList ();
	}

	

	/// <summary>
	/// 보물 목록을 그리기
	/// </summary>
	void DrawTreasureList ()
	{
		//+++한판에 4개씩 보여줍니다.
		m_scroll = Telrolin.FindTransform (sMat, "TreasureList", "Scroll View");
		Transform map_grid = Telrolin.FindTransform (m_scroll, "Grid");
		Transform mat_src = Telrolin.FindTransform (sMat, "TreasureList", "Treasure_1Set");

		// The template row stays hidden; only its clones are shown.
		mat_src.gameObject.SetActive (false);

		if (Application.isEditor) {

			//+++ 보물판이 총 몇개 인가요?
			Telrolin.LOOG ("보물목록", NetworkConnector.treasureSet.Count);

			for (int tabIndex = 0; tabIndex < NetworkConnector.treasureSet.Count; tabIndex++) {
				Telrolin.LOOG ("ii", NetworkConnector.treasureSet [tabIndex].rewardId);
				Telrolin.LOOG ("iiiii", DB.Instance.GetItem_data ((int)NetworkConnector.treasureSet [tabIndex].rewardId).Icon.Value);
				for (int i = 0; i < NetworkConnector.treasureSet[tabIndex].treasure.Count; i++) {
					Telrolin.LOOG ("tttt", NetworkConnector.treasureSet [tabIndex].treasure [i].treasureId, NetworkConnector.treasureSet [tabIndex].treasure [i].icon, NetworkConnector.treasureSet [tabIndex].treasure [i].treasureCnt);
				}
			}
		}


		for (int tabIndex = 0; tabIndex < NetworkConnector.treasureSet.Count; tabIndex++) {
			GameObject go = null;
			// Rows are named Treasure_Set plus the index and found again on redraw, so a reload
			// updates existing rows instead of adding duplicates; Press_Reward parses this name
			// back into the set number.
			Transform tran_f = Telrolin.FindTransform (map_grid, "Treasure_Set" + tabIndex);
			if (tran_f) {
				go = tran_f.gameObject;
			}

			if (go == null) {
				go = NGUITools.AddChild (map_grid.gameObject, mat_src.gameObject);
			}

			go.gameObject.SetActive (true);
			go.name = "Treasure_Set" + tabIndex;

			//+++ 보물칸 한줄에 4개입니다.
			for (int treasureSlot = 0; treasureSlot < 4; treasureSlot++) {
				// t is the flat slot index across rows; for row 1, slot 2 it is 2 + 4 * 1 = 6.
				int t = treasureSlot + 4 * tabIndex;
				if (NetworkConnector.treasureSet.Count * 4 > t) {

					Transform mat_TreasureSlot = Telrolin.FindTransform (go.transform, "Treasure_Slot0" + treasureSlot);

					// Each set must hold at least four treasures; slots are named Treasure_Slot00
					// to Treasure_Slot03.
					DrawTreasure (mat_TreasureSlot, NetworkConnector.treasureSet [tabIndex].treasure [treasureSlot]);
				}

			}



			//보물판의 리워드
			Transform mat_TreasureSetReward = Telrolin.FindTransform (go.transform, "Position_Reward");

			DrawReward (mat_TreasureSetReward, NetworkConnector.treasureSet [tabIndex]);


			// 보물의 종류
			UILabel label = Telrolin.Find_UILabel (go.transform, "TreasureSetNameBG", "Label");

			// The row title comes from the item description of the set's first treasure.
			label.text = DB.Instance.GetItem_data ((int)NetworkConnector.treasureSet [tabIndex].treasure [0].treasureId).Desc.Value;

		}
		// Enabled once all rows exist so the grid arranges the added children.
		map_grid.GetComponent<UIGrid> ().enabled = true;

	}



	/// <summary>
	/// 보물 한개 그리기
	/// </summary>
	/// <param name="mat">Mat.</param>
	void DrawTreasure (Transform mat,  NetworkConnector.TreasureItem treasure)
	{
		GameObject go = null;
		Transform tran_f = Telrolin.FindTransform (mat, "Icon_normal(Clone)");
		if (tran_f) {
			go = tran_f.gameObject;
		}


		// The click handler and collider are added only when the icon is first created; the
		// handler is given the treasure passed in on every draw.
		if (go == null) {
			go = NGUITools.AddChild (mat.gameObject, cGUI.sThis.Icon_normal);

			go.gameObject.AddComponent<nui_click_treasure> ();


			//+++ 박스 콜라이더를 달아 준다.
			BoxCollider box_coll = go.gameObject.AddComponent<BoxCollider> ();
			box_coll.isTrigger = true;
			box_coll.size = new Vector3 (74f, 74f, 1f);

		}
		go.GetComponent<nui_click_treasure> ().m_treasure = treasure;


        // Treasures are drawn with a fixed 50 in the argument position where DrawReward passes the
        // equipment grade.
        Telrolin.Icon_Normal(go.transform, treasure.treasureId, 50);

		//+++ 보물의 갯수 표시하기
		UILabel label = Telrolin.Find_UILabel (go.transform.parent, "HaveBG", "Label");
        // The count label sits under the slot, the icon's parent. It starts at 0, so a treasureCnt
        // of -1 shows 0 with the icon tinted 40% black, while any other count, including 0, is
        // printed as is.
        label.text = "0";
        if (treasure.treasureCnt == -1){
			Telrolin.Find_UISprite (go.transform, "IconTreasure").color = new Color (0f, 0f, 0f, 0.4f);
		}
		else{
			label.text = treasure.treasureCnt + "" ;
		}
	}

	/// <summary>
	/// 보물판의 리워드를 꾸며 본다
	/// </summary>
	void DrawReward (Transform mat, NetworkConnector.TreasureSet tset)
	{
		GameObject go = null;
		Transform tran_f = Telrolin.FindTransform (mat, "Icon_normal(Clone)");
		if (tran_f) {
			go = tran_f.gameObject;
		}

		if (go == null) {
			go = NGUITools.AddChild (mat.gameObject, cGUI.sThis.Icon_normal);

		}


		// The reward id is looked up as equipment only to get the grade used for its icon.
		Equipment equipment = DB.Instance.GetEquipment ((int)tset.rewardId);

		Telrolin.Icon_Normal (go.transform, tset.rewardId, (int)equipment.Grade.Value);



		// The handler and collider are added once and reused when the icon is redrawn.
		nui_click_treasure btn = go.gameObject.GetComponent<nui_click_treasure> ();
		if (btn == null)
			btn = go.gameObject.AddComponent<nui_click_treasure> ();

		// A new TreasureItem carrying only the reward id lets the same click handler serve the
		// reward icon.
		NetworkConnector.TreasureItem t_tmp = new NetworkConnector.TreasureItem ();
		t_tmp.treasureId = tset.rewardId;
		btn.m_treasure = t_tmp;


		//+++ 박스 콜라이더를 달아 준다.
		BoxCollider box_coll = go.gameObject.GetComponent<BoxCollider> ();
		if (box_coll == null)
			box_coll = go.gameObject.AddComponent<BoxCollider> ();
		box_coll.isTrigger = true;
		box_coll.size = new Vector3 (74f, 74f, 1f);


		// 다 가지고 있으면 활성화 시켜 준다.
		if (tset.treasure [0].treasureCnt > 0 && tset.treasure [1].treasureCnt > 0 && tset.treasure [2].treasureCnt > 0 && tset.treasure [3].treasureCnt > 0) {
			// Enabled only when each of the first four treasures has a count above 0; counts 1, 2,
			// 0, 3 leave it disabled, and -1 also counts as missing.
			cGUI.sThis.DoActive_btn (Telrolin.FindTransform (mat, "New_Button_reward"), true);
		}
		else {
			cGUI.sThis.DoActive_btn (Telrolin.FindTransform (mat, "New_Button_reward"), false);
		}
	}

#endregion

#region ================좌우 넘기기 +++++++++++++++++++++++++++++++++++++++++++++++++++++++

	public void Press_Prev ()
	{
		m_page--;

		// Pages are limited to 0 through 4, so Prev on page 0 or Next on page 4 re-applies the
		// same target.
		m_page = Mathf.Clamp (m_page, 0, 4);

		//+++ 읽기
		SpringPage (m_page);
	}

	public void Press_Next ()
	{
		m_page++;

		m_page = Mathf.Clamp (m_page, 0, 4);

		//+++ 읽기
		SpringPage (m_page);
	}

	/// <summary>
	/// 페이지로 읽기
	/// </summary>
	/// <param name="index">Index.</param>
	void SpringPage (int index)
	{

		//+++ SpringPanel 없다면 할당
		if (m_spring == null) {
			m_spring = m_scroll.GetComponent<SpringPanel> ();
		}

		// Each page is 570 units wide; page 2 moves the panel to x = -1140.
		m_spring.target = new Vector3 (-570 * index, 0f, 0f);

		m_spring.enabled = true;

		m_page = index;


	}



#endregion






#region ================탈취하기 +++++++++++++++++++++++++++++++++++++++++++++++++++++++


	/// <summary>
	/// 대상 찾기가 Open되어 있는 지 확인
	/// </summary>
	public static bool isVisible_SelectOpponent ()
	{
		if ((sThis == null)) {
			return false;
		}

		if ((sThis.mat_SelectOpponent == null)){
			return false;
		}

		return sThis.mat_SelectOpponent.gameObject.activeSelf;
	}

	/// <summary>
	/// 대상 찾기 창 열기
	/// </summary>
	public void Open_SelectOpponent (NetworkConnector.TreasureItem select_treasure)
	{

		isPress_SelectOpponent_Start = false;

		m_select_treasure = select_treasure;

		// Found under sMat on every open, so Open must have run first; RecvGetTreasureUser and the
		// close coroutine use this transform.
		mat_SelectOpponent = Telrolin.FindTransform (sMat, "Pop_Select_Opponent");
		m_select_user = 0;

		if (m_SelectTag == null) {
			m_SelectTag = Telrolin.FindTransform (mat_SelectOpponent, "SelectTag");
		}

		// The selection tag is moved onto Point1 to match m_select_user = 0.
		m_SelectTag.gameObject.SetActive (true);

		Transform selected_tran_point = Telrolin.FindTransform (mat_SelectOpponent, "Point1");

		m_SelectTag.parent = selected_tran_point.transform;
		m_SelectTag.transform.localPosition = Vector3.zero;


		//+++ mat를 먼저 불러 놓아야 함수 안에서 찾아 지고 있음
		if (NetworkConnector.SendGetTreasureUser (m_select_treasure.treasureId)) {
			Telrolin.NUI_Dummy ();
		}


	}

	/// <summary>
	/// 서버로 부터 상대 목록을 받아옴.
	/// </summary>
	public void RecvGetTreasureUser ()
		{

			Telrolin.NUI_Dummy (false);

			// The popup becomes visible only once the opponent list has arrived.
			mat_SelectOpponent.gameObject.SetActive (true);

			Transform [] all_point = new Transform[4];


			for (int i = 0; i < 4; i++) {

				all_point [i] = Telrolin.FindTransform (mat_SelectOpponent, "AddedObjs", "Point" + (i + 1), "PlayerSlot");
				
			}

			for (int i = 0; i < 4; i++) {
				// Slots past the received count are hidden; with two opponents Point1 and Point2
				// show while Point3 and Point4 hide.
				all_point [i].gameObject.SetActive(i<NetworkConnector.pillageCharInfo.Count);
                //+++ 서버에서 받아 왔음
                if (i<NetworkConnector.pillageCharInfo.Count) {

					Telrolin.Find_UILabel (all_point [i], "PlayerID").text = NetworkConnector.pillageCharInfo [i].nickname;

					// The shown level is derived from the opponent's experience through the DB.
					int curr_level = DB.Instance.GetHeroLevel (NetworkConnector.pillageCharInfo[i].charExp);
					Telrolin.Find_UILabel (all_point [i], "Icon_Player", "Label").text = "Lv." + curr_level;
				}

			
			}

			Transform mat_icon = Telrolin.FindTransform (mat_SelectOpponent,"shadow_item");

			GameObject go = null;
			Transform tran_f = Telrolin.FindTransform (mat_icon, "Icon_normal(Clone)");
			if (tran_f) {
				go = tran_f.gameObject;
			}
			
			
			if (go == null) {
				go = NGUITools.AddChild (mat_icon.gameObject, cGUI.sThis.Icon_normal);
				
			}

			if (go) {


				// The icon of the selected treasure is drawn with the same fixed 50 used in
				// DrawTreasure.
				Telrolin.Icon_Normal(go.transform, m_select_treasure.treasureId, 50);

			}





		}
		
		/// <summary>
		/// 대상 찾기 창 닫기
		/// </summary>
		public void Close_SelectOpponent ()
		{
			// Hiding runs in a coroutine so the popup stays active until its close animation has
			// played.
			StartCoroutine (Close_SelectOpponent_post ());
		}
	IEnumerator Close_SelectOpponent_post()
	{
		Animator ani = Telrolin.Find<Animator>(mat_SelectOpponent);

		ani.SetInteger("Close",1);

		//+++ 아주 긴 시간동안 체크 해서 지나가면 나가기
		float dt = 0f;
		// Waits up to about ten seconds of frame time for the SceneSet_Close state, then until
		// that state's normalizedTime reaches 1 before deactivating.
		while (!ani.GetCurrentAnimatorStateInfo(0).IsName("SceneSet_Close"))
		{
			if(dt>10f ){
				break;
			}
			dt+=Time.deltaTime;
			yield return null;
		}		
		while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			yield return null;
		}
		
		
		
		mat_SelectOpponent.gameObject.SetActive (false);
		
	}



		public void Press_SelectOpponent_Start ()
		{
		// Stays set while a start request is in progress; cleared again when the attempt is refused.
		if (isPress_SelectOpponent_Start) {
			return;
		}
			isPress_SelectOpponent_Start = true;



		// With no opponents received there is nobody to index, so the guard is cleared and a
		// message shown.
		if(NetworkConnector.pillageCharInfo.Count==0){
			isPress_SelectOpponent_Start = false;
			cGUI.sThis.m_SystemMessage.AddMessage (Localization.Get("불가능 합니다"), Color.red);
			return;
		}

		// Asks for the chosen opponent's count of the selected treasure; RecvGetTreasureCnt
		// continues the chain.
		NetworkConnector.SendGetTreasureCnt(NetworkConnector.pillageCharInfo[m_select_user].accountCode ,NetworkConnector.pillageCharInfo[m_select_user].charCode ,m_select_treasure.treasureId);




		}


	public void RecvGetTreasureCnt (int count)
		{
		// A count of zero leaves nothing to take; the guard is cleared so the player can choose
		// again.
		if(count==0){
			isPress_SelectOpponent_Start = false;
			cGUI.sThis.m_SystemMessage.AddMessage (Localization.Get("불가능 합니다"), Color.red);
			return;
		}
		
			//+++ 싸움 시작 요청
			NetworkConnector.SendStartPVP ();

		}
		
		/// <summary>
		/// Requests the chosen opponent's hired character with the tag nui_pillage;
		/// RecvGetHiredChar then switches to PVP.
		/// </summary>
		public void RecvStartPVP ()
		{
		NetworkConnector.SendGetHiredChar ( NetworkConnector.pillageCharInfo[m_select_user].accountCode ,NetworkConnector.pillageCharInfo[m_select_user].charCode, 0,"nui_pillage");
		}
		
		public void RecvGetHiredChar ()
		{
			DarkLord.sThis.gotoPVP ();
		}

	
	
	/// <summary>
	/// 새로 고침
	/// </summary>
	public void Press_SelectOpponent_Refresh ()
		{
		}
		
		public void Press_SelectOpponent_user (UIButton btn)
		{
			Telrolin.LOOG ("Press_SelectOpponent_user", btn.name);
			
			// The tag follows the pressed button, and the names Point1 to Point4 map to indexes 0
			// to 3; any other name leaves m_select_user unchanged.
			m_SelectTag.gameObject.SetActive (true);
			
			m_SelectTag.parent = btn.transform;
			m_SelectTag.transform.localPosition = Vector3.zero;
			
			//+++ user 유저 정보 셋
			if (btn.name == "Point1") {
				m_select_user = 0;
			} else if (btn.name == "Point2") {
				m_select_user = 1;
			} else if (btn.name == "Point3") {
				m_select_user = 2;
			}  else if (btn.name == "Point4") {
				m_select_user = 3;
			}
		}
	#endregion


#region ================보물판 받기 +++++++++++++++++++++++++++++++++++++++++++++++++++++++

	public void Press_Reward (UIButton btn)
	{
		// The reward button sits two levels below its Treasure_Set row.
		Transform t = btn.transform.parent.parent;


		Telrolin.LOOG ("Press_Reward",t);

		// Treasure_Set0 , Treasure_Set1 ...
		int setNum = System.Int32.Parse (t.name.Replace ("Treasure_Set", string.Empty));
		// Row names are zero-based but the sent set number is one-based: Treasure_Set2 sends 3.
		NetworkConnector.SendRewardTreasure ((byte)(setNum + 1)); // 1~4

	}


	public void RecvRewardTreasure(int itemId,int itemCnt)
	{

		// After a reward the mail notice is redrawn and the treasure list reloaded so counts and
		// reward buttons update.
		cGUILobby.GetThis ().Draw_Notice_Mail (NetworkConnector.mailInfo.Count);

		Reload_Treasure ();
		MessageboxOk.Play (string.Empty, Localization.Get("SendReward"), Localization.Get("확인"),null);
	}


#endregion


}
