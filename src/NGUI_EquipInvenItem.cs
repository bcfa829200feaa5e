/*
 * Inventory row for one equipment item. SetItem fills the base slot, the name, the selection
 * check, and a background color and warning tag that depend on the item's Active flag; it writes a
 * stat line only for items cMyEquip reports as equipped. The static ObtainStat compares an item's
 * main stat with that of the equipped item of the same type, and SetStat uses the sign of that
 * difference to color the shown value. ObtainSubStat picks the main option for the item's type and
 * lets ObtainSubStat_post report the first other stat the item has, scaled by upgrade and enchant
 * factors.
 */
using UnityEngine;
using AlsaVik;
using DataBase;

public class NGUI_EquipInvenItem : NGUI_EquipSlotItem
{
    public UILabel  Name;
    public UILabel stat;
    
    private NGUI_EquipInventory Inven;

    public UISprite m_bg;
    public  Transform     tagWarning;

    /// <summary>
    /// ServerItem and DBItem must not be null, because their fields are read directly after the
    /// base SetItem call.
    /// </summary>
    public void SetItem(NGUI_EquipInventory Inven, NetworkConnector.ItemInfo ServerItem, DataBase.Item DBItem)
    {
        this.Inven = Inven;
        
        base.SetItem(ServerItem, DBItem);

        Name.text = DBItem.Name;

        

        // The check mark follows ServerItem.isSelect on every call, so a row set again shows the
        // new state.
        if (ServerItem.isSelect)
        {
            Sel_Check.gameObject.SetActive(true);
        }
                    
        else
            Sel_Check.gameObject.SetActive(false);
        // Only equipped items get a stat line; every other item has the label cleared to an empty
        // string.
        if (cMyEquip.isEquipItem(ServerItem.ItemId))
        {
            SetStat(ServerItem);
        }
        else
        {
            stat.text = "";
            
        }

        // Active equal to 1 gives the first background color and hides the warning tag; any other
        // value uses the second color and shows the tag.
        if (ServerItem.Active == 1)
        {
            m_bg.color = Telrolin.ColorTo(167f, 141f, 102f);
            tagWarning.gameObject.SetActive(false);
        }
        else
        {
            m_bg.color = Telrolin.ColorTo(122f, 122f, 122f);
            tagWarning.gameObject.SetActive(true);
            
        }
    }
    /// <summary>
    /// Returns the candidate's main stat for its type minus that of the equipped item of the same
    /// type, each taken as base value plus option bonus. Example: a weapon with Attack 50 and
    /// option 5 against an equipped one with 40 and 3 gives 12. A type outside the six checked
    /// returns 0.
    /// </summary>
    public static float ObtainStat(NetworkConnector.ItemInfo compitem)
    {        
        float compstat = 0;

        if (Defines.GetEquipType(compitem.ItemId) == Defines.EquipType.Weapon)
        {
            NetworkConnector.ItemInfo weaponinfo = cMyEquip.GetEquipedWeapon(NetworkConnector.EquipItems);

            compstat = compitem.m_Equipment.Attack.Value + compitem.m_EquipOption.Attack - (weaponinfo.m_Equipment.Attack.Value + weaponinfo.m_EquipOption.Attack);
        }
        else if (Defines.GetEquipType(compitem.ItemId) == Defines.EquipType.Armor)
        {
            NetworkConnector.ItemInfo Armorinfo = cMyEquip.GetEquipedArmor(NetworkConnector.EquipItems);

            compstat = compitem.m_Equipment.Defence.Value + compitem.m_EquipOption.Defence - (Armorinfo.m_Equipment.Defence.Value + Armorinfo.m_EquipOption.Defence);
        }
        else if (Defines.GetEquipType(compitem.ItemId) == Defines.EquipType.Ring)
        {
            NetworkConnector.ItemInfo Ringinfo = cMyEquip.GetEquipedRing(NetworkConnector.EquipItems);
            // For the ring and the three branches below, a freshly constructed ItemInfo is
            // compared when nothing of that type is equipped.
            if(Ringinfo==null) Ringinfo = new NetworkConnector.ItemInfo();

            compstat = compitem.m_Equipment.Energy.Value + compitem.m_EquipOption.Energy - (Ringinfo.m_Equipment.Energy.Value + Ringinfo.m_EquipOption.Energy);
        }
        else if (Defines.GetEquipType(compitem.ItemId) == Defines.EquipType.Necklace)
        {
            NetworkConnector.ItemInfo Necklaceinfo = cMyEquip.GetEquipedNecklace(NetworkConnector.EquipItems);
            if (Necklaceinfo == null) Necklaceinfo = new NetworkConnector.ItemInfo();

            compstat = compitem.m_Equipment.Vitality.Value + compitem.m_EquipOption.Vitality - (Necklaceinfo.m_Equipment.Vitality.Value + Necklaceinfo.m_EquipOption.Vitality);
        }
        else if (Defines.GetEquipType(compitem.ItemId) == Defines.EquipType.Bracelets)
        {
            NetworkConnector.ItemInfo Bracein = cMyEquip.GetEquipedBracelets(NetworkConnector.EquipItems);
            if (Bracein == null) Bracein = new NetworkConnector.ItemInfo();

            compstat = compitem.m_Equipment.HitRate.Value + compitem.m_EquipOption.HitRate - (Bracein.m_Equipment.HitRate.Value + Bracein.m_EquipOption.HitRate);
        }
        else if (Defines.GetEquipType(compitem.ItemId) == Defines.EquipType.Charm)
        {
            NetworkConnector.ItemInfo charminfo = cMyEquip.GetEquipedCharm(NetworkConnector.EquipItems);
            if (charminfo == null) charminfo = new NetworkConnector.ItemInfo();

            compstat = compitem.m_Equipment.CriticalRate.Value + compitem.m_EquipOption.CriticalRate - (charminfo.m_Equipment.CriticalRate.Value + charminfo.m_EquipOption.CriticalRate);
        }
        return compstat;
    }
    /// <summary>
    /// The number shown is the item's own base ability from GetBaseAbility; ObtainStat's difference
    /// only chooses its NGUI color tag: green when higher than equipped, white when equal, red when
    /// lower.
    /// </summary>
    public void SetStat(NetworkConnector.ItemInfo SvItem)
    {
        // A null item is logged and leaves the label as it was.
        if (SvItem == null) { Telrolin.LOOG("SvItem-NULL"); return;}
        DataBase.Defines.EquipType equiptype       = DataBase.Defines.GetEquipType(SvItem.ItemId);
        DataBase.Defines.AbilityType AbilityType   = DataBase.Defines.GetAbility(equiptype);
        float BaseValue = DataBase.Defines.GetBaseAbility(SvItem);
        // The difference is truncated toward zero, so 0.6 and -0.6 both count as equal and show
        // white.
        int diff = (int)ObtainStat(SvItem);
        if (diff > 0)
        {
            stat.color = Color.white;
            // The format "0.##" prints at most two decimals, so 12.5 shows "12.5" and 12.0 shows
            // "12".
            stat.text = string.Format("[00ff00]{0} [00ff00]{1:0.##}", AbilityType, BaseValue);
        }
        else
        {
            if (diff == 0)
            {
                stat.color = Color.white;
                stat.text = string.Format("[00ff00]{0} [ffffff]{1:0.##}", AbilityType, BaseValue);
            }
            else
            {
                stat.color = Color.white;
                stat.text = string.Format("[00ff00]{0} [ff0000]{1:0.##}", AbilityType, BaseValue);
            }
        }
    }
    /// <summary>
    ///  강화 아이템 또는 착용 아이템의 랜덤 스텟을 보여줌
    /// </summary>
    /// <param name="item">강화 아이템</param>
    /// <param name="type">강화 종류</param>
    /// <param name="val">강화 양</param>
    public static void ObtainSubStat(NetworkConnector.ItemInfo item, ref Defines.EquipOpt type, ref float val)
    {
        // The upgrade row comes from the item's grade and experience. Each branch passes its
        // type's main option as curtype: weapon Attack, armor Defence, ring Energy, necklace
        // Vitality, bracelets HitRate, charm CriticalRate. type and val keep the caller's values
        // when no branch matches.
        EquipmentUpgrade EqUpgrade = DB.Instance.GetEquipUpgrade2(item.Grade, item.exp);

        if(Defines.GetEquipType(item.ItemId) == Defines.EquipType.Weapon)	//무기류
        {
            NetworkConnector.ItemInfo weaponinfo = cMyEquip.GetEquipedWeapon(NetworkConnector.EquipItems);
            ObtainSubStat_post(Defines.EquipOpt.Attack, item, EqUpgrade, ref type, ref val);
        }
        else if (Defines.GetEquipType(item.ItemId) == Defines.EquipType.Armor)	//방어구류
        {
            NetworkConnector.ItemInfo Armorinfo = cMyEquip.GetEquipedArmor(NetworkConnector.EquipItems);
            ObtainSubStat_post(Defines.EquipOpt.Defence, item, EqUpgrade, ref type, ref val);
        }
        else if (Defines.GetEquipType(item.ItemId) == Defines.EquipType.Ring)	//반지류
        {
            NetworkConnector.ItemInfo Ringinfo = cMyEquip.GetEquipedRing(NetworkConnector.EquipItems);
            ObtainSubStat_post(Defines.EquipOpt.Energy, item, EqUpgrade, ref type, ref val);
        }
        else if (Defines.GetEquipType(item.ItemId) == Defines.EquipType.Necklace)	//목걸이류
        {
            NetworkConnector.ItemInfo Necklaceinfo = cMyEquip.GetEquipedNecklace(NetworkConnector.EquipItems);
            ObtainSubStat_post(Defines.EquipOpt.Vitality, item, EqUpgrade, ref type, ref val);
        }
        else if (Defines.GetEquipType(item.ItemId) == Defines.EquipType.Bracelets)	//장신구류
        {
            NetworkConnector.ItemInfo Bracein = cMyEquip.GetEquipedBracelets(NetworkConnector.EquipItems);
            ObtainSubStat_post(Defines.EquipOpt.HitRate, item, EqUpgrade, ref type, ref val);
        }
        else if (Defines.GetEquipType(item.ItemId) == Defines.EquipType.Charm)	//보주류
        {
            NetworkConnector.ItemInfo charminfo = cMyEquip.GetEquipedCharm(NetworkConnector.EquipItems);
            ObtainSubStat_post(Defines.EquipOpt.CriticalRate, item, EqUpgrade, ref type, ref val);
        }
    }

