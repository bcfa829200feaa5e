// The maker's own client for the game's server: one request per method, sent through xUnityNetworkClient.Send (AccountCode and AppKey are added there).
using AlsaVik;

/// <summary>
/// Each method posts to xUnityNetwork.ServerURL plus its own name through xUnityNetworkClient.Send,
/// so xUnityNetworkClient.Initialize must have run first, because Send starts its coroutine on that
/// owner. Reply text reaches the callback only when the request succeeds. A network failure goes to
/// the error callback as -7 instead, and the callback is then not called.
/// </summary>
public class NetworkClient
{
	/// <summary>
	/// Static, so every NetworkClient instance shares this one flag, which starts true.
	/// </summary>
	public static bool networkState = true;

	/// <summary>
	/// Unlike the other methods this one is static, so it runs without an instance. It adds no
	/// fields of its own, so the form holds only AccountCode and AppKey.
	/// </summary>
	public static void Ping(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("Ping", callback);
	}

	/// <summary>
	/// Numbers are sent as decimal text from ToString(). For example, accountCode 1234 is posted as
	/// the field accountCode=1234, followed by AccountCode and AppKey.
	/// </summary>
	public void AcceptFriend(xUnityNetworkClient.ActionCallback callback, ulong accountCode)
	{
		xUnityNetworkClient.Send("AcceptFriend", callback, "accountCode", accountCode.ToString());
	}

	/// <summary>
	/// A byte is posted as its decimal value, from 0 to 255.
	/// </summary>
	public void AddHotSlot(xUnityNetworkClient.ActionCallback callback, byte type)
	{
		xUnityNetworkClient.Send("AddHotSlot", callback, "type", type.ToString());
	}

	/// <summary>
	/// Fields go in argument order: itemCode, exp, myinfo. For example, (42, 100, "x") posts
	/// itemCode=42, exp=100 and myinfo=x. Send posts a null myinfo as an empty value.
	/// </summary>
	public void AddItemExp(xUnityNetworkClient.ActionCallback callback, ulong itemCode, int exp, string myinfo)
	{
		xUnityNetworkClient.Send("AddItemExp", callback, "itemCode", itemCode.ToString(), "exp", exp.ToString(), "myinfo", myinfo);
	}

	/// <summary>
	/// Has no arguments, so the server sees only the account fields that Send appends.
	/// </summary>
	public void BlackMarketList(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("BlackMarketList", callback);
	}

	/// <summary>
	/// Because itemCnt is a ushort, one call names at most 65535 items. The uint free is posted as
	/// its number.
	/// </summary>
	public void BuyItem(xUnityNetworkClient.ActionCallback callback, uint itemId, ushort itemCnt, string info, uint free)
	{
		xUnityNetworkClient.Send("BuyItem", callback, "itemId", itemId.ToString(), "itemCnt", itemCnt.ToString(), "info", info, "free", free.ToString());
	}

	/// <summary>
	/// The key is the lower-case itemid; Send posts every key exactly as written here.
	/// </summary>
	public void BuyItemGacha(xUnityNetworkClient.ActionCallback callback, int itemid, string info)
	{
		xUnityNetworkClient.Send("BuyItemGacha", callback, "itemid", itemid.ToString(), "info", info);
	}

	/// <summary>
	/// Both values are strings and go into the form unchanged.
	/// </summary>
	public void BuyItemGoogle(xUnityNetworkClient.ActionCallback callback, string payload, string itemId)
	{
		xUnityNetworkClient.Send("BuyItemGoogle", callback, "payload", payload, "itemId", itemId);
	}

	/// <summary>
	/// signedData and signature are passed through as text without change.
	/// </summary>
	public void BuyItemNaver(xUnityNetworkClient.ActionCallback callback, string signedData, string signature)
	{
		xUnityNetworkClient.Send("BuyItemNaver", callback, "signedData", signedData, "signature", signature);
	}

