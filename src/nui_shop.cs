/*
 * Runs the goods shop popup: it opens Pop_BuyWindow_Goods on one of three tabs, fills that tab's
 * labels from item data strings, and sends purchases. Soul stone and dice buys go straight to
 * NetworkConnector.SendBuyItem, while gem buys pass through BuyItemGem and confirmBuyItemGem,
 * which split by market. On the Google market the server first returns a payload to
 * RecvGetPayload, which starts the Soomla purchase, and OnMarketPurchase then reports the payload
 * and the server's item id back. On the other market a warning dialog comes first and the purchase
 * continues through AndroidConnector. The private fields hold one pending gem purchase, and each
 * BuyItemGem call overwrites them.
 */
using UnityEngine;
using System.Collections;

using AlsaVik;

using Soomla.Store;
using System;
using System.Collections.Generic;
public class nui_shop : MonoBehaviour {

	public static nui_shop sThis;
	/// <summary>
	/// Null until the popup is first opened, and isOpen returns false in that state.
	/// </summary>
	public static Transform sMat = null; // nui_shop
	/// <summary>
	/// Set to the chosen item id on the non-Google path just before the AndroidConnector call.
	/// </summary>
	public static int inAppBuyItem = 0;
	/// <summary>
	/// True from SendGetPayload until the store's purchase or cancel event arrives; while set,
	/// further Google gem requests are ignored.
	/// </summary>
	private bool onRequest = false;
	/// <summary>
	/// The gem item id as text. RecvGetPayload uses it as the store product id, and the purchase
	/// events log it.
	/// </summary>
	private string buyID = string.Empty;
	/// <summary>
	/// Item id returned with the payload, sent back to the server once the store purchase
	/// completes.
	/// </summary>
	private string serverBuyID = string.Empty;
	/// <summary>
	/// 0 means no gem has been chosen, and confirmBuyItemGem then does nothing.
	/// </summary>
	private int confirmItemId = 0;

	void Start()
	{
		// Store events are hooked and Soomla started only for the Google market, and OnDestroy
		// undoes exactly these under the same check.
		if(NetworkConnector.Market == "Google"){
			
			// add event handlers
			StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
			
			// Soomla is initialized once; a later shop instance only adds its handlers.
			if( !SoomlaStore.Initialized )
				SoomlaStore.Initialize( new DarklordStoreAsset() );
		}
	}

	void Awake(){
		// The first instance to wake keeps sThis.
		if(sThis == null) sThis = this;
	}

	public static bool isOpen(){
		if(sMat==null) return false;
		return sMat.gameObject.activeSelf;
	}

	public void OpenWith(UIButton btn){
		
		// While the dice UI exists, the shop refuses to open unless that UI's throw button is
		// visible.
		if(nui_dice.sMat){
			if(nui_dice.sThis.isVisible_ThrowButton() == false)
				return;
		}
		StartCoroutine( OpenWith_post(btn) );
	}
	IEnumerator OpenWith_post(UIButton btn){
		// Waits one frame before finding and showing the popup.
		yield return null;
		sMat = Telrolin.FindTransform( transform,  "Pop_BuyWindow_Goods");
		sMat.gameObject.SetActive( true);
		// The tab is chosen by the name of the pressed button's parent; any other name shows the
		// popup without switching tabs.
		if(btn.transform.parent.name == "Soulstones"){
			Select_Soulstone();
		}else if(btn.transform.parent.name == "Dices"){
			Select_Dice();
		}else if(btn.transform.parent.name == "Digit_Gems"){
			Select_Gem();
		}
	}

	public void Open_Gem(){
		sMat = Telrolin.FindTransform( transform,  "Pop_BuyWindow_Goods");
		sMat.gameObject.SetActive( true);
		Select_Gem();
	}
	public void Open_Dice(){
		sMat = Telrolin.FindTransform( transform,  "Pop_BuyWindow_Goods");
		sMat.gameObject.SetActive( true);
		Select_Dice();
	}
	
	public void Close(){
		sMat.gameObject.SetActive( false);

		// Closing the shop while the player is dead outside the lobby counts as failing the
		// mission.
		if(Player.sThis && Player.sThis.isDeath() && !DarkLord.isLobby()){
			Player.sThis.mission_fail();
		}

	}
	

	void OnDestroy()
	{
		if(NetworkConnector.Market == "Google"){
			// stop iab when going out of scope
			SoomlaStore.StopIabServiceInBg();
			StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
			StoreEvents.OnMarketPurchase -= OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		}
	}
	
