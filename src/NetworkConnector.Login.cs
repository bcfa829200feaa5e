/*
 * Parses two server replies, login and coin recharge, and sends one request, character creation.
 * Each reply is a '¿'-separated string read field by field with a running index. The values go
 * into NetworkConnector's static state (result code, time offset, currencies, probability tables,
 * character, inventory, pets, skills, app key) and into the player box and lobby views when those
 * exist. RecvLogin checks the result code and the protocol version before marking the login. It
 * then reads a fixed field order whose later sections depend on whether a character exists. In
 * each reply whose result code is 1, the trailing field replaces xUnityNetwork.AppKey.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Xml.Serialization;
using AlsaVik;
using System.Collections.Generic;

public partial class NetworkConnector : xMonoBehaviour {
    #region Request & Receive
    //ㅌ로그인
	public static void RecvLogin(string Data) {
        // Handles the login reply: ResultCode 1 means success, and any other code goes to the
        // error branch at the bottom. Every field is read with parser[i++], so the reads must stay
        // in the server's exact field order. Adding, removing or reordering one read shifts every
        // later value. A reply with fewer fields than expected throws IndexOutOfRangeException
        // partway through, with the statics already assigned up to that point.
        Telrolin.LOOG(new object[1]{ "RecvLogin=" + Data });
        // Split keeps empty entries, so two adjacent separators yield an empty string, which the
        // next numeric Parse rejects with FormatException.
        string[] parser = Data.Split(new char[1] { '¿' });
            int i = 0;
            // ResultCode is static and is also written by RecvCalDCoinTimeBonus, so it reflects
            // whichever reply was handled last.
            ResultCode = int.Parse(parser[i++]);
            if (ResultCode == 1) {
                // The second field is stored as ServerVersion; the third, pVersion, is the one
                // compared with ClientVersion below.
                ServerVersion = int.Parse(parser[i++]);
                int pVersion = int.Parse(parser[i++]);
                // pVersion -1 takes the maintenance path: the dialog's OK callback quits the app,
                // and the early return leaves IsLogin unset and the remaining fields unread.
                if (pVersion == -1) {
                    // The dialog is shown only when the cGUI singleton exists; without it the
                    // method still returns.
                    if (cGUI.sThis) {
                        MessageboxOk.Play(string.Empty, Localization.Get("서버 점검중 입니다"), Localization.Get("확인") , new MessageboxOk.EventDelegate(cGUISystemMessage.AppQuit));
                    }
                    return;
				} 
				// A server version above the client's, for example 12 against 11, points the user
				// to cGUI.DownloadPage and sets IsNewVersion. Equal or lower versions fall through
				// to a normal login.
				if (pVersion > ClientVersion) {
                    if (cGUI.sThis) {
                        MessageboxOk.Play(string.Empty, Localization.Get("새버전을 다운로드 받으세요"), Localization.Get("확인"), new MessageboxOk.EventDelegate(cGUI.DownloadPage));
                    }
                    IsNewVersion = true;
                    return;
                }
                // IsLogin is set before the rest of the fields are parsed, so it is already true
                // if a later Parse throws.
                IsLogin = true;
                // DateTime.Parse without a culture uses the device's current culture, unlike the
                // float fields below, which use InvariantCulture so a '.' decimal point reads the
                // same on every locale.
                ServerTime = DateTime.Parse(parser[i++]);
		        // Stores server time minus local UTC time, so DateTime.UtcNow plus this span
		        // approximates server time. For example, server 10:00:05 against local 10:00:00
		        // gives +5 seconds; a local clock ahead of the server gives a negative span.
		        SubServerAndLocalTime = ServerTime - DateTime.UtcNow;
                // The account code is kept on xUnityNetworkClient and copied into
                // characterInfo.AccountCode further down.
                xUnityNetworkClient.AccountCode = ulong.Parse(parser[i++]);


                Nickname = parser[i++];
                GameServerURL = parser[i++];

                #region 충전 소울스톤 시간 정보
                // Each currency arrives as a count followed by its remaining seconds; ushort.Parse
                // throws OverflowException for counts above 65535.
                DCoin = ushort.Parse(parser[i++]);
                DCoinRemainSec = int.Parse(parser[i++]);
                Dice = ushort.Parse(parser[i++]);
                DiceRemainSec = int.Parse(parser[i++]);
                // Only the coin values and the nickname are pushed to the player box; Dice and
                // DiceRemainSec stay in the statics.
                if (cPlayerBox.sThis)
                {
                    cPlayerBox.sThis.SoulStone = DCoin.Value;
                    cPlayerBox.sThis.SoulStone_RemainSec = DCoinRemainSec;
                    cPlayerBox.sThis.nickname = Nickname;
                    
                    Telrolin.LOOG(new object[4] {"cPlayerBox.sThis.SoulStone",cPlayerBox.sThis.SoulStone,cPlayerBox.sThis.SoulStone_RemainSec,cPlayerBox.sThis.nickname});
                }
                #endregion

                #region  확룰 조정 정보
                // Three tables follow: min, itemProb and changeProb1. Each is read as the same 17
                // slots in the same order, Start through ShopBlack, for 51 integer fields in all.
                // A new slot must be added at the matching position in all three blocks.
                diceProb.min.Start = int.Parse(parser[i++]);
                diceProb.min.Goal = int.Parse(parser[i++]);
                diceProb.min.Battle = int.Parse(parser[i++]);
                diceProb.min.BattleBoss = int.Parse(parser[i++]);
                diceProb.min.MonsterOutbreak = int.Parse(parser[i++]);
                diceProb.min.Gold = int.Parse(parser[i++]);
                diceProb.min.EpicGold = int.Parse(parser[i++]);
                diceProb.min.Chest_Weapon = int.Parse(parser[i++]);
                diceProb.min.Chest_Armor = int.Parse(parser[i++]);
                diceProb.min.Chest_Accessory = int.Parse(parser[i++]);
                diceProb.min.EpicChest = int.Parse(parser[i++]);
                diceProb.min.Chest_Locked = int.Parse(parser[i++]);
                diceProb.min.PetEgg = int.Parse(parser[i++]);
                diceProb.min.Event = int.Parse(parser[i++]);
                diceProb.min.Gem = int.Parse(parser[i++]);
                diceProb.min.GemLocked = int.Parse(parser[i++]);
                diceProb.min.ShopBlack = int.Parse(parser[i++]);

                // Second table, in the same 17-slot order as min.
                diceProb.itemProb.Start = int.Parse(parser[i++]);
                diceProb.itemProb.Goal = int.Parse(parser[i++]);
                diceProb.itemProb.Battle = int.Parse(parser[i++]);
                diceProb.itemProb.BattleBoss = int.Parse(parser[i++]);
                diceProb.itemProb.MonsterOutbreak = int.Parse(parser[i++]);
                diceProb.itemProb.Gold = int.Parse(parser[i++]);
                diceProb.itemProb.EpicGold = int.Parse(parser[i++]);
                diceProb.itemProb.Chest_Weapon = int.Parse(parser[i++]);
                diceProb.itemProb.Chest_Armor = int.Parse(parser[i++]);
                diceProb.itemProb.Chest_Accessory = int.Parse(parser[i++]);
                diceProb.itemProb.EpicChest = int.Parse(parser[i++]);
                diceProb.itemProb.Chest_Locked = int.Parse(parser[i++]);
                diceProb.itemProb.PetEgg = int.Parse(parser[i++]);
                diceProb.itemProb.Event = int.Parse(parser[i++]);
                diceProb.itemProb.Gem = int.Parse(parser[i++]);
                diceProb.itemProb.GemLocked = int.Parse(parser[i++]);
                diceProb.itemProb.ShopBlack = int.Parse(parser[i++]);

                // Third table, in the same 17-slot order; the character code follows directly
                // after its ShopBlack.
                diceProb.changeProb1.Start = int.Parse(parser[i++]);
                diceProb.changeProb1.Goal = int.Parse(parser[i++]);
                diceProb.changeProb1.Battle = int.Parse(parser[i++]);
                diceProb.changeProb1.BattleBoss = int.Parse(parser[i++]);
                diceProb.changeProb1.MonsterOutbreak = int.Parse(parser[i++]);
                diceProb.changeProb1.Gold = int.Parse(parser[i++]);
                diceProb.changeProb1.EpicGold = int.Parse(parser[i++]);
                diceProb.changeProb1.Chest_Weapon = int.Parse(parser[i++]);
                diceProb.changeProb1.Chest_Armor = int.Parse(parser[i++]);
                diceProb.changeProb1.Chest_Accessory = int.Parse(parser[i++]);
                diceProb.changeProb1.EpicChest = int.Parse(parser[i++]);
                diceProb.changeProb1.Chest_Locked = int.Parse(parser[i++]);
                diceProb.changeProb1.PetEgg = int.Parse(parser[i++]);
                diceProb.changeProb1.Event = int.Parse(parser[i++]);
                diceProb.changeProb1.Gem = int.Parse(parser[i++]);
                diceProb.changeProb1.GemLocked = int.Parse(parser[i++]);
                diceProb.changeProb1.ShopBlack = int.Parse(parser[i++]);
                #endregion

                // 캐릭정보
                ulong CharCode = ulong.Parse(parser[i++]); //CharCode
                // A character code of 0 takes the else branch below: the reply then carries only
                // the app key, and CharEmpty is set. Any other code is followed by the hero, item,
                // pet and skill sections, each prefixed by its own error code.
                if (CharCode != 0) {
                    // The hero fields are read only when this code is Ok. Otherwise the next read
                    // is the item error code, so the reply must omit the hero fields in that case.
                    xUnityNetwork.eErrorCode Hero_error = (xUnityNetwork.eErrorCode) short.Parse(parser[i++]);
                    if (Hero_error == xUnityNetwork.eErrorCode.Ok) {
                        // A fresh CharacterInfo is built on each successful hero section, so
                        // values from an earlier login are not carried over.
                        characterInfo = new CharacterInfo();
                        characterInfo.CharCode = CharCode; //CharCode
                        characterInfo.Active = short.Parse(parser[i++]); //Active
                        characterInfo.AccountCode = xUnityNetworkClient.AccountCode; //AccountCode
                        characterInfo.ItemId = uint.Parse(parser[i++]);
                        characterInfo.Exp = uint.Parse(parser[i++]);
                        characterInfo.HotSlotCnt = byte.Parse(parser[i++]); //HotSlotCount
                        // The six equip slots hold values that are matched against each inventory
                        // item's ItemCode further down.
                        characterInfo.EquipSlot1 = ulong.Parse(parser[i++]);//EquipItem1
                        characterInfo.EquipSlot2 = ulong.Parse(parser[i++]);// EquipItem2
                        characterInfo.EquipSlot3 = ulong.Parse(parser[i++]);// EquipItem3
                        characterInfo.EquipSlot4 = ulong.Parse(parser[i++]);// EquipItem4
                        characterInfo.EquipSlot5 = ulong.Parse(parser[i++]);// EquipItem5
                        characterInfo.EquipSlot6 = ulong.Parse(parser[i++]);// EquipItem6
                        characterInfo.EquipPet = ulong.Parse(parser[i++]);// Equip pet
                        characterInfo.HotSlot1 = ulong.Parse(parser[i++]); //HotSlot1
                        characterInfo.HotSlot2 = ulong.Parse(parser[i++]); //HotSlot2
                        characterInfo.HotSlot3 = ulong.Parse(parser[i++]); //HotSlot3
                        characterInfo.HotSlot4 = ulong.Parse(parser[i++]); //HotSlot4
                        characterInfo.HotSlot5 = ulong.Parse(parser[i++]); //HotSlot5
                        characterInfo.HotSlot6 = ulong.Parse(parser[i++]); //HotSlot6

                        #region 영웅 레벨업에 의한 능력치 증가 정보
                        {
                            // Ten upgrade floats are read in this order. Unlike the 14-value
                            // option block of items and pets, there is no CriticalRate,
                            // HitBackRate, AttackSpeed or QuickMove here, so the item block's
                            // order does not apply.
                            characterInfo.m_HeroUpgrade.Vitality = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            characterInfo.m_HeroUpgrade.Energy = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            characterInfo.m_HeroUpgrade.Attack = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            characterInfo.m_HeroUpgrade.Defence = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            characterInfo.m_HeroUpgrade.HitRate = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            characterInfo.m_HeroUpgrade.Parry = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            characterInfo.m_HeroUpgrade.CriticalDamage = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            characterInfo.m_HeroUpgrade.HitBackDamage = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            characterInfo.m_HeroUpgrade.Dodge = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            characterInfo.m_HeroUpgrade.Grab = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                        }
                        #endregion

                        // Slot counts, hair, face, tutorial step and skill points close the hero
                        // section; each byte field throws OverflowException above 255.
                        characterInfo.WeaponSlotCnt = byte.Parse(parser[i++]);
                        characterInfo.ArmorSlotCnt = byte.Parse(parser[i++]);
                        characterInfo.AcceSlotCnt = byte.Parse(parser[i++]);

                        characterInfo.Hair = int.Parse(parser[i++]);
                        characterInfo.Face = int.Parse(parser[i++]);

                        characterInfo.TutorialStep = byte.Parse(parser[i++]);
                        characterInfo.SkillPoint = byte.Parse(parser[i++]);

                        Telrolin.LOOG(new object[3] { "CharCode => " + characterInfo.CharCode, "Exp", characterInfo.Exp });
                        Telrolin.LOOG(new object[9] { "hair", characterInfo.Hair, "face", characterInfo.Face, "착용아이템",  characterInfo.EquipSlot1, characterInfo.EquipSlot2, characterInfo.EquipSlot3, characterInfo.EquipSlot4 });
                        Telrolin.LOOG(new object[5] { "착용아이템", characterInfo.EquipSlot5,characterInfo.EquipSlot6,"튜터리얼", characterInfo.TutorialStep });
                        if (cPlayerBox.sThis)
                        {
                            cPlayerBox.sThis.Exp = (int)characterInfo.Exp; 
                        }
                    }

                    // The item section is read after the hero section whether or not the hero code
                    // was Ok.
                    xUnityNetwork.eErrorCode Item_error = (xUnityNetwork.eErrorCode)short.Parse(parser[i++]);
                    if (Item_error == xUnityNetwork.eErrorCode.Ok) {
                        // Inven and EquipItems are emptied only when the item section is present,
                        // right before Inven is refilled.
                        Inven.Clear();
                        EquipItems.Clear();
                        // Each item takes 21 fields: code, id, count, exp, star, 14 option floats,
                        // Active and Element. A Count of 2 therefore consumes 1 + 42 fields before
                        // the pet error code; a Count of 0 adds nothing.
                        int Count = int.Parse(parser[i++]);
                        List<ItemInfo> Info = new List<ItemInfo>();
                        for (int n = 0; n < Count; n++) {
                            Info.Add(new ItemInfo());
                            Info[n].ItemCode = ulong.Parse(parser[i++]); //ItemCode
                            Info[n].ItemId = uint.Parse(parser[i++]);//ItemId
                            Info[n].Cnt = uint.Parse(parser[i++]); //Cnt
                            Info[n].exp = int.Parse(parser[i++]);
                            Info[n].Star = byte.Parse(parser[i++]); //Star
                            // The 14 option floats are read in this order, which the pet section
                            // repeats exactly.
                            Info[n].m_EquipOption.Vitality = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            Info[n].m_EquipOption.Energy = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            Info[n].m_EquipOption.Attack = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            Info[n].m_EquipOption.Defence = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.HitRate = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.Parry = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.CriticalRate = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.CriticalDamage = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.HitBackRate = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.HitBackDamage = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.AttackSpeed = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.Dodge = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.Grab = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].m_EquipOption.QuickMove = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            Info[n].Active = byte.Parse(parser[i++]);

                            Info[n].Element = byte.Parse(parser[i++]); //element

                            // InsertEquipAbility is called only when the DB singleton is loaded;
                            // the item is added to Inven either way.
                            if (DB.Instance)
                            {
                                InsertEquipAbility(Info[n]);
                            }

                            Inven.Add(Info[n]);
                        }
                        Telrolin.LOOG(new object[1] {"Item count => " + Info.Count });
                    }

                    // equipItems 찾기
                    for (int j = 0; j < Inven.Count; j++) {
                        // Each inventory item is compared with all six equip slot values and added
                        // once for every slot it matches. Inventory order, not slot order, decides
                        // the order of EquipItems.
                        if (Inven[j].ItemCode == characterInfo.EquipSlot1)
                        {
                            EquipItems.Add(Inven[j]);
                        }
                        if (Inven[j].ItemCode == characterInfo.EquipSlot2)
                        {
                            EquipItems.Add(Inven[j]);
                        }
                        if (Inven[j].ItemCode == characterInfo.EquipSlot3)
                        {
                            EquipItems.Add(Inven[j]);
                        }
                        if (Inven[j].ItemCode == characterInfo.EquipSlot4)
                        {
                            EquipItems.Add(Inven[j]);
                        }
                        if (Inven[j].ItemCode == characterInfo.EquipSlot5)
                        {
                            EquipItems.Add(Inven[j]);
                        }
                        if (Inven[j].ItemCode == characterInfo.EquipSlot6)
                        {
                            EquipItems.Add(Inven[j]);
                        }
                    }

                    // When no weapon is found among the equipped items, the first weapon in
                    // inventory order is added to EquipItems. This happens on the client only; no
                    // request is sent here.
                    ItemInfo equipedWeapon = cMyEquip.GetEquipedWeapon(EquipItems);
                    if (equipedWeapon == null)
                    {
                        for (int j = 0; j < Inven.Count; j++)
                        {
                            if (cMyEquip.isWeaponId((int)Inven[j].ItemId))
                            {
                                EquipItems.Add(Inven[j]);
                                Telrolin.LOOG(new object[4] { "무기자동착용", Inven[j].ItemId, Inven[j].ItemCode, Inven[j].m_icon });
                                break;
                            }
                        }
                    }
                    // The same fallback for armor runs after the weapon fallback, so EquipItems
                    // may already hold an auto-added weapon.
                    ItemInfo equipedArmor = cMyEquip.GetEquipedArmor(EquipItems);
                    if (equipedArmor == null)
                    {
                        for (int j = 0; j < Inven.Count; j++)
                        {
                            if (cMyEquip.isArmorId((int)Inven[j].ItemId))
                            {
                                Telrolin.LOOG(new object[4] { "갑옷자동착용", Inven[j].ItemId, Inven[j].ItemCode, Inven[j].m_icon });
                                EquipItems.Add(Inven[j]);
                                break;
                            }
                        }
                    }


                    // isEquiped is set for every item now in EquipItems, including auto-added
                    // ones, before the inventory is sorted.
                    for (int j = 0; j < EquipItems.Count; j++)
                        EquipItems[j].isEquiped = true;
                    cMyEquip.Sort(Inven);

                    //펫 소유정보
                    xUnityNetwork.eErrorCode Pet_error = (xUnityNetwork.eErrorCode)short.Parse(parser[i++]);
                    // petInfo is replaced only when this code is Ok; otherwise the previous list
                    // is kept.
                    if (Pet_error == xUnityNetwork.eErrorCode.Ok)
                    {
                        // Each pet takes 18 fields: code, id, star, exp and the same 14 option
                        // floats as items.
                        int Count = int.Parse(parser[i++]);
                        petInfo = new List<PetInfo>();
                        for (int n = 0; n < Count; n++)
                        {
                            petInfo.Add(new PetInfo());
                            petInfo[n].PetCode = ulong.Parse(parser[i++]); //PetCode
                            petInfo[n].ItemId = uint.Parse(parser[i++]);//Petid
                            petInfo[n].Star = byte.Parse(parser[i++]); //Star
                            petInfo[n].Exp = uint.Parse(parser[i++]);
                            petInfo[n].m_EquipOption.Vitality = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.Energy = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.Attack = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.Defence = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.HitRate = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.Parry = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.CriticalRate = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.CriticalDamage = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.HitBackRate = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.HitBackDamage = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.AttackSpeed = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.Dodge = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.Grab = float.Parse(parser[i++], CultureInfo.InvariantCulture);
                            petInfo[n].m_EquipOption.QuickMove = float.Parse(parser[i++], CultureInfo.InvariantCulture);

                            if (DB.Instance)
                            {
                                // Grade comes from the pet ability record, Level from Grade and
                                // Exp, and the upgrade record from Grade and Level, so these lines
                                // cannot be reordered. ItemData is used only for the log line.
                                DataBase.Item ItemData = DB.Instance.GetItem_data((int)petInfo[n].ItemId);
                                petInfo[n].m_PetAbility = DB.Instance.GetPetAbility((int)petInfo[n].ItemId);
                                petInfo[n].Grade = (byte)petInfo[n].m_PetAbility.Grade;
                                petInfo[n].Level = DB.Instance.GetPetLevel(petInfo[n].Grade, (int)petInfo[n].Exp);
                                petInfo[n].m_PetUpgrade = DB.Instance.GetPetUpgrade(petInfo[n].Grade, petInfo[n].Level);

                                Telrolin.LOOG(new object[5] { "보유펫", n, ItemData.Name, ItemData.Icon, petInfo[n].Exp });
                            }
                        }
                        // Sorting runs once, after the whole pet list is built.
                        NGUI_PetItems.SortPet();
                        Telrolin.LOOG(new object[1] { "Pet count => " + petInfo.Count });
                    }

                    // 스킬 Info
                    Skills.Clear();
                    // Skills is cleared before this code is checked, so a non-Ok skill section
                    // leaves an empty list rather than the previous one.
                    xUnityNetwork.eErrorCode Skill_error = (xUnityNetwork.eErrorCode)short.Parse(parser[i++]);
                    if (Skill_error == xUnityNetwork.eErrorCode.Ok)
                    {
                        // Each skill takes two fields, item id and level; a count of 3 consumes 1
                        // + 6 fields before the app key.
                        int skillcount = int.Parse(parser[i++]);
                        for (int n = 0; n < skillcount; n++)
                        {
                            SkillInfo Info = new SkillInfo();
                            Info.itemid = int.Parse(parser[i++]);
                            Info.level = int.Parse(parser[i++]);

                            Skills.Add(Info);
                            if (DB.Instance)
                            {
                                DataBase.Item ItemData = DB.Instance.GetItem_data(Info.itemid);
                                Telrolin.LOOG(new object[4] {"배운스킬", Info.itemid,  Info.level, ItemData.Name});
                            }
                        }
                        Telrolin.LOOG(new object[1] { "Skill count => " + skillcount });
                    }

                    // With a character present, the app key is the last field, after the skill
                    // section.
                    xUnityNetwork.AppKey = parser[i++];


                    // The drop-rate request is sent only for accounts with a character, after all
                    // their data has been stored.
                    SendGetDropItemRate();
                }
                else {
                    // With no character, the app key follows the character code directly.
                    xUnityNetwork.AppKey = parser[i++];
                    // CharEmpty is set only on this path; nothing in this method resets it.
                    CharEmpty = 1;
                }
                Telrolin.LOOG(new object[1]{ "Login Success : AccountCode => " + xUnityNetworkClient.AccountCode });
            } else {

                // -15 shows a maintenance message with a null callback, so the app keeps running,
                // unlike the pVersion -1 case above, which quits.
                if (ResultCode == -15)
                {
                    Telrolin.LOOG(new object[1] { "Login SystemDown : Data => " + Data });
                    if (cGUI.sThis)
                    {
                        MessageboxOk.Play(string.Empty, Localization.Get("서버 점검중입니다"), Localization.Get("확인"), null);
                    }
                }
				
                else if (ResultCode == -28)
				{
                    // -28 shows a wrong-password message and leaves LoginTryCnt unchanged.
                    Telrolin.LOOG(new object[1] { "Login InvalidPassword : Data => " + Data });
                    if (cGUI.sThis)
                    {
                        MessageboxOk.Play(string.Empty, Localization.Get("비밀번호가 틀렸습니다."), Localization.Get("확인"), null);
                    }
				}
				else
				{
					// Every other failure code resets LoginTryCnt and calls PressNewID on the
					// login screen.
					NetworkConnector.LoginTryCnt = 0;
					nui_Login.sThis.PressNewID();
				}
            }
    }

    //충전 
    public static void RecvCalDCoinTimeBonus(string Data)
    {
        // Handles the coin recharge reply with the same '¿' format and running index as RecvLogin.
        // Any ResultCode other than 1 changes nothing except ResultCode itself.
        Telrolin.LOOG(new object[1] { "RecvCalDCoinTimeBonus=" + Data });
        string[] parser = Data.Split(new char[1] { '¿' });
        int i = 0;
        ResultCode = int.Parse(parser[i++]);
        if (ResultCode == 1)
        {
            // The account code is read into a local so that i advances to the coin fields.
            ulong AccountCode = ulong.Parse(parser[i++]);
            DCoin = ushort.Parse(parser[i++]);
            DCoinRemainSec = int.Parse(parser[i++]);

            Dice = ushort.Parse(parser[i++]);
            DiceRemainSec = int.Parse(parser[i++]);
            #region 충전 소울스톤 시간 정보
            // ReloadGold is called only when both the player box and the lobby exist; the dice
            // values stay in the statics.
            if (cPlayerBox.sThis)
            {
                cPlayerBox.sThis.SoulStone = DCoin.Value;
                cPlayerBox.sThis.SoulStone_RemainSec = DCoinRemainSec;
                if (cGUILobby.GetThis())
                {
                    cGUILobby.GetThis().ReloadGold();
                }
            }
            #endregion

            // As in the login reply, the trailing field replaces the app key.
            xUnityNetwork.AppKey = parser[i++];
        }
    }

    //캐릭터 생성.
    public static bool SendCreateCharacter(uint itemid, int hair, int face, string nickname)
	{
        // Returns true when CheckNetworkState passes and the request has been handed to the
        // client, and false otherwise. True means only that the request was issued; the outcome
        // arrives later through RecvCreateCharacter.
        Telrolin.LOOG(new object[5] { "SendCreateCharacter", itemid, hair, face, nickname });

		if (CheckNetworkState())
		{
			client.CreateCharacter(RecvCreateCharacter, itemid, hair, face, nickname);
			
			return true;
		}
		return false;
	}
	#endregion
}
