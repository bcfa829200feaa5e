/*
 * Drives the PvP lobby panel and the setup of a duel. Open caches the panel in sMat and requests
 * rankings, and each request to NetworkConnector is answered by a Recv method here that clears the
 * wait overlay and redraws. A duel starts in stages: opponents are requested and drawn into three
 * selectable slots, the chosen index is kept in selNum, and then a hired-character request and a
 * start request are chained before DarkLord.sThis.gotoPVP runs. The player's stats, entry coins
 * and recharge countdown are drawn from NetworkConnector.pvpCharInfo. A half-second coroutine adds
 * a coin locally when the countdown runs out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mosframe;

public class nui_goPVP : MonoBehaviour{
	/// <summary>
	/// Number of coin slots DrawPlayable resets, and the coin count at which the countdown is
	/// marked -1.
	/// </summary>
	const byte	MAX_PVP_COIN	= 10;
	/// <summary>
	/// Seconds between coin recharges, 1800.
	/// </summary>
	const int	CHARGE_TERM		= 30 * 60;
	private const byte COST_GEM			= 5;
	
	/// <summary>
	/// Panel root set in Open and used by isOpen and every draw method.
	/// </summary>
	public static Transform	sMat;
	public static nui_goPVP	sThis;
	/// <summary>
	/// Index 0–2 of the picked opponent in pvpOpponent, or -1 when none is picked. It is static, so
	/// it is shared by all instances and reset only through InitSelect.
	/// </summary>
	static short			selNum = -1;	
	
	/// <summary>
	/// Loop flag for RemainTimeRoutine; Close and a full coin count clear it.
	/// </summary>
	bool checkTime = false;
	/// <summary>
	/// Moment the next coin is due, set from pvpRemainSec in DrawRankingChar.
	/// </summary>
	private System.DateTime endTime = System.DateTime.Now;
	
	/// <summary>
	/// Returns false before the first Open because sMat is still null.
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
	/// Does nothing when no lobby exists; otherwise it sends the ranking request, shows the panel
	/// and hides the lobby screens until Close.
	/// </summary>
	public void Open ()
	{
		if(cGUILobby.GetThis())
		{
			sMat = Telrolin.FindTransform( transform, "Lobby_PvPMode" );
			NetworkConnector.SendGetPVPRanking();		
			sMat.gameObject.SetActive( true );		
			sThis = this;
			
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
			nui_EpicMode.sThis.Close();
		}
	}
	
	public void RecvGetPVPRanking()
	{	
		PressAllPlayers();		
		DrawRankingChar();
	}
	
	/// <summary>
	/// Even after the friends data arrives, this redraws the All list and moves the tab highlight
	/// back to All.
	/// </summary>
	public void RecvGetPVPRankingFriend()
	{	
		PressAllPlayers(); 
	}
	
	#region Ranking
	/// <summary>
	/// Plays the All tab's clip forward and the Friends tab's in reverse, then lists pvpRanking
	/// (div 0).
	/// </summary>
	public void PressAllPlayers ()
	{
		Animation tabAni;
		Transform trAni = Telrolin.FindTransform(sMat, "PageFrame", "Position_Button_All", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		PlayTab(tabAni);
		
		trAni = Telrolin.FindTransform(sMat, "PageFrame", "Position_Button_Fr", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		StopTab(tabAni);

		DrawRanking( 0 );
	}
	
	/// <summary>
	/// Friends tab forward, All tab reversed, then lists pvpFriend (div 1).
	/// </summary>
	public void PressFriends ()
	{
		Animation tabAni;
		Transform trAni = Telrolin.FindTransform(sMat, "PageFrame", "Position_Button_All", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		StopTab(tabAni);
		
		trAni = Telrolin.FindTransform(sMat, "PageFrame", "Position_Button_Fr", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		PlayTab(tabAni);

		DrawRanking( 1 );
	}
	
	/// <summary>
	/// Speed 1 runs the click clip forward; StopTab's speed of -1 runs it backwards.
	/// </summary>
	private void PlayTab(Animation ani)
	{
		ani["Ani_UI_TabClick"].speed = 1;
		ani.Play();
	}
	
	private void StopTab(Animation ani)
	{
		ani["Ani_UI_TabClick"].speed = -1;
		ani.Play();
	}
	#endregion
	
	/// <summary>
	/// With no coins left the recharge popup opens; otherwise opponents are requested, and
	/// RecvGetPVPOpponent clears the overlay and draws the selection popup.
	/// </summary>
	public void PressStart()
	{
		if(NetworkConnector.pvpCharInfo.pvpNum < 1)
		{
			Telrolin.FindTransform(transform, "Pop_PvPReset").gameObject.SetActive( true );
		}
		else{
			Telrolin.NUI_Dummy(true, 0.5f, true);
			NetworkConnector.SendGetPVPOpponent();
		}
	}
	
	public void RecvGetPVPOpponent()
	{
		Telrolin.NUI_Dummy(false);
		DrawOpponent();
	}
	
	/// <summary>
	/// Clears every marker first so only one slot stays marked, then maps Select1–Select3 to 0–2.
	/// Any other name leaves selNum at -1 even though its marker is shown.
	/// </summary>
	public void PressSelect( Transform tr )
	{
		InitSelect();
		Telrolin.FindTransform( tr, "Selected" ).gameObject.SetActive( true );
		
		switch( tr.name )
		{
		case "Select1": selNum = 0; break;
		case "Select2": selNum = 1; break;
		case "Select3": selNum = 2; break;
		}
		
		Telrolin.LOOG( "PressSelect : selNum => "+selNum );
	}
	
	public void InitSelect()
	{
		// Three slots, matching the three opponents DrawOpponent requires.
		byte unitCnt = 3;
		selNum = -1;
		
		for( int i = 0; i < unitCnt; i++ ){
			Telrolin.FindTransform(sMat, "Pop_SelectOpponent", "Select"+(i+1), "Selected").gameObject.SetActive( false );
		}	
	}
	
	/// <summary>
	/// Without a pick only a message is shown. Otherwise selNum indexes pvpOpponent, which must
	/// still be the list drawn into the popup.
	/// </summary>
	public void PressSelectStart()
	{
		if( selNum == -1 ){
			cGUI.sThis.m_SystemMessage.AddMessage( Localization.Get("결투 상대를 선택해 주세요"),Color.red );
		}
		else{
			List<NetworkConnector.PVPRankingInfo> opp = NetworkConnector.pvpOpponent;
			PlayPVP( opp[selNum].accountCode, opp[selNum].charCode );
			InitSelect();
		}
	}
	
	public void PlayPVP( ulong accountCode, ulong charCode )
	{
		// No pillage treasure: the result screen sends this duel's result (nui_PVP_result.Open).
		nui_Pillage.m_select_treasure = null;
		// First stage of the start chain; RecvGetHiredChar sends the start request and
		// RecvStartPVP enters the duel.
		NetworkConnector.SendGetHiredChar( accountCode, charCode, 0, "nui_goPVP" );
	}
	
	public void RecvGetHiredChar()
	{
		NetworkConnector.SendStartPVP();
	}
	
	public void RecvStartPVP()
	{
		DarkLord.sThis.gotoPVP();
	}
	
	/// <summary>
	/// Clears the current pick before asking for a new opponent set, since the old index would
	/// point into the replaced list.
	/// </summary>
	public void PressSelectRefresh()
	{
		Telrolin.NUI_Dummy( true, 0.5f, true );
		InitSelect();
		NetworkConnector.SendGetPVPOpponent();
	}
	
	public void PressSelectClose()
	{
		InitSelect();
		Telrolin.FindTransform(sMat, "Pop_SelectOpponent").gameObject.SetActive(false);
	}
	
	#region Recharge Popup
	public void PressRechargeClose()
	{
		Telrolin.FindTransform( transform, "Pop_PvPReset" ).gameObject.SetActive( false );
	}
	
	/// <summary>
	/// With fewer than COST_GEM gems, for example 4, only a message is shown; otherwise the wait
	/// overlay goes up until RecvRechargePVPCoin.
	/// </summary>
	public void PressRechargeYes ()
	{
		if( cPlayerBox.sThis.gem < COST_GEM ){
			if( cGUI.sThis ){
				cGUI.sThis.m_SystemMessage.AddMessage( Localization.Get("보석 부족"), Color.red );
			}
		}
		else{
			Telrolin.NUI_Dummy(true, 0.5f, true);
			NetworkConnector.SendRechargePVPCoin();
		}
	}
	
	//리차지 완료
	public void RecvRechargePVPCoin()
	{
		// Redraws the coins and timer from the updated pvpCharInfo, then clears the overlay from
		// PressRechargeYes.
		DrawRankingChar();
		Telrolin.NUI_Dummy(false);
	}

	public void PressGetReward ()
	{
		Telrolin.NUI_Dummy(true, 0.5f, true);
		NetworkConnector.SendPVPReward();
	}
	
	/// <summary>
	/// rank, tier and cnt fill the {0}, {1} and {2} slots of the localized message, after the
	/// player block is redrawn.
	/// </summary>
	public void RecvPVPReward( int rank, byte tier, byte cnt )
	{
		DrawRankingChar();
		Telrolin.Find_UILabel( transform, "Pop_PvPGetReward", "BG_normalPopup", "Headline" ).text = Localization.Get("PvP 보상 완료");
		Telrolin.Find_UILabel( transform, "Pop_PvPGetReward", "BG_normalPopup", "Label" ).text = string.Format(Localization.Get("지난주 순위 {0}({1}티어)등 보상으로 보석 {2}개를 메일함으로 발송하였습니다."), rank, tier, cnt);
		Telrolin.NUI_Dummy(false);
		Telrolin.FindTransform( transform, "Pop_PvPGetReward" ).gameObject.SetActive( true );
	}
	
	public void PressViewReward()
	{	
		Telrolin.FindTransform( transform, "Pop_ViewRewards" ).gameObject.SetActive( true );
	}
	
	public void PressViewRewardClose()
	{
		Telrolin.FindTransform( transform, "Pop_ViewRewards" ).gameObject.SetActive( false );
	}
	#endregion
	
	#region Reward Popup

	
	public void PressGetRewardClose()
	{
		Telrolin.FindTransform( transform, "Pop_PvPGetReward" ).gameObject.SetActive( false );
	}
	
	#endregion
	
	
	public void DrawRankingChar()
	{		
		NetworkConnector.PVPCharInfo info		= NetworkConnector.pvpCharInfo;
		float					winRate	= 0.0f;
		
		// Wins over total games as a percentage, left at 0 when no games are played; 3 wins and 1
		// loss give 75.00%.
		if(info.pvpWin + info.pvpLose != 0)
		{
			winRate = info.pvpWin / (float)(info.pvpWin + info.pvpLose) * 100;
		}

		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Rank", "RankNum").text			= info.ranking.ToString();
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Rank", "Label_Tier").text		= "(" + info.tier + "Tier)";
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "score", "ScoreNum").text			= info.pvpPoint.ToString();
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Win", "num").text				= info.pvpWin.ToString();
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Lose", "num").text				= info.pvpLose.ToString();
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "WinRate", "num").text			= string.Format("{0:f2}%", winRate);
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "WinningStreak_Maximum", "MaxWinNum").text	= info.maxWinning.ToString();
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "WinningStreak_Current", "MaxWinNum").text	= info.currWinning.ToString();		
		
		// With weekView 0 the reward button ends up active but with its collider disabled, so it
		// shows but cannot be pressed.
		if( info.weekView == 0 )
		{
			Telrolin.Find_UISprite(sMat, "PlayerInfo", "Position_Button_GetReward").gameObject.SetActive( false );
			Telrolin.Find_UISprite(sMat, "PlayerInfo", "Position_Button_GetReward").collider.enabled = false;
			Telrolin.Find_UISprite(sMat, "PlayerInfo", "Position_Button_GetReward").gameObject.SetActive( true );
		}
		
		Telrolin.LOOG("DrawRankingChar: num => "+info.pvpNum);
		DrawPlayable( info.pvpNum );
		
		// -1 means coins are full and "MAX" is shown. Otherwise the countdown restarts from now
		// plus pvpRemainSec and the coroutine begins ticking.
		if( info.pvpRemainSec == -1 )
		{
			checkTime = false;
			Telrolin.Find_UILabel(sMat, "TodayEnter", "Time").text	= "MAX";
		}
		else
		{
			endTime = System.DateTime.Now;
			endTime = endTime.AddSeconds((double)info.pvpRemainSec);
			
			checkTime = true;
			StartCoroutine(RemainTimeRoutine());
		}
	}
	
	/// <summary>
	/// Hides all ten slots, then shows the first num; num 4 leaves PvPCoin0–PvPCoin3 visible.
	/// </summary>
	public void DrawPlayable( byte num )
	{
		int i;
		for( i=0; i<MAX_PVP_COIN; i++ ){
			Telrolin.FindTransform(sMat, "TodayEnter", "PvPCoin"+i).gameObject.SetActive( false );
		}
		
		for( i=0; i<num; i++ ){
			Telrolin.FindTransform(sMat, "TodayEnter", "PvPCoin"+i).gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Waits before each draw, so the first label update appears half a second in.
	/// </summary>
	IEnumerator RemainTimeRoutine()
	{
		while( checkTime ){
			yield return new WaitForSeconds(0.5f);
			DrawRemainTime();
		}
	}
	
	
	public void DrawRemainTime(){
		Telrolin.LOOG("DrawRemainTime");
		
		if( nui_goPVP.sMat == null )
			return;
		
		System.DateTime now = System.DateTime.Now;
		
		// Past the end time, now is pinned to endTime so remain is exactly zero and the coin
		// branch below runs.
		if(now >= endTime)
		{
			now = endTime;
		}
		
		System.TimeSpan remain = endTime - now;
		
		// Only the last tick before endTime, or any tick at or after it, lands here; the coin is
		// added on the client side.
		if( remain.Hours == 0 && remain.Minutes == 0 && remain.Seconds == 0 )
		{
			// At ten coins the timer is marked -1, otherwise it is reset to 1800 seconds.
			// DrawRankingChar then shows "MAX" or starts a new countdown from 30:00.
			NetworkConnector.pvpCharInfo.pvpNum += 1;
			
			if(NetworkConnector.pvpCharInfo.pvpNum == MAX_PVP_COIN)
			{
				NetworkConnector.pvpCharInfo.pvpRemainSec = -1;
			}
			else
			{
				NetworkConnector.pvpCharInfo.pvpRemainSec = CHARGE_TERM;
			}

			DrawRankingChar();
		}
		else
		{
			// Two-digit fields, for example 00:29:58; whole days are not shown.
			Telrolin.Find_UILabel(nui_goPVP.sMat, "TodayEnter", "Time").text = string.Format("{0:d2}:{1:d2}:{2:d2}", remain.Hours, remain.Minutes, remain.Seconds);
		}
	}
	
	/// <summary>
	/// div 0 lists pvpRanking; any other value lists pvpFriend.
	/// </summary>
	public void DrawRanking( byte div )
	{
		Telrolin.LOOG("DrawRanking : div => "+div);
		
		Transform 	trDst;	
		Transform 	trItems	= Telrolin.FindTransform( sMat, "PageFrame", "BG", "PlayerList_scroll" );
		int trCnt = trItems.transform.childCount;
		
		// Keeps the template row. Destroy is deferred to the end of the frame, so the indices read
		// in this loop stay valid.
		for( int i=0; i<trCnt; i++ ){
			trDst = trItems.transform.GetChild(i);
			if(trDst.name !=  "1line_RankingTag")
			{
				GameObject.Destroy(trItems.transform.GetChild(i).gameObject);
			}
		}
		
		List<NetworkConnector.PVPRankingInfo> pvpData = null;

		if( div == 0 )	pvpData = NetworkConnector.pvpRanking;
		else			pvpData = NetworkConnector.pvpFriend;
		
		int cnt = pvpData.Count;
		
		if( cnt > 0 )
		{
			Transform	trSrc;	
			// Rows are clones of the template spaced h = 96 units downward (row i = 3 at y =
			// -288), named by charCode and activated once filled.
			Transform	trTag	= Telrolin.FindTransform( sMat, "PageFrame", "BG", "PlayerList_scroll", "1line_RankingTag" );
			int			x		= 0;
			int			y		= 0;
			const int	h		= 96;
			
			for( int i = 0; i < cnt; i++ ){
				trSrc = Instantiate( trTag ) as Transform;
				trSrc.parent		= trItems;
				trSrc.position		= new Vector3( 1, 1, 1 );
				trSrc.localPosition	= new Vector3( x, y - h * i, 0 );
				trSrc.localRotation	= new Quaternion( 0, 0, 0, 0 );
				trSrc.localScale	= new Vector3( 1, 1, 1 );				
				
				trSrc.name = pvpData[i].charCode.ToString();

				Telrolin.Find_UILabel(trSrc, "RankingNum").text			= pvpData[i].ranking.ToString();
				Telrolin.Find_UILabel(trSrc, "Label_PlayerNick").text	= pvpData[i].nickname;
				Telrolin.Find_UILabel(trSrc, "Label_score").text			= pvpData[i].pvpPoint.ToString();
				Telrolin.Find_UILabel(trSrc, "Label_Lv").text			= "Lv."+ DB.Instance.GetHeroLevel(pvpData[i].charExp).ToString();
				
				if( NetworkConnector.characterInfo.CharCode == pvpData[i].charCode ){
				}
				
				trSrc.gameObject.SetActive(true);
			}
		}
	}
	
	public void DrawOpponent()
	{
		Telrolin.LOOG("DrawOpponent");
		
		Transform	trSel		= Telrolin.FindTransform(sMat, "Pop_SelectOpponent");
		List<NetworkConnector.PVPRankingInfo> oppData = NetworkConnector.pvpOpponent;
		int			charCnt		= oppData.Count;
		
		// Returns without opening the popup unless exactly three opponents arrived, one for each
		// Select slot.
		if( charCnt != 3 ){
			return;
		}
		
		Transform	trUnit	= null;
		float		win		= 0.0f;
		
		for( int i = 0; i < charCnt; i++ ){
			trUnit = Telrolin.FindTransform( trSel, "Select"+(i+1) );
			// Each slot is hidden while its labels are filled and shown again at the end of the
			// iteration.
			trUnit.gameObject.SetActive( false );
			
			if(oppData[i].pvpWin + oppData[i].pvpLose != 0)
			{
				win = oppData[i].pvpWin / (float)(oppData[i].pvpWin + oppData[i].pvpLose) * 100;
			}
			
			Telrolin.Find_UILabel( trUnit, "Label_Lv").text					= "Lv." + DB.Instance.GetHeroLevel(oppData[i].charExp).ToString();
			Telrolin.Find_UILabel( trUnit, "Label_PlayerNick").text			= oppData[i].nickname;
			Telrolin.Find_UILabel( trUnit, "RankNum").text					= oppData[i].ranking.ToString();
			Telrolin.Find_UILabel( trUnit, "score", "name").text				= oppData[i].pvpPoint.ToString();
			Telrolin.Find_UILabel( trUnit, "Win", "num").text					= oppData[i].pvpWin.ToString();
			Telrolin.Find_UILabel( trUnit, "Lose", "num").text					= oppData[i].pvpLose.ToString();
			Telrolin.Find_UILabel( trUnit, "WinRate", "num").text				= string.Format("{0:f2}%",win);
			trUnit.gameObject.SetActive( true );
		}
		
		// The popup is shown only after all three slots are filled.
		trSel.gameObject.SetActive( true );
	}
	
	#region Close
	public void Close ()
	{
		// Stops the countdown loop even when no lobby exists; the lobby objects are restored only
		// if a lobby is found.
		checkTime = false;
		if(cGUILobby.GetThis())
		{
			Telrolin.FindTransform(transform, "Lobby_PvPMode").gameObject.SetActive(false);
		
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(true);
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);
		}
	}
	#endregion
}
