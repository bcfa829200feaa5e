using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using static Host.BootScene;
using ItemInfo = NetworkConnector.ItemInfo;

// Create character, equip/unequip, inventory, equipment upgrade, compose. Each goes through the real
// NetworkConnector Send… → server stand-in → Recv… path; the character is created from its screen's Press_Create
// after the prologue load; the other screens need the lobby scene's player and prefabs, which are not written, so
// those tests call the Send… the screen calls.
public class CharacterAndItemJobsTests
{
    [Fact]
    public void CreateCharacter_FromTheStartThroughThePrologueLoad_TakenNameIsRefused_FreeNameCreatesTheStarterCharacter()
    {
        using (TestGame game = new TestGame(a => { a.Character = null; a.Items.Clear(); a.Pets.Clear(); a.Skills.Clear(); a.Nickname = ""; }))
        {
            // The login screen's account reply sends an account with no character to the prologue: a scene load.
            game.Login();
            game.Send(() => NetworkConnector.GetAccount(GameObject.Find("Login").GetComponent<nui_Login>().RecvGetAccount));
            Until(() => Application.loadedLevelName == "00_Prologue");

            // The creation screen (its scene is not written): the name input, the player box, an empty costume box
            // and a stand-in for the preview model the screen waits for.
            LobbyParts.PlayerBox();
            new GameObject("ItemBox").AddComponent<cItembox>().m_costume = new List<Transform>();
            GameObject preview = new GameObject("Char_Xeon");
            preview.SetActive(false);
            Player.sThis = preview.AddComponent<Player>();
            GameObject screen = new GameObject("CreateCharacter");
            UIInput name = Child(Child(screen, "nickname"), "input_nickname").AddComponent<UIInput>();
            screen.AddComponent<nui_CreateCharacter>();
            EngineHost.Run(0.2f);

            name.value = "DarkLord";
            game.Send(() => screen.SendMessage("Press_Create"));
            Assert.Equal(-9, NetworkConnector.ResultCode);
            Assert.Null(game.Account.Character);

            // Press_Create sends the name check; its reply handler then sends the create.
            name.value = "Hero";
            game.Send(() => screen.SendMessage("Press_Create"));
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.Equal("Hero", NetworkConnector.Nickname);
            Assert.Equal(game.Account.Character.CharCode, NetworkConnector.characterInfo.CharCode);
            Assert.Equal(101010101u, NetworkConnector.characterInfo.ItemId);
            Assert.Equal(1, NetworkConnector.characterInfo.Hair);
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
            game.Login();
            // Player.changeRightWeapon / changeRing (from nui_inventory.DoEquip) and Player.unEquip send these.
            game.Send(() => NetworkConnector.Instance.SendEquipItem(2003));
            game.Send(() => NetworkConnector.Instance.SendEquipItem(2004));
            game.Send(() => NetworkConnector.Instance.SendUnequipItem(DataBase.Defines.GetEquipType(203010101u)));
            Assert.Equal(new ulong[] { 2003, 2002, 0, 0, 0, 0 }, game.Account.Character.EquipSlots);

            game.Login();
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
            game.Login();
            int gem = game.Account.Gem;

            game.Send(() => NetworkConnector.SendEquipSell(2004, "nui_inventory"));
            Assert.True(game.Account.Gold > 5000);
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);

            game.Send(() => NetworkConnector.SendDeleteItem(2003, "TrashYes"));

            // SetEnableItem's reply fetches the item again ("Last"), which updates the inventory's copy.
            game.Send(() => NetworkConnector.SendSetEnableItem(2006, "Last"));
            TestGame.Until(() => NetworkConnector.Inven.First(i => i.ItemCode == 2006).Active == 1);

            game.Send(() => NetworkConnector.SendUseInstantItem(402050101, 1, 0, 0, "nui_inventory"));
            Assert.Equal(15, NetworkConnector.characterInfo.WeaponSlotCnt);
            Assert.Equal(15, NetworkConnector.characterInfo.AcceSlotCnt);
            Assert.Equal(gem - 20, NetworkConnector.accountInfo.Gem);
            Assert.Equal(game.Account.Gem, cPlayerBox.sThis.gem);

            game.Send(() => NetworkConnector.Instance.SendGetItemList("nui_inventory"));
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
            game.Login();

            // nui_EquipUpgrade.Press_Upgrade sends the target and its materials; the screen then refreshes the list.
            game.Send(() => NetworkConnector.SendEquipUpgrade(2003, "2004"));
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);
            game.Send(() => NetworkConnector.Instance.SendGetItemList("RecvEquipUpgrade"));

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
            game.Login();

            // nGUIPop_Compare.Press_UpgradeStar_Yes sends the compose; its reply fetches the item ("RecvEquipUpStar").
            game.Send(() => NetworkConnector.SendEquipCompose(2003, 2006));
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

    // The GUI root with its system message line, where a reply handler shows a refusal.
    public static void SystemMessage()
    {
        new GameObject("SystemMessage").AddComponent<cGUISystemMessage>();
        new GameObject("GUI").AddComponent<cGUI>();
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
