/*
 * Declares plain data records for accounts, characters, items, pets, drops, mail, friends, quests
 * and PvP. It also pairs request senders with reply handlers for item experience, store purchases,
 * dice, chat, pillage, tutorial, notices, drop rates, tax, black market, skill reset and ranking
 * rewards. Each Send method hands a static Recv callback to client: the bool senders try once and
 * return false when CheckNetworkState fails, while the coroutine senders on Instance wait in
 * one-second steps until it passes. Each Recv method splits the reply on '¿', walks it with a
 * cursor and stores the first field in the shared ResultCode; on 1 it reads fixed-order fields
 * ending with xUnityNetwork.AppKey. Results land in shared statics or go to the UI singleton the
 * handler names.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;
using UnityEngine;

public partial class NetworkConnector : xMonoBehaviour
{
	/// <summary>
	/// Account-wide values; RecvSaveTutorialEquip, RecvSaveTax and RecvGiveTax overwrite Gem and
	/// Gold in the shared accountInfo instance with the values the server replies with.
	/// </summary>
	public class AccountInfo
	{
		public ulong AccountCode;
		public short Access;
		public int Gem;
		public int Gold;
		public string Email = string.Empty;
		public float Music;
		public float Sound;
		public short Graphic;
	}

	public class CharacterListInfo
	{
		public ulong CharCode;
		public uint ItemInfoId;
		public uint exp;
	}

	public class CharacterInfo
	{
		/// <summary>
		/// Creates m_HeroUpgrade with the record, so code reading the upgrade data of a freshly
		/// built character never meets a null reference.
		/// </summary>
		public CharacterInfo()
		{
			m_HeroUpgrade = new DataBase.HeroUpgrade();
		}

		public ulong CharCode;
		public short Active;
		public ulong AccountCode;

        public uint ItemId;
		public uint Exp;

		public byte HotSlotCnt;
		public byte WeaponSlotCnt;
		public byte ArmorSlotCnt;
        public byte AcceSlotCnt;

		public ulong EquipSlot1;
		public ulong EquipSlot2;
		public ulong EquipSlot3;
		public ulong EquipSlot4;
		public ulong EquipSlot5;
        public ulong EquipSlot6;
        public ulong EquipPet;

		public ulong HotSlot1;
		public ulong HotSlot2;
		public ulong HotSlot3;
		public ulong HotSlot4;
		public ulong HotSlot5;
        public ulong HotSlot6;

		public int Hair;
		public int Face;

		public string NickName = string.Empty;

		/// <summary>
		/// TutorialStep is overwritten by RecvSaveTutorialStep and SkillPoint by
		/// RecvResetSkillPoint, both on the shared characterInfo.
		/// </summary>
		public byte TutorialStep;
		public byte SkillPoint;
		public DataBase.HeroUpgrade m_HeroUpgrade;
	}

	public class ItemInfo
	{
		/// <summary>
		/// Both DataBase members are created with the record, so option and equipment data can be
		/// filled in place without null checks.
		/// </summary>
		public ItemInfo()
		{
			m_EquipOption = new DataBase.EquipOption();
			m_Equipment   = new DataBase.Equipment();
		}

		public ulong ItemCode;
		public uint ItemId;
		public uint Cnt;
		public int exp;
		public byte Star;
		public byte Active;
        public byte Element;
		public string m_icon;
		public DataBase.EquipOption m_EquipOption;
		public DataBase.Equipment m_Equipment;
		public bool isNew;
		public bool isSelect;
		public byte Grade;
		public bool isEquiped;
		public int	Tier;
	}

	public class PetInfo
	{
		/// <summary>
		/// All three DataBase members are created up front, for the same reason as in ItemInfo.
		/// </summary>
		public PetInfo()
		{
			m_EquipOption  = new DataBase.EquipOption();
			m_PetAbility   = new DataBase.PetAbility();
			m_PetUpgrade   = new DataBase.PetUpgrade();
		}
		public ulong PetCode;
		public uint ItemId;
		public byte Star;
		public uint Exp;

		public DataBase.EquipOption m_EquipOption;
		public byte Grade;
		public DataBase.PetAbility m_PetAbility;
		public DataBase.PetUpgrade m_PetUpgrade;
		public int Level;
		public bool isNew;
		public bool isSelect;
	}

	public class MonKill
	{
		public MonKill()
		{
		}
		public ushort DropGold;
		public ushort GoldCnt;
		public ushort DropItemCnt;
		/// <summary>
		/// DropPack starts as an empty list, so drop entries can be added without a null check.
		/// </summary>
		public List<DropItem> DropPack = new List<DropItem>();
	}

	public class Treasure
	{
		public Treasure()
		{
		}
		public ushort Type;
		public ushort DropGold;
		public ushort GoldCnt;
		public ushort DropItemCnt;
		public List<DropItem> DropPack = new List<DropItem>();
	}

	public class TreasureItem
	{
		public TreasureItem()
		{
		}
		public uint 	treasureId;
		public int 		treasureCnt;
		public byte 	idx;
		public string 	icon = string.Empty;
	}

	public class TreasureSet
	{
		public TreasureSet()
		{
		}
		public uint 			rewardId;
		public short 			rewardCnt;
		public byte 			listIdx;
		public string 			name = string.Empty;
		/// <summary>
		/// The capacity of 4 only presizes the list; Add still grows it past four entries.
		/// </summary>
		public List<TreasureItem> treasure = new List<TreasureItem>(4);
	}

	public class DropItem
	{
		public DropItem()
		{

		}
		public uint ItemId;
		public ushort ItemCnt;
		public ushort Grade;
		public string PackId = string.Empty;
	}

	public class ClearReward
	{
		public uint ItemId;
		public ushort ItemCnt;
		public byte Grade;
	}

	public class StageInfo
	{
		public StageInfo()
		{

		}
		public uint StageId;
		public byte Difficulty;
		public byte StageStar;
		public byte StageInCnt;
	}

	public class MailInfo 
	{
		public MailInfo()
		{
		}
		public ulong 	mailCode;
		public byte 	readed;		
		public uint 	remainTime;		
		public string 	title;		
		public uint 	itemID;		
		public byte 	itemStar;		
		public uint 	count;		
		public string 	message;		
		public ulong 	sender;
		public string 	createAt;
		public string   senderName;
	}

	public class SkillInfo 
	{		
		public SkillInfo()
		{
		}
		public int 		itemid;
		public int 		level;
		public float 	curCooltime;
		public int 		cumulative;
		public bool 	isCooltime;
	}

	public class FriendInfo 
	{
		public FriendInfo()
		{
		}
		public ulong 	accountCode;
		public string   nickname;
		public int   	accessTime;
		public ulong 	charCode;
		public int 		charItemId;
		public int 		charExp;
		public ulong 	petCode;
		public int 		petItemId;
		public int 		petExp;
		public byte 	petStar;
		public byte 	type;
		public int 		soulStoneTime;
		public int 		elapsedTime;
		public int 		hair;
		public int 		face;
	}

	public class HiredChar
	{
		public HiredChar()
		{
		}
		public float vitality;
		public float attack;
		public float defence;
		public float petAttack;
		/// <summary>
		/// frInfo is created with the record, so friend fields can be written directly on a new
		/// HiredChar.
		/// </summary>
		public FriendInfo	frInfo = new FriendInfo();
	}

	public class QuestInfo 
	{
		public QuestInfo()
		{
		}
		public ulong 	questCode;
		public ulong 	charCode;
		public uint 	questId;
		public uint 	value1;
		public uint 	value2;
		public uint 	value3;
		public byte 	read;
		public byte 	state;
	}
	
	public class PVPRankingInfo
	{
		public PVPRankingInfo()
		{
		}
		public uint 	ranking;
		public ulong 	accountCode;
		public ulong 	charCode;
        public uint     pvpPoint;
        public uint     pvpWin;
        public uint     pvpLose;
        public string   nickname = string.Empty;
		public uint 	charItemId;
		public uint 	charExp;
	}

	public class PVPCharInfo 
	{
		public PVPCharInfo()
		{
		}
		public uint 	ranking;
		public byte 	tier;
		public uint 	pvpPoint;
		public ushort   pvpWin;
        public ushort   pvpLose;
        public ushort   maxWinning;
        public ushort   currWinning;
        public byte 	weekView;
		public byte 	pvpNum;
		public int 		pvpRemainSec;
	}
    
    static void RecvAddItemExp(string Data)
    {
		Telrolin.LOOG("RecvAddItemExp="+Data);
		// '¿' separates the fields; a field containing that character would shift every later
		// index the cursor reads.
		string[] args = Data.Split('¿');
		int i = 0;
		// ResultCode is a shared static, so it holds the outcome of whichever reply was handled
		// most recently.
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			// A missing or malformed field makes Parse or the array index throw (FormatException
			// or IndexOutOfRangeException) after ResultCode and any earlier fields are already
			// written.
			ulong ItemCode   = ulong.Parse(args[i++]);
            int Exp = int.Parse(args[i++]);
            string name = args[i++];

			// AppKey is replaced by the value from each successful reply and is always read after
			// the other fields.
			xUnityNetwork.AppKey = args[i++];

			// Only the echoed name "nui_EquipUpgrade_test" gets a localized system message and a
			// SendGetItem refresh of that item; any other name changes nothing beyond ResultCode
			// and AppKey.
			if(name == "nui_EquipUpgrade_test")
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("아이템 경험치 추가 성공"), Color.green);
				Instance.SendGetItem(ItemCode, "nui_EquipUpgrade_test");
			}
		}
		else
		{
			Telrolin.LOOG("RecvAddItemExp fail : Data => " + Data);
		}
	}

	/// <summary>
	/// Returns false without sending when CheckNetworkState fails, so retrying is up to the caller;
	/// true only means the request was handed to client, not that the reply succeeded.
	/// </summary>
	public static bool SendGetPayload(int itemId)
	{
		if(!CheckNetworkState()) 
			return false;

		client.GetPayload(RecvGetPayload, itemId);

		return true;
	}

	/// <summary>
	/// Reply on success is code¿payload¿itemId¿AppKey; payload and item id are forwarded to
	/// nui_shop.sThis.RecvGetPayload.
	/// </summary>
	static void RecvGetPayload(string Data)
	{
		Telrolin.LOOG("RecvGetPayload=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			string payload = args[i++];
			int itemId = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];

			nui_shop.sThis.RecvGetPayload(payload, itemId);
		}
		else
		{
			Telrolin.LOOG("RecvGetPayload fail : Data => " + Data);
		}
	}



	public static bool SendBuyItemGoogle(string payload, string itemId)
    {


        if (!CheckNetworkState())
            return false;

        client.BuyItemGoogle(RecvBuyItemGoogle, payload, itemId);

		return true;

	}

	/// <summary>
	/// Both purchase handlers share the reply shape code¿AppKey and end in the same
	/// nui_shop.sThis.RecvBuyItem call, so shop-side success handling is the same for either
	/// purchase path.
	/// </summary>
	static void RecvBuyItemGoogle(string Data)
	{
		Telrolin.LOOG("RecvBuyItemGoogle=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			xUnityNetwork.AppKey = args[i++];

			nui_shop.sThis.RecvBuyItem();
		}
		else
		{
			Telrolin.LOOG("RecvBuyItemGoogle fail : Data => " + Data);
		}
	}


	public static bool SendBuyItemNaver(string signedData, string signature)
	{
		// The signed data is logged before the network check, so a log entry appears even when
		// nothing is sent.
		Telrolin.LOOG("SendBuyItemNaver=" + signedData);

		if (!CheckNetworkState())
            return false;

        client.BuyItemNaver(RecvBuyItemNaver, signedData, signature);

		return true;
	}

	static void RecvBuyItemNaver(string Data)
	{
		Telrolin.LOOG("RecvBuyItemNaver=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			xUnityNetwork.AppKey = args[i++];

			nui_shop.sThis.RecvBuyItem();
		}
		else
		{
			Telrolin.LOOG("RecvBuyItemNaver fail : Data => " + Data);
		}
	}

	public static bool SendSaveDiceCnt(int cnt, string info)
	{

		if (!CheckNetworkState())
            return false;

        client.SaveDice(RecvSaveDiceCnt, cnt, info);
		return true;
	}

	/// <summary>
	/// Reply fields are code, account code, dice count, dice remaining seconds, caller name and
	/// AppKey.
	/// </summary>
	static void RecvSaveDiceCnt(string Data)
	{
		Telrolin.LOOG("RecvSaveDiceCnt=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			ulong AccountCode   = ulong.Parse(args[i++]);
			// Dice and DiceRemainSec are shared statics written before any UI callback, so they
			// already hold the new values when a dice callback runs.
			Dice           = ushort.Parse(args[i++]);
			DiceRemainSec  = int.Parse(args[i++]);

			string name = args[i++];

			xUnityNetwork.AppKey = args[i++];

			if (cPlayerBox.sThis)
			{
				cGUILobby.GetThis().ReloadGold();
			}
			// The echoed name picks the callback: "nui_dice2" goes to RecvSaveDiceCnt2 and
			// "nui_dice" to RecvSaveDiceCnt. Any other name only updates the shared counters. Each
			// call also needs nui_dice.sThis to test true.
			if(name == "nui_dice2")
			{
				if(nui_dice.sThis)
					nui_dice.sThis.RecvSaveDiceCnt2();
			}
			else if(name == "nui_dice")
			{
				if(nui_dice.sThis)
					nui_dice.sThis.RecvSaveDiceCnt();
			}
		}
		else
		{
			Telrolin.LOOG("RecvSaveDiceCnt fail : Data => " + Data);
		}
	}

	public static bool SendInRedisChatRoom()
	{

		if (!CheckNetworkState()) 
			return false;

        client.InRedisChatRoom(RecvInRedisChatRoom);
		return true;
	}

	static void RecvInRedisChatRoom(string Data)
	{
		Telrolin.LOOG("RecvInRedisChatRoom=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{            
            // The room index is kept in the static chatIdx field; later chat replies overwrite it
            // too.
            chatIdx = ulong.Parse(args[i++]);


			xUnityNetwork.AppKey = args[i++];



		}
		else
		{
			Telrolin.LOOG("RecvInRedisChatRoom fail : Data => " + Data);
		}
	}

	/// <summary>
	/// The chatIdx parameter shadows the static field of the same name, so the index sent is
	/// whatever the caller passes.
	/// </summary>
	public static bool SendSendRedisChatMessage(ulong chatIdx, string message)
	{

		if (!CheckNetworkState()) 
			return false;

		client.SendRedisChatMessage(RecvSendRedisChatMessage, chatIdx, message);
		return true;
	}

	/// <summary>
	/// Reply layout is code¿chatIdx¿count, then three fields per message (time, nickname, text),
	/// then AppKey. For "1¿42¿2¿t1¿n1¿m1¿t2¿n2¿m2¿K", chatIdx becomes 42, two messages are rebuilt
	/// and AppKey is args[9]. The count must match the number of triples, because AppKey is found
	/// by position.
	/// </summary>
	static void RecvSendRedisChatMessage(string Data)
	{
		Telrolin.LOOG("RecvSendRedisChatMessage=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{            
            chatIdx = ulong.Parse(args[i++]);
            int chatCnt = int.Parse(args[i++]);
            // The shared chat list is emptied first, so after each Add the new entry sits at index
            // j, which the chat[j] writes depend on.
            chat.Clear();

            for (int j = 0; j < chatCnt; ++j)
            {
                chat.Add(new ChatInfo());
                chat[j].strTime = args[i++];
                chat[j].nickname = args[i++];
                chat[j].message = args[i++];
            }

			xUnityNetwork.AppKey = args[i++];

            // Passes the shared list itself; the next chat reply clears and refills that same
            // list.
            nui_chat.RecvSendRedisChatMessage(chat);
		}
		else
		{
			Telrolin.LOOG("RecvSendRedisChatMessage fail : Data => " + Data);
		}
	}

	public static bool SendGetRedisChatMessage(ulong chatIdx)
	{

		if (!CheckNetworkState()) 
			return false;

		client.GetRedisChatMessage(RecvGetRedisChatMessage, chatIdx);
		return true;
	}

	/// <summary>
	/// Same reply layout and the same shared chat list as RecvSendRedisChatMessage, but the result
	/// goes to cGUILobby instead of nui_chat.
	/// </summary>
	static void RecvGetRedisChatMessage(string Data)
	{
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{            
            chatIdx = ulong.Parse(args[i++]);
            int chatCnt = int.Parse(args[i++]);
            chat.Clear();

            for (int j = 0; j < chatCnt; ++j)
            {
                chat.Add(new ChatInfo());
                chat[j].strTime = args[i++];
                chat[j].nickname = args[i++];
                chat[j].message = args[i++];
            }

			xUnityNetwork.AppKey = args[i++];

            cGUILobby.RecvGetRedisChatMessage(chat);
		}
		else
		{
			Telrolin.LOOG("RecvGetRedisChatMessage fail : Data => " + Data);
		}
	}

    public static bool SendGetTreasureUser(uint treasureId)
	{
		if (!CheckNetworkState())
            return false;

        client.GetTreasureUser(RecvGetTreasureUser, treasureId);
		return true;
	}
    
    /// <summary>
    /// Each opponent record takes nine fields: account code, nickname, char code, item id, exp,
    /// hair, face, treasure id and treasure count. AppKey therefore sits at args[2 + 9*cnt]; with
    /// cnt 3 that is args[29]. Hair and face use byte.Parse, so values above 255 throw.
    /// </summary>
    static void RecvGetTreasureUser(string Data)
	{
		Telrolin.LOOG("RecvGetTreasureUser=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{            
            int cnt = int.Parse(args[i++]);

            // Cleared before refilling so that pillageCharInfo[j] addresses the entry just added.
            pillageCharInfo.Clear();
            for (int j = 0; j < cnt; ++j)
            {
                pillageCharInfo.Add(new PillageCharInfo());
                pillageCharInfo[j].accountCode = ulong.Parse(args[i++]);
                pillageCharInfo[j].nickname = args[i++];
                pillageCharInfo[j].charCode = ulong.Parse(args[i++]);
                pillageCharInfo[j].charItemId = uint.Parse(args[i++]);
                pillageCharInfo[j].charExp = uint.Parse(args[i++]);
                pillageCharInfo[j].charHair = byte.Parse(args[i++]);
                pillageCharInfo[j].charFace = byte.Parse(args[i++]);
                pillageCharInfo[j].treasureId = uint.Parse(args[i++]);
                pillageCharInfo[j].treasureCnt = uint.Parse(args[i++]);
            }

			xUnityNetwork.AppKey = args[i++];

			if(nui_Pillage.sThis)
			{
				nui_Pillage.sThis.RecvGetTreasureUser();
			}
		}
		else
		{
			Telrolin.LOOG("RecvGetTreasureUser fail : Data => " + Data);
		}
	}

	/// <summary>
	/// Unlike the bool senders, this returns nothing and keeps waiting while the coroutine runs.
	/// Instance polls CheckNetworkState once a second and sends as soon as it passes, so the caller
	/// gets no signal of any delay.
	/// </summary>
	public static void SendGetTreasureCnt(ulong oppAccountCode, ulong oppCharCode, uint treasureId)
	{
		Instance.StartCoroutine(Instance.SendGetTreasureCnt_post(oppAccountCode, oppCharCode, treasureId ));
	}

	/// <summary>
	/// Runs on Instance; if its GameObject is deactivated or destroyed while waiting, the coroutine
	/// stops and the request is never sent.
	/// </summary>
	IEnumerator SendGetTreasureCnt_post(ulong oppAccountCode, ulong oppCharCode, uint treasureId)
	{
		while (!CheckNetworkState()) 
			yield return new WaitForSeconds(1.0f);

		client.GetTreasureCnt(RecvGetTreasureCnt, oppAccountCode, oppCharCode, treasureId);
	}

	/// <summary>
	/// Reply is code¿treasureCnt¿AppKey. The count reaches nui_Pillage only while its singleton
	/// tests true; otherwise only AppKey is kept.
	/// </summary>
	static void RecvGetTreasureCnt(string Data)
	{
		Telrolin.LOOG("RecvGetTreasureCnt=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			int treasureCnt = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];

			if(nui_Pillage.sThis)
			{
				nui_Pillage.sThis.RecvGetTreasureCnt(treasureCnt);
			}
		}
		else
		{
			Telrolin.LOOG("RecvGetTreasureCnt fail : Data => " + Data);
		}
	}

	public static void SendResultPillage(ulong oppAccountCode, ulong oppCharCode, uint treasureId)
	{
		Instance.StartCoroutine(Instance.SendResultPillage_post(oppAccountCode, oppCharCode, treasureId ));
	}

	IEnumerator SendResultPillage_post(ulong oppAccountCode, ulong oppCharCode, uint treasureId)
	{
		while (!CheckNetworkState()) 
			yield return new WaitForSeconds(1.0f);

		client.ResultPillage(RecvResultPillage, oppAccountCode, oppCharCode, treasureId);
	}

	/// <summary>
	/// Reply is code¿lastPillageCnt¿AppKey; the count goes to the PvP result screen, not the
	/// pillage screen.
	/// </summary>
	static void RecvResultPillage(string Data)
	{
		Telrolin.LOOG("RecvResultPillage=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			int lastPillageCnt = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];

			if(nui_PVP_result.sThis)
			{
				nui_PVP_result.sThis.RecvResultPillage(lastPillageCnt);
			}
		}
		else
		{
			Telrolin.LOOG("RecvResultPillage fail : Data => " + Data);
		}
	}
    
    
	public static void SendSaveTutorialStep(byte step)
	{
		// NUI_Dummy is switched on here and switched off in RecvSaveTutorialStep on both the
		// success and the failure path, so the two calls belong together.
		Telrolin.NUI_Dummy(true, 0.5f, true);
		Instance.StartCoroutine(Instance.SendSaveTutorialStep_post(step));
	}

	IEnumerator SendSaveTutorialStep_post(byte step)
	{
		while (!CheckNetworkState()) 
			yield return new WaitForSeconds(1.0f);

		client.SaveTutorialStep(RecvSaveTutorialStep, step);
	}

	static void RecvSaveTutorialStep(string Data)
	{
		Telrolin.LOOG("RecvSaveTutorialStep=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			// The echoed account code is parsed so the cursor moves on to the step; only the step
			// is stored.
			ulong AccountCode    = ulong.Parse(args[i++]);
			byte TutorialStep      = byte.Parse(args[i++]);

			characterInfo.TutorialStep = TutorialStep;

			xUnityNetwork.AppKey = args[i++];
		}
		else
		{
			Telrolin.LOOG("RecvSaveTutorialStep fail : Data => " + Data);
		}

		// Runs after either branch and is guarded by isNUI_Dummy, so the off call is skipped when
		// it is already off.
		if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
	}
    
	public static void SendSaveTutorialEquip()
	{
		Instance.StartCoroutine(Instance.SendSaveTutorialEquip_post());
	}

	IEnumerator SendSaveTutorialEquip_post()
	{
		while (!CheckNetworkState()) 
			yield return new WaitForSeconds(1.0f);

		client.SaveTutorialEquip(RecvSaveTutorialEquip);
	}

	static void RecvSaveTutorialEquip(string Data)
	{
		Telrolin.LOOG("RecvSaveTutorialEquip=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		// Reply order is Gem, Gold, DCoin, DCoinRemainSec, Dice, DiceRemainSec, AppKey. Gem comes
		// before Gold here, while the skill-reset reply has Gold first.
		if (ResultCode == 1)
		{   
            int Gem              = int.Parse(args[i++]);
            int Gold             = int.Parse(args[i++]);
			DCoin 				= ushort.Parse(args[i++]);
			DCoinRemainSec 		= int.Parse(args[i++]);
			Dice 				= ushort.Parse(args[i++]);
			DiceRemainSec 		= int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];

			// Currency is written to accountInfo and, when present, to cPlayerBox.sThis, so both
			// hold the same values before the lobby reloads its gold display.
			accountInfo.Gem = Gem;
			accountInfo.Gold = Gold;

			if (cPlayerBox.sThis)
			{
				cPlayerBox.sThis.gold = Gold;
				cPlayerBox.sThis.gem = Gem;
				cGUILobby.GetThis().ReloadGold();
			}

			// Requests a fresh item list tagged "SaveTutorialEquip" after the currencies are
			// stored; this reply itself carries no item data.
			Instance.SendGetItemList("SaveTutorialEquip");
		}
		else
		{
			Telrolin.LOOG("RecvSaveTutorialEquip fail : Data => " + Data);
		}
	}


	public static bool SendGetNotice()
    {
		if (!CheckNetworkState()) 
            return false;

        client.GetNotice(RecvGetNotice);
		return true;
	}
    
	static void RecvGetNotice(string Data)
	{
		Telrolin.LOOG("RecvGetNotice=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{            
            // Each notice takes two fields, file name then link, so AppKey is at args[2 + 2*cnt];
            // with cnt 0 it is args[2]. A new list is built for each reply instead of reusing a
            // shared one.
            int cnt         = int.Parse(args[i++]);
            List<NoticeInfo> nList = new List<NoticeInfo>();
            for (int j = 0; j < cnt; ++j)
            {
                nList.Add(new NoticeInfo());
                nList[j].fileName         = args[i++];
                nList[j].link        = args[i++];
            }

			xUnityNetwork.AppKey = args[i++];

            nui_notice.sThis.RecvGetNotice(nList);
		}
		else
		{
			Telrolin.LOOG("RecvGetNotice fail : Data => " + Data);
		}
	}

	public static void SendGetDropItemRate()
	{
		Instance.StartCoroutine(Instance.SendGetDropItemRate_post());
	}

	IEnumerator SendGetDropItemRate_post()
	{
		while (!CheckNetworkState()) 
			yield return new WaitForSeconds(1.0f);

		client.GetDropItemRate(RecvGetDropItemRate);
	}

	/// <summary>
	/// The rates parse with the invariant culture, so "0.25" reads as 0.25 even on devices whose
	/// locale uses a comma as decimal separator.
	/// </summary>
	static void RecvGetDropItemRate(string Data)
	{
		Telrolin.LOOG("RecvGetDropItemRate=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{            
            // Five rates, in this fixed order.
            dropItemRate.heartSmall         = float.Parse(args[i++], CultureInfo.InvariantCulture);
            dropItemRate.manaSmall          = float.Parse(args[i++], CultureInfo.InvariantCulture);
            dropItemRate.heart              = float.Parse(args[i++], CultureInfo.InvariantCulture);
            dropItemRate.mana               = float.Parse(args[i++], CultureInfo.InvariantCulture);
            dropItemRate.speedUp            = float.Parse(args[i++], CultureInfo.InvariantCulture);

			xUnityNetwork.AppKey = args[i++];

			Telrolin.LOOG("dropItemRate", dropItemRate.heartSmall, dropItemRate.manaSmall, dropItemRate.heart, dropItemRate.mana, dropItemRate.speedUp);
		}
		else
		{
			Telrolin.LOOG("RecvGetDropItemRate fail : Data => " + Data);
		}
	}

	public static bool SendSaveTax()
    {
		if (!CheckNetworkState()) 
            return false;

        client.SaveTax(RecvSaveTax);

		return true;
	}
    
	/// <summary>
	/// Reply is code¿Gold¿RemainSec¿AppKey; RemainSec must be consumed so the cursor reaches AppKey
	/// at args[3].
	/// </summary>
	static void RecvSaveTax(string Data)
	{
		Telrolin.LOOG("RecvSaveTax=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			int Gold                = int.Parse(args[i++]);
			int RemainSec           = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];

			// The new gold overwrites accountInfo and, when present, cPlayerBox.sThis; the lobby
			// gold display is not reloaded here.
			accountInfo.Gold = Gold;

			if(cPlayerBox.sThis)
				cPlayerBox.sThis.gold = Gold;
		}
		else
		{
			Telrolin.LOOG("RecvSaveTax fail : Data => " + Data);
		}
	}

	public static bool SendGetTax()
    {
		if (!CheckNetworkState()) 
            return false;

        client.GetTax(RecvGetTax);

		return true;
	}
    
	/// <summary>
	/// The count is read into a local; the lasting effects of this reply are ResultCode and AppKey.
	/// </summary>
	static void RecvGetTax(string Data)
	{
		Telrolin.LOOG("RecvGetTax=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			int Cnt           = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];
		}
		else
		{
			Telrolin.LOOG("RecvGetTax fail : Data => " + Data);
		}
	}

	public static bool SendGiveTax()
    {
		if (!CheckNetworkState()) 
            return false;

        client.GiveTax(RecvGiveTax);
		
		return true;
	}
    
	/// <summary>
	/// Reply is code¿Gold¿TaxCnt¿RemainSec¿AppKey, three values before AppKey, so the cursor lands
	/// on args[4].
	/// </summary>
	static void RecvGiveTax(string Data)
	{
		Telrolin.LOOG("RecvGiveTax=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			int Gold                = int.Parse(args[i++]);
			int TaxCnt              = int.Parse(args[i++]);
			int RemainSec           = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];

			// Gold goes to accountInfo always and to cPlayerBox.sThis plus the lobby display only
			// while cPlayerBox.sThis tests true.
			accountInfo.Gold = Gold;

			if (cPlayerBox.sThis)
			{
				cPlayerBox.sThis.gold = Gold;
				cGUILobby.GetThis().ReloadGold();
			}
		}
		else
		{
			Telrolin.LOOG("RecvGiveTax fail : Data => " + Data);
		}
	}

	public static bool SendGetTaxWin()
    {
		if (!CheckNetworkState()) 
            return false;

        client.GetTaxWin(RecvGetTaxWin);
		
		return true;
	}

	/// <summary>
	/// Same shape as RecvGetTax: one count field, then AppKey at args[2].
	/// </summary>
	static void RecvGetTaxWin(string Data)
	{
		Telrolin.LOOG("RecvGetTaxWin=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			int Cnt                = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];
		}
		else
		{
			Telrolin.LOOG("RecvGetTaxWin fail : Data => " + Data);
		}
	}

	public static void SendBlackMarketList()
	{
		Instance.StartCoroutine(Instance.SendBlackMarketList_post());
	}

	IEnumerator SendBlackMarketList_post()
	{
		while (!CheckNetworkState()) 
			yield return new WaitForSeconds(1.0f);

		client.BlackMarketList(RecvBlackMarketList);
	}

	static void RecvBlackMarketList(string Data)
	{
		Telrolin.LOOG("RecvBlackMarketList=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			// listInfo is forwarded as one raw string, and any further splitting is left to
			// nui_BlackMarket.
			string listInfo         = args[i++];

			xUnityNetwork.AppKey = args[i++];
			// The UI is called only when both sThis and sMat test true; otherwise the list is
			// dropped after AppKey is stored.
			if (nui_BlackMarket.sThis && nui_BlackMarket.sMat)
			{
				nui_BlackMarket.sThis.RecvBlackMarketList(listInfo);
			}
		}
		else
		{
			Telrolin.LOOG("RecvBlackMarketList fail : Data => " + Data);
		}
	}

	public static bool SendResetSkillPoint()
	{
		if (!CheckNetworkState())
			return false;

		client.ResetSkillPoint(RecvResetSkillPoint);
		return true;
	}

	static void RecvResetSkillPoint(string Data)
	{
		Telrolin.LOOG("RecvResetSkillPoint=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		// Payload order is SkillPoint, Gold, Gem, AppKey. SkillPoint is written to characterInfo
		// whether or not any UI exists; gold and gem reach only cPlayerBox.sThis, not accountInfo.
		if (ResultCode == 1)
		{
			characterInfo.SkillPoint  = byte.Parse(args[i++]);
			int Gold             = int.Parse(args[i++]);
			int Gem              = int.Parse(args[i++]);

			xUnityNetwork.AppKey = args[i++];

			if (cPlayerBox.sThis)
            {
                cPlayerBox.sThis.gold = Gold;
                cPlayerBox.sThis.gem = Gem;
				cGUILobby.GetThis().ReloadGold();
				// The skill UI callback runs only inside the cPlayerBox.sThis check, after the
				// gold display reload.
				nui_LobbySkill.sThis.RecvResetSkillPoint();
            }
		}
		else
		{
			Telrolin.LOOG("RecvResetSkillPoint fail : Data => " + Data);
		}
	}

    public static bool SendGetRankingRewardList()
	{
		if (!CheckNetworkState()) 
			return false;

		client.GetRankingRewardList(RecvGetRankingRewardList);
		return true;
	}

	static void RecvGetRankingRewardList(string Data)
	{
		Telrolin.LOOG("RecvGetRankingRewardList=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			// The shared list is emptied before the count is read, so it never mixes entries from
			// two replies.
			sRankingRewardList.Clear();
			// Each reward entry is six fields: name, range type, min, max, item id and count.
			// AppKey is at args[2 + 6*cnt], for example args[14] for two entries.
			int cnt = int.Parse(args[i++]);
			for (int j = 0; j < cnt; ++j)
			{
                RankingReward temp = new RankingReward();
				temp.name = args[i++];
				temp.rangetype = args[i++];
				temp.min = int.Parse(args[i++]);
				temp.max = int.Parse(args[i++]);
				temp.itemid = uint.Parse(args[i++]);
				temp.count = int.Parse(args[i++]);

				sRankingRewardList.Add(temp);
			}

			xUnityNetwork.AppKey = args[i++];

			if (nui_dice_ranking.sThis)
			{
				nui_dice_ranking.sThis.RecvGetRankingRewardList();
			}
		}
		else
		{
			Telrolin.LOOG("RecvGetRankingRewardList fail : Data => " + Data);
		}
	}



	public static bool SendGetRankingReward()
    {
		if (!CheckNetworkState()) 
            return false;

        client.GetRankingReward(RecvGetRankingReward);
		return true;
	}

	static void RecvGetRankingReward(string Data)
	{
		Telrolin.LOOG("RecvGetRankingReward=" + Data);
		string[] args = Data.Split('¿');
		int i = 0;
		ResultCode = int.Parse(args[i++]);

		if (ResultCode == 1)
		{
			// isget "1" means two more fields, item id and count, come before AppKey; any other
			// value puts AppKey right after it. "1¿0¿K" reads AppKey at args[2]. "1¿1¿7¿3¿K"
			// passes item 7 and count 3 to the lobby and reads AppKey at args[4].
			string isget           = args[i++];
			if (isget == "1")
			{
				uint itemid = uint.Parse(args[i++]);
				int count = int.Parse(args[i++]);

				cGUILobby.RecvGetRankingReward(itemid, count);
			}
			// A result code other than 1 skips this whole block, leaving everything but ResultCode
			// untouched.
			xUnityNetwork.AppKey = args[i++];
		}
	}
}
