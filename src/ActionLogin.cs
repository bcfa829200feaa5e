/*
 * Starts test, guest, device-info and account requests through NetworkConnector, each paired with
 * a Recv callback. The callback passes the raw reply back to NetworkConnector and then enables the
 * Success or Fail action depending on whether ResultCode equals 1.
 */
using UnityEngine;
using AlsaVik;

public class ActionLogin : xActionObject {

	public xAction Success;
	public xAction Fail;

	public ActionLogin()
	{
	}
	
	// 보조 계정 로그인
	public void TestLogin(UIInput ID, UIInput PW)
	{
		NetworkConnector.TestLogin(RecvLogin, ID.value, PW.value);
	}
	
	// 구글 계정 로그인
	public void GoogleLogin()
	{
	}
	
	// 페이스북 로그인
	public void FacebookLogin()
	{
	}
	
	// 트위터 로그인
	public void TwitterLogin()
	{
	}
	
	// 게스트 로그인
	public void GuestLogin()
	{
		NetworkConnector.GuestLogin(RecvLogin);
	}
	
	public void RecvLogin(string Data)
	{
		Telrolin.LOOG("ActionLogin->RecvLogin", Data);
		
		NetworkConnector.RecvLogin(Data);
		// ResultCode is read only after NetworkConnector.RecvLogin has parsed Data, so these two
		// calls must stay in this order.
		EnableAction( NetworkConnector.ResultCode == 1, Success, Fail );
	}
	
	// 유저의 디바이스 정보를 저장.
	public void SaveDeviceInfo()
	{
		NetworkConnector.SendDeviceInfo(RecvSaveDeviceInfo);
	}
	
	public void RecvSaveDeviceInfo(string Data)
	{
		NetworkConnector.RecvSendDeviceInfo(Data);
		EnableAction( NetworkConnector.ResultCode == 1, Success, Fail );
	}

	// 유저의 계정 정보를 가져옴
	public void GetAccount()
	{
		NetworkConnector.GetAccount(RecvGetAccount);
	}
	
	public void RecvGetAccount(string Data)
	{
		NetworkConnector.RecvGetAccount(Data);
		EnableAction( NetworkConnector.ResultCode == 1, Success, Fail );
	}
}
