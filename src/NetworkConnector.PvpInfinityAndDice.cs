/*
 * Sends game-server requests for quest rewards, PVP and infinity rankings and matches, goods
 * exchange, dice rankings and the dice plate, and turns each reply into shared static state and UI
 * panel calls. Send methods either check CheckNetworkState once and return false when it fails, or
 * start a coroutine on Instance that waits until the network is up. Each request passes its
 * matching Recv method to client as the callback. Every Recv splits the reply on '¿' and reads
 * field 0 as ResultCode, where 1 means success. Success fields are then read in a fixed order with
 * a running index, ending with the new xUnityNetwork.AppKey, so the field order here must match
 * the server's reply exactly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;
using UnityEngine;

public partial class NetworkConnector : xMonoBehaviour
{
	// ----- reward -----
	public static void RecvRewardQuest(string Data)
	{
		Telrolin.LOOG("RecvRewardQuest="+Data);
		// On success the reply holds exp, skill point, item count, item code and app key in that
		// order, so a reply "1¿500¿2¿1¿1001¿K" sets Exp to 500 and SkillPoint to 2, and passes
		// item count 1 and code 1001 to the quest panel.
		string[] data = Data.Split('¿');
		int i = 0;
		// ResultCode is a shared static that every Recv method here overwrites, so it only ever
		// reflects the most recently parsed reply.
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			int exp					= int.Parse(data[i++]);
			byte skillPoint			= byte.Parse(data[i++]);
			byte itemCnt			= byte.Parse(data[i++]);
			ulong itemCode			= ulong.Parse(data[i++]);
			xUnityNetwork.AppKey	= data[i++];

			// The server's exp replaces the stored value instead of being added to it.
			cPlayerBox.sThis.Exp = exp;
			characterInfo.SkillPoint = skillPoint;
			Telrolin.LOOG("RecvRewardQuest : exp => " + exp);
			nui_quest.sThis.RecvRewardQuest(itemCnt, itemCode);
		}
		else {
			Telrolin.LOOG("RecvRewardQuest fail : Data => " + Data);
		}
		// This runs after both the success and the failure branch, so the dummy overlay is cleared
		// whenever the result code parses.
		if (Telrolin.isNUI_Dummy())
			Telrolin.NUI_Dummy(false);
	}


	#region PVP
	/// <summary>
	/// Returns false without sending when the network check fails, and nothing retries, so callers
	/// must act on the false themselves.
	/// </summary>
	public static bool SendGetPVPRanking()
	{
		if (CheckNetworkState() == false)
			return false;
		client.GetPVPRanking (NetworkConnector.RecvGetPVPRanking);
		return true;
	}
	public static void RecvGetPVPRanking(string Data)
	{
		// A success reply carries 10 fields of the player's own PVP record, then a count and 7
		// fields per top-ranking entry, then a count and 7 fields per friend, then the app key.
		// With 3 rankers and 2 friends, the app key sits at index 1 + 10 + 1 + 21 + 1 + 14 = 48.
		Telrolin.LOOG("RecvGetPVPRanking="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			pvpCharInfo.ranking				= uint.Parse(data[i++]);
			pvpCharInfo.tier				= byte.Parse(data[i++]);
			pvpCharInfo.pvpPoint			= uint.Parse(data[i++]);
			pvpCharInfo.weekView			= byte.Parse(data[i++]);
			pvpCharInfo.pvpWin				= ushort.Parse(data[i++]);
			pvpCharInfo.pvpLose				= ushort.Parse(data[i++]);
			pvpCharInfo.maxWinning			= ushort.Parse(data[i++]);
			pvpCharInfo.currWinning			= ushort.Parse(data[i++]);
			pvpCharInfo.pvpNum				= byte.Parse(data[i++]);
			pvpCharInfo.pvpRemainSec		= int.Parse(data[i++]);

			int cnt = int.Parse(data[i++]);
			// The list must start empty, because each entry is written through index k right after
			// its Add, and that index only matches the new element when nothing came before it.
			pvpRanking.Clear();
			for (int k=0; k<cnt; ++k) {
				pvpRanking.Add(new PVPRankingInfo());
				pvpRanking[k].ranking		= uint.Parse(data[i++]);
				pvpRanking[k].accountCode	= ulong.Parse(data[i++]);
				pvpRanking[k].nickname		= data[i++];
				pvpRanking[k].charCode		= ulong.Parse(data[i++]);
				pvpRanking[k].pvpPoint		= uint.Parse(data[i++]);
				pvpRanking[k].charItemId	= uint.Parse(data[i++]);
				pvpRanking[k].charExp		= uint.Parse(data[i++]);
			}
			cnt = int.Parse(data[i++]);
			// This fills pvpFriend with the 7-field layout, so pvpWin and pvpLose keep whatever a
			// new PVPRankingInfo holds. RecvGetPVPRankingFriend refills the same list with those
			// two fields set, so whichever reply arrived last decides what the friend entries
			// contain.
			pvpFriend.Clear();
			for (int k=0; k<cnt; ++k) {
				pvpFriend.Add(new PVPRankingInfo());
				pvpFriend[k].ranking		= uint.Parse(data[i++]);
				pvpFriend[k].accountCode	= ulong.Parse(data[i++]);
				pvpFriend[k].nickname		= data[i++];
				pvpFriend[k].charCode		= ulong.Parse(data[i++]);
				pvpFriend[k].pvpPoint		= uint.Parse(data[i++]);
				pvpFriend[k].charItemId		= uint.Parse(data[i++]);
				pvpFriend[k].charExp		= uint.Parse(data[i++]);
			}
			xUnityNetwork.AppKey = data[i++];
			nui_goPVP.sThis.RecvGetPVPRanking();
		}
		else {
			Telrolin.LOOG("RecvGetPVPRanking fail : Data => " + Data);
		}
	}
	public static bool SendGetPVPRankingFriend()
	{
		if (CheckNetworkState() == false)
			return false;
		client.GetPVPRankingFriend (NetworkConnector.RecvGetPVPRankingFriend);
		return true;
	}
	public static void RecvGetPVPRankingFriend(string Data)
	{
		Telrolin.LOOG("RecvGetPVPRankingFriend="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// Friend entries here use 9 fields: ranking, account, nickname, character, points,
			// wins, losses, item id and exp. With 2 friends, the app key is at index 1 + 1 + 18 =
			// 20.
			int cnt = int.Parse(data[i++]);
			pvpFriend.Clear();
			for (int k=0; k<cnt; ++k) {
				pvpFriend.Add(new PVPRankingInfo());
				pvpFriend[k].ranking		= uint.Parse(data[i++]);
				pvpFriend[k].accountCode	= ulong.Parse(data[i++]);
				pvpFriend[k].nickname		= data[i++];
				pvpFriend[k].charCode		= ulong.Parse(data[i++]);
				pvpFriend[k].pvpPoint		= uint.Parse(data[i++]);
				pvpFriend[k].pvpWin			= uint.Parse(data[i++]);
				pvpFriend[k].pvpLose		= uint.Parse(data[i++]);
				pvpFriend[k].charItemId		= uint.Parse(data[i++]);
				pvpFriend[k].charExp		= uint.Parse(data[i++]);
				Telrolin.LOOG("RecvGetPVPRankingFriend : ranking => " 
				             + pvpFriend[k].ranking + ", nickname => " + pvpFriend[k].nickname);
			}
			xUnityNetwork.AppKey = data[i++];
			nui_goPVP.sThis.RecvGetPVPRankingFriend();
		}
		else {
			Telrolin.LOOG("RecvGetPVPRankingFriend fail : Data => " + Data);
		}
	}
	public static bool SendGetPVPOpponent()
	{
		if (CheckNetworkState() == false)
			return false;
		client.GetPVPOpponent (NetworkConnector.RecvGetPVPOpponent);
		return true;
	}
	public static void RecvGetPVPOpponent(string Data)
	{
		Telrolin.LOOG("RecvGetPVPOpponent="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// Opponent entries use the same 9-field layout as the friend reply, and the list is
			// rebuilt from scratch on each success.
			int cnt = int.Parse(data[i++]);
			pvpOpponent.Clear();
			for (int k=0; k<cnt; ++k) {
				pvpOpponent.Add(new PVPRankingInfo());
				pvpOpponent[k].ranking		= uint.Parse(data[i++]);
				pvpOpponent[k].accountCode	= ulong.Parse(data[i++]);
				pvpOpponent[k].nickname		= data[i++];
				pvpOpponent[k].charCode		= ulong.Parse(data[i++]);
				pvpOpponent[k].pvpPoint		= uint.Parse(data[i++]);
				pvpOpponent[k].pvpWin		= uint.Parse(data[i++]);
				pvpOpponent[k].pvpLose		= uint.Parse(data[i++]);
				pvpOpponent[k].charItemId	= uint.Parse(data[i++]);
				pvpOpponent[k].charExp		= uint.Parse(data[i++]);
				Telrolin.LOOG("RecvGetPVPOpponent : ranking => " 
				             + pvpOpponent[k].ranking + ", nickname => " + pvpOpponent[k].nickname);
			}
			xUnityNetwork.AppKey = data[i++];
			nui_goPVP.sThis.RecvGetPVPOpponent();
		}
		else {
			Telrolin.LOOG("RecvGetPVPOpponent fail : Data => " + Data);
		}
	}
	public static bool SendResultPVP(byte winYN, ulong opChar)
	{
		if (CheckNetworkState() == false)
			return false;
		// winYN and opChar are passed to the client unchanged, together with the result callback.
		client.ResultPVP (NetworkConnector.RecvResultPVP, winYN, opChar);
		return true;
	}
	static void RecvResultPVP(string Data)
	{
		Telrolin.LOOG("RecvResultPVP="+Data);
		// A success reply holds the win flag, previous and new ranking, previous and new tier, and
		// points, so the app key is read from index 7.
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			byte winYN					= byte.Parse(data[i++]);
			int rankingPrev				= int.Parse(data[i++]);
			int rankingNew				= int.Parse(data[i++]);
			int tierPrev				= int.Parse(data[i++]);
			int tierNew					= int.Parse(data[i++]);
			int pvpPoint				= int.Parse(data[i++]);
			xUnityNetwork.AppKey		= data[i++];
		}
		else {
			Telrolin.LOOG("RecvGetPVPOpponent fail : Data => " + Data);
		}
	}
	
	public static void SendStartPVP()
	{
		// Unlike the bool senders, this never drops the request. The coroutine runs on the
		// Instance MonoBehaviour, so it stops if that object is destroyed or disabled.
		Instance.StartCoroutine (Instance.SendStartPVP_post ());
	}
	IEnumerator SendStartPVP_post()
	{
		// Checks the network once per second with no timeout, so the send can be delayed
		// indefinitely.
		while (CheckNetworkState() == false) {
			yield return new WaitForSeconds (1f);
		}
		client.StartPVP (NetworkConnector.RecvStartPVP);
	}
	static void RecvStartPVP(string Data)
	{
		Telrolin.LOOG("RecvStartPVP="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// The coin count and its countdown are stored in the statics before any UI check, so
			// they update even when no GUI is present.
			DCoin					= ushort.Parse(data[i++]);
			DCoinRemainSec			= int.Parse(data[i++]);
			xUnityNetwork.AppKey	= data[i++];
			// Only the cGUI.sThis check guards the write into cPlayerBox.sThis.
			if (cGUI.sThis) {
				cPlayerBox.sThis.SoulStone = DCoin.Value;
				cPlayerBox.sThis.SoulStone_RemainSec = DCoinRemainSec;
			}
			// The same reply is sent to the pillage panel when that panel is visible, and to the
			// PVP panel otherwise.
			if (nui_Pillage.isVisible()) {
				nui_Pillage.sThis.RecvStartPVP();
			}
			else {
				nui_goPVP.sThis.RecvStartPVP();
			}
		}
		else if (ResultCode == -8) {	// 영혼석 부족
			// Code -8 is handled apart from other failures. A message box opens only while
			// cGUI.sThis exists, and it has no callback.
			Telrolin.LOOG("RecvStartPVP LowEnergy : Data => " + Data);
			if (cGUI.sThis)
				MessageboxOk.Play(string.Empty, Localization.Get("영혼석이 없습니다"), Localization.Get("확인"), null);
		}
		else {
			Telrolin.LOOG("RecvStartPVP fail : Data => " + Data);
		}
	}
	
	public static bool SendRechargePVPCoin()
	{
		if (CheckNetworkState() == false)
			return false;
		client.RechargePVPCoin (NetworkConnector.RecvRechargePVPCoin);
		return true;
	}
	static void RecvRechargePVPCoin(string Data)
	{
		Telrolin.LOOG("RecvRechargePVPCoin="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		// A success reply holds the new play count, its countdown, then gem and gold totals, then
		// the app key. Gem comes before gold in the reply.
		if (ResultCode == 1) {
			pvpCharInfo.pvpNum			= byte.Parse(data[i++]);
			pvpCharInfo.pvpRemainSec	= int.Parse(data[i++]);
			int gem						= int.Parse(data[i++]);
			int gold					= int.Parse(data[i++]);
			xUnityNetwork.AppKey		= data[i++];
			// Gold and gem are replaced with the server totals, and only when the player box
			// exists. The PVP panel is notified either way.
			if (cPlayerBox.sThis) {
				cPlayerBox.sThis.gold = gold;
				cPlayerBox.sThis.gem = gem;
			}
			nui_goPVP.sThis.RecvRechargePVPCoin();
		}
		else if (ResultCode == -6) {
			Telrolin.LOOG("RecvRechargePVPCoin fail : 보석 부족 => " + Data);
			if (cGUI.sThis) {
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			}
		}
		else {
			Telrolin.LOOG("RecvRechargePVPCoin fail : Data => " + Data);
		}
	}

	public static bool SendPVPReward()
	{
		if (CheckNetworkState() == false)
			return false;
		client.PVPReward (NetworkConnector.RecvPVPReward);
		return true;
	}
	static void RecvPVPReward(string Data)
	{
		Telrolin.LOOG("RecvPVPReward="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			int	  reward			= int.Parse(data[i++]);
			byte  itemCnt			= byte.Parse(data[i++]);
			byte  itemDrop			= byte.Parse(data[i++]);
			xUnityNetwork.AppKey	= data[i++];
			// weekView is zeroed locally after a successful reward, and stays that way until a
			// later ranking reply sets it again from the server.
			pvpCharInfo.weekView	= 0;
			nui_goPVP.sThis.RecvPVPReward(reward, itemCnt, itemDrop);
		}
		else {
			Telrolin.LOOG("RecvRechargePVPCoin fail : Data => " + Data);
		}
	}
	#endregion PVP
	
	#region INFINITY
	public static bool SendGetInfinityRanking()
	{
		if (CheckNetworkState() == false)
			return false;
		client.GetInfinityRanking (NetworkConnector.RecvGetInfinityRanking);
		return true;
	}
	public static void RecvGetInfinityRanking(string Data)
	{
		Telrolin.LOOG("RecvGetInfinityRanking="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// Own infinity record is 8 fields, followed by two counted lists of 7 fields each.
			// With 2 rankers and 0 friends: own fields at 1–8, count at 9, entries at 10–23, count
			// 0 at 24, app key at 25.
			infinityChar.ranking				= uint.Parse(data[i++]);
			infinityChar.tier					= byte.Parse(data[i++]);
			infinityChar.infinityPoint			= uint.Parse(data[i++]);
			infinityChar.weekView				= byte.Parse(data[i++]);
			infinityChar.bestTime				= ushort.Parse(data[i++]);
			infinityChar.lastTime				= ushort.Parse(data[i++]);
			infinityChar.infinityNum			= byte.Parse(data[i++]);
			infinityChar.infinityRemainSec		= int.Parse(data[i++]);
			
			int cnt = int.Parse(data[i++]);
			// As with the PVP lists, the list is cleared first so that index k addresses the
			// element just added.
			infinityRanking.Clear();
			for (int k=0; k<cnt; ++k) {
				infinityRanking.Add(new InfinityRankingInfo());
				infinityRanking[k].ranking			= uint.Parse(data[i++]);
				infinityRanking[k].accountCode		= ulong.Parse(data[i++]);
				infinityRanking[k].nickname			= data[i++];
				infinityRanking[k].charCode			= ulong.Parse(data[i++]);
				infinityRanking[k].infinityPoint	= uint.Parse(data[i++]);
				infinityRanking[k].charItemId		= uint.Parse(data[i++]);
				infinityRanking[k].charExp			= uint.Parse(data[i++]);
			}
			cnt = int.Parse(data[i++]);
			infinityFriend.Clear();
			for (int k=0; k<cnt; ++k) {
				infinityFriend.Add(new InfinityRankingInfo());
				infinityFriend[k].ranking			= uint.Parse(data[i++]);
				infinityFriend[k].accountCode		= ulong.Parse(data[i++]);
				infinityFriend[k].nickname			= data[i++];
				infinityFriend[k].charCode			= ulong.Parse(data[i++]);
				infinityFriend[k].infinityPoint		= uint.Parse(data[i++]);
				infinityFriend[k].charItemId		= uint.Parse(data[i++]);
				infinityFriend[k].charExp			= uint.Parse(data[i++]);
			}
			xUnityNetwork.AppKey = data[i++];
			nui_goInfinity.sThis.RecvGetInfinityRanking();
		}
		else {
			Telrolin.LOOG("RecvGetInfinityRanking fail : Data => " + Data);
		}
	}
	
	public static void SendResultInfinity(int score, int clearTime, string result)
	{
		// Retries like SendStartPVP. score, clearTime and result are captured as coroutine
		// arguments and sent once the network check passes.
		Instance.StartCoroutine (Instance.SendResultInfinity_post (score, clearTime, result));
	}
	IEnumerator SendResultInfinity_post(int score, int clearTime, string result)
	{
		while (CheckNetworkState() == false) {
			yield return new WaitForSeconds (1f);
		}
		client.ResultInfinity (NetworkConnector.RecvResultInfinity, score, clearTime, result);
	}
	static void RecvResultInfinity(string Data)
	{
		Telrolin.LOOG("RecvResultInfinity="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// Here the win flag is parsed as an int, and all five values go straight to the
			// infinity result panel.
			int winYN					= int.Parse(data[i++]);
			int rankingPrev				= int.Parse(data[i++]);
			int rankingNew				= int.Parse(data[i++]);
			int tierPrev				= int.Parse(data[i++]);
			int tierNew					= int.Parse(data[i++]);
			xUnityNetwork.AppKey		= data[i++];
			nui_infinity_result.sThis.RecvResultInfinity(winYN, rankingPrev, rankingNew, tierPrev, tierNew);
		}
		else {
			Telrolin.LOOG("RecvResultInfinity fail : Data => " + Data);
		}
	}
	
	public static bool SendStartInfinity()
	{
		if (CheckNetworkState() == false)
			return false;
		// The second argument is always 0 from this method.
		client.StartInfinity (NetworkConnector.RecvStartInfinity, 0);
		return true;
	}
	static void RecvStartInfinity(string Data)
	{
		Telrolin.LOOG("RecvStartInfinity="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			xUnityNetwork.AppKey		= data[i++];
			nui_goInfinity.sThis.RecvStartInfinity();
		}
		else if (ResultCode == -8) {
			Telrolin.LOOG("RecvStartInfinity LowEnergy : Data => " + Data);
		}
		else {
			Telrolin.LOOG("RecvStartInfinity fail : Data => " + Data);
		}
	}
	
	public static bool SendRechargeInfinityCoin()
	{
		if (CheckNetworkState() == false)
			return false;
		client.RechargeInfinityCoin (NetworkConnector.RecvRechargeInfinityCoin);
		return true;
	}
	static void RecvRechargeInfinityCoin(string Data)
	{
		Telrolin.LOOG("RecvRechargeInfinityCoin="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// Reply order matches the PVP recharge: count, countdown, gem, gold, then app key.
			infinityChar.infinityNum			= byte.Parse(data[i++]);
			infinityChar.infinityRemainSec		= int.Parse(data[i++]);
			int gem								= int.Parse(data[i++]);
			int gold							= int.Parse(data[i++]);
			xUnityNetwork.AppKey				= data[i++];
			if (cPlayerBox.sThis) {
				cPlayerBox.sThis.gold = gold;
				cPlayerBox.sThis.gem = gem;
			}
			nui_goInfinity.sThis.RecvRechargeInfinityCoin();
		}
		else if (ResultCode == -6) {
			Telrolin.LOOG("RecvRechargeInfinityCoin fail : 보석 부족 => " + Data);
			if (cGUI.sThis) {
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			}
		}
		else {
			Telrolin.LOOG("RecvRechargeInfinityCoin fail : Data => " + Data);
		}
	}
	
	public static bool SendInfinityReward()
	{
		if (CheckNetworkState() == false)
			return false;
		client.InfinityReward (NetworkConnector.RecvInfinityReward);
		return true;
	}
	static void RecvInfinityReward(string Data)
	{
		Telrolin.LOOG("RecvInfinityReward="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			int	  reward			= int.Parse(data[i++]);
			byte  itemCnt			= byte.Parse(data[i++]);
			byte  itemDrop			= byte.Parse(data[i++]);
			xUnityNetwork.AppKey	= data[i++];
			// weekView is zeroed locally on success, as in the PVP reward.
			infinityChar.weekView	= 0;
			nui_goInfinity.sThis.RecvInfinityReward(reward, itemCnt, itemDrop);
		}
		else {
			Telrolin.LOOG("RecvInfinityReward fail : Data => " + Data);
		}
	}
	#endregion INFINITY
	


	public static void SendCTChangeGoods(byte type, int value, string myinfo)
	{
		// Both effect objects under the lobby top bar are hidden at once, before the possibly
		// delayed send. This only happens when the lobby and its top bar both exist.
		if (cGUILobby.GetThis () && cGUILobby.GetThis ().General_TopBg) {
			Telrolin.FindTransform(cGUILobby.GetThis ().General_TopBg, "Eff_Buy_Gem").gameObject.SetActive(false);
			Telrolin.FindTransform(cGUILobby.GetThis ().General_TopBg, "Eff_Buy_Gold").gameObject.SetActive(false);
		}
		// The request is queued through a coroutine that waits for the network, so type, value and
		// myinfo are captured at call time.
		Instance.StartCoroutine (Instance.SendCTChangeGoods_post (type, value, myinfo));
	}
	IEnumerator SendCTChangeGoods_post(byte type, int value, string myinfo)
	{
		while (CheckNetworkState() == false) {
			yield return new WaitForSeconds (1f);
		}
		client.CTChangeGoods (NetworkConnector.RecvCTChangeGoods, type, value, myinfo);
	}
	static void RecvCTChangeGoods(string Data)
	{
		Telrolin.LOOG("RecvCTChangeGoods="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// A success reply holds gem, gold, stamina as a raw string, and the app key.
			int	  gem				= int.Parse(data[i++]);
			int	  gold				= int.Parse(data[i++]);
			string stamina			= data[i++];
			
			xUnityNetwork.AppKey	= data[i++];
			// No part of the success result is applied unless the player box exists. The lobby
			// gold display and the dice panel are refreshed only when those objects are present
			// too.
			if (cPlayerBox.sThis) {
				cPlayerBox.sThis.gold = gold;
				cPlayerBox.sThis.gem = gem;
				if (cGUILobby.GetThis())
					cGUILobby.GetThis().ReloadGold();
				if (nui_dice.sThis)
					nui_dice.sThis.RecvRewardDicePlate(gem,gold,stamina);
			}
		}
		else if (ResultCode == -7) {
			Telrolin.LOOG("RecvBuyItemGacha fail : 골드 부족 => " + Data);
			if (cGUI.sThis) {
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
			}
		}
		else if (ResultCode == -6) {
			Telrolin.LOOG("RecvBuyItemGacha fail : 보석 부족 => " + Data);
			if (cGUI.sThis) {
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			}
		}
		else {
			Telrolin.LOOG("RecvRewardDicePlate fail : Data => " + Data);
		}
	}
	
	
	#region DICE_RANKING
	public static void SendGetDungeonRanking(byte type)
	{
		// The dummy overlay is shown before the coroutine starts, and RecvGetDungeonRanking hides
		// it again on a successful reply.
		Telrolin.NUI_Dummy (true, 0.5f, true);
		Instance.StartCoroutine (Instance.SendGetDungeonRanking_post(type));
	}
	IEnumerator SendGetDungeonRanking_post(byte type)
	{
		while (CheckNetworkState() == false) {
			yield return new WaitForSeconds (1f);
		}
		client.GetDungeonRanking (NetworkConnector.RecvGetDungeonRanking, type);
	}
	static void RecvGetDungeonRanking(string Data)
	{
		Telrolin.LOOG("RecvGetDungeonRanking="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if (ResultCode == 1) {
			// The outer reply holds the type, a ';'-joined ranking list, a ';'-joined own-ranking
			// record, the total user count, and the app key.
			int type					= int.Parse(data[i++]);
			string rankingList			= data[i++];
			string myRanking			= data[i++];
			sUserAll					= int.Parse(data[i++]);
			xUnityNetwork.AppKey		= data[i++];
			// Type 1 targets sDungeonRank_All and type 2 targets sDungeonRank_Friends. For any
			// other type neither list is cleared, and parsed entries are discarded.
			if (type == 1) sDungeonRank_All.Clear();
			else if (type == 2) sDungeonRank_Friends.Clear();
			Telrolin.LOOG("type="+type);
			Telrolin.LOOG("rankingList="+rankingList);
			Telrolin.LOOG("myRanking="+myRanking, " sUserAll:"+sUserAll);
		
			int index = 0;
			// Token 0 is the entry count, followed by 9 tokens per entry. index is
			// pre-incremented, so with a count of 2 the entries read split[1..9] and
			// split[10..18].
			string[] split = rankingList.Split(';');
			int cnt = int.Parse(split[0]);
			for(int k=0; k<cnt; ++k) {
				DungeonRank element = new DungeonRank();
				element.ranking 	=	int.Parse(split[++index]);
				element.id 			= 	split[++index];
				element.exp 		=	ulong.Parse(split[++index]);
				element.nickname 	= 	split[++index];
				element.score 		=	int.Parse(split[++index]);
				element.accountCode =	int.Parse(split[++index]);
				element.charCode 	=	int.Parse(split[++index]);
				element.hair 		=	int.Parse(split[++index]);
				element.face 		=	int.Parse(split[++index]);

				if(type == 1) {
					sDungeonRank_All.Add(element);
				} else if (type == 2) {
					sDungeonRank_Friends.Add(element);
				}
			}

			if(type == 1) {
				// The own record is only parsed for type 1. It has no count and its 9 tokens start
				// at me[0], so a friends reply leaves sDungeonRank_me unchanged.
				string[] me = myRanking.Split (';');
				sDungeonRank_me.ranking 		=	int.Parse(me[0]);
				sDungeonRank_me.id 				= 	me[1];
				sDungeonRank_me.exp 			= 	ulong.Parse(me[2]);
				sDungeonRank_me.nickname 		= 	me[3];
				sDungeonRank_me.score 			= 	int.Parse(me[4]);
				sDungeonRank_me.accountCode 	=	int.Parse(me[5]);
				sDungeonRank_me.charCode 		=	int.Parse(me[6]);
				sDungeonRank_me.hair 			=	int.Parse(me[7]);
				sDungeonRank_me.face 			=	int.Parse(me[8]);
			}

			// Lowered only on the success path, after the lists are rebuilt and before the panels
			// read them.
			Telrolin.NUI_Dummy (false);
			if (nui_dice_ranking.sThis && nui_dice_ranking.isVisible ()) {
				nui_dice_ranking.sThis.RecvGetDungeonRanking (type);
			}
			if (nui_dice.sThis) {
				// The suffix depends only on the exact rank value: 1, 2 and 3 get "st", "nd" and
				// "rd", and anything else gets "th". So rank 21 shows as "21 th", with a space
				// before the suffix.
				string	surfix = string.Empty;
				if (sDungeonRank_me.ranking == 1) surfix = "st";
				else if (sDungeonRank_me.ranking == 2) surfix = "nd";
				else if (sDungeonRank_me.ranking == 3) surfix = "rd";
				else surfix = "th";
				Telrolin.Find_UILabel (Telrolin.GetUIRoot ().transform, "Lobby_DicePlate", "DiceScore", "Label_Rank").text = sDungeonRank_me.ranking + " " + surfix;
			}
		}
	}
	#endregion DICE_RANKING

	#region DICE
	public static bool SendSaveDice(int BoardSize, int curPos, string plateArr, string diceInfo, bool isDecreaseYN, string myinfo)
	{
		if (CheckNetworkState() == false)
			return false;
		// The bool is sent as a byte, 1 for true and 0 for false.
		byte DecreaseYN = 1;
		if (isDecreaseYN == false)
			DecreaseYN = 0;
		Telrolin.LOOG ("SendSaveDice", diceInfo);
		client.SaveDicePlate (NetworkConnector.RecvSaveDice, BoardSize, curPos, plateArr, diceInfo, DecreaseYN, myinfo);
		return true;
	}
	static void RecvSaveDice(string Data)
	{
		Telrolin.LOOG("RecvSaveDice="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if(ResultCode == 1)
		{
			// A success reply holds dice count, countdown, three raw strings, and the app key. The
			// strings go to the dice panel unparsed.
			Dice						= ushort.Parse(data[i++]);
			DiceRemainSec				= int.Parse(data[i++]);
			string gemScore 			= data[i++];
			string diceScore 			= data[i++];
			string enemies 				= data[i++];
			xUnityNetwork.AppKey		= data[i++];
			if(cPlayerBox.sThis && cGUILobby.GetThis()) {
				cGUILobby.GetThis().ReloadGold();
			}
			if(nui_dice.sThis) {
				nui_dice.sThis.RecvSaveDice(gemScore, diceScore, enemies);
			}
		}
		else {
			Telrolin.LOOG("RecvSaveDice fail : Data => " + Data);
		}
	}

	public static bool SendLoadDice(string myinfo)
	{
		if (CheckNetworkState() == false)
			return false;
		// The overlay lasts 1f when heading into a dice battle and 0.5f otherwise.
		if (DarkLord.isGotoDiceBattle)
			Telrolin.NUI_Dummy (true, 1f,true);
		else
			Telrolin.NUI_Dummy (true, 0.5f,true);
		client.GetDicePlate (NetworkConnector.RecvLoadDice, myinfo);
		return true;
	}
	static void RecvLoadDice(string Data)
	{
		Telrolin.LOOG("RecvLoadDice="+Data);
		string[] data = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(data[i++]);
		if(ResultCode == 1)
		{
			// After the result code come 26 fields: board size, position, plate string, high-stage
			// flag, 17 per-kind counts, die, coin, extra count and two item strings. This puts the
			// app key at index 27.
			int	BoardSize						= int.Parse(data[i++]);
			int	curPos						= int.Parse(data[i++]);
			string plateArr 				= data[i++];
			int highstageYN				= int.Parse(data[i++]);
			int dice6cnt					= int.Parse(data[i++]);
			int dice7cnt					= int.Parse(data[i++]);
			int dice8cnt					= int.Parse(data[i++]);
			int escape7cnt				= int.Parse(data[i++]);
			int escape8cnt				= int.Parse(data[i++]);
			int silver6cnt				= int.Parse(data[i++]);
			int silver7cnt				= int.Parse(data[i++]);
			int silver8cnt				= int.Parse(data[i++]);
			int gold6cnt					= int.Parse(data[i++]);
			int gold7cnt					= int.Parse(data[i++]);
			int gold8cnt			    	= int.Parse(data[i++]);
			int diamond6cnt				= int.Parse(data[i++]);
			int diamond7cnt				= int.Parse(data[i++]);
			int diamond8cnt			   	= int.Parse(data[i++]);
			int boss6cnt					= int.Parse(data[i++]);
			int boss7cnt					= int.Parse(data[i++]);
			int boss8cnt					= int.Parse(data[i++]);
			int die						= int.Parse(data[i++]);
			int getcoin					= int.Parse(data[i++]);
			int extraCnt					= int.Parse(data[i++]);
			string Item1					= data[i++];
			string Item2					= data[i++];
			// The score submitted is silver8cnt, and it is sent before the app key is read.
			GPGSIds.SetScore("YOUR_LEADERBOARD_ID", silver8cnt); // 다이스 리더보드

			xUnityNetwork.AppKey		= data[i++];
			// In the dice-battle case the overlay is left on after this reply.
			if (DarkLord.isGotoDiceBattle == false)
				Telrolin.NUI_Dummy (false);
			// This is a static call rather than one through sThis, and it receives every parsed
			// value in reply order.
			nui_dice.RecvLoadDice(BoardSize,curPos, plateArr, highstageYN, dice6cnt, dice7cnt, dice8cnt, escape7cnt,
				escape8cnt, silver6cnt, silver7cnt, silver8cnt, gold6cnt, gold7cnt, gold8cnt, diamond6cnt, diamond7cnt,
				diamond8cnt, boss6cnt, boss7cnt, boss8cnt, die, getcoin, extraCnt, Item1, Item2);
		}
		else {
			Telrolin.LOOG("RecvLoadDice fail : Data => " + Data);
		}
	}

	public static bool SendFinishDicePlate()
	{
		if (CheckNetworkState () == false)
			return false;
		client.FinishDicePlate (NetworkConnector.RecvFinishDicePlate);
		return true;
	}
	static void RecvFinishDicePlate(string Data)
	{
		Telrolin.LOOG ("RecvFinishDicePlate=" + Data);
		string[] data = Data.Split ('¿');
		int i = 0;
		ResultCode = int.Parse (data [i++]);
		if (ResultCode == 1) {
			// A successful finish reply carries only the app key, and no UI is notified.
			xUnityNetwork.AppKey		= data[i++];
		} else {
			Telrolin.LOOG ("RecvFinishDicePlate fail : Data => " + Data);
		}
	}
	#endregion DICE

	public static bool SendAddItemExp(ulong itemCode, int exp, string myinfo)
	{
		// Uses the same check-then-send pattern. itemCode, exp and myinfo are passed to the client
		// unchanged, with RecvAddItemExp as the callback.
		if (CheckNetworkState() == false)
			return false;
		client.AddItemExp (NetworkConnector.RecvAddItemExp, itemCode, exp, myinfo);
		return true;
	}
}
