using System.Linq;
using AlsaVik;
using UnityEngine;
using Xunit;
using static TestGame;
using static Host.BootScene;

// Jobs 12–16: the story stage (entry and end), infinity mode, PVP and pillage, through the game's own NetworkConnector
// against the server stand-in's seed.
public class StageAndModeJobsTests : System.IDisposable
{
    // The stage entry fills the game's static monster and drop lists, which the wave loader reads in later stages:
    // empty them for the tests that follow.
    public void Dispose()
    {
        NetworkConnector.NormalMon.Clear();
        NetworkConnector.EliteMon.Clear();
        NetworkConnector.BossMon.Clear();
        NetworkConnector.TreasureDrop.Clear();
        Droptem.m_TotalGold = 0;
        Droptem.m_Totaltem.Clear();
        Droptem.m_TotalDrop.Clear();
    }

    // The first story stage's wave file: one normal, one elite and one boss bandit.
    const string Wave = "WAVE;3;0\nN;102010101;0;1\nE;102010201;1;1\nB;102010301;2;1\n";

    // What a stage needs around the player that the stage scenes and the lobby hold: the GUI root with its system
    // message line, the player box with the soul stones the lobby shows, and the
    // wave loader with the stage's wave file.
    static cPlayerBox StageScene(int soulStones)
    {
        LobbyParts.SystemMessage();
        cPlayerBox player = LobbyParts.PlayerBox();
        player.SoulStone = soulStones;
        cStageWave waves = new GameObject("StageWave").AddComponent<cStageWave>();
        waves.m_stagewave = new TextAsset[] { new TextAsset(Wave) };
        return player;
    }

    // The in-game screen's result windows, looked up under cGUIMain (its own Update, the PVP clock, left out), and the
    // mission timer: the parts nui_PVP_result and nui_infinity_result show and read.
    static GameObject ResultScreens()
    {
        GameObject main = new GameObject("InGame");
        main.AddComponent<cGUIMain>().enabled = false;
        main.AddComponent<nui_PVP_result>();
        main.AddComponent<nui_infinity_result>();
        Child(Child(main, "PVP_BasicInfo"), "Player_another");
        GameObject pvp = Child(main, "GameResult_Pillage");
        pvp.AddComponent<Animator>();
        foreach (string part in new[] { "Banner_Win", "Banner_Lose", "Continue_Button" })
            Child(pvp, part).SetActive(false);
        Child(pvp, "Label_ItemName").AddComponent<UILabel>();
        Icon(Child(pvp, "GetItem"));
        GameObject infinity = Child(main, "GameResult_InfiniteMode");
        foreach (string[] row in new[] { new[] { "Label_Survival", "Label_GameTime" }, new[] { "Label_gameScore", "Label_Score" },
            new[] { "Rank", "Rank_Num" }, new[] { "Score", "Score_num" }, new[] { "BestTime", "Time" } })
            Child(Child(infinity, row[0]), row[1]).AddComponent<UILabel>();
        Child(Telrolin.FindTransform(infinity.transform, "Rank").gameObject, "change");
        Child(infinity, "Continue_Button").SetActive(false);
        GameObject timer = new GameObject("Timer");
        Child(timer, "ClearCondition");
        timer.AddComponent<cGUITimer>().enabled = false;
        return main;
    }

    // An item icon as cGUI's Icon_normal prefab holds it: the sprites Telrolin.Icon_Normal fills.
    static GameObject Icon(GameObject parent)
    {
        GameObject icon = Child(parent, "Icon_normal");
        icon.AddComponent<UISprite>();
        foreach (string part in new[] { "border", "Icon", "IconTreasure" })
            Child(icon, part).AddComponent<UISprite>();
        return icon;
    }

    // The pillage screen with its treasure set row (the template DrawTreasureList copies), and cGUI's icon prefab.
    static void PillageScreen()
    {
        cGUI.sThis.Icon_normal = Icon(new GameObject("Prefabs"));
        GameObject screen = new GameObject("Pillage");
        Child(screen, "Pop_EpicMode");
        GameObject list = Child(Child(screen, "Panel_PillageMode"), "TreasureList");
        Child(Child(list, "Scroll View"), "Grid").AddComponent<UIGrid>();
        GameObject set = Child(list, "Treasure_1Set");
        for (int i = 0; i < 4; i++)
            Child(Child(Child(set, "Treasure_Slot0" + i), "HaveBG"), "Label").AddComponent<UILabel>();
        Child(Child(set, "Position_Reward"), "New_Button_reward").AddComponent<BoxCollider>();
        Child(Child(set, "TreasureSetNameBG"), "Label").AddComponent<UILabel>();
        nui_Pillage.sMat = null;
        screen.AddComponent<nui_Pillage>();
    }

