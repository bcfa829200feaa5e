/*
 * Implements the client side of request and reply pairs for hot slots, item use, treasure sets,
 * instant items, stage entry cost and the friend lists. Each Send method checks CheckNetworkState,
 * sometimes raises the Telrolin.NUI_Dummy blocker, and passes client a request along with its
 * matching Recv callback. Three of the Send methods instead start a coroutine that polls the
 * network once a second before sending. Each Recv splits the reply on '¿', writes the result code
 * into the shared ResultCode and, on success, reads the fields in a fixed order. It stores one of
 * those fields into xUnityNetwork.AppKey and updates shared static state such as characterInfo,
 * accountInfo, treasureSet and the four friend lists. Tag strings such as myinfo or info come back
 * in several replies, and the handler uses them to choose which panel or follow-up request to
 * trigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;
using UnityEngine;

public partial class NetworkConnector : xMonoBehaviour
{
    /// <summary>
    /// Returns false without sending when CheckNetworkState fails. True only means the request was
    /// handed to client; the outcome arrives later in RecvSetHotSlot.
    /// </summary>
    public static bool SendSetHotSlot(byte slotNum, uint skillId)
    {
        if (!CheckNetworkState())
            return false;

        client.SetHotSlot(RecvSetHotSlot, slotNum, skillId);

        return true;
    }
    /// <summary>
    /// The success reply holds, in order, the result code, slot number, skill id and app key. For
    /// example, a success reply with slot 3 and skill 1205 sets HotSlot3 to 1205.
    /// </summary>
    public static void RecvSetHotSlot(string Data)
    {
        Telrolin.LOOG("RecvSetHotSlot=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        // idx walks the fields from left to right and each read advances it, so the order of the
        // Parse calls must match the order of the reply's fields.
        int idx = 0;

        // ResultCode is shared and static, so after this line it holds the code of the latest
        // reply of any kind.
        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            byte slotNum = byte.Parse(_strings[idx++]);
            uint skillId = uint.Parse(_strings[idx++]);

            xUnityNetwork.AppKey = _strings[idx++];

            // 스킬 성공!
            switch (slotNum)
            {
                // Only slots 1 to 6 map to a field. Any other slot number changes nothing but
                // still reaches the UI refresh below.
                case 1: characterInfo.HotSlot1 = skillId; break;
                case 2: characterInfo.HotSlot2 = skillId; break;
                case 3: characterInfo.HotSlot3 = skillId; break;
                case 4: characterInfo.HotSlot4 = skillId; break;
                case 5: characterInfo.HotSlot5 = skillId; break;
                case 6: characterInfo.HotSlot6 = skillId; break;
            }

            // The lobby skill panel is refreshed only when cPlayerBox.sThis exists; otherwise only
            // characterInfo holds the new skill.
            if (cPlayerBox.sThis)
            {
                nui_LobbySkill.sThis.RecvSetHotSlot();
            }

            Telrolin.LOOG("slotNum => " + slotNum + ", skillId => " + skillId);
        }
        // error
        else
        {
            Telrolin.LOOG("RecvAddHotSlot fail : Data => " + Data);
        }
    }

    /// <summary>
    /// Works like SendSetHotSlot, where false means nothing was sent. myinfo comes back in the
    /// reply and decides the follow-up in RecvUseItem.
    /// </summary>
    public static bool SendUseItem(ulong itemCode, uint cnt, string myinfo)
    {
        if (!CheckNetworkState())
            return false;

        client.UseItem(RecvUseItem, itemCode, cnt, myinfo);

        return true;
    }
    /// <summary>
    /// The success fields are the result, item code, count, returned tag and app key.
    /// </summary>
    public static void RecvUseItem(string Data)
    {
        Telrolin.LOOG("RecvUseItem=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            ulong itemCode = ulong.Parse(_strings[idx++]);
            uint itemCnt = uint.Parse(_strings[idx++]);
            string myinfo = _strings[idx++];

            xUnityNetwork.AppKey = _strings[idx++];


            // Both recognised tags chain Instance.SendGetItem for the same item code with that
            // tag. Any other tag ends after logging.
            if (myinfo == "DoTreasureObj")
            {
                Instance.SendGetItem(itemCode, "DoTreasureObj");
            }
            else if (myinfo == "Dice_Useitem")
            {
                Instance.SendGetItem(itemCode, myinfo);
            }

            Telrolin.LOOG("itemCode => " + itemCode + ", itemCnt => " + itemCnt);
        }
        // error
        else
        {
            Telrolin.LOOG("RecvUseItem fail : Data => " + Data);
        }
    }

    /// <summary>
    /// Has no return value. The coroutine waits for the network instead of failing, so the request
    /// goes out as soon as the check first passes.
    /// </summary>
    public static void SendSetEnableItem(ulong itemCode, string info)
    {
        Instance.StartCoroutine(Instance.SendSetEnableItem_post(itemCode, info));
    }
    /// <summary>
    /// Polls CheckNetworkState once a second with no limit. Because this iterator is an instance
    /// method, the static wrapper starts it on Instance.
    /// </summary>
    private IEnumerator SendSetEnableItem_post(ulong itemCode, string info)
    {
        while (!CheckNetworkState()) yield return new WaitForSeconds(1f);

        client.SetEnableItem(RecvSetEnableItem, itemCode, info);
    }
    /// <summary>
    /// The success fields are the result, item code, returned info and app key.
    /// </summary>
    public static void RecvSetEnableItem(string Data)
    {
        Telrolin.LOOG("RecvSetEnableItem=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            ulong itemCode = ulong.Parse(_strings[idx++]);
            string info = _strings[idx++];

            xUnityNetwork.AppKey = _strings[idx++];

            Telrolin.LOOG("itemCode => " + itemCode);

            // The follow-up runs only when DB.Instance is present. The tag "Last" is passed on
            // unchanged, and any other value becomes an empty tag.
            if (DB.Instance)
            {
                if (info == "Last")
                {
                    Instance.SendGetItem(itemCode, "Last");
                }
                else
                {
                    Instance.SendGetItem(itemCode, string.Empty);
                }
            }
        }
        // error
        else
        {
            Telrolin.LOOG("RecvSetEnableItem fail : Data => " + Data);
        }
    }

    /// <summary>
    /// Raises the Telrolin.NUI_Dummy blocker before sending, and RecvDeleteItem lowers it.
    /// </summary>
    public static bool SendDeleteItem(ulong itemCode, string info)
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.DeleteItem(RecvDeleteItem, itemCode, info);

        return true;
    }
    /// <summary>
    /// The success fields are the result, item code, info and app key.
    /// </summary>
    public static void RecvDeleteItem(string Data)
    {
        Telrolin.LOOG("RecvDeleteItem=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            ulong itemCode = ulong.Parse(_strings[idx++]);
            string info = _strings[idx++];

            xUnityNetwork.AppKey = _strings[idx++];

            Telrolin.LOOG("itemCode => " + itemCode);

            // The compare popup is notified only for the "TrashYes" tag and only when the lobby
            // GUI exists.
            if (info == "TrashYes" && cGUILobby.GetThis())
            {
                nGUIPop_Compare.sThis.RecvDeleteItem(itemCode);
            }
        }
        // error
        else
        {
            Telrolin.LOOG("RecvDeleteItem fail : Data => " + Data);
        }

        // Runs after either branch, so the blocker raised by SendDeleteItem drops on success and
        // on error codes alike. The isNUI_Dummy check skips lowering it when it is already down.
        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    /// <summary>
    /// startIdx is sent as a byte, so it ranges from 0 to 255.
    /// </summary>
    public static bool SendGetTreasureList(byte startIdx, string myinfo)
    {
        if (!CheckNetworkState())
            return false;

        client.GetTreasureList(RecvGetTreasureList, startIdx, myinfo);

        return true;
    }
    /// <summary>
    /// The reply holds the result and set count, then 20 fields per set, then the tag and app key.
    /// Each set is 4 header fields (name, reward id, reward count, list index) plus 4 treasures of
    /// 4 fields each. With 2 sets that is 1 + 1 + 2×20 + 2 = 44 fields.
    /// </summary>
    public static void RecvGetTreasureList(string Data)
    {
        Telrolin.LOOG("RecvGetTreasureList=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int listCount = int.Parse(_strings[idx++]);
            // treasureSet is replaced as a whole on each success, so index i below matches the
            // entry just added.
            treasureSet.Clear(); // 초기화

            for (int i = 0; i < listCount; i++)
            {
                treasureSet.Add(new TreasureSet());
                treasureSet[i].name = _strings[idx++];
                treasureSet[i].rewardId = uint.Parse(_strings[idx++]);
                treasureSet[i].rewardCnt = short.Parse(_strings[idx++]);
                treasureSet[i].listIdx = byte.Parse(_strings[idx++]);

                // Exactly four treasures are read per set, whatever they contain, so the field
                // count per set is fixed.
                for (int j = 0; j < 4; j++)
                {
                    treasureSet[i].treasure.Add(new TreasureItem());
                    treasureSet[i].treasure[j].treasureId = uint.Parse(_strings[idx++]);
                    treasureSet[i].treasure[j].treasureCnt = int.Parse(_strings[idx++]);
                    treasureSet[i].treasure[j].idx = byte.Parse(_strings[idx++]);
                    treasureSet[i].treasure[j].icon = _strings[idx++];
                }
            }

            string myinfo = _strings[idx++];

            xUnityNetwork.AppKey = _strings[idx++];


            // "Pillage" passes the set count to the pillage panel and "dice" refreshes the dice
            // panel. Other tags only leave treasureSet updated.
            if (myinfo == "Pillage")
            {
                nui_Pillage.sThis.RecvGetTreasureList(listCount);
            }
            else if(myinfo == "dice")
            {
                nui_dice.sThis.RecvGetTreasureList();
            }

            Telrolin.LOOG("treasureSet Cnt => " + treasureSet.Count);
        }
        // error
        else
        {
            Telrolin.LOOG("RecvGetTreasureList fail : Data => " + Data);
        }
    }

    /// <summary>
    /// setIdx is the only argument and is sent as a byte.
    /// </summary>
    public static bool SendRewardTreasure(byte setIdx)
    {
        if (!CheckNetworkState())
            return false;

        client.RewardTreasure(RecvRewardTreasure, setIdx);

        return true;
    }
    /// <summary>
    /// The success fields are the result, reward id, reward count and app key. The reward goes
    /// straight to the pillage panel, with no local inventory change here.
    /// </summary>
    public static void RecvRewardTreasure(string Data)
    {
        Telrolin.LOOG("RecvRewardTreasure=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int rewardId = int.Parse(_strings[idx++]);
            int rewardCnt = int.Parse(_strings[idx++]);

            xUnityNetwork.AppKey = _strings[idx++];

            nui_Pillage.sThis.RecvRewardTreasure(rewardId, rewardCnt); // 획득!
        }
        // error
        else
        {
            Telrolin.LOOG("RecvRewardTreasure fail : Data => " + Data);
        }
    }

    /// <summary>
    /// option1, option2 and info are passed through. The reply returns an option1 string that
    /// RecvUseInstantItem may parse.
    /// </summary>
    public static bool SendUseInstantItem(int itemId, byte itemCnt, int option1, int option2, string info)
    {
        if (!CheckNetworkState())
            return false;

        client.UseInstantItem(RecvUseInstantItem, itemId, itemCnt, option1, option2, info);

        return true;
    }
    /// <summary>
    /// The success fields are the result, item id, gem, gold, option1, info and app key. Gem and
    /// gold are new totals rather than deltas, and they overwrite accountInfo.
    /// </summary>
    public static void RecvUseInstantItem(string Data)
    {
        Telrolin.LOOG("RecvUseInstantItem=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int itemId = int.Parse(_strings[idx++]);
            int gem = int.Parse(_strings[idx++]);
            int gold = int.Parse(_strings[idx++]);
            string option1 = _strings[idx++];
            string info = _strings[idx++];

            xUnityNetwork.AppKey = _strings[idx++];

            accountInfo.Gem = gem;
            accountInfo.Gold = gold;

            // The lobby copies in cPlayerBox are synced only when it exists. The gold label is
            // reloaded only when the lobby GUI is present as well.
            if (cPlayerBox.sThis)
            {
                cPlayerBox.sThis.gem = gem;
                cPlayerBox.sThis.gold = gold;

                if (cGUILobby.GetThis())
                {
                    cGUILobby.GetThis().ReloadGold();
                }
            }

            // For item id 402050101, the returned option1 is parsed as a byte and added to all
            // three slot counts, then the inventory panel rebuilds. For example, option1 "5"
            // raises each count by 5. byte.Parse throws on text outside 0 to 255.
            if (itemId == 402050101)
            {
                characterInfo.WeaponSlotCnt += byte.Parse(option1);
                characterInfo.ArmorSlotCnt += byte.Parse(option1);
                characterInfo.AcceSlotCnt += byte.Parse(option1);

                nui_inventory.sThis.RecvAddInvens();
            }
            else if (itemId == 402010101)
            {
                // Item 402010101 tells Player.sThis that the use succeeded. The lack-of-gem branch
                // below passes false to the same method.
                Player.sThis.RecvUseInstantItem(true);
            }

            Telrolin.LOOG("RecvUseInstantItem info => " + info);
        }
        // 골드 부족
        else if (ResultCode == (int)EResultCode.ERROR_LACK_GOLD)
        {
            // Lack of gold only shows the localized system message and changes no state.
            Telrolin.LOOG("RecvUseInstantItem fail : 골드 부족 => " + Data);

            if (cGUI.sThis)
            {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
            }
        }
        // 보석 부족
        else if (ResultCode == (int)EResultCode.ERROR_LACK_GEM)
        {
            Telrolin.LOOG("RecvUseInstantItem fail : 보석 부족 => " + Data);

            if (cGUI.sThis)
            {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
            }

            // When the player is dead, it is also told that the instant use failed. Living players
            // get only the message.
            if (Player.sThis && Player.sThis.isDeath())
            {
                Player.sThis.RecvUseInstantItem(false);
            }
        }
        // error
        else
        {
            Telrolin.LOOG("RecvUseInstantItem fail : Data => " + Data);
        }
    }

    /// <summary>
    /// Raises the blocker. myinfo comes back in the reply and picks the panel in RecvGetFriendList.
    /// </summary>
    public static bool SendGetFriendList(string myinfo)
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.GetFriendList(RecvGetFriendList, myinfo);

        return true;
    }
    /// <summary>
    /// Each friend takes 13 fields: the 12 shared FriendInfo fields plus soulStoneTime. With 3
    /// friends the reply has 1 + 1 + 39 + 2 = 43 fields.
    /// </summary>
    public static void RecvGetFriendList(string Data)
    {
        Telrolin.LOOG("RecvGetFriendList=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int count = int.Parse(_strings[idx++]);
            // friendList is rebuilt from scratch on each success. RecvSendSoulStone later edits
            // its entries in place.
            friendList.Clear();

            for (int i = 0; i < count; i++)
            {
                friendList.Add(new FriendInfo());
                friendList[i].accountCode = ulong.Parse(_strings[idx++]);
                friendList[i].nickname = _strings[idx++];
                friendList[i].accessTime = int.Parse(_strings[idx++]);
                friendList[i].charCode = ulong.Parse(_strings[idx++]);
                friendList[i].charItemId = int.Parse(_strings[idx++]);
                friendList[i].charExp = int.Parse(_strings[idx++]);
                friendList[i].petCode = ulong.Parse(_strings[idx++]);
                friendList[i].petItemId = int.Parse(_strings[idx++]);
                friendList[i].petExp = int.Parse(_strings[idx++]);
                friendList[i].petStar = byte.Parse(_strings[idx++]);
                friendList[i].hair = int.Parse(_strings[idx++]);
                friendList[i].face = int.Parse(_strings[idx++]);
                friendList[i].soulStoneTime = int.Parse(_strings[idx++]);
            }

            string myinfo = _strings[idx++];

            xUnityNetwork.AppKey = _strings[idx++];

            if (myinfo == "mercenary") // 용병임대
            {
            }
            else // 친구창
            {
                // Any tag other than "mercenary" refreshes the friend window.
                nui_friend.sThis.RecvGetFriendList();
            }
        }
        // error
        else
        {
            Telrolin.LOOG("RecvGetFriendList fail : Data => " + Data);
        }

        // Lowers the blocker raised by SendGetFriendList after either branch.
        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    /// <summary>
    /// Takes no arguments and raises the blocker before sending.
    /// </summary>
    public static bool SendRecommendFriend()
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.RecommendFriend(RecvRecommendFriend);

        return true;
    }
    /// <summary>
    /// Recommended entries have 12 fields each, with no soulStoneTime and no returned tag; only the
    /// app key follows the list. With 2 entries that is 1 + 1 + 24 + 1 = 27 fields.
    /// </summary>
    public static void RecvRecommendFriend(string Data)
    {
        Telrolin.LOOG("RecvRecommendFriend=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int count = int.Parse(_strings[idx++]);
            // recommendFriend is rebuilt here, and RecvRequestFriend and RecvSearchFriend later
            // edit it in place.
            recommendFriend.Clear();

            for (int i = 0; i < count; i++)
            {
                recommendFriend.Add(new FriendInfo());
                recommendFriend[i].accountCode = ulong.Parse(_strings[idx++]);
                recommendFriend[i].nickname = _strings[idx++];
                recommendFriend[i].accessTime = int.Parse(_strings[idx++]);
                recommendFriend[i].charCode = ulong.Parse(_strings[idx++]);
                recommendFriend[i].charItemId = int.Parse(_strings[idx++]);
                recommendFriend[i].charExp = int.Parse(_strings[idx++]);
                recommendFriend[i].petCode = ulong.Parse(_strings[idx++]);
                recommendFriend[i].petItemId = int.Parse(_strings[idx++]);
                recommendFriend[i].petExp = int.Parse(_strings[idx++]);
                recommendFriend[i].petStar = byte.Parse(_strings[idx++]);
                recommendFriend[i].hair = int.Parse(_strings[idx++]);
                recommendFriend[i].face = int.Parse(_strings[idx++]);
            }

            xUnityNetwork.AppKey = _strings[idx++];

            nui_friend.sThis.RecvRecommendFriend();
        }
        // error
        else
        {
            Telrolin.LOOG("RecvRecommendFriend fail : Data => " + Data);
        }

        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    public static bool SendResponseFriend()
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.ResponseFriend(RecvResponseFriend);

        return true;
    }
    /// <summary>
    /// Uses the same 12-field entry layout with no tag. It fills responseFriend, which
    /// RecvAcceptFriend later shrinks.
    /// </summary>
    public static void RecvResponseFriend(string Data)
    {
        Telrolin.LOOG("RecvResponseFriend=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int count = int.Parse(_strings[idx++]);
            // Clearing first means a reply with count 0 leaves responseFriend empty.
            responseFriend.Clear();

            for (int i = 0; i < count; i++)
            {
                responseFriend.Add(new FriendInfo());
                responseFriend[i].accountCode = ulong.Parse(_strings[idx++]);
                responseFriend[i].nickname = _strings[idx++];
                responseFriend[i].accessTime = int.Parse(_strings[idx++]);
                responseFriend[i].charCode = ulong.Parse(_strings[idx++]);
                responseFriend[i].charItemId = int.Parse(_strings[idx++]);
                responseFriend[i].charExp = int.Parse(_strings[idx++]);
                responseFriend[i].petCode = ulong.Parse(_strings[idx++]);
                responseFriend[i].petItemId = int.Parse(_strings[idx++]);
                responseFriend[i].petExp = int.Parse(_strings[idx++]);
                responseFriend[i].petStar = byte.Parse(_strings[idx++]);
                responseFriend[i].hair = int.Parse(_strings[idx++]);
                responseFriend[i].face = int.Parse(_strings[idx++]);
            }
            xUnityNetwork.AppKey = _strings[idx++];
            nui_friend.sThis.RecvResponseFriend();
        }
        // error
        else
        {
            Telrolin.LOOG("RecvResponseFriend fail : Data => " + Data);
        }

        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    /// <summary>
    /// Raises the blocker. Only the returned tag "OpenRequest" refreshes the panel in
    /// RecvRequestList.
    /// </summary>
    public static bool SendRequestList(string myinfo)
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.RequestList(RecvRequestList, myinfo);

        return true;
    }
    /// <summary>
    /// Uses 12 fields per entry, followed by the returned tag and the app key.
    /// </summary>
    public static void RecvRequestList(string Data)
    {
        Telrolin.LOOG("RecvRequestList=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int count = int.Parse(_strings[idx++]);
            // requestList is rebuilt here. RecvRequestFriend appends to it and
            // RecvCancelRequestFriend removes from it.
            requestList.Clear();

            for (int i = 0; i < count; i++)
            {
                requestList.Add(new FriendInfo());
                requestList[i].accountCode = ulong.Parse(_strings[idx++]);
                requestList[i].nickname = _strings[idx++];
                requestList[i].accessTime = int.Parse(_strings[idx++]);
                requestList[i].charCode = ulong.Parse(_strings[idx++]);
                requestList[i].charItemId = int.Parse(_strings[idx++]);
                requestList[i].charExp = int.Parse(_strings[idx++]);
                requestList[i].petCode = ulong.Parse(_strings[idx++]);
                requestList[i].petItemId = int.Parse(_strings[idx++]);
                requestList[i].petExp = int.Parse(_strings[idx++]);
                requestList[i].petStar = byte.Parse(_strings[idx++]);
                requestList[i].hair = int.Parse(_strings[idx++]);
                requestList[i].face = int.Parse(_strings[idx++]);
            }

            string myinfo = _strings[idx++];

            xUnityNetwork.AppKey = _strings[idx++];

            // Other tags update requestList without touching the UI.
            if (myinfo == "OpenRequest")
            {
                nui_friend.sThis.RecvRequestList();
            }
        }
        // error
        else
        {
            Telrolin.LOOG("RecvRequestList fail : Data => " + Data);
        }

        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    /// <summary>
    /// Raises no blocker, and RecvRequestFriend lowers none.
    /// </summary>
    public static bool SendRequestFriend(ulong accountCode)
    {
        if (!CheckNetworkState())
            return false;

        client.RequestFriend(RecvRequestFriend, accountCode);

        return true;
    }
    /// <summary>
    /// The success fields are the result, account code and app key.
    /// </summary>
    public static void RecvRequestFriend(string Data)
    {
        Telrolin.LOOG("RecvRequestFriend=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            ulong _accountCode = ulong.Parse(_strings[idx++]);

            xUnityNetwork.AppKey = _strings[idx++];

            // When requestList is empty, the matched entry is only dropped from recommendFriend;
            // otherwise it moves into requestList. Only the first match is handled, and the break
            // right after RemoveAt keeps the loop from stepping over a shifted index.
            if (requestList.Count == 0)
            {
                // 추천명단에서 제거
                for (int i = 0; i < recommendFriend.Count; ++i)
                {
                    if (recommendFriend[i].accountCode == _accountCode)
                    {
                        recommendFriend.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                // 요청명단에 추가, 추천명단에서 제거
                for (int i = 0; i < recommendFriend.Count; ++i)
                {
                    if (recommendFriend[i].accountCode == _accountCode)
                    {
                        requestList.Add(recommendFriend[i]);
                        recommendFriend.RemoveAt(i);
                        break;
                    }
                }
            }

            nui_friend.sThis.RecvRequestFriend();
        }
        // error
        else
        {
            Telrolin.LOOG("RecvRequestFriend fail : Data => " + Data);
        }
    }

    /// <summary>
    /// Raises no blocker. The accepted account comes back in the reply.
    /// </summary>
    public static bool SendAcceptFriend(ulong accountCode)
    {
        if (!CheckNetworkState())
            return false;

        client.AcceptFriend(RecvAcceptFriend, accountCode);

        return true;
    }
    /// <summary>
    /// Removes the first responseFriend entry with the returned account code. friendList is not
    /// changed here.
    /// </summary>
    public static void RecvAcceptFriend(string Data)
    {
        Telrolin.LOOG("RecvAcceptFriend=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            ulong accountCode = ulong.Parse(_strings[idx++]);

            xUnityNetwork.AppKey = _strings[idx++];

            // 수락한 신청 제거
            for (int i = 0; i < responseFriend.Count; ++i)
            {
                if (responseFriend[i].accountCode == accountCode)
                {
                    responseFriend.RemoveAt(i);
                    break;
                }
            }

            nui_friend.sThis.RecvAcceptFriend();
        }
        // error
        else
        {
            Telrolin.LOOG("RecvAcceptFriend fail : Data => " + Data);
        }
    }

    /// <summary>
    /// Has no return value, and cost is passed through to the server. The coroutine raises the
    /// blocker itself.
    /// </summary>
    public static void SendUseStageSubItem(int cost)
    {
        Instance.StartCoroutine(Instance.SendUseStageSubItem_post(cost));
    }
    private IEnumerator SendUseStageSubItem_post(int cost)
    {
        // The blocker is raised before waiting for the network, so a second tap cannot start
        // another entry request; RecvUseStageSubItem lowers it again.
        Telrolin.NUI_Dummy(true, 0.5f, true);

        while (!CheckNetworkState()) yield return new WaitForSeconds(1f);

        client.UseStageSubItem(RecvUseStageSubItem, cost);
    }
    /// <summary>
    /// The success fields are the result, the new gold total and the app key.
    /// </summary>
    public static void RecvUseStageSubItem(string Data)
    {
        Telrolin.LOOG("RecvUseStageSubItem=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            int gold = int.Parse(_strings[idx++]);

            xUnityNetwork.AppKey = _strings[idx++];

            // The gold sync and redirect happen only when cPlayerBox.sThis exists. The entry
            // coroutine runs on DarkLord.sThis and starts only after the server accepted the cost.
            if (cPlayerBox.sThis)
            {
                cPlayerBox.sThis.gold = gold;
                cGUILobby.GetThis().ReloadGold();

                // 리디렉트
                DarkLord.sThis.StartCoroutine(nui_AdventureMode.sThis.Press_Entry_post());
            }
        }
        // 골드 부족
        else if (ResultCode == (int)EResultCode.ERROR_LACK_GOLD)
        {
            Telrolin.LOOG("RecvUseStageSubItem fail : 골드 부족 => " + Data);

            if (cGUI.sThis)
            {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
            }
        }
        // error
        else
        {
            Telrolin.LOOG("RecvUseStageSubItem fail : Data => " + Data);
        }

        // Lowers the blocker raised in SendUseStageSubItem_post for success, lack of gold and
        // other codes alike.
        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    /// <summary>
    /// Raises the blocker and sends the nickname unchanged.
    /// </summary>
    public static bool SendSearchFriend(string nick)
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.SearchFriend(RecvSearchFriend, nick);

        return true;
    }
    /// <summary>
    /// The success reply holds a single FriendInfo of 12 fields followed by the app key.
    /// </summary>
    public static void RecvSearchFriend(string Data)
    {
        Telrolin.LOOG("RecvSearchFriend=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            FriendInfo info = new FriendInfo();
            info.accountCode = ulong.Parse(_strings[idx++]);
            info.nickname = _strings[idx++];
            info.accessTime = int.Parse(_strings[idx++]);
            info.charCode = ulong.Parse(_strings[idx++]);
            info.charItemId = int.Parse(_strings[idx++]);
            info.charExp = int.Parse(_strings[idx++]);
            info.petCode = ulong.Parse(_strings[idx++]);
            info.petItemId = int.Parse(_strings[idx++]);
            info.petExp = int.Parse(_strings[idx++]);
            info.petStar = byte.Parse(_strings[idx++]);
            info.hair = int.Parse(_strings[idx++]);
            info.face = int.Parse(_strings[idx++]);

            // 같은 계정이 있다면 지우고
            for (int i = 0; i < recommendFriend.Count; ++i)
            {
                // Only the first entry with the same account is removed. The search result is then
                // inserted at index 0 so it shows first; when nothing matched, the list just grows
                // by one.
                if (recommendFriend[i].accountCode == info.accountCode)
                {
                    recommendFriend.RemoveAt(i);
                    break;
                }
            }

            // 검색된 계정 추가
            recommendFriend.Insert(0, info);

            xUnityNetwork.AppKey = _strings[idx++];

            nui_friend.sThis.RecvSearchFriend();
        }
        // 잘못된 닉네임
        else if (ResultCode == (int)EResultCode.ERROR_WRONG_NICKNAME)
        {
            // The wrong-nickname code leaves recommendFriend unchanged and only shows the
            // localized message.
            Telrolin.LOOG("RecvSearchFriend fail : 없는 닉네임 => " + Data);

            if (cGUI.sThis)
            {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("잘못된 닉네임입니다"), Color.red);
            }
        }
        // error
        else
        {
            Telrolin.LOOG("RecvSearchFriend fail : Data => " + Data);
        }

        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    /// <summary>
    /// Raises no blocker. The reply carries the account and a new time value.
    /// </summary>
    public static bool SendSendSoulStone(ulong accountCode)
    {
        if (!CheckNetworkState())
            return false;

        client.SendSoulStone(RecvSendSoulStone, accountCode);

        return true;
    }
    /// <summary>
    /// The success fields are the result, account code, time and app key.
    /// </summary>
    public static void RecvSendSoulStone(string Data)
    {
        Telrolin.LOOG("RecvSendSoulStone=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            ulong accountCode = ulong.Parse(_strings[idx++]);
            int time = int.Parse(_strings[idx++]);

            xUnityNetwork.AppKey = _strings[idx++];

            // 친구의 영혼석 전송 시간 갱신
            for (int i = 0; i < friendList.Count; ++i)
            {
                // Only the matching friend's soulStoneTime is updated. If none matches, the list
                // is unchanged, but the panel still receives the account code.
                if (friendList[i].accountCode == accountCode)
                {
                    friendList[i].soulStoneTime = time;
                    break;
                }
            }

            nui_friend.sThis.RecvSendSoulStone(accountCode);
        }
        // error
        else
        {
            Telrolin.LOOG("RecvSendSoulStone fail : Data => " + Data);
        }
    }

    public static bool SendDeleteFriend(ulong accountCode)
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.DeleteFriend(RecvDeleteFriend, accountCode);

        return true;
    }
    /// <summary>
    /// The success reply holds only the result and app key. friendList is not edited here, and the
    /// panel is notified instead.
    /// </summary>
    public static void RecvDeleteFriend(string Data)
    {
        Telrolin.LOOG("RecvDeleteFriend=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            xUnityNetwork.AppKey = _strings[idx++];

            nui_friend.sThis.RecvDeleteFriend();
        }
        // error
        else
        {
            Telrolin.LOOG("RecvDeleteFriend fail : Data => " + Data);
        }

        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    public static bool SendCancelRequestFriend(ulong accountCode)
    {
        if (!CheckNetworkState())
            return false;

        Telrolin.NUI_Dummy(true, 0.5f, true);

        client.CancelRequestFriend(RecvCancelRequestFriend, accountCode);

        return true;
    }
    /// <summary>
    /// The success fields are the result, account code and app key. The first requestList entry
    /// with that account is removed.
    /// </summary>
    public static void RecvCancelRequestFriend(string Data)
    {
        Telrolin.LOOG("RecvDeleteFriend=" + Data);

        // Parsing
        string[] _strings = Data.Split('¿');
        int idx = 0;

        ResultCode = int.Parse(_strings[idx++]);

        // result check
        if (ResultCode == (int)EResultCode.SUCCESS)
        {
            ulong _accountCode = ulong.Parse(_strings[idx++]);

            xUnityNetwork.AppKey = _strings[idx++];

            // 요청명단에서 제거
            for (int i = 0; i < requestList.Count; ++i)
            {
                if (requestList[i].accountCode == _accountCode)
                {
                    requestList.RemoveAt(i);
                    break;
                }
            }

            nui_friend.sThis.RecvCancelRequest();
        }
        // error
        else
        {
            // Unlike the other handlers, a mismatch removes nothing, but the Telrolin.NUI_Dummy
            // blocker is still cleared below, so the screen never stays locked after a cancel
            // reply.
            Telrolin.LOOG("RecvDeleteFriend fail : Data => " + Data);
        }

        if (Telrolin.isNUI_Dummy()) Telrolin.NUI_Dummy(false);
    }

    /// <summary>
    /// Has no return value. The reply is handled by RecvGetMercenary.
    /// </summary>
    public static void SendGetMercenary()
    {
        Instance.StartCoroutine(Instance.SendGetMercenary_post());
    }
    /// <summary>
    /// Polls CheckNetworkState once a second with no limit, like the other coroutine senders, and
    /// raises no blocker.
    /// </summary>
    private IEnumerator SendGetMercenary_post()
    {
        while (!CheckNetworkState()) yield return new WaitForSeconds(1f);

        client.SendGetMercenary(RecvGetMercenary);
    }
}
