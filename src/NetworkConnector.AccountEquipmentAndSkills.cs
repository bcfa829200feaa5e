/*
 * Sends account, pet, equipment, item-purchase and skill requests through the shared client and
 * applies the server replies to the cached account, character, inventory and UI objects. Most Send
 * methods return false without sending when CheckNetworkState fails, and otherwise pass the client
 * a static Recv callback. The coroutine variants instead retry once a second until the network is
 * ready. Each Recv handler splits the reply on '¿', stores the first field in the shared
 * ResultCode, and on code 1 reads the payload fields in a fixed order, reading the new AppKey
 * last. Because of that fixed order, a field added or removed on the server shifts every later
 * read. Some replies start follow-up requests such as SendGetItem or SendGetSkillList, and two
 * builder methods flatten stage results into semicolon-separated strings.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;
using DataBase;

public partial class NetworkConnector : xMonoBehaviour
{
	// 스테이지 아웃시 호출
	protected void RecvOutStage(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvOutStage="+Data);

		// On success the fields are result, gem, gold, item code and AppKey; for example
		// "1¿30¿500¿0¿k" sets gem 30 and gold 500 and, with item code 0, fetches no item.
		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			int gem = int.Parse(strArr[nArrIndex++]);
			int gold = int.Parse(strArr[nArrIndex++]);
			ulong itemCode = ulong.Parse(strArr[nArrIndex++]);
			xUnityNetwork.AppKey = strArr[nArrIndex++];

			// accountInfo and the player box are updated only when cPlayerBox.sThis exists;
			// without it the parsed gem and gold are dropped, though the item fetch below still
			// runs.
			if ( cPlayerBox.sThis )
			{
				accountInfo.Gem = gem;
				accountInfo.Gold = gold;

				cPlayerBox.sThis.gem = gem;
				cPlayerBox.sThis.gold = gold;

				if (cGUILobby.GetThis() != null)
				{
					cGUILobby.GetThis().ReloadGold();
				}
			}

			// 아이템 가져오기
			if ( itemCode > 0 )
				SendGetItem((ulong)itemCode, "OutStage");
		}
		else
		{
			Telrolin.LOOG("RecvOutStage fail : Data => "+Data);
		}
	}

	// 디바이스 정보는 기본이니깐 무조건 보낸다.
	public static void RecvSendDeviceInfo(string Data)
	{
		Telrolin.LOOG("RecvSendDeviceInfo="+Data);

		// Unlike the other handlers, the AppKey is read whether or not ResultCode is 1, so every
		// reply must carry at least two fields or the indexed read throws.
		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		xUnityNetwork.AppKey = strArr[nArrIndex++];

	}

	/// <summary>
	/// Builds one string of key&gt;&gt;value pairs joined by "~~" and posts it with the caller's
	/// callback, so the reply goes wherever the caller chose rather than to RecvSendDeviceInfo
	/// automatically.
	/// </summary>
	public static bool SendDeviceInfo(xUnityNetworkClient.ActionCallback Callback)
	{
		if ( CheckNetworkState() == false ) return false;

		string SendMsg = string.Empty;
		SendMsg += "deviceModel" + ">>" + SystemInfo.deviceModel + "~~";
		SendMsg += "deviceName" + ">>" + SystemInfo.deviceName + "~~";
		SendMsg += "deviceType" + ">>" + SystemInfo.deviceType + "~~";
		SendMsg += "deviceUniqueIdentifier" + ">>" + SystemInfo.deviceUniqueIdentifier + "~~";
		SendMsg += "graphicsDeviceID" + ">>" + SystemInfo.graphicsDeviceID + "~~";
		SendMsg += "graphicsDeviceName" + ">>" + SystemInfo.graphicsDeviceName + "~~";
		SendMsg += "graphicsDeviceVendor" + ">>" + SystemInfo.graphicsDeviceVendor + "~~";
		SendMsg += "graphicsDeviceVendorID" + ">>" + SystemInfo.graphicsDeviceVendorID + "~~";
		SendMsg += "graphicsDeviceVersion" + ">>" + SystemInfo.graphicsDeviceVersion + "~~";
		SendMsg += "graphicsMemorySize" + ">>" + SystemInfo.graphicsMemorySize + "~~";
		SendMsg += "graphicsPixelFillrate" + ">>" + SystemInfo.graphicsPixelFillrate + "~~";
		SendMsg += "graphicsShaderLevel" + ">>" + SystemInfo.graphicsShaderLevel + "~~";
		SendMsg += "operatingSystem" + ">>" + SystemInfo.operatingSystem + "~~";
		SendMsg += "processorCount" + ">>" + SystemInfo.processorCount + "~~";
		SendMsg += "processorType" + ">>" + SystemInfo.processorType + "~~";
		SendMsg += "supportedRenderTargetCount" + ">>" + SystemInfo.supportedRenderTargetCount + "~~";
		SendMsg += "supportsAccelerometer" + ">>" + SystemInfo.supportsAccelerometer + "~~";
		SendMsg += "supportsGyroscope" + ">>" + SystemInfo.supportsGyroscope + "~~";
		SendMsg += "supportsImageEffects" + ">>" + SystemInfo.supportsImageEffects + "~~";
		SendMsg += "supportsLocationService" + ">>" + SystemInfo.supportsLocationService + "~~";
		SendMsg += "supportsRenderTextures" + ">>" + SystemInfo.supportsRenderTextures + "~~";
		SendMsg += "supportsShadows" + ">>" + SystemInfo.supportsShadows + "~~";
		SendMsg += "supportsVertexPrograms" + ">>" + SystemInfo.supportsVertexPrograms + "~~";
		SendMsg += "supportsVibration" + ">>" + SystemInfo.supportsVibration + "~~";
		SendMsg += "systemMemorySize" + ">>" + SystemInfo.systemMemorySize + "~~";
		// browserName is always sent as the fixed text "Unknown".
		SendMsg += "browserName" + ">>" + "Unknown" + "~~";

		// Screen
		SendMsg += "resolution" + ">>" + Screen.currentResolution.width.ToString() + "x"+ Screen.currentResolution.height.ToString();

		// The resolution pair is appended last with no trailing "~~", so the message ends like
		// "...~~resolution>>1920x1080".
		Telrolin.LOOG("RecvSendDeviceInfo="+SendMsg);


		// 서버로 디바이스 정보 보내기
		client.SendDeviceInfo(Callback, SendMsg);

		return true;
	}

	// 계정 받기
	// 계정은 자동적으로 서버에서 보낸다.
	public static bool GetAccount(xUnityNetworkClient.ActionCallback Callback)
	{
		// The reply goes to the caller's callback; nothing in this file parses it.
		if ( CheckNetworkState() == false ) return false;

		// 서버로 GetAccount 보내기.
		client.GetAccount(Callback);
		return true;
	}

	// Redis 테스트
	public void RedisTest( string Host, ushort Port, string Value)
	{
	}

	/// <summary>
	/// Adds up DropGold over normal, elite and boss monsters and treasure drops and lists every
	/// dropped pack id. With two normal monsters at 10 gold, one dropping pack 5, a boss at 50 gold
	/// dropping pack 7, and a treasure at 3 gold, it returns "3;73;5;7;". Treasure gold counts, but
	/// treasure entries do not add to the leading count.
	/// </summary>
	public string GetStageClearResult()
	{
		int nMonCount = NormalMon.Count;
		int eliteMonCount = EliteMon.Count;
		int bossMonCount = BossMon.Count;
		int treasureBoxCount = TreasureDrop.Count;

		int getGold = 0;
		string getItemList = string.Empty;

		for ( int i = 0; i < nMonCount; ++i )
		{
			getGold += NormalMon[i].DropGold;

			// Only the first DropItemCnt entries of DropPack are read, so DropItemCnt must not
			// exceed that array's length.
			for ( int j = 0; j < NormalMon[i].DropItemCnt; ++j )
			{
				getItemList += NormalMon[i].DropPack[j].PackId + ";";
			}
		}

		for ( int i = 0; i < eliteMonCount; ++i )
		{
			getGold += EliteMon[i].DropGold;

			for ( int j = 0; j < EliteMon[i].DropItemCnt; ++j )
			{
				getItemList += EliteMon[i].DropPack[j].PackId + ";";
			}
		}

		for ( int i = 0; i < bossMonCount; ++i )
		{
			getGold += BossMon[i].DropGold;

			for ( int j = 0; j < BossMon[i].DropItemCnt; ++j )
			{
				getItemList += BossMon[i].DropPack[j].PackId + ";";
			}
		}

		for ( int i = 0; i < treasureBoxCount; ++i )
		{
			getGold += TreasureDrop[i].DropGold;

			for ( int j = 0; j < TreasureDrop[i].DropItemCnt; ++j )
			{
				getItemList += TreasureDrop[i].DropPack[j].PackId + ";";
			}
		}

		// Each id carries its own trailing ';', so the string ends with a separator, and with no
		// drops it is just "count;gold;".
		return ( nMonCount + eliteMonCount + bossMonCount ) + ";" + getGold + ";" + getItemList;
	}
	
	/// <summary>
	/// Builds zone;kills;gold;itemCount;items;subCount;subPairs;k1;k2;k3;buffExp;BtLevel. A
	/// MissionResult of 0 first clears the collected items, drops and gold so the report shows zero
	/// gold and no items; any other value keeps what was collected.
	/// </summary>
	public string GetCollectClearStage(int MissionResult)
	{
		string getItemList = string.Empty;

		if( MissionResult == 1 )
		{
		}
		else if( MissionResult == 0 )
		{
			Droptem.m_Totaltem.Clear();
			Droptem.m_TotalDrop.Clear();
			Droptem.m_TotalGold = 0;
		}

		// Items are joined with no trailing ';', so items 11 and 12 give "11;12"; an empty list
		// leaves two adjacent separators around an empty field.
		for ( int i = 0; i < Droptem.m_Totaltem.Count; ++i )
		{
			if( i == Droptem.m_Totaltem.Count - 1 )
				getItemList += Droptem.m_Totaltem[i];
			else
				getItemList += Droptem.m_Totaltem[i] + ";";
		}

		// These defaults stand for non-dice stages; the dice UI and Telrolin supply both values
		// only when the current map is a dice stage.
		string DiceZone = "0";
		int DiceBtLevel = 1;

		// 주사위 게임인 경우.
		if ( Telrolin.isDiceStage(DarkLord.sThis.m_mapid_db) )
		{
			DiceZone = nui_dice.sThis.GetZone().ToString();
			DiceBtLevel = Telrolin.GetBtLevel();
		}

		string subItemList = string.Empty;
		int ISubItemCnt = 0;

		// Every entry whose key is at least Dice_Max becomes a key;value pair and is counted in
		// ISubItemCnt; only the first pair has no leading ';'. The pairs follow the dictionary's
		// enumeration order.
		foreach (System.Collections.Generic.KeyValuePair<int, int> kvp in cStageWave.KillMonAndEtcList)
		{
			if( kvp.Key >= Dice_Max )
			{
				if( ISubItemCnt == 0 )
				{
					subItemList += kvp.Key + ";" + kvp.Value;
				}
				else
				{
					subItemList += ";" + kvp.Key + ";" + kvp.Value;
				}

				ISubItemCnt++;
			}
		}

		string maxCnt = string.Empty;

		// Keys 1, 2 and 3 are always written in that order, each defaulting to 0, so {1:4, 3:2}
		// gives "4;0;2".
		if( cStageWave.KillMonAndEtcList.ContainsKey(1) )
			maxCnt += cStageWave.KillMonAndEtcList[1] + ";";
		else
			maxCnt += "0" + ";";

		if( cStageWave.KillMonAndEtcList.ContainsKey(2) )
			maxCnt += cStageWave.KillMonAndEtcList[2] + ";";
		else
			maxCnt += "0" + ";";

		if( cStageWave.KillMonAndEtcList.ContainsKey(3) )
			maxCnt += cStageWave.KillMonAndEtcList[3];
		else
			maxCnt += "0";

		float buffExp = nui_dice.GetBuffExp();

		return DiceZone + ";" + cStageWave.sThis.KillMonsterCount + ";" + Droptem.m_TotalGold + ";" + Droptem.m_Totaltem.Count + ";" + getItemList + ";" +
			ISubItemCnt + ";" + subItemList + ";" + maxCnt + ";" + buffExp + ";" + DiceBtLevel;
	}

	#region ### 펫 API ###

	// 펫 장착하기
	public bool SendEquipPet(ulong PetCode)
	{
		if ( CheckNetworkState() == false ) return false;

		// RecvEquipPet stores the pet code echoed in the reply, not the PetCode passed here.
		client.EquipPet(RecvEquipPet, PetCode);
		return true;
	}

	protected static void RecvEquipPet(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvEquipPet="+Data);

		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			// Success fields are the pet code and AppKey; after caching the equipped pet, the
			// whole pet list is requested again with tag "EquipPet".
			ulong petcode = ulong.Parse(strArr[nArrIndex++]);
			xUnityNetwork.AppKey = strArr[nArrIndex++];
			Telrolin.LOOG("petCode => "+petcode);

			characterInfo.EquipPet = petcode;
			NetworkConnector.Instance.SendGetPetList("EquipPet");
		}
		else
		{
			Telrolin.LOOG("RecvEquipPet fail : Data => "+Data);
		}
	}

	public bool SendUnEquipPet()
	{
		if ( CheckNetworkState() == false ) return false;

		client.UnequipPet(RecvUnequipPet);
		return true;
	}

	protected static void RecvUnequipPet(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvUnequipPet="+Data);

		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			xUnityNetwork.AppKey = strArr[nArrIndex++];

			// Zero marks that no pet is equipped; the pet selection UI is told only if it
			// currently exists.
			characterInfo.EquipPet = 0;

			if ( nui_SelectPet.sThis )
			{
				nui_SelectPet.sThis.RecvUnequipPet();
			}
		}
		else
		{
			Telrolin.LOOG("RecvUnequipPet fail : Data => "+Data);
		}
	}

	public bool SendPetSell(ulong PetCode)
	{
		if ( CheckNetworkState() == false ) return false;

		client.PetSell(RecvPetSell, PetCode);
		return true;
	}

	protected static void RecvPetSell(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvPetSell="+Data);

		// Success fields are pet code, gold and AppKey.
		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			ulong petcode = ulong.Parse(strArr[nArrIndex++]);
			uint gold = uint.Parse(strArr[nArrIndex++]);

			xUnityNetwork.AppKey = strArr[nArrIndex++];

			Telrolin.LOOG("petCode => "+petcode+", gold => "+gold);
			if ( cPlayerBox.sThis )
			{
				// The received gold replaces the player box total instead of being added to it.
				cPlayerBox.sThis.gold = (int)gold;
			}

			PetInfo tempPetInfo = null;
			// The loop keeps the last pet whose code matches, and only that one is removed; when
			// none matches, the list is unchanged but still re-sorted.
			for (int i=0; i<petInfo.Count; ++i)
			{
				if (petInfo[i].PetCode == petcode)
				{
					tempPetInfo = petInfo[i];
				}
			}

			if (tempPetInfo != null)
				petInfo.Remove(tempPetInfo);

			NGUI_PetItems.SortPet ();

			if (cGUILobby.GetThis() != null)
			{
				nui_SelectPet.sThis.RecvEquipSell(petcode);
			}
		}
		else
		{
			Telrolin.LOOG("RecvPetSell fail : Data => "+Data);
		}
	}
	#endregion
	
	#region ### 아이템 장착관련 API ###

	// 아이템 장착하기
	public bool SendEquipItem(ulong itemCode)
	{
		if ( CheckNetworkState() == false ) return false;

		client.EquipItem(RecvEquipItem, itemCode);
		return true;
	}

	public static void RecvEquipItem(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvEquipItem="+Data);

		// Success replies carry item code, slot byte and AppKey in that order; byte.Parse throws
		// on a slot value outside 0 to 255.
		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			ulong itemCode = ulong.Parse(strArr[nArrIndex++]);
			byte itemPos = byte.Parse(strArr[nArrIndex++]);
			xUnityNetwork.AppKey = strArr[nArrIndex++];
		}
		else
		{
			Telrolin.LOOG("RecvEquipItem fail : Data => "+Data);
		}
	}

	// 아이템 Unequip하기
	public bool SendUnequipItem( DataBase.Defines.EquipType type)
	{
		if ( CheckNetworkState() == false ) return false;

		// The enum value is narrowed to a byte for the client call, so it must lie in 0 to 255.
		client.UnequipItem(RecvUnequipItem, (byte)type);
		return true;
	}

	public static void RecvUnequipItem(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvUnequipItem="+Data);

		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			byte itemPos = byte.Parse(strArr[nArrIndex++]);
			xUnityNetwork.AppKey = strArr[nArrIndex++];
		}
		else
		{
			Telrolin.LOOG("RecvUnequipItem fail : Data => "+Data);
		}
	}

	// 아이템 판매
	public static bool SendEquipSell(ulong itmCode, string myinfo)
	{
		if ( CheckNetworkState() == false ) return false;

		// myinfo travels to the server and comes back in the reply, where RecvEquipSell uses it to
		// choose which UI receives the result.
		client.EquipSell(RecvEquipSell, itmCode, myinfo);
		return true;
	}

	public static void RecvEquipSell(string Data)
	{

		// 결과 처리
		Telrolin.LOOG("RecvEquipSell="+Data);

		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			ulong itmCode = ulong.Parse(strArr[nArrIndex++]);
			uint gold = uint.Parse(strArr[nArrIndex++]);
			// Fields are item code, gold, the echoed tag and AppKey. "nGUIPop_Compare" routes to
			// the compare popup, and "nui_inventory_reload" and "nui_inventory" route to the
			// inventory with true and false respectively. Any other tag only updates gold.
			string MyInfo = strArr[nArrIndex++];
			xUnityNetwork.AppKey = strArr[nArrIndex++];

			// Without cPlayerBox.sThis, neither the gold nor any UI notification is applied.
			if ( cPlayerBox.sThis )
			{
				cPlayerBox.sThis.gold = (int)gold;
				// 판매 성공
				if ( MyInfo == "nGUIPop_Compare" )
				{
					
					if (cGUILobby.GetThis() != null)
					{
						nGUIPop_Compare.sThis.RecvEquipSell(itmCode);
					}
				}
				else if ( MyInfo == "nui_inventory_reload" )
				{
					if (cGUILobby.GetThis() != null)
					{
						nui_inventory.sThis.RecvEquipSell (itmCode, true);
					}
				}
				else if( MyInfo == "nui_inventory" )
				{
					if (cGUILobby.GetThis() != null)
					{
						nui_inventory.sThis.RecvEquipSell (itmCode, false);
					}
				}
			}
		}
		else
		{
			Telrolin.LOOG("RecvEquipSell fail : Data => "+Data);
		}
	}

	public static bool SendEquipUpgrade(ulong target_itemCode, string itemCodeArr)
	{
		Telrolin.LOOG("SendEquipUpgrade", target_itemCode, itemCodeArr);

		if ( CheckNetworkState() == false ) return false;
		
		client.EquipUpgrade(RecvEquipUpgrade, target_itemCode, itemCodeArr);
		return true;
	}
	
	public static void RecvEquipUpgrade(string Data)
	{
		Telrolin.LOOG("RecvEquipUpgrade="+Data);
		
		string[] tempStr = Data.Split('¿');
		
		int nArrIndex = 0;
		ResultCode = int.Parse(tempStr[nArrIndex++]);
		if (ResultCode == 1)
		{
			// Success fields are gold, item code, upgrade value and AppKey; after the upgrade UI
			// is notified, the full item list is requested again so the inventory matches the
			// server.
			uint gold = uint.Parse(tempStr[nArrIndex++]);
			ulong itemCode = ulong.Parse(tempStr[nArrIndex++]);
			uint upgrade = uint.Parse(tempStr[nArrIndex++]);
			xUnityNetwork.AppKey = tempStr[nArrIndex++];
			
			if ( cPlayerBox.sThis )
			{
				cPlayerBox.sThis.gold = (int)gold;
				cGUILobby.GetThis().ReloadGold();
			}

			if( nui_EquipUpgrade.sThis )
			{
				nui_EquipUpgrade.sThis.RecvEquipUpgrade ((int)itemCode, (int)upgrade);
				NetworkConnector.Instance.SendGetItemList("RecvEquipUpgrade");
			}
		}
		else if( ResultCode == -7 )
		{
			// -7 is handled as a gold shortage and shown as a red localized system message, but
			// only when cGUI.sThis exists.
			Telrolin.LOOG("RecvEquipUpgrade fail : 골드 부족 => "+Data);
			
			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
			}
		}
		else
		{
			Telrolin.LOOG("RecvEquipUpgrade fail : Data => "+Data);
		}
	}

	public static void SendEquipCompose(ulong itemCode1, ulong itemCode2)
	{
		// Returns at once and gives no success flag; the request is sent later from a coroutine
		// running on Instance.
		Instance.StartCoroutine(Instance.SendEquipCompose_post( itemCode1, itemCode2 ));
	}
	IEnumerator SendEquipCompose_post(ulong itemCode1, ulong itemCode2)
	{
		// Polls CheckNetworkState once a second with no retry limit and sends exactly once when it
		// passes, so the coroutine lives until then unless Instance stops it.
		while(true)
		{
			if ( CheckNetworkState() == false )
			{
				yield return new WaitForSeconds(1.0f);
				continue;
			}
			
			Telrolin.LOOG("SendEquipCompose", itemCode1, itemCode2);
			
			client.EquipCompose(RecvEquipCompose, itemCode1, itemCode2);
			break;
		}
	}
	
	public static void RecvEquipCompose(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvEquipCompose="+Data);
		
		string[] strArr = Data.Split('¿');
		
		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			// Fields are gold, the resulting item code, a reinforce byte, the second item's code
			// and AppKey.
			uint gold = uint.Parse(strArr[nArrIndex++]);
			ulong itemCode = ulong.Parse(strArr[nArrIndex++]);
			byte reinforce = byte.Parse(strArr[nArrIndex++]);
			ulong itemcode2 = ulong.Parse(strArr[nArrIndex++]);
			
			xUnityNetwork.AppKey = strArr[nArrIndex++];
			
			if ( cPlayerBox.sThis )
			{
				cPlayerBox.sThis.gold = (int)gold;
				cGUILobby.GetThis().ReloadGold();
				
				// The second item is removed from Inven and the resulting item is fetched again,
				// both only inside the player box check; the fetch reuses the tag
				// "RecvEquipUpStar".
				cMyEquip.RemoveInvenItem(Inven, itemcode2);

				NetworkConnector.Instance.SendGetItem(itemCode, "RecvEquipUpStar");
			}			
		}
		else if( ResultCode == -7 )
		{
			Telrolin.LOOG("RecvEquipCompose fail : 골드 부족 => "+Data);
			
			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
			}
		}
		else
		{
			Telrolin.LOOG("RecvEquipCompose fail : Data => "+Data);
		}
	}

	// 아이템 강화
	public static bool SendEquipUpStar(ulong itemCode)
	{
		if ( CheckNetworkState() == false ) return false;
		
		client.EquipUpStar(RecvEquipUpStar, itemCode);
		return true;
	}
	
	public static void RecvEquipUpStar(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvEquipUpStar="+Data);
		
		string[] strArr = Data.Split('¿');
		
		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			ItemInfo newItem = new ItemInfo();
			
			uint gold = uint.Parse(strArr[nArrIndex++]);
			newItem.ItemCode = ulong.Parse(strArr[nArrIndex++]);
			// After gold come the item code and the star byte, followed by the option floats and
			// the AppKey.
			newItem.Star = byte.Parse(strArr[nArrIndex++]);

			// There are fourteen option floats in a fixed server order.
			newItem.m_EquipOption.Vitality = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			// InvariantCulture on every option parse makes a value such as "1.5" read the same on
			// any device locale, including those that use a comma decimal separator.
			newItem.m_EquipOption.Energy = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.Attack = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.Defence = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.HitRate = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.Parry = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.CriticalRate = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.CriticalDamage = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.HitBackRate = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.HitBackDamage = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.AttackSpeed = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			
			newItem.m_EquipOption.Dodge = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.Grab = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			newItem.m_EquipOption.QuickMove = float.Parse(strArr[nArrIndex++], CultureInfo.InvariantCulture);
			
			xUnityNetwork.AppKey = strArr[nArrIndex++];
			
			Telrolin.LOOG("ItemCode => "+newItem.ItemCode +", Star : "+newItem.Star);
			
			// The gold update and the item fetch both require DB.Instance; without it nothing from
			// the reply is applied except the AppKey.
			if ( DB.Instance )
			{
				if ( cPlayerBox.sThis )
				{
					cPlayerBox.sThis.gold = (int)gold;
					if ( cGUILobby.GetThis() )
						cGUILobby.GetThis().ReloadGold();
				}
				
				NetworkConnector.Instance.SendGetItem(newItem.ItemCode, "RecvEquipUpStar");
			}
		}
		else if( ResultCode == -7 )
		{
			Telrolin.LOOG("RecvEquipUpStar fail : 골드 부족 => "+Data);
			
			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
			}
		}
		else
		{
			Telrolin.LOOG("RecvEquipUpStar fail : Data => "+Data);
		}
	}

	#endregion

	#region ### 아이템 관련 API ###

	public static void SendBuyItemGacha(int itemid, string info)
	{
		// Same deferred retry pattern as SendEquipCompose; info is sent along and returned in the
		// reply, where it selects the follow-up request.
		Instance.StartCoroutine(Instance.SendBuyItemGacha_post(itemid, info));
	}
	IEnumerator SendBuyItemGacha_post(int itemid, string info)
	{
		while(true)
		{
			if ( CheckNetworkState() == false )
			{
				yield return new WaitForSeconds(1.0f);
				continue;
			}
			
			Telrolin.LOOG("SendBuyItemGacha", itemid);
			
			// The flag is raised before sending and stays true on a gold or gem shortage; only the
			// generic failure branch lowers it.
			isSuccess_SendBuyItemGacha = true;
			client.BuyItemGacha(RecvBuyItemGacha, itemid, info);
			break;
		}
	}

	// 아이템 구매 응답
	public static void RecvBuyItemGacha(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvBuyItemGacha="+Data);

		string[] strArr = Data.Split('¿');

		//lRESULT¿lGem¿iGold¿lItemID¿lItemCode¿siItemCnt
		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			uint gem = uint.Parse(strArr[nArrIndex++]);
			uint gold = uint.Parse(strArr[nArrIndex++]);
			uint itemId = uint.Parse(strArr[nArrIndex++]);
			ulong itemCode = ulong.Parse(strArr[nArrIndex++]);
			uint itemCnt = uint.Parse(strArr[nArrIndex++]);
			byte itemStar = byte.Parse(strArr[nArrIndex++]);
			// The echoed tag is checked first: "nui_dice" and "nui_gacha_blackMarket" fetch the
			// item, and "dice_petegg" fetches a pet.
			string sendGacha = strArr[nArrIndex++];
			xUnityNetwork.AppKey = strArr[nArrIndex++];

			Telrolin.LOOG("gem => "+gem+", gold => "+gold+", itemId => "+itemId
			        +", itemCode => "+itemCode+", itemCnt => "+itemCnt+", itemStar => "+itemStar);
			if ( cPlayerBox.sThis )
			{
				cPlayerBox.sThis.gold = (int)gold;
				cPlayerBox.sThis.gem = (int)gem;
			}

			if( sendGacha == "nui_dice" )
			{
				NetworkConnector.Instance.SendGetItem(itemCode, "nui_dice");
			}
			else if( sendGacha == "nui_gacha_blackMarket" )
			{
				NetworkConnector.Instance.SendGetItem(itemCode, sendGacha);
			}
			else if( sendGacha == "dice_petegg" )
			{
				NetworkConnector.Instance.SendGetPet(itemCode, "dice_petegg");
			}
			else if( itemId - 105000000 > 0 && itemId - 105000000 < 1000000 )
			{
				NetworkConnector.Instance.SendGetPet(itemCode, "BuyItemGacha");
			}
			else if( sendGacha == "any" )
			{
				NetworkConnector.Instance.SendGetItem(itemCode, sendGacha);
			}
			else if( cMyEquip.isEquipItem((int)itemId) )
			{
				NetworkConnector.Instance.SendGetItem(itemCode, "RecvBuyItemGacha");
			}

			isSuccess_SendBuyItemGacha = true;
		}
		else if( ResultCode == -7 )
		{
			Telrolin.LOOG("RecvBuyItemGacha fail : 골드 부족 => "+Data);
			
			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
			}
		}
		else if( ResultCode == -6 )
		{
			Telrolin.LOOG("RecvBuyItemGacha fail : 보석 부족 => "+Data);
			
			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			}
		}
		else
		{
			Telrolin.LOOG("RecvBuyItemGacha fail : Data => "+Data);
			isSuccess_SendBuyItemGacha = false;
			// Only an unrecognized failure code tells the dice UI about the failure, and only
			// while that UI is open.
			if( nui_dice.isOpen() )
			{
				nui_dice.sThis.Fail_BuyItemGacha();
			}
		}
	}

	public static bool SendGetSkillList()
	{
		if ( CheckNetworkState() == false ) return false;

		client.GetSkillList(RecvGetSkillList);
		return true;
	}

	public static void RecvGetSkillList(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvGetSkillList="+Data);

		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			// The list is emptied before parsing so it mirrors the server reply instead of
			// accumulating across calls.
			Skills.Clear ();

			// The count is a byte, and each skill takes two fields (item id, level) before the
			// trailing AppKey; "1¿2¿101¿3¿102¿1¿key" yields skill 101 at level 3 and skill 102 at
			// level 1.
			byte SkillCnt = byte.Parse(strArr[nArrIndex++]);

			for (int i=0; i<SkillCnt; ++i)
			{
				SkillInfo skillInfo = new SkillInfo();

				skillInfo.itemid = int.Parse(strArr[nArrIndex++]);
				skillInfo.level = int.Parse(strArr[nArrIndex++]);

				Skills.Add(skillInfo);

				// The item lookup here only feeds the log line.
				if (DB.Instance != null)
				{
					Item itemData = DB.Instance.GetItem_data(skillInfo.itemid);
					Telrolin.LOOG("배운스킬", skillInfo.itemid, skillInfo.level, itemData.Name);
				}
			}

			xUnityNetwork.AppKey = strArr[nArrIndex++];

			if ( cPlayerBox.sThis )
			{
				nui_LobbySkill.sThis.RecvGetSkillList();
			}

			Telrolin.LOOG("Id Cnt => "+Skills.Count);
		}
		else
		{
			Telrolin.LOOG("RecvGetSkillList fail : Data => "+Data);
		}
	}

	public static bool SendTrainingSkill(uint itemid, byte costType)
	{
		if ( CheckNetworkState() == false ) return false;

		// NUI_Dummy is turned on before the request, and RecvTrainingSkill turns it off after
		// whichever result branch runs.
		Telrolin.NUI_Dummy(true, 0.5f, true);
		client.TrainingSkill(RecvTrainingSkill,  itemid, costType);
		return true;
	}

	public static void RecvTrainingSkill(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvTrainingSkill="+Data);

		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			// Fields are gem, gold, skill id, skill level, skill points and AppKey; the account
			// totals are set before the player box check so they are updated even without it.
			uint gem = uint.Parse(strArr[nArrIndex++]);
			uint gold = uint.Parse(strArr[nArrIndex++]);

			accountInfo.Gem = (int)gem;
			accountInfo.Gold = (int)gold;

			uint skillId = uint.Parse(strArr[nArrIndex++]);
			byte skillLevel = byte.Parse(strArr[nArrIndex++]);
			byte skillPoint = byte.Parse(strArr[nArrIndex++]);
			xUnityNetwork.AppKey = strArr[nArrIndex++];

			if ( cPlayerBox.sThis )
			{
				cPlayerBox.sThis.gem = (int)gem;
				cPlayerBox.sThis.gold = (int)gold;

				cGUILobby.GetThis().ReloadGold();

				characterInfo.SkillPoint = skillPoint;

				// Requesting the skill list again makes Skills show the new level, and
				// RecvGetSkillList then refreshes the lobby skill UI.
				SendGetSkillList();
			}

			Telrolin.LOOG("skillId => "+skillId+", skillLevel => "+skillLevel);
		}
		else if( ResultCode == -6 )
		{
			Telrolin.LOOG("RecvTrainingSkill fail : 보석 부족 => "+Data);

			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			}
		}
		else if( ResultCode == -7 )
		{
			Telrolin.LOOG("RecvTrainingSkill fail : 골드 부족 => "+Data);

			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
			}
		}
		else if( ResultCode == -1000 )
		{
			// -1000 is handled as a skill point shortage.
			Telrolin.LOOG("RecvTrainingSkill fail : 스킬포인트 부족 => "+Data);

			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("스킬포인트가 부족합니다"), Color.red);
			}
		}
		else
		{
			Telrolin.LOOG("RecvTrainingSkill fail : Data => "+Data);
		}

		// This sits after all branches so the NUI_Dummy is turned off on success and on every
		// failure code.
		if( Telrolin.isNUI_Dummy() )
			Telrolin.NUI_Dummy(false);
	}

	public static bool SendAddHotSlot(byte type)
	{
		if ( CheckNetworkState() == false ) return false;

		client.AddHotSlot(RecvAddHotSlot, type);
		return true;
	}

	public static void RecvAddHotSlot(string Data)
	{
		// 결과 처리
		Telrolin.LOOG("RecvAddHotSlot="+Data);

		string[] strArr = Data.Split('¿');

		int nArrIndex = 0;
		ResultCode = int.Parse(strArr[nArrIndex++]);
		if (ResultCode == 1)
		{
			// Fields are account code, gem, slot count and AppKey; the gem total and HotSlotCnt
			// are stored before the player box check, so they change even when no player box
			// exists.
			ulong accountCode = ulong.Parse(strArr[nArrIndex++]);
			uint gem = uint.Parse(strArr[nArrIndex++]);
			accountInfo.Gem = (int)gem;

			byte slotCnt = byte.Parse(strArr[nArrIndex++]);

			characterInfo.HotSlotCnt = slotCnt;

			xUnityNetwork.AppKey = strArr[nArrIndex++];

			if ( cPlayerBox.sThis )
			{
				cPlayerBox.sThis.gem = (int)gem;

				cGUILobby.GetThis().ReloadGold();

				nui_LobbySkill.sThis.RecvAddHotSlot();
			}

			Telrolin.LOOG("gem => "+gem+", slotCnt => "+slotCnt);
		}
		else if( ResultCode == -6 )
		{
			Telrolin.LOOG("RecvAddHotSlot fail : 보석 부족 => "+Data);

			if ( cGUI.sThis )
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			}
		}
		else
		{
			Telrolin.LOOG("RecvAddHotSlot fail : Data => "+Data);
		}
	}
	
	#endregion

}