	/// <summary>
	/// value is an int and may be negative, in which case it is posted with its sign, such as -50.
	/// </summary>
	public void CTChangeGoods(xUnityNetworkClient.ActionCallback callback, byte type, int value, string myinfo)
	{
		xUnityNetworkClient.Send("CTChangeGoods", callback, "type", type.ToString(), "value", value.ToString(), "myinfo", myinfo);
	}

	public void CalDCoinTimeBonus(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("CalDCoinTimeBonus", callback);
	}

	/// <summary>
	/// Posts the same single accountCode field as AcceptFriend and DeleteFriend; only the method
	/// name in the URL differs.
	/// </summary>
	public void CancelRequestFriend(xUnityNetworkClient.ActionCallback callback, ulong accountCode)
	{
		xUnityNetworkClient.Send("CancelRequestFriend", callback, "accountCode", accountCode.ToString());
	}

	/// <summary>
	/// The nickname is sent as given; Send turns a null one into an empty field.
	/// </summary>
	public void CheckCharacterName(xUnityNetworkClient.ActionCallback callback, string nickname)
	{
		xUnityNetworkClient.Send("CheckCharacterName", callback, "nickname", nickname);
	}

	public void ClearAllStage(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("ClearAllStage", callback);
	}

	/// <summary>
	/// collect is one form field, so any list inside it must already be joined into a single string
	/// by the caller.
	/// </summary>
	public void ClearStage(xUnityNetworkClient.ActionCallback callback, string collect)
	{
		xUnityNetworkClient.Send("ClearStage", callback, "collect", collect);
	}

	/// <summary>
	/// Posts four fields in order: itemid, hair, face and nickname. hair and face are ints sent as
	/// decimal text.
	/// </summary>
	public void CreateCharacter(xUnityNetworkClient.ActionCallback callback, uint itemid, int hair, int face, string nickname)
	{
		xUnityNetworkClient.Send("CreateCharacter", callback, "itemid", itemid.ToString(), "hair", hair.ToString(), "face", face.ToString(), "nickname", nickname);
	}

	public void DeleteFriend(xUnityNetworkClient.ActionCallback callback, ulong accountCode)
	{
		xUnityNetworkClient.Send("DeleteFriend", callback, "accountCode", accountCode.ToString());
	}

	/// <summary>
	/// Posts two fields, the ulong itemCode as decimal text and info unchanged.
	/// </summary>
	public void DeleteItem(xUnityNetworkClient.ActionCallback callback, ulong itemCode, string info)
	{
		xUnityNetworkClient.Send("DeleteItem", callback, "itemCode", itemCode.ToString(), "info", info);
	}

	public void DownloadMailItem(xUnityNetworkClient.ActionCallback callback, ulong mailCode)
	{
		xUnityNetworkClient.Send("DownloadMailItem", callback, "mailCode", mailCode.ToString());
	}

	/// <summary>
	/// The two item codes travel as separate fields, itemCode1 and itemCode2, in argument order.
	/// </summary>
	public void EquipCompose(xUnityNetworkClient.ActionCallback callback, ulong itemCode1, ulong itemCode2)
	{
		xUnityNetworkClient.Send("EquipCompose", callback, "itemCode1", itemCode1.ToString(), "itemCode2", itemCode2.ToString());
	}

	public void EquipItem(xUnityNetworkClient.ActionCallback callback, ulong itemCode)
	{
		xUnityNetworkClient.Send("EquipItem", callback, "itemCode", itemCode.ToString());
	}

	/// <summary>
	/// The key keeps the parameter's capital P, PetCode, while most other keys here start in lower
	/// case.
	/// </summary>
	public void EquipPet(xUnityNetworkClient.ActionCallback callback, ulong PetCode)
	{
		xUnityNetworkClient.Send("EquipPet", callback, "PetCode", PetCode.ToString());
	}

	/// <summary>
	/// The key is itmCode, unlike the itemCode that EquipItem uses.
	/// </summary>
	public void EquipSell(xUnityNetworkClient.ActionCallback callback, ulong itmCode, string myinfo)
	{
		xUnityNetworkClient.Send("EquipSell", callback, "itmCode", itmCode.ToString(), "myinfo", myinfo);
	}

