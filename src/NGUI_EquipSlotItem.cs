using UnityEngine;

/// <summary>
/// One equipment slot of the NGUI inventory: holds the server item (the subclasses draw the
/// database row SetItem is given), and the check mark shown while the item is selected.
/// </summary>
public class NGUI_EquipSlotItem : MonoBehaviour
{
    public NetworkConnector.ItemInfo ServerItem;
    public Transform Sel_Check;

    public virtual void SetItem(NetworkConnector.ItemInfo serverItem, DataBase.Item dbItem)
    {
        ServerItem = serverItem;
    }
}
