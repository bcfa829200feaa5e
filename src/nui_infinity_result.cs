/*
 * Runs the result panel for infinite mode. Open shows the panel, hides its result sections and
 * sends the kill tally, score and play time to the server. The server's reply comes in through
 * RecvResultInfinity, which starts a coroutine that reveals the sections one at a time and fills
 * in their labels. Open must run before the reply arrives, because the coroutine reads sMat, which
 * Open sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class nui_infinity_result : MonoBehaviour
{
	/// <summary>
	/// Looked up on cGUIMain's object the first time Open runs, not in Awake.
	/// </summary>
	public static nui_infinity_result sThis;
	public static Transform sMat;

	public static bool isOpen()
	{
		// Before the first Open, sMat is null, so the panel counts as closed.
		if( sMat == null ) return false;
		return sMat.gameObject.activeSelf;
	}

	public static void Open()
	{
		if( sThis == null )
			sThis = cGUIMain.sThis.GetComponent<nui_infinity_result>();

		sMat = Telrolin.FindTransform(cGUIMain.sThis.transform, "GameResult_InfiniteMode");
		sMat.gameObject.SetActive(true);

		GameObject go = GameObject.Find("GUIillust(Clone)");
		if( go ) Destroy(go);

		Telrolin.FindTransform( sMat , "Label_Survival" ).gameObject.SetActive(false);
		Telrolin.FindTransform( sMat , "Label_gameScore" ).gameObject.SetActive(false);
		Telrolin.FindTransform( sMat , "Rank" ).gameObject.SetActive(false);
		Telrolin.FindTransform( sMat , "Rank" , "change" ).gameObject.SetActive(false);
		Telrolin.FindTransform( sMat , "Score" ).gameObject.SetActive(false);
		Telrolin.FindTransform( sMat , "BestTime" ).gameObject.SetActive(false);

		sThis.SendResultInfinity();
	}

	void SendResultInfinity()
	{
		string strMons = string.Empty;
		int cnt = 0;
		// Keys below 10 are skipped here, since keys 1 to 3 are read separately below. Example:
		// {1:5, 12:3, 15:2} gives strMons "12;3;15;2" and cnt 2.
		foreach( KeyValuePair<int, int> kv in cStageWave.KillMonAndEtcList ) {
			if( kv.Key < 10 ) continue;
			// Only the first pair is written without a leading separator.
			if( cnt == 0 ){
				strMons += kv.Key + ";" + kv.Value;
			}else{
				strMons += ";" + kv.Key + ";" + kv.Value;
			}
			++ cnt;
		}

		string strEtc = string.Empty;
		// Keys 1, 2 and 3 always yield three fields, with 0 written when a key is missing.
		if( cStageWave.KillMonAndEtcList.ContainsKey( 1 ) ){
			strEtc += cStageWave.KillMonAndEtcList[1] + ";";
		}else{
			strEtc += "0;";
		}
		if( cStageWave.KillMonAndEtcList.ContainsKey( 2 ) ){
			strEtc += cStageWave.KillMonAndEtcList[2] + ";";
		}else{
			strEtc += "0;";
		}
		if( cStageWave.KillMonAndEtcList.ContainsKey( 3 ) ){
			strEtc += cStageWave.KillMonAndEtcList[3];
		}else{
			strEtc += "0";
		}

		// Continuing the example, strRet is "2;12;3;15;2;5;0;0". With no monster keys it becomes
		// "0;;" followed by the three etc fields.
		string strRet = cnt + ";" + strMons + ";" + strEtc;
		Telrolin.LOOG("infinity-result", strRet );

		// The int cast drops the fraction, so the time is sent in whole seconds.
		NetworkConnector.SendResultInfinity( cStageWave.sThis.m_Infinity_score , (int)cGUITimer.sThis.GetTotalSec() , strRet );
	}

	public void RecvResultInfinity( int rank, int score, int totalScore, int clearTime, int bestTime )
	{
		StartCoroutine( RecvResultInfinity_post( rank, score, totalScore, clearTime, bestTime ) );
	}

	/// <summary>
	/// The reveal takes 1 second, then four 0.3 second steps, then 1 more second before the
	/// continue button appears.
	/// </summary>
	IEnumerator RecvResultInfinity_post( int rank, int score, int totalScore, int clearTime, int bestTime )
	{
		yield return new WaitForSeconds(1.0f);

		Telrolin.FindTransform(sMat, "Label_Survival").gameObject.SetActive(true);
		Telrolin.Find_UILabel(sMat, "Label_GameTime").text = clearTime + "";

		yield return new WaitForSeconds(0.3f);

		Telrolin.FindTransform(sMat, "Label_gameScore").gameObject.SetActive(true);
		Telrolin.Find_UILabel(sMat, "Label_Score").text = score + "";

		yield return new WaitForSeconds(0.3f);

		Telrolin.FindTransform(sMat, "Rank").gameObject.SetActive(true);
		Telrolin.Find_UILabel(sMat, "Rank_Num").text = rank + "";

		yield return new WaitForSeconds(0.3f);

		Telrolin.FindTransform(sMat, "Score").gameObject.SetActive(true);
		Telrolin.Find_UILabel(sMat, "Score_num").text = totalScore + "";

		yield return new WaitForSeconds(0.3f);

		Telrolin.FindTransform(sMat, "BestTime").gameObject.SetActive(true);
		Telrolin.Find_UILabel(sMat, "BestTime", "Time").text = bestTime + "";

		yield return new WaitForSeconds(1.0f);

		Telrolin.FindTransform(sMat, "Continue_Button").gameObject.SetActive(true);
	}

	public void Close()
	{
		sMat.gameObject.SetActive(false);
	}

	public void Press_Continue()
	{	
		// Results 1 and 0 both go to the lobby. Any other value leaves the panel open.
		if( cStageWave.sThis.MissionResult == 1 ){
			DarkLord.sThis.gotoLobby();
			Close();
		}else if( cStageWave.sThis.MissionResult == 0 ){
			DarkLord.sThis.gotoLobby();
			Close();
		}
	}
}