    static bool Shown(GameObject root, params string[] path)
    {
        return Telrolin.FindTransform(root.transform, path).gameObject.activeSelf;
    }

    // Enters the first story stage as nui_AdventureMode's start does once the entry is paid.
    static void EnterFirstStage(TestGame game)
    {
        game.Send(() => DarkLord.InStage("Scene_Campthief", 0));
    }

    [Fact]
    public void Job12_StageListIsReadAndEnteringAStageTakesASoulStoneAndLoadsTheStage()
    {
        using (TestGame game = new TestGame(a => { a.Stages.RemoveAt(1); a.TreasureType = 1; }))
        {
            game.Login();
            game.Send(() => NetworkConnector.Instance.SendGetStageList());
            Assert.Equal(3, Assert.Single(NetworkConnector.stageInfo).StageStar);
            Assert.False(NetworkConnector.isGetStageList);

            // A try of the cleared stage 1-1 on hard.
            cPlayerBox box = StageScene(game.Account.DCoin);
            cStageWave.sThis.stage_level = 2;
            EnterFirstStage(game);
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Equal(4, game.Account.DCoin);
            Assert.Equal(4, box.SoulStone);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { NetworkConnector.NormalMon.Count, NetworkConnector.EliteMon.Count, NetworkConnector.BossMon.Count });
            Assert.Equal(403070201u, NetworkConnector.NormalMon[0].DropPack[0].ItemId);
            Assert.Equal(game.Account.NormalGold, NetworkConnector.baseGold);
            Assert.Equal(game.Account.TreasureGold, Assert.Single(NetworkConnector.TreasureDrop).DropGold);

            // RecvInStage hands the echoed "scene;stage;id;wave" to DarkLord, which asks for the stage scene.
            Assert.True(DarkLord.isLoadingLevel);
            Assert.Equal(0, DarkLord.sThis.m_mapid);
            Assert.Equal(1001010101, DarkLord.sThis.m_mapid_db);
            Assert.Equal(1, game.Account.Stages[1].InCnt);

            // It fails: the list still counts one cleared stage, so nui_AdventureMode unlocks nothing more.
            game.Send(() => NetworkConnector.Instance.SendFailStage());
            game.Send(() => NetworkConnector.Instance.SendGetStageList());
            Assert.Single(NetworkConnector.stageInfo);

            // A dice battle is entered as nui_dice sends it, without emptying the drop lists first; it has no chest,
            // so no treasure of the stage before is left.
            game.Account.TreasureType = 0;
            game.Send(() => NetworkConnector.Instance.SendInStage(1002550003, 3, 1, "1;1;1", "Scene_Campthief;999992;1002550003;0"));
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Empty(NetworkConnector.TreasureDrop);
        }
    }

    [Fact]
    public void Job12_WithoutASoulStoneTheStageIsRefused()
    {
        using (TestGame game = new TestGame(a => a.DCoin = 0))
        {
            game.Login();
            // No stone shown in the lobby: the entry is refused before anything is sent.
            cPlayerBox box = StageScene(0);
            DarkLord.InStage("Scene_Campthief", 0);
            Assert.Single(cGUI.sThis.m_SystemMessage.m_msgs);
            EngineHost.Run(0.5f);
            Assert.DoesNotContain("InStage", game.Server.Log);

            // The lobby still shows a stone the server no longer has: the server refuses it (-8).
            box.SoulStone = 1;
            cGUI.sThis.m_SystemMessage.m_msgs.Clear();
            EnterFirstStage(game);
            Assert.Equal(-8, NetworkConnector.ResultCode);
            Assert.Single(cGUI.sThis.m_SystemMessage.m_msgs);
            Assert.False(DarkLord.isLoadingLevel);
            Assert.Null(game.Account.CurrentStage);
        }
    }

    [Fact]
    public void Job13_ClearingAStageGivesTheCollectedGoldAndDropsExpAndTheClearReward()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            GameObject clear = new GameObject("StageClear");
            clear.AddComponent<cStageClear>();
            cPlayerBox box = StageScene(5);
            box.gold = game.Account.Gold;
            EnterFirstStage(game);
            int gold = game.Account.Gold;

            // The player picked up the normal bandit's gold pile and its drop pack, and won.
            Droptem.m_TotalGold = game.Account.NormalGold;
            Droptem.m_Totaltem.Add(NetworkConnector.NormalMon[0].DropPack[0].PackId);
            cStageWave.sThis.MissionResult = 1;
            cStageWave.sThis.KillMonsterCount = 3;
            game.Send(() => NetworkConnector.Instance.SendClearStage());
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Equal(gold + game.Account.NormalGold, game.Account.Gold);
            Assert.Equal(game.Account.Gold, box.gold);
            Assert.Equal(gold, box.old_gold);
            Assert.Equal((int)game.Account.ClearExp, box.Exp);
            // The roll is the stage's first treasure (TreasureReward Normal1), a treasure piece.
            Assert.Equal(307010101, cStageClear.sThis.m_treasureID);
            Assert.Equal(3, game.Account.Stages[0].Star);

            // The clear screen asks for the items again: the dropped potions are in the inventory.
            Assert.Contains("GetItemList", game.Server.Log);
            Assert.Equal(4u, NetworkConnector.Inven.Where(i => i.ItemId == 403070201).Sum(i => (long)i.Cnt));

            // Leaving with the chosen clear reward, an equipment piece: it arrives in the inventory.
            game.Send(() => NetworkConnector.Instance.SendOutStage(new NetworkConnector.ClearReward { ItemId = 201010201, ItemCnt = 1, Grade = 1 }));
            ulong code = game.Account.Items.Last().ItemCode;
            TestGame.Until(() => NetworkConnector.Inven.Any(i => i.ItemCode == code));
            Assert.True(NetworkConnector.Inven.First(i => i.ItemCode == code).isNew);
        }
    }

    [Fact]
    public void Job14_InfinityRankingStartResultCoinsAndWeeklyReward()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            cPlayerBox box = StageScene(5);
            game.Send(() => NetworkConnector.SendGetInfinityRanking());
            Assert.Equal(new[] { "Dorn", "Aria", "Fenn", "Tester", "Borin", "Cyra", "Elin" },
                NetworkConnector.infinityRanking.Select(r => r.nickname).ToArray());
            Assert.Equal(new[] { "Aria", "Tester", "Borin" }, NetworkConnector.infinityFriend.Select(r => r.nickname).ToArray());
            Assert.Equal(4u, NetworkConnector.infinityChar.ranking);
            Assert.Equal(4, NetworkConnector.infinityChar.tier);
            Assert.Equal(2000u, NetworkConnector.infinityChar.infinityPoint);
            Assert.Equal(3, NetworkConnector.infinityChar.infinityNum);

            // A run takes a coin; its score adds to the points and lifts the rank and tier. The run lasts 5 s from the
            // start Spawner sets; the result screen sends the time played.
            ResultScreens();
            game.Send(() => NetworkConnector.SendStartInfinity());
            cStageWave.starttime_infinity = Time.time;
            EngineHost.Run(5.5f);
            cStageWave.sThis.m_Infinity_score = 1000;
            game.Send(() => nui_infinity_result.Open());
            Assert.Equal(1, NetworkConnector.ResultCode);
            game.Send(() => NetworkConnector.SendGetInfinityRanking());
            Assert.Equal(3u, NetworkConnector.infinityChar.ranking);
            Assert.Equal(5, NetworkConnector.infinityChar.tier);
            Assert.Equal(3000u, NetworkConnector.infinityChar.infinityPoint);
            Assert.Equal(5u, NetworkConnector.infinityChar.lastTime);
            Assert.Equal(2, NetworkConnector.infinityChar.infinityNum);

            game.Send(() => NetworkConnector.SendRechargeInfinityCoin());
            Assert.Equal(3, NetworkConnector.infinityChar.infinityNum);
            Assert.Equal(game.Account.Gem, box.gem);
            Assert.Equal(95, box.gem);

            // Last week's tier 3 reward: its gems come by mail, once.
            game.Send(() => NetworkConnector.SendInfinityReward());
            Assert.Equal(0, NetworkConnector.infinityChar.weekView);
            Assert.Contains(game.Account.Mails, m => m.ItemId == 301010101 && m.Count == 30);
        }
    }

    [Fact]
    public void Job15_PvpRankingOpponentDuelResultCoinsAndWeeklyReward()
    {
        using (TestGame game = new TestGame())
        {
            game.Login();
            cPlayerBox box = StageScene(5);
            GameObject result = ResultScreens();
            game.Send(() => NetworkConnector.SendGetPVPRanking());
            Assert.Equal(4u, NetworkConnector.pvpCharInfo.ranking);
            Assert.Equal(2, NetworkConnector.pvpCharInfo.tier);
            Assert.Equal(1200u, NetworkConnector.pvpCharInfo.pvpPoint);
            Assert.Equal(10, NetworkConnector.pvpCharInfo.pvpNum);
            Assert.Equal("Dorn", NetworkConnector.pvpRanking[0].nickname);
            Assert.Equal(7, NetworkConnector.pvpRanking.Count);

            game.Send(() => NetworkConnector.SendGetPVPOpponent());
            Assert.Equal(new[] { "Fenn", "Borin", "Cyra" }, NetworkConnector.pvpOpponent.Select(o => o.nickname).ToArray());
            NetworkConnector.PVPRankingInfo fenn = NetworkConnector.pvpOpponent[0];

            // The duel, after a pillage: the PVP screen's start loads the opponent's character as the hired one (and
            // drops the pillage's treasure); the start takes a soul stone and a PVP coin.
            nui_Pillage.m_select_treasure = new NetworkConnector.TreasureItem();
            game.Send(() => new GameObject("PvP").AddComponent<nui_goPVP>().PlayPVP(fenn.accountCode, fenn.charCode));
            Assert.Equal("Fenn", NetworkConnector.hiredChar.NickName);
            Assert.Equal(2, NetworkConnector.hiredEquipItems.Count);
            game.Send(() => NetworkConnector.SendStartPVP());
            Assert.Equal(4, box.SoulStone);

            // Won: the result screen sends the duel's result, not a pillage's, and shows the win banner and Continue.
            cStageWave.sThis.MissionResult = 1;
            game.Send(() => nui_PVP_result.Open());
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.True(Shown(result, "Banner_Win"));
            TestGame.Until(() => Shown(result, "GameResult_Pillage", "Continue_Button"));

            game.Send(() => NetworkConnector.SendGetPVPRanking());
            Assert.Equal(1220u, NetworkConnector.pvpCharInfo.pvpPoint);
            Assert.Equal(11, NetworkConnector.pvpCharInfo.pvpWin);
            Assert.Equal(3u, NetworkConnector.pvpCharInfo.ranking);
            Assert.Equal(9, NetworkConnector.pvpCharInfo.pvpNum);
            Assert.Equal(1220u, NetworkConnector.pvpRanking.First(p => p.nickname == "Fenn").pvpPoint);

            // Lost: the points go to the opponent.
            cStageWave.sThis.MissionResult = 0;
            Telrolin.FindTransform(result.transform, "GameResult_Pillage", "Continue_Button").gameObject.SetActive(false);
            game.Send(() => nui_PVP_result.Open());
            Assert.True(Shown(result, "Banner_Lose"));
            TestGame.Until(() => Shown(result, "GameResult_Pillage", "Continue_Button"));
            game.Send(() => NetworkConnector.SendGetPVPRanking());
            Assert.Equal(1210u, NetworkConnector.pvpCharInfo.pvpPoint);
            Assert.Equal(7, NetworkConnector.pvpCharInfo.pvpLose);
            Assert.Equal(1240u, NetworkConnector.pvpRanking.First(p => p.nickname == "Fenn").pvpPoint);
            Assert.Equal(2, game.Server.Log.Count(m => m == "ResultPVP"));
            Assert.DoesNotContain("ResultPillage", game.Server.Log);

            game.Send(() => NetworkConnector.SendRechargePVPCoin());
            Assert.Equal(10, NetworkConnector.pvpCharInfo.pvpNum);
            Assert.Equal(95, box.gem);

            game.Send(() => NetworkConnector.SendPVPReward());
            Assert.Equal(0, NetworkConnector.pvpCharInfo.weekView);
            Assert.Contains(game.Account.Mails, m => m.ItemId == 301010101 && m.Count == 20);
        }
    }

    [Fact]
    public void Job16_PillageTakesATreasureThatCompletesASetForItsReward()
    {
        using (TestGame game = new TestGame(a => a.Treasures[0].Cnt = 2))
        {
            game.Login();
            cPlayerBox box = StageScene(5);
            GameObject result = ResultScreens();
            PillageScreen();
            game.Send(() => nui_Pillage.sThis.Open());
            NetworkConnector.TreasureSet set = Assert.Single(NetworkConnector.treasureSet);
            Assert.Equal("Ancient Relics", set.name);
            Assert.Equal(new[] { 2, 1, 1, -1 }, set.treasure.Select(t => t.treasureCnt).ToArray());
            uint missing = set.treasure[3].treasureId;
            System.Func<nui_click_treasure> slot3 = () =>
                Telrolin.FindTransform(nui_Pillage.sMat, "Treasure_Set0", "Treasure_Slot03", "Icon_normal(Clone)").GetComponent<nui_click_treasure>();
            Assert.Equal(-1, slot3().m_treasure.treasureCnt);

            game.Send(() => NetworkConnector.SendGetTreasureUser(missing));
            NetworkConnector.PillageCharInfo cyra = Assert.Single(NetworkConnector.pillageCharInfo);
            Assert.Equal("Cyra", cyra.nickname);
            Assert.Equal(2u, cyra.treasureCnt);

            // The pillage battle against her (the treasure chosen as Open_SelectOpponent sets it): the screen's start
            // checks her count, starts the battle (a soul stone) and loads her character; then the won result, which
            // the result screen sends as a pillage's.
            nui_Pillage.m_select_treasure = set.treasure[3];
            nui_Pillage.sThis.Press_SelectOpponent_Start();
            TestGame.Until(() => game.Server.Log.Contains("GetHiredChar") && EngineHost.RequestsInFlight == 0);
            Assert.Equal(4, box.SoulStone);
            Assert.Equal(10, game.Account.Pvp.Num);
            // A lost result sends nothing and shows no treasure as taken; then the won one.
            UILabel taken = Telrolin.Find_UILabel(result.transform, "GameResult_Pillage", "Label_ItemName");
            cStageWave.sThis.MissionResult = 0;
            nui_PVP_result.Open();
            TestGame.Until(() => Shown(result, "GameResult_Pillage", "Continue_Button"));
            Assert.True(string.IsNullOrEmpty(taken.text));
            Assert.DoesNotContain("ResultPillage", game.Server.Log);
            Telrolin.FindTransform(result.transform, "GameResult_Pillage", "Continue_Button").gameObject.SetActive(false);
            cStageWave.sThis.MissionResult = 1;
            game.Send(() => nui_PVP_result.Open());
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Contains("ResultPillage", game.Server.Log);
            Assert.DoesNotContain("ResultPVP", game.Server.Log);
            TestGame.Until(() => Shown(result, "GameResult_Pillage", "Continue_Button"));
            Assert.Equal(DB.Instance.GetItem_data((int)missing).Desc.Value, taken.text);

            // The screen reopened: the icons hold the current counts.
            game.Send(() => nui_Pillage.sThis.Open());
            Assert.Equal(new[] { 2, 1, 1, 1 }, NetworkConnector.treasureSet[0].treasure.Select(t => t.treasureCnt).ToArray());
            Assert.Same(NetworkConnector.treasureSet[0].treasure[3], slot3().m_treasure);

            // The complete set is spent for its reward, sent by mail.
            game.Send(() => NetworkConnector.SendRewardTreasure(1));
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Contains(game.Account.Mails, m => m.ItemId == set.rewardId);
            // Spent pieces read 0, not -1 (never found): nui_click_treasure lets a 0 be clicked while its set holds another.
            game.Send(() => NetworkConnector.SendGetTreasureList(0, "x"));
            Assert.Equal(new[] { 1, 0, 0, 0 }, NetworkConnector.treasureSet[0].treasure.Select(t => t.treasureCnt).ToArray());
        }
    }
}
