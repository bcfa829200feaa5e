/*
 * Each test opens a TestGame, logs in, and builds only the GameObjects and components that the
 * screen script under test looks up by name. It then starts a request through a NetworkConnector
 * Send call or a screen handler, usually wrapped in game.Send, and checks three things: the
 * NetworkConnector statics the reply fills, the widgets the screen drew, and the server side
 * through game.Account and the request names in game.Server.Log. Screens find their roots through
 * statics such as sMat and sThis, so each test sets these before it opens or steps a screen. Login
 * must come before every request, because each later check reads the logged-in account.
 */
using System.Linq;
using AlsaVik;
using UnityEngine;
using Xunit;
using static TestGame;
using static Host.BootScene;

// Jobs 18–26: mail, friends, mercenaries, quests, rankings, chat, notices, coupons and the tutorial, each through the
// game's own NetworkConnector (or the screen handler that starts it) against the server stand-in's seed.
public class SocialJobsTests
{
    /// <summary>
    /// Reads the mail list, then claims mail 2 by its code. The claimed sword must appear in both
    /// the client inventory and the account, and the mail must be gone from the account.
    /// </summary>
    [Fact]
    public void Job18_MailListIsReadAndAMailedSwordArrivesInTheInventory()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            // The mail popup with the row of mail 2, as nui_mail.DrawMail names it.
            GameObject mail = new GameObject("Mail");
            mail.AddComponent<nui_mail>();
            GameObject pop = Child(mail, "Pop_Mail");
            GameObject row = Child(Child(pop, "PlayerList_scroll"), "2");
            GameObject check = Child(row, "GetCheck");
            check.AddComponent<UISprite>();
            check.SetActive(false);
            Child(row, "ButtonDefault").AddComponent<UISprite>();
            // The script's lookup root for rows. It is set before the frame step and the request,
            // so the drawing code finds row "2" under Pop_Mail.
            nui_mail.sMat = pop.transform;
            // One frame, so the added nui_mail runs its start-up callbacks before any reply
            // reaches it.
            EngineHost.Step(1f / 30f);

            game.Send(() => NetworkConnector.Instance.SendGetMailList(0, 100));
            // The list comes back with the highest code first, so mailInfo[1] is mail 2, the gift
            // that the next checks read.
            Assert.Equal(new ulong[] { 3, 2, 1 }, NetworkConnector.mailInfo.Select(m => m.mailCode).ToArray());
            Assert.Equal("Gift", NetworkConnector.mailInfo[1].title);
            Assert.Equal(201010201u, NetworkConnector.mailInfo[1].itemID);
            Assert.Equal(2, NetworkConnector.mailInfo[1].itemStar);
            Assert.Equal("Aria", NetworkConnector.mailInfo[1].senderName);

            // GetMail takes a label whose text is the mail code. Row "2" is the one it marks, and
            // its GetCheck turning active is the test's signal that the claim finished.
            UILabel code = new GameObject("mail_code").AddComponent<UILabel>();
            code.text = "2";
            mail.GetComponent<nui_mail>().GetMail(code);
            TestGame.Until(() => check.activeSelf);

