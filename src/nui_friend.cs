/*
 * Runs the lobby's friend popup. Open shows the popup found under this object, hides the lobby's
 * main view and bottom buttons, and asks the server for lists through NetworkConnector. Button
 * handlers check limits locally and send requests. The Recv methods rebuild each scroll list by
 * cloning a template row for every entry of NetworkConnector's static lists (friendList,
 * requestList, responseFriend, recommendFriend), and each row is named by its account code so
 * later lookups can find it. sMat must be set by Open before any drawing method runs. A coroutine
 * started by Open ticks every half second and, while remainFlow is true, redraws the soul-stone
 * gift countdowns in remainTime, whose index i must match friendList[i].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Net.NetworkInformation;

using System.Xml.Serialization;

public class nui_friend : MonoBehaviour 
{
	/// <summary>
	/// Root of the friend popup, assigned by Open. It is null until the first Open, and isOpen
	/// reports that as closed.
	/// </summary>
	public static Transform		sMat;
	/// <summary>
	/// Set in Start. isOpen_Request reads through it, so it needs Start to have run.
	/// </summary>
	public static nui_friend	sThis;

	/// <summary>
	/// Gate for the countdown coroutine. When true, each half-second tick calls DrawRemainTime.
	/// When false, redrawing pauses but the coroutine keeps running.
	/// </summary>
	public bool remainFlow = false;
	/// <summary>
	/// One countdown per friend row, rebuilt by FriendList in friendList order. DrawSoulStone and
	/// DrawRemainTime index it in step with friendList.
	/// </summary>
	public List<RemainTime> 	remainTime = new List<RemainTime>();

	#region Start / Update
	void Start()
	{
		sThis = this;
	}
	#endregion
	
	#region OPEN / CLOSE / UPDATE
	/// <summary>
	/// Open only when Open has assigned sMat and its GameObject is itself active. activeSelf
	/// ignores the state of its parents.
	/// </summary>
	public static bool isOpen()
	{	
		if(sMat == null)
		{
			return false;
		}
		
		return sMat.gameObject.activeSelf;
	}
	
	/// <summary>
	/// Does nothing unless the lobby GUI exists. PressRequestTap runs before the popup is shown, so
	/// the request tab starts selected.
	/// </summary>
	public void Open()
	{
		if(cGUILobby.GetThis())
		{
			sMat = Telrolin.FindTransform(transform, "Pop_Friend_AddFriend");
			PressRequestTap();
			sMat.gameObject.SetActive(true);
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
			StartCoroutine(RemainTimeRoutine());

			NetworkConnector.SendRequestList("getlist");
		}
	}

	void Update ()
	{
		if(isOpen() == false)
		{
			return;
		}
	}
	#endregion

	#region FRIEND
	/// <summary>
	/// lb.text must hold a decimal account code, because ulong.Parse throws on anything else,
	/// including empty text. The checks run in order: already a friend, already requested, 10
	/// pending requests, 20 friends. The first one that matches shows a red message and nothing is
	/// sent. For example, with 10 pending requests and 20 friends, only the request-limit message
	/// appears.
	/// </summary>
	public void RequestFriend(UILabel lb)
	{
		Telrolin.LOOG(lb.text);
		
		//이미 친구인 경우 처리
		List<NetworkConnector.FriendInfo> friendList = NetworkConnector.friendList;
		for (int i = 0; i < friendList.Count; i++) 
		{
			if(friendList[i].accountCode == ulong.Parse(lb.text))
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("이미 친구입니다"), Color.red);
				return;
			}
		}

		//이미 요청인 경우 처리
		List<NetworkConnector.FriendInfo> requestList = NetworkConnector.requestList;
		for (int i = 0; i < requestList.Count; i++) 
		{
			if(requestList[i].accountCode == ulong.Parse(lb.text))
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("이미 요청하였습니다."), Color.red);
				return;
			}
		}
		
		if(NetworkConnector.requestList.Count >= 10)
		{
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("더 이상 요청할 수 없습니다."), Color.red);
			return;
		}
		else if(NetworkConnector.friendList.Count >= 20)
		{
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("더이상 친구를 추가할 수 없습니다"), Color.red);
			return;
		}

		NetworkConnector.SendRequestFriend(ulong.Parse(lb.text));
	}
	
	/// <summary>
	/// Only the 20-friend cap is checked here. The account code in lb.text is parsed the same way
	/// as in RequestFriend.
	/// </summary>
	public void AcceptFriend(UILabel lb)
	{
		if(NetworkConnector.friendList.Count >= 20)
		{
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("더이상 친구를 추가할 수 없습니다"), Color.red);
			return;
		}
		
		Telrolin.LOOG(lb.text);
		NetworkConnector.SendAcceptFriend(ulong.Parse(lb.text));
	}
	
	public void RecvRecommendFriend()
	{
		RecommendFriend();
	}
	
	/// <summary>
	/// Once a request is sent, the recommendation rows are redrawn from recommendFriend.
	/// </summary>
	public void RecvRequestFriend()
	{
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("친구 신청하였습니다"), Color.red);
		RecommendFriend();
	}
	
	/// <summary>
	/// After an accept, the incoming-request rows are redrawn from responseFriend.
	/// </summary>
	public void RecvAcceptFriend()
	{
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("친구 신청을 수락하였습니다"), Color.red);
		ResponseFriend();
	}

	/// <summary>
	/// With the popup open, the incoming list is redrawn and the recommendation rows are filled.
	/// They come from the server when recommendFriend is empty and from the cached list otherwise.
	/// With the popup closed, only the lobby's friend badge is updated, using the number of
	/// incoming requests.
	/// </summary>
	public void RecvResponseFriend()
	{
		if(nui_friend.isOpen() == true)
		{
			ResponseFriend();
			if(NetworkConnector.recommendFriend.Count == 0)
			{
				NetworkConnector.SendRecommendFriend();
			}
			else
			{
				Telrolin.LOOG("recommendFriend.Count == 0");
				RecvRecommendFriend();
			}
		}
		else
		{
			cGUILobby.GetThis().Draw_Notice_Friends(NetworkConnector.responseFriend.Count);
		}
	}

	/// <summary>
	/// The friend-list request is sent first, and the tabs animate only if SendGetFriendList
	/// returns true. The category switch and the row rebuild wait for RecvGetFriendList, but
	/// remainFlow is turned on here, before the rows are rebuilt.
	/// </summary>
	public void PressFriendTap()
	{
		if(NetworkConnector.SendGetFriendList("myinfo"))
		{
			remainFlow = true;

			
			Animation ani = null;
			ani = Telrolin.Find_Animation(sMat, "New_Request_Tab", "AniRoot");
			ani.enabled = true;
			StopTab(ani);
			
			ani = Telrolin.Find_Animation(sMat, "New_Friend_Tab", "AniRoot");
			ani.enabled = true;
			PlayTab(ani);
		}
	}
	
	/// <summary>
	/// Rebuilds the friend rows, then swaps the visible category from requests to my friends.
	/// </summary>
	public void RecvGetFriendList()
	{

		FriendList();
		Telrolin.FindTransform(sMat, "Category_Request").gameObject.SetActive(false);
		Telrolin.FindTransform(sMat, "Category_Myfriends").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Unlike PressFriendTap, the category switch happens right away when the send succeeds.
	/// Countdown redrawing pauses while the friend rows are hidden.
	/// </summary>
	public void PressRequestTap()
	{
		if(NetworkConnector.SendResponseFriend())
		{
			Telrolin.FindTransform(sMat, "Category_Request").gameObject.SetActive(true);
			Telrolin.FindTransform(sMat, "Category_Myfriends").gameObject.SetActive(false);
			remainFlow = false;

			Animation ani = null;
			ani = Telrolin.Find_Animation(sMat, "New_Request_Tab", "AniRoot");
			ani.enabled = true;
			PlayTab(ani);
			
			ani = Telrolin.Find_Animation(sMat, "New_Friend_Tab", "AniRoot");
			ani.enabled = true;
			StopTab(ani);
		}
	}
	
	/// <summary>
	/// The parsed account code is kept in a field because the Yes callback takes no arguments. A
	/// second press before answering overwrites it.
	/// </summary>
	public void DeleteFriendBtn(UILabel lb)
	{
		Telrolin.LOOG("DeleteFriendBtn ==> " + lb.text);
		DeleteFriend_AccountCode = ulong.Parse(lb.text);
		MessageboxYesNo.Play(string.Empty, Localization.Get("친구를 삭제하시겠습니까?"), Localization.Get("예"), new MessageboxYesNo.EventDelegate(DeleteFriend_Yes), Localization.Get("아니오"), null);
	}
	/// <summary>
	/// Set by DeleteFriendBtn and read by DeleteFriend_Yes. It is 0 until the first press.
	/// </summary>
	ulong DeleteFriend_AccountCode = 0;
	void DeleteFriend_Yes()
	{
		NetworkConnector.SendDeleteFriend(DeleteFriend_AccountCode);
	}
	
	/// <summary>
	/// Same two-step pattern as DeleteFriendBtn, with the code kept in CancelRequest_AccountCode
	/// until Yes is chosen.
	/// </summary>
	public void CancelRequestFriend(UILabel lb)
	{
		Telrolin.LOOG("CancelRequestFriend ==> " + lb.text);
		CancelRequest_AccountCode = ulong.Parse(lb.text);
		MessageboxYesNo.Play(string.Empty, Localization.Get("친구 요청을 삭제하시겠습니까?"), Localization.Get("예"), new MessageboxYesNo.EventDelegate(CancelRequest_Yes), Localization.Get("아니오"), null);
	}
	ulong CancelRequest_AccountCode = 0;
	void CancelRequest_Yes()
	{
		NetworkConnector.SendCancelRequestFriend(CancelRequest_AccountCode);
	}
	
	public void RecvCancelRequest()
	{
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("요청 목록에서 삭제했습니다."), Color.red);
		RequestList();
	}

	/// <summary>
	/// Only sends the account code. The button changes only when RecvSendSoulStone runs.
	/// </summary>
	public void SendSoulStoneBtn(UILabel lb)
	{
		Telrolin.LOOG("SendSoulStoneBtn ==> " + lb.text);
		NetworkConnector.SendSendSoulStone(ulong.Parse(lb.text));
	}
	
	/// <summary>
	/// Unlike the other handlers, the text is sent as a string without parsing.
	/// </summary>
	public void SearchFriendBtn(UILabel lb)
	{
		Telrolin.LOOG("SearchFriendBtn ==> " + lb.text);
		NetworkConnector.SendSearchFriend(lb.text);
	}
	/// <summary>
	/// Results are drawn from recommendFriend, the same list the recommendation rows use. The
	/// search input label is then reset to its localized placeholder text.
	/// </summary>
	public void RecvSearchFriend()
	{
		RecommendFriend();		
		Telrolin.Find_UILabel(sMat, "Category_Request", "bg_search", "InputID", "Label").text = Localization.Get("친구 검색");
	}

	public void RefreshBtn()
	{
		NetworkConnector.SendRecommendFriend();
	}

	#region Request

	/// <summary>
	/// Needs sThis to be set by Start. Returns false until Request_mat is assigned, either by
	/// RecvRequestList or in the inspector.
	/// </summary>
	public static bool isOpen_Request()
	{
		if(sThis.Request_mat == null)
		{
			return false;
		}
		
		return sThis.Request_mat.gameObject.activeSelf;
	}
	
	public Transform Request_mat;

	public void OpenRequest()
	{
		NetworkConnector.SendRequestList("OpenRequest");
	}
		
	/// <summary>
	/// Rows are built before the popup is shown. Pop_Request is looked up under sMat only once and
	/// then cached in Request_mat.
	/// </summary>
	public void RecvRequestList()
	{
		RequestList();

		if(Request_mat == null)
		{
			Request_mat = Telrolin.FindTransform(sMat, "Pop_Request");
		}
		Request_mat.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Expects Request_mat to be assigned already, by RecvRequestList or in the inspector.
	/// </summary>
	public void CloseRequest()
	{		
		Request_mat.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// trName is the account code of the gift target, which is matched against the row names.
	/// </summary>
	public void RecvSendSoulStone(ulong trName)
	{
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("영혼석을 우편함으로 발송하였습니다"), Color.red);
		DrawSoulStone(trName);
	}

	
	/// <summary>
	/// The friend list is fetched again through PressFriendTap, so the rows and countdowns are
	/// rebuilt from the server's reply.
	/// </summary>
	public void RecvDeleteFriend()
	{
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("친구 목록에서 삭제했습니다"), Color.red);
		PressFriendTap();
	}

	#endregion

	/// <summary>
	/// Finds the countdown whose trName equals the account code and restarts it from
	/// friendList[i].soulStoneTime, read at call time. The loop runs over friendList.Count but
	/// indexes remainTime, so both must have the same length. remainFlow ends true whether or not a
	/// match was found.
	/// </summary>
	public void DrawSoulStone(ulong trName)
	{
		int count = NetworkConnector.friendList.Count;
		remainFlow = false;

		if(count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				if(trName.ToString() == remainTime[i].trName)
				{
					// Example: a soulStoneTime of 7200 makes the countdown end two hours from now.
					remainTime[i].endTime = DateTime.Now.AddSeconds(NetworkConnector.friendList[i].soulStoneTime);
					// The button is deactivated, its collider is disabled, and then it is
					// reactivated. It stays visible but can't be clicked until DrawRemainTime
					// finishes the countdown.
					Telrolin.FindTransform(sMat, "Category_Myfriends", remainTime[i].trName, "Button_SendSoulstone").gameObject.SetActive(false);
					Telrolin.FindTransform(sMat, "Category_Myfriends", remainTime[i].trName, "Button_SendSoulstone").collider.enabled = false;
					Telrolin.FindTransform(sMat, "Category_Myfriends", remainTime[i].trName, "Button_SendSoulstone").gameObject.SetActive(true);
					break;
				}
			}
		}
		remainFlow = true;
	}

	public void FriendList()
	{
		Telrolin.LOOG("FriendList");
		
		//처음 데이터 삭제
		Transform child = null;
		Transform grid = Telrolin.FindTransform(sMat, "Category_Myfriends", "Scroll View", "Grid");
		
		int children = grid.transform.childCount;
		// Destroy in Unity takes effect at the end of the frame, so childCount and GetChild(i)
		// stay valid through this loop. Children named like the template are kept.
		for (int i=0; i<children; i++)  
		{
			child = grid.transform.GetChild(i);
			if(child.name != "1line_Friend")
				Destroy(grid.transform.GetChild(i).gameObject);
		}
		
		//받은 데이터로 그림 추가	    
		List<NetworkConnector.FriendInfo> Array = NetworkConnector.friendList;
		int x = Array.Count;
		// Example: 7 friends shows "7 / 20".
		Telrolin.Find_UILabel(sMat, "Category_Myfriends", "Counter_Friends").text = x.ToString() + " / 20";
		Telrolin.Find_UILabel(sMat, "Category_Myfriends", "Description", "Label").text = Localization.Get("게임친구는 최대 20명까지 추가 가능합니다") + "\n" + Localization.Get("영혼석 선물은 2시간마다 할 수 있습니다");
		// The countdown list is rebuilt alongside the rows so that index i matches
		// friendList[i]. When the list is empty, it is left cleared.
		remainTime.Clear();
				
		if(x > 0)
		{			
			GameObject go = null;
			Transform obj = Telrolin.FindTransform(sMat, "Category_Myfriends", "1line_Friend");
			
			float y = 0;
			int idy = 0;
			for (int i=0; i<x; i++)
			{				
				go = Instantiate(obj.gameObject) as GameObject;
				go.transform.parent = grid;
				go.transform.position = new Vector3(1,1,1);	
				// y stays 0, so rows stack downward 100 units apart. For example, the third row
				// (idy 2) sits at -200.
				go.transform.localPosition = new Vector3(0, y - (idy * 100), 0);
				go.transform.localRotation = new Quaternion(0, 0, 0, 0);
				go.transform.localScale = new Vector3(1, 1, 1);				
				// Row names are account codes, and DrawSoulStone and DrawRemainTime find rows by
				// this name under Grid.
				go.name = Array[i].accountCode.ToString();
				go.gameObject.SetActive(true);
				
				// Rows with no pet (petItemId of 0 or less) hide the pet icon parts and show
				// "Empty".
				if(Array[i].petItemId > 0)
				{
					Telrolin.Icon_Pet(go.transform, Array[i].petItemId, Array[i].petExp, Array[i].petStar);
				}
				else
				{
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Tag_Property").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Stars").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Icon").gameObject.SetActive(false);
					Telrolin.Find_UILabel(go.transform, "Label_Lv").text = "Empty";
				}

				Telrolin.Find_UILabel(go.transform, "ID").text = Array[i].nickname;
				Telrolin.Find_UILabel(go.transform, "account_code").text = Array[i].accountCode.ToString();


				// accessTime is in seconds since the Unix epoch. ToLocalTime treats this
				// unspecified-kind value as UTC, so the time shown is local.
				DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);

				Telrolin.Find_UILabel(go.transform, "OnlineStatus").text = Localization.Get("최근 접속일") + " : " + (time.ToLocalTime().AddSeconds(Array[i].accessTime)).ToString();
												
				remainTime.Add(new RemainTime());
				remainTime[i].trName = Array[i].accountCode.ToString();


				// -1 means a gift can be sent now. The countdown text is cleared, and an endTime
				// of MinValue tells DrawRemainTime to skip the entry.
				if(Array[i].soulStoneTime == -1)
				{
					Telrolin.Find_UILabel(go.transform, "Button_SendSoulstone", "LeftTime").text = string.Empty;
					remainTime[i].endTime = DateTime.MinValue;
				}
				else
				{
					Telrolin.FindTransform(go.transform, "Button_SendSoulstone").collider.enabled = false;
					// endTime starts at the RemainTime's construction time, so this is now plus
					// the seconds left. For example, 1800 ends half an hour after the rows are
					// built. The collider disabled above stays off until the countdown finishes.
					remainTime[i].endTime = remainTime[i].endTime.AddSeconds(Array[i].soulStoneTime);
				}
				
				UISprite us = Telrolin.Find_UISprite(go.transform, "Image_User");
				Telrolin.Icon_Face(us, Array[i].hair, Array[i].face);

				// cUserInfo on each row carries the friend's account code, character code and
				// nickname.
				cUserInfo userinfo = go.gameObject.AddComponent<cUserInfo>();
				userinfo.Set((int)Array[i].accountCode, (int)Array[i].charCode, Array[i].nickname);

				idy++;

			}

			// UIGrid is enabled only when at least one row was built, after all rows are in place.
			grid.GetComponent<UIGrid>().enabled = true;
		}
	}
	
	/// <summary>
	/// endTime defaults to the moment of construction, and FriendList adds the remaining seconds to
	/// it.
	/// </summary>
	public class RemainTime
	{
		public string trName = string.Empty;
		public DateTime endTime = DateTime.Now;
	}

	/// <summary>
	/// Never exits on its own. It waits half a second between ticks, so the labels update about
	/// twice a second.
	/// </summary>
	IEnumerator RemainTimeRoutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(remainFlow == false)
			{
				continue;
			}

			DrawRemainTime();
		}
	}
	
	/// <summary>
	/// Refreshes each running countdown label. A countdown whose endTime has passed is finished on
	/// the next tick. Finished entries hold DateTime.MinValue and are skipped.
	/// </summary>
	public void DrawRemainTime()
	{
		if(sMat == null)
		{
			return;
		}

		string trName = string.Empty;
		DateTime endTime = DateTime.Now;
		DateTime curTime = DateTime.Now;

		for (int i = 0; i < remainTime.Count; i++) 
		{
			trName = remainTime[i].trName;
			endTime = remainTime[i].endTime;
			// Finished entries are skipped. A past endTime is treated as no time left.
			if(endTime != DateTime.MinValue)
			{
				// Clamping to zero sends an overdue entry into the finish branch instead of
				// showing a negative time.
				TimeSpan span = curTime < endTime ? endTime - curTime : TimeSpan.Zero;

				// This is true when under 1 second remains or the time has passed. Days are ignored, which
				// holds because a countdown stays under two hours. For example, 5400 s left shows
				// "01:30:00".
				if(span.Hours == 0 && span.Minutes == 0 && span.Seconds == 0)
				{
					Telrolin.Find_UILabel(sMat, "Category_Myfriends", "Scroll View", "Grid", trName, "Button_SendSoulstone", "LeftTime").text = string.Empty;
					// The button is turned off, its collider is re-enabled, and it is turned on
					// again, which makes it clickable once more.
					Telrolin.FindTransform(sMat, "Category_Myfriends", "Scroll View", "Grid", trName, "Button_SendSoulstone").gameObject.SetActive(false);
					Telrolin.FindTransform(sMat, "Category_Myfriends", "Scroll View", "Grid", trName, "Button_SendSoulstone").collider.enabled = true;
					Telrolin.FindTransform(sMat, "Category_Myfriends", "Scroll View", "Grid", trName, "Button_SendSoulstone").gameObject.SetActive(true);

					// endTime is set to DateTime.MinValue so the next tick skips
					// this entry. soulStoneTime = -1 marks the gift as available again. It relies
					// on index i matching friendList.
					remainTime[i].endTime = DateTime.MinValue;
					NetworkConnector.friendList[i].soulStoneTime = -1;
				}
				else
				{
					Telrolin.Find_UILabel(sMat, "Category_Myfriends", "Scroll View", "Grid", trName, "Button_SendSoulstone", "LeftTime").text = string.Format("{0:d2}:{1:d2}:{2:d2}", span.Hours, span.Minutes, span.Seconds);
				}
			}
		}
	}

	/// <summary>
	/// Same clear-and-clone pattern as FriendList, but over recommendFriend, with rows 80 units
	/// apart and no countdowns. Label_OnOffStatus shows the account code here.
	/// </summary>
	public void RecommendFriend()
	{
		Telrolin.LOOG("RecommendFriend");
		
		//처음 데이터 삭제
		Transform child = null;
		Transform grid = Telrolin.FindTransform(sMat, "Category_Request", "bg_search", "Scroll View");
		
		int children = grid.transform.childCount;
		for (int i=0; i<children; i++)  
		{
			child = grid.transform.GetChild(i);
			if(child.name != "1line_Friend_request")
				Destroy(grid.transform.GetChild(i).gameObject);
		}
		
		//받은 데이터로 그림 추가	    
		List<NetworkConnector.FriendInfo> Array = NetworkConnector.recommendFriend;
		int x = Array.Count;
		
		if(x > 0)
		{			
			GameObject go = null;
			Transform obj = Telrolin.FindTransform(sMat, "Category_Request", "bg_search", "1line_Friend_request");
			
			float y = 0;
			int idy = 0;
			for (int i=0; i<x; i++)
			{				
				go = Instantiate(obj.gameObject) as GameObject;
				go.transform.parent = grid;
				go.transform.position = new Vector3(1,1,1);	
				go.transform.localPosition = new Vector3(0, y - (idy * 80), 0);
				go.transform.localRotation = new Quaternion(0, 0, 0, 0);
				go.transform.localScale = new Vector3(1, 1, 1);
				go.name = Array[i].accountCode.ToString();
				go.gameObject.SetActive(true);
				
				if(Array[i].petItemId > 0)
				{
					Telrolin.Icon_Pet(go.transform, Array[i].petItemId, Array[i].petExp, Array[i].petStar);
				}
				else
				{
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Tag_Property").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Stars").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Icon").gameObject.SetActive(false);
					Telrolin.Find_UILabel(go.transform, "Label_Lv").text = "Empty";
				}

				Telrolin.Find_UILabel(go.transform, "Label_UserIID").text = Array[i].nickname;
				Telrolin.Find_UILabel(go.transform, "Label_OnOffStatus").text = Array[i].accountCode.ToString();
				
				UISprite us = Telrolin.Find_UISprite(go.transform, "Image_User");
				Telrolin.Icon_Face(us, Array[i].hair, Array[i].face);
								
				idy ++;
			}
		}
	}
	
	/// <summary>
	/// Draws the incoming requests from responseFriend. The template is found inside the scroll
	/// view itself and survives the clearing loop by its name. Label_OnOffStatus is hidden but
	/// still holds the row's account code.
	/// </summary>
	public void ResponseFriend()
	{
		Telrolin.LOOG("ResponseFriend");
		
		//처음 데이터 삭제
		Transform child = null;
		Transform grid = Telrolin.FindTransform(sMat, "Category_Request", "bg_request", "Scroll View");
		
		int children = grid.transform.childCount;
		for (int i=0; i<children; i++)  
		{
			child = grid.transform.GetChild(i);
			if(child.name != "1line_Friend_request")
				Destroy(grid.transform.GetChild(i).gameObject);
		}
		
		//받은 데이터로 그림 추가	    
		List<NetworkConnector.FriendInfo> Array = NetworkConnector.responseFriend;
		int x = Array.Count;
		
		if(x > 0)
		{			
			GameObject go = null;
			Transform obj = Telrolin.FindTransform(grid, "1line_Friend_request");
			
			float y = 0;
			int idy = 0;
			for (int i=0; i<x; i++)
			{				
				go = Instantiate(obj.gameObject) as GameObject;
				go.transform.parent = grid;
				go.gameObject.SetActive(true);
				go.transform.position = new Vector3(1,1,1);
				go.transform.localPosition = new Vector3(0, y - (idy * 80), 0);
				go.transform.localRotation = new Quaternion(0, 0, 0, 0);
				go.transform.localScale = new Vector3(1, 1, 1);
				go.name = Array[i].accountCode.ToString();

				if(Array[i].petItemId > 0)
				{
					Telrolin.Icon_Pet(go.transform, Array[i].petItemId, Array[i].petExp, Array[i].petStar);
				}
				else
				{
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Tag_Property").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Stars").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Icon").gameObject.SetActive(false);
					Telrolin.Find_UILabel(go.transform, "Label_Lv").text = "Empty";
				}

				Telrolin.Find_UILabel(go.transform, "Label_UserIID").text = Array[i].nickname;
				Telrolin.FindTransform(go.transform, "Label_OnOffStatus").gameObject.SetActive(false);
				Telrolin.Find_UILabel(go.transform, "Label_OnOffStatus").text = Array[i].accountCode.ToString();
				
				UISprite us = Telrolin.Find_UISprite(go.transform, "Image_User");
				Telrolin.Icon_Face(us, Array[i].hair, Array[i].face);
								
				idy ++;
			}
		}
	}
	
	/// <summary>
	/// Draws the user's own pending requests from requestList into Pop_Request. The account code
	/// goes into the account_code label, and the status label is hidden.
	/// </summary>
	public void RequestList()
	{
		Telrolin.LOOG("RequestList");
		
		//처음 데이터 삭제
		Transform child = null;
		Transform grid = Telrolin.FindTransform(sMat, "Pop_Request", "bg_request", "Scroll View");
		
		int children = grid.transform.childCount;
		for (int i=0; i<children; i++)  
		{
			child = grid.transform.GetChild(i);
			if(child.name != "1line_Friend_request")
				Destroy(grid.transform.GetChild(i).gameObject);
		}
		
		//받은 데이터로 그림 추가	    
		List<NetworkConnector.FriendInfo> Array = NetworkConnector.requestList;
		int x = Array.Count;
		
		if(x > 0)
		{			
			GameObject go = null;
			Transform obj = Telrolin.FindTransform(sMat, "Pop_Request", "bg_request", "1line_Friend_request");
			
			float y = 0;
			int idy = 0;
			for (int i=0; i<x; i++)
			{				
				go = Instantiate(obj.gameObject) as GameObject;
				go.transform.parent = grid;
				go.transform.position = new Vector3(1,1,1);	
				go.transform.localPosition = new Vector3(0, y - (idy * 80), 0);
				go.transform.localRotation = new Quaternion(0, 0, 0, 0);
				go.transform.localScale = new Vector3(1, 1, 1);	
				go.name = Array[i].accountCode.ToString();
				go.gameObject.SetActive(true);
				if(Array[i].petItemId > 0)
				{
					Telrolin.Icon_Pet(go.transform, Array[i].petItemId, Array[i].petExp, Array[i].petStar);
				}
				else
				{
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Tag_Property").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Stars").gameObject.SetActive(false);
					Telrolin.FindTransform(go.transform, "Pet_IconBG", "Icon").gameObject.SetActive(false);
					Telrolin.Find_UILabel(go.transform, "Label_Lv").text = "Empty";
				}

				Telrolin.Find_UILabel(go.transform, "nick").text = Array[i].nickname;
				Telrolin.Find_UILabel(go.transform, "account_code").text = Array[i].accountCode.ToString();
				Telrolin.FindTransform(go.transform, "Label_OnOffStatus").gameObject.SetActive(false);
				
				UISprite us = Telrolin.Find_UISprite(go.transform, "Image_User");
				Telrolin.Icon_Face(us, Array[i].hair, Array[i].face);
			
								
				idy ++;
			}
		}
	}
	#endregion
	
	#region FRIEND Buttons

	/// <summary>
	/// Plays the tab-click clip forward at normal speed on the tab being selected.
	/// </summary>
	void PlayTab(Animation ani)
	{
		ani["Ani_UI_TabClick"].speed = 1;
		ani.Play();	
	}
	
	/// <summary>
	/// A negative speed plays the same clip backwards on the tab being deselected.
	/// </summary>
	void StopTab(Animation ani)
	{
		ani["Ani_UI_TabClick"].speed = -1;
		ani.Play();
	}

	/// <summary>
	/// remainFlow is cleared so countdown ticks stop drawing while the popup is closed. The popup
	/// is found again by name rather than through sMat.
	/// </summary>
	public void Close()
	{
		if(cGUILobby.GetThis())
		{
			remainFlow = false;
			Telrolin.FindTransform(transform, "Pop_Friend_AddFriend").gameObject.SetActive(false);
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(true);
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);
			StartCoroutine(FindNotice());
		}
	}

	/// <summary>
	/// Waits one frame, then asks for incoming requests. If that reply reaches RecvResponseFriend,
	/// isOpen is now false, so the lobby badge is updated.
	/// </summary>
	IEnumerator FindNotice()
	{
		yield return null;
		NetworkConnector.SendResponseFriend();
	}
	#endregion
}
