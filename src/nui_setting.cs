/*
 * Runs the settings popup. Awake finds the Pop_Setting child, reads the music and sound volumes
 * from PlayerPrefs into the sliders and static fields, applies them to cSoundBox, and restores the
 * battery-save frame rate and the virtual pad flag. Open and Close show and hide the popup,
 * freezing game time outside the lobby, and Close writes the volumes back. The checkmark objects
 * under "Check" and "Check_Vpad" hold the live state of the two toggles, while PlayerPrefs keeps
 * that state across runs. The Google and Facebook buttons start a platform login that ends in
 * RecvLogin, which hands the reply to NetworkConnector.
 */
using UnityEngine;
using Facebook;
using GooglePlayGames;
using AlsaVik;

public class nui_setting : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the last instance awakened; Open checks it before showing the popup.
	/// </summary>
	public static nui_setting sThis;
	/// <summary>
	/// Root of the popup, found by name under this object, and most lookups in this class search
	/// below it. Load_BatterySaveMode and Load_dpad return early while it is null.
	/// </summary>
	public static Transform sMat;
	/// <summary>
	/// Current music volume as the slider value, 1 by default. It reaches PlayerPrefs only through
	/// SaveSetting, and the sound volume below works the same way.
	/// </summary>
	public static float sMusicStr = 1.0f;
	public static float sSoundStr = 1.0f;
	public Transform transFacebook;
	public Transform transGoogle;
	/// <summary>
	/// Mirrors the UseDpad preference. Only Load_dpad assigns it, so Save_dpad alone leaves it
	/// unchanged.
	/// </summary>
	public static bool isDpad = false;

	void Awake(){
		Telrolin.LOOG ("nui_setting-awake");
		sThis = this;
		sMat = Telrolin.FindTransform( transform,  "Pop_Setting");
		// Order matters: LoadSetting fills the statics from PlayerPrefs before the next two calls
		// push them into cSoundBox.
		LoadSetting ();
		OnMusic_change(sMusicStr);
		OnSound_change(sSoundStr);

		Load_BatterySaveMode ();

		Load_dpad ();

	}
	public static bool isVisible(){
		// Reads the lobby's own Pop_Setting reference, not sMat.
		return cGUILobby.GetThis().Pop_Setting.gameObject.activeSelf;
	}
	public void LoadSetting(){

		// A missing key gives 1, so a first run starts at full volume.
		sMusicStr = PlayerPrefs.GetFloat("nui_setting_music", 1f);
		sSoundStr = PlayerPrefs.GetFloat("nui_setting_sound", 1f);


		Transform trans = Telrolin.FindTransform( sMat,  "Setting_Music", "Control_bg");
		trans.GetComponent<UISlider>().value = sMusicStr;


		trans = Telrolin.FindTransform( sMat,  "Setting_Sounds", "Control_bg");
		trans.GetComponent<UISlider>().value = sSoundStr;
		
		transFacebook = Telrolin.FindTransform( sMat,  "Button_Login_Facebook");
		transGoogle = Telrolin.FindTransform( sMat,  "Button_Login_Google");
		// The login buttons stay active only for a guest session; any other login type disables
		// both.
		if(NetworkConnector.LoginType == "Guest"){
			cGUI.sThis.DoActive_btn(transFacebook, true);
			cGUI.sThis.DoActive_btn(transGoogle, true);
		}else{
			cGUI.sThis.DoActive_btn(transFacebook, false);
			cGUI.sThis.DoActive_btn(transGoogle, false);
		}
	}

	public void SaveSetting(){
		PlayerPrefs.SetFloat("nui_setting_music", sMusicStr);
		PlayerPrefs.SetFloat("nui_setting_sound", sSoundStr);
	}

	public void Open(){

		// Outside the lobby the game is frozen while the popup is open, and Close sets the scale
		// back to 1.
		if( !DarkLord.isLobby())
			Time.timeScale = 0f;

		if(sThis){
			// Each open reloads the sliders and login buttons from the saved preferences.
			LoadSetting();
			if(sMat == null){
				sMat = Telrolin.FindTransform( transform,  "Pop_Setting");
			}
			sMat.gameObject.SetActive( true);
		}

		if(NetworkConnector.Market == "Naver"){
			cGUI.sThis.DoActive_btn(Telrolin.FindTransform(sMat, "Setting_Language"), false);
		}
	}

	public void Close(){
		if( !DarkLord.isLobby())
			Time.timeScale = 1f;
		sMat.gameObject.SetActive( false);
		// This is the only place the volumes are saved, so slider changes persist only when the
		// popup is closed through this method.
		SaveSetting();
	}

	public void OnMusic_change(float val){
		sMusicStr = val;
		cSoundBox.sThis.m_music.volume = val;
	}
	public void OnSound_change(float val){
		sSoundStr = val;
		
		// Entries of m_audio are used as they are, while null slots in m_audio_etc are skipped.
		for(int i=0; i<cSoundBox.sThis.m_audio.Length ; ++i){
			cSoundBox.sThis.m_audio[i].volume = val;
		}
		for(int i=0; i<cSoundBox.sThis.m_audio_etc.Length ; ++i){
			if(cSoundBox.sThis.m_audio_etc[i] == null) continue;
			cSoundBox.sThis.m_audio_etc[i].volume = val;
		}
	}

	void Load_BatterySaveMode(){
		if(sMat == null) return;
		Transform trans2 = Telrolin.FindTransform( sMat,  "Check", "check");
		if(trans2)
		{
			// A stored 1 turns the checkmark on and caps device builds at 40 frames per second.
			// Any other value, including a missing key read as 0, gives 60. In the editor, -1
			// leaves Unity's default rate.
			if(PlayerPrefs.GetInt("BatterySaveMode") == 1){
				trans2.gameObject.SetActive(true);
				if(Application.isEditor){
					Application.targetFrameRate = -1;
				}else{
					Application.targetFrameRate = 40;
				}
			}else{
				trans2.gameObject.SetActive(false);
				if(Application.isEditor){
					Application.targetFrameRate = -1;
				}else{
					Application.targetFrameRate = 60;
				}
			}
			Telrolin.LOOG("배터리절약옵션", isBatterySaveMode());
		}
	}
	public void BatterySaveMode(){
		Transform trans2 = Telrolin.FindTransform( sMat,  "Check", "check");
		if(trans2)
		{
			// The checkmark's current state, not the preference, decides the flip.
			// Load_BatterySaveMode then reads the new value back and applies the frame rate.
			if(trans2.gameObject.activeSelf){
				trans2.gameObject.SetActive(false);
				PlayerPrefs.SetInt("BatterySaveMode", 0);
			}else{
				trans2.gameObject.SetActive(true);
				PlayerPrefs.SetInt("BatterySaveMode", 1);
			}

			Load_BatterySaveMode();
		}
	}
	public bool isBatterySaveMode(){
		Transform trans2 = Telrolin.FindTransform( sMat,  "Check", "check");
		if(trans2)
		{
			// Reports the checkmark, so it returns false when that object is not found.
			return trans2.gameObject.activeSelf;
		}
		return false;
	}

	public void Press_EnterCodeBtn(){
		Transform trans = Telrolin.FindTransform( sMat,  "Panel_EnterCode");
		trans.gameObject.SetActive(true);
	}
	public void Press_EnterCode(){

		UILabel lab = Telrolin.Find_UILabel( sMat,  "Panel_EnterCode", "InputChat");
		Telrolin.LOOG("Press_EnterCode", lab.text);
		// The label text goes to the server unchanged as the coupon code; nothing here handles the
		// result.
		NetworkConnector.Instance.SendGetCoupon(lab.text);
	}
	public void Close_EnterCode(){
		Transform trans = Telrolin.FindTransform( sMat,  "Panel_EnterCode");
		trans.gameObject.SetActive(false);
	}
	public void Press_SelectGoogle(){

		// Shows the blocking overlay, which RecvLogin hides again after the server reply.
		Telrolin.NUI_Dummy(true, 0.5f, true);

		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate ((bool success) => {
			if(success){
				// Login type 1 with the platform user id, answered through RecvLogin.
				NetworkConnector.Login(RecvLogin, 1, Social.localUser.id, string.Empty);
			}else{
			}
		});
	}

	public void Press_SelectFacebook(){

		Telrolin.NUI_Dummy(true, 0.5f, true);

		// SetInit runs once the SDK is ready, and OnHideUnity pauses and resumes time while the
		// SDK covers the game.
		FB.Init(SetInit, OnHideUnity, null);
	}
	private void SetInit(){
		Debug.Log("FB Init Done.");
		
		if (FB.IsLoggedIn)
		{
			Debug.Log("FB Logged In");
		}else
		{
			// Login is requested only when no session exists; an existing session just logs a
			// message.
			FBlogin ();
		}
	}

	private void OnHideUnity(bool isGameShown){
		if (!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	
	public void FBlogin () {
		
		FB.Login("email,publish_actions", AuthCallback);
	}
	
	private void AuthCallback (FBResult result) {
		
		if (FB.IsLoggedIn)
		{
			Debug.Log("FB Login worked!");

			// Type 2 with the Facebook user id, using the same RecvLogin callback as the Google
			// path.
			NetworkConnector.Login(RecvLogin, 2, FB.UserId, string.Empty);
		}else
		{
			Debug.Log("FB Login failed!");
		}
	}

	public void RecvLogin(string Data){
		Telrolin.LOOG ("nui_Longin->RecvLogin", Data);
		NetworkConnector.RecvLogin (Data);
		// ResultCode 1 is the only success value checked. On success, terms agreement and the
		// login type are stored in PlayerPrefs.
		if(NetworkConnector.ResultCode == 1){
			PlayerPrefs.SetInt("AgreeTerms", 1);
			PlayerPrefs.SetString("LoginType", NetworkConnector.LoginType);

			if(NetworkConnector.LoginType == "Google"){
				cGUILobby.GetThis().Container_GoogleButton.gameObject.SetActive(true);
			}
		}else{
		}
		// Runs on every reply, success or not, removing the overlay shown by the login buttons.
		Telrolin.NUI_Dummy(false);
	}

	public void Press_gotoCafe(){
		Application.OpenURL("http://cafe.example/community");
	}

	public void Press_dpad(){

		Transform trans2 = Telrolin.FindTransform( sMat,  "Check_Vpad", "check");
		if(trans2)
		{
			// Same toggle pattern as BatterySaveMode: the checkmark decides, and Load_dpad then
			// re-reads the preference and updates isDpad.
			if(trans2.gameObject.activeSelf){
				trans2.gameObject.SetActive(false);
				PlayerPrefs.SetInt("UseDpad", 0);
			}else{
				trans2.gameObject.SetActive(true);
				PlayerPrefs.SetInt("UseDpad", 1);
			}

			Load_dpad();
		}
	}
	/// <summary>
	/// Sets the checkmark and the preference straight from the argument.
	/// </summary>
	public void Save_dpad(bool isActive){

		Transform trans2 = Telrolin.FindTransform( sMat,  "Check_Vpad", "check");
		if(isActive){
			trans2.gameObject.SetActive(true);
			PlayerPrefs.SetInt("UseDpad", 1);
		}else{
			trans2.gameObject.SetActive(false);
			PlayerPrefs.SetInt("UseDpad", 0);
		}
	}
	void Load_dpad(){
		if(sMat == null) return;
		Transform trans2 = Telrolin.FindTransform( sMat,  "Check_Vpad", "check");
		if(trans2)
		{
			if(PlayerPrefs.GetInt("UseDpad") == 1){
				trans2.gameObject.SetActive(true);
				isDpad = true;
			}else{
				trans2.gameObject.SetActive(false);
				isDpad = false;
			}
			Telrolin.LOOG("isDpad", isDpad);
		}
	}
	public bool isDPAD(){
		Transform trans2 = Telrolin.FindTransform( sMat,  "Check_Vpad", "check");
		if(trans2)
		{
			// Reports the checkmark rather than isDpad or the preference.
			return trans2.gameObject.activeSelf;
		}
		return false;
	}
}