	/// <summary>
	/// Clears the request flag and passes the payload together with serverBuyID to the server.
	/// </summary>
	public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		Debug.Log("구매 성공 " + buyID);
		onRequest = false;
		NetworkConnector.SendBuyItemGoogle(payload, serverBuyID);
	}
	
	public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		Debug.Log("구매 취소 " + buyID);
		onRequest = false;
	}
	
	public void OnSoomlaStoreInitialized() {
		SoomlaStore.StartIabServiceInBg();
	}

	#region GoldSoulStone
	
	/// <summary>
	/// Server reply to SendGetPayload. On Google, the stored buyID rather than itemId names the
	/// product, and itemId is kept for the report in OnMarketPurchase. On the other market, itemId
	/// and the payload go to the Android side.
	/// </summary>
	public void RecvGetPayload(string payload, int itemId){
		Debug.Log("RecvGetPayload : " + itemId);
		if(NetworkConnector.Market == "Google"){	
			Debug.Log("productID : " + buyID);
			serverBuyID = itemId.ToString();
			
			StoreInventory.BuyItem(buyID, payload);
		}else if(NetworkConnector.Market == "Naver"){
			AndroidConnector.Instance.Send2("InAppBillingNaver", itemId.ToString(), payload);
		}
	}

	public void RecvBuyItem(){
		cGUILobby.GetThis().Icons_NoticeTag();
		// The mailbox notice appears only when no other message box is up.
		if(Messagebox.FindMessagebox() == false){
			MessageboxOk.Play("", Localization.Get("LookMailbox"), Localization.Get("확인"));
		}
	}

	void Select_Soulstone(){
		// Exactly one of the three panels is shown per tab.
		Telrolin.FindTransform(sMat, "BG_normalPopup", "SoulStone").gameObject.SetActive(true);
		Telrolin.FindTransform(sMat, "BG_normalPopup", "Dice").gameObject.SetActive(false);
		Telrolin.FindTransform(sMat, "BG_normalPopup", "Gem").gameObject.SetActive(false);

		
		DataBase.Item data = DB.Instance.GetItem_data(503010101);
		// Item data is one '|'-separated string: field 6 becomes the button label and field 4 the
		// amount in the description, so the string needs at least seven fields.
		var vals = data.Value.Value.Split('|');
		var lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Button_SoulStone", "Label");
		lab.text = vals[6];
		var lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "SoulStone", "Label_ItemDescription");
		lab2.text = "+ "+vals[4]+" Soul Stone";
	}

	public void Press_Buy_Soulstone(){
		NetworkConnector.Instance.SendBuyItem(503010101, 1, "Shop", false);
	}


		
	void Select_Dice(){
		Telrolin.FindTransform(sMat, "BG_normalPopup", "SoulStone").gameObject.SetActive(false);
		Telrolin.FindTransform(sMat, "BG_normalPopup", "Dice").gameObject.SetActive(true);
		Telrolin.FindTransform(sMat, "BG_normalPopup", "Gem").gameObject.SetActive(false);

		DataBase.Item data = DB.Instance.GetItem_data(504010101);
		var vals = data.Value.Value.Split('|');
		var lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Button_Dice", "Label");
		lab.text = vals[6];
		var lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Dice", "Label_ItemDescription");
		lab2.text = "+ "+vals[4]+" Dice";
	}

	public void Press_Buy_Dice(){
		Telrolin.LOOG("Press_Buy_Dice");
		NetworkConnector.Instance.SendBuyItem(504010101, 1, "Shop", false);
	}

	void Select_Gem(){
		Telrolin.FindTransform(sMat, "BG_normalPopup", "SoulStone").gameObject.SetActive(false);
		Telrolin.FindTransform(sMat, "BG_normalPopup", "Dice").gameObject.SetActive(false);
		Telrolin.FindTransform(sMat, "BG_normalPopup", "Gem").gameObject.SetActive(true);

		// Gem items use one id set per market over the same five cards. Here the button label
		// joins fields 6 and 7 with a space, so each string needs at least eight fields.
		if(NetworkConnector.Market == "Naver") {
			DataBase.Item 	data = DB.Instance.GetItem_data(501020501);
			var vals = data.Value.Value.Split('|');
			var lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New1", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			var lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New1", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501020401);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New2", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New2", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501020301);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New3", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New3", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501020201);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New4", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New4", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501020101);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New5", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New5", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";

		}else{
			DataBase.Item 	data = DB.Instance.GetItem_data(501010501);
			var vals = data.Value.Value.Split('|');
			var lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New1", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			var lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New1", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501010401);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New2", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New2", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501010301);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New3", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New3", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501010201);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New4", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New4", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";
			
			data = DB.Instance.GetItem_data(501010101);
			vals = data.Value.Value.Split('|');
			lab = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New5", "ButtonDefault", "Label");
			lab.text = vals[6] + " " + vals[7] ;
			lab2 = Telrolin.Find_UILabel (sMat, "BG_normalPopup", "Item_card_New5", "Label_ItemDescription");
			lab2.text = "+ "+vals[4]+" Gem";

		}
	}


	/// <summary>
	/// Each gem button buys the id whose data Select_Gem put on the matching card for the current
	/// market.
	/// </summary>
	public void Press_Buy_Gem1(){
		Telrolin.LOOG("Press_Buy_Gem1");
		if(NetworkConnector.Market == "Naver") {
			BuyItemGem(501020501);
		}else{
			BuyItemGem(501010501);
		}
	}
	public void Press_Buy_Gem2(){
		Telrolin.LOOG("Press_Buy_Gem2");
		if(NetworkConnector.Market == "Naver") {
			BuyItemGem(501020401);
		}else{
			BuyItemGem(501010401);
		}
	}
	public void Press_Buy_Gem3(){
		Telrolin.LOOG("Press_Buy_Gem3");
		if(NetworkConnector.Market == "Naver") {
			BuyItemGem(501020301);
		}else{
			BuyItemGem(501010301);
		}
	}
	public void Press_Buy_Gem4(){
		Telrolin.LOOG("Press_Buy_Gem4", DB.Instance.GetItem_data(501020201).Name.Value);
		if(NetworkConnector.Market == "Naver") {
			BuyItemGem(501020201);
		}else{
			BuyItemGem(501010201);
		}
	}
	public void Press_Buy_Gem5(){
		Telrolin.LOOG("Press_Buy_Gem5", DB.Instance.GetItem_data(501020101).Name.Value);
		if(NetworkConnector.Market == "Naver") {
			BuyItemGem(501020101);
		}else{
			BuyItemGem(501010101);
		}
	}


	public void RecvBuyItem(int itemId){

		Transform eff = null;
		// Only four item ids map to an effect; any other id leaves eff null, but the sound and the
		// gold reload still run.
		if(itemId == 302010101){
			eff = Telrolin.FindTransform( transform,  "General_TopBg", "Eff_Buy_Gold");
		}else if(itemId == 304010101){
			eff = Telrolin.FindTransform( transform,  "General_TopBg", "Eff_Buy_SoulStone");
		}else if(itemId == 301010101){
			eff = Telrolin.FindTransform( transform,  "General_TopBg", "Eff_Buy_Gem");
		}else if(itemId == 304030101){
			eff = Telrolin.FindTransform( transform,  "General_TopBg", "Eff_Buy_Dice");
		}
		
		StartCoroutine(Eff_Gold(eff));
	}

	/// <summary>
	/// Plays sound 53, shows the effect for two seconds, then reloads the gold display and hides
	/// the effect.
	/// </summary>
	IEnumerator Eff_Gold(Transform eff){

		cSoundBox.sThis.PlaySound(53, transform.position);
		if(eff){
			eff.gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(2f);
		cGUILobby.GetThis().ReloadGold();
		if(eff){
			eff.gameObject.SetActive(false);
		}
	}


	public void BuyItemGem(int itemId){
		confirmItemId = itemId;
		buyID = itemId.ToString();

		// On the other market, confirmBuyItemGem runs only when the player accepts the dialog;
		// otherwise it runs at once.
		if(NetworkConnector.Market == "Naver"){
			// 경고창
			MessageboxYesNo.Play("", Localization.Get("회원이 직접 구매한 캐쉬의 환불을 요청하면 이를 환불 받을 수 있습니다."), Localization.Get("확인"), confirmBuyItemGem, Localization.Get("취소"));
		}else{
			confirmBuyItemGem();
		}
	}

	public void confirmBuyItemGem(){
		// Returns when BuyItemGem has not yet set an item.
		if(confirmItemId == 0) return;

		if(NetworkConnector.Market == "Google"){
			// A second press before the store answers is ignored.
			if(onRequest== false){
				onRequest = true;
				NetworkConnector.SendGetPayload(confirmItemId);
			}
		}else if(NetworkConnector.Market == "Naver") {
			Debug.Log("BuyItemGem : " + confirmItemId);
			inAppBuyItem = confirmItemId;
			// Markets other than these two reach neither branch, so nothing is sent.
			AndroidConnector.Instance.Send("IsInitializedNIAP");
		}
	}

	#endregion
}
