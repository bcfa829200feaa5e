using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;
using static TestGame;
using static Host.BootScene;

// The combat rules on actors built as a stage scene has them, frames run by the engine
// stand-in: damage taken through cActor.DoDamageReceiver and the hero's DamageReceiver (hit, dodge, defence), a
// critical hit dealt by Player's normal attack and taken by a monster, a debuff's effect and its end, equipment stats from an item's options, and the stage's wave counting.
public class CombatRulesTests
{
    [Fact]
    public void HeroTakesTheHitLosesNothingWhenDodgingOrDefendingAndIsProtectedAfterAHit()
    {
        Arena.Build();
        cActor monster = Arena.Monster();

        // The same roll (between the 20% miss of an even fight and the 75% of a fully dodging hero) hits one hero
        // and misses the other.
        Player hero = Arena.Hero();
        Arena.SeedNextRolls(() => InRange(Random.Range(0f, 100f), 20f, 75f));
        hero.DoDamageReceiver(30f, false, DamType.NORMAL, DamEffType.NORMAL, monster);
        Assert.Equal(70f, hero.m_health);
        Assert.True(hero.isProtect);
        hero.DoDamageReceiver(30f, false, DamType.NORMAL, DamEffType.NORMAL, monster);
        Assert.Equal(70f, hero.m_health);
        EngineHost.Run(0.1f);
        Assert.Equal("30", Arena.Number(0).text);
        EngineHost.Run(0.6f);
        Assert.False(hero.isProtect);

        Arena.Build();
        monster = Arena.Monster();
        hero = Arena.Hero();
        hero.m_dodge = 1f;
        Arena.SeedNextRolls(() => InRange(Random.Range(0f, 100f), 20f, 75f));
        hero.DoDamageReceiver(30f, false, DamType.NORMAL, DamEffType.NORMAL, monster);
        Assert.Equal(100f, hero.m_health);
        EngineHost.Run(0.1f);
        Assert.Equal("Miss", Arena.Number(0).text);

        // Defending (the Defence state playing) takes no damage and pushes the hero back.
        hero.m_dodge = 0f;
        hero.m_Animator.Play("Defence", 0, 0f);
        Arena.SeedNextRolls(() => Random.Range(0f, 100f) >= 20f);
        hero.DoDamageReceiver(30f, false, DamType.NORMAL, DamEffType.NORMAL, monster);
        Assert.Equal(100f, hero.m_health);
        Assert.False(hero.isProtect);
        Assert.True(hero.GetComponent<cActorMover>().m_isPush);
    }

    [Fact]
    public void CriticalHitsComeAtMostHalfTheTimeAddTheCriticalDamageAndAKillThrowsTheWeapon()
    {
        Arena.Build();
        Arena.Hero();
        // A second Player, as a hired companion is: not the hero, so its criticals flash nothing on the hero's screen.
        // Like the hero it fights unequipped.
        NetworkConnector.hiredEquipItems = new List<NetworkConnector.ItemInfo>();
        Player companion = Arena.Hero();
        companion.m_attack = 60f;
        companion.m_criticalRate = 1f;
        companion.m_criticalDamage = 0.5f;
        companion.m_Animator.Play("Atk01", 0, 0f);
        // What Player.Update reads every frame while the in-game screen is up.
        companion.m_stateInfo = companion.m_Animator.GetCurrentAnimatorStateInfo(0);
        cActor monster = Arena.Monster();
        GameObject hand = new GameObject("R_Hand");
        hand.transform.parent = monster.transform;
        MeshRenderer weapon = new GameObject("Weapon").AddComponent<MeshRenderer>();
        weapon.transform.parent = hand.transform;
        monster.m_right_weapon = weapon;

        // The rolls as Attack_Normal_hit draws them: the +-10% spread, the critical roll, then the hit roll. A rate of
        // 100% is capped at 50, so a critical roll of 50 is a plain hit.
        float spread = 0f;
        Arena.SeedNextRolls(() => (spread = Random.Range(-0.1f, 0.1f)) < 1f && Random.Range(0f, 100f) >= 50f
            && Random.Range(0f, 100f) >= 20f);
        companion.Event_Attack___Normal(0);
        float plain = 60f + 60f * spread;
        Assert.Equal(100f - plain, monster.m_health, 3);

        Arena.SeedNextRolls(() => (spread = Random.Range(-0.1f, 0.1f)) < 1f && Random.Range(0f, 100f) < 50f
            && Random.Range(0f, 100f) >= 20f);
        companion.Event_Attack___Normal(0);
        float critical = (60f + 60f * spread) * 1.5f;
        Assert.Equal(0f, monster.m_health);
        Assert.True(monster.isDeath());
        EngineHost.Run(0.1f);
        Assert.Equal((int)plain + "", Arena.Number(0).text);
        Assert.Equal((int)critical + "", Arena.Number(1).text);
        Assert.True(weapon.gameObject.activeSelf);
        EngineHost.Run(0.3f);
        Assert.False(weapon.gameObject.activeSelf);
    }

