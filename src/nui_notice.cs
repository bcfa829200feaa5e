/*
 * Shows server notice images one after another. Open requests the notice list, and RecvGetNotice
 * starts LoadImage, which downloads each image not muted in the last 12 hours and then waits on
 * Press_Confirm for each one shown. A notice's mute time is stored in PlayerPrefs under its file
 * name when the checkbox is on at confirm time. After the last notice the panel is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class nui_notice : MonoBehaviour
{
	public static Transform sMat;

	public static nui_notice	sThis	 = null;
	
	public static bool			isShown ;


	void	Awake() {
		sThis = this;
	}

	// 열려있는지 detect
	public static bool isVisible() {		
		if ( sThis != null &&  sMat != null && sMat.gameObject.activeSelf ) 
			return true;
		
		return false;
	}

	public void	Open(){

		if ( sMat == null ){
			sMat = Telrolin.FindTransform(transform, "Panel_Notice_image");
		}



		NetworkConnector.SendGetNotice();
	}

	public void RecvGetNotice( List<NetworkConnector.NoticeInfo> notices)
	{
		StartCoroutine(LoadImage(notices));
	}

	bool isPressConfirm;

	IEnumerator LoadImage(List<NetworkConnector.NoticeInfo> notices)
	{
		// texs stays aligned with notices, and a skipped notice leaves a null slot that the
		// display loop passes over.
		Texture[] texs = new Texture[notices.Count];
		

		for (int i = 0; i < notices.Count; i++) {			

			// 12시간 동안 보지 않는 설정 확인.			
			string time = PlayerPrefs.GetString(notices[i].fileName);
			
			if(time != string.Empty)
			{
				TimeSpan ts = (Telrolin.GetNowTime() - System.DateTime.Parse(time));
				Telrolin.LOOG("---", time, ts.TotalHours);
				
				if(ts.TotalHours < 12)
				{
					continue;
				}
			}

			WWW www = new WWW(AlsaVik.xUnityNetwork.ServerURL + "Notice/" + notices[i].fileName);
			while (!www.isDone)
			{
				yield return null;
			}
			
			texs[i] = www.texture;
		}

		UITexture tex = Telrolin.FindTransform(sMat, "NoticeImage").GetComponent<UITexture>();
		
		for (int i = 0; i < texs.Length; i++) {
			if (texs[i] == null)
				continue;
							
			// The panel is hidden while the next image is set up, and shown again after 0.1
			// seconds.
			sMat.gameObject.SetActive(false);

			SetCheckbox(false);

			tex.mainTexture = texs[i];
			float acpect = (float)tex.mainTexture.width / (float)tex.mainTexture.height;
			// Aspect is width over height, so an 800 by 400 image gives 2.
			tex.aspectRatio = acpect;
			
			// One click component on the image, given the link of the notice shown.
			nui_click_notice click = tex.gameObject.GetComponent<nui_click_notice>();
			if (click == null)
				click = tex.gameObject.AddComponent<nui_click_notice>();
			
			click.goto_url = notices[i].link;
			
			yield return new WaitForSeconds(0.1f);

			sMat.gameObject.SetActive(true);

			// Press_Confirm sets this flag; it is cleared after each notice so the next one waits
			// for a fresh press.
			while ( !isPressConfirm ) {
				yield return null;
			}

			isPressConfirm = false;
			if( isCheckbox() )
			{
				PlayerPrefs.SetString(notices[i].fileName, Telrolin.GetNowTime().ToString());
			}
		}
		
		isShown = true;
		Close();
	}
	
	
	public void	Close(){
		sMat.gameObject.SetActive(false);

		// The panel object is destroyed, not only hidden, then unused assets are unloaded and a
		// garbage collection is forced.
		GameObject.DestroyImmediate(sMat.gameObject);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void Press_Confirm()
	{
		Telrolin.LOOG("Press_Confirm");

		isPressConfirm = true;
	}

	// 12시간 동안 보지 않기.
	public void Press_NoMoreview()
	{
		Telrolin.LOOG("Press_NoMoreview");

		SetCheckbox( !isCheckbox() );
	}

	bool isCheckbox()
	{
		// The checkbox state is simply whether the check mark object is active.
		return Telrolin.FindTransform( sMat, "Check", "check").gameObject.activeSelf;
	}

	void SetCheckbox(bool chk)
	{
		Telrolin.FindTransform( sMat, "Check", "check").gameObject.SetActive( chk );
	}
}
