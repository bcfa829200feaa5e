/*
 * Drives the infinity-dungeon lobby panel. Open caches the panel root in sMat, requests rankings
 * and hides the lobby main screen. Each request sent through NetworkConnector has a matching Recv
 * method here that clears the wait overlay and redraws. DrawRankingChar paints the player's stats
 * and entry coins from NetworkConnector.infinityChar, and while a recharge is pending it starts a
 * coroutine that redraws the countdown every half second. When the countdown hits zero the coin
 * count is raised and the whole block is redrawn, which either restarts the timer or stops it at
 * the cap.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mosframe;

public class nui_goInfinity : MonoBehaviour{
	/// <summary>
	/// Number of coin slots DrawPlayable resets, and the coin count at which the local countdown is
	/// marked -1 instead of restarting.
	/// </summary>
	const byte	MAX_INFINITY_COIN	= 3;
	/// <summary>
	/// Seconds between coin recharges (30 × 60 = 1800), used to restart the countdown after a coin
	/// is added below the cap.
	/// </summary>
	const int	CHARGE_TERM			= 30 * 60;
	/// <summary>
	/// Gem price checked on the client before a recharge request is sent.
	/// </summary>
	const byte	COST_GEM			= 5;
	
	/// <summary>
	/// Panel root set in Open; the draw methods look up their widgets under it, so they rely on
	/// Open having run.
	/// </summary>
	public static Transform		sMat;
	public static nui_goInfinity	sThis;

	/// <summary>
	/// Loop flag for RemainTimeRoutine; clearing it ends the loop after the current half-second
	/// wait.
	/// </summary>
	bool checkTime = false;
	/// <summary>
	/// Wall-clock moment the next coin is due, computed from the server's remaining seconds in
	/// DrawRankingChar.
	/// </summary>
	private System.DateTime endTime = System.DateTime.Now;

	/// <summary>
	/// Reads the lobby's own reference to the panel and returns false when the lobby holds none.
	/// </summary>
	public static bool isOpen()
	{
		if(cGUILobby.GetThis().Lobby_InfinityMode == null)
		{
			return false;
		}
		return cGUILobby.GetThis().Lobby_InfinityMode.gameObject.activeSelf;
	}

	public void Open ()  
	{
		sMat = Telrolin.FindTransform( transform, "Lobby_InfinityMode" );
		NetworkConnector.SendGetInfinityRanking();		
		sMat.gameObject.SetActive( true );		
		sThis = this;
		
		// These two lobby objects are shown again by Close.
		cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
		cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
		nui_EpicMode.sThis.Close();
	}

	/// <summary>
	/// Draws the All-players list first, then the player's own block.
	/// </summary>
	public void RecvGetInfinityRanking()
	{	
		PressAllPlayers();		
		DrawRankingChar();
	}
	
	#region Ranking
	/// <summary>
	/// Plays the All tab's click clip forward and the Friends tab's in reverse, then lists
	/// NetworkConnector.infinityRanking (div 0).
	/// </summary>
	public void PressAllPlayers ()
	{
		Animation tabAni;
		Transform trAni = Telrolin.FindTransform(sMat, "PageFrame", "Ranking", "Position_Button_All", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		PlayTab(tabAni);
		
		trAni = Telrolin.FindTransform(sMat, "PageFrame", "Ranking", "Position_Button_Fr", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		StopTab(tabAni);

		DrawRanking( 0 );
	}
	
	/// <summary>
	/// Mirror of PressAllPlayers: Friends tab forward, All tab reversed, and the friends list (div
	/// 1).
	/// </summary>
	public void PressFriends ()
	{
		Animation tabAni;
		Transform trAni = Telrolin.FindTransform(sMat, "PageFrame", "Ranking", "Position_Button_All", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		StopTab(tabAni);
		
		trAni = Telrolin.FindTransform(sMat, "PageFrame", "Ranking", "Position_Button_Fr", "AniRoot");
		tabAni = trAni.GetComponent<Animation>();
		PlayTab(tabAni);

		DrawRanking( 1 );
	}
	
	/// <summary>
	/// Speed 1 plays the tab-click clip forward; StopTab sets speed -1 so the same clip runs
	/// backwards.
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
	
	#region Recharge Popup
	public void PressRechargeClose()
	{
		Telrolin.FindTransform( transform, "Pop_InfiniteReset" ).gameObject.SetActive( false );
	}
	
	/// <summary>
	/// With fewer than COST_GEM gems, for example 4, only a message is shown; otherwise the wait
	/// overlay goes up and RecvRechargeInfinityCoin takes it down.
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
			NetworkConnector.SendRechargeInfinityCoin();
		}
	}
	
	public void RecvRechargeInfinityCoin()
	{
		DrawRankingChar();
		Telrolin.NUI_Dummy(false);
	}
	#endregion
	
	/// <summary>
	/// With no coins left the recharge popup opens instead; otherwise the start request is sent and
	/// RecvStartInfinity enters the dungeon.
	/// </summary>
	public void PressStart()
	{
		if(NetworkConnector.infinityChar.infinityNum < 1)
		{
			Telrolin.FindTransform( transform, "Pop_InfiniteReset" ).gameObject.SetActive( true );
		}
		else{
			Telrolin.NUI_Dummy(true, 0.5f, true);
			NetworkConnector.SendStartInfinity();
		}
	}
	
	public void RecvStartInfinity()
	{
		Telrolin.NUI_Dummy(false);
		PlayInfinity();
	}
	
	public void PlayInfinity()
	{
		DarkLord.sThis.gotoInfinity();
	}
	
	public void PressGetReward ()
	{
		Telrolin.NUI_Dummy(true, 0.5f, true);
		NetworkConnector.SendInfinityReward();
	}
	
	/// <summary>
	/// rank, tier and cnt fill the {0}, {1} and {2} slots of the localized message; the player
	/// block is redrawn before the popup is shown.
	/// </summary>
	public void RecvInfinityReward( int rank, byte tier, byte cnt )
	{
		DrawRankingChar();
		Telrolin.Find_UILabel( transform, "Pop_PvPGetReward", "BG_normalPopup", "Headline" ).text = Localization.Get("무한던젼 보상 완료");
		Telrolin.Find_UILabel( transform, "Pop_PvPGetReward", "BG_normalPopup", "Label" ).text = string.Format(Localization.Get("지난주 순위 {0}({1}티어)등 보상으로 보석 {2}개를 메일함으로 발송하였습니다."), rank, tier, cnt);
		Telrolin.NUI_Dummy(false);
		Telrolin.FindTransform( transform, "Pop_PvPGetReward" ).gameObject.SetActive( true );
	}
	
	public void PressGetRewardClose()
	{
		Telrolin.FindTransform( transform, "Pop_PvPGetReward" ).gameObject.SetActive( false );
	}

	public void PressViewReward()
	{	
		Telrolin.FindTransform( transform, "Pop_ViewRewards" ).gameObject.SetActive( true );
	}

	public void PressViewRewardClose()
	{
		Telrolin.FindTransform( transform, "Pop_ViewRewards" ).gameObject.SetActive( false );
	}

	public void DrawRankingChar()
	{		
		NetworkConnector.InfinityCharInfo info	= NetworkConnector.infinityChar;
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Rank", "RankNum").text		= info.ranking.ToString();
		// A tier of 3 renders as "(3Tier)".
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Rank", "Label_Tier").text	= "(" + info.tier + "Tier)";
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "score", "ScoreNum").text		= info.infinityPoint.ToString();
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Time_Best", "num").text		= info.bestTime.ToString();
		Telrolin.Find_UILabel(sMat, "PlayerInfo", "BG", "Time_Last", "Lose").text		= info.lastTime.ToString();
		
		// With weekView 0 the reward button ends up active but with its collider disabled, so it
		// is shown but cannot be pressed.
		if( info.weekView == 0 )
		{
			Telrolin.Find_UISprite(sMat, "PlayerInfo", "Position_Button_GetReward", "ButtonDefault").gameObject.SetActive( false );
			Telrolin.Find_UISprite(sMat, "PlayerInfo", "Position_Button_GetReward", "ButtonDefault").collider.enabled = false;
			Telrolin.Find_UISprite(sMat, "PlayerInfo", "Position_Button_GetReward", "ButtonDefault").gameObject.SetActive( true );
		}

		DrawPlayable( info.infinityNum );
		
		// -1 means coins are full: the loop flag is cleared and "MAX" shown. Otherwise endTime
		// becomes now plus the remaining seconds; for example, 90 seconds left shows about
		// 00:01:29 on the first tick.
		if( info.infinityRemainSec == -1 )
		{
			checkTime = false;
			Telrolin.Find_UILabel(nui_goInfinity.sMat, "TodayEnter", "Time").text = "MAX";
		}
		else
		{
			endTime = System.DateTime.Now;
			endTime = endTime.AddSeconds((double)info.infinityRemainSec);
			
			checkTime = true;
			StartCoroutine(RemainTimeRoutine());
		}
	}
	
	/// <summary>
	/// Hides every slot up to the cap, then shows the first num; num 2 leaves InfiniteCoin0 and
	/// InfiniteCoin1 visible and InfiniteCoin2 hidden.
	/// </summary>
	public void DrawPlayable( byte num )
	{
		int i;
		for( i=0; i<MAX_INFINITY_COIN; i++ ){
			Telrolin.FindTransform(sMat, "TodayEnter", "InfiniteCoin"+i).gameObject.SetActive( false );
		}
		
		for( i=0; i<num; i++ ){
			Telrolin.FindTransform(sMat, "TodayEnter", "InfiniteCoin"+i).gameObject.SetActive( true );
		}
	}
	
	/// <summary>
	/// The wait comes before each draw, so the first label update appears half a second after the
	/// timer starts.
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
		
		// Does nothing if the panel was never opened.
		if( nui_goInfinity.sMat == null )
			return;
		
		System.DateTime now = System.DateTime.Now;
		
		// Once the end time has passed, it is clamped to now so that the zero check below is met.
		if(now >= endTime)
		{
			endTime = now;
		}
		
		System.TimeSpan remain = endTime - now;
		
		// Reached in the final sub-second before endTime or once endTime has passed.
		// The coin is then added locally without asking the server.
		if( remain.Hours == 0 && remain.Minutes == 0 && remain.Seconds == 0 )
		{
			// At the cap the timer is marked -1, otherwise it is reset to CHARGE_TERM.
			// DrawRankingChar then reads these fields to show "MAX" or start a new countdown; for
			// example, 1 coin becomes 2 and the next countdown runs from 30:00.
			NetworkConnector.infinityChar.infinityNum += 1;
			
			if( NetworkConnector.infinityChar.infinityNum == MAX_INFINITY_COIN)
			{
				NetworkConnector.infinityChar.infinityRemainSec = -1;
			}
			else
			{
				NetworkConnector.infinityChar.infinityRemainSec = CHARGE_TERM;
			}
			
			DrawRankingChar();
		}
		else
		{
			// Two-digit fields, so 1 h 5 min 9 s shows as 01:05:09; TimeSpan.Hours leaves out
			// whole days.
			Telrolin.Find_UILabel(nui_goInfinity.sMat, "TodayEnter", "Time").text = string.Format("{0:d2}:{1:d2}:{2:d2}", remain.Hours, remain.Minutes, remain.Seconds);
		}
	}

	
	/// <summary>
	/// div 0 lists infinityRanking; any other value lists infinityFriend.
	/// </summary>
	public void DrawRanking( byte div )
	{
		Telrolin.LOOG("nui_goInfinity - DrawRanking : div => " + div);		
		Transform 	trDst;	
		Transform 	trItems	= Telrolin.FindTransform( sMat, "PageFrame", "BG", "PlayerList_scroll" );
		int trCnt = trItems.transform.childCount;
		
		// Removes the old rows but keeps the template. Destroy only takes effect at the end of the
		// frame, so the child indices stay valid inside this loop.
		for( int i=0; i<trCnt; i++ ){
			trDst = trItems.transform.GetChild(i);
			if(trDst.name !=  "1line_RankingTag")
			{
				GameObject.Destroy(trItems.transform.GetChild(i).gameObject);
			}
		}
		
		List<NetworkConnector.InfinityRankingInfo> infos = null;

		if( div == 0 )	infos= NetworkConnector.infinityRanking;
		else			infos = NetworkConnector.infinityFriend;
		
		int cnt = infos.Count;
		
		if( cnt > 0 )
		{
			Transform	trSrc;	
			// Each row is a clone of the template placed h = 96 units below the previous one, so
			// row i = 2 sits at y = -192. It is named by charCode and activated after its labels
			// are filled.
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
				
				trSrc.name = infos[i].charCode.ToString();

				Telrolin.Find_UILabel(trSrc, "RankingNum").text			= infos[i].ranking.ToString();
				Telrolin.Find_UILabel(trSrc, "Label_PlayerNick").text	= infos[i].nickname;
				Telrolin.Find_UILabel(trSrc, "Label_score").text			= infos[i].infinityPoint.ToString();
				// The level is derived from the character's experience through
				// DB.Instance.GetHeroLevel.
				Telrolin.Find_UILabel(trSrc, "Label_Lv").text			= "Lv."+ DB.Instance.GetHeroLevel(infos[i].charExp).ToString();
				
				if( NetworkConnector.characterInfo.CharCode == infos[i].charCode ){
				}
				
				trSrc.gameObject.SetActive(true);
			}
		}
	}


	#region Close
	/// <summary>
	/// Clearing checkTime stops the countdown coroutine, and the lobby objects hidden by Open are
	/// shown again.
	/// </summary>
	public void Close ()
	{
		checkTime = false;
		cGUILobby.GetThis().Lobby_InfinityMode.gameObject.SetActive(false);
		cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(true);
		cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);
	}
	#endregion
}
