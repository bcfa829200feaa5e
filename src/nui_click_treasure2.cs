/*
 * A click shows the item name for the stored treasure id as a white system message.
 */
using UnityEngine;

public class nui_click_treasure2 : UIButtonMessage {
	public int treasure_id;
	public int request_count;
	public int cur_count;


	void OnClick(){
		if (Telrolin.isNUI_Dummy())
			return ;

		DataBase.Item item = DB.Instance.GetItem_data (treasure_id);
		cGUI.sThis.m_SystemMessage.AddMessage(item.Name.Value, Color.white);

	}
}
