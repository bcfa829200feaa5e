/*
 * Pins the combat rules with xUnit facts, each checking fixed inputs against expected results.
 * Most call static helpers directly; only the facing fact builds a scene object to read position
 * and rotation from its transform.
 */
using DataBase;
using UnityEngine;
using Xunit;

// The rules that combat rests on: the damage formula, the monster power rates of the two
// tables that carry them, the equipment type read from an item id, and the facing test hits use.
public class RulesTests
{
    [Fact]
    public void DamageFormulaTakesDefenceAgainstTheAttackersLevel()
    {
        // With no defence the attack passes unchanged. At defence 20 and level 5 the result is
        // about 71.429, compared to three decimals.
        Assert.Equal(100f, Telrolin.DamageFormal(0f, 5f, 100f));
        // 20 / (5 * 6 + 20 + 20) of the attack is taken off.
        Assert.Equal(100f * (1f - 20f / 70f), Telrolin.DamageFormal(20f, 5f, 100f), 3);
        // The hit chance is clamped to 5..100.
        Assert.Equal(5f, Telrolin.DefenceFormal(0f, 1, 50f, 1));
        // A first argument of 500 against 0 lands above the top of the clamp and comes back as
        // exactly 100.
        Assert.Equal(100f, Telrolin.DefenceFormal(500f, 1, 0f, 1));
    }

    [Fact]
    public void MonsterPowerRatesAgreeAndUnknownPowersGiveZero()
    {
        // Powers 0 to 9 are cast to the enum, so both tables must agree to four decimals on every
        // one of these ten values.
        for (int power = 0; power <= 9; power++)
            Assert.Equal(Defines.GetMonsterPowerRate((Defines.MonsterPowerType)power), cStageWave.MonsterPowerRate(power), 4);
        // Pins actual values, so the two tables cannot pass by agreeing on wrong numbers.
        Assert.Equal(0.9f, cStageWave.MonsterPowerRate(3), 4);
        Assert.Equal(1.2f, Defines.GetMonsterPowerRate(Defines.MonsterPowerType.MostStrong), 4);
        Assert.Equal(0f, Defines.GetMonsterPowerRate(Defines.MonsterPowerType.Zero));
        Assert.Equal(0f, cStageWave.MonsterPowerRate(10));
    }

    [Fact]
    public void EquipTypeAndItsAbilityComeFromTheItemIdRanges()
    {
        // The cases sit on both sides of each range edge: 202999999 is still armor, while
        // 203050000, 204000000 and 200999999 fall outside every type.
        Assert.Equal(Defines.EquipType.Weapon, Defines.GetEquipType(201010101));
        Assert.Equal(Defines.EquipType.Armor, Defines.GetEquipType(202999999));
        Assert.Equal(Defines.EquipType.Ring, Defines.GetEquipType(203010101));
        Assert.Equal(Defines.EquipType.Charm, Defines.GetEquipType(203040000));
        Assert.Equal(Defines.EquipType.Null, Defines.GetEquipType(203050000));
        Assert.Equal(Defines.EquipType.Null, Defines.GetEquipType(204000000));
        Assert.Equal(Defines.EquipType.Null, Defines.GetEquipType(200999999));
        // The ability is looked up from the equip type, so an armor id yields Defence.
        Assert.Equal(Defines.AbilityType.Defence, Defines.GetAbility(Defines.GetEquipType(202010101)));
        Assert.True(cMyEquip.isWeaponId(201010101));
        Assert.False(cMyEquip.isWeaponId(202010101));
    }

    [Fact]
    public void FacingTellsFrontFromBackAndLeftFromRight()
    {
        // Only the side along the forward axis counts: the x offset of 1 does not matter.
        Assert.True(cMath.isForward(Vector3.zero, Vector3.forward, new Vector3(1f, 0f, 2f)));
        Assert.False(cMath.isForward(Vector3.zero, Vector3.forward, new Vector3(1f, 0f, -2f)));

        GameObject actor = new GameObject("Actor");
        actor.transform.position = new Vector3(5f, 0f, 5f);
        // Turning 90 degrees about y points the actor along +x, so (6,0,5) lies ahead and (4,0,6)
        // behind.
        actor.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Assert.True(cMath.isForward(actor.transform, new Vector3(6f, 0f, 5f)));
        Assert.False(cMath.isForward(actor.transform, new Vector3(4f, 0f, 6f)));

        // Looking along +z, -x is on the left.
        Assert.True(cMath.isLeft(Vector3.zero, Vector3.forward, new Vector3(-1f, 0f, 0f)));
        Assert.False(cMath.isLeft(Vector3.zero, Vector3.forward, new Vector3(1f, 0f, 0f)));
    }
}
