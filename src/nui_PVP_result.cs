/*
 * Shows the win/lose result window after a PVP or pillage match and sends the outcome to the
 * server. Open sets the banners, and it either starts the reveal coroutine itself or, for a won
 * pillage, leaves the reveal to a later RecvResultPillage call with the awarded treasure. The
 * coroutine activates the window, fills in any treasure, waits on its animation with capped
 * timeouts and then shows the Continue button. Press_Continue picks where play goes next.
 * Everything works through the static sThis and sMat, so Open must run before the other members.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;

using AlsaVik;
using static AlsaVik.xUnityNetworkClient;

public class nui_PVP_result : MonoBehaviour {
	
	public static nui_PVP_result sThis;
	public static Transform     sMat;
	
	/// <summary>
	/// False until Open has located the window.
	/// </summary>
	public static bool isOpen()
	{
		if( sMat == null) return false;
		return sMat.gameObject.activeSelf;
	}
	public static void Open(){
		if( sThis == null){
			sThis = cGUIMain.sThis.GetComponent<nui_PVP_result>();
		}
		
		// The window is looked up again on every Open, and Close and the coroutine use this value.
		sMat = Telrolin.FindTransform(cGUIMain.sThis.transform, "GameResult_Pillage");
		
		Telrolin.FindTransform(sThis.transform, "PVP_BasicInfo", "Player_another").gameObject.SetActive(false);

		// An arena duel (no treasure chosen) sends its result against the opponent nui_goPVP loaded.
		if( nui_Pillage.m_select_treasure == null)
			NetworkConnector.SendResultPVP( (byte)cStageWave.sThis.MissionResult, NetworkConnector.hiredChar.CharCode);
		// MissionResult 0 is a loss and 1 is a win. Any other value sets no banner and starts no
		// reveal, so the Continue button never appears.
		if( cStageWave.sThis.MissionResult == 0)
		{
			Telrolin.FindTransform(sMat, "Banner_Lose").gameObject.SetActive(true);
			Telrolin.FindTransform(sMat, "Banner_Win").gameObject.SetActive(false);
			
			sThis.StartCoroutine(sThis.RecvResultPillage_post(0));
		}
		else if( cStageWave.sThis.MissionResult == 1)
		{
			Telrolin.FindTransform(sMat, "Banner_Lose").gameObject.SetActive(false);
			Telrolin.FindTransform(sMat, "Banner_Win").gameObject.SetActive(true);
			
			if( nui_Pillage.m_select_treasure == null)
				sThis.StartCoroutine(sThis.RecvResultPillage_post(0));
			else
				NetworkConnector.SendResultPillage( NetworkConnector.pillageCharInfo[nui_Pillage.m_select_user].accountCode,
				                                   NetworkConnector.pillageCharInfo[nui_Pillage.m_select_user].charCode,
				                                   nui_Pillage.m_select_treasure.treasureId);
		}
	}

	// RecvResultPillage
	public void RecvResultPillage( int treasureId)
	{
		// A treasureId of 0 still reveals the window, just without the item panel.
		if( treasureId == 0){
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보물을 획득할 수 없습니다"), Color.red);
		}
		
		StartCoroutine( RecvResultPillage_post( treasureId));
	}
	IEnumerator RecvResultPillage_post( int treasureId)
	{
		sMat.gameObject.SetActive(true);
		
		Animator ani =  Telrolin.Find<Animator>(sMat);
		
		yield return null;
		ani.enabled = true;
		
		
		// ITem (a won pillage's treasure; an arena duel has none)
		if( treasureId != 0 && nui_Pillage.m_select_treasure != null){
			Transform icon =  Telrolin.FindTransform(sMat, "GetItem", "Icon_normal");
			Telrolin.Icon_Normal(icon, nui_Pillage.m_select_treasure.treasureId, 50);
			DataBase.Item dbitem = DB.Instance.GetItem_data( (int)nui_Pillage.m_select_treasure.treasureId);
			Telrolin.Find_UILabel( sMat, "Label_ItemName").text = dbitem.Desc.Value;
		}
		
		float dt = 0;
		// Waits for the result state to start, giving up after about 5 seconds of frame time.
		while( !ani.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_InGame_ResultWindow"))
		{
			if( dt > 5f)
				break;
			
			dt += Time.deltaTime;
			yield return null;
		}
		
		dt = 0;
		// Then waits for one full play of that state (normalizedTime reaching 1), again capped at
		// 5 seconds. In the worst case that is about 5 + 5 + 1 = 11 seconds before Continue shows.
		while( ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			if( dt > 5f)
				break;
			
			dt += Time.deltaTime;
			yield return null;	
		}
		yield return new WaitForSeconds(1f);
		
		Transform contu = Telrolin.FindTransform( sMat, "Continue_Button");
		contu.gameObject.SetActive(true);
	}
	public void Close(){
		sMat.gameObject.SetActive(false);
	}
	
	// 다시하거나 돌아가거나..
	
	public void Press_Continue(){
		// The checks run in order: dice stages come first, then mode. A PVP or INFINITY win goes
		// to the lobby, and only a win in any other mode opens the reward screen.
		if( Telrolin.isDiceStage( DarkLord.sThis.m_mapid_db)){
			// 던전파밍 예외처리
			DarkLord.sThis.gotoDice();
			Close();
		}else if( cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY ||
		         cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
		{
			DarkLord.sThis.gotoLobby();
			Close();
		}else if( cStageWave.sThis.MissionResult == 1){
			// The result window is closed before the reward screen opens.
			Close();
			c3D_Reward.sThis.Open();
		}else if( cStageWave.sThis.MissionResult == 0){
			DarkLord.sThis.gotoLobby();
			Close();
		}
	}
}