    [Fact]
    public void StunHoldsForItsTimeIsRenewedByASecondStunAndThenEnds()
    {
        Arena.Build();
        cActor monster = Arena.Monster();

        monster.Debuff_Add(20007);
        cDebuff_stun stun = monster.GetComponent<cDebuff_stun>();
        Assert.True(monster.isState_stun);
        Assert.Equal(1, monster.m_Animator.GetInteger("Stun"));
        EngineHost.Run(2f);
        monster.Debuff_Add(20007);
        Assert.Same(stun, monster.GetComponent<cDebuff_stun>());
        EngineHost.Run(2.5f);
        Assert.True(monster.isState_stun);

        EngineHost.Run(1f);
        Assert.False(monster.isState_stun);
        Assert.False(stun.enabled);
        Assert.Equal(0, monster.m_Animator.GetInteger("Stun"));
        Assert.Equal(Color.white, monster.Actor_Color);
    }

    [Fact]
    public void EveryShockedMonsterIsHitWhenItsShockEndsPastTheCapOfTenEffects()
    {
        Arena.Build();
        Player hero = Arena.Hero();
        List<cActor> monsters = new List<cActor>();
        for (int i = 0; i < 11; i++)
            monsters.Add(Arena.Monster());
        foreach (cActor monster in monsters)
            monster.Debuff_Add(20006, hero);
        // Each shock ends after 3 s with a hit that throws the monster down. The hits' numbers are left out: their
        // clock would hold back the numbers of the tests that follow.
        nui_DamageNumber.sThis.gameObject.SetActive(false);

        EngineHost.Run(3.5f);
        Assert.All(monsters, m => Assert.Equal(1, m.m_Animator.GetInteger("Down")));
    }

    [Fact]
    public void EquipmentStatsScaleByUpgradeAndStarAndOptionsAddUp()
    {
        DB db = TablesScene.Boot(DB.Type.Linq);
        NetworkConnector.ItemInfo sword = Equip(db, 201010101, 1, 260, 2);
        NetworkConnector.ItemInfo ring = Equip(db, 203010101, 1, 0, 1);
        sword.m_EquipOption.CriticalRate = 0.05f;
        ring.m_EquipOption.CriticalRate = 0.02f;
        ring.m_EquipOption.Attack = 3f;
        List<NetworkConnector.ItemInfo> equipped = new List<NetworkConnector.ItemInfo> { sword, ring };

        // Sword attack 10 at upgrade level 3 (x1.2) and star 2 (x1.1); the ring has no attack of its own.
        Assert.Equal(10f * 1.2f * 1.1f, cMyEquip.GetEquipAbility(equipped, DataBase.Defines.EquipOpt.Attack), 4);
        Assert.Equal(10f, cMyEquip.GetEquipAbility(equipped, DataBase.Defines.EquipOpt.Energy), 4);
        Assert.Equal(10f * 1.2f * 1.1f, DataBase.Defines.GetBaseAbility(sword), 4);
        Assert.Equal(0.07f, cMyEquip.GetOptionStat(equipped, DataBase.Defines.EquipOpt.CriticalRate), 4);
        Assert.Equal(3f, cMyEquip.GetOptionStat(equipped, DataBase.Defines.EquipOpt.Attack), 4);
        Assert.Equal(0f, cMyEquip.GetEquipAbility(new List<NetworkConnector.ItemInfo>(), DataBase.Defines.EquipOpt.Attack));
    }

