/*
 * Shows a popup with another player's details. Open reads the cUserInfo behind the tapped button
 * and shows the panel, then asks the server for that player's character. When the reply arrives,
 * the static RecvGetHiredChar draws the popup through sThis. UserDrawInfo reads the hired
 * character, pet and equipment from NetworkConnector and fills in the name, face, level, pet, six
 * equipment slots and the computed stats. Awake must run before any other member, because it sets
 * sThis and sMat.
 */
using UnityEngine;

public class nui_infoUser : MonoBehaviour
{
	public static nui_infoUser sThis;
	public static Transform sMat;
	public cUserInfo m_userinfo;
	/// <summary>
	/// Holds only the most recent icon created by DrawEquip_Icon.
	/// </summary>
	GameObject itm;

	public static bool isVisible()
	{
		if( sThis == null ) return false;
		if( sMat == null ) return false; 
		return sMat.gameObject.gameObject.activeSelf;
	}

	void Awake()
	{
		sThis = this;
		sMat = Telrolin.FindTransform( this.transform, "Panel_Popup_DetailInformation_OtherPlayer" );
	}

	public void Open( UIButton btn )
	{
		sMat.gameObject.SetActive(true);
		m_userinfo = btn.gameObject.GetComponent<cUserInfo>();
		// If the button itself has no cUserInfo, the nearest parent that has one is used.
		if( m_userinfo == null )
			m_userinfo = Telrolin.FindParent<cUserInfo>( btn.transform );
		Telrolin.LOOG("m_userinfo", m_userinfo.nickname );
		Telrolin.NUI_Dummy(true, 0.2f, true);

		// The request is keyed by the account and character codes, cast to ulong. The reply is
		// drawn by RecvGetHiredChar.
		NetworkConnector.SendGetHiredChar( (ulong)m_userinfo.accountCode, (ulong)m_userinfo.charCode, 0, "infoUser");

		//dont use
		Transform tf = Telrolin.FindTransform(sMat, "RankingNum");
		if( tf ) tf.gameObject.SetActive(false);
	}

	/// <summary>
	/// Relies on m_userinfo having been set by an earlier Open.
	/// </summary>
	public static void RecvGetHiredChar()
	{
		Telrolin.LOOG("RecvGetHiredChar" );
		Telrolin.NUI_Dummy(false);
		sThis.UserDrawInfo();
	}

	public void UserDrawInfo()
	{
		Telrolin.Find_UILabel(sMat, "Label_UserInfo").text = m_userinfo.nickname;

		UISprite sp = Telrolin.Find_UISprite(sMat, "Image_User");
		Telrolin.Icon_Face( sp , NetworkConnector.hiredChar.Hair , NetworkConnector.hiredChar.Face);
		// The level is derived from experience through the DB lookup.
		int charlv = DB.Instance.GetHeroLevel( NetworkConnector.hiredChar.Exp );
		Telrolin.Find_UILabel(sMat, "Label_UserLv").text = "Lv." + charlv;

		Transform mat = Telrolin.FindTransform(sMat, "Pet_IconBG");
		// A PetCode of zero or below means there is no pet, so the pet slot is hidden.
		if( NetworkConnector.hiredPet.PetCode > 0 ){
			mat.gameObject.SetActive(true);
			Telrolin.Icon_Pet( mat, (int)NetworkConnector.hiredPet.ItemId, (int)NetworkConnector.hiredPet.Exp, NetworkConnector.hiredPet.Star );
		}else{
			mat.gameObject.SetActive(false);
		}

		mat = Telrolin.FindTransform( sMat , "Armor" );
		// A null item leaves the slot empty, because DrawEquip_Icon only adds an icon for non-null
		// items.
		NetworkConnector.ItemInfo itminfo = cMyEquip.GetEquipedArmor( NetworkConnector.hiredEquipItems );
		DrawEquip_Icon( mat, itminfo );

		mat = Telrolin.FindTransform( sMat , "Weapon" );
		itminfo = cMyEquip.GetEquipedWeapon( NetworkConnector.hiredEquipItems );
		DrawEquip_Icon( mat, itminfo );
		
		mat = Telrolin.FindTransform( sMat , "Accessory_Ring" );
		itminfo = cMyEquip.GetEquipedRing( NetworkConnector.hiredEquipItems );
		DrawEquip_Icon( mat, itminfo );

		mat = Telrolin.FindTransform( sMat , "Accessory_Charm" );
		itminfo = cMyEquip.GetEquipedCharm( NetworkConnector.hiredEquipItems );
		DrawEquip_Icon( mat, itminfo );

		mat = Telrolin.FindTransform( sMat , "Accessory_Bracelets" );
		itminfo = cMyEquip.GetEquipedBracelets( NetworkConnector.hiredEquipItems );
		DrawEquip_Icon( mat, itminfo );

		mat = Telrolin.FindTransform( sMat , "Accessory_Necklace" );
		itminfo = cMyEquip.GetEquipedNecklace( NetworkConnector.hiredEquipItems );
		DrawEquip_Icon( mat, itminfo );

		// Stats are computed on a temporary Player built from the hired data, not on the local
		// player.
		Player tmpplayer = new Player();
		Player.GetState( tmpplayer, NetworkConnector.hiredChar, NetworkConnector.hiredEquipItems , 
		               NetworkConnector.hiredPet, true );

		Telrolin.Find_UILabel(sMat, "Label_Attack", "num").text = tmpplayer.m_attack.ToString("0.##");
		Telrolin.Find_UILabel(sMat, "Label_Defence", "num").text = tmpplayer.m_defence.ToString("0.##");
		Telrolin.Find_UILabel(sMat, "Label_Vitality", "num").text = tmpplayer.m_health_max.ToString("0.##");
		Telrolin.Find_UILabel(sMat, "Label_Energy", "num").text = tmpplayer.m_energy_max.ToString("0.##");
		// Rates are stored as fractions. For example, 0.8534 shows as "85.34%".
		Telrolin.Find_UILabel(sMat, "Label_HitRate", "num").text = ( tmpplayer.m_hitRate * 100.0f ).ToString("0.##") +"%";
		Telrolin.Find_UILabel(sMat, "Label_Critical", "num").text = ( tmpplayer.m_criticalRate * 100.0f ).ToString("0.##") + "%";
		Telrolin.Find_UILabel(sMat, "Label_AtkSpeed", "num").text = tmpplayer.m_attackSpeed.ToString("0.##");
	}

	void DrawEquip_Icon( Transform mat, NetworkConnector.ItemInfo itminfo )
	{
		// The previous icon is removed first, so reopening the popup does not stack icons.
		Telrolin.Destroy_Child( mat, "Icon_normal(Clone)");
		if( itminfo != null ){
			itm = NGUITools.AddChild( mat.gameObject, cGUI.sThis.Icon_normal );					
			Telrolin.Icon_Normal( itm.transform, itminfo, 50, false );
			// Whatever size Icon_Normal sets is then overridden to 46 by 46.
			itm.GetComponent<UISprite>().height = 46;
			itm.GetComponent<UISprite>().width = 46;
		}
	}

	public void Close()
	{
		// This only hides the panel. The popup and the fetched data stay as they are until the
		// next Open.
		sMat.gameObject.SetActive(false);
	}
}
