/*
 * Runs the lobby quest panel and the lobby reward notices. Open shows the panel, hides the lobby's
 * main view and bottom buttons, and asks the server for the quest list. RecvGetQuestList then
 * works in one of two ways. If the panel is open, it rebuilds the normal and daily grids and
 * selects the normal tab. If the panel is closed, it starts QuestNoticeLobby, which shows a notice
 * for each quest in state 1 and claims its reward one quest at a time. Rows are named by quest
 * code so RecvRewardQuest can find and mark them. Close restores the lobby and asks for the list
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class nui_quest : MonoBehaviour {
	/// <summary>
	/// Panel root "Lobby_Quest". It is set only in Open, so isOpen is false and the draw and
	/// cleanup methods have no root until Open has run.
	/// </summary>
	public static	Transform		sMat;
	/// <summary>
	/// Keeps the first instance created; later instances do not replace it.
	/// </summary>
	public static	nui_quest		sThis;

	/// <summary>
	/// True when any normal or daily quest has state 1. Worked out only while the panel is closed,
	/// and read by DrawQuestNotice.
	/// </summary>
	bool isQuestNotice = false;
	/// <summary>
	/// Quest types that get a " (progress/target)" suffix in both grids. Types 32 and 6 are counted
	/// in their own way below.
	/// </summary>
	private int[] types = {3, 4, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 20, 21, 22, 23, 32};
	void Awake()
	{
		if(sThis == null)
			sThis = this;

		// FindNotice waits one frame before sending the quest-list request.
		StartCoroutine(FindNotice());
	}

	public static bool isOpen()
	{
		if(sMat == null)
			return false;

		return sMat.gameObject.activeSelf;
	}

	public void Open()
	{
		// Nothing happens without a lobby instance and a usable network state.
		if(!cGUILobby.GetThis() || !NetworkConnector.CheckNetworkState())
			return;

		NetworkConnector.SendGetQuestList();
		Telrolin.NUI_Dummy(true, 0.5f, true);
		// Clears the new-quest count now that the list is being viewed.
		NetworkConnector.newQuestCnt = 0;

		sMat = Telrolin.FindTransform(transform, "Lobby_Quest");
		sMat.gameObject.SetActive(true);
		cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
		cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
		// Hides the "new" tag on the lobby quest button.
		Telrolin.FindTransform(transform, "General_BottomButtons", "Lobby_Button_Quest", "Tag_New").gameObject.SetActive(false);
	}


	void Update()
	{
		if(isOpen() == false)
			return;

		DrawRemainTime();
	}

	public void DrawRemainTime()
	{
		if(sMat == null)
			return;

		// Counts down to 05:00 tomorrow, which is today's date at 05:00 plus one day. At 22:30 the
		// gap is 6h30m, shown as "06:30:00".
		System.TimeSpan remainTime = new System.TimeSpan(1, 0, 0,0,0);
		System.DateTime dayClock = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 5, 0, 0);
		System.DateTime baseTime = dayClock + remainTime;
		
		System.TimeSpan remainTime2 = baseTime - System.DateTime.Now;
		UILabel cname = Telrolin.Find_UILabel(sMat, "remaind");
		cname.text = System.String.Format("{0:d2}:{1:d2}:{2:d2}", remainTime2.Hours, remainTime2.Minutes, remainTime2.Seconds);
	}
	public void PressNormal()
	{
		ResetScroll();
		// The selected tab plays its click animation forward and the other tab plays it in
		// reverse.
		Transform normalBtn = Telrolin.FindTransform(sMat, "Button_Tab_Normal", "AniRoot");
		Animation normalBtnAni = normalBtn.GetComponent<Animation>();
		PlayTab(normalBtnAni);
		
		Transform dailyBtn = Telrolin.FindTransform(sMat, "Button_Tab_Daily", "AniRoot");
		Animation dailyBtnAni = dailyBtn.GetComponent<Animation>();
		StopTab(dailyBtnAni);
		
		Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal").gameObject.SetActive(true);
		Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily").gameObject.SetActive(false);
		// Switching to the normal tab always hides the daily lock overlay.
		Telrolin.FindTransform(sMat, "Tabs", "DaliyQuestLock").gameObject.SetActive(false);
	}
	
	public void PressDaily()
	{
		ResetScroll();
		Transform normalBtn = Telrolin.FindTransform(sMat, "Button_Tab_Daily", "AniRoot");
		Animation normalBtnAni = normalBtn.GetComponent<Animation>();
		PlayTab(normalBtnAni);
		
		Transform dailyBtn = Telrolin.FindTransform(sMat, "Button_Tab_Normal", "AniRoot");
		Animation dailyBtnAni = dailyBtn.GetComponent<Animation>();
		StopTab(dailyBtnAni);
		Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal").gameObject.SetActive(false);


		// The lock shows only when there are no daily quests and the player is below level 5. If
		// either holds the other way, the daily grid shows.
		if(NetworkConnector.dailyQuest.Count == 0 && cPlayerBox.sThis.level < 5)
		{
			Telrolin.FindTransform(sMat, "Tabs", "DaliyQuestLock").gameObject.SetActive(true);
		}
		else
		{
			Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily").gameObject.SetActive(true);
		}
	}
	void ResetScroll()
	{
		// Puts the scroll panel back at its start offset so a tab switch always begins at the
		// first column. The spring is re-enabled with a zero target.
		Transform targetPanner = Telrolin.FindTransform(sMat, "Tabs", "BG", "Item");
		
		targetPanner.localPosition = new Vector3(91.0f, 0.0f, 0.0f);
		
		UIPanel targetPanel = targetPanner.GetComponent<UIPanel>();
		targetPanel.clipOffset = new Vector2(121.3f, 0.0f);
		SpringPanel targetSpringPanel = targetPanner.GetComponent<SpringPanel>();
		targetSpringPanel.target = new Vector3(0.0f, 0.0f, 0.0f);
		targetSpringPanel.enabled = true;
	}
	
	void PlayTab(Animation ani)
	{
		// Speed 1 plays the tab animation forward. StopTab uses -1 to play it backward.
		ani["Ani_UI_TabClick"].speed = 1.0f;
		ani.Play();
	}
	
	void StopTab(Animation ani)
	{
		ani["Ani_UI_TabClick"].speed = -1.0f;
		ani.Play();
	}

	public  void RecvGetQuestList()
	{
		// If the panel is open, the list fills the grids. If it is closed, it only drives the
		// lobby notice and reward flow.
		if(isOpen())
		{
			Telrolin.NUI_Dummy(false);
			DrawNormalQuest();
			DrawDailyQuest();
			PressNormal();
		}
		else
		{
			isQuestNotice = false;
			for( int i = 0 ; i < NetworkConnector.normalQuest.Count ; i++)
			{
				if(NetworkConnector.normalQuest[i].state == 1) 
				{
					isQuestNotice = true;
					break;
				}
			}
			for( int i = 0 ; i < NetworkConnector.dailyQuest.Count ; i++)
			{
				if (NetworkConnector.dailyQuest[i].state == 1) 
				{
					isQuestNotice = true;
					break;
				}
			}
			// Starts the notice flow even when isQuestNotice is false; in that case the loops show
			// nothing and only the mail-list request follows.
			StartCoroutine(QuestNoticeLobby());
		}
		
	}
	
	IEnumerator QuestNoticeLobby()
	{
		// Waits until the fade overlay is gone, the lobby camera has stopped and no other UI is
		// open, so the notices don't overlap them.
		while(cGUI.sThis.m_Fade.gameObject.activeSelf)
			yield return null;
		
		while(LobbyCam.isCamMovingWay)
			yield return null;

		while(cGUI.isClearNui() == false)
			yield return null;

		yield return new WaitForSeconds(1.0f);
		Transform root = Telrolin.FindTransform(transform, "Notice");
		UILabel label = Telrolin.Find_UILabel(root, "Label_Notice");
		label.color = Color.white;
		// Handles one quest at a time: show notice, claim the reward, hold for 2 s, hide, then a
		// 0.2 s gap. Three finished quests take about 6.6 s plus the first 1 s wait.
		for(int i = 0 ; i < NetworkConnector.normalQuest.Count ; i++)
		{
			if(NetworkConnector.normalQuest[i].state == 1) 
			{
				if(root == null) break;
				root.gameObject.SetActive(true);

				DataBase.Item item = DB.Instance.GetItem_data((int)NetworkConnector.normalQuest[i].questId);
				label.text = string.Format("[ffffff]'{0}'[00ff00]  " + Localization.Get("퀘스트를 완료했습니다.\n메일함을 확인하세요") , item.Desc);
				// Sends the claim again each frame until SendRewardQuest accepts it.
				while(NetworkConnector.SendRewardQuest(NetworkConnector.normalQuest[i].questCode) == false)
					yield return null;
				
				yield return new WaitForSeconds(2.0f);
				
				root.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.2f);
			}
		}
		
		// Daily quests go through the same sequence after all normal ones.
		for(int i = 0 ; i < NetworkConnector.dailyQuest.Count ; i++)
		{
			if (NetworkConnector.dailyQuest[i].state == 1) 
			{
				if(root == null) break;
				root.gameObject.SetActive(true);

				DataBase.Item item = DB.Instance.GetItem_data((int)NetworkConnector.dailyQuest[i].questId);
				
				label.text = string.Format("[ffffff]'{0}'[00ff00]  " + Localization.Get("일일 퀘스트를 완료했습니다.\n메일함을 확인하세요") , item.Desc);
				while(NetworkConnector.SendRewardQuest(NetworkConnector.dailyQuest[i].questCode) == false)
					yield return null;
				
				yield return new WaitForSeconds(2.0f);
				
				root.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.2f);
			}
		}

		// Requests the first 100 mail entries once all rewards have been claimed.
		NetworkConnector.Instance.SendGetMailList(0, 100);
		FindNotice();
	}
	
	
	public void PressQuest(UILabel code, UILabel state)
	{
		// The state label holds the quest's state as text, filled in by the draw methods. "0" gets
		// a red system message and nothing is sent.
		if (state.text== "0") {
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("진행중인 퀘스트입니다") , Color.red);
			return;
		}
		if (state.text == "1") 
		{
			// The code label holds questCode as decimal text, so ulong.Parse gets a number from
			// rows built here. The dummy is shown only if the send was accepted.
			if(NetworkConnector.SendRewardQuest(ulong.Parse(code.text)) == true)
				Telrolin.NUI_Dummy(true, 0.5f, true);
		}
	}

	public void RecvRewardQuest(byte category, ulong questCode)
	{
		Telrolin.NUI_Dummy(false);
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("퀘스트 보상을 우편으로 발송하였습니다") , Color.red);
		if(isOpen())
		{
			// Category 1 means the daily grid; any other value means the normal grid. The row is
			// found by its questCode name, given in DrawNormalQuest or DrawDailyQuest.
			if (category == 1)
			{
				Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily", questCode.ToString(),"border").gameObject.SetActive(false);
				Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily", questCode.ToString(),"QuestOK").gameObject.SetActive(true);
			}
			else
			{
				Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal", questCode.ToString(),"border").gameObject.SetActive(false);
				Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal", questCode.ToString(),"QuestOK").gameObject.SetActive(true);
			}
		}
		// Refreshes the lobby notice tags after the claim, whether or not the panel is open.
		cGUILobby.GetThis().Icons_NoticeTag();
	}

	public void DrawNormalQuest()
	{
		Telrolin.LOOG("DrawNormalQuest");
		Transform targetGrid = Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal");
		
		Transform child = null;
		int cnt = targetGrid.transform.childCount;
		bool was_timeAttack_mission = false;
		// Removes every built row but keeps the "1Line_Quest" template. Destroy runs at the end of
		// the frame, so the child count used by the loop is unchanged.
		for(int i = 0 ; i < cnt ; i++)
		{
			child = targetGrid.transform.GetChild(i);
			if(child.name != "1Line_Quest")
				Destroy(targetGrid.transform.GetChild(i).gameObject);
		}

		List<NetworkConnector.QuestInfo> listdata =  NetworkConnector.normalQuest;
		int listSize = listdata.Count;
		if(listSize <= 0)
		{
		}
		else
		{
			Transform orgitem = null;
			orgitem = Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal", "1Line_Quest");
			Transform targetInven = Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal");

			float initX = 0.0f;
			float initY = 0.0f;
			float pitch = 384.0f;
			float pitch2 = 196.0f;
			int col = 0;
			int line = 0;
			
			Transform row = null;
			string rewardStr = string.Empty;
			string message = string.Empty;


			for( int i = 0 ; i < listSize ; ++i)
			{
				// Quests in state 1 get no row here; they are claimed through the notice flow.
				if(listdata[i].state == 1) continue;
				row = Instantiate(orgitem)as Transform;
				
				row.parent = targetInven;
				row.position = new Vector3(1.0f , 1.0f, 1.0f);
				row.localPosition = new Vector3(initX + pitch * (col), initY - pitch2 * (line) , 0.0f);
				row.localScale = Vector3.one;
				// Named by quest code so RecvRewardQuest can find this row later.
				row.name = listdata[i].questCode.ToString();

				DataBase.Item item = DB.Instance.GetItem_data((int)listdata[i].questId);
				// In the editor the quest id is shown after the name.
				if(Application.isEditor)
					Telrolin.Find_UILabel(row, "Label").text =	item.Name + " (" + listdata[i].questId + ")";
				else
					Telrolin.Find_UILabel(row, "Label").text =	item.Name;
				Telrolin.Find_UILabel(row, "questCode").text =	listdata[i].questCode.ToString();
				Telrolin.Find_UILabel(row, "state").text =	listdata[i].state.ToString();

				

				DataBase.Quest questInfo_data = DB.Instance.GetQuestInfo(listdata[i].questId);
				
				rewardStr = string.Empty;
				// Each reward with a non-zero id adds "name X count, ", and EXP is added last. One
				// reward of 3 plus 50 EXP gives "Name X 3, Exp 50".
				if(questInfo_data.Reward01ID.Value != 0)
				{
					DataBase.Item reward_itemInfo = DB.Instance.GetItem_data((int)questInfo_data.Reward01ID.Value);
					rewardStr += reward_itemInfo.Name.Value +  " X " + questInfo_data.Reward01Count.Value.ToString() + ", ";
				}
				
				if(questInfo_data.Reward02ID.Value != 0)
				{
					DataBase.Item reward_itemInfo = DB.Instance.GetItem_data((int)questInfo_data.Reward02ID.Value);
					rewardStr += reward_itemInfo.Name.Value +  " X " + questInfo_data.Reward02Count.Value.ToString() + ", ";
				}
				
				if(questInfo_data.Reward03ID.Value != 0)
				{
					DataBase.Item reward_itemInfo = DB.Instance.GetItem_data((int)questInfo_data.Reward03ID.Value);
					rewardStr += reward_itemInfo.Name.Value +  " X " + questInfo_data.Reward03Count.Value.ToString() + ", ";
				}
				
				if(questInfo_data.RewardEXP.Value != 0)
				{
					rewardStr += Localization.Get("Exp") + " " + questInfo_data.RewardEXP.Value.ToString();
				}
				
				Telrolin.Find_UILabel(row, "Label_RewardDetail").text = rewardStr;
				
				message = string.Empty;
				// Checks whether the quest type is in types.
				foreach (int i2 in types)
				{
					if (questInfo_data.Type.Value == i2)
						was_timeAttack_mission = true;
				}
				if(was_timeAttack_mission)
				{
					// Type 32 compares the number of pets to Value01. Type 6 compares value1 to
					// Value02. Other listed types compare value1 to Value01, so value1 = 3 and
					// Value01 = 10 gives " (3/10)".
					if(questInfo_data.Type.Value == 32)
					{
						message = " (" + NetworkConnector.petInfo.Count.ToString() + "/" + questInfo_data.Value01.ToString() + ")";
					}
					else if(questInfo_data.Type.Value == 6)
					{
						message = " (" + listdata[i].value1.ToString() + "/" + questInfo_data.Value02.ToString() + ")";
					}
					else
					{
						message = " (" + listdata[i].value1.ToString() + "/" + questInfo_data.Value01.ToString() + ")";
					}
					// Reset so the next row starts with no suffix.
					was_timeAttack_mission = false;
				}
				Telrolin.Find_UILabel(row, "Label_ItemDescription").text = 	item.Desc + message;
				if(listdata[i].state == 1)
				{
					Telrolin.FindTransform(row,"border_QuestOK").gameObject.SetActive(true);
				}
				
				// The row is switched on once its labels are set.
				row.gameObject.SetActive (true);
				line++ ;
				if(line == 2)
				{
					col++;
					line = 0;
				}
			}
			
		}
	}

	/// <summary>
	/// Builds the daily grid the same way as DrawNormalQuest, using the same layout, reward text
	/// and progress suffix, but without the editor id.
	/// </summary>
	public void DrawDailyQuest()
	{
		Telrolin.LOOG("DrawDailyQuest");
		Transform targetGrid = Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily");
		
		Transform child = null;
		int cnt = targetGrid.transform.childCount;
		bool was_timeAttack_mission = false;
		for(int i = 0 ; i < cnt ; i++)
		{
			child = targetGrid.transform.GetChild(i);
			if(child.name != "1Line_Quest")
			Destroy(targetGrid.transform.GetChild(i).gameObject);
		}

		List<NetworkConnector.QuestInfo> listdata =  NetworkConnector.dailyQuest;
		int listSize = listdata.Count;
		if(listSize > 0)
		{
			Transform orgitem = null;
			orgitem = Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily", "1Line_Quest");
			Transform targetInven = Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily");
			
			float initX = 0.0f;
			float initY = 0.0f;
			float pitch = 384.0f;
			float pitch2 = 196.0f;
			int col = 0;
			int line = 0;
			
			Transform row = null;
			string rewardStr = string.Empty;
			string message = string.Empty;

			for( int i = 0 ; i < listSize ; ++i)
			{
				if(listdata[i].state == 1) continue;

				row = Instantiate(orgitem)as Transform;
				
				row.parent = targetInven;
				row.position = new Vector3(1.0f , 1.0f, 1.0f);
				row.localPosition = new Vector3(initX + pitch * (col), initY - pitch2 * (line) , 0.0f);
				row.localRotation = new Quaternion(0,0,0,0);
				row.localScale = new Vector3(1,1,1);
				row.name = listdata[i].questCode.ToString();
				DataBase.Item item = DB.Instance.GetItem_data((int)listdata[i].questId);
				Telrolin.Find_UILabel(row, "Label").text =	item.Name;
				// This description is overwritten below, once the progress suffix is known.
				Telrolin.Find_UILabel(row, "Label_ItemDescription").text =	item.Desc;
				
				Telrolin.Find_UILabel(row, "questCode").text =	listdata[i].questCode.ToString();
				Telrolin.Find_UILabel(row, "state").text =	listdata[i].state.ToString();
				
				DataBase.Quest questInfo_data = DB.Instance.GetQuestInfo(listdata[i].questId);
				
				rewardStr = string.Empty;
				if(questInfo_data.Reward01ID.Value != 0)
				{
					DataBase.Item reward_itemInfo = DB.Instance.GetItem_data((int)questInfo_data.Reward01ID.Value);
					rewardStr += reward_itemInfo.Name.Value +  " X " + questInfo_data.Reward01Count.Value.ToString() + ", ";
				}
				
				if(questInfo_data.Reward02ID.Value != 0)
				{
					DataBase.Item reward_itemInfo = DB.Instance.GetItem_data((int)questInfo_data.Reward02ID.Value);
					rewardStr += reward_itemInfo.Name.Value +  " X " + questInfo_data.Reward02Count.Value.ToString() + ", ";
				}
				
				if(questInfo_data.Reward03ID.Value != 0)
				{
					DataBase.Item reward_itemInfo = DB.Instance.GetItem_data((int)questInfo_data.Reward03ID.Value);
					rewardStr += reward_itemInfo.Name.Value +  " X " + questInfo_data.Reward03Count.Value.ToString() + ", ";
				}
				
				if(questInfo_data.RewardEXP.Value != 0)
				{
					rewardStr += Localization.Get("Exp") + " " + questInfo_data.RewardEXP.Value.ToString();
				}
				
				Telrolin.Find_UILabel(row, "Label_RewardDetail").text = rewardStr;
				message = string.Empty;
				foreach (int i2 in types)
				{
					if(questInfo_data.Type.Value == i2) 
					   was_timeAttack_mission = true;
				}
				if(was_timeAttack_mission)
				{
					if(questInfo_data.Type.Value == 32)
					{
						message = " (" + NetworkConnector.petInfo.Count.ToString() + "/" + questInfo_data.Value01.ToString() + ")";
					}
					else if(questInfo_data.Type.Value == 6)
					{
						message = " (" + listdata[i].value1.ToString() + "/" + questInfo_data.Value02.ToString() + ")";
					}
					else
					{
						message = " (" + listdata[i].value1.ToString() + "/" + questInfo_data.Value01.ToString() + ")";
					}
					was_timeAttack_mission = false;
				}
				Telrolin.Find_UILabel(row, "Label_ItemDescription").text = 	item.Desc + message;
				if(listdata[i].state == 1)
				{
					Telrolin.FindTransform(row,"border_QuestOK").gameObject.SetActive(true);
				}
				
				row.gameObject.SetActive (true);
				line++ ;
				if(line == 2)
				{
					col++;
					line = 0;
				}
			}
			
		}
		else
		{
		}
	}
	
	/// <summary>
	/// The request started here is handled by RecvGetQuestList while the panel is closed, so it
	/// leads to the lobby notice flow.
	/// </summary>
	public void Close()
	{
		if( cGUILobby.GetThis() != null)
		{
			Telrolin.FindTransform(transform, "Lobby_Quest").gameObject.SetActive(false);
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(true);
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);
			StartCoroutine(FindNotice());
		}
		// Runs even when no lobby is present.
		Destroy_QuestListAll();
	}

	void Destroy_QuestListAll()
	{
		Transform targetGrid = Telrolin.FindTransform(sMat, "Tabs", "Grid_Normal");
		Transform child = null;
		int cnt = targetGrid.transform.childCount;
		for(int i = 0 ; i < cnt ; i++)
		{
			child = targetGrid.transform.GetChild(i);
			if(child.name != "1Line_Quest")
				Destroy(targetGrid.transform.GetChild(i).gameObject);
		}

		targetGrid = Telrolin.FindTransform(sMat, "Tabs", "Grid_Daily");
		cnt = targetGrid.transform.childCount;
		for(int i = 0 ; i < cnt ; i++)
		{
			child = targetGrid.transform.GetChild(i);
			if(child.name != "1Line_Quest")
			Destroy(targetGrid.transform.GetChild(i).gameObject);
		}
		// Unloads unused assets and forces a garbage collection after the rows are released.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	
	void DrawQuestNotice()
	{

		// Shows or hides the quest button's "new" tag according to isQuestNotice.
		Transform noticemark = Telrolin.FindTransform(cGUILobby.GetThis().General_BottomButtons, "Lobby_Button_Quest", "Tag_New");
		noticemark.gameObject.SetActive(isQuestNotice);
	}

	IEnumerator FindNotice()
	{
		yield return null;
		NetworkConnector.SendGetQuestList();
	}
}