	public void EquipUpStar(xUnityNetworkClient.ActionCallback callback, ulong itemCode)
	{
		xUnityNetworkClient.Send("EquipUpStar", callback, "itemCode", itemCode.ToString());
	}

	/// <summary>
	/// itemCodeArr is a single field, so the caller joins the codes into one string before the
	/// call.
	/// </summary>
	public void EquipUpgrade(xUnityNetworkClient.ActionCallback callback, ulong target_itemCode, string itemCodeArr)
	{
		xUnityNetworkClient.Send("EquipUpgrade", callback, "target_itemCode", target_itemCode.ToString(), "itemCodeArr", itemCodeArr);
	}

	/// <summary>
	/// Posts the same collect field as ClearStage, but to FailStage.
	/// </summary>
	public void FailStage(xUnityNetworkClient.ActionCallback callback, string collect)
	{
		xUnityNetworkClient.Send("FailStage", callback, "collect", collect);
	}

	public void FinishDicePlate(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("FinishDicePlate", callback);
	}

	public void GetAccount(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetAccount", callback);
	}

	public void GetCoupon(xUnityNetworkClient.ActionCallback callback, string couponCode)
	{
		xUnityNetworkClient.Send("GetCoupon", callback, "couponCode", couponCode);
	}

	/// <summary>
	/// myinfo is the only field of its own and goes as given.
	/// </summary>
	public void GetDicePlate(xUnityNetworkClient.ActionCallback callback, string myinfo)
	{
		xUnityNetworkClient.Send("GetDicePlate", callback, "myinfo", myinfo);
	}

	public void GetDropItemRate(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetDropItemRate", callback);
	}

	/// <summary>
	/// type is a byte posted as its decimal value.
	/// </summary>
	public void GetDungeonRanking(xUnityNetworkClient.ActionCallback callback, byte type)
	{
		xUnityNetworkClient.Send("GetDungeonRanking", callback, "type", type.ToString());
	}

	public void GetFriendList(xUnityNetworkClient.ActionCallback callback, string myinfo)
	{
		xUnityNetworkClient.Send("GetFriendList", callback, "myinfo", myinfo);
	}

	/// <summary>
	/// Posts four fields in order: accountCode, charCode, cost and myinfo. The codes are ulongs and
	/// cost is an int.
	/// </summary>
	public void GetHiredChar(xUnityNetworkClient.ActionCallback callback, ulong accountCode, ulong charCode, int cost, string myinfo)
	{
		xUnityNetworkClient.Send("GetHiredChar", callback, "accountCode", accountCode.ToString(), "charCode", charCode.ToString(), "cost", cost.ToString(), "myinfo", myinfo);
	}

	public void GetHiredCharList(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetHiredCharList", callback);
	}

	/// <summary>
	/// Has the same first three fields as GetHiredChar, without myinfo.
	/// </summary>
	public void GetHiredPet(xUnityNetworkClient.ActionCallback callback, ulong accountCode, ulong charCode, int cost)
	{
		xUnityNetworkClient.Send("GetHiredPet", callback, "accountCode", accountCode.ToString(), "charCode", charCode.ToString(), "cost", cost.ToString());
	}

	public void GetInfinityRanking(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetInfinityRanking", callback);
	}

	/// <summary>
	/// Uses the key itmCode, as EquipSell does.
	/// </summary>
	public void GetItem(xUnityNetworkClient.ActionCallback callback, ulong itmCode, string info)
	{
		xUnityNetworkClient.Send("GetItem", callback, "itmCode", itmCode.ToString(), "info", info);
	}

	public void GetItemList(xUnityNetworkClient.ActionCallback callback, string info)
	{
		xUnityNetworkClient.Send("GetItemList", callback, "info", info);
	}

	/// <summary>
	/// Both ints go as text, so (0, 20) posts index=0 and count=20.
	/// </summary>
	public void GetMailList(xUnityNetworkClient.ActionCallback callback, int index, int count)
	{
		xUnityNetworkClient.Send("GetMailList", callback, "index", index.ToString(), "count", count.ToString());
	}

