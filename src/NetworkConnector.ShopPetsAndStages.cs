/*
 * Handles the shop, coupon, pet and stage exchanges with the game server. Each public Send method
 * either starts a coroutine that checks CheckNetworkState once per second until it passes, or
 * checks once and returns false, before calling the matching client method with a Recv callback.
 * Each reply is split on '¿' and read in order with a running index: the first field goes into
 * ResultCode, and on success the last field read becomes xUnityNetwork.AppKey. The replies fill
 * shared state (DCoin, Dice, petInfo, stageInfo, the monster and treasure drop lists) and push
 * values into UI singletons. Some replies trigger further requests, such as RecvPetUpStar calling
 * SendGetPet, whose reply RecvGetPet routes by its tag.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;
using IFacebook;
using System.Linq;

public partial class NetworkConnector : xMonoBehaviour {

	/// <summary>
	/// A success reply carries only the code and the key. Every non-1 code shows the same
	/// duplicate-coupon message, so different failure reasons are not told apart here.
	/// </summary>
	protected void RecvGetCoupon(string Data){
		Telrolin.LOOG("RecvGetCoupon=" + Data);
		// Fields are read strictly in order through idx. One missing or extra field on the server
		// side shifts every later read, usually into a parse exception.
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			xUnityNetwork.AppKey = splitData[idx++];
			if(cGUI.sThis){
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("쿠폰입력에 성공했습니다.\n메일함을 확인하세요"), Color.green);
			}
		}else{
			if(cGUI.sThis){
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("중복된 쿠폰입니다."), Color.red);
			}
		}
	}

	//아이템구매(주사위)
	public void SendBuyItemDice(int ItemId, short ItemCnt){
		// Returns at once. The purchase is sent from the coroutine once the network check passes,
		// and the reply lands in RecvBuyItem.
		StartCoroutine(SendBuyItemDice_post(ItemId, ItemCnt));
	}

	IEnumerator SendBuyItemDice_post(int ItemId, short ItemCnt){
		// There is no retry limit, so the request waits as long as CheckNetworkState stays false.
		// Several calls made during an outage are all sent once it recovers.
		while(!CheckNetworkState()){
			yield return new WaitForSeconds(1f);
		}

		// The wait indicator turned on here is turned off at the end of RecvBuyItem, on both
		// success and failure.
		Telrolin.NUI_Dummy(true, 0.5f, true);
		// "Dice" goes in the myinfo slot and comes back in the reply, where RecvBuyItem follows it
		// with SendGetItem. The free flag is sent as 0.
		client.BuyItem(RecvBuyItem, (uint)ItemId, (ushort)ItemCnt, "Dice", 0);
		yield break;
	}

	//아이템구매
	public void SendBuyItem(int ItemId, short ItemCnt, string myinfo, bool isFree){
		// cMath.bool2Integer turns isFree into an integer, which the coroutine casts to uint for
		// the client call.
		StartCoroutine(SendBuyItem_post(ItemId, ItemCnt, myinfo, cMath.bool2Integer(isFree)));
	}

	IEnumerator SendBuyItem_post(int ItemId, short ItemCnt, string myinfo, int free){
		while(!CheckNetworkState()){
			yield return new WaitForSeconds(1f);
		}
		Telrolin.NUI_Dummy(true, 0.5f, true);
		// The server echoes myinfo back. RecvBuyItem reacts to "Shop", "Dice", "consume" and
		// "roulette", and any other tag only updates currency.
		client.BuyItem(RecvBuyItem, (uint)ItemId, (ushort)ItemCnt, myinfo, (uint)free);
		yield break;
	}

	protected void RecvBuyItem(string Data){
		Telrolin.LOOG("RecvBuyItem=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		// Only a code of 1 parses the body. Codes -7 and -6 show the gold and gem shortage
		// messages, and all other codes are only logged.
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//획득한 아이템 코드
			ulong AccountItemCode = ulong.Parse(splitData[idx++]);
			//구매 아이템 아이디
			uint ItemId = uint.Parse(splitData[idx++]);
			//구매 후 아이템 갯수
			uint ItemCnt = uint.Parse(splitData[idx++]);
			//보석
			uint Gem = uint.Parse(splitData[idx++]);
			//골드
			uint Gold = uint.Parse(splitData[idx++]);
			//DevilCoin
			DCoin = (ushort)(ushort.Parse(splitData[idx++]));
			//DevilCoin 남은시간
			DCoinRemainSec = int.Parse(splitData[idx++]);
			//Dice
			Dice = (ushort)(ushort.Parse(splitData[idx++]));
			//Dice 남은시간
			DiceRemainSec = int.Parse(splitData[idx++]);
			//myinfo
			string MyInfo = splitData[idx++];
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			Telrolin.LOOG("itemId => "+ItemId +"itemCnt => "+ItemCnt+"Gem => "+Gem+"Gold => "+Gold+"DCoin => "+(string)(xDataObject)DCoin+"DCoinRemainSec => "+DCoinRemainSec);
			//보석,골드 바뀜
			if(cPlayerBox.sThis){

				// The reply values are assigned directly, not added, so the client takes the
				// server's figures for gold, gem and soul stone.
				cPlayerBox.sThis.gold = (int)Gold;
				cPlayerBox.sThis.gem = (int)Gem;
				
				// DCoin.Value feeds SoulStone. Dice and DiceRemainSec stay on the connector and
				// are not copied into cPlayerBox here.
				cPlayerBox.sThis.SoulStone = DCoin.Value;
				cPlayerBox.sThis.SoulStone_RemainSec = DCoinRemainSec;
				
				if(cGUILobby.GetThis()){
					cGUILobby.GetThis().ReloadGold();
				}
			}

			// Each tag is tested separately. "Shop" hands the purchased item id to the shop
			// window.
			if(MyInfo == "Shop"){
				nui_shop.sThis.RecvBuyItem((int)ItemId);
			}

			if(MyInfo == "Dice"){
				// For this tag, the purchase is followed by a second request through SendGetItem
				// with the account item code from the reply.
				SendGetItem(AccountItemCode, MyInfo);
			}//주사위로 구입

			if(MyInfo == "consume"){
				SendGetItem(AccountItemCode, MyInfo);
			}//소모품은 nui쪽에 처리

			if(MyInfo == "roulette"){
				SendGetItem(AccountItemCode, MyInfo);
			}
		}else if(ResultCode == -7){
			if(cGUI.sThis){
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
			}
		}else if(ResultCode == -6){
			if(cGUI.sThis){
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			}
		}else {
			Telrolin.LOOG("RecvBuyItem fail : Data => "+Data);
		}
		// Runs after every branch, so a failed purchase also clears the indicator shown by the
		// send coroutine.
		if(Telrolin.isNUI_Dummy()){
			Telrolin.NUI_Dummy(false);
		}
	}

	public void SendSaveDCoinTimeBonus(){
		StartCoroutine(SendSaveDCoinTimeBonus_post());
	}

	IEnumerator SendSaveDCoinTimeBonus_post(){
		while(!CheckNetworkState()){
			yield return new WaitForSeconds(1f);
		}

		// The guard is checked after the network wait, so a second call made while one request is
		// pending exits here. RecvSaveDCoinTimeBonus clears the flag.
		if(isSaveDCoinTimeBonus) yield break;
		isSaveDCoinTimeBonus = true;
		client.SaveDCoinTimeBonus(RecvSaveDCoinTimeBonus);
		yield break;
	}

	/// <summary>
	/// Success layout: code, account code, DCoin, DCoin seconds, Dice, Dice seconds, gem, gold,
	/// key.
	/// </summary>
	protected void RecvSaveDCoinTimeBonus(string Data){
		Telrolin.LOOG("RecvSaveDCoinTimeBonus=" + Data);
		// The flag is cleared before parsing, so the next SendSaveDCoinTimeBonus can go out even
		// when this reply reports failure.
		isSaveDCoinTimeBonus = false;
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//계정코드
			ulong AccountCode = ulong.Parse(splitData[idx++]);
			//DevilCoin
			DCoin = (ushort)(ushort.Parse(splitData[idx++]));
			//DevilCoin 남은시간
			DCoinRemainSec = int.Parse(splitData[idx++]);
			//Dice
			Dice = (ushort)(ushort.Parse(splitData[idx++]));
			//Dice 남은시간
			DiceRemainSec = int.Parse(splitData[idx++]);
			//gem
			int gem = int.Parse(splitData[idx++]);
			//gold
			int gold = int.Parse(splitData[idx++]);
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			Telrolin.LOOG("Account Code => "+AccountCode);
			if(cPlayerBox.sThis){

				// Same update as the purchase reply, except that gem and gold are parsed as int
				// here and need no cast.
				cPlayerBox.sThis.SoulStone = DCoin.Value;
				cPlayerBox.sThis.SoulStone_RemainSec = DCoinRemainSec;
				cPlayerBox.sThis.gem = gem;
				cPlayerBox.sThis.gold = gold;

				if(cGUILobby.GetThis()){
					cGUILobby.GetThis().ReloadGold();
				}
			}
		}else {
			Telrolin.LOOG("RecvSaveDCoinTimeBonus fail : Data => "+Data);
		}
	}


	//펫구입
	public void SendGetPet(ulong itmCode, string myinfo){
		// Unlike the purchase sends, this one shows no wait indicator. The myinfo tag decides
		// which window RecvGetPet hands the pet to.
		StartCoroutine(SendGetPet_post(itmCode, myinfo));
	}

	IEnumerator SendGetPet_post(ulong itmCode, string myinfo){
		while(!CheckNetworkState()){
			yield return new WaitForSeconds(1f);
		}
		client.GetPet(RecvGetPet, itmCode, myinfo);
		yield break;
		}

	protected void RecvGetPet(string Data){
		Telrolin.LOOG("RecvGetPet=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			// Layout after the code: pet code, item id, star, exp, fourteen option floats, myinfo,
			// key. Floats use InvariantCulture, so the decimal separator is '.' whatever the
			// device locale.
			PetInfo myPet = new PetInfo();
			//획득한 펫 코드
			myPet.PetCode = ulong.Parse(splitData[idx++]);
			//획득한 펫 아이템 아이디
			myPet.ItemId = uint.Parse(splitData[idx++]);
			//획득한 펫 별 갯수
			myPet.Star = byte.Parse(splitData[idx++]);
			//획득한 펫 경험치
			myPet.Exp = uint.Parse(splitData[idx++]);
			//획득한 펫 옵션(체력)
			myPet.m_EquipOption.Vitality = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(에너지)
			myPet.m_EquipOption.Energy = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(공격)
			myPet.m_EquipOption.Attack = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(방어)
			myPet.m_EquipOption.Defence = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(명중)
			myPet.m_EquipOption.HitRate = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(회피)
			myPet.m_EquipOption.Parry = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(치명타율)
			myPet.m_EquipOption.CriticalRate = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(치명타)
			myPet.m_EquipOption.CriticalDamage = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(튕겨내기율)
			myPet.m_EquipOption.HitBackRate = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(튕겨내는대미지)
			myPet.m_EquipOption.HitBackDamage = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(공격속도)
			myPet.m_EquipOption.AttackSpeed = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(건어차기율)
			myPet.m_EquipOption.Dodge = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(모아서던지기력)
			myPet.m_EquipOption.Grab = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//획득한 펫 옵션(신속이동력)
			myPet.m_EquipOption.QuickMove = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
			//myinfo
			string MyInfo = splitData[idx++];
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			Telrolin.LOOG("PetCode => " + myPet.PetCode);
			// Each lookup feeds the next one: the grade comes from the ability row for the item
			// id, the level from grade and exp, and the upgrade row from grade and level. Without
			// DB.Instance these fields keep their defaults.
			if(DB.Instance){
				DataBase.Item petitemdata = DB.Instance.GetItem_data((int)myPet.ItemId);
				myPet.m_PetAbility = DB.Instance.GetPetAbility((int)myPet.ItemId);
				myPet.Grade = (byte)myPet.m_PetAbility.Grade;
				myPet.Level = DB.Instance.GetPetLevel(myPet.Grade, (int)myPet.Exp);
				myPet.m_PetUpgrade = DB.Instance.GetPetUpgrade(myPet.Grade, myPet.Level);
			}
			// The new pet is not added to petInfo here; only the window named by the tag receives
			// it. "PetUpStar" is the tag that RecvPetUpStar sends.
			if(MyInfo == "dice_petegg"){
				nui_dice.sThis.RecvPetEgg(myPet);
			}else if(MyInfo == "PetUpStar"){
				nui_UpStarPet.sThis.RecvPetUpStar(myPet);
			}else if(MyInfo == "StageClear"){
				nui_UpStarPet.Replace(myPet);
			}
		}else {
			Telrolin.LOOG("RecvGetPet fail : Data => "+Data);
		}
	}

	//펫리스트
	public bool SendGetPetList(string info){
		// Unlike the coroutine sends, this returns false at once when the network is down, and
		// retrying is left to the caller.
		if (!CheckNetworkState())
			return false;
		client.GetPetList(RecvGetPetList, info);
		return true;
	}

	/// <summary>
	/// Layout: code, count, then 18 fields per pet in the same order as RecvGetPet, then myinfo and
	/// key. For example, a count of 2 puts the pets at indexes 2 to 37, myinfo at 38 and the key at
	/// 39.
	/// </summary>
	protected void RecvGetPetList(string Data){
		Telrolin.LOOG("RecvGetPetList=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//펫 클리어
			petInfo.Clear();
			//펫 카운트
			int iCnt = int.Parse(splitData[idx++]);
			for(int i=0; i<iCnt; i++){
				// Indexing with i works because the list was emptied above, so the element just
				// added sits at index i.
				petInfo.Add(new PetInfo());				
				//획득한 펫 코드
				petInfo[i].PetCode = ulong.Parse(splitData[idx++]);
				//획득한 펫 아이템 아이디
				petInfo[i].ItemId = uint.Parse(splitData[idx++]);
				//획득한 펫 별 갯수
				petInfo[i].Star = byte.Parse(splitData[idx++]);
				//획득한 펫 경험치
				petInfo[i].Exp = uint.Parse(splitData[idx++]);
				//획득한 펫 옵션(체력)
				petInfo[i].m_EquipOption.Vitality = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(에너지)
				petInfo[i].m_EquipOption.Energy = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(공격)
				petInfo[i].m_EquipOption.Attack = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(방어)
				petInfo[i].m_EquipOption.Defence = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(명중)
				petInfo[i].m_EquipOption.HitRate = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(회피)
				petInfo[i].m_EquipOption.Parry = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(치명타율)
				petInfo[i].m_EquipOption.CriticalRate = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(치명타)
				petInfo[i].m_EquipOption.CriticalDamage = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(튕겨내기율)
				petInfo[i].m_EquipOption.HitBackRate = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(튕겨내는대미지)
				petInfo[i].m_EquipOption.HitBackDamage = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(공격속도)
				petInfo[i].m_EquipOption.AttackSpeed = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(건어차기율)
				petInfo[i].m_EquipOption.Dodge = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(모아서던지기력)
				petInfo[i].m_EquipOption.Grab = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				//획득한 펫 옵션(신속이동력)
				petInfo[i].m_EquipOption.QuickMove = float.Parse(splitData[idx++], CultureInfo.InvariantCulture);
				if(DB.Instance){
					DataBase.Item petitemdata = DB.Instance.GetItem_data((int)petInfo[i].ItemId);
					petInfo[i].m_PetAbility = DB.Instance.GetPetAbility((int)petInfo[i].ItemId);
					petInfo[i].Grade = (byte)petInfo[i].m_PetAbility.Grade;
					petInfo[i].Level = DB.Instance.GetPetLevel(petInfo[i].Grade, (int)petInfo[i].Exp);
					petInfo[i].m_PetUpgrade = DB.Instance.GetPetUpgrade(petInfo[i].Grade, petInfo[i].Level);
				}
			}
			//myinfo
			string MyInfo = splitData[idx++];
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			Telrolin.LOOG("count => " + petInfo.Count);
			//정렬
			NGUI_PetItems.SortPet();
			// Only the "EquipPet" tag reloads the inventory, and only when that window exists.
			if(MyInfo == "EquipPet" && nui_inventory.sThis){
				nui_inventory.sThis.Reload_inven();
			}
		}else {
			Telrolin.LOOG("RecvGetPetList fail : Data => "+Data);
		}
	}

	//펫업그레이드
	public bool SendPetUpgrade(ulong target_itemCode, string itemCodeArr){
		Telrolin.LOOG("SendPetUpgrade", target_itemCode, itemCodeArr);
		if (!CheckNetworkState())
			return false;
		client.PetUpgrade(RecvPetUpgrade, target_itemCode, itemCodeArr);
		return true;
	}

	/// <summary>
	/// The reply's pet code and new exp are only logged; petInfo is not updated by this handler.
	/// </summary>
	protected void RecvPetUpgrade(string Data){
		Telrolin.LOOG("RecvPetUpgrade=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//펫 코드
			ulong petCode = ulong.Parse(splitData[idx++]);
			//강화된 펫 경험치
			uint petExp = uint.Parse(splitData[idx++]);
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			Telrolin.LOOG("petCode => "+petCode+", petExp => "+petExp);
		}else{
			Telrolin.LOOG("RecvPetUpgrade fail : Data => "+Data);
		}
	}

	//펫승급
	public bool SendPetUpStar(ulong target_petCode, ulong consume_petCode){
		Telrolin.LOOG("SendPetUpStar" , target_petCode, consume_petCode);
		if (!CheckNetworkState())
			return false;
		client.PetUpStar(RecvPetUpStar, target_petCode, consume_petCode);
		return true;
	}

	/// <summary>
	/// Layout: code, gold, item code of the promoted pet, star, code of the consumed pet, key. The
	/// promoted pet reaches the client through the SendGetPet request made at the end.
	/// </summary>
	protected void RecvPetUpStar(string Data){
		Telrolin.LOOG("RecvPetUpStar=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//골드
			uint gold = uint.Parse(splitData[idx++]);
			//승급 아이템코드
			ulong ItemCode = ulong.Parse(splitData[idx++]);
			//승급 펫 star수
			byte star = byte.Parse(splitData[idx++]);
			//소모 된 펫 코드
			ulong removePetCode = ulong.Parse(splitData[idx++]);
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			if(cPlayerBox.sThis){
				//골드 
				cPlayerBox.sThis.gold = (int)gold;
				cGUILobby.GetThis().ReloadGold();
				PetInfo remove_pet = null;
				// The loop has no break, so if codes repeat, the last match is removed. Removing
				// after the loop keeps the list unchanged while it is being indexed.
				for(int i=0; i<petInfo.Count; i++){
					if(petInfo[i].PetCode == removePetCode){
						remove_pet = petInfo[i];
					}
				}
				if(remove_pet != null){
					petInfo.Remove(remove_pet);
				}

				//정렬
				NGUI_PetItems.SortPet();
				//응급아이템 펫 획득
				Instance.SendGetPet(ItemCode, "PetUpStar");
			}
		}else{
			Telrolin.LOOG("RecvPetUpStar fail : Data => "+Data);
		}
	}

	//스테이지 클리어리스트
	public bool SendGetStageList(){
		if (!CheckNetworkState())
			return false;
		// Before the request goes out, the flag is set and the list emptied, so readers see an
		// empty list with isGetStageList true until the reply arrives.
		isGetStageList = true;
		stageInfo.Clear();
		client.GetStageList(RecvGetStageList);
		return true;
	}

	protected void RecvGetStageList(string Data){
		Telrolin.LOOG("RecvGetStageList=" + Data);
		// The flag is cleared whatever the result code.
		isGetStageList = false;
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//스테이지 클리어 리스트
			stageInfo.Clear();
			//계정코드
			ulong AccountCode = ulong.Parse(splitData[idx++]);
			//Dice 초기화 회수
			initCnt = byte.Parse(splitData[idx++]);
			//갯수
			int iCnt = int.Parse(splitData[idx++]);
			// Each stage is four fields, and all four are read even for stages that are dropped,
			// which keeps idx aligned. For example, a count of 3 uses indexes 4 to 15 and puts the
			// key at 16.
			for(int i=0; i<iCnt; i++){
				StageInfo myStage = new StageInfo();     
				//스테이지아이디
				myStage.StageId = uint.Parse(splitData[idx++]);
				//스테이지 난이도
				myStage.Difficulty = byte.Parse(splitData[idx++]);
				//스테이지 별 갯수
				myStage.StageStar = byte.Parse(splitData[idx++]);
				// 스테이지 입장수 
				myStage.StageInCnt = byte.Parse(splitData[idx++]);

				// Only stages that Telrolin.isStoryStage accepts are kept.
				if(Telrolin.isStoryStage((int)myStage.StageId)){
					stageInfo.Add(myStage);
					Telrolin.LOOG("클리어스테이지", myStage.StageId, myStage.Difficulty, myStage.StageStar);
				}
			}
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			Telrolin.LOOG("RecvGetStageList-count => "+stageInfo.Count);
		}else {
			Telrolin.LOOG("RecvGetStageList fail : Data => "+Data);
		}
	}

	/// <summary>
	/// Being static, this method can only use ResultCode unqualified if ResultCode is a static
	/// member. The success reply carries just the key.
	/// </summary>
	protected static void RecvClearAllStage(string Data){
		Telrolin.LOOG("RecvClearAllStage=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//key
			xUnityNetwork.AppKey = splitData[idx++];
		}else {
			Telrolin.LOOG("RecvClearAllStage fail : Data => "+Data);
		}
	}

	//스테이지 초기화
	public bool SendClearAllStage(){
		// Returns false without sending when the network check fails.
		if (!CheckNetworkState())
			return false;
		client.ClearAllStage(RecvClearAllStage);
		return true;
	}

	//스테이지 입장(Normal,Elite,Boss 몬스터리스트)
	public void SendInStage(int StageId, byte Difficulty, byte Tier, string MonList, string info){
		StartCoroutine(SendInStage_post(StageId, Difficulty, Tier, MonList, info));
	}

	IEnumerator SendInStage_post(int StageId, byte Difficulty, byte Tier, string MonList, string info){
		while(!CheckNetworkState()){
			yield return new WaitForSeconds(1f);
		}
		Telrolin.LOOG("SendInStage",StageId,Difficulty,Tier,MonList,info);
		// MonList and info are passed to the client unchanged. The reply fills the drop lists read
		// during the stage.
		client.InStage(RecvInStage, StageId, Difficulty, Tier, MonList, info);
		yield break;
	}

	//스테이지 입장(Normal,Elite,Boss 몬스터리스트)
	protected void RecvInStage(string Data){
		Telrolin.LOOG("RecvInStage=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//DevilCoin
			ushort DCoin = ushort.Parse(splitData[idx++]);
			//DevilCoin 남은시간
			int RemainSec = int.Parse(splitData[idx++]);

			//일반
			Telrolin.LOOG("RecvInStage-일반 몬스터");
			NormalMon.Clear();
			// NormalCnt is read only to keep idx aligned. The list gets one MonKill per entry in
			// NormalDropCnt, not one per monster.
			byte NormalCnt = byte.Parse(splitData[idx++]);//일반몬수
			ushort NormalGold = ushort.Parse(splitData[idx++]);//드랍골드
			byte NormalDropCnt = byte.Parse(splitData[idx++]);
			byte GoldCnt;
			byte DropItemCnt;
			// Each entry is a gold count, an item count and four fields per item. For example, two
			// entries with 0 and 1 items take 2 + 2 + 4 = 8 fields.
			for(int i=0; i<NormalDropCnt; i++){
				GoldCnt = byte.Parse(splitData[idx++]);
				DropItemCnt = byte.Parse(splitData[idx++]);
				NormalMon.Add (new MonKill());
				// Every entry in a group shares the group's single drop gold value.
				NormalMon[i].DropGold = NormalGold;
				NormalMon[i].GoldCnt = GoldCnt;
				NormalMon[i].DropItemCnt = DropItemCnt;
				for(int j=0; j<DropItemCnt; j++){
					NormalMon[i].DropPack.Add(new DropItem());
					NormalMon[i].DropPack[j].PackId = (string)splitData[idx++];	
					NormalMon[i].DropPack[j].ItemId = uint.Parse(splitData[idx++]);
					NormalMon[i].DropPack[j].ItemCnt = ushort.Parse(splitData[idx++]);	
					NormalMon[i].DropPack[j].Grade = ushort.Parse(splitData[idx++]);
				}
			}

			//엘리트
			Telrolin.LOOG("RecvInStage-엘리트 몬스터");
			EliteMon.Clear();
			// Same layout as the normal group. GoldCnt and DropItemCnt are reused across groups
			// because each value is overwritten before it is read.
			byte EliteCnt = byte.Parse(splitData[idx++]);//엘리트몬수
			ushort EliteGold = ushort.Parse(splitData[idx++]);//드랍골드
			byte EliteDropCnt = byte.Parse(splitData[idx++]);
			for(int i=0; i<EliteDropCnt; i++){
				GoldCnt = byte.Parse(splitData[idx++]);
				DropItemCnt = byte.Parse(splitData[idx++]);
				EliteMon.Add (new MonKill());
				EliteMon[i].DropGold = EliteGold;
				EliteMon[i].GoldCnt = GoldCnt;
				EliteMon[i].DropItemCnt = DropItemCnt;
				for(int j=0; j<DropItemCnt; j++){
					EliteMon[i].DropPack.Add(new DropItem());
					EliteMon[i].DropPack[j].PackId = (string)splitData[idx++];	
					EliteMon[i].DropPack[j].ItemId = uint.Parse(splitData[idx++]);
					EliteMon[i].DropPack[j].ItemCnt = ushort.Parse(splitData[idx++]);
					EliteMon[i].DropPack[j].Grade = ushort.Parse(splitData[idx++]);
				}
			}

			//보스
			Telrolin.LOOG("RecvInStage-보스몬스터");
			BossMon.Clear();
			// The boss group follows the elite group directly with the same layout.
			byte BossCnt = byte.Parse(splitData[idx++]);//보스몬수
			ushort BossGold = ushort.Parse(splitData[idx++]);//드랍골드
			byte BossDropCnt = byte.Parse(splitData[idx++]);
			for(int i=0; i<BossDropCnt; i++){
				GoldCnt = byte.Parse(splitData[idx++]);
				DropItemCnt = byte.Parse(splitData[idx++]);
				BossMon.Add (new MonKill());
				BossMon[i].DropGold = BossGold;
				BossMon[i].GoldCnt = GoldCnt;
				BossMon[i].DropItemCnt = DropItemCnt;
				for(int j=0; j<DropItemCnt; j++){
					BossMon[i].DropPack.Add(new DropItem());
					BossMon[i].DropPack[j].PackId = (string)splitData[idx++];	
					BossMon[i].DropPack[j].ItemId = uint.Parse(splitData[idx++]);
					BossMon[i].DropPack[j].ItemCnt = ushort.Parse(splitData[idx++]);
					BossMon[i].DropPack[j].Grade = ushort.Parse(splitData[idx++]);
				}
			}
			
			//보물상자
			Telrolin.LOOG("RecvInStage-보물상자");
			byte TreasureType = byte.Parse(splitData[idx++]);//보물상자 타입
			// Cleared even when the type is 0, so a previous stage's treasure does not carry over.
			TreasureDrop.Clear();
			// The treasure gold and entry count are present only when TreasureType is above zero.
			if(TreasureType>0){
				ushort TreasureGold = ushort.Parse(splitData[idx++]);//드랍골드
				byte TreasureItmCnt = byte.Parse(splitData[idx++]);//아템보물상자 초과드랍
				for(int i=0; i<TreasureItmCnt; i++){
					GoldCnt = byte.Parse(splitData[idx++]);
					DropItemCnt = byte.Parse(splitData[idx++]);
					TreasureDrop.Add (new Treasure());
					// Every treasure entry stores the shared type and drop gold.
					TreasureDrop[i].Type = TreasureType;
					TreasureDrop[i].DropGold = TreasureGold;
					TreasureDrop[i].GoldCnt = GoldCnt;
					TreasureDrop[i].DropItemCnt = DropItemCnt;
					for(int j=0; j<DropItemCnt; j++){
						TreasureDrop[i].DropPack.Add(new DropItem());
						TreasureDrop[i].DropPack[j].PackId = (string)splitData[idx++];	
						TreasureDrop[i].DropPack[j].ItemId = uint.Parse(splitData[idx++]);
						TreasureDrop[i].DropPack[j].ItemCnt = ushort.Parse(splitData[idx++]);
						TreasureDrop[i].DropPack[j].Grade = ushort.Parse(splitData[idx++]);
					}
				}
			}
			
			//info
			string character = splitData[idx++];
			//key
			xUnityNetwork.AppKey = splitData[idx++];

			Telrolin.LOOG("NormalMonCnt => "+NormalMon.Count);
			Telrolin.LOOG("EliteMonCnt => "+EliteMon.Count);
			Telrolin.LOOG("BossMonCnt => "+BossMon.Count);
			Telrolin.LOOG("TreasureCnt => "+TreasureDrop.Count);

			// The soul stone count and timer are only written when cGUI.sThis exists.
			if(cGUI.sThis){

				cPlayerBox.sThis.SoulStone = DCoin;
				cPlayerBox.sThis.SoulStone_RemainSec = RemainSec;

				// baseGold comes from the first non-empty group, in the order normal, elite, boss,
				// treasure. When all are empty it keeps its previous value.
				if(NormalMon.Count>0){
					baseGold = NormalMon[0].DropGold;
				}else if(EliteMon.Count>0){
					baseGold = EliteMon[0].DropGold;
				}else if(BossMon.Count>0){
					baseGold = BossMon[0].DropGold;
				}else if(TreasureDrop.Count>0){ 
					baseGold = TreasureDrop[0].DropGold;
				}

				// The drop totals are reset before DarkLord.RecvInStage, so collection for the new
				// stage starts from zero.
				Droptem.m_TotalGold = 0;
				Droptem.m_Totaltem.Clear();
				Droptem.m_TotalDrop.Clear();
				Telrolin.LOOG("info", character);
				DarkLord.RecvInStage(character);
			}

			if(TreasureDrop.Count == 1){
				Telrolin.LOOG("Treasure Drop Pack1 => "+TreasureDrop[0].DropPack.Count);
			}
		}else {
			if(cGUI.sThis){
				// Only -8 shows a message, and only when cGUI.sThis exists. Every failure is
				// logged.
				if(ResultCode == -8){
					cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("영혼석이 없습니다"), Color.red);
				}
			}
			Telrolin.LOOG("RecvInStage fail : Data => "+Data);
		}
	}

	public void SendClearStage(){
		StartCoroutine(SendClearStage_post());
	}

	IEnumerator SendClearStage_post(){
		while(!CheckNetworkState()){
			yield return new WaitForSeconds(1f);
		}

		// MissionResult is read after the network wait, so the sent summary reflects the state at
		// the moment the request actually goes out.
		string collect = GetCollectClearStage(cStageWave.sThis.MissionResult);
		Telrolin.LOOG("collect", collect);
		client.ClearStage(RecvClearStage, collect);
		yield break;
	}

	/// <summary>
	/// Layout: code, gold, exp, skill point, pet code, pet exp, roll item type, optional roll
	/// fields, key. With type 1, one of the three Dice ids adds two fields (Dice and seconds),
	/// 302010101 adds one (count), and any other id adds none.
	/// </summary>
	protected void RecvClearStage(string Data){
		Telrolin.LOOG("RecvClearStage=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//gold
			uint gold = uint.Parse(splitData[idx++]);
			//myexp
			uint myExp = uint.Parse(splitData[idx++]);
			//skillpoint
			byte skillPoint = byte.Parse(splitData[idx++]);
			// Read only to advance idx.
			ulong petCode = ulong.Parse(splitData[idx++]);
			//petexp
			uint petExp = uint.Parse(splitData[idx++]);
			//가차 아이템타입
			byte rollItemType = byte.Parse(splitData[idx++]);
			//가차아이템아이디
			uint rollItemId = 0;
			// Stays 0 unless the roll item is 302010101, and rollItemId stays 0 unless the type is
			// 1.
			int ItemCnt = 0;
			//가챠 아이템 정보
			if(rollItemType == 1){
				//가차 아이템아이디
				rollItemId = uint.Parse(splitData[idx++]);
				//특정 아이템 수량
				if( rollItemId == 406040101 || rollItemId == 406040102 || rollItemId == 406040103){
					//Dice
					Dice = (ushort)(ushort.Parse(splitData[idx++]));
					//잔여시간
					DiceRemainSec = int.Parse(splitData[idx++]);

				}else if(rollItemId == 302010101){
					ItemCnt = int.Parse(splitData[idx++]);
				}
			}
			//key
			characterInfo.SkillPoint = skillPoint;
			xUnityNetwork.AppKey = splitData[idx++];
			if(cGUI.sThis){
				// The current player values are passed as the old ones, so cPlayerBox keeps both
				// before and after figures. old_pet_Exp is passed back unchanged.
				ReplaceGold(cPlayerBox.sThis.gold, (int)gold, cPlayerBox.sThis.Exp, (int)myExp, cPlayerBox.sThis.old_pet_Exp, (int)petExp);
				// Receives the roll type, id and count parsed above, with zeros when nothing was
				// rolled.
				cStageClear.RecvClearStage(rollItemType, rollItemId, ItemCnt);
			}
		}else{
			Telrolin.LOOG("RecvClearStage fail : Data => "+Data);
		}
	}

	public void SendFailStage(){
		StartCoroutine(SendFailStage_post());
	}

	IEnumerator SendFailStage_post(){
		while(!CheckNetworkState()){
			yield return new WaitForSeconds(1f);
		}

		string collect = GetCollectClearStage(cStageWave.sThis.MissionResult);
		Telrolin.LOOG("fail-collect", collect);
		client.FailStage(RecvFailStage, collect);
		yield break;
	}

	/// <summary>
	/// Same layout as the clear reply without the roll fields, so the key follows the pet exp.
	/// </summary>
	protected void RecvFailStage(string Data){
		Telrolin.LOOG("RecvFailStage=" + Data);
		string[] splitData = Data.Split('¿');
		int idx = 0;
		ResultCode = int.Parse(splitData[idx++]);
		if(ResultCode == 1){
			//gold
			uint gold = uint.Parse(splitData[idx++]);
			//myexp
			uint myExp = uint.Parse(splitData[idx++]);
			//skillpoint
			byte skillPoint = byte.Parse(splitData[idx++]);
			ulong petCode = ulong.Parse(splitData[idx++]);
			//petexp
			uint petExp = uint.Parse(splitData[idx++]);
			//key
			xUnityNetwork.AppKey = splitData[idx++];
			characterInfo.SkillPoint = skillPoint;
			if(cGUI.sThis){
				ReplaceGold(cPlayerBox.sThis.gold, (int)gold, cPlayerBox.sThis.Exp, (int)myExp, cPlayerBox.sThis.old_pet_Exp, (int)petExp);
				// Zeros tell the result screen there is no roll item.
				cStageClear.RecvClearStage(0, 0, 0);
			}
		}else{
			Telrolin.LOOG("RecvFailStage fail : Data => "+Data);
		}
	}

	//재화변경
	public void ReplaceGold(int old_gold, int gold, int old_exp, int exp, int old_pet_exp, int pet_exp){
		cPlayerBox.sThis.old_gold = old_gold;
		cPlayerBox.sThis.gold = gold;
		cPlayerBox.sThis.old_Exp = old_exp;
		cPlayerBox.sThis.Exp = exp;
		cPlayerBox.sThis.old_pet_Exp = old_pet_exp;
		GiveExpPet((uint)pet_exp);
	}

	/// <summary>
	/// Updates the first pet whose code matches characterInfo.EquipPet, setting its exp and
	/// recomputing its level from its grade. When nothing matches, no pet changes.
	/// </summary>
	public void GiveExpPet(uint exp){
		for(int i=0; i<petInfo.Count; i++){
			if(petInfo[i].PetCode == characterInfo.EquipPet){
				petInfo[i].Exp = exp;
				petInfo[i].Level = DB.Instance.GetPetLevel(petInfo[i].Grade, (int)exp);
				break;
			}	
		}
	}

	/// <summary>
	/// Returns 0 when no pet matches, which looks the same as an equipped pet with zero exp.
	/// </summary>
	public int GetExpPet(){
		for(int i=0; i<petInfo.Count; i++){
			if(petInfo[i].PetCode == characterInfo.EquipPet){
				return (int)petInfo[i].Exp;
			}
		}
		return 0;
	}

	/// <summary>
	/// Sends the reward's item id, count and grade, and returns false without sending when the
	/// network check fails.
	/// </summary>
	public bool SendOutStage(ClearReward clearRwd){
		if (!CheckNetworkState())
			return false;
		client.OutStage(RecvOutStage, clearRwd.ItemId, clearRwd.ItemCnt, clearRwd.Grade);
		return true;
	}
}
