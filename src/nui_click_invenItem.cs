/*
 * Routes a click on an inventory item according to the current inventory mode or open popup. The
 * first matching branch wins: sell selection, star upgrade, consume (no action), equipment upgrade
 * material, equipped slot, equipped item, then the full compare popup.
 */
using UnityEngine;

public class nui_click_invenItem : UIButtonMessage
{
	public NetworkConnector.ItemInfo m_item;
	public UISprite NewTag;
	public UILabel InsufficientWarning;
	public UISprite Selected_Check;

	void OnClick()
	{
		// Clicks are ignored entirely while isNUI_Dummy is true.
		if (Telrolin.isNUI_Dummy())	return;
		
		DrawPoint();

		DataBase.Item item_data = DB.Instance.GetItem_data((int)m_item.ItemId);

		if (nui_inventory.Inven_mode == nui_inventory.MODE.SelectSell)
		{
			// Equipped items cannot be selected for selling.
			if (cMyEquip.FindEquiped(m_item.ItemCode) == null)
			{
				nui_inventory.sThis.SelectSell_Add(transform, m_item);
			}
		}
		else if (nui_inventory.Inven_mode == nui_inventory.MODE.EquipUpStar)
		{
			nGUIPop_Compare.sThis.Select_UpItem(m_item);
			nui_inventory.sThis.SelectUpStar_Add(transform, m_item);
		}
		else if (nui_inventory.Inven_mode == nui_inventory.MODE.Consume)
		{
			
		}
		else if (nui_EquipUpgrade.isVisible())
		{
			// Material is refused when the target is already at max level, when it is the target
			// itself, or when it is equipped.
			bool isMaxLevel = nui_EquipUpgrade.isCurMaxLevel(nui_EquipUpgrade.sThis.m_item);
			if (isMaxLevel)
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("이미 최고 레벨입니다."), Color.green);
				return;
			}

			if (nui_EquipUpgrade.sThis.m_item.ItemCode == m_item.ItemCode)
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("불가능 합니다"), Color.green);
			}
			else if (m_item.isEquiped)
			{
				cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("불가능 합니다"), Color.green);
			}
			else
			{
				nui_inventory.sThis.SelectEquipUpgrade_Add(transform, m_item);
			}
		}
		else if (transform.parent.parent.name == "Equipped")
		{
			// This branch covers items whose grandparent is named Equipped; nothing opens while
			// the skill popup is open, and pet mode switches to the equipment tab first.
			if (!nui_LobbySkill.isOpen())
            {
				if (nui_inventory.Inven_mode == nui_inventory.MODE.PetNormal)
                {
                    nui_inventory.sThis.Press_Tab_Equipment();
                }
				cGUILobby.GetThis().m_Pop_Compare.Open_Lobby_Pop_Compare(m_item);
            }
		}
		else if (cMyEquip.isEquiped(NetworkConnector.EquipItems, m_item.ItemCode))
		{
			// 장착되어있음.
			cGUILobby.GetThis().m_Pop_Compare.Open_Lobby_Pop_Compare(m_item);
		}
		else
		{
			cGUILobby.GetThis().m_Pop_Compare.Open_Full_Pop_Compare(m_item);
		}
	}

	void DrawPoint()
	{
		// Sound
		cSoundBox.sThis.PlaySound(0, Vector3.zero, 1f); 
		cGUILobby.GetThis().Mouse_Click_point2(transform.position);
	}
}
