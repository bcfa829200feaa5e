using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using ItemInfo = NetworkConnector.ItemInfo;

// Jobs 3–7: create character, equip/unequip, inventory, equipment upgrade, compose. Each goes through the real
// NetworkConnector Send… → server stand-in → Recv… path; the screens that start them need the lobby scene's player
// and prefabs, which are not written, so the tests call the Send… the screen calls (see JOBS.md).
public class CharacterAndItemJobsTests
{
    [Fact]
    public void CreateCharacter_TakenNameIsRefused_FreeNameCreatesTheStarterCharacter()
    {
        using (TestGame game = new TestGame(a => { a.Character = null; a.Items.Clear(); a.Pets.Clear(); a.Skills.Clear(); a.Nickname = ""; }))
        {
            JobCalls.LogIn(game);
            Assert.Null(game.Account.Character);

            JobCalls.Refused(game, () => NetworkConnector.SendCheckCharacterName("DarkLord"), -9);

            // nui_CreateCharacter.Press_Create sends the name check; its reply handler then sends the create.
            JobCalls.Ok(game, () => NetworkConnector.SendCheckCharacterName("Hero"));
            JobCalls.Ok(game, () => NetworkConnector.SendCreateCharacter(101010101, 2, 1, "Hero"));

            Assert.Equal("Hero", NetworkConnector.Nickname);
            Assert.Equal(game.Account.Character.CharCode, NetworkConnector.characterInfo.CharCode);
            Assert.Equal(101010101u, NetworkConnector.characterInfo.ItemId);
            Assert.Equal(2, NetworkConnector.characterInfo.Hair);
            Assert.Equal(new uint[] { 201010101, 202010101 }, NetworkConnector.Inven.Select(i => i.ItemId).OrderBy(i => i).ToArray());
            Assert.Equal(2, NetworkConnector.EquipItems.Count);
            Assert.Equal(game.Account.AppKey, AlsaVik.xUnityNetwork.AppKey);
        }
    }

    [Fact]
    public void EquipAndUnequip_MoveTheSlotsTheNextLoginReads()
    {
        using (TestGame game = new TestGame())
        {
            JobCalls.LogIn(game);
            // Player.changeRightWeapon / changeRing (from nui_inventory.DoEquip) and Player.unEquip send these.
            JobCalls.Ok(game, () => NetworkConnector.Instance.SendEquipItem(2003));
            JobCalls.Ok(game, () => NetworkConnector.Instance.SendEquipItem(2004));
            JobCalls.Ok(game, () => NetworkConnector.Instance.SendUnequipItem(DataBase.Defines.GetEquipType(203010101u)));
            Assert.Equal(new ulong[] { 2003, 2002, 0, 0, 0, 0 }, game.Account.Character.EquipSlots);

            JobCalls.LogIn(game);
            ulong[] equipped = NetworkConnector.EquipItems.Select(i => i.ItemCode).OrderBy(c => c).ToArray();
            Assert.Equal(new ulong[] { 2002, 2003 }, equipped);
            Assert.False(NetworkConnector.Inven.First(i => i.ItemCode == 2001).isEquiped);
            Assert.False(NetworkConnector.Inven.First(i => i.ItemCode == 2004).isEquiped);
        }
    }

