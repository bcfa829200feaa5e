/*
 * Runs the title screen login. Start records the start time and shows the account buttons, and the
 * press handlers open web pages, the terms popup and the provider choice. The Facebook, Google and
 * guest paths show the Wait overlay and call NetworkConnector.Login with RecvLogin as the
 * callback. A chain of callbacks then saves the terms agreement and login type, sends device info,
 * fetches the account and moves to the prologue or the lobby. TaptoStart replays the saved login
 * type for a player who has already agreed, and a failed step in the chain hides the Wait overlay.
 */
using UnityEngine;
using System.Collections.Generic;
using AlsaVik;
using static AlsaVik.xUnityNetworkClient;
using Facebook;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class nui_Login : MonoBehaviour {
	public static nui_Login sThis;
	/// <summary>
	/// Pages opened through Application.OpenURL by the four page press handlers below.
	/// </summary>
	private string FacebookFanPage   = "http://games.example/portal/";
	private string TermOfService     = "http://games.example/portal/TermsOfService.php";
	private string PrivacyPolicy     = "http://games.example/portal/PrivacyPolicy.php";
	private string MoreGames         = "http://games.example/portal/";

	/// <summary>
	/// Set in Start and read by TaptoStart, which ignores taps in the first half second.
	/// </summary>
	private float nui_Login_StartTime = 0;

	static Dictionary<string, int> abp;
	
	// Use this for initialization
	public void Start ()
	{
		sThis = this;
		
		nui_Login_StartTime = Time.time;
		
		// 약관동의.
		int AgreeTerm = PlayerPrefs.GetInt("AgreeTerms");
		
		// 신규아이디,
		Telrolin.FindTransform(transform, "New_Button_Common_NewID").gameObject.SetActive(true);
		
		Telrolin.FindTransform(transform, "New_Button_Common_MoreGames").gameObject.SetActive(true);
		// The terms and privacy buttons are only switched on here, for players who have not
		// agreed. A stored value of 1, written after a successful login, skips them.
		if( AgreeTerm != 1){
			Telrolin.FindTransform(transform, "New_Button_Common_TermOfService").gameObject.SetActive(true);
			Telrolin.FindTransform(transform, "New_Button_Common_PrivacyPolicy").gameObject.SetActive(true);	
		}
		
		// 버젼
		Telrolin.Find_UILabel(transform, "Version").text = "" +  NetworkConnector.Version;

		cGUILobby.ipad();
	}

	// Press
	public void PressFacebookFanPage() {
		Telrolin.LOOG("PressFacebookFanPage");
		Application.OpenURL(FacebookFanPage);
	}
	public void PressTermOfService() {
		Telrolin.LOOG("PressTermOfService");
		Application.OpenURL(TermOfService);
	}
	public void PressPrivacyPolicy() {
		Telrolin.LOOG("PressPrivacyPolicy");
		Application.OpenURL(PrivacyPolicy);
	}
	public void PressMoreGames() {
		Telrolin.LOOG("PressMoreGames");
		Application.OpenURL(MoreGames);
	}
	public void PressNewID() {
		Telrolin.LOOG("PressNewID");
		Telrolin.FindTransform(transform, "Pop_AgreeTerms").gameObject.SetActive(true);
	}

	// PressAgreeTerms	
	public void PressAgreeTermsYes() {
		Telrolin.LOOG("PressAgreeTermsYes");
		Telrolin.FindTransform(transform, "Pop_AgreeTerms").gameObject.SetActive(false);
		Telrolin.FindTransform(transform, "Pop_Login_Global").gameObject.SetActive(true);
	}
	public void PressAgreeTermsNo() {
		Telrolin.LOOG("PressAgreeTermsNo");
		Telrolin.FindTransform(transform, "Pop_AgreeTerms").gameObject.SetActive(false);
	}
	
	public void PressLoginSelectClose() {
		Telrolin.LOOG("PressLoginSelectClose");
		Telrolin.FindTransform(transform, "Pop_Login_Global").gameObject.SetActive(false);
	}
	
	// LoginType_Facebook = 2;
	public void PressLoginSelectFacebook() {
		Telrolin.LOOG("PressLoginSelectFacebook");
		// In the Test market this returns before any UI change, so pressing the button does
		// nothing.
		if (NetworkConnector.Market == "Test")
		{
			return;
		}

		// Open Wait Window
		Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(true);
		Telrolin.FindTransform(transform, "Pop_Login_Global").gameObject.SetActive(false);
		
		// SetInit runs once the SDK is ready, and OnHideUnity runs when the SDK hides or shows the
		// game.
		FB.Init(SetInit, OnHideUnity, null);
	}

	private void SetInit()
	{
		Debug.Log ("FB Init Done.");
		// An existing session logs in to the game server at once. Otherwise FBlogin opens the SDK
		// login.
		if (FB.IsLoggedIn)
		{
			Debug.Log ("FB Logged In");
			NetworkConnector.Login(RecvLogin, NetworkConnector.LoginType_Facebook, FB.UserId, string.Empty);
		} else {
			FBlogin();
		}
	}
	
	void OnHideUnity(bool isGameShown){
		// Stops game time while the SDK covers the game and restores normal speed when the game is
		// shown again.
		if(!isGameShown)
		{
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}	
	public void FBlogin() {
		// Always use email,publish_actions	now
		FB.Login("email,publish_actions", AuthCallback);
	}

	private void AuthCallback(FBResult result)
	{
		// On failure the Wait overlay is hidden and the provider choice is shown again.
		if (FB.IsLoggedIn) {
			Debug.Log ("FB Login worked!");
			NetworkConnector.Login(RecvLogin, NetworkConnector.LoginType_Facebook, FB.UserId, string.Empty);
		} else {
			Debug.Log ("FB Login failed!");
			Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(false);
			Telrolin.FindTransform(transform, "Pop_Login_Global").gameObject.SetActive(true);
		}
	}

	// LoginType_Google = 1;
	public void PressLoginSelectGoogle() {
		Telrolin.LOOG("PressLoginSelectGoogle");

		if (NetworkConnector.Market == "Test") return;

		// Activate makes Google Play Games the Social platform, so Social.localUser.Authenticate
		// below goes through it.
		GooglePlayGames.PlayGamesPlatform.Activate();

		// Open Wait Window
		Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(true);
		Telrolin.FindTransform(transform, "Pop_Login_Global").gameObject.SetActive(false);

		Social.localUser.Authenticate((bool success) => {
			if (success) {
				NetworkConnector.Login(RecvLogin, NetworkConnector.LoginType_Google, Social.localUser.id, string.Empty);
			} else {
				Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(false);
				Telrolin.FindTransform(transform, "Pop_Login_Global").gameObject.SetActive(true);
			}
		});
	}

	// LoginType_Twitter = 3;
	public void PressLoginSelectTwitter() {
		Telrolin.LOOG("PressLoginSelectTwitter");
	}

	// LoginType_Naver = 5;
	public void PressLoginSelectNaver() {
		Telrolin.LOOG("PressLoginSelectNaver");
		if (NetworkConnector.Market == "Test") return;

		// Open Wait Window
		Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(true);
		Telrolin.FindTransform(transform, "Pop_Login").gameObject.SetActive(false);
		
		// Sends a request string to the Android side. No login callback is passed here.
		AndroidConnector.Instance.Send("NaverLogin");
	}

	public void PressLoginSelectGuest() {
		Telrolin.LOOG("PressLoginSelectGuest");
		// Hides whichever provider popup matches the LoginSelect setting.
		if (NetworkConnector.LoginSelect == "Naver")
		{
			Telrolin.FindTransform(transform, "Pop_Login").gameObject.SetActive(false);
		} else {
			Telrolin.FindTransform(transform, "Pop_Login_Global").gameObject.SetActive(false);
		}
		// The Test market shows the ID and password popup, filled from saved prefs. Other markets
		// log in at once with type 4 and the device's unique identifier.
		if (NetworkConnector.Market == "Test")
		{
			Telrolin.FindTransform(transform, "Pop_TestLogin").gameObject.SetActive(true);
			
			string ID = PlayerPrefs.GetString("LoginID");
			string Password = PlayerPrefs.GetString("LoginPW");
			Telrolin.FindTransform(transform, "Pop_TestLogin", "InputField_ID").GetComponent<UIInput>().value = ID;
			Telrolin.FindTransform(transform, "Pop_TestLogin", "InputField_PASSWORD").GetComponent<UIInput>().value = Password;			
		} else {
			// Open Wait Window
			Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(true);
			NetworkConnector.Login( RecvLogin, 4, SystemInfo.deviceUniqueIdentifier, string.Empty);
		}
	}
	// Press Guest Login...
	// LoginType_Guest = 0;
	public void PressGuestLogin()
	{
		Telrolin.LOOG("PressGuestLogin");
		
		string ID = Telrolin.FindTransform(transform, "Pop_TestLogin", "InputField_ID").GetComponent<UIInput>().value;
		string Password = Telrolin.FindTransform(transform, "Pop_TestLogin", "InputField_PASSWORD").GetComponent<UIInput>().value;
		// An ID shorter than 3 characters is ignored without feedback, so "ab" does nothing and no
		// overlay appears.
		if (ID.Length < 3) return;
		
		// Open Wait Window
		Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(true);
		NetworkConnector.Login( RecvLogin, NetworkConnector.LoginType_Guest, ID, Password);
		return;
	}
	// Press Guest Login Close...
	public void PressGuestLoginClose()
	{
		Telrolin.LOOG("PressGuestLoginClose");
		Telrolin.FindTransform(transform, "Pop_TestLogin").gameObject.SetActive(false);
	}
	
	public void TaptoStart()
	{
		// Blocking.
		if( Time.time - nui_Login_StartTime < 0.5f)
			return;
		Telrolin.LOOG("TaptoStart");

		// A player who has agreed replays the saved login type, and an empty or unknown type
		// matches no case, so nothing happens. A player who has not agreed gets the terms popup.
		int AgreeTerm = PlayerPrefs.GetInt("AgreeTerms");
		if (AgreeTerm == 1)
		{
			string LoginType = PlayerPrefs.GetString("LoginType");
			// Simple Login
			switch (LoginType)
			{
			case "Guest":
				PressLoginSelectGuest();
				break;
			case "Facebook":
				PressLoginSelectFacebook();
				break;
			case "Google":
				PressLoginSelectGoogle();
				break;
			case "Twitter":
				PressLoginSelectTwitter();
				break;
			case "Naver":
				PressLoginSelectNaver();
				break;
			// IDPW shares the guest path, which in the Test market opens the ID and password
			// popup.
			case "IDPW":
				PressLoginSelectGuest();
				break;
			}
		}
		else
		{
			Telrolin.FindTransform(transform, "Pop_AgreeTerms").gameObject.SetActive(true);
		}
	}
	// ~Press
	
	// Login
	public void RecvLogin(string Data)
	{
		Telrolin.LOOG ("nui_Longin->RecvLogin", Data);
		NetworkConnector.RecvLogin(Data);
		// ResultCode 1 means success. The agreement and login type are saved so TaptoStart can
		// replay them, and for IDPW the typed ID and password are saved as well.
		if (NetworkConnector.ResultCode == 1)
		{
			PlayerPrefs.SetInt("AgreeTerms", 1);
			PlayerPrefs.SetString("LoginType", NetworkConnector.LoginType);
			if (NetworkConnector.LoginType == "IDPW")
			{
				PlayerPrefs.SetString("LoginID", Telrolin.FindTransform(transform, "Pop_TestLogin", "InputField_ID").GetComponent<UIInput>().value);
				PlayerPrefs.SetString("LoginPW", Telrolin.FindTransform(transform, "Pop_TestLogin", "InputField_PASSWORD").GetComponent<UIInput>().value);
			}
			// Device info is sent only when NetworkConnector reports a logged-in state, and its
			// reply goes to RecvSaveDeviceInfo.
			if( NetworkConnector.IsLogin)
				NetworkConnector.SendDeviceInfo(RecvSaveDeviceInfo);
		}
		else
		{
			Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Same success handling as RecvLogin, except that no ID or password is saved and device info
	/// is sent without checking IsLogin.
	/// </summary>
	public void RecvGlobalLogin(string Data)
	{
		NetworkConnector.RecvLogin(Data);
		if (NetworkConnector.ResultCode == 1)
		{
			PlayerPrefs.SetInt("AgreeTerms", 1);
			PlayerPrefs.SetString("LoginType", NetworkConnector.LoginType);
			NetworkConnector.SendDeviceInfo(RecvSaveDeviceInfo);
		}
		else
		{
			Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(false);
		}
	}

	// 계정 정보를별도로 저장 (for 통계 정보)
	public void RecvSaveDeviceInfo(string Data){
		// Each step in the chain reads the shared NetworkConnector.ResultCode right after parsing
		// its own reply.
		NetworkConnector.RecvSendDeviceInfo(Data);
		if( NetworkConnector.ResultCode == 1)
		{
			// 이제 계정정보를 찾고,.
			NetworkConnector.GetAccount( RecvGetAccount);
		}else{
			Telrolin.FindTransform(transform, "Wait").gameObject.SetActive(false);
		}
	}
	public void RecvGetAccount(string Data){
		NetworkConnector.RecvGetAccount(Data);
		if (NetworkConnector.ResultCode == 1)
		{
			// CharEmpty 1 sends the player to the prologue, and any other value goes to the lobby.
			if (NetworkConnector.CharEmpty == 1)
			{
				DarkLord.sThis.gotoPrologue();
			}
			else
			{
				DarkLord.sThis.gotoLobby_Start();
			}
		}
	}
}
