using System.IO;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each playable character in the training room (stage 19) with a dummy 3 units in front, driven
/// by the host's own commands: keys, animation events (`send`) and `state`.
/// </summary>
public class CharacterTests
{
    static GameObject player;
    static AITrainingDummy dummy;

    /// <summary>Play.Level with the save set up (purchases, arcade upgrades) before the level loads.</summary>
    static void Level(int character, System.Action save = null, int stage = 19, float dummyX = 7f)
    {
        player = Play.Level(stage, character, save);
        dummy = Play.Spawn<AITrainingDummy>(dummyX);
    }

    /// <summary>A key held for one frame, then let go.</summary>
    static void Tap(string key)
    {
        Do("press " + key, "wait 0.02", "release " + key, "wait 0.02");
    }

    static void FullMP()
    {
        player.GetComponent<PlayerMP>().UpdataMP(200);
    }

    static int MP()
    {
        return (int)Build.Get(player.GetComponent<PlayerMP>(), "CurrentMP");
    }

    [Fact]
    public void JotaroPunchesAndHisSpellHoldsTheTargetItFinds()
    {
        Level(0);
        // a step and the punch in the same frame: both keys count, the moving punch hits 24
        Do("press Right", "press B", "wait 0.02", "release Right", "release B", "wait 0.02");
        // a second dummy walking into it while the first is still in it is hit too
        AITrainingDummy second = Play.Spawn<AITrainingDummy>(7.5f);
        Play.Wait(0.3f);
        Assert.Equal(476, dummy.CurrentHP);
        Assert.Equal(476, second.CurrentHP);

        FullMP();
        Tap("C");
        Assert.Equal(100, MP());
        Assert.False(dummy.DecAction);                   // AreaFindTarget found it: held 3.3 s
        Assert.Equal("oraora", Build.Get(dummy, "charState").ToString());
        Do("send Jotaro AnimKnockback", "state Jotaro Idle");
        Assert.Equal("normal", Build.Get(dummy, "charState").ToString());
    }

    [Fact]
    public void PurchasedTimeStopLetsJotaroStopTimeInTheAir()
    {
        Level(0, () => TempData.SetJotSkillUnlocked(7, 1));
        FullMP();
        Tap("A");
        Play.Wait(0.1f);
        Tap("C");
        float castY = player.transform.position.y;
        Assert.Equal(100, MP());
        Assert.False(dummy.DecAction);                   // every AI is stopped
        Play.Wait(1f);
        Assert.InRange(player.transform.position.y, castY - 0.5f, castY + 0.5f); // the air spell holds him
        Assert.Contains("Invert", Object.FindObjectOfType<UnityEngine.Tilemaps.TilemapRenderer>().material.name);
        Play.Wait(4.1f);
        Assert.True(dummy.DecAction);
        Assert.Contains("Default", Object.FindObjectOfType<UnityEngine.Tilemaps.TilemapRenderer>().material.name);
    }

