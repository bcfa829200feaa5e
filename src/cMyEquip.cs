/*
 * Classifies item ids by numeric range or by CutHeadID digit tests, finds the equipped item for
 * each of six slots, and sums their stats for one EquipOpt. Inventory helpers sort, search,
 * replace and remove ItemInfo entries, either in lists passed in or in the shared
 * NetworkConnector.Inven and NetworkConnector.EquipItems lists. Other helpers clear selection and
 * new flags, then ask the lobby or inventory UI to redraw. Slot lookups return the first match
 * only, so stat totals count at most one item per slot.
 */
using System.Collections.Generic;
using DataBase;
using ItemInfo = NetworkConnector.ItemInfo;
using EquipType = DataBase.Defines.EquipType;
using EquipOpt = DataBase.Defines.EquipOpt;

public class cMyEquip {

    /// <summary>
    /// Both bounds are inclusive, and this and the other range checks below only compare the int
    /// and read no other data.
    /// </summary>
    static public bool isPet(int id) {
        if(id >= 105000000 && id <= 106000000)
            return true;
        return false;
    }
	
	/// <summary>
	/// This range lies wholly inside the isTreasureAndEtc range, so any id that passes this test
	/// also passes that one.
	/// </summary>
	static public bool isTreasure(int id) {
		if(id >= 307010101 && id <= 308000000)
			return true;
		return false;
	}
	
	static public bool isTreasureAndEtc(int id) {
		if(id >= 307010101 && id <= 406040103)
			return true;
		return false;
	}	
	
    /// <summary>
    /// The inclusive range sits inside isEquipItem's range, so an accessory id also counts as an
    /// equip item.
    /// </summary>
    static public bool isAccessory(int id) {
        if(id >= 203000000 && id <= 203050000)	
            return true;
        return false;
    }
	
    static public bool isEquipItem(int id) {
        if(id >= 201000000 && id <= 203050000)	
            return true;
        return false;
    }
    /// <summary>
    /// The cast reinterprets the bits, so a uint above int.MaxValue turns negative and fails the
    /// range test.
    /// </summary>
    static public bool isEquipItem(uint id) { return isEquipItem((int)id); }
    // return true , false
    static public bool isWeaponId(int id) {
        //¡±i¢¯a C¡Æ¡Æ A¨¡¢¥¢¬¨Ï¢¯AC¢¬¨Ï
        if(Telrolin.CutHeadID(id, 8) == 2 && 
           Telrolin.CutHeadID(id, 6) == 1 && 
           Telrolin.CutHeadID(id, 4) == 1)
            return true;
        // Reached when any of the three CutHeadID results differs from 2, 1, 1. Armor, ring,
        // necklace, bracelets and charm use the same three calls with other expected values, and
        // every pair of these predicates differs in at least one expected value, so no id matches
        // two slots.
        return false;
    }

    // return true , false
    static public bool isArmorId(int id) {
        //¡±i¢¯a C¡Æ¡Æ A¨¡¢¥¢¬¨Ï¢¯AC¢¬¨Ï
        if(Telrolin.CutHeadID(id, 8) == 2 && 
           Telrolin.CutHeadID(id, 6) == 2 && 
           Telrolin.CutHeadID(id, 4) == 1)
            return true;
        return false;
    }
    // return true , false
    static public bool isRingId(int id) {
        //¡±i¢¯a C¡Æ¡Æ A¨¡¢¥¢¬¨Ï¢¯AC¢¬¨Ï
        if(Telrolin.CutHeadID(id, 8) == 2 && 
           Telrolin.CutHeadID(id, 6) == 3 && 
           Telrolin.CutHeadID(id, 4) == 1)
            return true;
        // Ring, necklace, bracelets and charm share the values 2 and 3 for the first two calls and
        // differ only in the third, which runs from 1 to 4.
        return false;
    }
    // return true , false
    static public bool isNecklaceId(int id) {
        //¡±i¢¯a C¡Æ¡Æ A¨¡¢¥¢¬¨Ï¢¯AC¢¬¨Ï
        if(Telrolin.CutHeadID(id, 8) == 2 && 
           Telrolin.CutHeadID(id, 6) == 3 && 
           Telrolin.CutHeadID(id, 4) == 2)
            return true;
        return false;
    }
    // return true , false
    static public bool isBraceletsId(int id) {
        //¡±i¢¯a C¡Æ¡Æ A¨¡¢¥¢¬¨Ï¢¯AC¢¬¨Ï
        if(Telrolin.CutHeadID(id, 8) == 2 && 
           Telrolin.CutHeadID(id, 6) == 3 && 
           Telrolin.CutHeadID(id, 4) == 3)
            return true;
        return false;
    }
    // return true , false
    static public bool isCharmId(int id) {
        //¡±i¢¯a C¡Æ¡Æ A¨¡¢¥¢¬¨Ï¢¯AC¢¬¨Ï
        if(Telrolin.CutHeadID(id, 8) == 2 && 
           Telrolin.CutHeadID(id, 6) == 3 && 
           Telrolin.CutHeadID(id, 4) == 4)
            return true;
        return false;
    }

