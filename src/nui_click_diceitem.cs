/*
 * Uses the dice-screen item bound to this button when clicked. Item 406030101 needs a zone above 1
 * and a yes in a confirmation box, while other items are sent at once.
 */
using UnityEngine;


public class nui_click_diceitem : UIButtonMessage 
{
	[HideInInspector]
	public NetworkConnector.ItemInfo m_item;
	void OnClick()
	{
		Telrolin.LOOG ("OnClick==>", m_item);
		
		if(m_item.ItemId==406030101)	// 날개 전용 함수 
		{
			// 1단계이면 불가능
			if(nui_dice.s_zone <= 1)	return;	
			
			GameObject messageBox = MessageboxYesNo.Play(string.Empty, "날개를 사용하여 한 단계 낮은 존으로 이동 하시겠습니까?", Localization.Get("예"), wing_yes, Localization.Get("아니오"), null );
		}
		else 
		{
			// 아이템 사용
			if(NetworkConnector.SendUseItem(m_item.ItemCode, 1, "Dice_Useitem"))
			{
				// NUI_Dummy runs only when SendUseItem reports success; wing_yes follows the same
				// steps.
				Telrolin.NUI_Dummy(true, 0.01f, true);
			}
		}
	}
    
    void wing_yes()
    {
        // 아이템 사용
		if(NetworkConnector.SendUseItem(m_item.ItemCode, 1, "Dice_Useitem"))
		{
			Telrolin.NUI_Dummy(true, 0.01f, true);
		}
    }
}
