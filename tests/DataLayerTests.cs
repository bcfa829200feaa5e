using System;
using System.Collections.Generic;
using AlsaVik;
using UnityEngine;
using Xunit;

// The start without the server: DB.GetValue parsing a column's text as DB.CreateTable does, the tables loaded
// by the real DB and Language components in each of DB's two modes and read back through DB's getters, a language
// change, the level rules that rest on the tables, and ActionLogin picking its success or failure action.
public class DataLayerTests
{
    [Fact]
    public void GetValueParsesAColumnsTextInTheTypeOfItsDefault()
    {
        Assert.Equal((byte)7, DB.GetValue("7", (byte)0));
        Assert.Equal(1400u, DB.GetValue("1400", 0u));
        Assert.Equal(29.5f, DB.GetValue("29.5", 0f));
        Assert.Equal("Rusty Sword", DB.GetValue("Rusty Sword", ""));
        Assert.Equal(true, DB.GetValue("1", false));
        Assert.Equal(false, DB.GetValue("0", true));
        Assert.Throws<FormatException>(() => DB.GetValue("true", false));
    }

    [Theory]
    [InlineData(DB.Type.Linq)]
    [InlineData(DB.Type.SQLite)]
    public void TablesLoadAndReadBackThroughTheGettersInEachMode(DB.Type mode)
    {
        DB db = TablesScene.Boot(mode);

        Assert.Equal(250u, db.GetHeroAbility(3).Exp.Value);
        Assert.Equal(26f, db.GetHeroAbility(3).Attack.Value);
        Assert.Null(db.GetHeroAbility(101));
        Assert.Equal("Rusty Sword", db.GetItem_data(201010101).Name.Value);
        Assert.Null(db.GetItem_data(999));
        Assert.Equal(33.6f, db.GetMonsterAbility(2, 3).Attack.Value);
        Assert.Equal(0.06f, db.GetMonsterAbility(2, 3).Parry.Value);
        Assert.Null(db.GetMonsterAbility(2, 9));

        // Level from exp: the first step, just below and at the second, just below the last.
        Assert.Equal(1, db.GetHeroLevel(0));
        Assert.Equal(1, db.GetHeroLevel(99));
        Assert.Equal(2, db.GetHeroLevel(100));
        Assert.Equal(9, db.GetHeroLevel(3199));

        // Job 27's table part: the other language's text replaces the loaded one.
        Language.Instance.Change(Language.eType.Korean);
        Assert.Equal("제온", db.GetItem_data(101010101).Name.Value);
        Assert.Equal(250u, db.GetHeroAbility(3).Exp.Value);
    }

    [Fact]
    public void LevelRulesFollowTheUpgradeTablesUpToTheirEdges()
    {
        DB db = TablesScene.Boot(DB.Type.Linq);

        Assert.Equal(100, db.GetHeroLevel(999999));
        Assert.Equal(0.5f, db.GetHeroLevelBar(2, 175));
        // The level below the top reads the top row (level 100 itself reads none).
        Assert.Equal(0.5f, db.GetHeroLevelBar(99, 470850));

        // Equipment (grade 1 steps at 0, 100, 250, 450, ... ten levels a star, two stars).
        Assert.Equal(1, db.GetLevel_EquipUpgrade(1, 99));
        Assert.Equal(3, db.GetLevel_EquipUpgrade(1, 250));
        Assert.Equal(20, db.GetLevel_EquipUpgrade(1, 50000));
        // Star 1's top exp is level 10, where nui_EquipUpgrade.isCurMaxLevel ends star 1.
        Assert.Equal(10, db.GetLevel_EquipUpgrade(1, db.GetExpMaxStar_EquipUpgrade(1, 1)));
        Assert.Equal(1.2f, db.GetEquipUpgrade2(1, 260).Stat.Value);
        Assert.Equal(450, db.GetNextExp_EquipUpgrade(1, 260));
        Assert.Equal(0, db.GetNextExp_EquipUpgrade(1, 50000));
        Assert.Equal(2, db.GetMaxStar_EquipUpgrade(1));

        // Pets (grade 2 steps at 0, 200, 500, ... ten levels a star, three stars; grades outside 2-5 read the nearest).
        Assert.Equal(1, db.GetPetLevel(2, 199));
        Assert.Equal(2, db.GetPetLevel(2, 200));
        Assert.Equal(30, db.GetPetLevel(2, 99999));
        // A grade's last star, g + 1, is the same in the pet card's table and the up-star screen's.
        Assert.Equal(4, db.GetMaxStar_PetUpgrade(3));
        Assert.Equal(4, db.GetMaxStar_EquipUpgrade(3));
        Assert.Equal(2, db.GetPetLevel(0, 450));
        Assert.Equal(1, db.GetPetLevel(9, 799));

        // Composite keys with no row.
        Assert.Equal(800u, db.GetDungeonReward(66, 1).RoundCount.Value);
        Assert.Null(db.GetDungeonReward(77, 1));
        Assert.Null(db.GetEquipUpgrade(1, 21));
    }

    [Fact]
    public void ActionLoginFiresItsFailActionOnAWrongPasswordAndItsSuccessActionOnTheRightOne()
    {
        using (TestGame game = new TestGame())
        {
            GameObject screen = new GameObject("LoginActions");
            screen.SetActive(false);
            ActionLogin login = screen.AddComponent<ActionLogin>();
            Recorder seen = screen.AddComponent<Recorder>();
            login.Success = NewAction(screen, "Succeeded");
            login.Fail = NewAction(screen, "Failed");
            screen.SetActive(true);
            UIInput id = new GameObject("ID").AddComponent<UIInput>();
            UIInput password = new GameObject("PW").AddComponent<UIInput>();

            id.value = game.Account.Id;
            password.value = "wrong";
            login.TestLogin(id, password);
            TestGame.Until(() => seen.Calls.Count == 1);
            Assert.Equal("Failed", seen.Calls[0]);
            Assert.Equal(-28, NetworkConnector.ResultCode);

            password.value = game.Account.Password;
            login.TestLogin(id, password);
            TestGame.Until(() => seen.Calls.Count == 2);
            Assert.Equal("Succeeded", seen.Calls[1]);
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.False(login.Success.enabled);
        }
    }

    // A disabled xAction on its own child, sending function to target when enabled, as a scene sets it up.
    static xAction NewAction(GameObject target, string function)
    {
        xAction action = Host.BootScene.Child(target, function).AddComponent<xAction>();
        action.enabled = false;
        action.Target = target;
        action.FunctionName = function;
        return action;
    }

    public class Recorder : MonoBehaviour
    {
        public readonly List<string> Calls = new List<string>();

        void Succeeded() { Calls.Add("Succeeded"); }

        void Failed() { Calls.Add("Failed"); }
    }
}

// The boot scene's tables alone on a clean engine, in the given mode, frames run until they are loaded.
static class TablesScene
{
    public static DB Boot(DB.Type mode)
    {
        TestGame.FreshStart();
        Host.BootScene.Tables(mode);
        TestGame.Until(() => DB.isCreateTables);
        return DB.Instance;
    }
}
