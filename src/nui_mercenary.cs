/*
 * Shows the mercenary hire popup on the dice plate. Open finds the popup once, hides the dice
 * buttons and asks the server for hireable characters. RecvGetMercenary then fills a grid with one
 * row for each entry of NetworkConnector.hiredCharList. Rows with frInfo.type 1 show a hire button
 * or a cooldown, and all other rows show a gold price derived from both levels.
 */
using UnityEngine;
using System.Collections.Generic;
using AlsaVik;
using Mosframe;

public class nui_mercenary : MonoBehaviour
{
	public static nui_mercenary sThis;
	public static Transform sMat;
	
	void	Awake() {
		sThis = this;
	}


	// 열려있는지 detect
	public static bool isVisible() {		
		if ( sThis != null &&  sMat != null && sMat.gameObject.activeSelf ) 
			return true;
		
		return false;
	}

	public void Open(){		
		if ( sMat == null ){			
			// The popup is looked up only on the first Open and cached in the static field.
			sMat = Telrolin.FindTransform(transform, "Lobby_DicePlate", "Pop_Mercenary");
		}
		sMat.gameObject.SetActive( true );		
		nui_dice.sThis.show_buttons( false );
		
		NetworkConnector.SendGetMercenary();
	}
	
	public void Close () {
		sMat.gameObject.SetActive( false );
		nui_dice.sThis.Center();
	}
	
	public void RecvGetMercenary()
	{					
		Transform line = Telrolin.FindTransform( sMat, "HireList_Scroll", "1Line_MercenaryFriend" );
		UIGrid grid = Telrolin.FindTransform( sMat, "HireList_Scroll", "Grid" ).GetComponent<UIGrid>();
		// Old rows are removed before the template is cloned once for each entry.
		Telrolin.Destroy_Child( grid.transform );
		
		
		
		for ( int i = 0; i < NetworkConnector.hiredCharList.Count; i++){
			GameObject clone = NGUITools.AddChild(grid.gameObject, line.gameObject);
			
			clone.gameObject.SetActive(true);
			
			Telrolin.Find_UILabel( clone.transform, "PlayID" ).text = NetworkConnector.hiredCharList[i].frInfo.nickname;
			Telrolin.Find_UILabel( clone.transform, "Icon_Player", "Label" ).text = "Lv" + DB.Instance.GetHeroLevel( (uint)NetworkConnector.hiredCharList[i].frInfo.charExp );			
			
			if ( NetworkConnector.hiredCharList[i].frInfo.type == 1) { // 내 친구.			
				Telrolin.FindTransform( clone.transform, "FriendTag" ).gameObject.SetActive(true);
			}else{
				Telrolin.FindTransform( clone.transform, "FriendTag" ).gameObject.SetActive(false);
			}
			
			
			// Each row's nui_click_mercenary gets its own list entry.
			clone.GetComponent<nui_click_mercenary>().chr = NetworkConnector.hiredCharList[i];
			
			if ( NetworkConnector.hiredCharList[i].frInfo.type == 1 ) {
				// elapsedTime is read as seconds; below four hours the hire button is hidden and
				// the elapsed hours and minutes are shown, so 9000 seconds gives 02:30.
				System.TimeSpan ts = new System.TimeSpan( 0, 0, NetworkConnector.hiredCharList[i].frInfo.elapsedTime );				
				
				Transform hire = Telrolin.FindTransform( clone.transform, "New_Button_Common" );
				if ( ts.TotalHours >= 4 ){
					hire.gameObject.SetActive(true);
				}else{
					hire.gameObject.SetActive(false);
					Telrolin.Find_UILabel( clone.transform, "CoolTime" ).text = string.Format("{0:d2}:{1:d2}", ts.Hours, ts.Minutes );
				}

			}else{
				Transform hire_friend = Telrolin.FindTransform( clone.transform, "New_Button_Common", "Hire_Gold" );
				hire_friend.gameObject.SetActive(true);
				
				int hireLv = DB.Instance.GetHeroLevel( (uint)NetworkConnector.hiredCharList[i].frInfo.charExp );
				int price = 0;
				
				// With player level 10 and hire level 8 the price is 100 * 2 * (1/3) * 5,
				// truncated to 333; with hire level 12 it is 2 * 100 * 2 * 1.5 = 600.
				if ( cPlayerBox.sThis.level >= hireLv ) {
					// 내 레벨보다 낮을 때....
					price = (int)(100 * (1 + (float)(cPlayerBox.sThis.level) / 10.0f) * (1 / (float)(cPlayerBox.sThis.level - hireLv + 1) )  * 5) ;
				}else{
					// 내 레벨보다 높을 떄.
					price = (int)((hireLv - cPlayerBox.sThis.level) * 100 * (1 + (float)(cPlayerBox.sThis.level) / 10.0f) * 1.5f);
				}
				Telrolin.Find_UILabel( clone.transform, "New_Button_Common", "Hire_Gold", "Label" ).text = string.Format("{0:N0}", price);
				
				
				Telrolin.FindTransform( clone.transform, "New_Button_Common", "Hire_Friend" ).gameObject.SetActive(false);
			}
		}
		
		
		grid.enabled = true;		
		grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	
	public static bool isFriend( ulong accountCode )
	{
		// Returns true at the first friend whose account code matches, and false when the list is
		// empty or has no match.
		List<NetworkConnector.FriendInfo> list = NetworkConnector.friendList;
		for (int i = 0; i < NetworkConnector.friendList.Count; i++) {
			if (NetworkConnector.friendList[i].accountCode == accountCode) {
				return true;
			}
		}
		return false;
	}
}
