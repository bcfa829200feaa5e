/*
 * Runs the mail popup. Opening it requests up to 100 mails from the server. The reply path,
 * RecvGetMailList then DrawMail, clones a row template into a scrolling grid for each entry of
 * NetworkConnector.mailInfo. Tapping a row's button sends the mail code read from its label, and
 * RecvDownloadMailItem marks the row whose name matches that code. PressAllGet walks the grid and
 * clicks each "Get" button in turn, while isDoingAllGet keeps Close from running. The entry field
 * remembers whether the popup was opened from the lobby, so Close knows whether to restore the
 * lobby widgets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;
using Mosframe;

public class nui_mail : MonoBehaviour
{
	/// <summary>
	/// Static so isOpen can be called without an instance; it stays null until Open or Open2 has
	/// run, so isOpen reports false before the first opening.
	/// </summary>
	public static Transform sMat;
	
	public static nui_mail sThis;
	
	OPENENTRY	entry;
	
	void  Start (){
		sThis = this;
	}


	public static bool isOpen()
	{
		if ( sMat == null ){
			return false;
		}

		return sMat.gameObject.activeSelf;
	}
	
	
	public void  Open (){
		if ( cGUILobby.GetThis() == null ){
			return ;
		}

		// If the request cannot be sent, nothing is shown and entry keeps its previous value.
		if ( NetworkConnector.Instance.SendGetMailList(0, 100) == false ){
			return ;
		}

		entry = OPENENTRY.Lobby;

		Telrolin.NUI_Dummy(true, 0.5f, true);		
		sMat = Telrolin.FindTransform(transform , "Pop_Mail");
		sMat.gameObject.SetActive(true);
		// Lobby widgets are hidden only on this path; Open2 leaves them alone, and Close restores
		// them only when entry is Lobby.
		cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
		cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);

		isDoingAllGet = false;
	}

	public void Open2()
	{
		if ( cGUILobby.GetThis() == null ){
			return ;
		}
		
		if ( NetworkConnector.Instance.SendGetMailList(0, 100) == false ){
			return ;
		}
		
		entry = OPENENTRY.Dice;
		
		Telrolin.NUI_Dummy(true, 0.5f, true);		
		sMat = Telrolin.FindTransform(transform , "Pop_Mail");
		sMat.gameObject.SetActive(true);
	}
	

	
	public void	RecvGetMailList( int totalCnt )
	{
		Telrolin.LOOG("RecvGetMailList" + totalCnt);
		// A list reply that arrives while the popup is closed only updates the lobby's mail count
		// and draws nothing.
		if ( isOpen() == false ){
			cGUILobby.GetThis().Draw_Notice_Mail(totalCnt);
			return;
		}

		Telrolin.NUI_Dummy(false);

		DrawMail();
	}
	
	
	public void	GetMail( UILabel lb )
	{
		Telrolin.LOOG("GetMail", lb.text);

		// The label holds the mail code written by DrawMail; ulong.Parse throws if the text is not
		// a number.
		ulong mailCode = ulong.Parse(lb.text);

		NetworkConnector.Instance.SendDownloadMailItem(mailCode);
	}
	
	public void	RecvDownloadMailItem( ulong mailCode, int itemId){
		Telrolin.LOOG("RecvDownloadMailItem" + mailCode);
		Telrolin.NUI_Dummy(false);
		
		// DrawMail names each row after its mail code, which is how the claimed row is found here.
		Transform trMail = Telrolin.FindTransform(sMat, "PlayerList_scroll", mailCode.ToString() );
		
		Telrolin.Find_UISprite(trMail, "GetCheck").gameObject.SetActive(true);
		Telrolin.Find_UISprite(trMail, "ButtonDefault").gameObject.SetActive(false);
	}
	
	IEnumerator Eff_Gold( Transform eff )
	{
		eff.gameObject.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		eff.gameObject.SetActive(false);
	}
	
	
	public void	DrawMail(){
		Telrolin.LOOG("DrawMail");
		List<NetworkConnector.MailInfo> list = NetworkConnector.mailInfo;
		int count = list.Count;
		
		// With an empty list the grid is not cleared, so rows from an earlier draw remain.
		if ( count > 0 ){
			UIAtlas atlas = Telrolin.Find_UISprite(transform, "Equip_Pop_Upgrade", "Position_Icon_Target", "Icon_normal", "Icon").atlas;
			Transform cloned = null;
			
			Transform cloner = Telrolin.FindTransform(sMat, "1Line_Mail" );
			Transform parent = Telrolin.FindTransform(sMat, "PlayerList_scroll", "Grid" );
			
			Telrolin.Destroy_Child( parent );
			
			
			for ( int i = 0; i < count; i++ ){
				cloned = Instantiate(cloner) as Transform;
				if ( cloned ){
					cloned.parent = parent;
					cloned.localPosition = Vector3.zero;				
					cloned.localScale = Vector3.one;
					cloned.name = list[i].mailCode.ToString();
					
					// When itemID is zero, count is read as an item id: it picks the name and
					// icon, and the message key is formatted with the sender name and that item
					// name.
					if ( list[i].itemID == 0 ){
						DataBase.Item item = DB.Instance.GetItem_data((int)(list[i].count) );
						string name = item.Name.Value;
												
						Transform trIcon = Telrolin.FindTransform(cloned, "Icon_normal");
						Telrolin.Icon_Normal( trIcon, list[i].count, 50);
						
						Telrolin.Find_UILabel(cloned, "ButtonDefault", "Label").text = Localization.Get("확인");
						Telrolin.Find_UILabel(cloned, "Contents_item").text = string.Format(Localization.Get(list[i].message), list[i].senderName, name );
					}else{
						// The icon source is chosen in order: pets use the pet atlas, item
						// 304010101 copies the soulstone sprite from the top bar, and other items
						// use the atlas taken from the upgrade popup.
						DataBase.Item item = DB.Instance.GetItem_data((int)(list[i].itemID) );

						// 펫인 경우...
						if ( cMyEquip.isPet((int)list[i].itemID) ) {
							Telrolin.Find_UISprite(cloned, "Icon_normal", "Icon").atlas = cGUI.sThis.pet_atlas;
							Telrolin.Find_UISprite(cloned, "Icon_normal", "Icon").spriteName = item.Icon.Value;
						}
						else if (list[i].itemID == 304010101) {
							Telrolin.Find_UISprite(cloned, "Icon_normal", "Icon").atlas = Telrolin.Find_UISprite( transform, "General_TopBg", "soulstone" ).atlas;
							Telrolin.Find_UISprite(cloned, "Icon_normal", "Icon").spriteName = Telrolin.Find_UISprite( transform, "General_TopBg", "soulstone" ).spriteName;
						}
						else {
							Telrolin.Find_UISprite(cloned, "Icon_normal", "Icon").atlas = atlas;
							bool isEquip = cMyEquip.isEquipItem( (int)list[i].itemID );
							if (isEquip == true)
							{
								DataBase.Equipment equip = DB.Instance.GetEquipment( (int)list[i].itemID );
								Transform trIcon = Telrolin.FindTransform(cloned, "Icon_normal");
								Telrolin.Icon_Normal( trIcon, list[i].itemID, (int)(equip.Grade.Value ), list[i].itemStar, 0);
							}else{
								// Items with T1 equal to 5 and T2 equal to 1 share the fixed
								// sprite name Icon_Gem instead of their own icon.
								if ( item.T1.Value == 5 && item.T2.Value == 1 ){
									Telrolin.Find_UISprite(cloned, "Icon_normal", "Icon").spriteName = "Icon_Gem";
								}else{
									Telrolin.Find_UISprite(cloned, "Icon_normal", "Icon").spriteName = item.Icon.Value;
								}
							}
						}

						Telrolin.Find_UILabel(cloned, "Contents_item").text = (string)(item.Name) + " X " + list[i].count;
						// PressAllGet_post picks rows by this label text, so only rows with a
						// nonzero itemID are clicked by it; the zero-itemID rows get a different
						// key.
						Telrolin.Find_UILabel(cloned, "ButtonDefault", "Label").text = Localization.Get("Get");
					}
					
					Telrolin.Find_UILabel(cloned, "Contents_title").text = Localization.Get(list[i].title);
					Telrolin.Find_UILabel(cloned, "date").text = list[i].createAt;
					Telrolin.Find_UILabel(cloned, "mail_code").text = list[i].mailCode.ToString();
					
					cloned.gameObject.SetActive(true);
				}			
			}
			// Enabling the grid lets it lay out the new rows, and the scroll view is reset to its
			// start position.
			parent.GetComponent<UIGrid>().enabled = true;
			parent.parent.GetComponent<UIScrollView>().ResetPosition();
		}			
	}
	
	
	public void	Close(){
		// Closing is refused while PressAllGet_post is still clicking rows.
		if (isDoingAllGet == true) {
			return;
		}
		
		
		if ( cGUILobby.GetThis() != null ){
			Transform trChild = null;
			int childCount = Scroll.transform.childCount;
			// Every child except the row template named 1Line_Mail is destroyed; Destroy is
			// deferred to the end of the frame, so indices stay valid during the loop.
			for (int i = 0; i < childCount; i++) {
				trChild = Scroll.transform.GetChild(i);
				if (trChild.name != "1Line_Mail")
					Destroy(Scroll.transform.GetChild(i).gameObject);
			}
			
			sMat.gameObject.SetActive(false);			

			// Refreshes the pet and item lists before the lobby notice tags are updated.
			StartCoroutine( FindNotice() );

			if ( entry == OPENENTRY.Lobby ){
				cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(true);
				cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);
			}
		}
	}


	IEnumerator FindNotice()
	{
		// Each send is retried every frame until it returns true, with the pet list requested
		// before the item list; one more frame passes before the notice tags are redrawn.
		while( !NetworkConnector.Instance.SendGetPetList("EquipPet") )
		{
			yield return null;
		}
		while( !NetworkConnector.Instance.SendGetItemList("nui_inventory") )
		{
			yield return null;
		}
		yield return null;


		cGUILobby.GetThis().Icons_NoticeTag();
	}



	bool isDoingAllGet;
	
	public GameObject	Scroll;
	public void PressAllGet()
	{
		Telrolin.LOOG("PressAllGet()");
		StartCoroutine(PressAllGet_post());
	}
	
	IEnumerator PressAllGet_post()
	{
		isDoingAllGet = true;
		
		Telrolin.NUI_Dummy(true, 0.3f, true);	
		
		Transform grid = Telrolin.FindTransform(sMat, "PlayerList_scroll", "Grid");
		
		for (int i = 0; i < grid.childCount; i ++) {
			// Rows are matched by their button text, so a row whose label says anything else is
			// skipped.
			if (Telrolin.Find_UILabel(grid.GetChild(i), "ButtonDefault", "Label").text == Localization.Get("Get")) {
				UIButton btn = Telrolin.Find_UIButton(grid.GetChild(i), "ButtonDefault");
				// Each click waits for CheckNetworkState to return true and is followed by one
				// frame.
				while( !NetworkConnector.CheckNetworkState() ){
					yield return null;
				}
				
				// Invokes the button's first onClick handler, the same handler a tap runs.
				btn.onClick[0].Execute();
				
				yield return null;
			}
		}
		
		Telrolin.NUI_Dummy(false);
		
		isDoingAllGet = false;
	}
	
}
