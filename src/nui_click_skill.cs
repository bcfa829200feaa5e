/*
 * Sets up a skill icon button. On wake it adds an 80 by 80 collider and refreshes the icon, and a
 * click opens the skill purchase screen for its id. The refresh enables or disables the button by
 * player level for fixed skill ids and writes the learned level into the icon's child label.
 */
using UnityEngine;

public class nui_click_skill : UIButtonMessage {
	public int m_id;
	UILabel m_level;

	void Awake () {

		BoxCollider col = gameObject.AddComponent<BoxCollider>();
		col.size = new Vector3 (80, 80, 0);

		reload_click_skill ();
	}

	public void reload_click_skill(){
		// 잠겨있는 스킬일 경우 비활성화
		if(m_id == 901010101 || m_id == 901010116 || m_id == 901010117) {

			// The first group of ids is always enabled, and ids outside every group keep their
			// current button state.
			cGUI.sThis.DoActive_btn(transform,true);

		}
		else if(m_id == 901010102 ||  m_id == 901010118 || m_id == 901010119){
			// These ids unlock at level 5, and later groups need 10, 20 and 30, e.g. a level 12
			// player gets the 5 and 10 groups enabled and the rest disabled.
			if(cPlayerBox.sThis.level >= 5)
			{
				cGUI.sThis.DoActive_btn(transform,true);
			}else{
				cGUI.sThis.DoActive_btn(transform,false);
			}
		}
		else if(m_id == 901010109 ||  m_id == 901010120 || m_id == 901010122 || m_id == 901010121){
			if(cPlayerBox.sThis.level >= 10)
			{
				cGUI.sThis.DoActive_btn(transform,true);
			}else{
				cGUI.sThis.DoActive_btn(transform,false);
			}
		}
		else if(m_id == 901010115 ||  m_id == 901010123 || m_id == 901010124){
			if(cPlayerBox.sThis.level >= 20)
			{
				cGUI.sThis.DoActive_btn(transform,true);
			}else{
				cGUI.sThis.DoActive_btn(transform,false);
			}
		}
		else if(m_id == 901010110 ||  m_id == 901010125 || m_id == 901010126){
			if(cPlayerBox.sThis.level >= 30)
			{
				cGUI.sThis.DoActive_btn(transform,true);
			}else{
				cGUI.sThis.DoActive_btn(transform,false);
			}
		}

		// 레벨 
		NetworkConnector.SkillInfo Existing_skill = cPlayerBox.FindSkill (m_id);
		if (Existing_skill != null) {
			m_level = Telrolin.Find<UILabel>(transform);
			// Level 10 or above shows MAX, and a skill the player lacks shows 0.
			if(Existing_skill.level >= 10)
				m_level.text = "MAX";
			else
				m_level.text = Existing_skill.level.ToString();
		}else{
			m_level = Telrolin.Find<UILabel>(transform);
			m_level.text = "0";
		}
	}

	void OnClick(){
		if (Telrolin.isNUI_Dummy())
			return;
		
		DrawPoint();
		
		nui_LobbySkill.sThis.Open_BuySkill (m_id);
	}
	void DrawPoint()
	{
		cSoundBox.sThis.PlaySound (0, Vector3.zero,1);
		cGUILobby.GetThis().Mouse_Click_point2 (transform.position); 
	}
}
