/*
 * Runs the inventory's item comparison popup and its star-upgrade sub-popup in an NGUI lobby. An
 * open call finds the popup root, stores it in m_Mat, and fills up to two cards, Compare_Equipped
 * and Compare_Selected. The equipped card shows whatever is equipped in the same equip type; the
 * selected card shows the chosen item. Each card carries stats with color tags, stars, a level
 * bar, a price and action buttons. Each card's CardItem keeps the item it shows, and Card_L and
 * Card_R read that back, so the equip, unequip, sell, trash and upgrade handlers act on the last
 * drawn data. Sell, delete and star compose requests go to NetworkConnector, and the matching Recv
 * methods update inventory and UI when the reply comes back, while the star-upgrade flow shrinks
 * the popup to zero scale and keeps the inventory in EquipUpStar mode until Close_Upgrade_Star
 * restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using ItemInfo = NetworkConnector.ItemInfo;

/// <summary>
/// Awake registers one instance in sThis for other screens to call into. The static helpers draw
/// under the root Transform they are given and use no instance state.
/// </summary>
public class nGUIPop_Compare : MonoBehaviour
{
	/// <summary>
	/// Root of the comparison popup. Each open or reload call looks it up again under
	/// Lobby_Inventory. Until one of those calls has run it may be null, which isVisible, DoEquip,
	/// DoUnEquip and DoTrash check for.
	/// </summary>
	public Transform m_Mat;
	
	/// <summary>
	/// Set in Awake. It remains null until an instance has woken, which is why isVisible tests it
	/// first.
	/// </summary>
	public static nGUIPop_Compare sThis;
	
	/// <summary>
	/// Sell price of the item last drawn on the selected card; DrawSelect_PopCompare writes it and
	/// DoSell shows it in its confirmation text.
	/// </summary>
	private int sellPrice;
	
	/// <summary>
	/// Root of the Pop_AddStar sub-popup, found when the star upgrade opens. isOpenUpgradeStar and
	/// the close coroutine test it before use because it stays null until that first open.
	/// </summary>
	public Transform Upgrade_Star_Mat;
	/// <summary>
	/// Item whose star is being raised. It is taken from the card whose button opened the upgrade,
	/// and its ItemCode is the target in SendEquipCompose.
	/// </summary>
	public ItemInfo UpgradeStar_item;
	/// <summary>
	/// Material item picked through Select_UpItem. Press_UpgradeStar_Yes refuses to send while it
	/// is null, and each new upgrade open clears it.
	/// </summary>
	private ItemInfo UpgradeStar_souce_item;
	
	// 승급대기 상태에서 액션 버튼 점멸 방지
	private bool isBtnE_hide;
	/// <summary>
	/// Set by HideEffectButton and cleared by unHideEffectButton, which re-shows the selected
	/// card's AddStar button only while this is true.
	/// </summary>
	private bool isBtnS_hide;
	
	
	// ==============================================================================
	public bool isUpgrading_StarEquip;
	/// <summary>
	/// Star count of UpgradeStar_item at the moment the compose request is sent; RecvEquipUpStar
	/// treats an unchanged star in the reply as a failed compose.
	/// </summary>
	private int Upgrading_Equip_Star_bak;
	
	// ---------------------------------------------------------------------- //
	void Awake()
	{
		// Last instance to wake wins; nothing here clears sThis when the object is destroyed.
		sThis = this;
	}
	
	/// <summary>
	/// True only when the instance, its popup root and the root's own active flag all exist and are
	/// set; a parent being inactive does not make this false, because activeSelf ignores parents.
	/// </summary>
	public static bool isVisible()
	{
		if (sThis == null)
			return false;
		if (sThis.m_Mat == null)
			return false;
		return sThis.m_Mat.gameObject.gameObject.activeSelf;
	}
	
	// 장착한 아이템 비교 팝업
	public void Open_Lobby_Pop_Compare(ItemInfo iminfo)
	{
		// Both open methods begin the same way: locate the popup, hide it and both cards, and
		// start the background coroutine. The popup is then shown again only if there is something
		// to draw.
		m_Mat = Telrolin.FindTransform(transform, new string[] {"Lobby_Inventory", "Lobby_Pop_Compare_mod"});
		m_Mat.gameObject.SetActive(false);
		// The coroutine runs on this component, so it still proceeds while m_Mat is inactive and
		// sets the background one frame later.
		StartCoroutine(DrawCardBG());
		
		Transform compEquip = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Equipped"});
		compEquip.gameObject.SetActive(false);
		
		Transform compselect = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Selected"});
		compselect.gameObject.SetActive(false);
		
		// The popup appears only when the item is currently equipped; otherwise it stays hidden
		// after the reset above.
		if ( cMyEquip.isEquipItem((int)iminfo.ItemId) )
		{
			m_Mat.gameObject.SetActive(true);
			// The equipped item is drawn into the Compare_Selected card, passed in the compEquip
			// slot. Compare_Equipped stays inactive, so DrawEquiped_PopCompare takes its button
			// branch for this card.
			DrawEquiped_PopCompare(iminfo, compselect, null);
			debug_log_iteminfo(iminfo);
		}
	}
	
	// 장착한 아이템 비교 인벤토리에서 장비 더블 터치 시, 장착한 아이템과 비교 팝업
	public void Open_Full_Pop_Compare(ItemInfo slotitem)
	{
		// Used from the inventory: shows the equipped item of the same type on the left card and
		// the chosen slot item on the right card.
		m_Mat = Telrolin.FindTransform(transform, new string[] {"Lobby_Inventory", "Lobby_Pop_Compare_mod"});
		m_Mat.gameObject.SetActive(false);
		StartCoroutine(DrawCardBG());
		
		Transform compEquip = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Equipped"});
		compEquip.gameObject.SetActive(false);
		
		Transform compselect = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Selected"});
		compselect.gameObject.SetActive(false);
		
		
		// A null item leaves the whole popup hidden, but the tutorial check below still runs.
		if (slotitem != null)
		{
			m_Mat.gameObject.SetActive(true);
			Telrolin.LOOG("Open_Full_Pop_Compare", slotitem.m_icon, m_Mat.name);
			// The left card is drawn first; if nothing of this equip type is equipped, it switches
			// Compare_Equipped back off and only the right card remains.
			DrawEquiped_PopCompare(slotitem, compEquip, compselect);
			// Because Compare_Equipped is active here whenever an item of that type is equipped,
			// the left card's button block in DrawEquiped_PopCompare is skipped and its buttons
			// keep their previous state.
			DrawSelect_PopCompare(slotitem, compEquip, compselect);
			debug_log_iteminfo(slotitem);
		}
		// Opening the full comparison closes any open tutorial panel.
		if (nui_tutorial.isOpen())
			nui_tutorial.sThis.Close();
	}
	
	// 팝업 리로딩
	public void Reload_Pop_Compare(ItemInfo slotitem)
	{
		// Redraws the popup after the inventory changed, using the items the cards' CardItem
		// components still hold from the previous draw. The card active flags decide which layout
		// to rebuild.
		m_Mat = Telrolin.FindTransform(transform, new string[] {"Lobby_Inventory", "Lobby_Pop_Compare_mod"});
		m_Mat.gameObject.SetActive(false);
		
		Transform compEquip = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Equipped"});
		Transform compselect = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Selected"});
		
		// These hold the last drawn items even when a card is inactive, so they can be stale or
		// null from an earlier open.
		ItemInfo iminfoL = compEquip.GetComponent<CardItem>().svitem;
		ItemInfo iminfoR = compselect.GetComponent<CardItem>().svitem;
		
		
		if (slotitem != null)
		{
			m_Mat.gameObject.SetActive(true);
			// 착용했던 장비가 없는경우
			if (iminfoR != null && !compEquip.gameObject.activeSelf && slotitem.isEquiped)
			{
				// Right card only, left off, and the new item is equipped: this is the single-card
				// equipped view, so the right card's cached item is drawn again in that layout.
				DrawEquiped_PopCompare(iminfoR, compselect, null);
			}
			// 착용했던 장비가 있을경우 && 2개 둘다 켜져있을경우
			else if (iminfoR != null && compEquip.gameObject.activeSelf && compselect.gameObject.activeSelf)
			{
				// Both cards are showing: the full two-card comparison is rebuilt for the new
				// item.
				Open_Full_Pop_Compare(slotitem);
			}
			// 착용했던 장비가 있을경우 && 장비만 켜져 있는경우!!
			else if (iminfoR != null && compselect.gameObject.activeSelf && !slotitem.isEquiped)
			{
				// Only the right card is showing and the new item is not equipped: the full
				// comparison is opened for it, which may add a left card if something of that type
				// is equipped.
				Open_Full_Pop_Compare(slotitem);
			}
		}
	}
	
	public void Close_Lobby_Pop_Compare()
	{
		// Only deactivates the popup root. The CardItem data stays, so the Recv handlers can still
		// read Card_R after closing.
		Transform nGUIPop_Compare = Telrolin.FindTransform(transform, new string[] {"Lobby_Inventory", "Lobby_Pop_Compare_mod"});
		nGUIPop_Compare.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Item last stored on the Compare_Equipped card; relies on m_Mat having been found by an open
	/// call.
	/// </summary>
	public ItemInfo Card_L()
	{
		Transform compEquip = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Equipped"});
		ItemInfo iminfoL = compEquip.GetComponent<CardItem>().svitem;
		
		return iminfoL;
	}
	
	/// <summary>
	/// Item last stored on the Compare_Selected card. DoEquip, DoUnEquip, SellYes and TrashYes all
	/// act on it.
	/// </summary>
	public ItemInfo Card_R()
	{
		Transform compselect = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Selected"});
		ItemInfo iminfoR = compselect.GetComponent<CardItem>().svitem;
		
		return iminfoR;
	}
	
	/// <summary>
	/// Checks the left card first, so when both cards hold equipped items the left one is returned;
	/// null when neither does.
	/// </summary>
	public ItemInfo FindEquiped_Card()
	{
		ItemInfo card = Card_L();
		if ( card != null && card.isEquiped )
			return card;
		
		card = Card_R();
		if ( card != null && card.isEquiped )
			return card;
		
		return null;
	}
	
	/// <summary>
	/// Fills a card with the equipped item that shares svitem's equip type and compares its base
	/// stat against svitem. The action buttons are set only when Compare_Equipped is inactive.
	/// </summary>
	public void DrawEquiped_PopCompare(ItemInfo svitem, Transform compEquip, Transform compselect)
	{
		Telrolin.LOOG("DrawEquiped_PopCompare", svitem);
		// Activated before the lookup, so the early return below is the only path that leaves the
		// card hidden.
		compEquip.gameObject.SetActive(true);
		
		// The item to show is not svitem itself but whatever is equipped in svitem's equip type.
		Defines.EquipType type = Defines.GetEquipType((int)svitem.ItemId);
		ItemInfo EquipedItem = cMyEquip.GetEquipedFromType(type);
		if (EquipedItem == null)
		{
			compEquip.gameObject.SetActive(false);
			return;
		}
			
		// Storing the item on CardItem is what Card_L, Card_R and the Recv handlers later read
		// back.
		CardItem cardL = compEquip.GetComponent<CardItem>();
		cardL.svitem = EquipedItem;
		Item item = DB.Instance.GetItem_data((int)EquipedItem.ItemId);
		
		// 아이콘 세팅
		Transform Icon_normal = Telrolin.FindTransform(compEquip, new string[] {"Icon_normal"});
		Telrolin.Icon_Normal(Icon_normal, EquipedItem, 50, false);
		
		// 데이터 입력
		// 공격력 && 체력의 경우 - 도 표기를 해야함
		
		float comp_default = Defines.GetBaseAbility(svitem);
		float EQ_default = Defines.GetBaseAbility(EquipedItem);
		
		// The tag marks the equipped item's base stat relative to the compared item: equal gives
		// [ffffff], a stronger compared item gives [ff0000], and a weaker one gives [00ff00]. For
		// example, 120 against 100 equipped gives [ff0000].
		string color1 = "[00ff00]";
		if (comp_default == EQ_default)
			color1 = "[ffffff]";
		else if (comp_default > EQ_default)
			color1 = "[ff0000]";
		
		Transform Defaultstat = Telrolin.FindTransform(compEquip, new string[] {"Defaultstat"});
		Defines.AbilityType abtype = Defines.GetAbility(type);
		string Base = Defines.BaseAbExpression(abtype);
		// Percent abilities are stored as fractions and shown times 100 with up to two decimals,
		// e.g. 0.125 becomes "12.5%".
		if (Base == "%")
			Defaultstat.GetComponent<UILabel>().text = "[ffffff]" + abtype + " " + color1 + string.Format ("{0:0.##}", Defines.GetBaseAbility(EquipedItem) * 100) + Base;
		else
			Defaultstat.GetComponent<UILabel>().text = "[ffffff]" + abtype + " " + color1 + string.Format ("{0:0.##}", Defines.GetBaseAbility(EquipedItem)) + Base;
		Defaultstat.GetComponent<UILabel>().color = Color.white;
		
		Transform Addstat0 = Telrolin.FindTransform(Defaultstat, new string[] {"Addstat0"});
		Defines.EquipOpt EqOpt = Defines.EquipOpt.Attack;
		float EqOptValue = 0f;
		// ObtainSubStat fills the option type and value through ref; the starting Attack and 0 are
		// kept if it sets nothing, and a value of 0 or less leaves the sub-stat line empty.
		NGUI_EquipInvenItem.ObtainSubStat(
			EquipedItem,
			ref EqOpt,
			ref EqOptValue );
		
		if ( EqOptValue > 0f )
		{
			Base = Defines.EquipOptExpression(EqOpt);
			if (Base == "%")
				Addstat0.GetComponent<UILabel>().text = string.Format (
					"{0} {1:0.##}{2}",
					EqOpt,
					EqOptValue*100f,
					Base );
			else
				Addstat0.GetComponent<UILabel>().text = string.Format (
					"{0} {1:0.##}{2}",
					EqOpt,
					EqOptValue,
					Base );
			Addstat0.GetComponent<UILabel>().color = Color.white;
		}
		else
		{
			Addstat0.GetComponent<UILabel>().text = string.Empty;
		}
		
		// Star count drives both the grade tag sprite and the card color animation.
		DrawGrade(Telrolin.Find_UISprite(compEquip, new string[] {"GradeTag"}), EquipedItem.Star);
		DrawCardColor(compEquip, EquipedItem.Star);
		Telrolin.Find_UILabel(compEquip, new string[] { "ItemExp", "Label" }).text = "Max Lv." + DB.Instance.GetMaxLevel_EquipUpgrade(EquipedItem.Grade);
		
		Transform ItemName = Telrolin.FindTransform(compEquip, new string[]{"ItemName"});
		ItemName.GetComponent<UILabel>().text = (string)item.Name;
		Transform GradeStar = Telrolin.FindTransform(compEquip, new string[] {"GradeStar"});
		DrawStar(GradeStar, EquipedItem.Grade, EquipedItem.Star);
		
		// 옵션박스 출력
		DrawAddStat(compEquip, svitem, EquipedItem, false);
		// 옵션 이미지
		UnLockOption(compEquip, EquipedItem);
		
		// The level bar spans from the exp of the current level to the exp of the next one, e.g.
		// Prev 100, Next 200 and exp 150 give 0.5.
		int Prev = DB.Instance.GetPrevExp_EquipUpgrade(EquipedItem.Grade, EquipedItem.exp);
		int Next = DB.Instance.GetNextExp_EquipUpgrade(EquipedItem.Grade, EquipedItem.exp);
		
		Transform items = Telrolin.FindTransform(compEquip, new string[] { "ItemExp" } );
		items.GetComponent<UISlider>().value = Mathf.InverseLerp((float)Prev, (float)Next, (float)EquipedItem.exp);
		
		// Sell price comes from the upgrade table row for the item's grade and current level.
		int level = DB.Instance.GetLevel_EquipUpgrade(EquipedItem.Grade, EquipedItem.exp);
		DataBase.EquipmentUpgrade equipUpgrade = DB.Instance.GetEquipUpgrade(EquipedItem.Grade, level);
		
		Transform price = Telrolin.FindTransform(compEquip, new string[]{"Price"});
		price.GetComponent<UILabel>().text = string.Empty + equipUpgrade.Sell_Gold.Value;
		
		Telrolin.Find_UILabel(compEquip, new string[]{"GradeVal"}).text = string.Empty + level;
		
		Telrolin.LOOG("무기레벨", level, EquipedItem.Grade, EquipedItem.exp);
		
				
		// 장비 MAX 여부
		bool maxLevel = nui_EquipUpgrade.isMaxLevel(EquipedItem);
		// 장비 현재 MAX 여부
		bool isCurMaxLevel = nui_EquipUpgrade.isCurMaxLevel(EquipedItem);
		
		int MaxExp = DB.Instance.GetExpMaxStar_EquipUpgrade (EquipedItem.Grade, EquipedItem.Star);
		int MaxStar = DB.Instance.GetMaxStar_EquipUpgrade (EquipedItem.Grade);
		
		// 선택 장비 (compEquip) 비활성화 상태에 버튼 처리
		Transform compselect2 = Telrolin.FindTransform(m_Mat, new string[] {"Compare_Equipped"});
		if (compselect2.gameObject.activeSelf == false )
		{
			Telrolin.FindTransform(compEquip, new string[]{"Position_Button_upgrade"}).gameObject.SetActive(false);
			Telrolin.FindTransform(compEquip, new string[]{"Position_Button_AddStar"}).gameObject.SetActive(false);
			
			Telrolin.FindTransform(compEquip, new string[]{"Position_Button_sell"}).gameObject.SetActive(false);
			Telrolin.FindTransform(compEquip, new string[]{"Price"}).gameObject.SetActive(false);
			
			Telrolin.FindTransform(compEquip, new string[]{"Position_Button_equip"}).gameObject.SetActive(false);
			Telrolin.FindTransform(compEquip, new string[]{"Position_Button_unequip"}).gameObject.SetActive(false);
			
			Telrolin.FindTransform(compEquip, new string[]{"Position_Button_trash"}).gameObject.SetActive(false);
			
			// Items with Active equal to 0 get only the trash button; every other button stays
			// hidden.
			if ( svitem.Active == 0 )
			{
				Telrolin.FindTransform(compEquip, new string[]{"Position_Button_trash"}).gameObject.SetActive(true);
			}
			else
			{
				// Weapons and armor never show the unequip button here. Other equipped items do.
				if (cMyEquip.isWeaponId((int)cardL.svitem.ItemId)) {} 
				else if (cMyEquip.isArmorId((int)cardL.svitem.ItemId)) {}
				else if (cardL.svitem.isEquiped)
				{
					Telrolin.FindTransform(compEquip, new string[]{"Position_Button_unequip"}).gameObject.SetActive(true);
				}
				
				// AddStar needs both a star below the grade's maximum and the level capped for the
				// current star.
				if ( svitem.Star < MaxStar && isCurMaxLevel )
				{
					Telrolin.FindTransform(compEquip, new string[]{"Position_Button_AddStar"}).gameObject.SetActive(true);
				}
				// The upgrade button shows until the item reaches its overall maximum level.
				if ( !maxLevel )
				{
					Telrolin.FindTransform(compEquip, new string[]{"Position_Button_upgrade"}).gameObject.SetActive(true);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Stars 1 to 5 pick a tag sprite; any other value leaves the sprite as it was.
	/// </summary>
	public static void DrawGrade(UISprite sprite, int star)
	{
		switch (star)
		{
		case 1:
			sprite.spriteName = "ItemGradeTag";
			break;
		case 2:
			sprite.spriteName = "ItemGradeTag_Magic";
			break;
		case 3:
			sprite.spriteName = "ItemGradeTag_Rare";
			break;
		case 4:
			sprite.spriteName = "ItemGradeTag_Epic";
			break;
		case 5:
			sprite.spriteName = "ItemGradeTag_Legend";
			break;
		}
	}
	
	/// <summary>
	/// The card's Animator reads the Grade integer, so the visual change happens in that
	/// controller, not here.
	/// </summary>
	public void DrawCardColor(Transform root, int star)
	{
		Animator anim = root.GetComponent<Animator>();
		anim.SetInteger("Grade", star);
	}
	
	/// <summary>
	/// Fills the right card with svitem and compares its base stat and options against the equipped
	/// item of the same type. It then sets the buttons the chosen item allows.
	/// </summary>
	public void DrawSelect_PopCompare(ItemInfo svitem, Transform compEquip, Transform compselect)
	{
		Telrolin.LOOG("DrawSelect_PopCompare-slotitem", svitem.m_icon);
		compselect.gameObject.SetActive(true);
		
		CardItem cardR = compselect.GetComponent<CardItem>();
		cardR.svitem = svitem;
		
		Transform Icon_normal = Telrolin.FindTransform(compselect, new string[] {"Icon_normal"});
		Telrolin.Icon_Normal(Icon_normal, svitem, 50, false);
		
		// 진급 장비 비교
		Defines.EquipType type = Defines.GetEquipType((int)svitem.ItemId);
		ItemInfo EquipedItem = cMyEquip.GetEquipedFromType(type);
		
		float comp_default = Defines.GetBaseAbility(svitem);
		float EQ_default = Defines.GetBaseAbility(EquipedItem);
		
		// The selected card uses the opposite sense to the equipped card: higher than equipped
		// gives [00ff00], lower gives [ff0000], and equal gives [ffffff].
		string color = "[00ff00]";
		
		if (comp_default == EQ_default)
			color = "[ffffff]";
		else if (comp_default < EQ_default)
			color = "[ff0000]";
		
		Transform Defaultstat = Telrolin.FindTransform(compselect, new string[] { "Defaultstat" });
		Defines.AbilityType abtype = Defines.GetAbility(type);
		string Base = Defines.BaseAbExpression(abtype);
		if (Base == "%")
			Defaultstat.GetComponent<UILabel>().text = "[ffffff]" + abtype + " " + color + string.Format ("{0:0.##}", Defines.GetBaseAbility(svitem) * 100) + Base;
		else
			Defaultstat.GetComponent<UILabel>().text = "[ffffff]" + abtype + " " + color + string.Format ("{0:0.##}", Defines.GetBaseAbility(svitem)) + Base;
		Defaultstat.GetComponent<UILabel>().color = Color.white;
		
		Transform Addstat0 = Telrolin.FindTransform(Defaultstat, new string[] { "Addstat0" } );
		Defines.EquipOpt EqOpt = Defines.EquipOpt.Attack;
		float EqOptValue = 0f;
		NGUI_EquipInvenItem.ObtainSubStat(
			svitem,
			ref EqOpt,
			ref EqOptValue );
		
		// Same sub-stat rendering as the equipped card: percent options times 100, and an empty
		// line when the value is 0 or less.
		if ( EqOptValue > 0f )
		{
			Base = Defines.EquipOptExpression(EqOpt);
			if (Base == "%")
				Addstat0.GetComponent<UILabel>().text = string.Format (
					"{0} {1:0.##}{2}",
					EqOpt,
					EqOptValue*100f,
					Base );
			else
				Addstat0.GetComponent<UILabel>().text = string.Format (
					"{0} {1:0.##}{2}",
					EqOpt,
					EqOptValue,
					Base );
			Addstat0.GetComponent<UILabel>().color = Color.white;
		}
		else
		{
			Addstat0.GetComponent<UILabel>().text = string.Empty;
		}

		DrawGrade(Telrolin.Find_UISprite(compselect, new string[] {"GradeTag"}), svitem.Star);
		DrawCardColor(compselect, svitem.Star);
		Telrolin.Find_UILabel(compselect, new string[] { "ItemExp", "Label" }).text = "Max Lv." + DB.Instance.GetMaxLevel_EquipUpgrade(svitem.Grade);
		
		Transform ItemName = Telrolin.FindTransform(compselect, new string[]{"ItemName"});
		Item item = DB.Instance.GetItem_data((int)svitem.ItemId);
		ItemName.GetComponent<UILabel>().text = (string)item.Name;
		Telrolin.LOOG("DrawSelect_PopCompare => ItemId => ", svitem.ItemId, svitem.ItemCode);
		Transform GradeStar = Telrolin.FindTransform(compselect, new string[] {"GradeStar"});
		DrawStar(GradeStar, svitem.Grade, svitem.Star);
		
		// 옵션박스 출력
		DrawAddStat(compselect, svitem, EquipedItem, true);
		// 옵션 이미지
		UnLockOption(compselect, svitem);
		
		int Prev = DB.Instance.GetPrevExp_EquipUpgrade(svitem.Grade, svitem.exp);
		int Next = DB.Instance.GetNextExp_EquipUpgrade(svitem.Grade, svitem.exp);
		
		Transform items = Telrolin.FindTransform(compselect, new string[] { "ItemExp" } );
		items.GetComponent<UISlider>().value = Mathf.InverseLerp((float)Prev, (float)Next, (float)svitem.exp);
		
		int level = DB.Instance.GetLevel_EquipUpgrade(svitem.Grade, svitem.exp);
		DataBase.EquipmentUpgrade equipUpgrade = DB.Instance.GetEquipUpgrade(svitem.Grade, level);
			
		Transform price = Telrolin.FindTransform(compselect, new string[] { "Price" } );
		price.GetComponent<UILabel>().text = string.Empty + equipUpgrade.Sell_Gold.Value;
		// Cached so DoSell can show the price without redrawing.
		sellPrice = (int)equipUpgrade.Sell_Gold.Value;
		
		// 장비 MAX 여부
		bool maxLevel = nui_EquipUpgrade.isMaxLevel(svitem);
		// 장비 현재 MAX 여부
		bool isCurMaxLevel = nui_EquipUpgrade.isCurMaxLevel(svitem);
		
		int MaxExp = DB.Instance.GetExpMaxStar_EquipUpgrade (svitem.Grade, svitem.Star);
		int MaxStar = DB.Instance.GetMaxStar_EquipUpgrade (svitem.Grade);
		
		Telrolin.Find_UILabel(compselect, new string[]{"GradeVal"}).text = string.Empty + level;
		// 모든 버튼들은 막음
		Telrolin.FindTransform(compselect, new string[]{"Position_Button_upgrade"}).gameObject.SetActive(false);
		Telrolin.FindTransform(compselect, new string[]{"Position_Button_AddStar"}).gameObject.SetActive(false);
		
		Telrolin.FindTransform(compselect, new string[]{"Position_Button_sell"}).gameObject.SetActive(false);
		Telrolin.FindTransform(compselect, new string[]{"Position_Button_equip"}).gameObject.SetActive(false);
		
		Telrolin.FindTransform(compselect, new string[]{"Position_Button_unequip"}).gameObject.SetActive(false);
		Telrolin.FindTransform(compselect, new string[]{"Position_Button_trash"}).gameObject.SetActive(false);
		
		// Active equal to 0 leaves only trash. Otherwise equip always shows, and sell with its
		// price only when the item is not equipped.
		if ( svitem.Active == 0 )
		{
			Telrolin.FindTransform(compselect, new string[]{"Position_Button_trash"}).gameObject.SetActive(true);
		}
		else
		{
			if ( !cardR.svitem.isEquiped )
			{
				Telrolin.FindTransform(compselect, new string[]{"Position_Button_sell"}).gameObject.SetActive(true);
				Telrolin.FindTransform(compselect, new string[]{"Price"}).gameObject.SetActive(true);
			}
			// 장착버튼만 출력
			Telrolin.FindTransform(compselect, new string[]{"Position_Button_equip"}).gameObject.SetActive(true);
			
			// AddStar shows only while stars remain below the grade's maximum and the level is
			// capped for the current star; for example, star 2 with a maximum of 4 at a capped
			// level shows it.
			if ( svitem.Star < MaxStar && isCurMaxLevel )
			{
				Telrolin.FindTransform(compselect, new string[]{"Position_Button_AddStar"}).gameObject.SetActive(true);
			}
			if ( !maxLevel )
			{
				Telrolin.FindTransform(compselect, new string[]{"Position_Button_upgrade"}).gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Clears all three backgrounds, waits one frame, then shows only the selected-only background,
	/// whichever cards end up visible.
	/// </summary>
	private IEnumerator DrawCardBG()
	{
		Telrolin.FindTransform(m_Mat, new string[] { "Sprite_Both" }).gameObject.SetActive(false);
		Telrolin.FindTransform(m_Mat, new string[] { "Sprite_SelectedOnly" }).gameObject.SetActive(false);
		Telrolin.FindTransform(m_Mat, new string[] { "Sprite_EquippedOnly" }).gameObject.SetActive(false);
		// The yield lets the open method finish drawing before the background changes.
		yield return null;

		Telrolin.FindTransform(m_Mat, new string[] { "Sprite_SelectedOnly" }).gameObject.SetActive(true);
		// At tutorial step 1 with tutorial index 1005, opening the popup moves the tutorial to
		// 1008.
		if ( NetworkConnector.characterInfo.TutorialStep == 1 && nui_tutorial.tut_index == 1005 )
		{
			nui_tutorial.PlayTutorial2(1008);
		}
	}
	
	// ---------------------------------------------------------------------- //
	#region ui_action_function
	public static void debug_EquipOption(ItemInfo item)
	{
		// Logs each of the thirteen option values in the same order getItemOption checks them.
		Telrolin.LOOG("<<<<<<<<<<<<<<<itemCode", item.ItemCode);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.Attack.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.AttackSpeed.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.CriticalDamage.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.CriticalRate.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.Defence.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.Dodge.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.Energy.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.Grab.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.HitBackDamage.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.HitBackRate.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.HitRate.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.Parry.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.QuickMove.Value);
		Telrolin.LOOG("<<<<<<<<<<<<<<<", item.m_EquipOption.Vitality.Value);
	}
	
	/// <summary>
	/// Equips the item on the right card through the inventory screen, then closes the popup.
	/// </summary>
	public void DoEquip()
	{
		if (m_Mat == null)
			return;
		
		// Nothing happens if no item was ever drawn on the right card.
		ItemInfo card = Card_R();
		if ( card == null )
			return;
		
		
		Telrolin.LOOG("DoEquip");
		nui_inventory.sThis.DoEquip(card);
		Close_Lobby_Pop_Compare();
		// During tutorial step 1, each equip advances the tutorial index by one and plays that
		// step; the increment happens before the call.
		if ( NetworkConnector.characterInfo.TutorialStep == 1 )
		{
			nui_tutorial.PlayTutorial2(++nui_tutorial.tut_index);
		}
		
	}
	
	/// <summary>
	/// Unequips the right card's item unless it is a weapon or armor; those two kinds return
	/// silently and the popup stays open.
	/// </summary>
	public void DoUnEquip()
	{
		if (m_Mat == null)
			return;
		
		Telrolin.LOOG("DoUnEquip");
		ItemInfo card = Card_R();
		if ( card != null )
		{
			if (cMyEquip.isWeaponId((int)card.ItemId)) return;
			if (cMyEquip.isArmorId((int)card.ItemId)) return;
			
			nui_inventory.sThis.DoUnEquip(card);
			Close_Lobby_Pop_Compare();
		}
	}
	
	/// <summary>
	/// Asks for confirmation first; only the yes path, SellYes, sends the request. No price is
	/// re-read here.
	/// </summary>
	public void DoSell()
	{
		// The price shown is sellPrice from the last DrawSelect_PopCompare.
		string msg  = string.Format(Localization.Get("아이템을 {0}에 판매하시겠습니까?"), sellPrice);
		MessageboxYesNo.Play(string.Empty, msg, Localization.Get("예"), SellYes, Localization.Get("아니오"), null);
	}

	/// <summary>
	/// Sends the sell request for the right card's item code; the reply arrives later in
	/// RecvEquipSell.
	/// </summary>
	void SellYes()
	{
		ItemInfo card = Card_R();
		if (card != null)
			NetworkConnector.SendEquipSell(card.ItemCode, "nGUIPop_Compare");
	}
	/// <summary>
	/// Handles the server's sell reply: closes the popup and removes the sold code from the local
	/// inventory list.
	/// </summary>
	public void RecvEquipSell(ulong itmCode)
	{
		Close_Lobby_Pop_Compare();
		cMyEquip.RemoveInvenItem(NetworkConnector.Inven, itmCode);
		
		// The right card still holds the sold item after closing, so matching its code confirms
		// this popup made the sale before gold and inventory are refreshed.
		ItemInfo card = Card_R();
		if (card != null && card.ItemCode == itmCode) {
			cGUILobby.GetThis().ReloadGold();
			nui_inventory.sThis.Reload_inven();
		}
	}

	/// <summary>
	/// Confirms before deleting; TrashYes sends the request and RecvDeleteItem finishes it.
	/// </summary>
	public void DoTrash()
	{
		if (m_Mat == null)
			return;
		
		string msg  = string.Format(Localization.Get("아이템을 버리시겠습니까?"), sellPrice);
		MessageboxYesNo.Play(string.Empty, msg, Localization.Get("예"), TrashYes, Localization.Get("아니오"), null);
	}
	
	/// <summary>
	/// Sends a delete for the right card's item code.
	/// </summary>
	void TrashYes()
	{
		ItemInfo card = Card_R();
		NetworkConnector.SendDeleteItem(card.ItemCode, "TrashYes");
	}
	
	/// <summary>
	/// Mirrors RecvEquipSell without the gold refresh: closes, removes the item locally, and
	/// reloads the inventory when the right card held the deleted code.
	/// </summary>
	public void RecvDeleteItem(ulong itmCode)
	{
		Close_Lobby_Pop_Compare();
		cMyEquip.RemoveInvenItem(NetworkConnector.Inven, itmCode);
		ItemInfo card = Card_R();
		if (card != null && card.ItemCode == itmCode) {
			nui_inventory.sThis.Reload_inven();
		}
	}
	
	// 팝업 비교에서 장비 사용시 스크롤에 표시된 장비 리로드
	public static NGUI_EquipInvenItem FindEquipInvenFromScroll(int ItemCode)
	{
		// 스크롤 뷰 에서 해당 아이템 리로딩
		Transform mInventory = Telrolin.FindTransform(cGUILobby.GetThis().transform , new string[] { "Lobby_Inventory" } );
		// Searches the lobby inventory's Scroll View for the row showing an item code.
		Transform ScrollView = Telrolin.FindTransform(mInventory, new string[] { "Scroll View" } );
		
		// GetComponentsInChildren without arguments skips inactive children, so rows that are
		// switched off are never returned.
		NGUI_EquipInvenItem[] item = ScrollView.GetComponentsInChildren<NGUI_EquipInvenItem>();
		for (int i=0; i<item.Length; i++)
		{
			// The item code is cast to int before comparing; the first matching row is returned,
			// and null when none matches.
			if ((int)item[i].ServerItem.ItemCode == ItemCode)
				return item[i];
		}
		
		return null;
	}
	
	// 장비 등급
	public static void DrawStar(Transform root, int grade, int star)
	{
		// Draws up to six star markers over a row of slot backgrounds. It shows as many slots as
		// the grade's maximum star count and places the first star markers on those slots.
		Transform a = Telrolin.FindTransform(root, new string[] { "1" } );
		Transform b = Telrolin.FindTransform(root, new string[] { "2" } );
		Transform c = Telrolin.FindTransform(root, new string[] { "3" } );
		Transform d = Telrolin.FindTransform(root, new string[] { "4" } );
		Transform e = Telrolin.FindTransform(root, new string[] { "5" } );
		Transform f = Telrolin.FindTransform(root, new string[] { "6" } );
		
		// All six markers start hidden; a star count of 1 to 6 then turns on that many from the
		// first, and any other value shows none.
		a.gameObject.SetActive(false);
		b.gameObject.SetActive(false);
		c.gameObject.SetActive(false);
		d.gameObject.SetActive(false);
		e.gameObject.SetActive(false);
		f.gameObject.SetActive(false);
		
		if (star == 1) {
			a.gameObject.SetActive(true);
		} else if (star == 2) {
			a.gameObject.SetActive(true);
			b.gameObject.SetActive(true);
		} else if (star == 3) {
			a.gameObject.SetActive(true);
			b.gameObject.SetActive(true);
			c.gameObject.SetActive(true);
		} else if (star == 4) {
			a.gameObject.SetActive(true);
			b.gameObject.SetActive(true);
			c.gameObject.SetActive(true);
			d.gameObject.SetActive(true);
		} else if (star == 5) {
			a.gameObject.SetActive(true);
			b.gameObject.SetActive(true);
			c.gameObject.SetActive(true);
			d.gameObject.SetActive(true);
			e.gameObject.SetActive(true);
		} else if (star == 6) {
			a.gameObject.SetActive(true);
			b.gameObject.SetActive(true);
			c.gameObject.SetActive(true);
			d.gameObject.SetActive(true);
			e.gameObject.SetActive(true);
			f.gameObject.SetActive(true);
		}
		
		// 진급 상태bg, 중앙정렬 셋팅
		Transform g = Telrolin.FindTransform(root, new string[] {"BG1"});
		// Slot backgrounds are all hidden too, then as many as the grade's maximum star are shown.
		g.gameObject.SetActive(false);
		Transform h = Telrolin.FindTransform(root, new string[] {"BG2"});
		h.gameObject.SetActive(false);
		Transform i = Telrolin.FindTransform(root, new string[] {"BG3"});
		i.gameObject.SetActive(false);
		Transform j = Telrolin.FindTransform(root, new string[] {"BG4"});
		j.gameObject.SetActive(false);
		Transform k = Telrolin.FindTransform(root, new string[] {"BG5"});
		k.gameObject.SetActive(false);
		Transform l = Telrolin.FindTransform(root, new string[] {"BG6"});
		l.gameObject.SetActive(false);
		
		// The maximum star count, not the current star, decides how many slots appear and where
		// they go.
		int MaxStar = DB.Instance.GetMaxStar_EquipUpgrade(grade);
		
		// A maximum of 1 shows one slot at its existing position. A maximum of 2 places slots at x
		// 0 and 58, since Vector3.left times -1 points right.
		if (MaxStar == 1) {
			g.gameObject.SetActive(true);
			}
		else if( MaxStar == 2) {
			g.gameObject.SetActive(true);
			h.gameObject.SetActive(true);
			g.transform.localPosition = Vector3.left * 58 * 0;
			h.transform.localPosition = Vector3.left * 58 * -1;
		}
		else if( MaxStar == 3) {
			g.gameObject.SetActive(true);
			h.gameObject.SetActive(true);
			i.gameObject.SetActive(true);
			// Slots step 58 units along x with a half-step shift; for a maximum of 3 the x values
			// come to -29, 29 and 87.
			g.transform.localPosition = Vector3.left * 58 * 1 - Vector3.left * 58/2; 
			h.transform.localPosition = Vector3.left * 58 * 0 - Vector3.left * 58/2;
			i.transform.localPosition = Vector3.left * 58 * -1 - Vector3.left * 58/2;
		}
		else if( MaxStar == 4) {
			g.gameObject.SetActive(true);
			h.gameObject.SetActive(true);
			i.gameObject.SetActive(true);
			j.gameObject.SetActive(true);
			// For a maximum of 4 the slots sit at x -58, 0, 58 and 116; for 5 the half-step shift
			// gives -87, -29, 29, 87 and 145.
			g.transform.localPosition = Vector3.left * 58 * 1;
			h.transform.localPosition = Vector3.left * 58 * 0;
			i.transform.localPosition = Vector3.left * 58 * -1;
			j.transform.localPosition = Vector3.left * 58 * -2;
		}
		else if( MaxStar == 5) {
			g.gameObject.SetActive(true);
			h.gameObject.SetActive(true);
			i.gameObject.SetActive(true);
			j.gameObject.SetActive(true);
			k.gameObject.SetActive(true);
			g.transform.localPosition = Vector3.left * 58 * 2 - Vector3.left * 58/2;
			h.transform.localPosition = Vector3.left * 58 * 1 - Vector3.left * 58/2;
			i.transform.localPosition = Vector3.left * 58 * 0 - Vector3.left * 58/2;
			j.transform.localPosition = Vector3.left * 58 * -1 - Vector3.left * 58/2;
			k.transform.localPosition = Vector3.left * 58 * -2 - Vector3.left * 58/2;
		}
		else if( MaxStar == 6) {
			g.gameObject.SetActive(true);
			h.gameObject.SetActive(true);
			i.gameObject.SetActive(true);
			j.gameObject.SetActive(true);
			k.gameObject.SetActive(true);
			l.gameObject.SetActive(true);
			// For a maximum of 6 the shift is a quarter step, giving x values from -130.5 to 159.5
			// in steps of 58.
			g.transform.localPosition = Vector3.left * 58 * 2 + Vector3.left * 58/4; 
			h.transform.localPosition = Vector3.left * 58 * 1 + Vector3.left * 58/4;
			i.transform.localPosition = Vector3.left * 58 * 0 + Vector3.left * 58/4;
			j.transform.localPosition = Vector3.left * 58 * -1 + Vector3.left * 58/4;
			k.transform.localPosition = Vector3.left * 58 * -2 + Vector3.left * 58/4;
			l.transform.localPosition = Vector3.left * 58 * -3 + Vector3.left * 58/4;
		}
		
		// 장비 等级 활성화 처리
		if (star == 1) {
			// Star markers take the world position of the matching slot, so they follow the layout
			// above. A star above the maximum lands on a slot that is hidden but still has a
			// position.
			a.transform.position = g.transform.position;
		} else if (star == 2) {
			a.transform.position = g.transform.position;
			b.transform.position = h.transform.position;
		} else if (star == 3) {
			a.transform.position = g.transform.position;
			b.transform.position = h.transform.position;
			c.transform.position = i.transform.position;
		} else if (star == 4) {
			a.transform.position = g.transform.position;
			b.transform.position = h.transform.position;
			c.transform.position = i.transform.position;
			d.transform.position = j.transform.position;
		} else if (star == 5) {
			a.transform.position = g.transform.position;
			b.transform.position = h.transform.position;
			c.transform.position = i.transform.position;
			d.transform.position = j.transform.position;
			e.transform.position = k.transform.position;
		} else if (star == 6) {
			a.transform.position = g.transform.position;
			b.transform.position = h.transform.position;
			c.transform.position = i.transform.position;
			d.transform.position = j.transform.position;
			e.transform.position = k.transform.position;
			f.transform.position = l.transform.position;
		}
	}
	
	// 옵션 수치 출력, 컴페어 아이템과 스탯의 비교를 통해 +,- 컬러에 차이를 두어 줌
	public static void DrawAddStat(Transform root, ItemInfo item, ItemInfo compitem, bool inv)
	{
		// With inv true the first item's options are listed with colored comparison tags; with inv
		// false the roles swap and getItemOption prints every value with the [ffffff] tag.
		List<string> str;
		// The equipped card passes inv false, so its own item's options are listed. The selected
		// card passes true, so its options are compared against the equipped item.
		if (inv)
		{
			str = getItemOption(item, compitem, inv);
		}
		else
		{
			str = getItemOption(compitem, item, inv);
		}
		
		// 이펙트 끄기
		Transform Addstat1 = Telrolin.FindTransform(root, new string[] { "Addstat1" } );
		// All eighteen labels are cleared first (six rows of name, middle and value columns), so
		// rows from a previous item never remain.
		Addstat1.GetComponent<UILabel>().color = Color.white;
		Addstat1.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat2 = Telrolin.FindTransform(root, new string[] { "Addstat2" } );
		Addstat2.GetComponent<UILabel>().color = Color.white;
		Addstat2.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat3 = Telrolin.FindTransform(root, new string[] { "Addstat3" } );
		Addstat3.GetComponent<UILabel>().color = Color.white;
		Addstat3.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat4 = Telrolin.FindTransform(root, new string[] { "Addstat4" } );
		Addstat4.GetComponent<UILabel>().color = Color.white;
		Addstat4.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat5 = Telrolin.FindTransform(root, new string[] { "Addstat5" } );
		Addstat5.GetComponent<UILabel>().color = Color.white;
		Addstat5.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat6 = Telrolin.FindTransform(root, new string[] { "Addstat6" } );
		Addstat6.GetComponent<UILabel>().color = Color.white;
		Addstat6.GetComponent<UILabel>().text = string.Empty;
		
		Transform Addstat1c = Telrolin.FindTransform(root, new string[] { "Addstat1c" });
		Addstat1c.GetComponent<UILabel>().color = Color.white;
		Addstat1c.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat2c = Telrolin.FindTransform(root, new string[] { "Addstat2c" });
		Addstat2c.GetComponent<UILabel>().color = Color.white;
		Addstat2c.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat3c = Telrolin.FindTransform(root, new string[] { "Addstat3c" });
		Addstat3c.GetComponent<UILabel>().color = Color.white;
		Addstat3c.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat4c = Telrolin.FindTransform(root, new string[] { "Addstat4c" });
		Addstat4c.GetComponent<UILabel>().color = Color.white;
		Addstat4c.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat5c = Telrolin.FindTransform(root, new string[] { "Addstat5c" });
		Addstat5c.GetComponent<UILabel>().color = Color.white;
		Addstat5c.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat6c = Telrolin.FindTransform(root, new string[] { "Addstat6c" });
		Addstat6c.GetComponent<UILabel>().color = Color.white;
		Addstat6c.GetComponent<UILabel>().text = string.Empty;
		
		Transform Addstat1r = Telrolin.FindTransform(root, new string[] { "Addstat1r" });
		Addstat1r.GetComponent<UILabel>().color = Color.white;
		Addstat1r.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat2r = Telrolin.FindTransform(root, new string[] { "Addstat2r" });
		Addstat2r.GetComponent<UILabel>().color = Color.white;
		Addstat2r.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat3r = Telrolin.FindTransform(root, new string[] { "Addstat3r" });
		Addstat3r.GetComponent<UILabel>().color = Color.white;
		Addstat3r.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat4r = Telrolin.FindTransform(root, new string[] { "Addstat4r" });
		Addstat4r.GetComponent<UILabel>().color = Color.white;
		Addstat4r.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat5r = Telrolin.FindTransform(root, new string[] { "Addstat5r" });
		Addstat5r.GetComponent<UILabel>().color = Color.white;
		Addstat5r.GetComponent<UILabel>().text = string.Empty;
		Transform Addstat6r = Telrolin.FindTransform(root, new string[] { "Addstat6r" });
		Addstat6r.GetComponent<UILabel>().color = Color.white;
		Addstat6r.GetComponent<UILabel>().text = string.Empty;
		
		
		// 옵션 스트링 값을 쪼개서 상응하는 옵션칸에 출력
		if (str.Count > 0) {
			string[] a = str[0].Split (';');
			Addstat1.GetComponent<UILabel>().text = a[0]; // 옵션이
			Addstat1c.GetComponent<UILabel>().text = a[1]; // 속성칸에
			Addstat1r.GetComponent<UILabel>().text = a[2]; // 플마 수치 입력
		}
		
		if (str.Count > 1) {
			string[] b = str[1].Split(';');
			Addstat2.GetComponent<UILabel>().text = b[0];
			Addstat2c.GetComponent<UILabel>().text = b[1];
			Addstat2r.GetComponent<UILabel>().text = b[2];
		}
		
		if (str.Count > 2) {
			string[] c = str[2].Split(';');
			Addstat3.GetComponent<UILabel>().text = c[0];
			Addstat3c.GetComponent<UILabel>().text = c[1];
			Addstat3r.GetComponent<UILabel>().text = c[2];
		}
		
		if (str.Count > 3) {
			string[] d = str[3].Split(';');
			Addstat4.GetComponent<UILabel>().text = d[0];
			Addstat4c.GetComponent<UILabel>().text = d[1];
			Addstat4r.GetComponent<UILabel>().text = d[2];
		}
		
		if (str.Count > 4) {
			string[] e = str[4].Split(';');
			Addstat5.GetComponent<UILabel>().text = e[0];
			Addstat5c.GetComponent<UILabel>().text = e[1];
			Addstat5r.GetComponent<UILabel>().text = e[2];
		}
		
		if (str.Count > 5) {
			string[] f = str[5].Split(';');
			Addstat6.GetComponent<UILabel>().text = f[0];
			Addstat6c.GetComponent<UILabel>().text = f[1];
			Addstat6r.GetComponent<UILabel>().text = f[2];
		}
	}
	
	public static void UnLockOption(Transform root, ItemInfo item)
	{
		Transform Addstat1 = Telrolin.FindTransform(root, new string[]{"Addstat1"});
		// Shows up to five lock overlays on the option rows. The grade's maximum star removes the
		// locks it never uses, and the level's unlocked option count removes locks from the first
		// row up.
		Addstat1.gameObject.SetActive(true);
		
		Transform a = Telrolin.FindTransform(root, new string[] { "OptionLock1" } );
		Transform b = Telrolin.FindTransform(root, new string[] { "OptionLock2" } );
		Transform c = Telrolin.FindTransform(root, new string[] { "OptionLock3" } );
		Transform d = Telrolin.FindTransform(root, new string[] { "OptionLock4" } );
		Transform e = Telrolin.FindTransform(root, new string[] { "OptionLock5" } );
		// All five locks start visible before any are removed.
		a.gameObject.SetActive(true);
		b.gameObject.SetActive(true);
		c.gameObject.SetActive(true);
		d.gameObject.SetActive(true);
		e.gameObject.SetActive(true);
		
		// A maximum of 2 removes locks 3 to 5, 3 removes 4 and 5, and 4 removes 5. Other values
		// remove none at this step.
		int star = DB.Instance.GetMaxStar_EquipUpgrade(item.Grade);
		
		// 진급 상태에 따른 옵션 잠금
		if ( star == 2)
		{
			c.gameObject.SetActive(false);
			d.gameObject.SetActive(false);
			e.gameObject.SetActive(false);
		}
		else if ( star == 3 )
		{
			d.gameObject.SetActive(false);
			e.gameObject.SetActive(false);
		}
		else if ( star == 4 )
		{
			e.gameObject.SetActive(false);
		}
		
		// Option is the count of unlocked rows for this grade and exp; removal counts from the
		// first row up, so a value of 2 removes locks 1 and 2.
		EquipmentUpgrade upgrade= DB.Instance.GetEquipUpgrade2(item.Grade, item.exp);
		// 칸 닫기 (승급상태에 따라 잠궈진 옵션 사운도 다시 한번 잠금) Option
		if ( upgrade.Option.Value >= 5 )
			e.gameObject.SetActive(false);
		
		if ( upgrade.Option.Value >= 4 )
			d.gameObject.SetActive(false);
		
		if ( upgrade.Option.Value >= 3 )
			c.gameObject.SetActive(false);
		
		if ( upgrade.Option.Value >= 2 )
			b.gameObject.SetActive(false);
		
		if ( upgrade.Option.Value >= 1 )
			a.gameObject.SetActive(false);

		// 원소 발동 여부 알리기
		if (item.Element > 0)
		{
			// The element note goes on the middle label of the row after the last option, e.g. two
			// options put it on Addstat3c.
			List<string> str;

			str = getItemOption(item, item, false);
			string stringElement = string.Empty;
			
			// Element values 1 to 5 pick a name; a larger value leaves the name empty so only "
			// Element" is shown.
			if ( item.Element == 1 )
			{
				stringElement = "Fire";
			}
			else if ( item.Element == 2 )
			{
				stringElement = "Water";
			}
			else if ( item.Element == 3 )
			{
				stringElement = "Tree";
			}
			else if ( item.Element == 4 )
			{
				stringElement = "Light";
			}
			else if ( item.Element == 5 )
			{
				stringElement = "Dark";
			}
			UILabel lb = Telrolin.Find_UILabel(root, new string[] {
				string.Format("Addstat{0}c", str.Count+1) } );
			lb.text = "[36bdff]" + stringElement + " Element";

		}
	}
	
	/// <summary>
	/// Builds one string per option the item has above zero, in a fixed order of thirteen options.
	/// The value part comes from ObtainOption comparing item against compitem.
	/// </summary>
	public static List<string> getItemOption(ItemInfo item, ItemInfo compitem, bool inv)
	{
		List<string> str = new List<string>();
		
		ItemInfo AAA;
		// A null argument is swapped for an empty ItemInfo for the value reads below; the tests
		// for which options exist read item directly.
		if (item == null)
			AAA = new ItemInfo();
		else
			AAA = item;
		
		// BBB is the comparison source. With inv false it only feeds the difference, which
		// ObtainOption does not show.
		ItemInfo BBB = new ItemInfo();
		if (compitem == null)
			BBB = new ItemInfo();
		else
			BBB = compitem;
		
		// 공격력
		if ( item.m_EquipOption.Attack.Value > 0f )
		{
			// The empty field between the two semicolons fills DrawAddStat's middle column;
			// percent options also append "%" after the value.
			str.Add(string.Format("[ffffff]Attack;;{0}", ObtainOption(
				AAA.m_EquipOption.Attack.Value,
				BBB.m_EquipOption.Attack.Value, inv, false)));
		}
		
		// 공격속도
		if (item.m_EquipOption.AttackSpeed.Value > 0f)
		{
			str.Add(string.Format("[ffffff]AttackSpeed;;{0}",	ObtainOption(AAA.m_EquipOption.AttackSpeed.Value,
				BBB.m_EquipOption.AttackSpeed.Value, inv, false)));
		}
		
		// 크리 데미지
		if (item.m_EquipOption.CriticalDamage.Value > 0f)
		{
			str.Add(string.Format("[ffffff]CriticalDamage;;{0}%",	ObtainOption(AAA.m_EquipOption.CriticalDamage.Value,
				BBB.m_EquipOption.CriticalDamage.Value, inv, true)));
		}
		
		// 크리 확률
		if (item.m_EquipOption.CriticalRate.Value > 0f)
		{
			str.Add(string.Format("[ffffff]CriticalRate;;{0}%",	ObtainOption(AAA.m_EquipOption.CriticalRate.Value,
				BBB.m_EquipOption.CriticalRate.Value, inv, true)));
		}
		
		// 방어력
		if (item.m_EquipOption.Defence.Value > 0f)
			str.Add(string.Format("[ffffff]Defence;;{0}", ObtainOption(
				AAA.m_EquipOption.Defence.Value,
				BBB.m_EquipOption.Defence.Value, inv, false)));
		
		// 회피
		if (item.m_EquipOption.Dodge.Value > 0f)
			str.Add(string.Format("[ffffff]Dodge;;{0}",	ObtainOption(AAA.m_EquipOption.Dodge.Value,
				BBB.m_EquipOption.Dodge.Value, inv, false)));
		
		// 활력
		if (item.m_EquipOption.Energy.Value > 0f)
			str.Add(string.Format("[ffffff]Energy;;{0}", ObtainOption(
				AAA.m_EquipOption.Energy.Value,
				BBB.m_EquipOption.Energy.Value, inv, false)));
		
		// 잡기
		if (item.m_EquipOption.Grab.Value > 0f)
			str.Add(string.Format("[ffffff]Grab;;{0}", ObtainOption(
				AAA.m_EquipOption.Grab.Value,
				BBB.m_EquipOption.Grab.Value, inv, false)));
		
		// 반사 데미지
		if (item.m_EquipOption.HitBackDamage.Value > 0f)
			str.Add(string.Format("[ffffff]HitBackDamage;;{0}%", ObtainOption(
				AAA.m_EquipOption.HitBackDamage.Value,
				BBB.m_EquipOption.HitBackDamage.Value, inv, true)));
		
		// 반사 확률
		if (item.m_EquipOption.HitBackRate.Value > 0f)
			str.Add(string.Format("[ffffff]HitBackRate;;{0}%", ObtainOption(
				AAA.m_EquipOption.HitBackRate.Value,
				BBB.m_EquipOption.HitBackRate.Value, inv, true)));
		
		// 적중
		if (item.m_EquipOption.HitRate.Value > 0f)
			str.Add(string.Format("[ffffff]HitRate;;{0}%", ObtainOption(
				AAA.m_EquipOption.HitRate.Value,
				BBB.m_EquipOption.HitRate.Value, inv, true)));
		
		// 회피+
		if (item.m_EquipOption.Parry.Value > 0f)
			str.Add(string.Format("[ffffff]Parry;;{0}%", ObtainOption(
				AAA.m_EquipOption.Parry.Value,
				BBB.m_EquipOption.Parry.Value, inv, true)));
		
		// 이속
		if (item.m_EquipOption.QuickMove.Value > 0f)
			str.Add(string.Format("[ffffff]QuickMove;;{0}", ObtainOption(
				AAA.m_EquipOption.QuickMove.Value,
				BBB.m_EquipOption.QuickMove.Value, inv, false)));
		
		// 체력
		if (item.m_EquipOption.Vitality.Value > 0f)
			str.Add(string.Format("[ffffff]Vitality;;{0}", ObtainOption(
				AAA.m_EquipOption.Vitality.Value,
				BBB.m_EquipOption.Vitality.Value, inv, false)));
		
		return str;
	}
	// 옵션상태 (overrid가 있을 경우 작성, 대인마 exp때문에 만듬) 
	public static string ObtainOption(float value, float compitem, bool inv, bool persent)
	{
		// The tag compares the raw values, but the number shown is the item's own value, not the
		// difference.
		float aa = value - compitem;
		float convert = value;
		if (persent)
			convert = value * 100;
			
		// Without comparison, or when the other item lacks this option, the value gets the
		// [ffffff] tag with two decimals.
		if (!inv)
			return string.Format("[ffffff]{0:f2}", convert);
		else if (compitem == 0f)
			return string.Format("[ffffff]{0:f2}", convert);
		
		// A value lower than the other item's gets [ff0000]; equal or higher gets [00ff00]. For
		// example, 0.15 against 0.20 as a percent gives "[ff0000]15.00".
		if (aa < 0)
			return string.Format("[ff0000]{0:f2}", convert);
		else
			return string.Format("[00ff00]{0:f2}", convert);
	}
	
	// 장비 진급  열려 있는지 확인용
	public bool isOpenUpgradeStar()
	{
		// False until Open_Upgrade_Star has found the sub-popup, and false again after it is
		// deactivated.
		if (Upgrade_Star_Mat && Upgrade_Star_Mat.gameObject.activeSelf)
			return true;
		return false;
	}

	/// <summary>
	/// Button entry point; the button is used to find which card started the upgrade.
	/// </summary>
	public void Upgrade_Star(UIButton btn)
	{
		Open_Upgrade_Star(btn);
	}
	
	void Open_Upgrade_Star(UIButton btn)
	{
		// Particles under the compare popup are turned off while the upgrade view is open;
		// Close_Upgrade_Star turns them back on.
		Telrolin.Active_ParticlesChild(m_Mat, false);
		
		isUpgrading_StarEquip = false;
		
		// The button's parent CardItem decides which item is upgraded. If none is found,
		// UpgradeStar_item stays null.
		CardItem card = Telrolin.FindParent<CardItem>(btn.transform);
		UpgradeStar_souce_item = null;
		
		Upgrade_Star_Mat = Telrolin.FindTransform(transform, new string[]{"Pop_AddStar"});
		Upgrade_Star_Mat.gameObject.SetActive(true);
		
		UpgradeStar_item = null;
		
		// Restarts the Container animator, so a success animation from a previous upgrade does not
		// carry over.
		StartCoroutine(reset_container());
		
		// Removes a material icon left from an earlier upgrade attempt; after this the source slot
		// is empty.
		Transform BeItemPos = Telrolin.FindTransform(Upgrade_Star_Mat, new string[] { "Position_Icon_Source", "Icon_normal(Clone)" } );
		if ( BeItemPos )
		{
			DestroyImmediate(BeItemPos.gameObject);
		}
		
		// Target icon, price and UpgradeStar_item are set only when a card was found.
		Transform Icon = Telrolin.FindTransform(Upgrade_Star_Mat, new string[] { "Icon_normal" } );
		if (card != null)
		{
			Telrolin.Icon_Normal(Icon, card.svitem.ItemId, (int)card.svitem.Grade, (byte)card.svitem.Star, card.svitem.ItemCode);
			DrawUpgradeStar_Price(card.svitem);
			UpgradeStar_item = card.svitem;
		}
		
		
		// The popup is hidden by scaling to zero instead of deactivating, so its cards and
		// CardItem data stay in place for the result handling.
		m_Mat.transform.localScale = Vector3.zero;
		DrawPreviewIcon();
		
		// 장비 승급에 일으켜서 선택된 장비 버튼이 보이게 되면
		// 승급 이펙트와 중첩됨으로 임시로 숨김.
		HideEffectButton();
		
		// 승급상태에서 GUI 변경
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"UserView"}).gameObject.SetActive(false);
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"Screen"}).gameObject.SetActive(true);
		
		// Switching the inventory mode before the reload lets the inventory list items as upgrade
		// materials; Close_Upgrade_Star_post sets it back to Normal.
		nui_inventory.Inven_mode = nui_inventory.MODE.EquipUpStar;
		nui_inventory.sThis.Reload_inven();
		
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"New_Button_BatchSale"}).gameObject.SetActive(false);
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"New_Button_Select&Sell"}).gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Deactivates and reactivates the Container object one frame apart, so its Animator starts
	/// again from its default state.
	/// </summary>
	IEnumerator reset_container()
	{
		Animator Anim = Telrolin.Find_Animator(Upgrade_Star_Mat, new string[] { "Container" } );
		// The first wait lets the sub-popup activation settle before the toggle.
		yield return null;
		Anim.gameObject.SetActive(false);
		yield return null;
		Anim.gameObject.SetActive(true);
	}

	/// <summary>
	/// Preview of the result: a fresh item with the target's grade, id and icon and one more star.
	/// </summary>
	void DrawPreviewIcon()
	{
		Transform Base_Icon = Telrolin.FindTransform(transform, new string[] { "Position_Icon_Done", "AniRoot_icon", "Icon_normal" } );
		ItemInfo item = new ItemInfo();
		item.Grade = UpgradeStar_item.Grade;
		item.ItemId = UpgradeStar_item.ItemId;
		item.m_icon = UpgradeStar_item.m_icon;
		// The star is clamped to 1 through 5, e.g. star 2 previews 3 and star 5 stays 5.
		item.Star = (byte)Mathf.Clamp(UpgradeStar_item.Star+1, 1, 5);
		Telrolin.Icon_Normal(Base_Icon, item, 50, true);
	}

	/// <summary>
	/// Hides the selected card's AddStar button while the upgrade view is open.
	/// </summary>
	void HideEffectButton()
	{
		Transform compselect = Telrolin.FindTransform(m_Mat, new string[] { "Compare_Selected" } );
		Transform BtnE_AddStar = Telrolin.FindTransform(compselect, new string[] { "Position_Button_AddStar" } );
		if ( BtnE_AddStar.gameObject.activeSelf )
		{
			BtnE_AddStar.gameObject.SetActive(false);
		}
		// The flag is set whether or not the button was showing, so unHideEffectButton turns it on
		// afterwards in either case.
		isBtnS_hide = true;
	}
	
	/// <summary>
	/// Restores the AddStar buttons on each card whose hide flag is set, then clears those flags.
	/// </summary>
	void unHideEffectButton()
	{
		Transform compEquip = Telrolin.FindTransform(m_Mat, new string[] { "Compare_Equipped" } );
		Transform compselect = Telrolin.FindTransform(m_Mat, new string[] { "Compare_Selected" } );
		Transform BtnE_AddStar = Telrolin.FindTransform(compEquip, new string[] { "Position_Button_AddStar" } );
		Transform BtnS_AddStar = Telrolin.FindTransform(compselect, new string[] { "Position_Button_AddStar" } );
		if (isBtnE_hide)
		{
			BtnE_AddStar.gameObject.SetActive(true);
			isBtnE_hide = false;
		}
		if (isBtnS_hide)
		{
			BtnS_AddStar.gameObject.SetActive(true);
			isBtnS_hide = false;
		}
		
		
	}
	
	/// <summary>
	/// Shows the gold cost for composing this grade and star on the Yes button label.
	/// </summary>
	void DrawUpgradeStar_Price(ItemInfo serveritem)
	{
		int price = DB.Instance.GetMixGold_EquipUpgrade(serveritem.Grade, serveritem.Star);
		
		Telrolin.Find_UILabel(Upgrade_Star_Mat, new string[]{
			"Yes_Button", "Label" } ).text = string.Empty + price;
	}
	
	/// <summary>
	/// Puts the chosen material icon in the source slot and records it as the material for the
	/// compose request.
	/// </summary>
	public void Select_UpItem(ItemInfo item)
	{
		// Old source icons are removed first so only one material shows at a time.
		Destory_AllSource();
		
		Transform beItem = Telrolin.FindTransform(Upgrade_Star_Mat, new string[] { "Position_Icon_Source" } );
		GameObject go= NGUITools.AddChild(beItem.gameObject, cGUI.sThis.Icon_normal);
		go.transform.localPosition = new Vector3(0, 0, 0);
		// UIDragScrollView also marks the icon for Destory_AllSource, which finds icons by this
		// component.
		go.AddComponent<UIDragScrollView>();
		
		go.GetComponent<UISprite>().width  = 100;
		go.GetComponent<UISprite>().height = 100;
		
		// A 100 by 100 trigger collider matches the 100 by 100 sprite so the icon can receive
		// touches.
		BoxCollider box= go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size=new Vector3(100, 100, 1);
		
		Telrolin.Icon_Normal(go.transform, item, 50, true);
		UpgradeStar_souce_item = item;
	}
	
	/// <summary>
	/// Removes every child under the source slot that carries UIDragScrollView, which includes
	/// icons added by Select_UpItem.
	/// </summary>
	void Destory_AllSource()
	{
		Transform beItem = Telrolin.FindTransform(Upgrade_Star_Mat, new string[] { "Position_Icon_Source" } );
		UIDragScrollView[]  trns = beItem.GetComponentsInChildren<UIDragScrollView>();
		for (int i=0; i < trns.Length; i++)
		{
			DestroyImmediate(trns[i].gameObject);
		}
	}
	
	/// <summary>
	/// Restores buttons and particles at once, and leaves the timed steps and inventory reset to
	/// the coroutine.
	/// </summary>
	public void Close_Upgrade_Star()
	{
		unHideEffectButton();
		Telrolin.Active_ParticlesChild(m_Mat, true);
		StartCoroutine( Close_Upgrade_Star_post() );
	}
	
	IEnumerator Close_Upgrade_Star_post()
	{
		// The short wait gives the particles time to come back before the popup returns to full
		// scale.
		yield return new WaitForSeconds(0.1f);
		isUpgrading_StarEquip = false;
		m_Mat.transform.localScale = Vector3.one;
		// The popup is restored to full scale a frame before the sub-popup is hidden.
		yield return null;
		if (Upgrade_Star_Mat)
			Upgrade_Star_Mat.gameObject.SetActive(false);
		
		
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"UserView"}).gameObject.SetActive(true);
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"Screen"}).gameObject.SetActive(false);
		
		nui_inventory.Inven_mode = nui_inventory.MODE.Normal;
		nui_inventory.sThis.Reload_inven();
		nui_inventory.sThis.DeSelectAll_icon();
		
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"New_Button_BatchSale"}).gameObject.SetActive(true);
		Telrolin.FindTransform(nui_inventory.sThis.m_Mat, new string[]{"New_Button_Select&Sell"}).gameObject.SetActive(false);
	}
	
	
		
	
	/// <summary>
	/// Sends the star compose request once: a material is required, and isUpgrading_StarEquip
	/// blocks a second send until the reply is handled.
	/// </summary>
	public void Press_UpgradeStar_Yes()
	{
		// Without a material the user gets a system message and nothing is sent.
		if (UpgradeStar_souce_item == null)
		{
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("재료를 넣어주세요"), Color.red);
			return;
		}
		if ( nui_tutorial.isOpen() )
		{
			nui_tutorial.sThis.Close();
		}
		// The tutorial is closed before this guard, so a repeated press still closes it.
		if (isUpgrading_StarEquip)
			return;
		
		isUpgrading_StarEquip = true;
				
		// The star before sending is kept so the reply can be judged as success or failure.
		Upgrading_Equip_Star_bak = UpgradeStar_item.Star;
		
		// SendEquipCompose
		NetworkConnector.SendEquipCompose(UpgradeStar_item.ItemCode, UpgradeStar_souce_item.ItemCode);
	}
	
	/// <summary>
	/// Cancels the upgrade view with the same steps as any other close.
	/// </summary>
	public void Press_UpgradeStar_No()
	{
		Close_Upgrade_Star();
	}
	
	/// <summary>
	/// Handles the compose reply. The inventory is reloaded first; an unchanged star means failure,
	/// and any other star starts the success animation.
	/// </summary>
	public void RecvEquipUpStar(ItemInfo svitem)
	{
		nui_inventory.sThis.Reload_inven();
		
		// Failure closes the view right away, which clears isUpgrading_StarEquip in the close
		// coroutine.
		if ( svitem.Star == Upgrading_Equip_Star_bak )
		{
			MessageboxOk.Play(string.Empty, Localization.Get("합성이 실패하였습니다"), Localization.Get("확인"), null);
			Close_Upgrade_Star();
		}
		else
		{
			StartCoroutine(RecvEquipUpStar_post(svitem));
		}
	}
	
	/// <summary>
	/// Plays the success sequence: container animation, card reset to the old star count, closing
	/// the sub-popup, the new star effect, then a full card redraw.
	/// </summary>
	IEnumerator RecvEquipUpStar_post(ItemInfo svitem)
	{
		Animator Anim = Telrolin.Find_Animator(Upgrade_Star_Mat, new string[] { "Container" } );
		// Setting Ok starts the success transition in the Container animator.
		Anim.SetBool("Ok", true);
		
		float time = 0f;
		// Waits for the Eff_AddStar_ing state, but gives up after about three seconds so the
		// sequence cannot stall.
		while (!Anim.GetCurrentAnimatorStateInfo(0).IsName("Eff_AddStar_ing"))
		{
			if (time > 3)
				break;
			time += Time.deltaTime;
			yield return null;
		}
		
		bool showUi = false;
		
		// Once the animation is past 70 percent the compare popup is activated again, ahead of the
		// animation's end.
		while (Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
		{
			if (!showUi)
				if (Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.7)
				{
					m_Mat.gameObject.SetActive(true);
				}
			yield return null;
		}
		
		// The card is blanked and shows one star fewer, so the new star can appear through the
		// effect below.
		ClearCardInfo(svitem);
		
		Close_Upgrade_Star();
		
		// 진급 상태 이펙트
		Transform card = null;
		// Finds which card shows the upgraded item by item code; when both match, the right card
		// wins because it is checked last.
		ItemInfo cardItem = Card_L();
		if (cardItem != null && cardItem.ItemCode == svitem.ItemCode)
		{
			card = Telrolin.FindTransform(m_Mat, new string[] { "Compare_Equipped" } );
		}
		cardItem = Card_R();
		if (cardItem != null && cardItem.ItemCode == svitem.ItemCode)
		{
			card = Telrolin.FindTransform(m_Mat, new string[] { "Compare_Selected" } );
		}
		
		
		// Waits for Close_Upgrade_Star_post to hide the sub-popup, so the effect plays over the
		// restored compare popup.
		while (Upgrade_Star_Mat.gameObject.activeSelf)
			yield return null;


		yield return new WaitForSeconds(0.1f);


		Transform star = Telrolin.FindTransform(card, new string[] { "GradeStar" } );
		
		Transform starIdx = null;

		// The effect is placed on the slot of the new star count. Star values outside 1..6 leave
		// starIdx null.
		if (svitem.Star == 1) {
			starIdx = Telrolin.FindTransform(star, new string[] {"BG1"});
		} else if (svitem.Star == 2) {
			starIdx = Telrolin.FindTransform(star, new string[] {"BG2"});
		} else if (svitem.Star == 3) {
			starIdx = Telrolin.FindTransform(star, new string[] {"BG3"});
		} else if (svitem.Star == 4) {
			starIdx = Telrolin.FindTransform(star, new string[] {"BG4"});
		} else if (svitem.Star == 5) {
			starIdx = Telrolin.FindTransform(star, new string[] {"BG5"});
		} else if (svitem.Star == 6) {
			starIdx = Telrolin.FindTransform(star, new string[] {"BG6"});
		}

		// The effect is spawned under the NGUI camera and moved to the world position of the new
		// star's slot.
		GameObject neo_star = NGUITools.AddChild(Telrolin.NUI_Camera().gameObject, cEffectBox.sThis.m_eff[65]);
		neo_star.transform.position = starIdx.position;

		Animator ani = neo_star.GetComponentInChildren<Animator>();
		// Without an Animator the effect is kept only for the fixed half-second wait before it is
		// destroyed.
		while (ani != null && ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			yield return null;

		yield return new WaitForSeconds(0.5f);
		Destroy (neo_star);

		// The redraw happens only after the effect is gone, and isUpgrading_StarEquip is cleared
		// last, so a new upgrade cannot start during the sequence.
		ReloadCard(svitem);
		cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("업그레이드가 성공했습니다"), Color.green);
		
		isUpgrading_StarEquip = false;
	}
	
	/// <summary>
	/// Blanks the card that shows the upgraded item and draws it with one star fewer. This is the
	/// state shown while the upgrade animation runs.
	/// </summary>
	private void ClearCardInfo(ItemInfo svitem)
	{
		Transform card = null;
		ItemInfo cardItem = Card_L();
		if (cardItem != null && cardItem.ItemCode == svitem.ItemCode)
		{
			card = Telrolin.FindTransform(m_Mat, new string[] { "Compare_Equipped" } );
		}
		cardItem = Card_R();
		if (cardItem != null && cardItem.ItemCode == svitem.ItemCode)
		{
			card = Telrolin.FindTransform(m_Mat, new string[] { "Compare_Selected" } );
		}
		
		
		// 장비 레벨 
		Transform GradeVal = Telrolin.FindTransform(card, new string[]{"GradeVal"});
		GradeVal.GetComponent<UILabel>().text = string.Empty;
		
		// 스탯
		Transform Defaultstat = Telrolin.FindTransform(card, new string[]{"Defaultstat"});
		Defaultstat.GetComponent<UILabel>().text = string.Empty;
		
		Transform Addstat0 = Telrolin.FindTransform(Defaultstat, new string[] { "Addstat0" } );
		Addstat0.GetComponent<UILabel>().text = string.Empty;

		// 아이템 이름
		Transform ItemName = Telrolin.FindTransform(card, new string[]{"ItemName"});
		ItemName.GetComponent<UILabel>().text = string.Empty;
		
		// 진급 상태
		Transform GradeStar = Telrolin.FindTransform(card, new string[] { "GradeStar" } );
		
		int star = svitem.Star;
		// Shows the previous star count, clamped to 1 through 5; for example, a new star of 3
		// draws 2.
		star = Mathf.Clamp(star-1, 1, 5);
		// 기존 스타 갯수 표시
		DrawStar(GradeStar, svitem.Grade, star);
		
		// A fresh item with grade 1 feeds the option and lock drawing, so those rows reflect that
		// empty item, not the upgraded one.
		ItemInfo item = new ItemInfo ();
		item.Grade = 1;
		
		DrawAddStat(card, item, item, false);
		
		UnLockOption(card, item);
		
		// 레벨 경험치칸 비우기 (0)
		Transform ItemExp = Telrolin.FindTransform(card, new string[] { "ItemExp" } );
		// The level bar is set to 0.01, which is near empty.
		ItemExp.GetComponent<UISlider>().value = 0.01f;
		
		int level = DB.Instance.GetLevel_EquipUpgrade(svitem.Grade, svitem.exp);
		DataBase.EquipmentUpgrade equipUpgrade = DB.Instance.GetEquipUpgrade(svitem.Grade, level);
		
		Transform price = Telrolin.FindTransform(card, new string[]{"Price"});
		price.GetComponent<UILabel>().text = "Price " + equipUpgrade.Sell_Gold.Value ;
		
		Telrolin.Find_UILabel(card, new string[]{"GradeVal"}).text = string.Empty;
	}

	/// <summary>
	/// Redraws the popup with the upgraded item after the success sequence. If the left card showed
	/// it, the right card's item is kept as the selected item.
	/// </summary>
	private void ReloadCard(ItemInfo svitem)
	{
		m_Mat.gameObject.SetActive(false);

		// m_Mat is looked up again and turned on after being turned off, so the popup is active
		// for the redraw.
		m_Mat = Telrolin.FindTransform (transform, new string[] { "Lobby_Inventory", "Lobby_Pop_Compare_mod" } );
		m_Mat.gameObject.SetActive (true);

		Transform compEquip = Telrolin.FindTransform (m_Mat, new string[] { "Compare_Equipped" } );
		Transform compselect = Telrolin.FindTransform (m_Mat, new string[] { "Compare_Selected" } );

		ItemInfo iminfoL = Card_L();
		ItemInfo iminfoR = Card_R();

		ItemInfo selItem = svitem;
		// When the left card is showing and held the upgraded item, the right card's item becomes
		// the selection; Reload_Pop_Compare then rebuilds the layout for it.
		if (iminfoL != null && compEquip.gameObject.activeSelf)
		{
			if (iminfoR != null && iminfoL.ItemCode == svitem.ItemCode)
				selItem = iminfoR;
			Reload_Pop_Compare (selItem);
		}

		// The right card is always drawn last with the chosen item, and that draw replaces
		// whatever Reload_Pop_Compare put there.
		DrawSelect_PopCompare (selItem, compEquip, compselect);
	}

	public static void debug_log_iteminfo(ItemInfo iminfo)
	{
		// Logs only in the editor; builds skip the item lookup and all output.
		if (Application.isEditor)
		{
			Item itm = DB.Instance.GetItem_data((int)iminfo.ItemId);
			Telrolin.LOOG("----- iteminfo -----");
			Telrolin.LOOG(iminfo.ItemId, itm.Name.Value);
			Telrolin.LOOG("Tier:" + iminfo.Tier, "     Grade:" + iminfo.Grade, "     Star:" + iminfo.Star, "     ItemCode:" + iminfo.ItemCode);
			Telrolin.LOOG("Attack", iminfo.m_EquipOption.Attack.Value, "\tAttackSpeed", iminfo.m_EquipOption.AttackSpeed.Value, "CriticalDamage", iminfo.m_EquipOption.CriticalDamage.Value, "CriticalRate", iminfo.m_EquipOption.CriticalRate.Value);
			Telrolin.LOOG("Defence", iminfo.m_EquipOption.Defence.Value, "Dodge", iminfo.m_EquipOption.Dodge.Value, "Energy", iminfo.m_EquipOption.Energy.Value, "Grab", iminfo.m_EquipOption.Grab.Value);
			Telrolin.LOOG("HitBackDamage", iminfo.m_EquipOption.HitBackDamage.Value, "HitBackRate", iminfo.m_EquipOption.HitBackRate.Value, "HitRate", iminfo.m_EquipOption.HitRate.Value, "Parry", iminfo.m_EquipOption.Parry.Value);
			Telrolin.LOOG("QuickMove", iminfo.m_EquipOption.QuickMove.Value, "Vitality", iminfo.m_EquipOption.Vitality.Value);
			Telrolin.LOOG("---------------------");
		}
	}
	#endregion
}