    /// <summary>
    /// 증가시키지 않는 스텟을 보여주기 위한 용도
    /// </summary>
    /// <param name="curtype">증가하는 스텟</param>
    /// <param name="item">강화 아이템</param>
    /// <param name="type">증가하지 않는 아이템의 종류</param>
    /// <param name="val">증가하지 않는 아이템의 값</param>
    public static void ObtainSubStat_post(Defines.EquipOpt curtype, NetworkConnector.ItemInfo item, EquipmentUpgrade EqUpgrade, ref Defines.EquipOpt type, ref float val)
    {
        // Stats are scanned in the fixed order Vitality, Energy, Attack, Defence, HitRate, Parry,
        // CriticalRate. Only the first stat other than curtype whose base value is above zero is
        // reported, multiplied by the upgrade row's Stat factor and the enchant factor for grade
        // and star. Example: Vitality 10, Stat 1.5 and enchant 2 give 30. Later stats are never
        // reported, and if none qualifies, type and val keep the caller's values.
        float enchant = DB.Instance.GetEnchant(item.Grade, item.Star);
        if (curtype != Defines.EquipOpt.Vitality && item.m_Equipment.Vitality.Value > 0)
        {
            type = Defines.EquipOpt.Vitality;
            val = item.m_Equipment.Vitality.Value * EqUpgrade.Stat.Value * enchant;
        }
        else if (curtype != Defines.EquipOpt.Energy && item.m_Equipment.Energy.Value > 0)
        {
            type = Defines.EquipOpt.Energy;
            val = item.m_Equipment.Energy.Value * EqUpgrade.Stat.Value * enchant;
        }
        else if (curtype != Defines.EquipOpt.Attack && item.m_Equipment.Attack.Value > 0)
        {
            type = Defines.EquipOpt.Attack;
            val = item.m_Equipment.Attack.Value * EqUpgrade.Stat.Value * enchant;
        }
        else if (curtype != Defines.EquipOpt.Defence && item.m_Equipment.Defence.Value > 0)
        {
            type = Defines.EquipOpt.Defence;
            val = item.m_Equipment.Defence.Value * EqUpgrade.Stat.Value * enchant;
        }
        else if (curtype != Defines.EquipOpt.HitRate && item.m_Equipment.HitRate.Value > 0)
        {
            type = Defines.EquipOpt.HitRate;
            val = item.m_Equipment.HitRate.Value * EqUpgrade.Stat.Value * enchant;
        }
        else if (curtype != Defines.EquipOpt.Parry && item.m_Equipment.Parry.Value > 0)
        {
            type = Defines.EquipOpt.Parry;
            val = item.m_Equipment.Parry.Value * EqUpgrade.Stat.Value * enchant;
        }
        else if (curtype != Defines.EquipOpt.CriticalRate && item.m_Equipment.CriticalRate.Value > 0)
        {
            type = Defines.EquipOpt.CriticalRate;
            val = item.m_Equipment.CriticalRate.Value * EqUpgrade.Stat.Value * enchant;
        }
    }
    public void OnClick()
    {
    }
}