	public void GetNewQuestCnt(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetNewQuestCnt", callback);
	}

	public void GetNotice(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetNotice", callback);
	}

	public void GetPVPOpponent(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetPVPOpponent", callback);
	}

	public void GetPVPRanking(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetPVPRanking", callback);
	}

	public void GetPVPRankingFriend(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetPVPRankingFriend", callback);
	}

	/// <summary>
	/// itemId is an int here but a string in BuyItemGoogle, and both end up as the same form text.
	/// </summary>
	public void GetPayload(xUnityNetworkClient.ActionCallback callback, int itemId)
	{
		xUnityNetworkClient.Send("GetPayload", callback, "itemId", itemId.ToString());
	}

	/// <summary>
	/// Posts itmCode and myinfo, with the same key spelling as GetItem.
	/// </summary>
	public void GetPet(xUnityNetworkClient.ActionCallback callback, ulong itmCode, string myinfo)
	{
		xUnityNetworkClient.Send("GetPet", callback, "itmCode", itmCode.ToString(), "myinfo", myinfo);
	}

	public void GetPetList(xUnityNetworkClient.ActionCallback callback, string info)
	{
		xUnityNetworkClient.Send("GetPetList", callback, "info", info);
	}

	public void GetQuestList(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetQuestList", callback);
	}

	public void GetRankingReward(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetRankingReward", callback);
	}

	public void GetRankingRewardList(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetRankingRewardList", callback);
	}

	/// <summary>
	/// chatIdx is a ulong sent as decimal text.
	/// </summary>
	public void GetRedisChatMessage(xUnityNetworkClient.ActionCallback callback, ulong chatIdx)
	{
		xUnityNetworkClient.Send("GetRedisChatMessage", callback, "chatIdx", chatIdx.ToString());
	}

	public void GetSkillList(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetSkillList", callback);
	}

	public void GetStageList(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetStageList", callback);
	}

	public void GetTax(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetTax", callback);
	}

	public void GetTaxWin(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GetTaxWin", callback);
	}

	/// <summary>
	/// Posts three fields in order, oppAccountCode, oppCharCode and treasureId, the same set as
	/// ResultPillage.
	/// </summary>
	public void GetTreasureCnt(xUnityNetworkClient.ActionCallback callback, ulong oppAccountCode, ulong oppCharCode, uint treasureId)
	{
		xUnityNetworkClient.Send("GetTreasureCnt", callback, "oppAccountCode", oppAccountCode.ToString(), "oppCharCode", oppCharCode.ToString(), "treasureId", treasureId.ToString());
	}

	/// <summary>
	/// startIdx is a byte, so it can only carry 0 to 255.
	/// </summary>
	public void GetTreasureList(xUnityNetworkClient.ActionCallback callback, byte startIdx, string myinfo)
	{
		xUnityNetworkClient.Send("GetTreasureList", callback, "startIdx", startIdx.ToString(), "myinfo", myinfo);
	}

	/// <summary>
	/// treasureId is a uint posted as decimal text.
	/// </summary>
	public void GetTreasureUser(xUnityNetworkClient.ActionCallback callback, uint treasureId)
	{
		xUnityNetworkClient.Send("GetTreasureUser", callback, "treasureId", treasureId.ToString());
	}

	public void GiveTax(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("GiveTax", callback);
	}

	public void InRedisChatRoom(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("InRedisChatRoom", callback);
	}

	/// <summary>
	/// The keys keep their capitals: StageId, Difficulty, Tier and MonList, with info in lower
	/// case. MonList must already be one string.
	/// </summary>
	public void InStage(xUnityNetworkClient.ActionCallback callback, int StageId, byte Difficulty, byte Tier, string MonList, string info)
	{
		xUnityNetworkClient.Send("InStage", callback, "StageId", StageId.ToString(), "Difficulty", Difficulty.ToString(), "Tier", Tier.ToString(), "MonList", MonList, "info", info);
	}

	public void InfinityReward(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("InfinityReward", callback);
	}

