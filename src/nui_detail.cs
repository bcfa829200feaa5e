/*
 * Shows the detail popup under the inventory. Open records this as the shared instance, finds and
 * activates the panel, then fills it; Close hides it and isVisible reports whether it is active.
 * The fill writes the player's level, experience, nickname and stats, plus the equipped pet's
 * description, attack and element icon, hiding the pet section when none is equipped.
 */
using UnityEngine;

public class nui_detail : MonoBehaviour {

	public static nui_detail sThis;
	public Transform m_Mat;


	public static bool isVisible()
	{
		if (sThis == null)
			return false;
		
		// Both the instance and the panel are set only in Open, so this reports false until Open
		// has run.
		if (sThis.m_Mat == null)
			return false;
		
		return sThis.m_Mat.gameObject.gameObject.activeSelf;
	}

	public void Open(){

		sThis = this;
		m_Mat = Telrolin.FindTransform(nui_inventory.sThis.m_Mat, "Panel_Popup_DetailInformation");
		m_Mat.gameObject.SetActive (true);
		DrawDetail ();


	}
	public void Close(){
		m_Mat.gameObject.SetActive (false);
	}
	void DrawDetail()
	{
		// 유저 정보
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "numLv").text = Player.sThis.m_level.ToString();
		// The requirement comes from the next level's row, clamped to 1..100, e.g. level 7 reads
		// row 8 while level 100 reads row 100 itself.
		int t_Exp = (int)DB.Instance.GetHeroAbility(Mathf.Clamp(Player.sThis.m_level+1, 1, 100)).Exp.Value;
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "numExp").text = NetworkConnector.characterInfo.Exp + " / " + t_Exp;
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo").text = cPlayerBox.sThis.nickname;

		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "Label_Attack", "num").text = string.Format ("{0:0.##}", Player.sThis.m_attack);
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "Label_Defence", "num").text = string.Format ("{0:0.##}", Player.sThis.m_defence);
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "Label_Vitality", "num").text = string.Format ("{0:0.##}", Player.sThis.m_health_max);
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "Label_Energy", "num").text = string.Format ("{0:0.##}", Player.sThis.m_energy_max);
		// Rates are fractions shown as percentages, e.g. 0.125 becomes 12.5% under the 0.##
		// format.
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "Label_HitRate", "num").text = string.Format ("{0:0.##}%", Player.sThis.m_hitRate * 100);
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "Label_Critical", "num").text = string.Format ("{0:0.##}%", Player.sThis.m_criticalRate * 100);
		Telrolin.Find_UILabel (m_Mat, "Label_UserInfo", "Label_AtkSpeed", "num").text = string.Format ("{0:0.##}", Player.sThis.m_attackSpeed);




		// 펫 정보

		if (Player.sThis.m_pet) {
			Telrolin.Find_UILabel(m_Mat, "Label_PetInfo").gameObject.SetActive(true);

			DataBase.Item item = DB.Instance.GetItem_data ((int)Player.sThis.m_pet.m_petInfo.ItemId);


			Telrolin.Find_UILabel (m_Mat, "Label_PetInfo").text = item.Desc.Value;
			Telrolin.Find_UILabel (m_Mat, "Label_PetInfo", "Label_Attack", "num").text = string.Format ("{0:0.##}", Player.sThis.m_pet.m_petInfo.m_PetAbility.PetAttack.Value);

			// The element value is appended to card_att_0, e.g. 3 selects card_att_03.
			Telrolin.Find_UISprite (m_Mat, "Label_Property", "Sprite").spriteName = "card_att_0"+ Player.sThis.m_pet.m_petInfo.m_PetAbility.Elemental.Value.ToString();
		}else{
			Telrolin.Find_UILabel(m_Mat, "Label_PetInfo").gameObject.SetActive(false);
		}
		



	}



}
