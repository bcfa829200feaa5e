/*
 * When clicked, shows the attached dropped item's name as a green system message.
 */
using UnityEngine;

public class nui_click : UIButtonMessage 
{
	[HideInInspector]
	public NetworkConnector.DropItem m_drop;
	void OnClick()
	{
		DataBase.Item item = DB.Instance.GetItem_data((int)m_drop.ItemId);
		cGUI.sThis.m_SystemMessage.AddMessage(item.Name, Color.green);
	}
}
