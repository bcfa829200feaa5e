/*
 * Equipment row whose SetItem override only forwards to the base two-argument SetItem.
 */
using AlsaVik;
using UnityEngine;

public class NGUI_EquipChangeItem : NGUI_EquipInvenItem
{   
    /// <summary>
    /// 아이템의 정보를 표시
    /// </summary>
    public override void SetItem(NetworkConnector.ItemInfo SetverItem, DataBase.Item DBItem)
    {
        base.SetItem(SetverItem,DBItem);
        
    }
}