            // Matching on star 2, the star the mail carried, as well as the item id keeps another
            // copy of the same sword from passing. Its server-given ItemCode must then also exist
            // in the account.
            NetworkConnector.ItemInfo sword = NetworkConnector.Inven.Find(i => i.ItemId == 201010201 && i.Star == 2);
            Assert.NotNull(sword);
            Assert.NotNull(game.Account.FindItem(sword.ItemCode));
            Assert.DoesNotContain(game.Account.Mails, m => m.MailCode == 2);
        }
    }

    /// <summary>
    /// Reads the four friend lists, accepts a pending request and sends a soul stone. Each reply
    /// must land in its own NetworkConnector list.
    /// </summary>
    [Fact]
    public void Job19_FriendListsAreReadAndAcceptingARequestMakesAFriend()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            game.Send(() => NetworkConnector.SendGetFriendList("mercenary"));
            Assert.Equal(new[] { "Aria", "Borin" }, NetworkConnector.friendList.Select(f => f.nickname).ToArray());
            // -1 is Aria's soulStoneTime before any stone is sent. The last block shows it
            // replaced once one is sent.
            Assert.Equal(-1, NetworkConnector.friendList[0].soulStoneTime);
            Assert.Equal(105030201, NetworkConnector.friendList[0].petItemId);

            game.Send(() => NetworkConnector.SendRecommendFriend());
            Assert.Equal(new[] { "Elin", "Fenn" }, NetworkConnector.recommendFriend.Select(f => f.nickname).ToArray());
            game.Send(() => NetworkConnector.SendRequestList("x"));
            Assert.Equal(new[] { "Dorn" }, NetworkConnector.requestList.Select(f => f.nickname).ToArray());
            game.Send(() => NetworkConnector.SendResponseFriend());
            Assert.Equal(new[] { "Cyra" }, NetworkConnector.responseFriend.Select(f => f.nickname).ToArray());

            // Cyra, the only pending response, is accepted. That empties responseFriend, and the
            // next friend list read shows her after the two existing friends.
            game.Send(() => NetworkConnector.SendAcceptFriend(1103));
            Assert.Empty(NetworkConnector.responseFriend);
            game.Send(() => NetworkConnector.SendGetFriendList("mercenary"));
            Assert.Equal(new[] { "Aria", "Borin", "Cyra" }, NetworkConnector.friendList.Select(f => f.nickname).ToArray());

            game.Send(() => NetworkConnector.SendSendSoulStone(1101));
            // After SendSendSoulStone(1101), friendList[0] carries the account's gift seconds
            // instead of the -1 seen above.
            Assert.Equal(game.Account.SoulStoneGiftSeconds, NetworkConnector.friendList[0].soulStoneTime);
            // After a run of requests, the client's session key still matches the account's. The
            // same check closes the mercenary and chat tests.
            Assert.Equal(game.Account.AppKey, xUnityNetwork.AppKey);
        }
    }

    /// <summary>
    /// Reads the hire list, hires a non-friend at the shown price, and loads the hired character
    /// with its equipment and pet.
    /// </summary>
    [Fact]
    public void Job20_MercenaryListIsReadAndAHiredMercenaryJoins()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            cPlayerBox box = LobbyParts.PlayerBox();
            // The player's level is fixed at 1, so the price drawn on each row is the one for
            // level 1.
            box.level = 1;

            // The hire popup's list with its row template, as nui_mercenary.RecvGetMercenary fills it.
            GameObject pop = Child(new GameObject("Mercenary").AddComponent<nui_mercenary>().gameObject, "Pop_Mercenary");
            nui_mercenary.sMat = pop.transform;
            GameObject scroll = Child(pop, "HireList_Scroll");
            scroll.AddComponent<UIScrollView>();
            UIGrid grid = Child(scroll, "Grid").AddComponent<UIGrid>();
            // The row template that the list fills is cloned for each mercenary under the grid.
            // Its children are the named labels the fill writes to.
            GameObject line = Child(scroll, "1Line_MercenaryFriend");
            line.AddComponent<nui_click_mercenary>();
            GameObject button = Child(line, "New_Button_Common");
            Child(button, "Hire_Friend");
            Child(line, "FriendTag");
            foreach (GameObject label in new[] { Child(line, "PlayID"), Child(line, "CoolTime"), Child(Child(line, "Icon_Player"), "Label"), Child(Child(button, "Hire_Gold"), "Label") })
                label.AddComponent<UILabel>();

            game.Send(() => NetworkConnector.SendGetMercenary());
            Assert.Equal(6, NetworkConnector.hiredCharList.Count);
            // The first two rows are friends (type 1) and the other four are not (type 0). Index 4
            // is Elin, who is no friend.
            Assert.Equal(new byte[] { 1, 1, 0, 0, 0, 0 }, NetworkConnector.hiredCharList.Select(h => h.frInfo.type).ToArray());
            Assert.Equal("Elin", NetworkConnector.hiredCharList[4].frInfo.nickname);

            // Elin (level 2) is no friend: her row shows her price for my level 1; hiring her costs that, then the hired
            // list is fetched.
            Assert.Equal("165", Telrolin.Find_UILabel(grid.transform.GetChild(4), "New_Button_Common", "Hire_Gold", "Label").text);
            game.Send(() => NetworkConnector.SendHireMercenary(1205));
            Assert.Contains("SendGetHiredMercenary", game.Server.Log);
            // 4835 is 165 less than the 5000 the client box and the account must both have held,
            // the price shown on her row.
            Assert.Equal(4835, box.gold);
            Assert.Equal(4835, game.Account.Gold);

            // Using the mercenary fills hiredChar, one equipment item and the pet from the hired
            // character's data.
            game.Send(() => NetworkConnector.SendUseMercenary());
            Assert.Equal("Elin", NetworkConnector.hiredChar.NickName);
            Assert.Equal(1205ul, NetworkConnector.hiredChar.CharCode);
            Assert.Single(NetworkConnector.hiredEquipItems);
            Assert.Equal(105010101u, NetworkConnector.hiredPet.ItemId);
            Assert.Equal(game.Account.AppKey, xUnityNetwork.AppKey);
        }
    }

    /// <summary>
    /// Checks the quest badge, the split between normal and daily lists, the rows drawn, and the
    /// reward mails and lobby redraw that closing the screen triggers.
    /// </summary>
    [Fact]
    public void Job21_QuestsAreSplitIntoNormalAndDailyAndAFinishedOneIsRewarded()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            cPlayerBox box = LobbyParts.PlayerBox();
            LobbyParts.SystemMessage();
            cGUI.sThis.m_Fade = new GameObject("Fade").AddComponent<GUIFade>();
            cGUI.sThis.m_Fade.gameObject.SetActive(false);
            UICamera.currentCamera = new GameObject("UI Camera").AddComponent<Camera>();

            // The lobby's root: its bottom buttons with their badges, the quest screen and the quest notice.
            GameObject root = new GameObject("UI Root");
            root.AddComponent<UIRoot>();
            cGUILobby lobby = root.AddComponent<cGUILobby>();
            // A disabled component gets no Start or Update, so the lobby only serves as the object
            // whose fields and methods the quest code reaches.
            lobby.enabled = false;
            lobby.General_BottomButtons = Child(root, "General_BottomButtons").transform;
            lobby.Lobby_Main = Child(root, "Lobby_Main").transform;
            GameObject questTag = Part(root, "General_BottomButtons/Lobby_Button_Quest/Tag_New");
            // Starting the tag off means its activation below can only come from the new-quest
            // count reply.
            questTag.SetActive(false);
            foreach (string button in new[] { "Lobby_Button_Inventory", "Lobby_Button_Skill" })
            {
                Part(root, "General_BottomButtons/" + button + "/Tag_New/Label").AddComponent<UILabel>();
                Part(root, "Lobby_DicePlate/Grid/" + button + "/Tag_New/Label").AddComponent<UILabel>();
            }
            Part(root, "Lobby_DicePlate/Container_DiceItem/New/Label").AddComponent<UILabel>();
            Part(root, "Notice/Label_Notice").AddComponent<UILabel>();
            GameObject screen = Child(root, "Lobby_Quest");
            screen.SetActive(false);
            Child(screen, "remaind").AddComponent<UILabel>();
            Part(screen, "Button_Tab_Normal/AniRoot").AddComponent<Animation>();
            Part(screen, "Button_Tab_Daily/AniRoot").AddComponent<Animation>();
            GameObject tabs = Child(screen, "Tabs");
            GameObject scroll = Part(tabs, "BG/Item");
            scroll.AddComponent<UIPanel>();
            scroll.AddComponent<SpringPanel>();
            Child(tabs, "DaliyQuestLock");
            foreach (string grid in new[] { "Grid_Normal", "Grid_Daily" })
            {
                GameObject line = Part(tabs, grid + "/1Line_Quest");
                foreach (string label in new[] { "Label", "questCode", "state", "Label_RewardDetail", "Label_ItemDescription" })
                    Child(line, label).AddComponent<UILabel>();
                line.SetActive(false);
            }

            // The lobby's badge check: quest 1 is finished and unread, so the quest button's tag lights.
            game.Send(() => NetworkConnector.SendGetNewQuestCnt());
            Assert.Equal(1, NetworkConnector.newQuestCnt);
            Assert.True(questTag.activeSelf);

            game.Send(() => NetworkConnector.SendGetQuestList());
            Assert.Equal(new ulong[] { 1, 2 }, NetworkConnector.normalQuest.Select(q => q.questCode).ToArray());
            Assert.Equal(new ulong[] { 3 }, NetworkConnector.dailyQuest.Select(q => q.questCode).ToArray());
            // State 1 marks quest 1 as the finished one. Reading the list also resets newQuestCnt
            // from 1 to 0.
            Assert.Equal(1, NetworkConnector.normalQuest[0].state);
            Assert.Equal(0, NetworkConnector.newQuestCnt);

            // Opened and closed: the open screen draws a row for quest 2 alone; once closed, the list Close asks for
            // rewards the finished quests (normal 1, daily 3) by mail, and the lobby's badges are drawn again (their
            // last step asks for the friend requests).
            int mails = game.Account.Mails.Count;
            nui_quest quest = root.AddComponent<nui_quest>();
            game.Send(() => quest.Open());
            // Rows are named by quest code. Only unfinished quest 2 gets one, so finished quest 1
            // has none.
            Assert.NotNull(tabs.transform.Find("Grid_Normal").Find("2"));
            Assert.Null(tabs.transform.Find("Grid_Normal").Find("1"));
            // Counted before Close, so the check after the idle run shows exactly one more list
            // request.
            int lists = game.Server.Log.Count(m => m == "GetQuestList");
            quest.Close();
            // The redraw ends with a friend-request query. The log count reaching 2 shows that
            // query has gone out, and the Exp checks below depend on that redraw.
            TestGame.Until(() => game.Server.Log.Count(m => m == "ResponseFriend") == 2);
            Assert.Equal((int)game.Account.Character.Exp, box.Exp);
            Assert.True(box.Exp > 0);
            // Four new mails: one for normal quest 1 and three for daily quest 3 (gems, gold and a
            // box).
            Assert.Equal(mails + 4, game.Account.Mails.Count);

            // With the screen closed, no further quest list is asked for.
            EngineHost.RunUntil(() => false, 10f);
            Assert.Equal(lists + 1, game.Server.Log.Count(m => m == "GetQuestList"));

            // The daily quest's row holds gems, gold and a box, as nui_quest lists them: all three come by mail.
            game.Send(() => NetworkConnector.Instance.SendGetMailList(0, 100));
            // The four newest mails, in the order the list returns them. 503010101 is the gem
            // item; 302010101 appears twice, once from each quest.
            Assert.Equal(new uint[] { 503010101, 302010101, 301010101, 302010101 }, NetworkConnector.mailInfo.Take(4).Select(m => m.itemID).ToArray());
        }
    }

    /// <summary>
    /// Reads the all-player and friend dungeon rankings, draws the ranking panel's bars and reward
    /// bands, and claims last week's reward.
    /// </summary>
    [Fact]
    public void Job22_DungeonRankingsAndTheRankingScreensRewardBandsAreRead()
    {
        // Last week's rank 5, as this week's: tier 2 (ranks 2-10) of the shipped seed's 15 bands.
        using (TestGame game = new TestGame(a => a.LastWeekDungeonRank = 5))
        {
            game.Login();
            game.Send(() => NetworkConnector.SendGetDungeonRanking(1));
            Assert.Equal(new[] { "Dorn", "Cyra", "Aria", "Fenn", "Tester", "Borin", "Elin" },
                NetworkConnector.sDungeonRank_All.Select(r => r.nickname).ToArray());
            // The list is ordered by score, highest first. Tester sits fifth of the seven players,
            // which sUserAll reports.
            Assert.Equal(2500, NetworkConnector.sDungeonRank_All[0].score);
            Assert.Equal(5, NetworkConnector.sDungeonRank_me.ranking);
            Assert.Equal("Tester", NetworkConnector.sDungeonRank_me.nickname);
            Assert.Equal(7, NetworkConnector.sUserAll);

            game.Send(() => NetworkConnector.SendGetDungeonRanking(2));
            Assert.Equal(new[] { "Aria", "Tester", "Borin" }, NetworkConnector.sDungeonRank_Friends.Select(r => r.nickname).ToArray());

            // The dice board's ranking panel as nui_dice_ranking.Open finds it: the ranking bars' template, the tabs, the
            // tier and the 15 reward rows; the board's buffs and throw button it hides and its rank label.
            GameObject gui = new GameObject("UI Root");
            gui.AddComponent<UIRoot>();
            GameObject plate = Child(gui, "Lobby_DicePlate");
            Child(plate, "BuffDebuff");
            Child(plate, "Throw_Button");
            UILabel rank = Child(Child(plate, "DiceScore"), "Label_Rank").AddComponent<UILabel>();
            // The panel finds the dice board through these statics. They must be set before Open
            // is sent.
            nui_dice.sMat = plate.transform;
            nui_dice.sThis = new GameObject("Dice").AddComponent<nui_dice>();
            gui.AddComponent<nui_dice_ranking>();
            GameObject panel = Child(plate, "DiceModeRanking");
            GameObject rankBG = Child(panel, "RankBG");
            rankBG.AddComponent<UIScrollView>();
            GameObject bars = Child(rankBG, "Grid");
            bars.AddComponent<UIGrid>();
            GameObject bar = Child(rankBG, "1line_RankingTag1");
            foreach (string n in new[] { "RankingNum", "Label_PlayerNick", "Label_score", "Label_Lv" })
                Child(bar, n).AddComponent<UILabel>();
            foreach (string n in new[] { "TopBG", "Image_User", "BG", "RankTag", "Grad" })
                Child(bar, n).AddComponent<UISprite>();
            foreach (string n in new[] { "Label_RankingResetTime", "Label_HighScore" })
                Child(panel, n).AddComponent<UILabel>();
            UILabel tier = Child(Child(panel, "Label_Tier"), "Label_Tier").AddComponent<UILabel>();
            Child(Child(panel, "Tab_All"), "AniRoot").AddComponent<Animation>();
            Child(Child(panel, "Tab_Friends"), "AniRoot").AddComponent<Animation>();
            GameObject rewards = Child(Child(panel, "RewardsBG"), "Grid");
            // One row per reward band, tier1 to tier15, named as the screen looks them up.
            for (int i = 1; i <= 15; i++)
            {
                GameObject row = Child(rewards, "Reward_1line_tier" + i);
                Child(Child(row, "TierBG"), "Label_Tier").AddComponent<UILabel>();
                Child(Child(row, "RangeDesc"), "Label_Tier").AddComponent<UILabel>();
                Child(row, "RewardIcon").AddComponent<UISprite>();
                Child(row, "Label_Reward").AddComponent<UILabel>();
            }

            game.Send(() => gui.SendMessage("Open"));
            // The fifth bar is rank 5, which is Tester's own ranking.
            Assert.Equal("Tester", bars.transform.GetChild(4).Find("Label_PlayerNick").GetComponent<UILabel>().text);
            Assert.Equal("5 th", rank.text);
            Assert.Equal("2", tier.text);
            // Each row in the tier order of the screen's rule: its band's name and range, its item's icon and count.
            string[] ranges = "1~1 2~10 11~50 0%~1% 1%~5% 5%~10% 10%~20% 20%~30% 30%~40% 40%~50% 50%~60% 60%~70% 70%~80% 80%~90% 90%~100%".Split(' ');
            for (int i = 0; i < 15; i++)
            {
                Transform row = rewards.transform.Find("Reward_1line_tier" + (i + 1));
                GameServer.RankingRewardBand band = game.Account.RankingRewards[i];
                Assert.Equal("Tier " + (i + 1), row.Find("TierBG/Label_Tier").GetComponent<UILabel>().text);
                Assert.Equal(ranges[i], System.Text.RegularExpressions.Regex.Replace(row.Find("RangeDesc/Label_Tier").GetComponent<UILabel>().text, "[^0-9%~]", ""));
                // The first seven tiers pay gems and the other eight pay gold.
                Assert.Equal(i < 7 ? "Icon_Gem" : "Icon_Gold", row.Find("RewardIcon").GetComponent<UISprite>().spriteName);
                Assert.Equal(band.Count.ToString(), row.Find("Label_Reward").GetComponent<UILabel>().text);
            }

            // Without the rank bands, last week's rank 5 of 7 players pays by its share (71%, not as ranks 70-80): tier
            // 13's reward comes by mail, once.
            GameServer.RankingRewardBand tier13 = game.Account.RankingRewards[12];
            // The band is taken before RemoveRange drops the three fixed-rank bands (ranks 1, 2-10
            // and 11-50), leaving only percentage bands. Rank 5 of 7 is about 71.4%, which falls
            // in tier 13's 70%~80%.
            game.Account.RankingRewards.RemoveRange(0, 3);
            game.Send(() => NetworkConnector.SendGetRankingReward());
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Contains(game.Account.Mails, m => m.ItemId == tier13.ItemId && m.Count == tier13.Count && m.Title == "Tier 13");
            // The pending flag clears, so a second claim would find nothing to pay.
            Assert.False(game.Account.RankingRewardPending);
        }
    }

    /// <summary>
    /// Enters the chat room, sends one line, and polls again from the returned index.
    /// </summary>
    [Fact]
    public void Job23_ChatRoomIsEnteredAndASentLineComesBack()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            game.Send(() => NetworkConnector.SendInRedisChatRoom());
            // Entering gives a read index of 0, so the next request reads every line from the
            // start.
            Assert.Equal(0ul, NetworkConnector.chatIdx);

            // mParagraphs is static, so it is cleared first. Otherwise lines from other chats
            // would break the count of 3.
            UITextList_chat.mParagraphs.Clear();
            game.Send(() => NetworkConnector.SendSendRedisChatMessage(NetworkConnector.chatIdx, "hello there"));
            Assert.Equal(new[] { "Aria", "Borin", "Tester" }, NetworkConnector.chat.Select(c => c.nickname).ToArray());
            Assert.Equal("hello there", NetworkConnector.chat[2].message);
            // The chat window's lines, one a message.
            Assert.Equal(3, UITextList_chat.mParagraphs.size);
            Assert.StartsWith("[Aria] ", UITextList_chat.mParagraphs[0].text);
            Assert.Equal("[Tester] hello there", UITextList_chat.mParagraphs[2].text);
            // The index advances by the three lines read. Polling from 3 returns no lines and
            // leaves it at 3.
            Assert.Equal(3ul, NetworkConnector.chatIdx);

            // Polling after the last line read brings nothing new.
            game.Send(() => NetworkConnector.SendGetRedisChatMessage(NetworkConnector.chatIdx));
            Assert.Empty(NetworkConnector.chat);
            Assert.Equal(3ul, NetworkConnector.chatIdx);
            Assert.Equal(game.Account.AppKey, xUnityNetwork.AppKey);
        }
    }

    /// <summary>
    /// Opens the notice screen, shows each image with its link until it is confirmed, and checks
    /// that the image folder serves only listed files.
    /// </summary>
    [Fact]
    public void Job24_NoticeListIsReadAndEachImageIsShownUntilConfirmed()
    {
        // Each seed notice gets its own link, so the check can tell which image the click
        // component belongs to.
        using (TestGame game = new TestGame(a => { a.Notices[0].Link = "http://event"; a.Notices[1].Link = "http://update"; }))
        {
            game.Login();
            // The notice screen: the panel with its image and the "don't show again" check box.
            GameObject notice = new GameObject("Notice");
            nui_notice screen = notice.AddComponent<nui_notice>();
            GameObject panel = Child(notice, "Panel_Notice_image");
            UITexture image = Child(panel, "NoticeImage").AddComponent<UITexture>();
            Child(Child(panel, "Check"), "check").SetActive(false);
            // Both statics are cleared, so Open behaves as on the first showing, before any notice
            // was seen.
            nui_notice.sMat = null;
            nui_notice.isShown = false;

            screen.Open();
            TestGame.Until(() => image.mainTexture != null && panel.activeSelf);
            Assert.Contains("GetNotice", game.Server.Log);
            // The server log records the image file fetched from the Notice folder, alongside the
            // GetNotice request.
            Assert.Contains("Notice/notice_event.png", game.Server.Log);
            Assert.Equal("http://event", image.GetComponent<nui_click_notice>().goto_url);

            // The second image: the same click component now opens its own link.
            screen.Press_Confirm();
            TestGame.Until(() => image.GetComponent<nui_click_notice>().goto_url == "http://update");
            Assert.Contains("Notice/notice_update.png", game.Server.Log);
            TestGame.Until(() => panel.activeSelf);
            // Single checks that the component was reused for the second notice rather than a
            // second one being added.
            Assert.Single(image.GetComponents<nui_click_notice>());
            screen.Press_Confirm();
            TestGame.Until(() => nui_notice.isShown);
            // Unity's == reports a destroyed object as null, so this holds once the panel is
            // destroyed after the last confirm.
            Assert.True(panel == null);

            // A file no notice lists is refused, where nui_notice loads the images from.
            WWW other = new WWW(xUnityNetwork.ServerURL + "Notice/not_a_notice.png");
            // Waits for the request to finish, so error is filled in before the check.
            TestGame.Until(() => other.isDone);
            Assert.StartsWith("404", other.error);
        }
    }

    /// <summary>
    /// Redeems a coupon code typed into the settings popup, then tries the same code again.
    /// </summary>
    [Fact]
    public void Job25_ACouponIsRedeemedOnceAndRefusedWhenUsed()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            // The settings popup's code entry, as nui_setting.Press_EnterCode reads it.
            GameObject setting = new GameObject("Setting");
            nui_setting screen = setting.AddComponent<nui_setting>();
            GameObject pop = Child(setting, "Pop_Setting");
            UILabel input = Child(Child(pop, "Panel_EnterCode"), "InputChat").AddComponent<UILabel>();
            nui_setting.sMat = pop.transform;

            // Counted first, so the check below sees exactly one new mail: ten of item 301010101.
            int mails = game.Account.Mails.Count;
            input.text = "WELCOME2026";
            game.Send(() => screen.Press_EnterCode());
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Equal(mails + 1, game.Account.Mails.Count);
            Assert.Contains(game.Account.Mails, m => m.ItemId == 301010101 && m.Count == 10);

            // Same text a second time. The result code is no longer 1 and no further mail arrives.
            game.Send(() => screen.Press_EnterCode());
            Assert.NotEqual(1, NetworkConnector.ResultCode);
            Assert.Equal(mails + 1, game.Account.Mails.Count);
        }
    }

    /// <summary>
    /// Grants the tutorial items, then skips the tutorial and checks that the step is saved on both
    /// sides.
    /// </summary>
    [Fact]
    public void Job26_TutorialItemsAreGivenAndSkippingSavesTheStep()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            // The tutorial overlay with the shadow panels its Awake sizes.
            GameObject tutorial = new GameObject("Tutorial");
            GameObject dummy = Child(tutorial, "dummy_tut");
            foreach (string side in new[] { "shadowL", "shadowR", "shadowU", "shadowD" })
            {
                GameObject shadow = Child(dummy, side);
                shadow.AddComponent<UISprite>();
                shadow.AddComponent<BoxCollider>();
            }
            // Cleared before the component is added, so no tutorial left over from an earlier test
            // stays in the static.
            nui_tutorial.sThis = null;
            nui_tutorial screen = tutorial.AddComponent<nui_tutorial>();

            // Summed across every stack of the potion, since the grant may add to an existing
            // stack or make a new one. The check expects exactly three more.
            int potions = game.Account.Items.Where(i => i.ItemId == 403070201).Sum(i => (int)i.Cnt);
            game.Send(() => NetworkConnector.SendSaveTutorialEquip());
            Assert.Contains("GetItemList", game.Server.Log);
            // The reply also refreshes accountInfo. Its gold must equal the account's, and the
            // item list is fetched again (GetItemList).
            Assert.Equal(game.Account.Gold, NetworkConnector.accountInfo.Gold);
            Assert.Equal(potions + 3, game.Account.Items.Where(i => i.ItemId == 403070201).Sum(i => (int)i.Cnt));
            Assert.Contains(NetworkConnector.Inven, i => i.ItemId == 403070201 && i.Cnt == potions + 3);

            screen.Press_Skip();
            // Skipping hides the overlay and saves step 2. The wait covers both, and the next line
            // checks the server's copy.
            TestGame.Until(() => !dummy.activeSelf && NetworkConnector.characterInfo.TutorialStep == 2);
            Assert.Equal(2, game.Account.Character.TutorialStep);
        }
    }
}
