/*
 * Pause menu. Open shows Pop_Message_Pause and sets timeScale to 0, Close hides it and sets
 * timeScale back to 1, and the buttons resume, open settings or return to the lobby. The quit
 * button's collider is off for five seconds after Awake. In dice stages it is turned off again
 * when the menu opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cGUIGameMenu : MonoBehaviour
{
	void Awake()
	{
		StartCoroutine(LockExit());
	}

	IEnumerator LockExit()
	{
		Transform btn = Telrolin.FindTransform(transform, "Pop_Message_Pause", "Quit_Button", "ButtonDefault");
		btn.collider.enabled = false;
		yield return null;
		btn.gameObject.SetActive(false);
		btn.gameObject.SetActive(true);
		// WaitForSeconds uses scaled time, so while timeScale is 0 this wait does not advance.
		yield return new WaitForSeconds(5.0f);
		btn.collider.enabled = true;
		yield return null;
		btn.gameObject.SetActive(false);
		btn.gameObject.SetActive(true);
	}
	public void Open()
	{
		// Opening is refused once MissionResult holds any value other than -1.
		if (cStageWave.sThis.MissionResult != -1)
			return;

		StartCoroutine(Open_post());
	}
	IEnumerator Open_post()
	{
		Transform gamemenu = Telrolin.FindTransform(transform, "Pop_Message_Pause");
		gamemenu.gameObject.SetActive(true);

		if( Telrolin.isDiceStage( DarkLord.sThis.m_mapid_db ) == true )
		{
			Transform btn = Telrolin.FindTransform(transform, "Pop_Message_Pause", "Quit_Button", "ButtonDefault");
			btn.collider.enabled = false;
			yield return null;
			btn.gameObject.SetActive(false);
			btn.gameObject.SetActive(true);
		}

		Time.timeScale = 0;
	}
	public void Close()
	{
		Transform gamemenu = Telrolin.FindTransform(transform, "Pop_Message_Pause");
		gamemenu.gameObject.SetActive(false);

		Time.timeScale = 1;
	}
	public void OnPress_Resume()
	{
		Close();
	}
	public void OnPress_Setting()
	{
		Close();
		nui_setting.sThis.Open();
	}
	public void OnPress_exit()
	{
		// Exit does nothing in LOBBY mode. Otherwise the menu is closed first, which restores
		// timeScale, and then the game goes to the lobby.
		if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.LOBBY)
			return;

		Close();

		DarkLord.sThis.gotoLobby();
	}
}
