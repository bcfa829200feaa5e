/*
 * Keeps the client's network session state in static fields and sends login, ping and
 * network-check requests through one shared NetworkClient. Awake copies the inspector fields into
 * their static counterparts and picks the server base address. Start then passes that address to
 * xUnityNetwork and initializes xUnityNetworkClient with OnError, so Awake must run first. Replies
 * arrive as strings split on '¿', with a result code first and payload fields after it.
 * NetworkClient.networkState, set by OnError and read by CheckNetworkState, decides whether
 * requests are sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using AlsaVik;
using Mosframe;

public partial class NetworkConnector : xMonoBehaviour
{
    public const int DCoin_Max = 5;
    public const int Dice_Max = 10;

	/// <summary>
	/// Set only by the first Awake to run, so later instances leave it pointing at the first one.
	/// </summary>
	public static NetworkConnector Instance;
	[HideInInspector]
	public bool IsTest = false;
	/// <summary>
	/// Each inspector field prefixed m_ is copied into the matching static in Awake, so the static
	/// initial values only hold until then.
	/// </summary>
	public bool m_ViewLog = true;
	public static bool ViewLog = true;
	[HideInInspector]
	public int m_ServerVersion = 1;
    public static int ServerVersion = 1;
	public int m_ClientVersion = 2;
    /// <summary>
    /// Starts at 3, but Awake overwrites it with m_ClientVersion (2 by default), so the inspector
    /// value is the one TestLogin and GuestLogin send.
    /// </summary>
    public static int ClientVersion = 3;
    public static bool IsNewVersion = false;
	/// <summary>
	/// Built from the statics: ServerVersion 1 and ClientVersion 2 give "Version : 1.2".
	/// </summary>
	public static string Version { get { return string.Format("Version : {0}.{1}", ServerVersion, ClientVersion); } }

    [xStringEnum(new string[]{"Test", "Google", "Apple", "Naver"})]
	public string m_Market = "Google";
	public static string Market = "Google";
	
	[xStringEnum(new string[]{"Global", "Naver"})]
	public string m_LoginSelect = "Global";
	public static string LoginSelect = "Global";

    /// <summary>
    /// These options match the cases in Awake's switch; a value outside them leaves ServerURL at
    /// its static default.
    /// </summary>
    [xStringEnum(new string[]{"8080", "webplayer", "kntc", "live"})]
    public string m_ServerURL = "8080";
    public static string ServerURL = "http://devserver.example:8080/darklord/web/";
	public static string GameServerURL = string.Empty;
	/// <summary>
	/// Set true when the Google, Facebook or Guest login starts, and cleared when a token reply
	/// reports failure.
	/// </summary>
	public static bool IsTryLogin { get; private set; }
	public static bool IsLogin { get; private set; }
	public static string LoginType { get; private set; }
	public static string Nickname = "Nickname";

	
    /// <summary>
    /// Holds the xTime.Now value from the previous Update; starting at zero keeps the first frame
    /// from counting as a gap.
    /// </summary>
    private static double DCoinSyncTime = 0.0d;
    private static double DCoinUpdateTime;

    public static int DCoinRemainSec;
    public static xDataUShort DCoin;


    

    private static double DiceSyncTime;
    private static double DiceUpdateTime;

    public static int DiceRemainSec;
    public static xDataUShort Dice;
    public static List<ItemInfo> Inven = new List<ItemInfo>();
    public static List<ItemInfo> EquipItems = new List<ItemInfo>();
    public static List<SkillInfo> Skills = new List<SkillInfo>();
    public static CharacterInfo characterInfo = new CharacterInfo();

    public static string Message = string.Empty;

	private static short LoginTryCnt = 0;
	public static int ResultCode { get; private set; }
	public static int CharEmpty { get; private set; }
	private static NetworkClient client = new NetworkClient();
	private static string[] HeaderSplitor = new string[]{ "\r\n\r\n" };
	private static string[] ChunkSplitor = new string[]{ "\r\n" };
	/// <summary>
	/// Awake defaults this to RecvLogin, and each login method replaces it with the caller's
	/// callback before sending.
	/// </summary>
	private static xUnityNetworkClient.ActionCallback LoginCallback;
	
	public static AccountInfo accountInfo = new AccountInfo();
	public static List<ItemInfo> itemInfo = new List<ItemInfo>();
	public static List<PetInfo> petInfo = new List<PetInfo>();
	public static List<MonKill> NormalMon = new List<MonKill>();
	public static List<MonKill> EliteMon = new List<MonKill>();
	public static List<MonKill> BossMon = new List<MonKill>();
	public static List<Treasure> TreasureDrop = new List<Treasure>();
	public static List<ClearReward> clearReward = new List<ClearReward>();
	public static List<StageInfo> stageInfo = new List<StageInfo>();
	public static List<TreasureSet> treasureSet = new List<TreasureSet>();
	public static List<MailInfo> mailInfo = new List<MailInfo>();
	public static List<FriendInfo> recommendFriend = new List<FriendInfo>();
	public static List<FriendInfo> responseFriend = new List<FriendInfo>();
	public static List<FriendInfo> requestFriend = new List<FriendInfo>();
	public static List<FriendInfo> friendList = new List<FriendInfo>();
	public static List<FriendInfo> requestList = new List<FriendInfo>();
	public static List<HiredChar> hiredCharList = new List<HiredChar>();
	public static List<QuestInfo> normalQuest = new List<QuestInfo>();
	public static List<QuestInfo> dailyQuest = new List<QuestInfo>();
	public static List<PVPRankingInfo> pvpRanking = new List<PVPRankingInfo>();
	public static List<PVPRankingInfo> pvpFriend = new List<PVPRankingInfo>();
	public static List<PVPRankingInfo> pvpOpponent = new List<PVPRankingInfo>();
	public static PVPCharInfo pvpCharInfo = new PVPCharInfo();
	public static List<InfinityRankingInfo> infinityRanking = new List<InfinityRankingInfo>();
	public static List<InfinityRankingInfo> infinityFriend = new List<InfinityRankingInfo>();
	public static InfinityCharInfo infinityChar = new InfinityCharInfo();
	public static List<ChatInfo> chat = new List<ChatInfo>();
	public static List<PillageCharInfo> pillageCharInfo = new List<PillageCharInfo>();
	public static DiceProb diceProb = new DiceProb();
    public static DropItemRate dropItemRate = new DropItemRate();
	public static int remainTime = 0;
	public static int newQuestCnt = 0;
	public static ulong chatIdx = 0;
	/// <summary>
	/// Replaced by the second ping field when LoginSelect is "Naver".
	/// </summary>
	public static string naverProductNo = "1234567";
	static private string TrainingReturn = string.Empty;
	
	#region[NodeManager]
	public static int baseGold = 0;
	public static byte initCnt = 0;
	
	
	public static DateTime ServerTime;
	public static TimeSpan SubServerAndLocalTime;
	
	private static bool isSaveDCoinTimeBonus = false;
	public static bool isGetStageList = false;
	
	public static bool isSuccess_SendBuyItemGacha = false;
	#endregion
	
	public static CharacterInfo hiredChar;
	public static List<ItemInfo> hiredEquipItems;
	public static PetInfo hiredPet;
	
	
	/// <summary>
	/// 던전랭킹
	/// </summary>
	public static List<DungeonRank> sDungeonRank_All = new List<DungeonRank>();
	public static List<DungeonRank> sDungeonRank_Friends = new List<DungeonRank>();
	public static DungeonRank sDungeonRank_me = new DungeonRank();
	public static int sUserAll = 0;
	public static List<RankingReward> sRankingRewardList = new List<RankingReward>();
	
    
	void Awake()
	{
		Telrolin.LOOG(Message);
		
		// Only the first instance claims the singleton, but a later instance still overwrites the
		// statics below with its own inspector values.
		if(Instance == null)
		{
			Instance = this;
		}
		
		ViewLog = m_ViewLog;
		ServerVersion = m_ServerVersion;
		ClientVersion = m_ClientVersion;
		Market = m_Market;
		LoginSelect = m_LoginSelect;
		
		LoginCallback = new xUnityNetworkClient.ActionCallback(RecvLogin);

        // Maps the inspector choice to a base address; an unmatched value leaves ServerURL
        // unchanged.
        switch (m_ServerURL)
        {
            case "8080":
                ServerURL = "http://devserver.example:8080/darklord/web/";
                break;
            case "webplayer":
                ServerURL = "https://webplayer.example/darklord/web/";
                break;
            case "kntc":
                ServerURL = "http://203.0.113.10/darklord/web/";
                break;
            case "live":
                ServerURL = "http://live.example/web/";
                break;
        }
	}
	
	public void Start()
	{
		// Relies on Awake having already resolved ServerURL.
		xUnityNetwork.ServerURL = ServerURL;
		xUnityNetworkClient.Initialize(this, OnError);
		// Treats the network as reachable until OnError reports -7.
		NetworkClient.networkState = true;
        NetworkClient.Ping(RevcPing);
		
		Telrolin.LOOG("NetworkConnector-Start ==> ServerURL: " + xUnityNetwork.ServerURL);
	}
	
	void Update()
	{
		//제한시간에 되면 계산해서 보냄
		double nowTime = xTime.Now();
		// A gap of more than 2 xTime units between consecutive frames asks the server to
		// recalculate the DCoin time bonus. For example, a previous value of 100.0 and a current
		// value of 105.0 give 5 > 2. The check is skipped while logged out or while
		// DarkLord.isLoadingLevel is set.
		if(DCoinSyncTime > 0.0d && nowTime - DCoinSyncTime > 2 && IsLogin && !DarkLord.isLoadingLevel){
			Telrolin.LOOG("NetworkConnector - Update ==> 어디 갔다 왔니?");
			client.CalDCoinTimeBonus(RecvCalDCoinTimeBonus);
		}
		
		// Updated every frame, even when no request is sent, so a single gap triggers at most one
		// request.
		DCoinSyncTime = nowTime;
	}
	
	private void OnGUI()
	{
		if (!IsTest)
		{
			return;
		}
	}
	
	
	private void OnError(int ErrorCode)
	{
		// Code 1 restores networkState and -7 marks it down; any other code is only logged and
		// leaves the state as it was.
		if(ErrorCode == 1)
		{
			NetworkClient.networkState = true;
		}
		else
		{
			if(ErrorCode == -7)
				NetworkClient.networkState = false;
			Debug.LogError("ErrorCode=" + ErrorCode);
		}
	}
	
	/// <summary>
	/// Returns false when networkState is down and shows an OK message box, unless a message box is
	/// already open, so repeated calls do not stack dialogs.
	/// </summary>
	public static bool CheckNetworkState()
	{
		if(!NetworkClient.networkState)
		{
			if(!Messagebox.FindMessagebox())
			{
				MessageboxOk.Play(string.Empty, Localization.Get("네트워크 상태가 좋지않습니다"), Localization.Get("확인"), null);
			}
			return false;
		}
		return true;
	}
	
	private void RevcPing(string data)
    {
        // A reply counts as a success only if it contains xUnityNetwork.PingMessage. The field
        // after the first '¿' becomes the Naver product number only when LoginSelect is "Naver".
        if (data.Contains(xUnityNetwork.PingMessage))
        {
			string[] data2 = data.Split(new char[]{ '¿' });
			if(LoginSelect == "Naver")
				naverProductNo = data2[1];
			Telrolin.LOOG(naverProductNo);
            Telrolin.LOOG("Ping : Success | " + data);
        }
        else
        {
            Debug.LogWarning("Ping : Failed. | " + data);
        }
	}

	public static bool SendNetworkCheck(string info = null)
	{
		// Returns false without sending when the network is down. True only means the request was
		// handed to the client, and the result arrives later in RecvNetworkCheck.
		if(!CheckNetworkState())
			return false;
		
		client.NetworkCheck(RecvNetworkCheck, info);
		return true;
	}

	public static void RecvNetworkCheck(string Data)
	{
		// Expects the form "code¿int;date". ResultCode stays readable by other code after parsing.
		string[] data = Data.Split(new char[]{ '¿' });
		int idx = 0;
		
		ResultCode = int.Parse(data[idx++]);
		
		if(ResultCode == 1)
		{
			// On code 1 the second field is split on ';'. A field of "3;" followed by a date gives
			// 3 and the parsed date, which are passed to DarkLord.sThis.RecvNetworkCheck.
			string[] dsFData = data[idx++].Split(new char[]{';'});
			DarkLord.sThis.RecvNetworkCheck(int.Parse(dsFData[0]), DateTime.Parse(dsFData[1]));
		}
		else{
			Telrolin.LOOG("RecvNetworkCheck fail : Data => " + Data);
		}
	}
	
	//로그인시도
	public static bool Login(xUnityNetworkClient.ActionCallback Callback, byte loginType, string loginId, string password)
	{
		// Unlike the Google, Facebook and Guest starters, this does not set IsTryLogin.
		if( CheckNetworkState() == false )
			return false;
		LoginCallback = Callback;
		// Maps loginType 0 to 4 to a label. Any other value keeps the previous label but is still
		// sent to the client.
		switch(loginType)
		{
			case 0:
				LoginType = "IDPW";
				break;
			case 1:
				LoginType = "Google";
				break;
			case 2:
				LoginType = "Facebook";
				break;
			case 3:
				LoginType = "Naver";
				break;
			case 4:
				LoginType = "Guest";
				break;
		}
		client.Login(LoginCallback, loginType, loginId, password);
		return true;
	}

	public static void TestLogin(xUnityNetworkClient.ActionCallback Callback, string ID, string PW)
	{
		// Skips CheckNetworkState and leaves IsTryLogin unchanged, and sends ClientVersion and
		// Market along with the credentials.
		LoginCallback = Callback;
		LoginType = "Test";
		client.LoginMobile(LoginCallback, ClientVersion, ID, PW, Market);
	}
	
	public static void GoogleLogin(xUnityNetworkClient.ActionCallback Callback, string userId)
	{
		IsTryLogin = true;
		LoginCallback = Callback;
		LoginType = "Google";
		// The 1 here and the 2 in FacebookLogin match the codes Login uses for those same labels.
		client.LoginGlobal(LoginCallback, userId, 1, Market);
	}
	
	public static void FacebookLogin(xUnityNetworkClient.ActionCallback Callback, string userId)
	{
		IsTryLogin = true;
		LoginCallback = Callback;
		LoginType = "Facebook";
		client.LoginGlobal(LoginCallback, userId, 2, Market);
	}
	
	public static void GuestLogin(xUnityNetworkClient.ActionCallback Callback)
	{
		IsTryLogin = true;
		LoginCallback = Callback;
		LoginType = "Guest";
		// Identifies the player by SystemInfo.deviceUniqueIdentifier rather than a user id.
		client.LoginDeviceId(LoginCallback, ClientVersion, SystemInfo.deviceUniqueIdentifier, Market);
	}
	
	private static void RecvGetTokenGoogle(string Data)
	{
		Telrolin.LOOG("RecvGetTokenGoogle=" + Data);
		
		string[] data = Data.Split(new char[]{ '¿' });
		int idx = 0;
		
		// The first field is parsed as a short and cast to eErrorCode. On Success the next two
		// fields are a URL and an access token.
		xUnityNetwork.eErrorCode Result = (xUnityNetwork.eErrorCode)short.Parse(data[idx++]);
		if(Result == xUnityNetwork.eErrorCode.Success)
		{
			string url = data[idx++];
			// The token is stored before the URL is opened, so it is in place for whatever the
			// browser flow triggers next.
			xUnityNetworkClient.AccessToken = data[idx++];
			
			Application.OpenURL(url);
		}
		else
		{
			Telrolin.LOOG("GetTokenGoogle Fail");
			IsTryLogin = false;
		}
	}
	
	/// <summary>
	/// Uses the same reply layout and handling as RecvGetTokenGoogle; only the log text differs.
	/// </summary>
	private static void RecvGetTokenFacebook(string Data)
	{
		Telrolin.LOOG("RecvGetTokenFacebook=" + Data);
		
		string[] data = Data.Split(new char[]{ '¿' });
		int idx = 0;
		
		xUnityNetwork.eErrorCode Result = (xUnityNetwork.eErrorCode)short.Parse(data[idx++]);
		if(Result == xUnityNetwork.eErrorCode.Success)
		{
			string url = data[idx++];
			xUnityNetworkClient.AccessToken = data[idx++];
			
			Application.OpenURL(url);
		}
		else
		{
			Telrolin.LOOG("GetTokenFacebook Fail");
			IsTryLogin = false;
		}
	}
	
	/// <summary>
	/// Uses the same reply layout as the Google and Facebook token handlers. On failure it also
	/// clears IsTryLogin.
	/// </summary>
	private static void RecvGetTokenTwitter(string Data)
	{
		Telrolin.LOOG("RecvGetTokenTwitter=" + Data);
		
		string[] data = Data.Split(new char[]{ '¿' });
		int idx = 0;
		
		xUnityNetwork.eErrorCode Result = (xUnityNetwork.eErrorCode)short.Parse(data[idx++]);
		if(Result == xUnityNetwork.eErrorCode.Success)
		{
			string url = data[idx++];
			xUnityNetworkClient.AccessToken = data[idx++];
			
			Application.OpenURL(url);
		}
		else
		{
			Telrolin.LOOG("GetTokenTwitter Fail");
			IsTryLogin = false;
		}
	}
}
