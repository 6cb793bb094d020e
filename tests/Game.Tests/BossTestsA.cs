/*
 * Drives each foe through one rule of its fight and checks the outcome. Play.Level loads a stage
 * with character 1, Spawn<T> returns the foe for a given x and optional y, and Intro plays its
 * entrance. Shoot, UpdataHP and UpdataHPdeath then set its HP. Idle replays the Idle clip to force
 * one decision, and Send calls an animation event by reflection, so a test reaches the exact
 * moment it checks. Assertions read private fields through Build.Get, animator triggers and
 * states, live objects by type and name, Bgm, and the VictoryUI state that Won reports.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Boss;
using static Play;

/// <summary>
/// The bosses and enemies A..H in the host's level, spawned like `spawn` does, played with
/// Kakyoin (character 1) whose stand shoots one emerald (6 damage) at StandHGreen.AnimAttack(0).
/// </summary>
public class BossTestsA
{
    [Fact]
    public void AvdolBelowHalfChangesTheMusicAndCastsHisSpellAndHisDeathWinsTheStage()
    {
        GameObject player = Play.Level(0, 1);
        AIAvdol avdol = Spawn<AIAvdol>(8f);
        Intro(avdol);
        Shoot(player, 0.5f);
        // 294 is the start less one emerald, which puts the start at 300. The 150 cut below leaves
        // 144, under half, so the next decision changes the music and sets Spell.
        Assert.Equal(294, avdol.CurrentHP);

        avdol.UpdataHP(-150);
        Idle(avdol);
        Assert.Equal("jojoBgm[1]", Bgm());
        Assert.Equal("Spell", avdol.GetComponent<Animator>().LastTrigger);
        // Send raises the event the Spell clip would, and the FireAnkh bullet is looked for only
        // after it.
        Send(avdol, "AnimSpellAttack");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<BulletVelocity>(), b => b.name == "FireAnkh(Clone)");

        // 144 less 140 leaves 4, so the emerald's 6 ends the fight. The asserted 0 shows HP stops
        // at zero rather than going to −2.
        avdol.UpdataHP(-140);
        Shoot(player, 0.5f);
        Assert.Equal(0, avdol.CurrentHP);
        Assert.True(Won());
    }

    [Fact]
    public void AvdolsFireCandleFollowsThePlayerAndSetsFires()
    {
        GameObject player = Play.Level(0, 1);
        AIAvdolFireCandle candle = Spawn<AIAvdolFireCandle>(14f, 6f);
        Play.Wait(2.1f);
        // The candle was spawned at x 14; after 2.1 s it must be left of x 10, closer to the
        // player, with a fire Damager left behind.
        Assert.True(candle.transform.position.x < 10f);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Damager>(), d => d.name == "FireCandleArtistic(Clone)");
    }

    [Fact]
    public void AnubisBelowHalfLeapsAboveThePlayerAndHisDeathOpensTheWayOn()
    {
        GameObject player = Play.Level(7, 1);
        AIAnubis anubis = Spawn<AIAnubis>(10f);
        // The wall object is taken before the fight so the same object can be checked as inactive
        // after the death.
        GameObject wall = (GameObject)Build.Get(anubis, "MapColliderV");
        Intro(anubis);
        // This cut and the 98 below leave Anubis one 6-damage hit from death. The first must also
        // take him under half, for the leap.
        anubis.UpdataHP(-101);
        Idle(anubis);
        Play.Wait(2f);
        Assert.Equal("Spell", anubis.GetComponent<Animator>().LastTrigger);
        // The third argument is decimal places: the leap must end over the player's x to within
        // one decimal.
        Assert.Equal(player.transform.position.x, anubis.transform.position.x, 1);

        anubis.UpdataHP(-98);
        anubis.GetDamage(player.transform.position, 6, false, 0, 0, false);
        Assert.False(wall.activeSelf);
        // Won stays false: this death only opens the way on, it does not end the stage.
        Assert.False(Won());
    }

    [Fact]
    public void AnubisPolnareffsShieldBlocksFrontalHitsDuringHisMoveAttack()
    {
        GameObject player = Play.Level(7, 1);
        AIAnubisPolnareff pol = Spawn<AIAnubisPolnareff>(8f);
        Intro(pol);
        // Forcing actionSelect to 0 makes the next decision MoveAttack instead of a random action.
        Build.Set(pol, "actionSelect", 0);
        Idle(pol);
        Assert.Equal("MoveAttack", pol.GetComponent<Animator>().LastTrigger);
        Shoot(player, 0.5f);
        // HP still at 400 after a frontal emerald means the shield took it.
        Assert.Equal(400, pol.CurrentHP);

        // the shield drops when the dash is over
        Send(pol, "AnimMoveAttack");
        Play.Wait(1.5f);
        Assert.True(pol.Damageable(player.transform.position, 6));
    }

    [Fact]
    public void EbonyDevilTakesOverItsPuppetWhenFirstHurt()
    {
        GameObject player = Play.Level(6, 1);
        AIEbonyDevil devil = Spawn<AIEbonyDevil>(8f);
        GameObject puppet = devil.puppet;
        Intro(devil);
        Shoot(player, 0.5f);
        Idle(devil);
        Play.Wait(1.5f);
        // One hit and one decision are enough: the puppet object is gone and currentState has
        // moved from 0 to 1.
        Assert.True(puppet == null);
        Assert.Equal(1, (int)Build.Get(devil, "currentState"));
    }

    [Fact]
    public void EnyaAtHalfSwitchesTheMapAndWakesHerEyeWhichShootsAtThePlayer()
    {
        GameObject player = Play.Level(4, 1);
        AIEnya enya = Spawn<AIEnya>(12f);
        Intro(enya);
        enya.UpdataHP(-150);
        Idle(enya);
        Assert.Equal("On", ((Animator)Build.Get(enya, "tilemap")).CurrentState);
        // Only after AnimSpellExit is the eye's DecAction true; its fire event then leaves exactly
        // one shot, below and left of the eye.
        Send(enya, "AnimSpellExit");
        AIEye eye = (AIEye)Build.Get(enya, "aIEye");
        Assert.True(eye.DecAction);
        Send(eye, "AnimFire");
        Play.Wait(0.2f);
        BulletVelocity shot = UnityEngine.Object.FindObjectsOfType<BulletVelocity>().Single(b => b.name == "EyeShot(Clone)");
        Assert.True(shot.transform.position.x < eye.transform.position.x && shot.transform.position.y < eye.transform.position.y);
    }

    [Fact]
    public void EnyasCandlesRushThePlayerAndGoWithHer()
    {
        GameObject player = Play.Level(4, 1);
        AIEnya enya = Spawn<AIEnya>(12f);
        Intro(enya);
        // One summon event yields two candles, one each side of x 0; the left one is picked by
        // position.
        Send(enya, "AnimJumpAttackSummon");
        AICandle[] candles = UnityEngine.Object.FindObjectsOfType<AICandle>();
        Assert.Equal(2, candles.Length);
        AICandle left = candles.Single(c => c.transform.position.x < 0f);
        // Each replay of Idle is the candle's next decision: first Jump, then MoveAttack.
        left.GetComponent<Animator>().Play("Idle");
        Assert.Equal("Jump", left.GetComponent<Animator>().LastTrigger);
        left.GetComponent<Animator>().Play("Idle");
        Assert.Equal("MoveAttack", left.GetComponent<Animator>().LastTrigger);
        // The target is taken before the dash, 3 units right of the player, and the candle must
        // stop there to within one decimal.
        float target = player.transform.position.x + 3f;
        Send(left, "AnimMoveAttack");
        Play.Wait(1.5f);
        Assert.Equal(target, left.transform.position.x, 1);

        enya.UpdataHPdeath();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AICandle>());
        Assert.True(Won());
    }

    [Fact]
    public void FugoCastsHisSummonThenFightsWhileItCoolsDown()
    {
        GameObject player = Play.Level(13, 1);
        AIFugo fugo = Spawn<AIFugo>(10f);
        Assert.Equal(800, fugo.MaximumHP);
        Intro(fugo);
        Idle(fugo);
        Assert.Equal("Spell", fugo.GetComponent<Animator>().CurrentState);
        Send(fugo, "AnimSpell");
        Assert.Contains(Engine.AllGameObjects, g => g.name == "SummonCanvas(Clone)");
        // Five more decisions right after the summon must all skip Spell.
        for (int i = 0; i < 5; i++)
        {
            Idle(fugo);
            Assert.NotEqual("Spell", fugo.GetComponent<Animator>().CurrentState);
        }
    }

    [Fact]
    public void HangedManWakesWhenHolHorseIsBelowHalfAndBothMustFallToWin()
    {
        GameObject player = Play.Level(3, 1);
        AIHangedMan hanged = Spawn<AIHangedMan>(8f);
        AIHolHorse holHorse = (AIHolHorse)Build.Get(hanged, "holHorse");
        Intro(holHorse);
        Idle(hanged);
        Assert.True(hanged.sleep);

        // Half plus one with integer division always leaves less than half: 500 loses 251 and
        // keeps 249; 501 loses 251 and keeps 250, under 250.5.
        holHorse.UpdataHP(-(holHorse.MaximumHP / 2 + 1));
        Idle(hanged);
        Assert.False(hanged.sleep);
        Assert.Equal("jojoBgm[3]", Bgm());
        Assert.Equal("Move", hanged.GetComponent<Animator>().LastTrigger);

        // The first death alone must not win; only the second does.
        hanged.UpdataHPdeath();
        Assert.False(Won());
        holHorse.UpdataHPdeath();
        Assert.True(Won());
    }

    [Fact]
    public void CellInItsLastPhaseSpendsAFullMpGaugeOnTheMoveAttack()
    {
        GameObject player = Play.Level(35, 1);
        AICell cell = Spawn<AICell>(14f);
        // 480 is 600 at 0.8, the same scaling as the Crucible Knight's 400 = 0.8 × 500.
        Assert.Equal(480, cell.MaximumHP);
        Intro(cell);
        // 300 off leaves 180, and the two decisions carry currentState to 2.
        cell.UpdataHP(-300);
        Idle(cell);
        Idle(cell);
        Assert.Equal(2, (int)Build.Get(cell, "currentState"));

        BossMP mp = (BossMP)Build.Get(cell, "bossMP");
        // A full gauge of 100 makes the next decision MoveAttack, and the charge event spends all
        // of it.
        mp.UpdataMP(100);
        Idle(cell);
        Assert.Equal("MoveAttack", cell.GetComponent<Animator>().CurrentState);
        Send(cell, "AnimMoveAttackCharge");
        Assert.Equal(0, mp.GetCurrentMP());
    }

    [Fact]
    public void CrucibleKnightsSpellShotsComeBackFromTheSky()
    {
        GameObject player = Play.Level(33, 1);
        AICrucibleKnight knight = Spawn<AICrucibleKnight>(14f);
        Intro(knight);
        // Half of current HP plus one: from 400 that is 201, leaving 199, under half, so the next
        // decision is Spell1.
        knight.UpdataHP(-knight.CurrentHP / 2 - 1);
        Idle(knight);
        Assert.Equal("Spell1", knight.GetComponent<Animator>().CurrentState);
        Send(knight, "AnimSpell1Fire");
        Send(knight, "AnimSpell1Fire");
        Idle(knight);

        AICrucibleKnightGunner sky = (AICrucibleKnightGunner)Build.Get(knight, "aICrucibleKnightGunner");
        Assert.Equal("Fire", ((Animator)Build.Get(sky, "animator")).CurrentState);
        Send(sky, "AnimFire");
        Send(sky, "AnimFire");
        Send(sky, "AnimFire");
        // After two knight fire events and a decision, the gunner is in Fire; its three fire
        // events must leave two bullets at exactly y 16.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<BulletVelocity>().Count(b => b.transform.position.y == 16f));
    }

    [Fact]
    public void CrucibleKnightParriesAStrongFrontalHitWhileDecidingAndCounters()
    {
        GameObject player = Play.Level(33, 1);
        AICrucibleKnight knight = Spawn<AICrucibleKnight>(14f);
        Intro(knight);
        // his atk is 4 (the step's 5 at the default 80%): the emerald (6) is stronger; from behind it lands
        Shoot(player, 1.5f);
        // 394 = 400 − 6: the hit from behind lands.
        Assert.Equal(394, knight.CurrentHP);

        // the first decision turns him to the player: the same hit is parried and countered
        Idle(knight);
        Shoot(player, 1.5f);
        Assert.Equal(394, knight.CurrentHP);
        Assert.Equal("JumpAttack_1", knight.GetComponent<Animator>().CurrentState);
        // A hit of 4, his own atk, still gets through while he counters, whereas the 6 was
        // parried.
        Assert.True(knight.Damageable(player.transform.position, 4));
    }

    [Fact]
    public void BoomerangArenaWalkerAndBoxLeaveOnTheirOwn()
    {
        GameObject player = Play.Level(0, 1);
        AIBoomerangEnemy walker = Spawn<AIBoomerangEnemy>(20f);
        AIBox box = Spawn<AIBox>(10f);
        // One decision sends the walker off, and within 3.1 s it has deactivated itself.
        Idle(walker);
        Play.Wait(3.1f);
        Assert.False(walker.gameObject.activeSelf);

        // each landing enters Idle, which decides the next hop; the fifth landing puts it away
        Idle(box);
        Play.Wait(5f);
        Assert.True(box.transform.position.x > 30f);
        Assert.False(box.gameObject.activeSelf);
    }
}