    [Fact]
    public void WavesAreReadFromTheStageFileAndKillsMoveThroughThem()
    {
        TablesScene.Boot(DB.Type.Linq);
        cStageWave stage = new GameObject("StageWave").AddComponent<cStageWave>();
        GameObject gui = new GameObject("WaveProgress");
        gui.SetActive(false);
        UILabel label = Child(Child(gui, "InGame_WaveIndicator"), "Label_WaveNum").AddComponent<UILabel>();
        gui.AddComponent<cGUIWaveProgress>();
        gui.SetActive(true);

        stage.StageWaveLoad(new TextAsset(
            "MonLevel;4\nWAVE;2;0\nN;102010101;0;1\nN;102010101;1.5;1\nWAVE;1;0\nE;102010201;2;1\nwave;2;1\nB;102010301;0;1\nN;102010101;0;1\ngamemode;D\n"));
        Assert.Equal(new List<int> { 2, 1, 2 }, stage.wavecounts);
        Assert.Equal(5, stage.wave.Count);
        Assert.Equal(4, stage.wave[2].level);
        Assert.Equal(0.1f, stage.wave[0].sec);
        Assert.Equal("Mon_BanditChief", stage.wave[3].name);
        Assert.Equal(cStageWave.GAMEMODE.DEFENCE, stage.m_gameMode);

        stage.maxWave = stage.wave.Count;
        cStageWave.Clear_KillMonAndEtcList();
        stage.DeathMonsterCount(102010101);
        Assert.Equal("1/3", label.text);
        stage.DeathMonsterCount(102010101);
        Assert.Equal("2/3", label.text);
        stage.DeathMonsterCount(102010201);
        stage.DeathMonsterCount(102010301);
        stage.DeathMonsterCount(102010101);
        Assert.Equal("3/3", label.text);
        Assert.Equal(3, cStageWave.KillMonAndEtcList[102010101]);
        stage.SetCurWave(stage.maxWave);
        Assert.True(stage.isStageClear());
    }

    [Fact]
    public void BossAndTreasureBoxDropsPutTheGoldOnThePilesAndTheDropOnTheItem()
    {
        Arena.Build();
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        cEffectBox.sThis.m_coin = DropPrefab(prefabs, "Drop_Coin");

        cMonsterBox.sThis.dropitem_boss(Vector3.zero, new NetworkConnector.MonKill { GoldCnt = 3, DropGold = 20 });
        EngineHost.Run(1f);
        Assert.Equal(new[] { 20, 20, 20 }, Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<Droptem>(), d => d.m_gold));

        // A treasure box with one gold pile and a potion: the pile carries the gold, the potion its drop and no gold.
        foreach (Droptem pile in UnityEngine.Object.FindObjectsOfType<Droptem>())
            UnityEngine.Object.Destroy(pile.gameObject);
        NetworkConnector.DropItem potion = new NetworkConnector.DropItem { ItemId = 403070201, ItemCnt = 1 };
        cEffectBox.sThis.dropitem_arr = new[] { DropPrefab(prefabs, DB.Instance.GetItem_data(403070201).Icon.Value) };
        NetworkConnector.TreasureDrop.Clear();
        NetworkConnector.TreasureDrop.Add(new NetworkConnector.Treasure { GoldCnt = 1, DropGold = 30 });
        NetworkConnector.TreasureDrop[0].DropPack.Add(potion);
        GameObject box = new GameObject("TreasureBox");
        box.AddComponent<BoxCollider>();
        Child(box, "treasureout");
        Child(box, "Lid").AddComponent<Animator>();
        box.AddComponent<cTreasureBox>().SetTouch();
        EngineHost.Run(8f);
        NetworkConnector.TreasureDrop.Clear();
        Droptem[] drops = UnityEngine.Object.FindObjectsOfType<Droptem>();
        Assert.Equal(new[] { 30, 0 }, Array.ConvertAll(drops, d => d.m_gold));
        Assert.Same(potion, drops[1].m_drop);
    }

    // A drop prefab as the effect box holds it: a body that flies out and the drop it carries.
    static GameObject DropPrefab(GameObject prefabs, string name)
    {
        GameObject drop = Child(prefabs, name);
        drop.AddComponent<Rigidbody>();
        drop.AddComponent<Droptem>();
        drop.AddComponent<cDropitem>();
        return drop;
    }

    static bool InRange(float v, float min, float max)
    {
        return v >= min && v < max;
    }

    // An equipped item as the inventory parser builds it: its base stats from the Equipment table.
    static NetworkConnector.ItemInfo Equip(DB db, uint id, byte grade, int exp, byte star)
    {
        NetworkConnector.ItemInfo item = new NetworkConnector.ItemInfo { ItemId = id, Grade = grade, exp = exp, Star = star };
        item.m_Equipment = db.GetEquipment((int)id);
        return item;
    }
}

// The stage scene's shared objects the combat code reaches through their sThis (effects, effect pool, sounds,
// damage numbers, camera, animation hashes, stage mode), and actors built with the components and bones a
// character prefab has.
static class Arena
{
    static readonly int[] PooledEffects = { 1, 2, 10, 12, 14, 27, 29, 30, 55 };

