using UnityEngine;

/// <summary>
/// The lobby's equipment inventory; the selected tab (Defines.EquipType: Weapon, Armor,
/// Accessory) is shared with the popups.
/// </summary>
public class NGUI_EquipInventory : MonoBehaviour
{
    public static int sSelectTab = (int)DataBase.Defines.EquipType.Weapon;
}
