/*
 * Runs the lobby inventory screen, which has equipment, pet and consumable tabs. Items are laid
 * out over five pages of 20 grid slots, and the player pages between them by swiping, which moves
 * the view through a SpringPosition. The static Inven_mode decides which draw path Reload_inven
 * takes, and the static itemlist holds the filtered equipment or consumables that the grid draws.
 * Opening runs a coroutine that selects the equipment tab, which reloads and draws everything.
 * Selling, upgrade selection and slot purchases change item flags and send network requests, and
 * their replies come back through RecvEquipSell and RecvAddInvens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// Only one instance is expected: Awake stores it in sThis, and the static helpers reach the scene
/// only through that reference.
/// </summary>
public class nui_inventory : MonoBehaviour
{
	/// <summary>
	/// Chooses the draw path in Reload_inven and the meaning of an icon click. The three Equip
	/// modes and SelectSell share the equipment path, and the pet and consume modes each have their
	/// own draw method.
	/// </summary>
	public enum MODE
	{
		Normal,
		SelectSell,
		EquipUpgrade,
		EquipUpStar,
		PetNormal,
		PetUpStar,
		Consume,
	}

	/// <summary>
	/// Width of one inventory page in the scroll view's local units. Page p sits at spring target x
	/// = -xx * p, so page 2 is at -940.
	/// </summary>
	const int xx = 470;
	public static nui_inventory sThis;
	/// <summary>
	/// Static, so the value survives closing and reopening. Close and SelectSell_Close always put
	/// it back to Normal.
	/// </summary>
	public static MODE Inven_mode = MODE.Normal;
	public Transform m_Mat;
	/// <summary>
	/// Records whether the screen was opened from the lobby or from the dice screen, so that Close
	/// knows what to restore.
	/// </summary>
	OPENENTRY entry;
	Transform scrollview;
	public Transform SelectCursor;
	/// <summary>
	/// The single lock overlay whose unlock button is live. DrawInven sets it, and RecvAddInvens
	/// plays the unlock effect on it.
	/// </summary>
	Transform firstLock;
	/// <summary>
	/// Shared by the static filter methods and the draw methods. It is cleared and refilled on
	/// every reload, so it always reflects the last filter that ran.
	/// </summary>
	static List<NetworkConnector.ItemInfo> itemlist;

	/// <summary>
	/// Holds the ItemCodes picked for selling. The add paths check Contains first, so no code is
	/// stored twice.
	/// </summary>
	public static List<ulong> SelectSellArr = new List<ulong>();


	/// <summary>
	/// Swipe state: the press position, the press time and whether the press started on the hitbox.
	/// Update reads all of them when the button is released.
	/// </summary>
	Vector3 bak_mousePos;
	float bak_mousePressTime;
	bool mousedown = false;
	/// <summary>
	/// Page roots and indicator bags are looked up once, on first use, and then reused.
	/// </summary>
	Transform[] gridBG;
	SpringPosition spring;
	Transform[] bags;
	List<NetworkConnector.PetInfo> petlist;

	void Awake()
	{
		sThis = this;
		m_Mat = Telrolin.FindTransform(transform, "Lobby_Inventory");
	}

	/// <summary>
	/// Returns false when there is no instance or no root, so callers can ask before the screen has
	/// ever been set up.
	/// </summary>
	public static bool isVisible()
	{
		if (sThis == null)
			return false;
		if(sThis.m_Mat == null)
			return false;
		return sThis.m_Mat.gameObject.activeSelf;
	}

	/// <summary>
	/// Drag scrolling is turned off on the scroll view and on each container child. Page changes
	/// come only from the swipe handling in Update, which moves the view through its
	/// SpringPosition.
	/// </summary>
	public void Open()
	{
		entry = OPENENTRY.Lobby;

		scrollview = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "Scroll View");
		scrollview.GetComponent<UIDragScrollView>().enabled = false;
		Transform container=Telrolin.FindTransform(scrollview, "Container");
		for (int i = 0; i < container.childCount; i++) {
			container.GetChild (i).GetComponent<UIDragScrollView>().enabled = false;
		}
		StartCoroutine (Open_post ());
	}

	/// <summary>
	/// Hides the lobby's main panels, then waits one frame between stages: first the root and
	/// cursor, then the hitbox layer and the equipment tab, and finally the page indicator and the
	/// camera move. SelectCursor is looked up only once and starts out hidden.
	/// </summary>
	IEnumerator Open_post()
	{
		cGUILobby.GetThis ().Lobby_Main.gameObject.SetActive (false);
		cGUILobby.GetThis ().General_BottomButtons.gameObject.SetActive (false);
		cGUILobby.GetThis ().General_TopBg.gameObject.SetActive (true);
		
		m_Mat.gameObject.SetActive (true);
		if (SelectCursor == null) {
			SelectCursor = Telrolin.FindTransform (scrollview, "Grid", "SelectCursor");
			SelectCursor.gameObject.SetActive (false);
		}
		yield return null;

		// The hitbox goes on the pick layer because Update only begins a swipe when the raycast
		// hits that layer.
		Telrolin.FindTransform (m_Mat, "Panel_Inventory", "hitbox").gameObject.layer = cActor.Layer_PickObj;

		Press_Tab_Equipment ();
		yield return null;

		// GetInvenPage also caches the SpringPosition, and Reset_indicator and Update depend on
		// that cached value.
		SetIndicator (GetInvenPage ());
		LobbyCam.sThis.DoWay_LobbyToInven ();
	}

	/// <summary>
	/// Entry from the dice screen. Unlike Open, the lobby panels are left alone and the back button
	/// is locked for a moment.
	/// </summary>
	public void Open2()
	{
		entry = OPENENTRY.Dice;
		Telrolin.LOOG ("Open2", entry);
		cGUILobby.Lock_BackBtnTime (1);
		scrollview = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "Scroll View");
		scrollview.GetComponent<UIDragScrollView>().enabled = false;
		Transform container=Telrolin.FindTransform(scrollview, "Container");
		for (int i = 0; i < container.childCount; i++) {
			container.GetChild (i).GetComponent<UIDragScrollView>().enabled = false;
		}
		StartCoroutine (Open2_post ());
	}
	IEnumerator Open2_post()
	{
		m_Mat.gameObject.SetActive (true);
		if (SelectCursor == null) {
			SelectCursor = Telrolin.FindTransform (scrollview, "Grid", "SelectCursor");
			SelectCursor.gameObject.SetActive (false);
		}

		LobbyCam.sThis.DoWaypoint_goLobby (true);
		yield return null;
		Telrolin.FindTransform (m_Mat, "Panel_Inventory", "hitbox").gameObject.layer = cActor.Layer_PickObj;
		Press_Tab_Equipment ();
		yield return null;

		SetIndicator (GetInvenPage ());
		LobbyCam.sThis.DoWay_LobbyToInven ();
	}

	/// <summary>
	/// Undoes whatever the matching Open did. SelectSell_Close runs on every close, so selections
	/// and the mode never carry over to the next opening.
	/// </summary>
	public void Close()
	{
		if (entry == OPENENTRY.Lobby) {
			cGUILobby.GetThis ().Lobby_Main.gameObject.SetActive (true);
			cGUILobby.GetThis ().General_BottomButtons.gameObject.SetActive (true);
			cGUILobby.GetThis ().General_TopBg.gameObject.SetActive (true);
		} else {
			GUIFade.ForceFade(1);
		}
		
		m_Mat.gameObject.SetActive(false);
		SelectSell_Close ();
		cMyEquip.RemoveAllNewTag_InvenItem ();

		if (entry == OPENENTRY.Lobby) {
			LobbyCam.sThis.DoWay_InvenToLobby (false);
		}else if(entry == OPENENTRY.Dice){
			LobbyCam.sThis.DoWay_InvenToLobby (true);
			nui_dice.sThis.Open2 ();
		}
	}

	/// <summary>
	/// Central redraw. The equipped pet is always redrawn first. On the equipment modes Inven is
	/// sorted before filtering, so itemlist follows the sorted order. Enable_InvenItem_pre runs
	/// after drawing and may send enable requests for inactive items. Status numbers are refreshed
	/// last, whatever the mode.
	/// </summary>
	public void Reload_inven()
	{
		Telrolin.LOOG ("Reload_inven");
		if(SelectCursor)
			SelectCursor.gameObject.SetActive (false);
		if(Player.sThis)
			Player.sThis.SetState (true);

		DrawEquiped_Pet ();

		if (Inven_mode == MODE.PetNormal) {
			DrawInven_Pet ();
		} else if (Inven_mode == MODE.PetUpStar) {
			DrawInven_PetUpStar ();
		} else if (Inven_mode == MODE.Consume) {
			DrawInven_Consume ();
		} else {
			cMyEquip.Sort (NetworkConnector.Inven);
			if (Inven_mode == MODE.EquipUpStar) {
				FilterInven_UpStar (nGUIPop_Compare.sThis.UpgradeStar_item);
			} else if (Inven_mode == MODE.EquipUpgrade) {
				FilterInven_EquipUp (nui_EquipUpgrade.sThis.m_item);
			} else {
				FilterInven ();
			}
			DrawInven ();
			DrawEquipped ();
			Enable_InvenItem_pre ();
		}
		DrawStatus ();
	}

	/// <summary>
	/// Fills all five pages from itemlist, using slot index idx + page * 20, so child 3 on page 2
	/// shows itemlist[43]. An existing item icon is reused and refilled, and a missing one is
	/// created. Pet icons in the same cells are hidden.
	/// </summary>
	void DrawInven()
	{
		firstLock = null;
		
		for(int i=0;i<5;i++)
		{
			Transform GridBG = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "InvenBG", "GridBG" + i, "Grid");
			int cnt=0;
			for(int idx = 0; idx < GridBG.childCount; idx++)
			{
				cnt = idx + i * 20;
				Transform item = GridBG.GetChild(idx);
				nui_click_invenPet invenpet= Telrolin.Find<nui_click_invenPet>(item);
				nui_click_invenItem invenitm = Telrolin.Find<nui_click_invenItem>(item);
				if (invenpet) {
					invenpet.gameObject.SetActive (false);
				}
				if (cnt <= itemlist.Count - 1) {
					if (invenitm == null) {
						GameObject obj = NGUITools.AddChild (item.gameObject, cGUI.sThis.Icon_normal);
						DrawItemIcon (obj.transform, itemlist [cnt]);
					} else {
						invenitm.gameObject.SetActive (true);
						DrawItemIcon (invenitm.transform, itemlist [cnt]);
					}
				} else {
					if(invenitm)
						invenitm.gameObject.SetActive (false);
				}
			}

			// Each page has four lock overlays, at offsets 0, 5, 10 and 15. A lock is shown when
			// WeaponSlotCnt is at or below its offset. With WeaponSlotCnt 25, page 1's lock at 25
			// and every lock after it are shown. Only the first shown lock gets a live button, so
			// slots can only be bought in order.
			Transform lock1 = Telrolin.FindTransform(GridBG.parent, "Lock_inven1");
			if(NetworkConnector.characterInfo.WeaponSlotCnt <= i * 20){
				if(lock1)
					lock1.gameObject.SetActive(true);
				if(firstLock == null)
					firstLock = lock1;

				if(lock1 == firstLock){
					cGUI.sThis.DoActive_btn(lock1, true);
				}else{
					cGUI.sThis.DoActive_btn(lock1, false);
				}
			}else{
				if(lock1)
					lock1.gameObject.SetActive(false);
			}

			Transform lock2 = Telrolin.FindTransform(GridBG.parent, "Lock_inven2");
			if(NetworkConnector.characterInfo.WeaponSlotCnt <= i * 20 + 5){
				if(lock2)
					lock2.gameObject.SetActive(true);				
				if(firstLock == null)
					firstLock = lock2;
				if(lock2 == firstLock){
					cGUI.sThis.DoActive_btn(lock2, true);
				}else{
					cGUI.sThis.DoActive_btn(lock2, false);
				}
			}else{
				if(lock2)
					lock2.gameObject.SetActive(false);
			}			    

			Transform lock3 = Telrolin.FindTransform(GridBG.parent, "Lock_inven3");
			if(NetworkConnector.characterInfo.WeaponSlotCnt <= i * 20 + 10){
				if(lock3)
					lock3.gameObject.SetActive(true);				
				if(firstLock == null)
					firstLock = lock3;

				if(lock3 == firstLock){
					cGUI.sThis.DoActive_btn(lock3, true);
				}else{
					cGUI.sThis.DoActive_btn(lock3, false);
				}
			}else{
				if(lock3)
					lock3.gameObject.SetActive(false);
			}			

			Transform lock4 = Telrolin.FindTransform(GridBG.parent, "Lock_inven4");
			if(NetworkConnector.characterInfo.WeaponSlotCnt <= i * 20 + 15){
				if(lock4)
					lock4.gameObject.SetActive(true);
				if(firstLock == null)
					firstLock = lock4;
				if(lock4 == firstLock){
					cGUI.sThis.DoActive_btn(lock4, true);
				}else{
					cGUI.sThis.DoActive_btn(lock4, false);
				}
			}else{
				if(lock4)
					lock4.gameObject.SetActive(false);
			}		    
			
		}
		// The count turns red when there are more items than unlocked slots, for example 27/25.
		string cc = string.Empty;
		if (itemlist.Count > NetworkConnector.characterInfo.WeaponSlotCnt) {
			cc = "[ff0000]";
		}
		Telrolin.Find_UILabel(m_Mat, "InventorySize","Label").text = string.Format("{0}{1}[-]/{2}", cc, itemlist.Count, NetworkConnector.characterInfo.WeaponSlotCnt);
	}

	/// <summary>
	/// On first use the slot gets a click component, a trigger BoxCollider sized to the sprite, and
	/// cached child references. Later calls only swap in the new item, so the collider is not added
	/// twice. isRemoveEquipedTag is set for the equipped panel.
	/// </summary>
	void DrawItemIcon(Transform mat, NetworkConnector.ItemInfo itminfo, bool isRemoveEquipedTag = false)
	{
		mat.localPosition = Vector3.zero;
		if (isRemoveEquipedTag) {
			Telrolin.Icon_Normal_RemoveEquiped (mat, itminfo, 50, true);
		} else {
			Telrolin.Icon_Normal (mat, itminfo, 50, true);
		}

		nui_click_invenItem clickinv = null;
		if (mat.gameObject.GetComponent<nui_click_invenItem> () == null) {
			UISprite sprite=mat.GetComponent<UISprite>();

			clickinv = mat.gameObject.AddComponent<nui_click_invenItem>();
			clickinv.m_item = itminfo;

			BoxCollider col = mat.gameObject.AddComponent<BoxCollider>();
			col.isTrigger=true;
			col.size = new Vector3(sprite.localSize.x, sprite.localSize.y, 1);

			clickinv.NewTag = Telrolin.Find_UISprite(mat, "NewTag");
			clickinv.InsufficientWarning = Telrolin.Find_UILabel(mat, "InsufficientWarning");
			clickinv.Selected_Check = Telrolin.Find_UISprite(mat, "Selected_Check");
		} else {
			clickinv = mat.gameObject.GetComponent<nui_click_invenItem>();
			clickinv.m_item = itminfo;
		}
		if(itminfo.isNew){
			clickinv.NewTag.gameObject.SetActive(true);
			clickinv.NewTag.depth = 55;
		}
		else{
			clickinv.NewTag.gameObject.SetActive(false);
		}

		// Items with Active 0 show the warning. Enable_InvenItem is the code that turns them
		// active when there is room.
		if(itminfo.Active == 0)
			clickinv.InsufficientWarning.gameObject.SetActive(true);
		else
			clickinv.InsufficientWarning.gameObject.SetActive(false);


		if (itminfo.isSelect) {
			clickinv.Selected_Check.gameObject.SetActive(true);
		} else {
			clickinv.Selected_Check.gameObject.SetActive(false);
		}
		UILabel emp_level=Telrolin.Find_UILabel(mat, "Label");
		// The level shown is derived from grade and exp through the upgrade table, not stored on
		// the item.
		int level = DB.Instance.GetLevel_EquipUpgrade(clickinv.m_item.Grade, clickinv.m_item.exp);
		emp_level.text = "Lv"+level;
	}

	/// <summary>
	/// Keeps each Inven entry that cMyEquip.isEquipItem accepts by ItemId, in Inven's current
	/// order. Reload_inven sorts Inven just before calling this.
	/// </summary>
	public static void FilterInven()
	{
		if (itemlist == null)
			itemlist = new List<NetworkConnector.ItemInfo> ();
		itemlist.Clear ();

		for (int i = 0; i < NetworkConnector.Inven.Count; i++) {
			if (cMyEquip.isEquipItem (NetworkConnector.Inven [i].ItemId)) {
				itemlist.Add (NetworkConnector.Inven [i]);
			}
		}
	}

	/// <summary>
	/// Lists material candidates for star upgrade: not equipped, not the target item itself
	/// (compared by ItemCode), and with the same ItemId, Star and Grade as the target.
	/// </summary>
	public static void FilterInven_UpStar(NetworkConnector.ItemInfo itm)
	{
		if (itemlist == null)
			itemlist = new List<NetworkConnector.ItemInfo> ();
		itemlist.Clear ();
		for (int i = 0; i < NetworkConnector.Inven.Count; i++) {
			if(NetworkConnector.Inven[i].isEquiped)
				continue;
			if(itm.ItemCode == NetworkConnector.Inven[i].ItemCode)
				continue;

			if (DataBase.Defines.GetEquipType(itm.ItemId) == DataBase.Defines.GetEquipType(NetworkConnector.Inven[i].ItemId)
			    && itm.ItemId == NetworkConnector.Inven[i].ItemId
			    && itm.Star == NetworkConnector.Inven[i].Star
			    && itm.Grade == NetworkConnector.Inven[i].Grade
			    ) {
				itemlist.Add (NetworkConnector.Inven [i]);
			}
		}
	}

		
	
	/// <summary>
	/// Lists upgrade materials: any unequipped equipment item except the target itself, with no
	/// match on id, star or grade required.
	/// </summary>
	public static void FilterInven_EquipUp(NetworkConnector.ItemInfo itm)
	{
		if (itemlist == null)
			itemlist = new List<NetworkConnector.ItemInfo> ();
		itemlist.Clear ();
		
		for (int i = 0; i < NetworkConnector.Inven.Count; i++) {
			if(NetworkConnector.Inven[i].isEquiped)
				continue;
			if(itm.ItemCode == NetworkConnector.Inven[i].ItemCode)
				continue;
					
			if(cMyEquip.isEquipItem(NetworkConnector.Inven[i].ItemId)){
				itemlist.Add (NetworkConnector.Inven [i]);
			}
		}
	}

		
	/// <summary>
	/// Destroys every item icon on all five pages, inactive ones included, because
	/// GetComponentsInChildren is passed true.
	/// </summary>
	void DestroyAll_Inven()
	{	
		for(int i = 0; i < 5; i++)
		{
			Transform grid = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "InvenBG", "GridBG" + i, "Grid");
			nui_click_invenItem[] array = grid.GetComponentsInChildren<nui_click_invenItem>(true);
			for(int j = 0; j < array.Length; j++)
				DestroyImmediate(array[j].gameObject);
		}
	}

	public void Press_Prev ()
	{
	}

	public void Press_Next ()
	{
	}

	/// <summary>
	/// Each of the six equipment slots clears its old icon and draws a new one only if something is
	/// equipped there. Passing true uses the icon variant without the equipped tag.
	/// </summary>
	void DrawEquipped()
	{
		Transform PanelEqupped = Telrolin.FindTransform(m_Mat, "UserView", "Equipped");

		NetworkConnector.ItemInfo iteminfo;
		iteminfo = cMyEquip.GetEquipedWeapon(NetworkConnector.EquipItems);

		Transform empt=Telrolin.FindTransform(PanelEqupped, "Weapon");
		Telrolin.Destroy_Childs<nui_click_invenItem> (empt);
		if (iteminfo != null) {
			GameObject obj=NGUITools.AddChild(empt.gameObject, cGUI.sThis.Icon_normal);
			DrawItemIcon(obj.transform, iteminfo, true);
		}

		iteminfo = cMyEquip.GetEquipedArmor(NetworkConnector.EquipItems);
		empt=Telrolin.FindTransform(PanelEqupped, "Armor");
		Telrolin.Destroy_Childs<nui_click_invenItem> (empt);
		if (iteminfo != null) {
			GameObject obj=NGUITools.AddChild(empt.gameObject, cGUI.sThis.Icon_normal);
			DrawItemIcon(obj.transform, iteminfo, true);
		}

		iteminfo = cMyEquip.GetEquipedNecklace(NetworkConnector.EquipItems);
		empt=Telrolin.FindTransform(PanelEqupped, "Accessory_Necklace");
		Telrolin.Destroy_Childs<nui_click_invenItem> (empt);
		if (iteminfo != null) {
			GameObject obj=NGUITools.AddChild(empt.gameObject, cGUI.sThis.Icon_normal);
			DrawItemIcon(obj.transform, iteminfo, true);
		}

		iteminfo = cMyEquip.GetEquipedRing(NetworkConnector.EquipItems);
		empt=Telrolin.FindTransform(PanelEqupped, "Accessory_Ring");
		Telrolin.Destroy_Childs<nui_click_invenItem> (empt);
		if (iteminfo != null) {
			GameObject obj=NGUITools.AddChild(empt.gameObject, cGUI.sThis.Icon_normal);
			DrawItemIcon(obj.transform, iteminfo, true);
		}
	    
		iteminfo = cMyEquip.GetEquipedBracelets(NetworkConnector.EquipItems);
		empt=Telrolin.FindTransform(PanelEqupped, "Accessory_Bracelets");
		Telrolin.Destroy_Childs<nui_click_invenItem> (empt);
		if (iteminfo != null) {
			GameObject obj=NGUITools.AddChild(empt.gameObject, cGUI.sThis.Icon_normal);
			DrawItemIcon(obj.transform, iteminfo, true);
		}

		iteminfo = cMyEquip.GetEquipedCharm(NetworkConnector.EquipItems);
		empt=Telrolin.FindTransform(PanelEqupped, "Accessory_Charm");
		Telrolin.Destroy_Childs<nui_click_invenItem> (empt);
		if (iteminfo != null) {
			GameObject obj=NGUITools.AddChild(empt.gameObject, cGUI.sThis.Icon_normal);
			DrawItemIcon(obj.transform, iteminfo, true);
		}
	}

	/// <summary>
	/// The pet slot is cleared in both branches, so an unequipped pet leaves it empty.
	/// </summary>
	void DrawEquiped_Pet()
	{
		Transform PanelEqupped = Telrolin.FindTransform(m_Mat, "UserView", "Equipped");

		NetworkConnector.PetInfo iteminfo;
		iteminfo = Telrolin.FindEquiped_Pet();
		if (iteminfo != null) {
			Transform empt = Telrolin.FindTransform (PanelEqupped, "Equip_Pet");
			Telrolin.Destroy_Childs<nui_click_invenPet> (empt);
			if (iteminfo != null) {
				GameObject obj = NGUITools.AddChild (empt.gameObject, cGUI.sThis.Icon_Pet);
				DrawItemIcon_Pet (obj.transform, iteminfo);
			}
		} else {
			Transform empt = Telrolin.FindTransform (PanelEqupped, "Equip_Pet");
			Telrolin.Destroy_Childs<nui_click_invenPet> (empt);
		}
		
	}

	/// <summary>
	/// Holding LeftShift on an equipment item selects every unequipped item of the same equip type
	/// on the current page. Otherwise only an active equipment item toggles, and its code is added
	/// to or removed from SelectSellArr. In both cases the gold total on the sell button is
	/// redrawn.
	/// </summary>
	public void SelectSell_Add(Transform mat, NetworkConnector.ItemInfo itm)
	{
		if (Input.GetKey (KeyCode.LeftShift) && cMyEquip.isEquipItem (itm.ItemId)) {
			SelectMany_icon (DataBase.Defines.GetEquipType (itm.ItemId));
			DrawCost_SelectSell ();			
		} else {
			if(itm.Active == 1 && cMyEquip.isEquipItem(itm.ItemId)){
			    itm.isSelect = !itm.isSelect;
			    if(itm.isSelect){
			    	if(!SelectSellArr.Contains(itm.ItemCode))
			    		SelectSellArr.Add(itm.ItemCode);
			    }else{
			    	if(SelectSellArr.Contains(itm.ItemCode))
			    		SelectSellArr.Remove(itm.ItemCode);
			    }
			    Telrolin.FindTransform(mat, "Selected_Check").gameObject.SetActive(itm.isSelect);
				DrawCost_SelectSell ();
			}
		}			

	}

	/// <summary>
	/// Swaps the batch-sale button for the select-and-sell button and enters SelectSell mode.
	/// </summary>
	public void Press_Enable_SelectSell()
	{
		Telrolin.LOOG ("Press_Enable_SelectSell");
		Telrolin.FindTransform (m_Mat, "New_Button_BatchSale").gameObject.SetActive (false);
		Telrolin.FindTransform (m_Mat, "New_Button_Select&Sell").gameObject.SetActive (true);
		Inven_mode = MODE.SelectSell;
	}

	/// <summary>
	/// Restores the buttons and Normal mode, clears every item's selection and the code list, and
	/// resets the shown total to 0.
	/// </summary>
	void SelectSell_Close()
	{
		Telrolin.FindTransform (m_Mat, "New_Button_BatchSale").gameObject.SetActive (true);
		Telrolin.FindTransform (m_Mat, "New_Button_Select&Sell").gameObject.SetActive (false);
		Inven_mode = MODE.Normal;
		cMyEquip.DeSelectAllItems ();
		SelectSellArr.Clear ();
		Telrolin.Find_UILabel (m_Mat, "New_Button_Select&Sell", "Image", "Label").text = "0";
	}

	/// <summary>
	/// With nothing selected it just leaves sell mode. Otherwise it asks for confirmation and shows
	/// the total gold from GetCost_SelectSell.
	/// </summary>
	public void Press_Disable_SelectSell()
	{
		Telrolin.LOOG ("Press_Disable_SelectSell");
		if (SelectSellArr.Count == 0) {
			SelectSell_Close();
			return;
		}
		string cc = string.Format (Localization.Get("선택한 아이템을 {0}에 판매하시겠습니까?"), GetCost_SelectSell());
		MessageboxYesNo.Play (string.Empty, cc, Localization.Get("예"), SelectSell_Yes, Localization.Get("아니오"), SelectSell_No);
	}

	/// <summary>
	/// Sends one sell request per selected code. Only the last one is sent with the
	/// "nui_inventory_reload" sender, so it can be told apart from the others. The list is cleared
	/// by SelectSell_Close only after all requests have been sent.
	/// </summary>
	void SelectSell_Yes()
	{
		for (int i = 0; i < SelectSellArr.Count; i++) {
			if(i == SelectSellArr.Count-1){
				Telrolin.LOOG ("last", SelectSellArr [i]);
				NetworkConnector.SendEquipSell (SelectSellArr [i], "nui_inventory_reload");
			}else{
				NetworkConnector.SendEquipSell (SelectSellArr [i], "nui_inventory");
			}
		}
		SelectSell_Close ();
	}

	void SelectSell_No()
	{
		SelectSell_Close ();
	}

	/// <summary>
	/// Sums Sell_Gold from the upgrade table at each selected item's current level, which is looked
	/// up from its grade and exp.
	/// </summary>
	int GetCost_SelectSell()
	{
		int sum = 0;
		for (int i = 0; i < SelectSellArr.Count; i++) {
			NetworkConnector.ItemInfo itm=cMyEquip.FindItem(SelectSellArr[i]);
			int lv = DB.Instance.GetLevel_EquipUpgrade (itm.Grade, itm.exp);
			DataBase.EquipmentUpgrade idx = DB.Instance.GetEquipUpgrade (itm.Grade, lv);
			sum += (int)idx.Sell_Gold.Value;
		}
		return sum;
	}
	
	public void DrawCost_SelectSell()
	{
		Telrolin.Find_UILabel (m_Mat, "New_Button_Select&Sell", "Image", "Label").text = GetCost_SelectSell() + "";
	}

	/// <summary>
	/// Hides the check marks on every item and pet icon under the container and clears isSelect on
	/// all of Inven. Pet isSelect flags are left unchanged.
	/// </summary>
	public void DeSelectAll_icon()
	{
		Transform container=Telrolin.FindTransform(m_Mat, "Panel_Inventory", "InvenBG", "Container");
		nui_click_invenItem[] array = container.GetComponentsInChildren<nui_click_invenItem>(true);
		for (int i = 0; i < array.Length; i++) {
			Telrolin.FindTransform(array[i].transform, "Selected_Check").gameObject.SetActive(false);
		}
		nui_click_invenPet[] array2 = container.GetComponentsInChildren<nui_click_invenPet>(true);
		for (int i = 0; i < array2.Length; i++) {
			Telrolin.FindTransform(array2[i].transform, "Selected_Check").gameObject.SetActive(false);
		}
		for(int i=0;i<NetworkConnector.Inven.Count;i++) {
			NetworkConnector.Inven[i].isSelect = false;
		}
	}

	/// <summary>
	/// Looks only at the page currently shown, as reported by GetInvenPage. The matching Inven
	/// entry is found by ItemCode, so its flag and SelectSellArr stay in step with the icon.
	/// </summary>
	public void SelectMany_icon(DataBase.Defines.EquipType equiptype)
	{
		//select many -------
		Transform grid = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "InvenBG", "GridBG"+GetInvenPage(), "Grid");
		nui_click_invenItem[] array = grid.GetComponentsInChildren<nui_click_invenItem>(true);
		for (int i = 0; i < array.Length; i++) {
			if(array[i].m_item.isEquiped)
				continue;
			if(equiptype != DataBase.Defines.GetEquipType(array[i].m_item.ItemId))
				continue;
			Telrolin.FindTransform(array[i].transform, "Selected_Check").gameObject.SetActive(true);
			foreach(NetworkConnector.ItemInfo inv in NetworkConnector.Inven)
			{
				if(array[i].m_item.ItemCode == inv.ItemCode)
				{
					inv.isSelect = true;
					if(!SelectSellArr.Contains(inv.ItemCode))
						SelectSellArr.Add(inv.ItemCode);
				}
			}
		}
	}

	/// <summary>
	/// Runs the enable pass on the filtered list, then sorts Inven again.
	/// </summary>
	public static void Enable_InvenItem_pre()
	{
		Telrolin.LOOG ("Enable_InvenItem_pre");
		Enable_InvenItem (itemlist, NetworkConnector.characterInfo.WeaponSlotCnt);
		cMyEquip.Sort (NetworkConnector.Inven);
	}

	/// <summary>
	/// Counts active and inactive items. When the active ones are fewer than max, it sends enable
	/// requests for up to min(max - active, inactive) inactive items, in list order. Example: max
	/// 25, 22 active and 5 inactive gives target 3. The first two are sent with an empty sender,
	/// the third with "Last", and the other two are left alone. If there are no inactive items, the
	/// target is 0 and nothing is sent.
	/// </summary>
	static void Enable_InvenItem(List<NetworkConnector.ItemInfo> arr, int max)
	{
		int active_cnt = 0;
		int enable_cnt = 0;
		for (int i = 0; i < arr.Count; i++) {
			if(arr[i].Active == 1)
				active_cnt += 1;
			if(arr[i].Active == 0)
				enable_cnt += 1;
		}
		if (active_cnt < max) {
			int target = max-active_cnt;
			if(enable_cnt<target)
				target = enable_cnt;
			
			int cnt=0;
			for (int i = 0; i < arr.Count; i++) {
				if(arr[i].Active == 0)
				{
					cnt ++;
					if(cnt < target) {
						Telrolin.LOOG("desc:", arr[i].ItemCode, DB.Instance.GetItem_data(arr[i].ItemId).Desc, cnt, active_cnt, enable_cnt);
						NetworkConnector.SendSetEnableItem(arr[i].ItemCode, string.Empty);
					}else if(cnt == target){
						Telrolin.LOOG("desc:", arr[i].ItemCode, DB.Instance.GetItem_data(arr[i].ItemId).Desc, cnt, active_cnt, enable_cnt);
						Telrolin.LOOG("Last갱신");
						NetworkConnector.SendSetEnableItem(arr[i].ItemCode, "Last");
					}
				}
			}
		}		
	}

	/// <summary>
	/// Speed 1 plays the tab click animation forward, to show the tab as selected. StopTab uses
	/// speed -1 to play it in reverse.
	/// </summary>
	void PlayTab(Animation ani)
	{
		ani ["Ani_UI_TabClick"].speed = 1;
		ani.Play ();
	}
	void StopTab(Animation ani)
	{
		ani ["Ani_UI_TabClick"].speed = -1;
		ani.Play ();
	}	

	/// <summary>
	/// Exactly one tab animation plays forward and the other two reverse. Leaving SelectSell closes
	/// it first, so selections are cleared before the mode changes. The batch-sale button is shown
	/// only on this tab, by scale, while the other tabs scale it to zero.
	/// </summary>
	public void Press_Tab_Equipment()
	{
		Animation ani = Telrolin.Find_Animation (m_Mat, "New_Equip_Tab", "AniRoot");
		ani.enabled = true;
		PlayTab (ani);
		ani = Telrolin.Find_Animation (m_Mat, "New_Pet_Tab", "AniRoot");
		ani.enabled = true;
		StopTab (ani);
		ani = Telrolin.Find_Animation (m_Mat, "New_Consume_Tab", "AniRoot");
		ani.enabled = true;
		StopTab (ani);
		if (Inven_mode == MODE.SelectSell) {
			SelectSell_Close();
		}
		Inven_mode = MODE.Normal;
		Reload_inven ();

		Telrolin.FindTransform (m_Mat, "New_Button_BatchSale").localScale = Vector3.one;
	}

	public void Press_Tab_Pet()
	{
		Animation ani = Telrolin.Find_Animation (m_Mat, "New_Equip_Tab", "AniRoot");
		ani.enabled = true;
		StopTab (ani);
		ani = Telrolin.Find_Animation (m_Mat, "New_Pet_Tab", "AniRoot");
		ani.enabled = true;
		PlayTab (ani);
		ani = Telrolin.Find_Animation (m_Mat, "New_Consume_Tab", "AniRoot");
		ani.enabled = true;
		StopTab (ani);
		if (Inven_mode == MODE.SelectSell) {
			SelectSell_Close();
		}
		Inven_mode = MODE.PetNormal;
		Reload_inven ();
		Telrolin.FindTransform (m_Mat, "New_Button_BatchSale").localScale = Vector3.zero;
	}

	public void Press_Tab_Consume()
	{
		Telrolin.LOOG ("Press_Tab_Consume");
		Animation ani = Telrolin.Find_Animation (m_Mat, "New_Equip_Tab", "AniRoot");
		ani.enabled = true;
		StopTab (ani);
		ani = Telrolin.Find_Animation (m_Mat, "New_Pet_Tab", "AniRoot");
		ani.enabled = true;
		StopTab (ani);
		ani = Telrolin.Find_Animation (m_Mat, "New_Consume_Tab", "AniRoot");
		ani.enabled = true;
		PlayTab (ani);
		if (Inven_mode == MODE.SelectSell) {
			SelectSell_Close();
		}
		Inven_mode = MODE.Consume;
		Reload_inven ();
		Telrolin.FindTransform (m_Mat, "New_Button_BatchSale").localScale = Vector3.zero;
	}

	/// <summary>
	/// Both parameters go unused. Each reply refreshes the gold display and asks the server for the
	/// item list again.
	/// </summary>
	public void RecvEquipSell(ulong itmCode, bool reload)
	{
		if(cGUILobby.GetThis())
			cGUILobby.GetThis().ReloadGold();
		
		NetworkConnector.Instance.SendGetItemList("nui_inventory");
	}

	/// <summary>
	/// Shows the player's stats with at most two decimal places, for example 12.5 or 30.
	/// </summary>
	public void DrawStatus()
	{
		Telrolin.Find_UILabel (m_Mat, "UserView", "Status", "Label_Attack","num").text = string.Format("{0:0.##}",	Player.sThis.m_attack);
		Telrolin.Find_UILabel (m_Mat, "UserView", "Status", "Label_Defence","num").text = string.Format("{0:0.##}", Player.sThis.m_defence);
		Telrolin.Find_UILabel (m_Mat, "UserView", "Status", "Label_Vitality","num").text = string.Format("{0:0.##}",	Player.sThis.m_health_max);
		Telrolin.Find_UILabel (m_Mat, "UserView", "Status", "Label_Energy","num").text = string.Format("{0:0.##}",	Player.sThis.m_energy_max);
	}

	/// <summary>
	/// While the unlock effect object exists, Update ignores input.
	/// </summary>
	GameObject eff_unlock;
	void Update()
	{
		if (isVisible() == false)
			return;
		if (eff_unlock != null)
			return;

		// A press counts only if a ray from the NUI camera hits the pick layer, which is where
		// Open_post put the hitbox.
		if (Telrolin.MouseBtnDown ())
		{
			Ray rayLightSpace= LobbyCam.sThis.camera.ScreenPointToRay(Input.mousePosition);
			Ray ray = Telrolin.NUI_Camera().ScreenPointToRay(Input.mousePosition);

			RaycastHit hitInfo;

			if (Telrolin.NUI_Camera() && Physics.Raycast(ray, out hitInfo, float.MaxValue, 1 << LayerMask.NameToLayer("PickObj")))
			{
				bak_mousePos = Input.mousePosition;
				mousedown = true;
				bak_mousePressTime = Time.time;
			}						
		}

		// A release counts as a swipe when the normalized distance is over 0.08 and the press
		// lasted under 0.4 seconds. All pages are hidden first, then only the page being left and
		// the target page are shown.
		if (Telrolin.MouseBtnUp ()) {
			if (mousedown) {
				float len = Vector3.Distance (Telrolin.mousePosRate (Input.mousePosition), Telrolin.mousePosRate (bak_mousePos));
				if (len > 0.08f) {
					if (Time.time - bak_mousePressTime < 0.4f) {
						if (gridBG == null) {
							gridBG = new Transform[5];
							for (int i = 0; i < 5; i++) {
								gridBG [i] = Telrolin.FindTransform (scrollview, "GridBG" + i);
							}
						}
						for (int i = 0; i < 5; i++) {
							gridBG [i].gameObject.SetActive (false);
						}

						// A drag to the left moves forward one page and a drag to the right moves
						// back. Page 4 moving forward and page 0 moving back stay where they are.
						// Example: on page 1 a left swipe sets the target to -940 and shows pages
						// 1 and 2.
						float var = Input.mousePosition.x - bak_mousePos.x;
						if (var < 0) {
							if (GetInvenPage () == 0) {
								spring.target = new Vector3 (-xx, 0, 0);
								gridBG [0].gameObject.SetActive (true);
								gridBG [1].gameObject.SetActive (true);
								SetIndicator (1);
							} else if (GetInvenPage () == 1) {
								spring.target = new Vector3 (-xx * 2, 0, 0);
								gridBG [1].gameObject.SetActive (true);
								gridBG [2].gameObject.SetActive (true);
								SetIndicator (2);
							} else if (GetInvenPage () == 2) {
								spring.target = new Vector3 (-xx * 3, 0, 0);
								gridBG [2].gameObject.SetActive (true);
								gridBG [3].gameObject.SetActive (true);
								SetIndicator (3);
							} else {
								spring.target = new Vector3 (-xx * 4, 0, 0);
								gridBG [3].gameObject.SetActive (true);
								gridBG [4].gameObject.SetActive (true);
								SetIndicator (4);
							}
						} else {
							if (GetInvenPage () == 4) {
								spring.target = new Vector3 (-xx * 3, 0, 0);
								gridBG [4].gameObject.SetActive (true);
								gridBG [3].gameObject.SetActive (true);
								SetIndicator (3);
							} else if (GetInvenPage () == 3) {
								spring.target = new Vector3 (-xx * 2, 0, 0);
								gridBG [3].gameObject.SetActive (true);
								gridBG [2].gameObject.SetActive (true);
								SetIndicator (2);
							} else if (GetInvenPage () == 2) {
								spring.target = new Vector3 (-xx, 0, 0);
								gridBG [2].gameObject.SetActive (true);
								gridBG [1].gameObject.SetActive (true);
								SetIndicator (1);
							} else {
								spring.target = new Vector3 (0, 0, 0);
								gridBG [1].gameObject.SetActive (true);
								gridBG [0].gameObject.SetActive (true);
								SetIndicator (0);
							}
						}
						spring.enabled = true;
					}
				}
			}
			mousedown = false;
		}
	}

	/// <summary>
	/// Reads the page from the spring target, so it gives the page being moved to even while the
	/// spring is still moving. Any x that is not an exact multiple of -xx counts as page 0. The
	/// first call caches the SpringPosition.
	/// </summary>
	int GetInvenPage()
	{
		if (spring == null)
			spring = scrollview.GetComponent<SpringPosition> ();
		if (spring.target.x == 0)
			return 0;
		if (spring.target.x == -xx)
			return 1;
		if (spring.target.x == -xx * 2)
			return 2;
		if (spring.target.x == -xx * 3)
			return 3;
		if (spring.target.x == -xx * 4)
			return 4;
		return 0;
	}

	/// <summary>
	/// Sets the Animator "Select" bool true on the bag at idx only. The bags are looked up once.
	/// </summary>
	void SetIndicator(int idx)
	{
		Transform grid = Telrolin.FindTransform (m_Mat, "Panel_Inventory", "Grid" );
		if (bags == null) {
			bags = new Transform[5];
			for (int i = 0; i < 5; i++) {
				bags [i] = Telrolin.FindTransform (grid, "Inven_Bag" + i);
			}
		}
		for (int i = 0; i < 5; i++) {
			if(i == idx){
				bags [i].GetComponent<Animator> ().SetBool("Select", true);
			}else{
				bags [i].GetComponent<Animator> ().SetBool("Select", false);
			}
		}
	}

	/// <summary>
	/// Jumps back to page 0. It relies on spring having been cached already, which the open
	/// coroutines do through GetInvenPage.
	/// </summary>
	public void Reset_indicator ()
	{
		if (gridBG == null) {
			gridBG = new Transform[5];
			for (int i = 0; i < 5; i++) {
				gridBG [i] = Telrolin.FindTransform (scrollview, "GridBG" + i);
			}
		}
		spring.target = new Vector3( 0, 0, 0);
		gridBG [1].gameObject.SetActive (true);
		gridBG [0].gameObject.SetActive (true);
		SetIndicator (0);
		spring.enabled = true;
	}

	/// <summary>
	/// Passes the item to the player method for its equip type, then redraws. Reload_inven still
	/// runs when there is no player.
	/// </summary>
	public void DoEquip(NetworkConnector.ItemInfo iminfo)
	{
		if(Player.sThis != null) {
			switch(DataBase.Defines.GetEquipType(iminfo.ItemId)) {
			case DataBase.Defines.EquipType.Weapon:
				Player.sThis.changeRightWeapon(iminfo);
				break;
			case DataBase.Defines.EquipType.Armor:
				Player.sThis.changeCloth(iminfo);
				break;
			case DataBase.Defines.EquipType.Necklace:
				Player.sThis.changeNecklace(iminfo);
				break;
			case DataBase.Defines.EquipType.Ring:
				Player.sThis.changeRing(iminfo);
				break;
			case DataBase.Defines.EquipType.Bracelets:
				Player.sThis.changeBracelets(iminfo);
				break;
			case DataBase.Defines.EquipType.Charm:
				Player.sThis.changeCharm(iminfo);
				break;
			}
		}
		Reload_inven ();
	}

	/// <summary>
	/// Clears the flag and removes the item from EquipItems before telling the player, so the
	/// redraw no longer finds it equipped.
	/// </summary>
	public void DoUnEquip(NetworkConnector.ItemInfo iminfo)
	{
		iminfo.isEquiped = false;
		NetworkConnector.EquipItems.Remove(iminfo);
		Player.sThis.unEquip (iminfo);
		Reload_inven ();
	}



	/// <summary>
	/// Only an active equipment item toggles. Its icon is animated into or out of the upgrade
	/// panel, starting from the slot's world position.
	/// </summary>
	public void SelectEquipUpgrade_Add(Transform mat, NetworkConnector.ItemInfo itm)
	{
		if(itm.Active == 1 && cMyEquip.isEquipItem(itm.ItemId)){
		    itm.isSelect = !itm.isSelect;
			if(itm.isSelect){
				StartCoroutine(nui_EquipUpgrade.sThis.move_AddIcon(itm, mat.position));
			}else{
				StartCoroutine(nui_EquipUpgrade.sThis.move_RemoveIcon(itm, mat.position));
			}
		    Telrolin.FindTransform(mat, "Selected_Check").gameObject.SetActive(itm.isSelect);
		}
	}
	
	/// <summary>
	/// Single choice: every selection is cleared first, then this item alone is marked.
	/// </summary>
	public void SelectUpStar_Add(Transform mat, NetworkConnector.ItemInfo itm)
	{
		DeSelectAll_icon ();
		if(itm.Active == 1 && cMyEquip.isEquipItem(itm.ItemId)){
		    itm.isSelect = true;
		    Telrolin.FindTransform(mat, "Selected_Check").gameObject.SetActive(itm.isSelect);
		}
	}

	/// <summary>
	/// Same slot mapping as DrawInven, but over petInfo. Item icons and all lock overlays are
	/// hidden, and the label shows only the pet count.
	/// </summary>
	void DrawInven_Pet()
	{
		for(int i=0;i<5;i++)
		{
			Transform GridBG = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "InvenBG", "GridBG" + i, "Grid");
			int cnt=0;
			for(int idx = 0; idx < GridBG.childCount; idx++)
			{
				cnt = idx + i * 20;
				Transform item = GridBG.GetChild(idx);
				nui_click_invenPet invenpet= Telrolin.Find<nui_click_invenPet>(item);
				nui_click_invenItem invenitem = Telrolin.Find<nui_click_invenItem>(item);
				if (invenitem) {
					invenitem.gameObject.SetActive(false);
				}
				if (cnt <= NetworkConnector.petInfo.Count - 1)  {
					if (invenpet == null) {
						GameObject obj = NGUITools.AddChild (item.gameObject, cGUI.sThis.Icon_Pet);
						DrawItemIcon_Pet (obj.transform, NetworkConnector.petInfo [cnt]);
					} else {
						invenpet.gameObject.SetActive (true);
						DrawItemIcon_Pet (invenpet.transform, NetworkConnector.petInfo [cnt]);
					}
				} else {
					if(invenpet)
						invenpet.gameObject.SetActive (false);
					
				}
			}
			Transform lock1 = Telrolin.FindTransform(GridBG.parent, "Lock_inven1");
			if (lock1) {
				lock1.gameObject.SetActive (false);
			}
			Transform lock2 = Telrolin.FindTransform(GridBG.parent, "Lock_inven2");
			if (lock2) {
				lock2.gameObject.SetActive (false);
			}			    
			Transform lock3 = Telrolin.FindTransform(GridBG.parent, "Lock_inven3");
			if (lock3) {
				lock3.gameObject.SetActive (false);
			}			
			Transform lock4 = Telrolin.FindTransform(GridBG.parent, "Lock_inven4");
			if (lock4) {
				lock4.gameObject.SetActive (false);
			}		    
			
		}
		Telrolin.Find_UILabel(m_Mat, "InventorySize", "Label").text = string.Format("{0}", NetworkConnector.petInfo.Count);
	}

	/// <summary>
	/// On first use the sprite is set to 74 by 74, and the click component and trigger collider are
	/// added. The inner Icon's drag, collider and button are switched off, so clicks reach only the
	/// outer collider. The equipped tag is hidden when the icon sits in the Equip_Pet slot.
	/// </summary>
	void DrawItemIcon_Pet(Transform mat, NetworkConnector.PetInfo petinfo)
	{
		mat.localPosition = Vector3.zero;
		Telrolin.Icon_Pet2 (mat, petinfo, 50);

		nui_click_invenPet clickinv = null;
		if (mat.gameObject.GetComponent<nui_click_invenPet> () == null) {
			UISprite sprite = mat.GetComponent<UISprite> ();
			sprite.width = 74;
			sprite.height = 74;
			
			clickinv = mat.gameObject.AddComponent<nui_click_invenPet> ();
			clickinv.m_pet = petinfo;
			
			BoxCollider col = mat.gameObject.AddComponent<BoxCollider> ();
			col.isTrigger = true;
			col.size = new Vector3 (sprite.localSize.x, sprite.localSize.y, 1);

			Transform tr = Telrolin.FindTransform (mat, "Icon");
			tr.GetComponent<UIDragScrollView>().enabled = false;
			tr.collider.enabled = false;
			tr.GetComponent<UIButton>().enabled = false;
				
			sprite.width = (int)sprite.localSize.x;
			sprite.height = (int)sprite.localSize.y;
			
			clickinv.NewTag = Telrolin.Find_UISprite (mat, "NewTag");
			clickinv.Selected_Check = Telrolin.Find_UISprite (mat, "Selected_Check");
		} else {
			clickinv = mat.gameObject.GetComponent<nui_click_invenPet> ();
			clickinv.m_pet = petinfo;
		}

		UISprite equiped =Telrolin.Find_UISprite (mat, "Tag_Equipped");
		if(nui_SelectPet.isEquipedPet(petinfo.PetCode)  && mat.parent.name != "Equip_Pet"){
			equiped.depth = 55;
			equiped.gameObject.SetActive (true);
		} else {
			equiped.gameObject.SetActive (false);
		}

		if (petinfo.isNew) {
			clickinv.NewTag.gameObject.SetActive (true);
			clickinv.NewTag.depth = 55;
		} else {
			clickinv.NewTag.gameObject.SetActive (false);
		}
		clickinv.Selected_Check.gameObject.SetActive (petinfo.isSelect);
	}

	/// <summary>
	/// Lists star-upgrade materials for the pet in nui_UpStarPet: same ItemId, Star and Grade, a
	/// different PetCode and not equipped. The grid reuses existing pet icons and does not create
	/// new ones.
	/// </summary>
	void DrawInven_PetUpStar()
	{
		if (petlist == null)
			petlist = new List<NetworkConnector.PetInfo>();
		petlist.Clear ();

		for (int i = 0; i < NetworkConnector.petInfo.Count; i++) {
            if (nui_UpStarPet.sThis.m_petinfo.ItemId == NetworkConnector.petInfo[i].ItemId &&
                nui_UpStarPet.sThis.m_petinfo.PetCode != NetworkConnector.petInfo[i].PetCode &&
                nui_UpStarPet.sThis.m_petinfo.Star == NetworkConnector.petInfo[i].Star &&
                nui_UpStarPet.sThis.m_petinfo.Grade == NetworkConnector.petInfo[i].Grade &&
                nui_SelectPet.isEquipedPet(NetworkConnector.petInfo[i].PetCode) == false) {
                petlist.Add(NetworkConnector.petInfo[i]);
			}
		}

		for(int i=0;i<5;i++)
		{
			Transform GridBG = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "InvenBG", "GridBG" + i, "Grid");
			int cnt=0;
			for(int idx = 0; idx < GridBG.childCount; idx++)
			{
				cnt = idx + i * 20;
				Transform item = GridBG.GetChild(idx);
				nui_click_invenPet invenpet= Telrolin.Find<nui_click_invenPet>(item);
				nui_click_invenItem invenitem = Telrolin.Find<nui_click_invenItem>(item);
				if (invenitem) {
					invenitem.gameObject.SetActive(false);
				}
				if (cnt <= petlist.Count - 1) {										
					invenpet.gameObject.SetActive (true);
					DrawItemIcon_Pet (invenpet.transform, petlist [cnt]);
				} else {
					if(invenpet)
						invenpet.gameObject.SetActive (false);
				}
			}
			Transform lock1 = Telrolin.FindTransform(GridBG.parent, "Lock_inven1");
			if (lock1) {
				lock1.gameObject.SetActive (false);
			}
			Transform lock2 = Telrolin.FindTransform(GridBG.parent, "Lock_inven2");
			if (lock2) {
				lock2.gameObject.SetActive (false);
			}			    
			Transform lock3 = Telrolin.FindTransform(GridBG.parent, "Lock_inven3");
			if (lock3) {
				lock3.gameObject.SetActive (false);
			}			
			Transform lock4 = Telrolin.FindTransform(GridBG.parent, "Lock_inven4");
			if (lock4) {
				lock4.gameObject.SetActive (false);
			}		    
			
		}
		Telrolin.Find_UILabel(m_Mat, "InventorySize", "Label").text = string.Format("{0}", petlist.Count);
	}

	/// <summary>
	/// addInven_mat is set only by PressAddInvens, so before that first call this returns false.
	/// </summary>
	public static bool isOpen_AddInven()
	{
		if (sThis.addInven_mat == null)
			return false;
		return sThis.addInven_mat.gameObject.activeSelf;
	}

	public Transform addInven_mat;
	public void PressAddInvens()
	{
		addInven_mat = Telrolin.FindTransform (transform, "Pop_BuyWindow_UseGem");
		cGUI.YesNoBox (string.Empty, Localization.Get("BuyItemSlot"), "gem", "20", AddInvensYes, "No", AddInvensNo);
	}
	
	/// <summary>
	/// The yes/no box is closed first. The item's data string is split on '|', and field 5 is read
	/// as the gem cost. If the player has fewer gems, a message is shown and nothing is sent.
	/// </summary>
	public void AddInvensYes()
	{
		cGUI.YesNoBox_Close ();

		int targetItemID = 402050101;
		byte count = 1;
		int pos = 0;
		int ActiveCnt = 0;
		string sender = "AddInvens";


		DataBase.Item item_data = DB.Instance.GetItem_data(targetItemID);
		string [] data = item_data.Value.Value.Split('|');
		int cost_gem = int.Parse(data[5]);
		if (cPlayerBox.sThis.gem < cost_gem) {
			if(cGUI.sThis)
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
			return;
		}
		NetworkConnector.SendUseInstantItem(targetItemID, count, pos, ActiveCnt, sender);
	}

	public void AddInvensNo()
	{
		Close_AddInvens ();
	}

	/// <summary>
	/// Plays the unlock effect on firstLock and moves it under that lock's parent, then redraws,
	/// which recomputes the locks and firstLock. Until the effect object is destroyed, eff_unlock
	/// blocks swipes in Update.
	/// </summary>
	public void RecvAddInvens()
	{
		eff_unlock = cEffectBox.sThis.DrawEffectIndex (127, firstLock, firstLock, 2.2f, true);
		eff_unlock.transform.localPosition = Vector3.zero;
		eff_unlock.transform.localScale = Vector3.one;
		eff_unlock.transform.parent = firstLock.parent;
		Reload_inven ();
		Close_AddInvens();
	}
	
	public void Close_AddInvens()
	{
		addInven_mat.gameObject.SetActive(false);
	}

	/// <summary>
	/// Overwrites the shared itemlist with consumables, so the equipment list is rebuilt on the
	/// next equipment reload. Every icon is hidden first, and only the slots that hold an item are
	/// shown again. All locks are hidden and firstLock is cleared.
	/// </summary>
	void DrawInven_Consume()
	{
		if (itemlist == null)
			itemlist = new List<NetworkConnector.ItemInfo> ();
		itemlist.Clear ();
		
		for (int i = 0; i < NetworkConnector.Inven.Count; i++) {
			if (cMyEquip.isConsume (NetworkConnector.Inven [i].ItemId)) {
				itemlist.Add (NetworkConnector.Inven [i]);
			}
		}
		
		firstLock = null;
		
		for(int i=0;i<5;i++)
		{
			Transform GridBG = Telrolin.FindTransform(m_Mat, "Panel_Inventory", "InvenBG", "GridBG" + i, "Grid");
			int cnt=0;
			for(int idx = 0; idx < GridBG.childCount; idx++)
			{
				cnt = idx + i * 20;
				Transform item = GridBG.GetChild(idx);
				nui_click_invenItem invenitm = Telrolin.Find<nui_click_invenItem>(item);
				nui_click_invenPet invenpet = Telrolin.Find<nui_click_invenPet>(item);
				if (invenitm) {
					invenitm.gameObject.SetActive(false);
				}
				if (invenpet) {
					invenpet.gameObject.SetActive(false);
				}
				if (cnt <= itemlist.Count - 1) {
					if (invenitm == null) {
						GameObject obj = NGUITools.AddChild (item.gameObject, cGUI.sThis.Icon_normal);
						DrawItemIcon_consume (obj.transform, itemlist [cnt]);
					} else {
						invenitm.gameObject.SetActive (true);
						DrawItemIcon_consume (invenitm.transform, itemlist [cnt]);
					}
				} else {
					if(invenitm)
						invenitm.gameObject.SetActive (false);
				}
			}
			Transform lock1 = Telrolin.FindTransform(GridBG.parent, "Lock_inven1");
			if (lock1) {
				lock1.gameObject.SetActive (false);
			}
			lock1 = Telrolin.FindTransform(GridBG.parent, "Lock_inven2");
			if (lock1) {
				lock1.gameObject.SetActive (false);
			}
			lock1 = Telrolin.FindTransform(GridBG.parent, "Lock_inven3");
			if (lock1) {
				lock1.gameObject.SetActive (false);
			}
			lock1 = Telrolin.FindTransform(GridBG.parent, "Lock_inven4");
			if (lock1) {
				lock1.gameObject.SetActive (false);
			}
		}
		Telrolin.Find_UILabel(m_Mat, "InventorySize", "Label").text = string.Format("{0}", itemlist.Count);
	}

	/// <summary>
	/// Same reuse pattern as DrawItemIcon, but with the consumable icon and no warning or level
	/// label.
	/// </summary>
	void DrawItemIcon_consume(Transform mat, NetworkConnector.ItemInfo itminfo)
	{
		mat.localPosition = Vector3.zero;
		Telrolin.Icon_Normal_consume (mat, itminfo, 50);

		nui_click_invenItem clickinv = null;
		if (mat.gameObject.GetComponent<nui_click_invenItem> () == null) {
			UISprite sprite=mat.GetComponent<UISprite>();
			
			clickinv = mat.gameObject.AddComponent<nui_click_invenItem>();
			clickinv.m_item = itminfo;
	
			BoxCollider col = mat.gameObject.AddComponent<BoxCollider>();
			col.isTrigger=true;
			col.size = new Vector3(sprite.localSize.x, sprite.localSize.y, 1);

			clickinv.NewTag = Telrolin.Find_UISprite(mat, "NewTag");
			clickinv.InsufficientWarning = Telrolin.Find_UILabel(mat, "InsufficientWarning");
			clickinv.Selected_Check = Telrolin.Find_UISprite(mat, "Selected_Check");
		} else {
			clickinv = mat.gameObject.GetComponent<nui_click_invenItem>();
			clickinv.m_item = itminfo;
		}
		if(itminfo.isNew){
			clickinv.NewTag.gameObject.SetActive(true);
			clickinv.NewTag.depth = 55;
		}
		else{
			clickinv.NewTag.gameObject.SetActive(false);
		}

		clickinv.Selected_Check.gameObject.SetActive (itminfo.isSelect);
	}
}