    public static void Build()
    {
        TablesScene.Boot(DB.Type.Linq);
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject effects = new GameObject("EffectBox");
        effects.SetActive(false);
        cEffectBox box = effects.AddComponent<cEffectBox>();
        box.m_eff = new GameObject[100];
        foreach (int index in PooledEffects)
            box.m_eff[index] = Child(prefabs, "eff_" + index);
        effects.SetActive(true);
        new GameObject("EffPoolingBox").AddComponent<cEffPoolingBox>();
        // What DarkLord does on the first load.
        cEffPoolingBox.sThis.init_EffPooling();

        GameObject sounds = new GameObject("SoundBox");
        sounds.SetActive(false);
        sounds.AddComponent<cSoundBox>().m_sound = new List<AudioClip>(new AudioClip[40]);
        sounds.SetActive(true);

        GameObject numbers = new GameObject("DamageNumber");
        numbers.SetActive(false);
        for (int i = 1; i <= 5; i++)
            Child(numbers, "Num" + i).AddComponent<UILabel>();
        numbers.AddComponent<nui_DamageNumber>();
        numbers.SetActive(true);

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<ThirdPersonCamera>();
        // The in-game screen's UI camera, which cGUIMain publishes when it starts.
        cGUIMain.s_UICamera = new GameObject("UI Camera").AddComponent<Camera>();
        new GameObject("MonsterBox").AddComponent<cMonsterBox>();
        new GameObject("StageWave").AddComponent<cStageWave>();
    }

    public static Player Hero()
    {
        // A login in an earlier test leaves its equipment here; with a weapon Player.Init would replace the stats
        // the test gives the hero by the account's (SetState), so the hero fights unequipped.
        NetworkConnector.EquipItems.Clear();
        GameObject go = new GameObject("Char_Xeon");
        go.SetActive(false);
        Skeleton(go);
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<AudioListener>();
        go.AddComponent<PlayerAI>();
        go.AddComponent<cActorMover>();
        Player hero = go.AddComponent<Player>();
        go.AddComponent<DamageReceiver>();
        hero.m_health = hero.m_health_max = 100f;
        hero.m_level = 1;
        hero.m_part = new Transform[0];
        go.SetActive(true);
        Assert.Equal(101010101, hero.m_id);
        return hero;
    }

    public static cActor Monster()
    {
        GameObject go = new GameObject("Bandit");
        go.SetActive(false);
        go.tag = "Creature";
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<cActorMover>();
        go.AddComponent<NPC_DamageReceiver>();
        cActor monster = go.AddComponent<cActor>();
        monster.charType = CharType.WARRIOR;
        Body(monster);
        go.transform.position = new Vector3(0f, 0f, 1f);
        go.SetActive(true);
        return monster;
    }

    // The label the n-th damage number was drawn on.
    public static UILabel Number(int n)
    {
        return nui_DamageNumber.sThis.transform.GetChild(n).GetComponent<UILabel>();
    }

    // Seeds the engine's generator so that the next rolls are ones the check accepts (it draws them as the rule
    // under test will).
    public static void SeedNextRolls(Func<bool> accept)
    {
        for (int seed = 1; seed < 100000; seed++)
        {
            Random.InitState(seed);
            if (accept())
            {
                Random.InitState(seed);
                return;
            }
        }
        throw new InvalidOperationException("no seed gives those rolls");
    }

    static void Body(cActor actor)
    {
        actor.m_health = actor.m_health_max = 100f;
        actor.m_level = 1;
        actor.m_SkinMeshRender = Child(actor.gameObject, "Body").AddComponent<SkinnedMeshRenderer>();
        actor.m_part = new Transform[0];
        actor.m_bone_root = Child(actor.gameObject, "Root").transform;
        actor.m_bone_Chest = Child(actor.gameObject, "Chest").transform;
        actor.m_bone_MiddleSpine = Child(actor.gameObject, "Spine").transform;
        actor.m_bone_Head = Child(actor.gameObject, "Head").transform;
    }

    // The character model's bones Player looks up by name when it wakes, and its skinned body.
    static void Skeleton(GameObject go)
    {
        Child(go, "Body").AddComponent<SkinnedMeshRenderer>();
        GameObject spine = Child(Child(go, "Bip01"), "Bip01 Spine");
        Child(spine, "Bip01 Head");
        foreach (string side in new[] { "L", "R" })
        {
            Child(Child(Child(spine, "Bip01 " + side + " Thigh"), "Bip01 " + side + " Calf"), "Bip01 " + side + " Foot");
            Child(Child(spine, "Bip01 " + side + " UpperArm"), "Bip01 " + side + " Forearm");
        }
    }
}