	/// <summary>
	/// loginType is a byte sent as its number; loginId and password go as given.
	/// </summary>
	public void Login(xUnityNetworkClient.ActionCallback callback, byte loginType, string loginId, string password)
	{
		xUnityNetworkClient.Send("Login", callback, "loginType", loginType.ToString(), "loginId", loginId, "password", password);
	}

	/// <summary>
	/// ClientVersion is an int sent as text; deviceUniqueIdentifier and Market are passed through
	/// unchanged.
	/// </summary>
	public void LoginDeviceId(xUnityNetworkClient.ActionCallback callback, int ClientVersion, string deviceUniqueIdentifier, string Market)
	{
		xUnityNetworkClient.Send("LoginDeviceId", callback, "ClientVersion", ClientVersion.ToString(), "deviceUniqueIdentifier", deviceUniqueIdentifier, "Market", Market);
	}

	/// <summary>
	/// The field order differs from LoginMobile: userId first, then loginType, then Market.
	/// </summary>
	public void LoginGlobal(xUnityNetworkClient.ActionCallback callback, string userId, int loginType, string Market)
	{
		xUnityNetworkClient.Send("LoginGlobal", callback, "userId", userId, "loginType", loginType.ToString(), "Market", Market);
	}

	/// <summary>
	/// Posts four fields: ClientVersion, ID, PW and Market, all keyed in capitals.
	/// </summary>
	public void LoginMobile(xUnityNetworkClient.ActionCallback callback, int ClientVersion, string ID, string PW, string Market)
	{
		xUnityNetworkClient.Send("LoginMobile", callback, "ClientVersion", ClientVersion.ToString(), "ID", ID, "PW", PW, "Market", Market);
	}

	public void NetworkCheck(xUnityNetworkClient.ActionCallback callback, string info)
	{
		xUnityNetworkClient.Send("NetworkCheck", callback, "info", info);
	}

	/// <summary>
	/// ItemCnt is a ushort (up to 65535) and Grade a byte (up to 255).
	/// </summary>
	public void OutStage(xUnityNetworkClient.ActionCallback callback, uint ItemId, ushort ItemCnt, byte Grade)
	{
		xUnityNetworkClient.Send("OutStage", callback, "ItemId", ItemId.ToString(), "ItemCnt", ItemCnt.ToString(), "Grade", Grade.ToString());
	}

	public void PVPReward(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("PVPReward", callback);
	}

	public void PetSell(xUnityNetworkClient.ActionCallback callback, ulong PetCode)
	{
		xUnityNetworkClient.Send("PetSell", callback, "PetCode", PetCode.ToString());
	}

	/// <summary>
	/// The two pet codes go as separate fields, with target_petCode first and consume_petCode
	/// second.
	/// </summary>
	public void PetUpStar(xUnityNetworkClient.ActionCallback callback, ulong target_petCode, ulong consume_petCode)
	{
		xUnityNetworkClient.Send("PetUpStar", callback, "target_petCode", target_petCode.ToString(), "consume_petCode", consume_petCode.ToString());
	}

	/// <summary>
	/// Has the same two-field layout as EquipUpgrade, with the codes already joined into
	/// itemCodeArr, but is sent to PetUpgrade.
	/// </summary>
	public void PetUpgrade(xUnityNetworkClient.ActionCallback callback, ulong target_itemCode, string itemCodeArr)
	{
		xUnityNetworkClient.Send("PetUpgrade", callback, "target_itemCode", target_itemCode.ToString(), "itemCodeArr", itemCodeArr);
	}

	public void RechargeInfinityCoin(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("RechargeInfinityCoin", callback);
	}

	public void RechargePVPCoin(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("RechargePVPCoin", callback);
	}

	public void RecommendFriend(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("RecommendFriend", callback);
	}

	public void RequestFriend(xUnityNetworkClient.ActionCallback callback, ulong accountCode)
	{
		xUnityNetworkClient.Send("RequestFriend", callback, "accountCode", accountCode.ToString());
	}

