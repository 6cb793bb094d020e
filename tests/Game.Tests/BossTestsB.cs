/*
 * Runs each boss in its own stage with character 0. The Boss<T> helper loads the stage, spawns the
 * boss at a given point and plays its intro with a 3.2 s wait. Tests then set HP, force decisions
 * with Idle or raise animation events through the `send` console command. They read int fields
 * such as currentState and actionSelect, count active objects by name, and read LevelManager's
 * stageCleared flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Boss;

/// <summary>
/// The bosses H-P in their own stages, spawned as `spawn` does: each test drives the boss through
/// its intro and the Idle state (AIAutoDecision) and checks the rule that is its own.
/// </summary>
public class BossTestsB
{
    static T Boss<T>(int stage, Vector3 at) where T : AI
    {
        Play.Level(stage, 0);
        var ai = (T)Build.Spawn(typeof(T), at);
        Intro(ai, 3.2f);
        return ai;
    }

    static int Field(AI ai, string name)
    {
        return (int)Build.Get(ai, name);
    }

    /// <summary>
    /// Counts only objects active in the hierarchy with the exact name, so inactive copies and
    /// children of inactive parents are left out.
    /// </summary>
    static int Active(string name)
    {
        return Engine.AllGameObjects.Count(g => g.activeInHierarchy && g.name == name);
    }

    [Fact]
    public void HighDioTurnsToItsSecondPhaseUnder75PercentAndItsDeathWinsTheStage()
    {
        var ai = Boss<AIHighDio>(18, new Vector3(20f, 4f, 0f));
        // 200 off must keep the boss in phase 0, and the further 100 must take it under 75%:
        // currentState becomes 1 with the Intro1 trigger.
        ai.UpdataHP(-200);
        Idle(ai);
        Assert.Equal(0, Field(ai, "currentState"));

        ai.UpdataHP(-100);
        Idle(ai);
        Assert.Equal(1, Field(ai, "currentState"));
        Assert.Equal("Intro1", ai.GetComponent<Animator>().LastTrigger);

        ai.UpdataHPdeath();
        Play.Wait(0.1f);
        Assert.True((bool)Build.Get(LevelManager.Instance, "stageCleared"));
    }

    [Fact]
    public void HolHorseStageIsWonOnlyWhenBothBossesAreDownAndItsSecondGunSplitsMarkedShots()
    {
        var ai = Boss<AIHolHorse>(3, new Vector3(15f, 4f, 0f));
        AIHangedMan hangedMan = Object.FindObjectOfType<AIHangedMan>();
        Assert.NotNull(hangedMan);

        // a marked shot landing in the floor-wide second gun bounces up as a ricochet
        Build.Spawn(typeof(AIHolHorseBullet), new Vector3(8f, 3f, 0f));
        Play.Wait(0.1f);
        Assert.Equal(1, Active("HolHorseRicochet(Clone)"));

        // Each death gets 0.1 s before stageCleared is read, so the flag is checked after each
        // death has taken effect.
        ai.UpdataHPdeath();
        Play.Wait(0.1f);
        Assert.False((bool)Build.Get(LevelManager.Instance, "stageCleared"));
        hangedMan.UpdataHPdeath();
        Play.Wait(0.1f);
        Assert.True((bool)Build.Get(LevelManager.Instance, "stageCleared"));
    }

    [Fact]
    public void MariahSummonsHerSocketInPhaseOneAndHerTrapSpringsUnderThePlayer()
    {
        var ai = Boss<AIMariah>(8, new Vector3(20f, 4f, 0f));
        // 350 off brings the phase whose decision is action 3; the socket appears only once the
        // summon event is sent.
        ai.UpdataHP(-350);
        Idle(ai);
        Assert.Equal(3, Field(ai, "actionSelect"));
        Assert.Equal(0, Active("MariahElecn(Clone)"));
        Commands.Run("send AIMariah AnimJumpJumpSummon", System.IO.TextWriter.Null);
        Assert.Equal(1, Active("MariahElecn(Clone)"));

        // At x 4.5 the trap is under the player and fires by itself within 0.1 s.
        var trap = (AIMariahTrap)Build.Spawn(typeof(AIMariahTrap), new Vector3(4.5f, 4f, 0f));
        Play.Wait(0.1f);
        Assert.Equal("Fire", trap.GetComponent<Animator>().LastTrigger);
    }

    [Fact]
    public void NDoulFiresFromBothSidesOnceThePlayerIsWithin70()
    {
        // At x 60 the player is within 70, so the first decision moves to state 1 with two water
        // shots active, one per side.
        var ai = Boss<AINDoul>(9, new Vector3(60f, 4f, 0f));
        Idle(ai);
        Assert.Equal(1, Field(ai, "currentState"));
        Assert.Equal(2, Active("NDoulWater(Clone)"));
    }

    [Fact]
    public void PetShopStartsItsSecondPhaseAtHalfHpWithTheIntroRun()
    {
        var ai = Boss<AIPetShop>(10, new Vector3(28f, 10f, 0f));
        // 500 off is half; the decision picks action 3, and its Intro1 event turns currentState to
        // 1 and the tilemap On.
        ai.UpdataHP(-500);
        Idle(ai);
        Assert.Equal(3, Field(ai, "actionSelect"));
        Commands.Run("send AIPetShop AnimIntro1", System.IO.TextWriter.Null);
        Assert.Equal(1, Field(ai, "currentState"));
        Assert.Equal("On", ((Animator)Build.Get(ai, "tilemap")).CurrentState);
    }

    [Fact]
    public void PolnareffGuardsAgainstSmallHitsFromTheFrontWhileHeDashes()
    {
        var ai = Boss<AIPolnareff>(2, new Vector3(20f, 4f, 0f));
        Idle(ai);
        Assert.Equal(1, Field(ai, "actionSelect"));
        Vector2 player = GameObject.FindGameObjectWithTag("Player").transform.position;
        // During the dash chosen as action 1, a 10 from the player's side is guarded and a 20 is
        // not.
        Assert.False(ai.Damageable(player, 10));
        Assert.True(ai.Damageable(player, 20));
    }
}
