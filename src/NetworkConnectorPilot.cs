/*
 * Handles the client side of mercenary, hired pet and quest requests. Each Send method either
 * waits for the network or checks it once, then hands the client a Recv method as the callback.
 * Each Recv method splits the reply on '¿' and reads it field by field with a running cursor. The
 * first field is the result code, stored in the shared static ResultCode. On 1 the handler fills
 * shared static state such as hiredCharList, hiredChar, hiredEquipItems, hiredPet, normalQuest,
 * dailyQuest and newQuestCnt, stores the reply's key in xUnityNetwork.AppKey, then notifies the UI
 * or spawns units. Fields are read by position, so the parse order must match the reply layout
 * exactly, and a missing or malformed field throws partway through.
 */
#region

using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using AlsaVik;
#endregion

public partial class NetworkConnector : xMonoBehaviour
{
    #region 용병,펫 소환
    /// <summary>
    /// Rebuilds hiredCharList from a friend count, the friend records, a recommended count, the
    /// recommended records and the key. Friend records have 14 fields and recommended records 13,
    /// since they carry no elapsedTime. Example: 1¿2¿(28 friend fields)¿1¿(13 fields)¿key gives
    /// three entries, with friends at 0 and 1 and the recommended one at 2. The key sits at index
    /// 44. The UI is told only after the whole list is built.
    /// </summary>
    public static void RecvGetMercenary(string Data)
    {
        Telrolin.LOOG("RecvGetMercenary=" + Data);

        // Every field is positional and nicknames are taken as is, so a '¿' inside a nickname
        // would shift every later field.
        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        // ResultCode is shared by all handlers, so it holds the code of whichever reply was parsed
        // last.
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            int friendCnt = 0;
            int recmandCnt = 0;
            int charCode = 0;

            // The list is cleared only on success, so a failed reply keeps the previous list.
            hiredCharList.Clear();

            friendCnt = int.Parse(blockSaprate[i++]);

            // charCode is used here as the list index, not as a character code. It carries over
            // into the second loop so recommended entries are appended after the friends.
            for (charCode = 0; charCode < friendCnt; charCode++)
            {
                hiredCharList.Add(new HiredChar());
                hiredCharList[charCode].frInfo.accountCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.nickname = blockSaprate[i++];
                hiredCharList[charCode].frInfo.accessTime = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.charCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.charItemId = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.charExp = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petItemId = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petExp = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petStar = byte.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.hair = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.face = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.elapsedTime = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.type = byte.Parse(blockSaprate[i++]);
                Telrolin.LOOG("친구용병", hiredCharList[charCode].frInfo.accountCode, hiredCharList[charCode].frInfo.nickname, hiredCharList[charCode].frInfo.accessTime, hiredCharList[charCode].frInfo.type, hiredCharList[charCode].frInfo.elapsedTime);
            }

            recmandCnt = int.Parse(blockSaprate[i++]);

            // Continues from index friendCnt up to friendCnt + recmandCnt. No elapsedTime field is
            // read for these records.
            for (; charCode < (recmandCnt + friendCnt); charCode++)
            {
                hiredCharList.Add(new HiredChar());
                hiredCharList[charCode].frInfo.accountCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.nickname = blockSaprate[i++];
                hiredCharList[charCode].frInfo.accessTime = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.charCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.charItemId = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.charExp = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petItemId = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petExp = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.petStar = byte.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.hair = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.face = int.Parse(blockSaprate[i++]);
                hiredCharList[charCode].frInfo.type = byte.Parse(blockSaprate[i++]);
                Telrolin.LOOG("일반용병", hiredCharList[charCode].frInfo.accountCode, hiredCharList[charCode].frInfo.nickname, hiredCharList[charCode].frInfo.accessTime, hiredCharList[charCode].frInfo.type, hiredCharList[charCode].frInfo.elapsedTime);
            }

            // 상태값 갱신
            xUnityNetwork.AppKey = blockSaprate[i++];
            // Called only after the key is stored and the list is complete.
            nui_mercenary.sThis.RecvGetMercenary();
        }
        else
            Telrolin.LOOG("RecvGetMercenary fail : Data => " + Data);
    }

    /// <summary>
    /// Fire-and-forget. The request is sent from a coroutine on Instance once the network is ready,
    /// and nothing is returned to the caller.
    /// </summary>
    public static void SendHireMercenary(ulong charCode)
    {
        Instance.StartCoroutine(Instance.SendHireMercenary_post(charCode));
    }

    IEnumerator SendHireMercenary_post(ulong charCode)
    {
        // Polls once a second with no limit, so while offline the request is delayed, not dropped.
        while (!CheckNetworkState())
        {
            yield return new WaitForSeconds(1f);
        }

        // The client calls RecvHireMercenary with the raw reply string.
        client.SendHireMercenary(new xUnityNetworkClient.ActionCallback(RecvHireMercenary), charCode);
    }

    /// <summary>
    /// On success the reply holds only the new gold total and the key. Gold is overwritten, not
    /// adjusted, and the lobby label is refreshed if the lobby exists. A hired-mercenary query
    /// follows, so nui_dice.RecvGetHiredMercenary receives the updated count.
    /// </summary>
    public static void RecvHireMercenary(string Data)
    {
        Telrolin.LOOG("RecvHireMercenary=" + Data);

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            int gold = int.Parse(blockSaprate[i++]);
            xUnityNetwork.AppKey = blockSaprate[i++];

            // Gold is set to the server's total, so it never drifts from a local sum.
            cPlayerBox.sThis.gold = gold;

            if (cGUILobby.GetThis())
            {
                cGUILobby.GetThis().ReloadGold();
            }

            // Starts a second round trip whose reply reaches RecvGetHiredMercenary.
            SendGetHiredMercenary();
        }
        else
            Telrolin.LOOG("RecvHireMercenary fail : Data => " + Data);
    }

    public static void SendUseMercenary()
    {
        // Same waiting coroutine pattern as SendHireMercenary.
        Instance.StartCoroutine(Instance.SendUseMercenary_post());
    }

    IEnumerator SendUseMercenary_post()
    {
        while (!CheckNetworkState())
        {
            yield return new WaitForSeconds(1f);
        }

        client.SendUseMercenary(new xUnityNetworkClient.ActionCallback(RecvUseMercenary));
    }

    /// <summary>
    /// Loads the mercenary currently in use. The reply is a count, then, when the count is nonzero,
    /// a 34-field character record, an item count with 21 fields per item, a pet record and the
    /// key. After parsing, DarkLord spawns the character.
    /// </summary>
    public static void RecvUseMercenary(string Data)
    {
        Telrolin.LOOG("RecvUseMercenary=" + Data);

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            int hiredCount = int.Parse(blockSaprate[i++]);

            // A zero count means no mercenary is in use. The next field is already the key, and
            // the earlier hired state is left untouched because clearing happens only below.
            if (hiredCount == 0)
            {
                xUnityNetwork.AppKey = blockSaprate[i++];
                return;
            }

            hiredChar = null;
            if (hiredEquipItems == null)
            {
                hiredEquipItems = new List<ItemInfo>();
            }
            hiredEquipItems.Clear();
            hiredPet = null;


            // The character record is 34 fields in this fixed order. RecvGetHiredChar reads the
            // identical layout after its gold field, so a change here needs the same change there.
            hiredChar = new CharacterInfo();
            hiredChar.NickName = blockSaprate[i++];
            hiredChar.CharCode = ulong.Parse(blockSaprate[i++]);
            hiredChar.Active = short.Parse(blockSaprate[i++]);
            hiredChar.ItemId = uint.Parse(blockSaprate[i++]);
            hiredChar.Exp = uint.Parse(blockSaprate[i++]);
            hiredChar.HotSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot1 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot2 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot3 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot4 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot5 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot6 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipPet = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot1 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot2 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot3 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot4 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot5 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot6 = ulong.Parse(blockSaprate[i++]);
            // Floats are parsed with the invariant culture, so a '.' decimal parses the same on
            // devices whose locale uses a comma.
            hiredChar.m_HeroUpgrade.Vitality = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Energy = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Attack = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Defence = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.HitRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Parry = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.CriticalDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.HitBackDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Dodge = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Grab = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.WeaponSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.ArmorSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.AcceSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.Hair = int.Parse(blockSaprate[i++]);
            hiredChar.Face = int.Parse(blockSaprate[i++]);

            // A fresh list replaces the one cleared above, so only items from this reply remain.
            hiredEquipItems = new List<ItemInfo>();
            int count = int.Parse(blockSaprate[i++]);
            // Each item is 21 fields: five identity and count fields, 14 option floats, then
            // Active and Element.
            for (int j = 0; j < count; j++)
            {
                ItemInfo item = new ItemInfo();
                item.ItemCode = ulong.Parse(blockSaprate[i++]);
                item.ItemId = uint.Parse(blockSaprate[i++]);
                item.Cnt = uint.Parse(blockSaprate[i++]);
                item.exp = int.Parse(blockSaprate[i++]);
                item.Star = byte.Parse(blockSaprate[i++]);
                // The //1 to //14 marks count the option floats in reply order.
                item.m_EquipOption.Vitality = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //1
                item.m_EquipOption.Energy = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //2
                item.m_EquipOption.Attack = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //3
                item.m_EquipOption.Defence = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //4
                item.m_EquipOption.HitRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //5
                item.m_EquipOption.Parry = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //6
                item.m_EquipOption.CriticalRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //7
                item.m_EquipOption.CriticalDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //8
                item.m_EquipOption.HitBackRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //9
                item.m_EquipOption.HitBackDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //10
                item.m_EquipOption.AttackSpeed = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //11
                item.m_EquipOption.Dodge = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //12
                item.m_EquipOption.Grab = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //13
                item.m_EquipOption.QuickMove = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //14
                item.Active = byte.Parse(blockSaprate[i++]);
                item.Element = byte.Parse(blockSaprate[i++]);

                // 장비 정보 불러오기
                if (DB.Instance && InsertEquipAbility(item))
                {
                    // The equipped check is made against the items already added from this reply.
                    if (cMyEquip.isEquiped(hiredEquipItems, item.ItemCode))
                    {
                        item.isEquiped = true;
                    }

                    Telrolin.LOOG("용병장착아이템", item.ItemId, "Grade:" + item.Grade, "Star:" + item.Star);
                    hiredEquipItems.Add(item);
                }
            }

            // A PetInfo is always created on this path, so hiredPet is non-null after success even
            // when there is no pet.
            hiredPet = new PetInfo();
            // PetCode 0 means no pet, and the record is that single field. Any other value is
            // followed by ItemId, Star and Exp. Example: '0¿key' reads the key next, while
            // '55¿3¿2¿100¿key' reads four pet fields first.
            hiredPet.PetCode = ulong.Parse(blockSaprate[i++]);
            if (hiredPet.PetCode != 0)
            {
                hiredPet.ItemId = uint.Parse(blockSaprate[i++]);
                hiredPet.Star = byte.Parse(blockSaprate[i++]);
                hiredPet.Exp = uint.Parse(blockSaprate[i++]);

                // Without DB.Instance the pet keeps only its raw fields, and Grade, Level and the
                // ability and upgrade data stay unset.
                if (DB.Instance)
                {
                    DataBase.Item itm = DB.Instance.GetItem_data((int)hiredPet.ItemId);
                    // 장비 정보 불러오기
                    hiredPet.m_PetAbility = DB.Instance.GetPetAbility((int)hiredPet.ItemId);
                    // Order matters here. Grade comes from the ability row, Level from Grade and
                    // Exp, and the upgrade row from Grade and Level, so each lookup needs the one
                    // before it.
                    hiredPet.Grade = (byte)hiredPet.m_PetAbility.Grade;
                    hiredPet.Level = DB.Instance.GetPetLevel(hiredPet.Grade, (int)hiredPet.Exp);
                    hiredPet.m_PetUpgrade = DB.Instance.GetPetUpgrade(hiredPet.Grade, hiredPet.Level);
                }
                Telrolin.LOOG("용병펫 존재");
            }

            xUnityNetwork.AppKey = blockSaprate[i++];

            // When DarkLord has no instance, spawning is skipped but the parsed hired state is
            // kept.
            if (DarkLord.sThis)
            {
                DarkLord.sThis.CreateHiredChar(); // 고용된용병캐릭 소환
            }
        }
        else
            Telrolin.LOOG("RecvUseMercenary fail : Data => " + Data);
    }

    public static void SendGetHiredMercenary()
    {
        // Same waiting coroutine pattern, and the reply reaches RecvGetHiredMercenary.
        Instance.StartCoroutine(Instance.SendGetHiredMercenary_post());
    }

    IEnumerator SendGetHiredMercenary_post()
    {
        while (!CheckNetworkState())
        {
            yield return new WaitForSeconds(1f);
        }

        client.SendGetHiredMercenary(new xUnityNetworkClient.ActionCallback(RecvGetHiredMercenary));
    }

    /// <summary>
    /// Each record is 13 fields, in the same order as a recommended entry in RecvGetMercenary. The
    /// records are read into locals for the log line, and only hiredCount is passed on. No shared
    /// list is changed here.
    /// </summary>
    public static void RecvGetHiredMercenary(string Data)
    {
        Telrolin.LOOG("RecvGetHiredMercenary=" + Data);

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            int hiredCount = 0;

            hiredCount = int.Parse(blockSaprate[i++]);

            for (int j = 0; j < hiredCount; j++)
            {
                ulong accountCode = ulong.Parse(blockSaprate[i++]);
                string nickname = blockSaprate[i++];
                int accessTime = int.Parse(blockSaprate[i++]);
                ulong charCode = ulong.Parse(blockSaprate[i++]);
                int charItemId = int.Parse(blockSaprate[i++]);
                int charExp = int.Parse(blockSaprate[i++]);
                ulong petCode = ulong.Parse(blockSaprate[i++]);
                int petItemId = int.Parse(blockSaprate[i++]);
                int petExp = int.Parse(blockSaprate[i++]);
                byte petStar = byte.Parse(blockSaprate[i++]);
                int hair = int.Parse(blockSaprate[i++]);
                int face = int.Parse(blockSaprate[i++]);
                byte type = byte.Parse(blockSaprate[i++]);
                Telrolin.LOOG("고용된용병", accountCode, nickname, accessTime, type);
            }

            // Unlike the other handlers, the key is taken as the second-to-last element of the
            // split, independent of the cursor. This holds only when exactly one element follows
            // the key.
            xUnityNetwork.AppKey = blockSaprate[blockSaprate.Length - 2];

            nui_dice.RecvGetHiredMercenary(hiredCount);
        }
        else
            Telrolin.LOOG("RecvGetMercenary fail : Data => " + Data);
    }

    /// <summary>
    /// Returns false at once when the network is not ready instead of waiting like the coroutine
    /// senders, so the caller must handle false itself.
    /// </summary>
    public static bool SendGetHiredCharList()
    {
        if (!CheckNetworkState())
        {
            return false;
        }

        client.GetHiredCharList(new xUnityNetworkClient.ActionCallback(RecvGetHiredCharList));
        return true;
    }

    /// <summary>
    /// Reads remainTime, then hiredCount records of 15 fields each. A record has eleven identity
    /// fields (no petStar, elapsedTime or type), then vitality, attack, defence and petAttack
    /// floats. No UI is notified here; the new values sit in hiredCharList and remainTime.
    /// </summary>
    public static void RecvGetHiredCharList(string Data)
    {
        Telrolin.LOOG("RecvGetHiredCharList=" + Data);

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            // remainTime is read before the count and changes only on success.
            remainTime = int.Parse(blockSaprate[i++]);

            int hiredCount = int.Parse(blockSaprate[i++]);

            // The list is replaced on success only, and a count of 0 leaves it empty.
            hiredCharList.Clear();
            for (int j = 0; j < hiredCount; j++)
            {
                hiredCharList.Add(new HiredChar());
                hiredCharList[j].frInfo.accountCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.nickname = blockSaprate[i++];
                hiredCharList[j].frInfo.accessTime = int.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.charCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.charItemId = int.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.charExp = int.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.petCode = ulong.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.petItemId = int.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.petExp = int.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.hair = int.Parse(blockSaprate[i++]);
                hiredCharList[j].frInfo.face = int.Parse(blockSaprate[i++]);
                hiredCharList[j].vitality = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
                hiredCharList[j].attack = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
                hiredCharList[j].defence = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
                hiredCharList[j].petAttack = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            }

            // 상태값 갱신
            xUnityNetwork.AppKey = blockSaprate[i++];
        }
        else
        {
            Telrolin.LOOG("RecvGetHiredCharList fail : Data => " + Data);
        }
    }

    public static void SendGetHiredChar(ulong accountCode, ulong charCode, int cost, string myinfo)
    {
        // Same waiting coroutine pattern. The cost and myinfo values are passed to the client
        // unchanged.
        Instance.StartCoroutine(Instance.SendGetHiredChar_post(accountCode, charCode, cost, myinfo));
    }

    IEnumerator SendGetHiredChar_post(ulong accountCode, ulong charCode, int cost, string myinfo)
    {
        while (!CheckNetworkState())
        {
            yield return new WaitForSeconds(1f);
        }

        client.GetHiredChar(new xUnityNetworkClient.ActionCallback(RecvGetHiredChar), accountCode, charCode, cost, myinfo);
    }

    /// <summary>
    /// Hired state is cleared before the result code is checked. Any failure, including the gold
    /// shortage case, therefore leaves hiredChar and hiredPet null and the equipment list empty. On
    /// success the layout is gold, then the same character, item and pet records as
    /// RecvUseMercenary, then a caller tag and the key.
    /// </summary>
    public static void RecvGetHiredChar(string Data)
    {
        Telrolin.LOOG("RecvGetHiredChar=" + Data);
        hiredChar = null;
        // Creates the list on first use so that Clear can run.
        if (hiredEquipItems == null)
        {
            hiredEquipItems = new List<ItemInfo>();
        }
        hiredEquipItems.Clear();
        hiredPet = null;

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            hiredChar = new CharacterInfo();
            // Gold is read first but applied only after the whole record has parsed.
            int gold = int.Parse(blockSaprate[i++]);
            hiredChar.NickName = blockSaprate[i++];
            Telrolin.LOOG("hiredNick", hiredChar.NickName);
            hiredChar.CharCode = ulong.Parse(blockSaprate[i++]);
            hiredChar.Active = short.Parse(blockSaprate[i++]);
            hiredChar.ItemId = uint.Parse(blockSaprate[i++]);
            hiredChar.Exp = uint.Parse(blockSaprate[i++]);
            hiredChar.HotSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot1 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot2 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot3 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot4 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot5 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipSlot6 = ulong.Parse(blockSaprate[i++]);
            hiredChar.EquipPet = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot1 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot2 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot3 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot4 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot5 = ulong.Parse(blockSaprate[i++]);
            hiredChar.HotSlot6 = ulong.Parse(blockSaprate[i++]);
            hiredChar.m_HeroUpgrade.Vitality = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Energy = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Attack = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Defence = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.HitRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Parry = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.CriticalDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.HitBackDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Dodge = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.m_HeroUpgrade.Grab = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture);
            hiredChar.WeaponSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.ArmorSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.AcceSlotCnt = byte.Parse(blockSaprate[i++]);
            hiredChar.Hair = int.Parse(blockSaprate[i++]);
            hiredChar.Face = int.Parse(blockSaprate[i++]);

            hiredEquipItems = new List<ItemInfo>();
            int count = int.Parse(blockSaprate[i++]);
            // Same 21-field item layout and the same DB filtering as RecvUseMercenary.
            for (int j = 0; j < count; j++)
            {
                ItemInfo item = new ItemInfo();
                item.ItemCode = ulong.Parse(blockSaprate[i++]);
                item.ItemId = uint.Parse(blockSaprate[i++]);
                item.Cnt = uint.Parse(blockSaprate[i++]);
                item.exp = int.Parse(blockSaprate[i++]);
                item.Star = byte.Parse(blockSaprate[i++]);
                item.m_EquipOption.Vitality = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //1
                item.m_EquipOption.Energy = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //2
                item.m_EquipOption.Attack = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //3
                item.m_EquipOption.Defence = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //4
                item.m_EquipOption.HitRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //5
                item.m_EquipOption.Parry = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //6
                item.m_EquipOption.CriticalRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //7
                item.m_EquipOption.CriticalDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //8
                item.m_EquipOption.HitBackRate = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //9
                item.m_EquipOption.HitBackDamage = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //10
                item.m_EquipOption.AttackSpeed = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //11
                item.m_EquipOption.Dodge = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //12
                item.m_EquipOption.Grab = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //13
                item.m_EquipOption.QuickMove = float.Parse(blockSaprate[i++], CultureInfo.InvariantCulture); //14
                item.Active = byte.Parse(blockSaprate[i++]);
                item.Element = byte.Parse(blockSaprate[i++]);

                // 장비 정보 불러오기
                if (DB.Instance && InsertEquipAbility(item))
                {
                    if (cMyEquip.isEquiped(hiredEquipItems, item.ItemCode))
                    {
                        item.isEquiped = true;
                    }

                    Telrolin.LOOG("용병장착아이템", item.ItemId, "Grade:" + item.Grade, "Star:" + item.Star);
                    hiredEquipItems.Add(item);
                }
            }

            // Same pet layout as RecvUseMercenary, including the single-field PetCode 0 case.
            hiredPet = new PetInfo();
            hiredPet.PetCode = ulong.Parse(blockSaprate[i++]);
            if (hiredPet.PetCode != 0)
            {
                hiredPet.ItemId = uint.Parse(blockSaprate[i++]);
                hiredPet.Star = byte.Parse(blockSaprate[i++]);
                hiredPet.Exp = uint.Parse(blockSaprate[i++]);

                if (DB.Instance)
                {
                    DataBase.Item itm = DB.Instance.GetItem_data((int)hiredPet.ItemId);
                    // 장비 정보 불러오기
                    hiredPet.m_PetAbility = DB.Instance.GetPetAbility((int)hiredPet.ItemId);
                    hiredPet.Grade = (byte)hiredPet.m_PetAbility.Grade;
                    hiredPet.Level = DB.Instance.GetPetLevel(hiredPet.Grade, (int)hiredPet.Exp);
                    hiredPet.m_PetUpgrade = DB.Instance.GetPetUpgrade(hiredPet.Grade, hiredPet.Level);
                }
                Telrolin.LOOG("용병펫 존재");
            }

            // The caller tag sits between the pet record and the key and decides which screen is
            // told below.
            string funcCaller = blockSaprate[i++];
            xUnityNetwork.AppKey = blockSaprate[i++];

            // Gold is set to the reply's total, as in RecvHireMercenary.
            cPlayerBox.sThis.gold = gold;

            if (cGUILobby.GetThis())
            {
                cGUILobby.GetThis().ReloadGold();
            }

            if (DarkLord.sThis)
            {
            }

            // cGUIEntryStage gets no further action. An unrecognized tag also falls through, with
            // only gold and the hired state updated. The pillage and PvP branches spawn the
            // character before notifying their screens, while infoUser only notifies.
            if (funcCaller == "cGUIEntryStage")
            {

            }
            else if (funcCaller == "nui_pillage")
            {
                DarkLord.sThis.CreateHiredChar();
                nui_Pillage.sThis.RecvGetHiredChar();
            }
            else if (funcCaller == "nui_goPVP")
            {
                DarkLord.sThis.CreateHiredChar();
                nui_goPVP.sThis.RecvGetHiredChar();
            }
            else if (funcCaller == "infoUser")
            {
                nui_infoUser.RecvGetHiredChar();
            }
        }
        else if (ResultCode == -7)
        {
            // A code of -7 is handled as a gold shortage: it is logged and, when cGUI exists, a
            // red localized message is shown. Any other failure code is only logged.
            Telrolin.LOOG("RecvGetHiredChar fail : 골드 부족 => " + Data);
            if (cGUI.sThis)
            {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
            }
        }
        else
            Telrolin.LOOG("RecvGetHiredChar fail : Data => " + Data);
    }

    /// <summary>
    /// Same immediate-failure contract as SendGetHiredCharList: false means nothing was sent.
    /// </summary>
    public static bool SendGetHiredPet(ulong accountCode, ulong charCode, int cost)
    {
        if (!CheckNetworkState())
        {
            return false;
        }

        client.GetHiredPet(new xUnityNetworkClient.ActionCallback(RecvGetHiredPet), accountCode, charCode, cost);
        return true;
    }

    /// <summary>
    /// Clears the hired character and equipment as well as the pet, so hiring a pet discards an
    /// earlier hired character. The success layout is gold, a caller tag, four pet fields read
    /// without the PetCode 0 shortcut, then the key.
    /// </summary>
    public static void RecvGetHiredPet(string Data)
    {
        Telrolin.LOOG("RecvGetHiredPet=" + Data);
        hiredChar = null;
        if (hiredEquipItems == null)
        {
            hiredEquipItems = new List<ItemInfo>();
        }
        hiredEquipItems.Clear();
        hiredPet = null;

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            int gold = int.Parse(blockSaprate[i++]);
            string funcCaller = blockSaprate[i++];

            hiredPet = new PetInfo();
            hiredPet.PetCode = ulong.Parse(blockSaprate[i++]);
            hiredPet.ItemId = uint.Parse(blockSaprate[i++]);
            hiredPet.Star = byte.Parse(blockSaprate[i++]);
            hiredPet.Exp = uint.Parse(blockSaprate[i++]);
            xUnityNetwork.AppKey = blockSaprate[i++];
            Telrolin.LOOG("RecvGetHiredPet => hiredPet.PetCode : " + hiredPet.PetCode);
            // The DB lookups, the gold update and the pet spawn all sit inside this check. Without
            // cPlayerBox the pet is parsed, but gold is not updated and the pet is not spawned.
            if (cPlayerBox.sThis)
            {
                if (DB.Instance)
                {
                    DataBase.Item itm = DB.Instance.GetItem_data((int)hiredPet.ItemId);
                    hiredPet.m_PetAbility = DB.Instance.GetPetAbility((int)hiredPet.ItemId);
                    hiredPet.Grade = (byte)hiredPet.m_PetAbility.Grade;
                    hiredPet.Level = DB.Instance.GetPetLevel(hiredPet.Grade, (int)hiredPet.Exp);
                    hiredPet.m_PetUpgrade = DB.Instance.GetPetUpgrade(hiredPet.Grade, hiredPet.Level);
                }

                cPlayerBox.sThis.gold = gold;

                if (cGUILobby.GetThis())
                {
                    cGUILobby.GetThis().ReloadGold();
                }
                // CreateHiredPet runs as a coroutine on DarkLord, after the pet's grade, level and
                // upgrade data are set.
                DarkLord.sThis.StartCoroutine(DarkLord.sThis.CreateHiredPet());
            }
        }
        else if (ResultCode == -7)
        {
            // Same gold shortage handling as RecvGetHiredChar.
            Telrolin.LOOG("RecvGetHiredPet fail : 골드 부족 => " + Data);
            if (cGUI.sThis)
            {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
            }
        }
        else
            Telrolin.LOOG("RecvGetHiredPet fail : Data => " + Data);
    }
    #endregion

    #region 퀘스트

    public static void SendGetQuestList()
    {
        // Same waiting coroutine pattern, and the reply reaches RecvGetQuestList.
        Instance.StartCoroutine(Instance.SendGetQuestList_post());
    }

    IEnumerator SendGetQuestList_post()
    {
        while (!CheckNetworkState())
        {
            yield return new WaitForSeconds(1f);
        }

        client.GetQuestList(new xUnityNetworkClient.ActionCallback(RecvGetQuestList));
    }

    /// <summary>
    /// Rebuilds both quest lists from 9-field records. The kind field is not kept on QuestInfo; it
    /// only picks the list. A kind of 1 goes to dailyQuest, and every other value, such as 0 or 2,
    /// goes to normalQuest.
    /// </summary>
    public static void RecvGetQuestList(string Data)
    {
        Telrolin.LOOG("RecvGetQuestList=" + Data);

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            int QuestCount = int.Parse(blockSaprate[i++]);
            Telrolin.LOOG("퀘스트 갯수", QuestCount);
            // Both lists are cleared together, so a reply with zero quests empties both.
            normalQuest.Clear();
            dailyQuest.Clear();
            byte questKind = 0;
            for (int j = 0; j < QuestCount; j++)
            {
                QuestInfo quest = new QuestInfo();
                quest.questCode = ulong.Parse(blockSaprate[i++]);
                quest.charCode = ulong.Parse(blockSaprate[i++]);
                quest.questId = uint.Parse(blockSaprate[i++]);
                questKind = byte.Parse(blockSaprate[i++]);
                quest.value1 = uint.Parse(blockSaprate[i++]);
                quest.value2 = uint.Parse(blockSaprate[i++]);
                quest.value3 = uint.Parse(blockSaprate[i++]);
                quest.read = byte.Parse(blockSaprate[i++]);
                quest.state = byte.Parse(blockSaprate[i++]);

                if (questKind == 1)
                {
                    dailyQuest.Add(quest);
                }
                else
                {
                    normalQuest.Add(quest);
                }
            }

            // 상태값 갱신
            xUnityNetwork.AppKey = blockSaprate[i++];
            // Fetching the full list resets the unseen-quest count to zero before nui_quest is
            // notified.
            newQuestCnt = 0;

            nui_quest.sThis.RecvGetQuestList();
        }
        else
            Telrolin.LOOG("RecvGetQuestList fail : Data => " + Data);
    }

    /// <summary>
    /// Returns false without sending when offline. On success the reply updates newQuestCnt.
    /// </summary>
    public static bool SendGetNewQuestCnt()
    {
        if (!CheckNetworkState())
        {
            return false;
        }

        client.GetNewQuestCnt(new xUnityNetworkClient.ActionCallback(RecvGetNewQuestCnt));
        return true;
    }

    public static void RecvGetNewQuestCnt(string Data)
    {
        Telrolin.LOOG("RecvGetNewQuestCnt=" + Data);

        string[] blockSaprate = Data.Split('¿');

        int i = 0;
        ResultCode = int.Parse(blockSaprate[i++]);

        if (ResultCode == 1)
        {
            newQuestCnt = int.Parse(blockSaprate[i++]);
            xUnityNetwork.AppKey = blockSaprate[i++];

            // This handler only switches the Tag_New badge on, never off. A count of zero, or a
            // missing lobby or UI root, leaves the badge as it was. Example: a count of 3 with the
            // lobby open shows the badge.
            if (newQuestCnt > 0 && cGUILobby.GetThis() && Telrolin.GetUIRoot() != null)
            {
                Transform tr = Telrolin.FindTransform(cGUILobby.GetThis().General_BottomButtons, "Lobby_Button_Quest", "Tag_New");
                tr.gameObject.SetActive(true);
            }
        }
        else
            Telrolin.LOOG("RecvGetNewQuestCnt fail : Data => " + Data);
    }

    /// <summary>
    /// Returns false without sending when the network is not ready. The request carries only the
    /// quest code.
    /// </summary>
    public static bool SendRewardQuest(ulong questCode)
    {
        if (!CheckNetworkState())
        {
            return false;
        }

        client.RewardQuest(new xUnityNetworkClient.ActionCallback(RecvRewardQuest), questCode);
        return true;
    }
    #endregion
}
