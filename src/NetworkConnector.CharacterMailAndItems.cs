/*
 * Turns the server's replies, each a string split on '¿', into static client state: the new
 * character, its inventory and equipped items, pets, skills, mailbox entries, account values and
 * single item updates. Each Recv handler reads a result code first, then reads the remaining
 * tokens in a fixed order by advancing one index, so the field order must match the server's
 * exactly. Send methods check the network state and pass a Recv method to client as the callback.
 * On success, handlers also store a trailing AppKey token. Items go through InsertEquipAbility for
 * grade, tier, icon and star limits, and RecvGetItem picks its follow-up from an info string that
 * comes back with the item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using AlsaVik;

public partial class NetworkConnector : xMonoBehaviour
{
	/// <summary>
	/// Builds the full starting state after character creation. It reads five sections in order:
	/// character, inventory, pets, skills, AppKey. Each section after the nickname starts with its
	/// own error code, and the fields of a section are read only when that code is Success.
	/// </summary>
	public static void RecvCreateCharacter(string Data)
	{
		Telrolin.LOOG ("RecvCreateCharacter=" + Data);
		// Every value is read by position, and index moves past each token as it is read. For
		// "1¿Bob¿..." ResultCode becomes 1 and Nickname becomes "Bob". Inserting or dropping a
		// field on either side shifts every later read.
		string[] tokens = Data.Split(new char[] { '¿' });
		int index = 0;
		// int.Parse throws on a non-numeric token, and no catch is shown here, so a malformed
		// reply ends the handler partway through.
		ResultCode = int.Parse(tokens[index++]);
		if(ResultCode == 1)
		{
			Nickname = tokens[index++];
			if (cPlayerBox.sThis)
			{
				cPlayerBox.sThis.nickname	= Nickname;
			}
			// 캐릭터 정보
			short errorCode = short.Parse(tokens[index++]);
			if((xUnityNetwork.eErrorCode)errorCode == xUnityNetwork.eErrorCode.Success)
			{
				// A fresh CharacterInfo replaces the previous one. AccountCode is taken from the
				// client, not from the reply.
				characterInfo = new CharacterInfo();
				characterInfo.CharCode = ulong.Parse(tokens[index++]);
				characterInfo.Active = short.Parse(tokens[index++]);
				characterInfo.AccountCode = xUnityNetworkClient.AccountCode;
				characterInfo.ItemId = uint.Parse(tokens[index++]);
				characterInfo.Exp = uint.Parse(tokens[index++]);
				characterInfo.HotSlotCnt = byte.Parse(tokens[index++]);
				characterInfo.EquipSlot1 = ulong.Parse(tokens[index++]);
				characterInfo.EquipSlot2 = ulong.Parse(tokens[index++]);
				characterInfo.EquipSlot3 = ulong.Parse(tokens[index++]);
				characterInfo.EquipSlot4 = ulong.Parse(tokens[index++]);
				characterInfo.EquipSlot5 = ulong.Parse(tokens[index++]);
				characterInfo.EquipSlot6 = ulong.Parse(tokens[index++]);
				characterInfo.EquipPet = ulong.Parse(tokens[index++]);
				characterInfo.HotSlot1 = ulong.Parse(tokens[index++]);
				characterInfo.HotSlot2 = ulong.Parse(tokens[index++]);
				characterInfo.HotSlot3 = ulong.Parse(tokens[index++]);
				characterInfo.HotSlot4 = ulong.Parse(tokens[index++]);
				characterInfo.HotSlot5 = ulong.Parse(tokens[index++]);
				characterInfo.HotSlot6 = ulong.Parse(tokens[index++]);
				// The floats are parsed with InvariantCulture so that "1.5" reads the same on
				// devices whose locale uses a comma as the decimal separator.
				characterInfo.m_HeroUpgrade.Vitality = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.Energy = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.Attack = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.Defence = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.HitRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.Parry = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.CriticalDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.HitBackDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.Dodge = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.m_HeroUpgrade.Grab = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				characterInfo.WeaponSlotCnt = byte.Parse(tokens[index++]);
				characterInfo.ArmorSlotCnt = byte.Parse(tokens[index++]);
				characterInfo.AcceSlotCnt = byte.Parse(tokens[index++]);
				characterInfo.Hair = int.Parse(tokens[index++]);
				characterInfo.Face = int.Parse(tokens[index++]);
				characterInfo.TutorialStep = byte.Parse(tokens[index++]);
				characterInfo.SkillPoint = byte.Parse(tokens[index++]);
				Telrolin.LOOG("CharCode => " + characterInfo.CharCode, "Exp", characterInfo.Exp);
				Telrolin.LOOG("착용아이템", characterInfo.EquipSlot1, characterInfo.EquipSlot2, characterInfo.EquipSlot3, characterInfo.EquipSlot4, characterInfo.EquipSlot5, characterInfo.EquipSlot6);
				if (cPlayerBox.sThis)
				{
					cPlayerBox.sThis.Exp = (int)characterInfo.Exp;
				}
			}
			// 인벤토리
			errorCode = short.Parse(tokens[index++]);
			if((xUnityNetwork.eErrorCode)errorCode == xUnityNetwork.eErrorCode.Success)
			{
				// Both lists are emptied before rebuilding, so the equipped list afterwards
				// reflects only this reply plus the auto-equip steps below.
				Inven.Clear();
				EquipItems.Clear();
				int slotCnt = int.Parse(tokens[index++]);
				List<ItemInfo> tmpInven;
				tmpInven = new List<ItemInfo>();
 				// Each slot takes 21 tokens: five item fields, fourteen option floats, then Active
 				// and Element. A slotCnt of 2 therefore takes 42 tokens before the inventory loop
 				// ends.
 				for(int i=0; i<slotCnt; i++)
				{
					tmpInven.Add(new ItemInfo());
					tmpInven[i].ItemCode = ulong.Parse(tokens[index++]);
					tmpInven[i].ItemId = uint.Parse(tokens[index++]);
					tmpInven[i].Cnt = uint.Parse(tokens[index++]);
					tmpInven[i].exp = int.Parse(tokens[index++]);
					tmpInven[i].Star = byte.Parse(tokens[index++]);
					tmpInven[i].m_EquipOption.Vitality = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.Energy = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.Attack = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.Defence = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.HitRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.Parry = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.CriticalRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.CriticalDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.HitBackRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.HitBackDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.AttackSpeed = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.Dodge = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.Grab = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].m_EquipOption.QuickMove = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					tmpInven[i].Active = byte.Parse(tokens[index++]);
					tmpInven[i].Element = byte.Parse(tokens[index++]);
					
					// Without DB.Instance the item is still added, but Grade, Tier, icon and
					// equipment data keep their defaults and Star is not clamped.
					if (DB.Instance)
					{
						InsertEquipAbility(tmpInven[i]);
					}
					
					Inven.Add(tmpInven[i]);
				}
				Telrolin.LOOG("Item count => " + tmpInven.Count);
			}
			// An item counts as equipped when its ItemCode equals any of the six equip slot codes
			// in characterInfo. Each match sets isEquiped and appends the item to EquipItems.
			for (int i=0; i<Inven.Count; i++)
			{
				if (Inven[i].ItemCode == characterInfo.EquipSlot1)
				{
					Inven[i].isEquiped = true;
					EquipItems.Add(Inven[i]);
				}
				if (Inven[i].ItemCode == characterInfo.EquipSlot2)
				{
					Inven[i].isEquiped = true;
					EquipItems.Add(Inven[i]);
				}
				if (Inven[i].ItemCode == characterInfo.EquipSlot3)
				{
					Inven[i].isEquiped = true;
					EquipItems.Add(Inven[i]);
				}
				if (Inven[i].ItemCode == characterInfo.EquipSlot4)
				{
					Inven[i].isEquiped = true;
					EquipItems.Add(Inven[i]);
				}
				if (Inven[i].ItemCode == characterInfo.EquipSlot5)
				{
					Inven[i].isEquiped = true;
					EquipItems.Add(Inven[i]);
				}
				if (Inven[i].ItemCode == characterInfo.EquipSlot6)
				{
					Inven[i].isEquiped = true;
					EquipItems.Add(Inven[i]);
				}
			}
			
			ItemInfo eitm;
			
			// If none of the equipped items is a weapon, the first weapon id found in Inven is
			// marked equipped. This only changes local state; no request is sent from here.
			eitm = cMyEquip.GetEquipedWeapon(EquipItems);
			if (eitm == null)
			{
				for (int i=0; i<Inven.Count; i++)
				{
					if (cMyEquip.isWeaponId((int)Inven[i].ItemId))
					{
						Inven[i].isEquiped = true;
						EquipItems.Add(Inven[i]);
						
						Telrolin.LOOG("무기자동착용", Inven[i].ItemId, Inven[i].ItemCode, Inven[i].m_icon);
						break;	
					}
				}
			}
			

			// The same fallback is applied to armor, taking the first armor id in inventory order.
			eitm = cMyEquip.GetEquipedArmor(EquipItems);
			if (eitm == null)
			{
				for (int i=0; i<Inven.Count; i++)
				{
					if (cMyEquip.isArmorId((int)Inven[i].ItemId))
					{
						Telrolin.LOOG("갑옷자동착용", Inven[i].ItemId, Inven[i].ItemCode, Inven[i].m_icon);
						
						Inven[i].isEquiped = true;
						EquipItems.Add(Inven[i]);

						break;	
					}
				}
			}
			
			// Sorting happens after both auto-equip passes, so those passes pick items in the
			// order the server sent them.
			cMyEquip.Sort(Inven);
				
			// 펫
			errorCode = short.Parse(tokens[index++]);
			// Each pet takes 18 tokens: code, id, star and exp, then fourteen option floats.
			// petInfo is replaced by a new list only when this section succeeds.
			if((xUnityNetwork.eErrorCode)errorCode == xUnityNetwork.eErrorCode.Success)
			{
				int petcount = int.Parse(tokens[index++]);
				petInfo = new List<PetInfo>();
				for(int i=0; i<petcount; i++)
				{
					petInfo.Add( new PetInfo() );
					petInfo[i].PetCode = ulong.Parse(tokens[index++]);
					petInfo[i].ItemId = uint.Parse(tokens[index++]);
					petInfo[i].Star = byte.Parse(tokens[index++]);
					petInfo[i].Exp = uint.Parse(tokens[index++]);
					
					petInfo[i].m_EquipOption.Vitality = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.Energy = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.Attack = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.Defence = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.HitRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.Parry = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.CriticalRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.CriticalDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.HitBackRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.HitBackDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.AttackSpeed = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.Dodge = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.Grab = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					petInfo[i].m_EquipOption.QuickMove = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
					
					if (DB.Instance)
					{
						DataBase.Item item = DB.Instance.GetItem_data((int)petInfo[i].ItemId);
						
						// The order matters because each lookup uses the one before it. Grade
						// comes from the pet ability, Level from Grade and Exp, and the upgrade
						// from Grade and Level.
						petInfo[i].m_PetAbility = DB.Instance.GetPetAbility((int)petInfo[i].ItemId);
						petInfo[i].Grade = (byte)petInfo[i].m_PetAbility.Grade;
						
						petInfo[i].Level = DB.Instance.GetPetLevel(
							 petInfo[i].Grade
							,(int)petInfo[i].Exp
						);
						petInfo[i].m_PetUpgrade = DB.Instance.GetPetUpgrade(
							 petInfo[i].Grade
							, petInfo[i].Level
						);
					}
				}
				// NGUI_PetItems sorts once, after the whole pet list is filled.
				NGUI_PetItems.SortPet();
				Telrolin.LOOG("Pet count => " + petInfo.Count);
			}
			// Skills is cleared before its error code is checked, so a failed skill section leaves
			// the list empty.
			Skills.Clear();
			// 스킬
			errorCode = short.Parse(tokens[index++]);
			if((xUnityNetwork.eErrorCode)errorCode == xUnityNetwork.eErrorCode.Success)
			{
				int skillcount = int.Parse(tokens[index++]);
				
				// Each skill takes two tokens, item id and level.
				for(int i=0; i<skillcount; i++)
				{
					SkillInfo skill = new SkillInfo();
					skill.itemid = int.Parse(tokens[index++]);
					skill.level = int.Parse(tokens[index++]);
					Skills.Add(skill);
					
					// The item-data lookup here only supplies the skill name for the log line.
					if (DB.Instance)
					{
						DataBase.Item item = DB.Instance.GetItem_data(skill.itemid);
						Telrolin.LOOG("배운스킬", skill.itemid, skill.level, item.Name);	
					}
				}
				Telrolin.LOOG("Skill count => " + skillcount);
			}
			// AppKey
			xUnityNetwork.AppKey = tokens[index++];
			
			// Moving on to the lobby happens last, after every section has been stored.
			if (DarkLord.sThis)
			{
				DarkLord.sThis.gotoLobby_Start();
			}
		}
		else
		{
			// On a failed result only a log line is written, and no state is changed.
			Telrolin.LOOG("RecvCreateCharacter fail : Data => " + Data);
		}
	}
	
	/// <summary>
	/// The return value only says whether the request was sent. The name check itself arrives later
	/// in RecvCheckCharacterName.
	/// </summary>
	public static bool SendCheckCharacterName(string nickname)
	{
		if(!CheckNetworkState())
			return false;
			
		client.CheckCharacterName(RecvCheckCharacterName, nickname);
		
		return true;
	}
	
	public static void RecvCheckCharacterName(string Data)
	{
		Telrolin.LOOG("RecvCheckCharacterName=" + Data);
		string[] tokens = Data.Split(new char[] { '¿' });
		int index = 0;
		ResultCode = int.Parse(tokens[index++]);
		// Result 1 accepts the name and tells the creation screen if it exists. Any other result
		// shows a duplicate-name message box.
		if(ResultCode == 1)
		{
			// AppKey
			xUnityNetwork.AppKey = tokens[index++];
			
			if (nui_CreateCharacter.sThis)
			{
				nui_CreateCharacter.sThis.RecvCheckCharacterName();
			}
		}
		else
		{
			MessageboxOk.Play(string.Empty, "닉네임이 중복됩니다", Localization.Get("확인"), null);
			Telrolin.LOOG("RecvCheckCharacterName fail : Data => " + Data);
		}
	}
	
	
	
	
	#region Mailbox
	/// <summary>
	/// index and count are passed to the server unchanged. The reply is handled by RecvGetMailList.
	/// </summary>
	public bool SendGetMailList(int index, int count)
	{
		if(!CheckNetworkState())
			return false;
			
		client.GetMailList(RecvGetMailList, index, count);
		
		return true;
	}
	
	/// <summary>
	/// Each mail entry takes 11 tokens, and totalMailCnt sets how many entries are read. A non-1
	/// result changes nothing.
	/// </summary>
	protected void RecvGetMailList(string data)
	{
		Telrolin.LOOG("RecvGetMailList => " + data);
		string[] tokens = data.Split(new char[] { '¿' });
		int index = 0;
		ResultCode = int.Parse(tokens[index++]);
		if(ResultCode == 1)
		{
			int startIndex = int.Parse(tokens[index++]);
			int totalMailCnt = int.Parse(tokens[index++]);
			// mailInfo is cleared first, so it holds only the entries from the latest reply.
			mailInfo.Clear();
			for(int i=0; i<totalMailCnt; i++)
			{
				mailInfo.Add(new MailInfo());
				mailInfo[i].mailCode = ulong.Parse(tokens[index++]);
				mailInfo[i].readed = byte.Parse(tokens[index++]);
				mailInfo[i].remainTime = uint.Parse(tokens[index++]);
				mailInfo[i].title = tokens[index++];
				mailInfo[i].itemID = uint.Parse(tokens[index++]);
				mailInfo[i].itemStar = byte.Parse(tokens[index++]);
				mailInfo[i].count = uint.Parse(tokens[index++]);
				mailInfo[i].message = tokens[index++];
				mailInfo[i].sender = ulong.Parse(tokens[index++]);
				mailInfo[i].senderName = tokens[index++];
				mailInfo[i].createAt = tokens[index++];
			}
			// AppKey
			xUnityNetwork.AppKey = tokens[index++];
			Telrolin.LOOG("TotalMail ==> " + mailInfo.Count);
			// The mail window receives the count read from the reply, not mailInfo.Count. The two
			// match because the loop adds one entry per count.
			nui_mail.sThis.RecvGetMailList(totalMailCnt);
		}
	}
	
	public bool SendDownloadMailItem(ulong mailCode)
	{
		if(!CheckNetworkState())
			return false;
		
		// The NUI_Dummy state turned on here is turned off at the end of RecvDownloadMailItem,
		// whatever the result.
		Telrolin.NUI_Dummy(true, 0.5f, true);
		client.DownloadMailItem(RecvDownloadMailItem, mailCode);
		
		return true;
	}
	
	protected void RecvDownloadMailItem(string data)
	{
		Telrolin.LOOG("RecvDownloadMailItem => " + data);
		string[] tokens = data.Split(new char[] { '¿' });
		int index = 0;
		ResultCode = int.Parse(tokens[index++]);
		if(ResultCode == 1)
		{
			// The fields are mail code, item id, item code, Gem and Gold, then DCoin and Dice,
			// each with its remaining seconds, then AppKey.
			ulong mailCode = ulong.Parse(tokens[index++]);
			uint itemId = uint.Parse(tokens[index++]);
			ulong itemCode = ulong.Parse(tokens[index++]);
			uint Gem = uint.Parse(tokens[index++]);
			uint Gold = uint.Parse(tokens[index++]);
			
			DCoin 				= ushort.Parse(tokens[index++]);
			DCoinRemainSec 		= int.Parse(tokens[index++]);
			
			Dice				= ushort.Parse(tokens[index++]);
			DiceRemainSec 		= int.Parse(tokens[index++]);
			
			// AppKey
			xUnityNetwork.AppKey = tokens[index++];
			Telrolin.LOOG("itemId => " + itemId + ", itemCode => " + itemCode);
			if (cPlayerBox.sThis)
			{
				cPlayerBox.sThis.gold = (int)Gold;
				cPlayerBox.sThis.gem = (int)Gem;
				
				// DCoin is read through .Value and copied to the player's SoulStone along with its
				// remaining seconds.
				cPlayerBox.sThis.SoulStone = (int)DCoin.Value;
				cPlayerBox.sThis.SoulStone_RemainSec = (int)DCoinRemainSec;
				
				cGUILobby.GetThis().ReloadGold();
			}
			// An equipment item needs its full record, so a GetItem request follows, carrying
			// "RecvDownloadMailItem;" plus the mail code. For mail code 42 the info is
			// "RecvDownloadMailItem;42", and RecvGetItem later splits it back into 42. Other items
			// go straight to the mail window.
			if (cMyEquip.isEquipItem((int)itemId))
			{
				SendGetItem(itemCode, "RecvDownloadMailItem;" + mailCode);
			}
			else
			{
				nui_mail.sThis.RecvDownloadMailItem(mailCode, (int)itemId);
			}
		}
		// This runs on both success and failure. In the equipment case it runs before the
		// follow-up GetItem reply arrives.
		if (Telrolin.isNUI_Dummy())
		{
			Telrolin.NUI_Dummy(false);
		}
	}
	#endregion 




	
	//----------------------------------------------------
	public static void RecvGetAccount(string Data)
	{
		Telrolin.LOOG("RecvGetAccount=" + Data);
		string[] tokens = Data.Split(new char[] { '¿' });
		int index = 0;
		ResultCode = int.Parse(tokens[index++]);
		if(ResultCode == 1)
		{
			accountInfo.AccountCode = ulong.Parse(tokens[index++]);
			accountInfo.Email = tokens[index++];
			Nickname = tokens[index++];
			accountInfo.Access = short.Parse(tokens[index++]);
			accountInfo.Gem = int.Parse(tokens[index++]);
			accountInfo.Gold = int.Parse(tokens[index++]);
			// Music and Sound are floats parsed with InvariantCulture. Graphic is a short.
			accountInfo.Music = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			accountInfo.Sound = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			accountInfo.Graphic = short.Parse(tokens[index++]);
			// AppKey
			xUnityNetwork.AppKey = tokens[index++];
			Telrolin.LOOG("AccountCode => " + accountInfo.AccountCode);
			
			if (cPlayerBox.sThis)
			{
				cPlayerBox.sThis.gold = accountInfo.Gold;
				cPlayerBox.sThis.gem = accountInfo.Gem;
			}
		}
		else
		{
			Telrolin.LOOG("GetAccount fail : Data => " + Data);
		}
	}
	
	/// <summary>
	/// Adds table data to an item. It returns true only when both the item record and the equipment
	/// record exist. When either is missing, the error is logged only if the id is an equip item;
	/// other ids fail quietly.
	/// </summary>
	public static bool InsertEquipAbility(ItemInfo itminfo)
	{
		bool bresult = false;
		
		DataBase.Item item = DB.Instance.GetItem_data((int)itminfo.ItemId);
		if (item == null)
		{
			if (cMyEquip.isEquipItem((int)itminfo.ItemId))
			{
				Debug.LogError("아이템에러! " + itminfo.ItemId);	
			}
		}
		else
		{
			DataBase.Equipment equipasset;
			equipasset = DB.Instance.GetEquipment((int)itminfo.ItemId);
			
			if (equipasset == null)
			{
				if (cMyEquip.isEquipItem((int)itminfo.ItemId))
				{
					Debug.LogError("GetEquipment에러! " + itminfo.ItemId);	
				}
			}
			else
			{
				itminfo.m_Equipment = equipasset;
				// Grade is read through .Value from the equipment record. Tier comes from the item
				// id.
				itminfo.Grade = (byte)equipasset.Grade.Value;
				itminfo.Tier = Telrolin.GetTier((int)itminfo.ItemId);
				itminfo.m_icon = item.Icon.Value;
				
				// A grade g from 1 to 5 clamps Star to the range 1 to g+1. For example, Grade 2
				// with Star 5 becomes 3, and Star 0 becomes 1 for any of these grades. Grades
				// outside 1 to 5 leave Star as received.
				if (itminfo.Grade == 1)
				{
					itminfo.Star = (byte)Mathf.Clamp(itminfo.Star, 1, 2);
				}
				else if (itminfo.Grade == 2)
				{
					itminfo.Star = (byte)Mathf.Clamp(itminfo.Star, 1, 3);
				}
				else if (itminfo.Grade == 3)
				{
					itminfo.Star = (byte)Mathf.Clamp(itminfo.Star, 1, 4);
				}
				else if (itminfo.Grade == 4)
				{
					itminfo.Star = (byte)Mathf.Clamp(itminfo.Star, 1, 5);
				}
				else if (itminfo.Grade == 5)
				{
					itminfo.Star = (byte)Mathf.Clamp(itminfo.Star, 1, 6);
				}

				
				bresult = true;
			}
		}
		
		return bresult;
	}
	
	/// <summary>
	/// Either argument may be null, and only non-null ones are marked new. The lobby's inventory
	/// notice is redrawn whenever a lobby exists, even if both arguments are null.
	/// </summary>
	public static void TagNewItem(ItemInfo item, PetInfo pet)
	{
		if (item != null)
		{
			item.isNew = true;
		}
		if (pet != null)
		{
			pet.isNew = true;
		}
		
		
		if (cGUILobby.GetThis())
		{
			cGUILobby.GetThis().Draw_Notice_Inven();
		}
	}
	
	//----------------------------------------------------
	public void	SendGetItem( ulong itmCode, string info )
	{
		// Runs as a coroutine so that the send can wait for the network without blocking the
		// caller.
		StartCoroutine(
			SendGetItem_post(itmCode, info)
		);
	}
	
	IEnumerator SendGetItem_post( ulong itmCode, string info )
	{
		// Checks again once per second with no retry limit. The request goes out only after
		// CheckNetworkState returns true.
		while(!CheckNetworkState())
			yield return new WaitForSeconds(1.0f);
			
		client.GetItem(RecvGetItem, itmCode, info);
	}
		
	/// <summary>
	/// Parses one item in the same 21-token layout as the inventory, then the info string that came
	/// back and AppKey. After updating the lists, it routes on info.
	/// </summary>
	public void RecvGetItem(string Data)
	{
		Telrolin.LOOG("RecvGetItem=" + Data);
		string[] tokens = Data.Split(new char[] { '¿' });
		int index = 0;
		ResultCode = int.Parse(tokens[index++]);
		if(ResultCode == 1)
		{
			ItemInfo tmpItem = new ItemInfo();
			tmpItem.ItemCode = ulong.Parse(tokens[index++]);
			tmpItem.ItemId = uint.Parse(tokens[index++]);
			tmpItem.Cnt = uint.Parse(tokens[index++]);
			tmpItem.exp = int.Parse(tokens[index++]);
			tmpItem.Star = byte.Parse(tokens[index++]);
			tmpItem.m_EquipOption.Vitality = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.Energy = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.Attack = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.Defence = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.HitRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.Parry = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.CriticalRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.CriticalDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.HitBackRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.HitBackDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.AttackSpeed = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.Dodge = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.Grab = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.m_EquipOption.QuickMove = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
			tmpItem.Active = byte.Parse(tokens[index++]);
			tmpItem.Element = byte.Parse(tokens[index++]);
			string info = tokens[index++];
			// AppKey
			xUnityNetwork.AppKey = tokens[index++];
			Telrolin.LOOG("ItemCode => " + tmpItem.ItemCode);
			if (DB.Instance)
			{
				InsertEquipAbility(tmpItem);
				
				// cMyEquip is given the new copy first. If its code is among the equipped items,
				// the equipped entry is replaced as well.
				cMyEquip.Replace(tmpItem);
				
				if (cMyEquip.isEquiped(EquipItems, tmpItem.ItemCode))
				{
					tmpItem.isEquiped = true;
					cMyEquip.Replace_Equiped(tmpItem);
				}
				
				
				// A count of zero removes the item with this code from Inven.
				if (tmpItem.Cnt == 0)
				{
					Telrolin.LOOG("열쇠사용?");	
					cMyEquip.RemoveInvenItem(Inven, tmpItem.ItemCode);
				}
			}
			// info must match exactly. A value that matches no branch updates the data above but
			// starts no further step.
			if (info == "nui_dice")
			{
				nui_dice.sThis.RecvBuyItemGacha(tmpItem);
			}
			else if (info == "any")
			{
				cGUI.sThis.m_cheat.RecvBuyItemGacha(tmpItem);
			}
			else if (info == "consume")
			{
				nui_BlackMarket.sThis.RecvBuyItemGacha_consume(tmpItem);
			}
			else if (info == "roulette")
			{
				nui_dice.sThis.roulette_consume(tmpItem);
			}
			else if (info == "nui_gacha_blackMarket")
			{
				nui_BlackMarket.sThis.RecvBuyItemGacha(tmpItem);
			}
			else if (info == "RecvEquipUpStar")
			{
				nGUIPop_Compare.sThis.RecvEquipUpStar(tmpItem);
			}
			else if (info == "DoTreasureObj")
			{
				Player.sThis.RecvUseItem_DoTreasureObj();
			}
			else if (info == "Last")
			{
				if (nui_inventory.sThis)
				{
					nui_inventory.sThis.Reload_inven();
				}
			}
			else if (info == "RecvComposeChip")
			{
				Telrolin.LOOG("RecvComposeChip => " + tmpItem.ItemCode);
				
				Inven.Add(tmpItem);
				cMyEquip.Sort(Inven);
			}
			else if (info == "nui_EquipUpgrade_test")
			{
				cMyEquip.Sort(Inven);
				nui_EquipUpgrade.sThis.RecvGetItemList();
			}
			else if (info == "OutStage")
			{
				// Only equipment ids are added to Inven and tagged new here. Other items received
				// with "OutStage" are not added by this branch.
				if (cMyEquip.isEquipItem((int)tmpItem.ItemId))
				{
					TagNewItem(tmpItem, null);
					Inven.Add(tmpItem);
					cMyEquip.Sort(Inven);
				}
			}
			else if (info == "Dice")
			{
				if (!Inven.Contains(tmpItem))
				{
					Inven.Add(tmpItem);
				}
				
				TagNewItem(tmpItem, null);
				cMyEquip.Sort(Inven);
				nui_BlackMarket.sThis.RecvBuyItem(tmpItem);
			}
			else if (info == "Dice_Useitem")
			{
				nui_dice.sThis.RecvUseItem(tmpItem);
			}
			else if (info.IndexOf("RecvDownloadMailItem") > -1)
			{
				string[] InfoTokens = info.Split(';');
				// InfoTokens[1] is the mail code appended by RecvDownloadMailItem. The item is
				// then added to the inventory and the inventory is sorted again.
				nui_mail.sThis.RecvDownloadMailItem(ulong.Parse(InfoTokens[1]), (int)tmpItem.ItemId);
				TagNewItem(tmpItem, null);
				Inven.Add(tmpItem);
				cMyEquip.Sort(Inven);
			}
			
		}
		else
		{
			Telrolin.LOOG("RecvGetItem fail : Data => " + Data);	
		}
	}
	
	
	//----------------------------------------------------
	public bool SendGetItemList(string info)
	{
		if(!CheckNetworkState())
			return false;
			
		client.GetItemList(RecvGetItemList, info);
		
		return true;
	}
	
	/// <summary>
	/// Rebuilds Inven completely from the reply. EquipItems is not cleared here. An item counts as
	/// equipped only if its code is already in EquipItems, in which case the equipped entry is
	/// replaced by the new copy.
	/// </summary>
	protected void RecvGetItemList(string Data)
	{
		Telrolin.LOOG("RecvGetItemList=" + Data);
		string[] tokens = Data.Split(new char[] { '¿' });
		int index = 0;
		ResultCode = int.Parse(tokens[index++]);
		if(ResultCode == 1)
		{
			Inven.Clear();
			//inventory 체크
			int slotCnt = int.Parse(tokens[index++]);
			// The same 21-token layout per item is used as in RecvCreateCharacter and RecvGetItem.
			for(int i=0; i<slotCnt; i++)
			{
				ItemInfo tmpItem = new ItemInfo();
				tmpItem.ItemCode = ulong.Parse(tokens[index++]);
				tmpItem.ItemId = uint.Parse(tokens[index++]);
				tmpItem.Cnt = uint.Parse(tokens[index++]);
				tmpItem.exp = int.Parse(tokens[index++]);
				tmpItem.Star = byte.Parse(tokens[index++]);
				tmpItem.m_EquipOption.Vitality = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.Energy = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.Attack = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.Defence = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.HitRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.Parry = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.CriticalRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.CriticalDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.HitBackRate = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.HitBackDamage = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.AttackSpeed = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.Dodge = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.Grab = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.m_EquipOption.QuickMove = float.Parse(tokens[index++], CultureInfo.InvariantCulture);
				tmpItem.Active = byte.Parse(tokens[index++]);
				tmpItem.Element = byte.Parse(tokens[index++]);
				
				if (DB.Instance)
				{
					InsertEquipAbility(tmpItem);
					if (cMyEquip.isEquiped(EquipItems, tmpItem.ItemCode))
					{
						tmpItem.isEquiped = true;
						cMyEquip.Replace_Equiped(tmpItem);
					}
				}
				
				Inven.Add(tmpItem);
			}
			
			// The echoed info comes after all items and before AppKey.
			string strInfo = tokens[index++];
			// AppKey
			xUnityNetwork.AppKey = tokens[index++];
			
			// Sorting happens before any screen is notified, so every refresh sees the sorted
			// inventory.
			cMyEquip.Sort(Inven);
			
			if (strInfo == "cStageClear")
			{
				cStageClear.sThis.RecvGetItemList();
			}
			else if (strInfo == "nui_inventory")
			{
				if (nui_inventory.sThis)
				{
					nui_inventory.sThis.Reload_inven();
				}
			}
			else if (strInfo == "reload")
			{
				if (nui_inventory.sThis)
				{
					nui_inventory.sThis.Reload_inven();
				}
			}
			else if (strInfo == "SaveTutorialEquip")
			{
				if (nui_inventory.sThis)
				{
					nui_inventory.sThis.Reload_inven();
				}
			}
			else if (Player.sThis)
			{
				if (nui_EquipUpgrade.isVisible())
				{
					nui_EquipUpgrade.sThis.RecvGetItemList();
				}
			}
		}
		else
		{
			Telrolin.LOOG("RecvGetItemList fail : Data => " + Data);
		}
	}

	/// <summary>
	/// Sends the coupon code with RecvGetCoupon as the callback. It returns false without sending
	/// when the network check fails.
	/// </summary>
	public bool	SendGetCoupon(string couponCode)
	{
		if(!CheckNetworkState())
			return false;
		
		client.GetCoupon(RecvGetCoupon, couponCode);
		
		return true;
	}
}
