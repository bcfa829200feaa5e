using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using static Host.BootScene;

// Jobs 8–11: pets, skills, shop, black market, through the real NetworkConnector against the server stand-in, with the
// lobby's player box and counters built (LobbyParts) and the screens built where their handlers need only a few objects;
// the pets' card and up-star popup with the parts they draw and the lobby parts they hand on to (PetScreens).
public class PetSkillShopJobsTests
{
    [Fact]
    public void Pets_EquipUnequipSellAndUpStar()
    {
        // 3002 (grade 3) at star 1's top level, 10; 3004 at grade 3's last star, 4, and its top level, 40; gold for the
        // star 4 price the up-star screen checks before it sends.
        using (TestGame game = new TestGame(a =>
        {
            a.Gold = 10000;
            a.FindPet(3002).Exp = 10800;
            a.Pets.Add(new GameServer.Pet { PetCode = 3003, ItemId = 105030201, Star = 1 });
            a.Pets.Add(new GameServer.Pet { PetCode = 3004, ItemId = 105030201, Star = 4, Exp = 163800 });
            a.Pets.Add(new GameServer.Pet { PetCode = 3005, ItemId = 105030201, Star = 4 });
        }))
        {
            LobbyParts.Build();
            game.Login();

            // Nui_SelectPet's equip button (Equip_Pet → changePet) on the selected pet; the reply refetches the pet list.
            GameObject screen = new GameObject("SelectPet");
            Child(screen, "Lobby_Inventory_Pop_Pet");
            screen.AddComponent<nui_SelectPet>().m_SelectPet = NetworkConnector.petInfo.First(p => p.PetCode == 3002);
            NetworkConnector.PetInfo listed = NetworkConnector.petInfo[0];
            screen.SendMessage("Equip_Pet");
            TestGame.Until(() => NetworkConnector.petInfo.Count == 5 && !NetworkConnector.petInfo.Contains(listed));
            Assert.Equal(3002ul, NetworkConnector.characterInfo.EquipPet);
            Assert.Equal(3002ul, game.Account.Character.EquipPet);

            game.Send(() => NetworkConnector.Instance.SendUnEquipPet());
            Assert.Equal(0ul, NetworkConnector.characterInfo.EquipPet);

            game.Send(() => NetworkConnector.Instance.SendPetSell(3001));
            Assert.DoesNotContain(NetworkConnector.petInfo, p => p.PetCode == 3001);
            Assert.True(game.Account.Gold > 10000);
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);

            using (LogLines log = new LogLines())
            {
                nui_UpStarPet upStar = PetScreens(screen);
                GameObject button = Part(screen, "Lobby_Inventory_Pop_Pet/Position_upgrade");

                // A tap on a pet in the inventory draws its card: the up-star button only at its star's top level.
                Card(3003);
                Assert.False(button.activeSelf);
                Card(3002);
                Assert.Equal("10", Part(screen, "Lobby_Inventory_Pop_Pet/Compare_Selected/Grade/GradeVal").GetComponent<UILabel>().text);
                Assert.True(button.activeSelf);

                // The button opens nui_UpStarPet on the card's pet, a tap in its inventory picks the material, Yes
                // (Press_UpStar) pays the star's Mix_Gold; the reply fetches the pet, and the popup's effect ends in
                // the card drawn again.
                int gold = game.Account.Gold;
                UpStar(game, upStar, 3003);
                // The animation controllers (not read by the engine stand-in): the popup's effect goes to Skill4 on OK,
                // then the star effect shown on the UI camera plays its state.
                Animator effect = Part(screen, "Pop_AddStar_Pet/Eff_PetUpgrade/AniRoot").GetComponent<Animator>();
                Until(() => effect.GetBool("OK"));
                effect.Play("Skill4", 0, 0f);
                Transform ui = UICamera.currentCamera.transform;
                Until(() => ui.childCount == 1);
                ui.GetChild(0).GetComponentInChildren<Animator>().Play("Get", 0, 0f);
                GameObject secondStar = Part(screen, "Lobby_Inventory_Pop_Pet/Compare_Selected/GradeStar/2");
                Until(() => secondStar.activeSelf);
                Assert.Equal(2, NetworkConnector.petInfo.First(p => p.PetCode == 3002).Star);
                Assert.Equal(2, game.Account.FindPet(3002).Star);
                Assert.Equal(gold - 1500, game.Account.Gold);
                Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);
                Assert.DoesNotContain(NetworkConnector.petInfo, p => p.PetCode == 3003);

                // At grade 3's last star and top level the card still offers the button; the server refuses the star.
                Card(3004);
                Assert.True(button.activeSelf);
                gold = game.Account.Gold;
                UpStar(game, upStar, 3005);
                Assert.Equal(-1, NetworkConnector.ResultCode);
                Assert.Equal(4, game.Account.FindPet(3004).Star);
                Assert.Equal(4, NetworkConnector.petInfo.First(p => p.PetCode == 3004).Star);
                Assert.NotNull(game.Account.FindPet(3005));
                Assert.Contains(NetworkConnector.petInfo, p => p.PetCode == 3005);
                Assert.Equal(gold, game.Account.Gold);
                Assert.Equal(gold, cPlayerBox.sThis.gold);
                Assert.Empty(log.Errors);
            }
        }
    }

    static void Card(ulong petCode)
    {
        nui_SelectPet.sThis.SelectPetCard(NetworkConnector.petInfo.First(p => p.PetCode == petCode));
        EngineHost.Step(1f / 30f);
        EngineHost.Step(1f / 30f);
    }

    // The card's up-star button: what nui_UpStarPet.Open sets (the rest of Open redraws the popup and resets the
    // inventory's page indicator, whose pager the inventory's own Open in the lobby scene sets up); then a tap on the
    // material in the inventory (nui_click_invenPet → Select_UpItem), and Yes.
    static void UpStar(TestGame game, nui_UpStarPet upStar, ulong material)
    {
        nui_UpStarPet.sThis = upStar;
        nui_UpStarPet.sMat = Telrolin.FindTransform(upStar.transform, "Pop_AddStar_Pet");
        nui_UpStarPet.sMat.gameObject.SetActive(true);
        upStar.m_petinfo = nui_SelectPet.sThis.m_SelectPet;
        nui_inventory.Inven_mode = nui_inventory.MODE.PetUpStar;
        upStar.Select_UpItem(NetworkConnector.petInfo.First(p => p.PetCode == material));
        game.Send(() => upStar.Press_UpStar());
    }

    // The pet card (Lobby_Inventory_Pop_Pet) and the up-star popup (Pop_AddStar_Pet) with the children they draw, and
    // the lobby parts they hand on to: the inventory's pet page, the lobby's bottom buttons, the pet icon prefab, the
    // star effect drawn on the UI camera, and the player whose stats the inventory shows.
    static nui_UpStarPet PetScreens(GameObject screen)
    {
        GameObject card = Part(screen, "Lobby_Inventory_Pop_Pet/Compare_Selected");
        card.AddComponent<Animator>();
        foreach (string part in new[] { "NoPet", "Position_equip", "Position_unequip", "Position_Sell", "Position_upgrade", "PetImage_Position" })
            Part(screen, "Lobby_Inventory_Pop_Pet/" + part);
        foreach (string label in new[] { "Price", "ItemName", "Grade/GradeVal", "Defaultstat", "Defaultstat/Addstat0", "ItemExp/Label" })
            Part(card, label).AddComponent<UILabel>();
        for (int i = 1; i <= 6; i++)
            foreach (string label in new[] { "Addstat" + i, "Addstat" + i + "c", "Addstat" + i + "r" })
                Part(card, label).AddComponent<UILabel>();
        Part(card, "ItemExp").AddComponent<UISlider>();
        Part(card, "GradeTag").AddComponent<UISprite>();
        Part(card, "Position_Icon/Icon_normal/Property").AddComponent<UISprite>();
        for (int i = 1; i <= 6; i++)
            foreach (string star in new[] { "GradeStar/" + i, "GradeStar/BG" + i })
                Part(card, star);
        Part(screen, "Pop_AddStar_Pet/Position_Icon_Source");
        Part(screen, "Pop_AddStar_Pet/Eff_PetUpgrade/AniRoot").AddComponent<Animator>();
        Part(screen, "Pop_AddStar_Pet").SetActive(false);

        GameObject inventory = new GameObject("Inventory");
        GameObject page = Part(inventory, "Lobby_Inventory");
        foreach (string part in new[] { "UserView/Equipped/Equip_Pet", "Screen" })
            Part(page, part);
        Part(page, "InventorySize/Label").AddComponent<UILabel>();
        foreach (string stat in new[] { "Attack", "Defence", "Vitality", "Energy" })
            Part(page, "UserView/Status/Label_" + stat + "/num").AddComponent<UILabel>();
        for (int i = 0; i < 5; i++)
            Part(page, "Panel_Inventory/InvenBG/GridBG" + i + "/Grid");
        inventory.AddComponent<nui_inventory>();
        page.SetActive(false);
        cGUILobby lobby = cGUILobby.GetThis();
        lobby.General_BottomButtons = new GameObject("General_BottomButtons").transform;
        lobby.Lobby_Main = new GameObject("Lobby_Main").transform;
        lobby.Lobby_Inventory = page.transform;

        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject icon = Part(prefabs, "Pet_IconBG");
        foreach (string part in new[] { "", "/BG_Property", "/Tag_Property", "/Icon" })
            Part(prefabs, "Pet_IconBG" + part).AddComponent<UISprite>();
        LobbyParts.SystemMessage();
        cGUI.sThis.Icon_Pet = icon;
        GameObject effects = new GameObject("EffectBox");
        effects.SetActive(false);
        cEffectBox box = effects.AddComponent<cEffectBox>();
        box.m_eff = new GameObject[66];
        box.m_eff[65] = Part(prefabs, "eff_StarGet");
        Part(prefabs, "eff_StarGet/Ani").AddComponent<Animator>();
        effects.SetActive(true);
        UICamera.currentCamera = new GameObject("UICamera").AddComponent<Camera>();
        new GameObject("StageWave").AddComponent<cStageWave>();
        GameObject hero = new GameObject("Char_Xeon");
        hero.SetActive(false);
        Player.sThis = hero.AddComponent<Player>();
        return screen.AddComponent<nui_UpStarPet>();
    }

    [Fact]
    public void Skills_TrainWithSkillPointsThenResetGivesThePointsBack()
    {
        using (TestGame game = new TestGame(a => a.Character.SkillPoint = 2))
        {
            LobbyParts.Build();
            game.Login();

            // nui_LobbySkill.Press_BuySkill_skillpoint on the selected skill; the reply refetches the skill list.
            game.Send(() => NetworkConnector.SendTrainingSkill(901010116, 1));
            TestGame.Until(() => NetworkConnector.Skills.Any(s => s.itemid == 901010116 && s.level == 2));
            Assert.Equal(0, NetworkConnector.characterInfo.SkillPoint);

            // nui_LobbySkill.Press_ResetSkillPoint's Yes: 20 gems for the points of every level learned (1 + 2).
            game.Send(() => NetworkConnector.SendResetSkillPoint());
            Assert.Equal(3, NetworkConnector.characterInfo.SkillPoint);
            Assert.Equal(80, cPlayerBox.sThis.gem);
            Assert.Empty(game.Account.Skills);
            // The hot slots stay: signing in again reads the character with the skill still on the first.
            game.Login();
            Assert.Equal(901010116ul, NetworkConnector.characterInfo.HotSlot1);
        }
    }

    [Fact]
    public void Skills_TrainingWithoutEnoughPointsIsRefusedWithMinus1000()
    {
        using (TestGame game = new TestGame(a => a.Character.SkillPoint = 0))
        {
            LobbyParts.Build();
            LobbyParts.SystemMessage();
            game.Login();

            // nui_LobbySkill.Press_BuySkill_skillpoint: the refusal is shown as a system message.
            game.Send(() => NetworkConnector.SendTrainingSkill(901010119, 1));
            Assert.Equal(-1000, NetworkConnector.ResultCode);
            Assert.Equal("스킬포인트가 부족합니다", Assert.Single(cGUI.sThis.m_SystemMessage.m_msgs).text);
            Assert.DoesNotContain(NetworkConnector.Skills, s => s.itemid == 901010119);
        }
    }

    [Fact]
    public void Shop_BuySoulStonesForGems()
    {
        using (TestGame game = new TestGame())
        {
            LobbyParts.Build();
            game.Login();
            GameObject shop = new GameObject("Shop");
            shop.AddComponent<nui_shop>();

            game.Send(() => shop.SendMessage("Press_Buy_Soulstone"));
            Assert.Equal(10, (int)NetworkConnector.DCoin.Value);
            Assert.Equal(10, game.Account.DCoin);
            Assert.Equal(90, cPlayerBox.sThis.gem);
            Assert.Equal(10, cPlayerBox.sThis.SoulStone);
        }
    }

    [Fact]
    public void Shop_NotEnoughGemsIsRefusedWithMinus6()
    {
        using (TestGame game = new TestGame(a => a.Gem = 5))
        {
            LobbyParts.Build();
            LobbyParts.SystemMessage();
            game.Login();
            GameObject shop = new GameObject("Shop");
            shop.AddComponent<nui_shop>();

            game.Send(() => shop.SendMessage("Press_Buy_Soulstone"));
            Assert.Equal(-6, NetworkConnector.ResultCode);
            Assert.Equal("보석이 부족합니다", Assert.Single(cGUI.sThis.m_SystemMessage.m_msgs).text);
            Assert.Equal(5, (int)NetworkConnector.DCoin.Value);
            Assert.Equal(5, cPlayerBox.sThis.gem);
        }
    }

    [Fact]
    public void Shop_AGemPurchaseStaysUnpaidBehindTheBillingStandIn()
    {
        using (TestGame game = new TestGame())
        {
            LobbyParts.Build();
            game.Login();
            NetworkConnector.Market = "Google";
            GameObject shop = new GameObject("Shop");
            shop.AddComponent<nui_shop>();
            EngineHost.Step(1f / 30f);

            // Press_Buy_Gem1 → GetPayload → the store (Soomla stand-in), which never reports a purchase.
            game.Send(() => shop.SendMessage("Press_Buy_Gem1"));
            EngineHost.Run(1f);

            Assert.Contains("GetPayload", game.Server.Log);
            Assert.DoesNotContain("BuyItemGoogle", game.Server.Log);
            Assert.Equal(100, game.Account.Gem);
            Assert.Equal(100, cPlayerBox.sThis.gem);
        }
    }

    [Fact]
    public void BlackMarket_ListThenBuyAConsumableAndAnEquipmentBox()
    {
        using (TestGame game = new TestGame())
        {
            LobbyParts.Build();
            game.Login();
            game.Send(() => NetworkConnector.SendBlackMarketList());
            // Each offer is an item of the tables (the bought item's name is read from them).
            Assert.All(game.Account.BlackMarket, o => Assert.NotNull(DB.Instance.GetItem_data(o.ItemId)));

            // The black market's card for the potion offer (100 gold), its buy button three levels below the card.
            GameObject market = new GameObject("BlackMarket");
            market.AddComponent<nui_BlackMarket>();
            GameObject panel = Child(market, "Lobby_Shop_BlackMarket");
            nui_BlackMarket.sMat = panel.transform;
            GameObject grid = Child(Child(Child(panel, "ScrollView"), "Item"), "Grid");
            grid.AddComponent<UIGrid>();
            GameObject card = Child(grid, "Card_Potion");
            cItemPrice2 price = card.AddComponent<cItemPrice2>();
            price.m_itemid = 403070201;
            price.m_goldtype = GoldType.Gold;
            price.m_price = 100;
            GameObject button = Child(Child(Child(card, "Position_Button"), "ButtonDefault"), "Button");

            market.SendMessage("Press_BuyItem", button.AddComponent<UIButton>());
            TestGame.Until(() => NetworkConnector.Inven.First(i => i.ItemCode == 2005).Cnt == 4);
            Assert.False(card.activeSelf);
            Assert.Equal(4900, game.Account.Gold);
            Assert.Equal(4900, cPlayerBox.sThis.gold);

            // The 603 box's card (2000 gold, the box's price in the Item table) goes through BuyItemGacha under the market's
            // gacha panel; the equipment it gave is then fetched as an item into the inventory.
            GameObject gacha = Child(market, "EffectPanel_ShopGatcha", false);
            Child(gacha, "AniRoot").AddComponent<Animator>();
            Child(gacha, "Item Description").AddComponent<UILabel>();
            GameObject box = Child(grid, "Card_Box");
            price = box.AddComponent<cItemPrice2>();
            price.m_itemid = 603010101;
            price.m_goldtype = GoldType.Gold;
            price.m_price = 2000;
            button = Child(Child(Child(box, "Position_Button"), "ButtonDefault"), "Button");
            market.SendMessage("Press_BuyItem", button.AddComponent<UIButton>());
            TestGame.Until(() => NetworkConnector.Inven.Any(i => i.ItemId == 202010201 && i.ItemCode > 5000));
            Assert.NotNull(game.Account.FindItem(NetworkConnector.Inven.First(i => i.ItemId == 202010201).ItemCode));
            Assert.Equal(2, game.Account.Pets.Count);
            Assert.Equal(2900, game.Account.Gold);
            Assert.Equal(2900, cPlayerBox.sThis.gold);
        }
    }
}
