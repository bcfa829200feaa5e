/*
 * Reacts to a click on a pet card based on the inventory's current mode. In pet or normal view it
 * marks the card with the shared selection cursor and selects the pet; from normal view it first
 * switches to the pet tab. In star-up mode it passes the pet to the upgrade screen instead.
 */
using UnityEngine;

public class nui_click_invenPet : UIButtonMessage {
	public NetworkConnector.PetInfo m_pet;
	public UISprite NewTag;
	public UISprite Selected_Check;


	void OnClick(){
		if (Telrolin.isNUI_Dummy())
			return;

		DrawPoint();

		// 찌꺼기.
		nui_inventory.sThis.SelectCursor.gameObject.SetActive (false);

		// 스킬화면이 열렸을 경우 패스.
		if(nui_LobbySkill.isOpen())
			return;


		// 펫 보는 인벤토리.
		if(nui_inventory.Inven_mode == nui_inventory.MODE.PetNormal)
		{
			DrawCuror();
			nui_SelectPet.sThis.SelectPetCard (m_pet);
		}
		// 일반적인 인벤토리.
		else if(nui_inventory.Inven_mode == nui_inventory.MODE.Normal)
		{
			DrawCuror();
			nui_inventory.sThis.Press_Tab_Pet();
			nui_SelectPet.sThis.SelectPetCard (m_pet);
		}


		// 펫 강화 모드
		else if(nui_inventory.Inven_mode == nui_inventory.MODE.PetUpStar)
		{
			nui_UpStarPet.sThis.Select_UpItem(m_pet);
		}

	}
	void DrawPoint()
	{
		cSoundBox.sThis.PlaySound (0, Vector3.zero,1);
		cGUILobby.GetThis().Mouse_Click_point2 (transform.position); 
	}
	public void DrawCuror()
	{
		// 이미 장비하고 있는거라면 패스.
		if(transform.parent.name == "Equip_Pet")
			return;

		// The shared cursor, hidden earlier in OnClick, is moved under this card's parent and
		// centred on it.
		nui_inventory.sThis.SelectCursor.parent = transform.parent;
		nui_inventory.sThis.SelectCursor.gameObject.SetActive (true);
		nui_inventory.sThis.SelectCursor.localPosition = Vector3.zero;
	}
}