	public void RequestList(xUnityNetworkClient.ActionCallback callback, string myinfo)
	{
		xUnityNetworkClient.Send("RequestList", callback, "myinfo", myinfo);
	}

	public void ResetSkillPoint(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("ResetSkillPoint", callback);
	}

	public void ResponseFriend(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("ResponseFriend", callback);
	}

	/// <summary>
	/// score and clearTime are ints sent as text; result is passed through unchanged.
	/// </summary>
	public void ResultInfinity(xUnityNetworkClient.ActionCallback callback, int score, int clearTime, string result)
	{
		xUnityNetworkClient.Send("ResultInfinity", callback, "score", score.ToString(), "clearTime", clearTime.ToString(), "result", result);
	}

	/// <summary>
	/// winYN is posted as its byte value and opChar as a ulong.
	/// </summary>
	public void ResultPVP(xUnityNetworkClient.ActionCallback callback, byte winYN, ulong opChar)
	{
		xUnityNetworkClient.Send("ResultPVP", callback, "winYN", winYN.ToString(), "opChar", opChar.ToString());
	}

	public void ResultPillage(xUnityNetworkClient.ActionCallback callback, ulong oppAccountCode, ulong oppCharCode, uint treasureId)
	{
		xUnityNetworkClient.Send("ResultPillage", callback, "oppAccountCode", oppAccountCode.ToString(), "oppCharCode", oppCharCode.ToString(), "treasureId", treasureId.ToString());
	}

	/// <summary>
	/// questCode is a ulong posted as decimal text.
	/// </summary>
	public void RewardQuest(xUnityNetworkClient.ActionCallback callback, ulong questCode)
	{
		xUnityNetworkClient.Send("RewardQuest", callback, "questCode", questCode.ToString());
	}

	/// <summary>
	/// setIdx is a byte, so it ranges from 0 to 255.
	/// </summary>
	public void RewardTreasure(xUnityNetworkClient.ActionCallback callback, byte setIdx)
	{
		xUnityNetworkClient.Send("RewardTreasure", callback, "setIdx", setIdx.ToString());
	}

	public void SaveDCoinTimeBonus(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("SaveDCoinTimeBonus", callback);
	}

	/// <summary>
	/// cnt is an int and info is text, sent in that order.
	/// </summary>
	public void SaveDice(xUnityNetworkClient.ActionCallback callback, int cnt, string info)
	{
		xUnityNetworkClient.Send("SaveDice", callback, "cnt", cnt.ToString(), "info", info);
	}

	/// <summary>
	/// Posts six fields in argument order. BoardSize and curPos are ints, DecreaseYN is a byte sent
	/// as its number, and plateArr, diceInfo and myinfo must already be encoded as strings.
	/// </summary>
	public void SaveDicePlate(xUnityNetworkClient.ActionCallback callback, int BoardSize, int curPos, string plateArr, string diceInfo, byte DecreaseYN, string myinfo)
	{
		xUnityNetworkClient.Send("SaveDicePlate", callback, "BoardSize", BoardSize.ToString(), "curPos", curPos.ToString(), "plateArr", plateArr, "diceInfo", diceInfo, "DecreaseYN", DecreaseYN.ToString(), "myinfo", myinfo);
	}

	public void SaveTax(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("SaveTax", callback);
	}

	public void SaveTutorialEquip(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("SaveTutorialEquip", callback);
	}

	/// <summary>
	/// step is a byte, so it ranges from 0 to 255.
	/// </summary>
	public void SaveTutorialStep(xUnityNetworkClient.ActionCallback callback, byte step)
	{
		xUnityNetworkClient.Send("SaveTutorialStep", callback, "step", step.ToString());
	}

	/// <summary>
	/// The key is nick, not nickname as in CheckCharacterName.
	/// </summary>
	public void SearchFriend(xUnityNetworkClient.ActionCallback callback, string nick)
	{
		xUnityNetworkClient.Send("SearchFriend", callback, "nick", nick);
	}

