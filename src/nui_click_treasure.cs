using UnityEngine;

public class nui_click_treasure : UIButtonMessage {
	public NetworkConnector.TreasureItem m_treasure;


	void OnClick(){ 
		if (Telrolin.isNUI_Dummy())
			return;

		
		// Cards under the reward slot only show item details and skip the pillage checks.
		if (transform.parent.name == "Position_Reward") {
			nui_ViewItem.sThis.m_itemid = (int)m_treasure.treasureId;
			nui_ViewItem.sThis.Open();
			return;
		}

		// 클릭해도 되는지 판단.
		if (!isPossibleClick())
			return;


		Telrolin.LOOG ("aaa", m_treasure.icon);


		nui_Pillage.sThis.Open_SelectOpponent (m_treasure);

	}

	// 보물을 풀수 있는 상태인가.
	bool isPossibleClick(){
		if (m_treasure.treasureCnt > 0)
			return true;


		// 주사위로 얻은 보물의 경우 1칸이하의 숫자만 남은 경우 보물도 0개 이다.
		// 하지만 해당 보물이 진짜 채칙된건지 아닌지 확인을 해서 채칙된거면 
		// 풀수있다.
		if (m_treasure.treasureCnt == 0) {

			// 이 녀석을 포함하는 보물 셋을 찾는다.
			NetworkConnector.TreasureSet t_set = null;
			for(int i=0 ; i<NetworkConnector.treasureSet.Count; i++){
				// Only the first four entries of each set are searched, so every set must hold at
				// least four.
				for(int j=0; j<4; j++){
					if(NetworkConnector.treasureSet[i].treasure[j].treasureId == m_treasure.treasureId)
					{
						t_set = NetworkConnector.treasureSet[i];
						break;
					}
				}
				if(t_set != null)break;
			}

			// A treasure that belongs to no set cannot be opened.
			if(t_set == null)
				return false;

			for(int i=0; i<t_set.treasure.Count; i++)
			{
				if(t_set.treasure[i].treasureCnt > 0)
				{
					return true;
				}
			}
		}

		return false;
	}

}
