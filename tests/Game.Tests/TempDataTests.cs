/*
 * Checks values that TempData stores from a fresh start: the arcade upgrade counters, the
 * checkpoint kept as separate keys, and the boss multipliers.
 */
using UnityEngine;
using Xunit;

public class TempDataTests
{
    [Fact]
    public void ArcadeUpgradeCounterAddsOneAndResets()
    {
        Play.Fresh();
        // Each set call adds one to that upgrade's count, untouched upgrade 5 reads 0, and
        // SetArcUpgradeNone brings upgrade 4 back to 0.
        TempData.SetArcUpgrade(4);
        TempData.SetArcUpgrade(4);
        Assert.Equal(2, TempData.GetArcUpgrade(4));
        Assert.Equal(0, TempData.GetArcUpgrade(5));
        TempData.SetArcUpgradeNone();
        Assert.Equal(0, TempData.GetArcUpgrade(4));
    }

    [Fact]
    public void CheckPointVectorIsRebuiltFromItsTwoKeys()
    {
        Play.Fresh();
        TempData.CheckPoint(2, 5, 12.5f, -3f);
        Assert.Equal(2, TempData.GetCheckPointID());
        Assert.Equal(5, TempData.GetTilemapID());
        Assert.Equal(new Vector2(12.5f, -3f), TempData.GetCheckPointV2());
    }

    [Fact]
    public void BossMultipliersFollowTheirLevelAndDefault()
    {
        Play.Fresh();
        // Worked pairs: with no level set, the HP multiplier is 0.8. HP level 3 gives 1.6, attack
        // level 4 gives 2.0, and attack level 7 gives 1.0.
        Assert.Equal(0.8f, TempData.GetBossHPMultiply());
        TempData.SetBossHP(3);
        TempData.SetBossAtk(4);
        Assert.Equal(1.6f, TempData.GetBossHPMultiply());
        Assert.Equal(2.0f, TempData.GetBossAtkMultiply());
        TempData.SetBossAtk(7);
        Assert.Equal(1.0f, TempData.GetBossAtkMultiply());
    }
}