	public void SendDeviceInfo(xUnityNetworkClient.ActionCallback callback, string SendMsg)
	{
		// The key SendMsg is capitalised like the parameter.
		xUnityNetworkClient.Send("SendDeviceInfo", callback, "SendMsg", SendMsg);
	}

	public void SendGetHiredMercenary(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("SendGetHiredMercenary", callback);
	}

	public void SendGetMercenary(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("SendGetMercenary", callback);
	}

	public void SendHireMercenary(xUnityNetworkClient.ActionCallback callback, ulong charCode)
	{
		// charCode is a ulong posted as decimal text.
		xUnityNetworkClient.Send("SendHireMercenary", callback, "charCode", charCode.ToString());
	}

	public void SendRedisChatMessage(xUnityNetworkClient.ActionCallback callback, ulong chatIdx, string message)
	{
		// chatIdx goes as decimal text and message goes unchanged.
		xUnityNetworkClient.Send("SendRedisChatMessage", callback, "chatIdx", chatIdx.ToString(), "message", message);
	}

	public void SendSoulStone(xUnityNetworkClient.ActionCallback callback, ulong accountCode)
	{
		// Posts the same accountCode field as the friend requests.
		xUnityNetworkClient.Send("SendSoulStone", callback, "accountCode", accountCode.ToString());
	}

	public void SendUseMercenary(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("SendUseMercenary", callback);
	}

	public void SetEnableItem(xUnityNetworkClient.ActionCallback callback, ulong itemCode, string info)
	{
		// Posts the ulong itemCode and then info.
		xUnityNetworkClient.Send("SetEnableItem", callback, "itemCode", itemCode.ToString(), "info", info);
	}

	public void SetHotSlot(xUnityNetworkClient.ActionCallback callback, byte slotNum, uint skillId)
	{
		// slotNum is a byte and skillId a uint, both posted as their numbers.
		xUnityNetworkClient.Send("SetHotSlot", callback, "slotNum", slotNum.ToString(), "skillId", skillId.ToString());
	}

	public void StartInfinity(xUnityNetworkClient.ActionCallback callback, int type)
	{
		// type is an int here, where AddHotSlot and UnequipItem take a byte.
		xUnityNetworkClient.Send("StartInfinity", callback, "type", type.ToString());
	}

	public void StartPVP(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("StartPVP", callback);
	}

	public void TrainingSkill(xUnityNetworkClient.ActionCallback callback, uint itemid, byte costType)
	{
		// itemid is a uint; costType is a byte sent as its number.
		xUnityNetworkClient.Send("TrainingSkill", callback, "itemid", itemid.ToString(), "costType", costType.ToString());
	}

	public void UnequipItem(xUnityNetworkClient.ActionCallback callback, byte type)
	{
		// type is a byte posted under the key type.
		xUnityNetworkClient.Send("UnequipItem", callback, "type", type.ToString());
	}

	public void UnequipPet(xUnityNetworkClient.ActionCallback callback)
	{
		xUnityNetworkClient.Send("UnequipPet", callback);
	}

	public void UseInstantItem(xUnityNetworkClient.ActionCallback callback, int itemId, byte itemCnt, int option1, int option2, string info)
	{
		// Posts five fields: itemId as an int, itemCnt as a byte (at most 255), option1 and
		// option2 as ints, and info as text.
		xUnityNetworkClient.Send("UseInstantItem", callback, "itemId", itemId.ToString(), "itemCnt", itemCnt.ToString(), "option1", option1.ToString(), "option2", option2.ToString(), "info", info);
	}

	public void UseItem(xUnityNetworkClient.ActionCallback callback, ulong itemCode, uint cnt, string myinfo)
	{
		// cnt is a uint, so it cannot be negative; myinfo goes as given.
		xUnityNetworkClient.Send("UseItem", callback, "itemCode", itemCode.ToString(), "cnt", cnt.ToString(), "myinfo", myinfo);
	}

	public void UseStageSubItem(xUnityNetworkClient.ActionCallback callback, int cost)
	{
		// cost is an int posted as decimal text.
		xUnityNetworkClient.Send("UseStageSubItem", callback, "cost", cost.ToString());
	}
}