    [Fact]
    public void KakyoinShootsEmeraldsAndWithTheHelperUnlockCombosOnATargetInRange()
    {
        Level(1, () => TempData.SetKakSkillUnlocked(4, 1));
        Tap("B");
        Do("send StandHGreen AnimAttack 0");
        Play.Wait(0.3f);
        Assert.Equal(494, dummy.CurrentHP);             // one emerald bullet: 6

        FullMP();
        Tap("C");
        Assert.Equal("Combo", player.GetComponent<Animator>().CurrentState);
        Assert.True(Object.FindObjectOfType<SupportJos>() != null);
        Assert.False((bool)Build.Get(GameTimer.Instance, "timing"));

        // out of range the same key gives the plain splash
        Do("state Kakyoin Idle");
        dummy.transform.position = new Vector3(20f, 4f, 0f);
        Play.Wait(8f);
        FullMP();
        Tap("C");
        Assert.Equal("Spell1", player.GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void PolnareffSpellDoublesTheStandAndHisGuardBlocksFrontHits()
    {
        Level(2, () => TempData.SetPolSkillUnlocked(3, 1));
        player.GetComponent<PlayerMP>().UpdataMP(100);
        Tap("C");
        Do("send Polnareff AnimSpell", "state Polnareff Idle");
        Tap("B");
        Play.Wait(0.3f);
        Assert.Equal(484, dummy.CurrentHP);             // 8 doubled

        // no MP left: C is the guard; a hit from the front under 15 is blocked for 1 s
        Play.Wait(0.4f);
        Tap("C");
        Assert.Equal("Guard", player.GetComponentInChildren<StandSilverC>().GetComponent<Animator>().LastTrigger);
        Unit pol = player.GetComponent<Unit>();
        Assert.False(pol.Damageable(new Vector2(6f, 4f), 10));
        Assert.True(pol.Damageable(new Vector2(2f, 4f), 10));
    }

    [Fact]
    public void AvdolsAirJumpSummonsAFireCandleThatFliesAtTheTargetAndHisUpgradedAnkhBurns()
    {
        Level(3, () => TempData.SetAvdSkillUnlocked(3, 1));
        Tap("A");
        Play.Wait(0.1f);
        Tap("A");
        Do("send StandMRed AnimJumpJump");
        Play.Wait(1f);
        Assert.Equal(495, dummy.CurrentHP);             // the candle's hit: 5
        Assert.Equal(dummy.transform.position.x, Object.FindObjectOfType<FireCandle>().transform.position.x, 1);
        Assert.Null(dummy.GetComponent<BuffBurning>());
        Do("send StandMRed AnimSpellShoot");
        Play.Wait(0.5f);
        Assert.NotNull(dummy.GetComponent<BuffBurning>());
    }

    [Fact]
    public void DiosTimeStopFreezesBulletsAndPlatformsAndGivesThemBack()
    {
        Level(4);
        MovingPlatform platform = (MovingPlatform)Build.Spawn(typeof(MovingPlatform), new Vector3(15f, 8f, 0f));
        Do("send Dio AnimKnife");                       // a knife flying at the dummy
        Play.Wait(0.02f);
        GameObject knife = Object.FindObjectOfType<DioKnife>().gameObject;
        Assert.Equal("Bullet", knife.tag);

        FullMP();
        Tap("C");
        Do("send Dio AnimSpell", "state Dio Idle");
        Vector3 k = knife.transform.position, p = platform.transform.position;
        Play.Wait(1f);
        Assert.Equal(k, knife.transform.position);
        Assert.Equal(p, platform.transform.position);
        Assert.Equal(500, dummy.CurrentHP);
        // casting again while time is stopped starts no second stop
        FullMP();
        Tap("C");
        Assert.NotEqual("Spell", player.GetComponent<Animator>().CurrentState);

        Play.Wait(4.5f);
        Assert.NotEqual(p, platform.transform.position);
        Assert.Equal(490, dummy.CurrentHP);             // the knife went on: 10
    }

    [Fact]
    public void JolynesWebHitsAndWithTheArcadeUpgradeSlowsTheUnitsInIt()
    {
        Level(6, () => TempData.SetArcUpgrade(8));
        float mult = 1 - PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade().arcadeUpgrades[8].Data;
        FullMP();
        Tap("C");
        Do("send Jolyne AnimSpellWeb", "state Jolyne Idle");
        Play.Wait(0.1f);
        Assert.Equal(492, dummy.CurrentHP);             // 80% of attack 10
        Assert.Equal(10f * mult, (float)Build.Get(dummy, "moveSpeed"), 2);

        Play.Wait(5.6f);                                 // 5 s, then the disappear clip
        Assert.Null(Object.FindObjectOfType<JolyneWeb>());
        Assert.Equal(10f, (float)Build.Get(dummy, "moveSpeed"), 2);
    }

    [Fact]
    public void JolynesArcadeSummonsHitAndGuard()
    {
        Level(6, () =>
        {
            TempData.SetArcUpgrade(3);   // SptJot: the air spell on a target
            TempData.SetArcUpgrade(4);   // SptWet: the ground spell
            TempData.SetArcUpgrade(5);   // SptAns: blocks a hit
        });
        const int atk = 10;          // no attack upgrade

        FullMP();
        Tap("C");
        Play.Wait(0.1f);
        Assert.Equal(500 - atk * 2, dummy.CurrentHP);   // SptWet at her side: twice the attack
        Do("send Jolyne AnimWetJlnAudio 1", "state Jolyne Idle");

        FullMP();
        Tap("A");
        Play.Wait(0.1f);
        Tap("C");
        Play.Wait(0.1f);
        SptJot jot = Object.FindObjectOfType<SptJot>();
        Assert.Equal(dummy.transform.position.x - 1.5f, jot.transform.position.x, 2);
        Assert.Equal(500 - atk * 2 - 6, dummy.CurrentHP);
        Do("send Jolyne AnimJotAudio 2", "state Jolyne Idle");

        Unit jolyne = player.GetComponent<Unit>();
        Assert.False(jolyne.Damageable(Vector2.zero, 10));
        Assert.True(jolyne.ReturnInvulnerable());
        Assert.True(Object.FindObjectOfType<SptAns>() != null);
        Assert.True(jolyne.Damageable(Vector2.zero, 10));   // ready again only after 10 s
    }

    [Fact]
    public void JoestarSwitchesToGunsThatSpendMP()
    {
        Level(7);
        Tap("B");
        Play.Wait(0.3f);
        Assert.Equal(490, dummy.CurrentHP);             // the melee hit area: 10

        Tap("C");
        Assert.Equal(0, (int)Build.Get(player.GetComponent<PlayerMP>(), "mpRegen"));
        FullMP();
        Do("press B", "wait 0.02", "send Joestar AnimFire", "send Joestar AnimFire", "release B");
        Play.Wait(0.3f);
        Assert.Equal(198, MP());
        Assert.Equal(484, dummy.CurrentHP);             // two shots of 3
    }

    [Fact]
    public void JonathansAttackClipHits()
    {
        Level(5);
        Tap("B");
        Play.Wait(0.3f);
        Assert.Equal(490, dummy.CurrentHP);
    }

    [Fact]
    public void BoomerangGoesOutHitsAndMustComeBackBeforeTheNextThrow()
    {
        Level(0, null, 20, 15.5f);        // the boomerang arena: the player starts at 12.5
        BoomerangPlayer pc = player.GetComponent<BoomerangPlayer>();
        Tap("B");
        Do("send BoomerangPlayer AnimFire");
        Play.Wait(0.2f);
        Assert.Equal(490, dummy.CurrentHP);
        Assert.False((bool)Build.Get(pc, "haveClackerVolley"));
        Play.Wait(1.5f);
        Assert.True((bool)Build.Get(pc, "haveClackerVolley"));
    }

    [Fact]
    public void SnowRunnerAlwaysRunsRightBetweenFourAndTwelve()
    {
        player = Play.Level(21, 0);
        SnowGoPlayer pc = player.GetComponent<SnowGoPlayer>();
        Play.Wait(0.5f);
        Assert.Equal(8f, (float)Build.Get(pc, "vx"));
        Do("press Right", "wait 0.5");
        Assert.Equal(12f, (float)Build.Get(pc, "vx"));
        Do("release Right", "press Left", "wait 0.5");
        Assert.Equal(4f, (float)Build.Get(pc, "vx"));
        Do("release Left", "wait 0.05");
        Assert.Equal(8f, (float)Build.Get(pc, "vx"));
    }
}
