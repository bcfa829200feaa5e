using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using static Host.BootScene;

// Jobs 8–11: pets, skills, shop, black market, through the real NetworkConnector against the server stand-in, with the
// lobby's player box and counters built (LobbyParts) and the screens built where their handlers need only a few objects.
public class PetSkillShopJobsTests
{
    [Fact]
    public void Pets_EquipUnequipSellAndUpStar()
    {
        using (TestGame game = new TestGame(a => a.Pets.Add(new GameServer.Pet { PetCode = 3003, ItemId = 105030201, Star = 1 })))
        {
            LobbyParts.Build();
            game.Login();

            // Nui_SelectPet's equip button (Equip_Pet → changePet) on the selected pet; the reply refetches the pet list.
            GameObject screen = new GameObject("SelectPet");
            Child(screen, "Lobby_Inventory_Pop_Pet");
            screen.AddComponent<nui_SelectPet>().m_SelectPet = NetworkConnector.petInfo.First(p => p.PetCode == 3002);
            NetworkConnector.PetInfo listed = NetworkConnector.petInfo[0];
            screen.SendMessage("Equip_Pet");
            TestGame.Until(() => NetworkConnector.petInfo.Count == 3 && !NetworkConnector.petInfo.Contains(listed));
            Assert.Equal(3002ul, NetworkConnector.characterInfo.EquipPet);
            Assert.Equal(3002ul, game.Account.Character.EquipPet);

            game.Send(() => NetworkConnector.Instance.SendUnEquipPet());
            Assert.Equal(0ul, NetworkConnector.characterInfo.EquipPet);

            game.Send(() => NetworkConnector.Instance.SendPetSell(3001));
            Assert.DoesNotContain(NetworkConnector.petInfo, p => p.PetCode == 3001);
            Assert.True(game.Account.Gold > 5000);
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);

            // nui_UpStarPet.Press_UpStar sends the target and the pet it consumes; the reply fetches the target again.
            game.Send(() => NetworkConnector.Instance.SendPetUpStar(3002, 3003));
            Assert.Equal(new ulong[] { 3002 }, NetworkConnector.petInfo.Select(p => p.PetCode).ToArray());
            Assert.Equal(game.Account.Gold, cPlayerBox.sThis.gold);
            Assert.Equal(2, game.Account.FindPet(3002).Star);
            TestGame.Until(() => game.Server.Log.Contains("GetPet"));
        }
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