    /// <summary>
    /// Inclusive range check, and the uint overload below casts the same way as isEquipItem(uint).
    /// </summary>
    static public bool isConsume(int id) {
		if(id >= 403070201 && id <= 403090201)	// potion
            return true;
        return false;
    }
    static public bool isConsume(uint id) { return isConsume((int)id); }

    /// <summary>
    /// Linear scan that returns the first entry whose ItemId passes isWeaponId, or null when none
    /// does or the list is empty. The other GetEquiped methods below follow the same pattern with
    /// their own predicate.
    /// </summary>
    static public ItemInfo GetEquipedWeapon(List<ItemInfo> EquipList) {
        for(int i=0;i<EquipList.Count;i++) {
            if(isWeaponId((int)EquipList[i].ItemId))
                return EquipList[i];
        }
        return null;
    }
    static public ItemInfo GetEquipedArmor(List<ItemInfo> EquipList) {
        for(int i=0;i<EquipList.Count;i++) {
            if(isArmorId((int)EquipList[i].ItemId))
                return EquipList[i];
        }
        return null;
    }
    static public ItemInfo GetEquipedRing(List<ItemInfo> EquipList) {
        for(int i=0;i<EquipList.Count;i++) {
            if(isRingId((int)EquipList[i].ItemId))
                return EquipList[i];
        }
        return null;
    }
    static public ItemInfo GetEquipedNecklace(List<ItemInfo> EquipList) {
        for(int i=0;i<EquipList.Count;i++) {
            if(isNecklaceId((int)EquipList[i].ItemId))
                return EquipList[i];
        }
        return null;
    }
    static public ItemInfo GetEquipedBracelets(List<ItemInfo> EquipList) {
        for(int i=0;i<EquipList.Count;i++) {
            if(isBraceletsId((int)EquipList[i].ItemId))
                return EquipList[i];
        }
        return null;
    }
    static public ItemInfo GetEquipedCharm(List<ItemInfo> EquipList) {
        for(int i=0;i<EquipList.Count;i++) {
            if(isCharmId((int)EquipList[i].ItemId))
                return EquipList[i];
        }
        return null;
    }