    [Fact]
    public void Inventory_SellTrashEnableAddSlotsAndRefresh()
    {
        using (TestGame game = new TestGame(a => a.Items.Add(new GameServer.Item { ItemCode = 2006, ItemId = 201010201, Cnt = 1, Star = 1, Active = 0 })))
        {
            LobbyParts.Build();
            JobCalls.LogIn(game);
            int gem = game.Account.Gem;

            JobCalls.Ok(game, () => NetworkConnector.SendEquipSell(2004, "nui_inventory"));
            Assert.True(game.Account.Gold > 5000);
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);

            JobCalls.Ok(game, () => NetworkConnector.SendDeleteItem(2003, "TrashYes"));

            // SetEnableItem's reply fetches the item again ("Last"), which updates the inventory's copy.
            JobCalls.Ok(game, () => NetworkConnector.SendSetEnableItem(2006, "Last"));
            TestGame.Until(() => NetworkConnector.Inven.First(i => i.ItemCode == 2006).Active == 1);

            JobCalls.Ok(game, () => NetworkConnector.SendUseInstantItem(402050101, 1, 0, 0, "nui_inventory"));
            Assert.Equal(15, NetworkConnector.characterInfo.WeaponSlotCnt);
            Assert.Equal(15, NetworkConnector.characterInfo.AcceSlotCnt);
            Assert.Equal(gem - 20, NetworkConnector.accountInfo.Gem);
            Assert.Equal(game.Account.Gem, cPlayerBox.sThis.gem);

            JobCalls.Ok(game, () => NetworkConnector.Instance.SendGetItemList("nui_inventory"));
            ulong[] held = NetworkConnector.Inven.Select(i => i.ItemCode).OrderBy(c => c).ToArray();
            Assert.Equal(new ulong[] { 2001, 2002, 2005, 2006 }, held);
        }
    }

    [Fact]
    public void EquipmentUpgrade_MaterialsGoAndTheTargetGainsExp()
    {
        using (TestGame game = new TestGame())
        {
            LobbyParts.Build();
            JobCalls.LogIn(game);

            // nui_EquipUpgrade.Press_Upgrade sends the target and its materials; the screen then refreshes the list.
            JobCalls.Ok(game, () => NetworkConnector.SendEquipUpgrade(2003, "2004"));
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);
            JobCalls.Ok(game, () => NetworkConnector.Instance.SendGetItemList("RecvEquipUpgrade"));

            ItemInfo target = NetworkConnector.Inven.First(i => i.ItemCode == 2003);
            Assert.True(target.exp > 0);
            Assert.Equal(game.Account.FindItem(2003).Exp, target.exp);
            Assert.DoesNotContain(NetworkConnector.Inven, i => i.ItemCode == 2004);
        }
    }

    [Fact]
    public void EquipmentCompose_TheFirstItemGainsAStarAndTheSecondIsUsedUp()
    {
        using (TestGame game = new TestGame(a => { a.Items.Add(new GameServer.Item { ItemCode = 2006, ItemId = 201010201, Cnt = 1, Star = 1 }); a.FindItem(2004).Star = 2; }))
        {
            LobbyParts.Build();
            JobCalls.LogIn(game);

            // nGUIPop_Compare.Press_UpgradeStar_Yes sends the compose; its reply fetches the item ("RecvEquipUpStar").
            JobCalls.Ok(game, () => NetworkConnector.SendEquipCompose(2003, 2006));
            TestGame.Until(() => NetworkConnector.Inven.First(i => i.ItemCode == 2003).Star == 2);

            Assert.DoesNotContain(NetworkConnector.Inven, i => i.ItemCode == 2006);
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);
            Assert.Equal(2, game.Account.FindItem(2003).Star);

            // The ring (grade 1) is at its last star, 2: a compose past it is refused.
            game.Send(() => NetworkConnector.SendEquipCompose(2004, 2003));
            Assert.Equal(-1, NetworkConnector.ResultCode);
        }
    }
}

// Sends through the game's NetworkConnector and runs frames until the reply is parsed. A success rotates the AppKey, so
// it is parsed when the client holds the server's new key; a refusal carries only its code. LogIn logs in as
// TestGame.Login does (its whole chain: with a character, up to RecvGetDropItemRate), then reads the account as the
// login screen does.
static class JobCalls
{
    public static void Ok(TestGame game, System.Action send)
    {
        string before = AlsaVik.xUnityNetwork.AppKey;
        send();
        TestGame.Until(() => AlsaVik.xUnityNetwork.AppKey != before && AlsaVik.xUnityNetwork.AppKey == game.Account.AppKey);
        Assert.Equal(1, NetworkConnector.ResultCode);
    }

    public static void Refused(TestGame game, System.Action send, int code)
    {
        int answered = game.Server.Log.Count;
        send();
        TestGame.Until(() => game.Server.Log.Count > answered && NetworkConnector.ResultCode == code);
    }

    public static void LogIn(TestGame game)
    {
        game.Login();
        Ok(game, () => NetworkConnector.GetAccount(NetworkConnector.RecvGetAccount));
    }
}

// The lobby scene's parts that the replies of jobs 4–11 update, as its prefab holds them: the player box (with its two
// OwnEquips) and the UI root's cGUILobby with the counters ReloadGold redraws. The lobby's own Start (which sets up
// the rest of the unwritten scene) is left out by disabling it.
static class LobbyParts
{
    public static void Build()
    {
        PlayerBox();

        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        cGUILobby lobby = root.AddComponent<cGUILobby>();
        lobby.enabled = false;
        Label(root, "Label_Num_Gold", "0");
        Label(root, "Label_Num_Gem", "0");
        GameObject soul = Child(root, "Soulstones");
        Label(soul, "Digit_Soulstones", "0/5");
        Label(soul, "Time", "");
        for (int i = 1; i <= 5; i++)
            Child(soul, "soulstone" + i);
        GameObject top = Child(root, "General_TopBg");
        lobby.General_TopBg = top.transform;
        GameObject dices = Child(top, "Dices");
        Label(dices, "Label_Num_Dices", "0/10");
        Label(dices, "Time", "");
    }

    // The player box the reward parsers write gold and exp into (its Awake reads two OwnEquips children).
    public static cPlayerBox PlayerBox()
    {
        GameObject box = new GameObject("PlayerBox");
        Child(box, "OwnEquips1").AddComponent<OwnEquips>();
        Child(box, "OwnEquips2").AddComponent<OwnEquips>().index = 1;
        return box.AddComponent<cPlayerBox>();
    }

    static void Label(GameObject parent, string name, string text)
    {
        Child(parent, name).AddComponent<UILabel>().text = text;
    }
}