    /// <summary>
    /// Removes only the first entry with a matching ItemCode and does nothing if none matches; the
    /// break also keeps the loop from running on after RemoveAt shifts the list.
    /// </summary>
    static public void RemoveInvenItem(List<ItemInfo> InvenList, System.UInt64 itmCode){
        for(int i=0;i<InvenList.Count;i++) {
            if(InvenList[i].ItemCode == itmCode) {
                InvenList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Compares ItemCode only, so two items sharing an ItemId are told apart.
    /// </summary>
    static public bool isEquiped(List<ItemInfo> EquipList, System.UInt64 itmCode){
        for(int i=0;i<EquipList.Count;i++) {
            if(EquipList[i].ItemCode == itmCode) {
                return true;
            }
        }
        return false;
    }

    // ¡Ì¢¯¡Ì¡Æ¨­ A-a, Ai, AcoA¨¡¨Ï¡Æ¡­a ¨­i¨ö¡Æ¡­-¢¬ EºU¢â¡Æ CI칼a¢¬-¢¯
    static public void Sort(List<ItemInfo> InvenList) {
        // compare puts active items first, then orders by ItemId*10000+ItemCode; List.Sort is
        // unstable, so items with equal keys may swap.
        InvenList.Sort(compare);
		// ¡±i¢¯a¡±e¡Æ¡Æ
		if(NetworkConnector.characterInfo.TutorialStep == 1) {
			// While TutorialStep is 1, the first unequipped item with ItemId 201010101 and Star 1
			// is pulled to index 0 and the method returns, so the equipped-first pass below is
			// skipped.
			ItemInfo tmp = null;
			for(int i=0;i<InvenList.Count;i++) {
				if(InvenList[i].ItemId == 201010101 && 
				   InvenList[i].Star == 1 &&
				   !InvenList[i].isEquiped)	{
					tmp = InvenList[i];
					InvenList.RemoveAt(i);
					break;
				}
			}
			if(tmp != null) {
				InvenList.Insert(0, tmp);
			}
			return;
		}
        // ¨­eCI-¢´ 
        int start = 0;
        // Moves every equipped item to the front while keeping their sorted order. RemoveAt(i)
        // followed by Insert(start), with start no greater than i, leaves the count unchanged and
        // puts an already-visited element at i, so the loop neither skips nor revisits items.
        // Example: [A, E1, B, E2] becomes [E1, A, B, E2] at i=1, then [E1, E2, A, B] at i=3.
        ItemInfo eq = null;
        for(int i=0;i<InvenList.Count;i++) {
            if(InvenList[i].isEquiped) {
                eq = InvenList[i];
                InvenList.RemoveAt(i);
                if(eq != null) {
                    InvenList.Insert(start, eq);
                }
                start ++;
            }
        }
    }

    /// <summary>
    /// Inactive items sort after active ones. Otherwise items sort by ItemId, then ItemCode,
    /// through ItemId*10000+ItemCode.
    /// </summary>
    static int compare(ItemInfo x, ItemInfo y) {
        // Returns -1 when only y is inactive, which puts x first, and 1 when only x is inactive.
        if((x.Active == 0) != (y.Active == 0)) return y.Active == 0 ? -1 : 1;
        // ItemId 201010101 with code 7 gives 2010101010007, which sorts before ItemId 201010102
        // with code 3, giving 2010101020003. ItemId decides the order first only while ItemCode
        // stays below 10000.
        return
            (x.ItemId * 10000 + x.ItemCode).CompareTo(y.ItemId * 10000 + y.ItemCode);
    }

    // icon select state
    // list, manager, i¡Æ inven state ¨¡Ue¢¬AoA⓺­C¨Ï¢¬A¡Ì¡Æ E¡í a²u¢¥…U-A¨ù calling function
    static public void DeSelectAllItems() {
        // Clears isSelect on both shared lists before the inventory UI clears its icons;
        // nui_inventory.sThis must already exist.
        for(int i=0;i<NetworkConnector.EquipItems.Count;i++) {
            NetworkConnector.EquipItems[i].isSelect = false;
        }

        for(int i=0;i<NetworkConnector.Inven.Count;i++) {
            NetworkConnector.Inven[i].isSelect = false;
        }

        nui_inventory.sThis.DeSelectAll_icon();

    }

    /// <summary>
    /// Searches Inven before EquipItems and returns the first ItemCode match, or null.
    /// </summary>
    static public ItemInfo FindItem(ulong itemCode) {
        for(int i=0;i<NetworkConnector.Inven.Count;i++) {
            if(itemCode == NetworkConnector.Inven[i].ItemCode)
                return NetworkConnector.Inven[i];
        }
        for(int i=0;i<NetworkConnector.EquipItems.Count;i++) {
            if(itemCode == NetworkConnector.EquipItems[i].ItemCode)
                return NetworkConnector.EquipItems[i];
        }

        return null;
    }
    static public ItemInfo FindEquiped(ulong itemCode) {
        for(int i=0;i<NetworkConnector.EquipItems.Count;i++) {
            if(itemCode == NetworkConnector.EquipItems[i].ItemCode)
                return NetworkConnector.EquipItems[i];
        }

        return null;
    }
    // ai¨ö a¢¬¨Ï¡ÆcC¡Æ¡íC;¡Ì¡í¨¡¢¥a¡¿a
    static public void  Replace(ItemInfo newitem) {
        // Replaces the first Inven entry with the same ItemCode and stops, so when the code is in
        // both lists the EquipItems entry keeps the old object. EquipItems is searched only when
        // Inven has no match.
        for(int i=0;i<NetworkConnector.Inven.Count;i++) {
            if(newitem.ItemCode == NetworkConnector.Inven[i].ItemCode) {
                NetworkConnector.Inven[i] = newitem;
                return;
            }
        }
        for(int i=0;i<NetworkConnector.EquipItems.Count;i++) {
            if(newitem.ItemCode == NetworkConnector.EquipItems[i].ItemCode) {
                NetworkConnector.EquipItems[i] = newitem;
                return;
            }
        }
    }
    /// <summary>
    /// Same as Replace but touches EquipItems only; nothing changes when no ItemCode matches.
    /// </summary>
    static public void  Replace_Equiped(ItemInfo newitem) {
        for(int i=0;i<NetworkConnector.EquipItems.Count;i++) {
            if(newitem.ItemCode == NetworkConnector.EquipItems[i].ItemCode) {
                NetworkConnector.EquipItems[i] = newitem;
                return;
            }
        }
    }

    // networkconnector에 있는 장착 리스트의 장비 타입에 해당하는 장비 ItemInfo 리턴
    static public ItemInfo GetEquipedFromType(EquipType type){
        // Only the six listed slots are mapped, and any other EquipType value returns null. The
        // lookups read NetworkConnector.EquipItems, not a passed list.
        ItemInfo info = null;

        switch(type){
            case EquipType.Armor : info = GetEquipedArmor(NetworkConnector.EquipItems);      break;
            case EquipType.Weapon : info = GetEquipedWeapon(NetworkConnector.EquipItems);    break;
            case EquipType.Ring : info = GetEquipedRing(NetworkConnector.EquipItems);        break;
            case EquipType.Bracelets : info = GetEquipedBracelets(NetworkConnector.EquipItems);    break;
            case EquipType.Charm : info = GetEquipedCharm(NetworkConnector.EquipItems);      break;
            case EquipType.Necklace : info = GetEquipedNecklace(NetworkConnector.EquipItems);    break;
        }

        return info;
    }

    //¢¯¢¥e¡Ì¥ì_OªI¥ì-¡ÆAU C¨öC¡è
    static public float GetEquipAbility(List<ItemInfo> EquipList, EquipOpt type){
        // Each slot contributes through GetAbStatItem, and an empty slot yields null, which adds 0
        // to the total.
        ItemInfo weaponInfo = GetEquipedWeapon(EquipList);
        ItemInfo armorInfo = GetEquipedArmor(EquipList);
        ItemInfo ringInfo = GetEquipedRing(EquipList);
        ItemInfo necklaceInfo = GetEquipedNecklace(EquipList);
        ItemInfo braceletsInfo = GetEquipedBracelets(EquipList);
        ItemInfo charmInfo = GetEquipedCharm(EquipList);

        return (GetAbStatItem(weaponInfo, type) + GetAbStatItem(armorInfo, type) + GetAbStatItem(ringInfo, type)
            + GetAbStatItem(necklaceInfo, type) + GetAbStatItem(braceletsInfo, type) + GetAbStatItem(charmInfo, type));
    }

    /// <summary>
    /// Scales the item's base stat for the chosen option by the upgrade row looked up from Grade
    /// and exp, and by the enchant factor looked up from Grade and Star. Example: Attack 50, Stat
    /// 1.2 and enchant 1.5 give 90. An option with no branch returns 0.
    /// </summary>
    static float GetAbStatItem(ItemInfo item, EquipOpt type){
        float ab = 0.0f;
        if(item == null) return ab;

        DataBase.EquipmentUpgrade upgdb = DB.Instance.GetEquipUpgrade2( item.Grade, item.exp );
        float enchant = DB.Instance.GetEnchant(item.Grade, item.Star);

        if(type == EquipOpt.Attack){
            ab = item.m_Equipment.Attack.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.AttackSpeed ){
            ab = item.m_Equipment.AttackSpeed.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.CriticalDamage ){
            ab = item.m_Equipment.CriticalDamage.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.CriticalRate ){
            ab = item.m_Equipment.CriticalRate.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.Defence ){
            ab = item.m_Equipment.Defence.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.Dodge ){
            ab = item.m_Equipment.Dodge.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.Energy ){
            ab = item.m_Equipment.Energy.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.Grab ){
            ab = item.m_Equipment.Grab.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.HitBackDamage ){
            ab = item.m_Equipment.HitBackDamage.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.HitBackRate ){
            ab = item.m_Equipment.HitBackRate.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.HitRate ){
            ab = item.m_Equipment.HitRate.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.Parry ){
            ab = item.m_Equipment.Parry.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.QuickMove ){
            ab = item.m_Equipment.QuickMove.Value * upgdb.Stat.Value * enchant;
        }else if( type == EquipOpt.Vitality ){
            ab = item.m_Equipment.Vitality.Value * upgdb.Stat.Value * enchant;
        }

        return ab;
    }

    //¢¬OI-¡ÆAU C¨öC¡è
    static public float GetOptionStat(List<ItemInfo> EquipList, EquipOpt type){
        // Gathers one item per slot as GetEquipAbility does, but sums the flat m_EquipOption
        // values.
        ItemInfo weaponInfo = GetEquipedWeapon(EquipList);
        ItemInfo armorInfo = GetEquipedArmor(EquipList);
        ItemInfo ringInfo = GetEquipedRing(EquipList);
        ItemInfo necklaceInfo = GetEquipedNecklace(EquipList);
        ItemInfo braceletsInfo = GetEquipedBracelets(EquipList);
        ItemInfo charmInfo = GetEquipedCharm(EquipList);

        return (GetOptionStatItem(weaponInfo, type) + GetOptionStatItem(armorInfo, type) + GetOptionStatItem(ringInfo, type)
            + GetOptionStatItem(necklaceInfo, type) + GetOptionStatItem(braceletsInfo, type) + GetOptionStatItem(charmInfo, type));
    }
    /// <summary>
    /// Returns the option value as stored, with no upgrade or enchant scaling; null items and
    /// unlisted options give 0.
    /// </summary>
    static float GetOptionStatItem(ItemInfo item, EquipOpt type){
        float ab = 0.0f;
        if(item == null ) return ab;

        if(type == EquipOpt.Attack){
            return ab =  item.m_EquipOption.Attack.Value;
        }else if( type == EquipOpt.AttackSpeed ){
            return ab =  item.m_EquipOption.AttackSpeed.Value;
        }else if( type == EquipOpt.CriticalDamage ){
            return ab =  item.m_EquipOption.CriticalDamage.Value;
        }else if( type == EquipOpt.CriticalRate ){
            return ab =  item.m_EquipOption.CriticalRate.Value;
        }else if( type == EquipOpt.Defence ){
            return ab =  item.m_EquipOption.Defence.Value;
        }else if( type == EquipOpt.Dodge ){
            return ab =  item.m_EquipOption.Dodge.Value;
        }else if( type == EquipOpt.Energy ){
            return ab =  item.m_EquipOption.Energy.Value;
        }else if( type == EquipOpt.Grab ){
            return ab =  item.m_EquipOption.Grab.Value;
        }else if( type == EquipOpt.HitBackDamage ){
            return ab =  item.m_EquipOption.HitBackDamage.Value;
        }else if( type == EquipOpt.HitBackRate ){
            return ab =  item.m_EquipOption.HitBackRate.Value;
        }else if( type == EquipOpt.HitRate ){
            return ab =  item.m_EquipOption.HitRate.Value;
        }else if( type == EquipOpt.Parry ){
            return ab =  item.m_EquipOption.Parry.Value;
        }else if( type == EquipOpt.QuickMove ){
            return ab =  item.m_EquipOption.QuickMove.Value;
        }else if( type == EquipOpt.Vitality ){
            return ab =  item.m_EquipOption.Vitality.Value;
        }

        return ab;
    }

	/// <summary>
	/// Clears isNew on every inventory item except dice items, whose flags are left for
	/// RemoveAllNewTag_DiceItem, and on every pet. It then redraws the lobby notice only if a lobby
	/// exists.
	/// </summary>
	static public void RemoveAllNewTag_InvenItem(){
		for(int i=0;i<NetworkConnector.Inven.Count;i++){
			if(NetworkConnector.Inven[i].isNew){
				if(Telrolin.isDiceItem( (int)NetworkConnector.Inven[i].ItemId)) continue;
				NetworkConnector.Inven[i].isNew = false;
			}
		}
		for(int i=0;i<NetworkConnector.petInfo.Count;i++){
			if(NetworkConnector.petInfo[i].isNew){
				NetworkConnector.petInfo[i].isNew = false;
			}
		}

		if(cGUILobby.GetThis())
			cGUILobby.GetThis().Draw_Notice_Inven();
	}

    /// <summary>
    /// Clears isNew only on dice items; unlike the method above it calls cGUILobby.GetThis()
    /// without a check, so the lobby must exist.
    /// </summary>
    static public void RemoveAllNewTag_DiceItem(){
		for(int i=0;i<NetworkConnector.Inven.Count;i++){
			if(NetworkConnector.Inven[i].isNew){
                if(Telrolin.isDiceItem( (int)NetworkConnector.Inven[i].ItemId)){
    				NetworkConnector.Inven[i].isNew = false;
                }
			}
		}

        cGUILobby.GetThis().Draw_Notice_InvenDice( 0 );
    }
}
