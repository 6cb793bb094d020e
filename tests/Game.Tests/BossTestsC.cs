/*
 * Plays each remaining foe in its stage with Kakyoin, checking one rule per foe by HP, MP,
 * animator trigger or state, live objects and dialogue. Last, Active and Line shorten those reads.
 * Most tests move the fight on by setting HP directly, forcing a decision with Idle, then sending
 * the animation event the chosen clip raises. A few let time run to see movement or a hit land.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Boss;
using static Play;

/// <summary>
/// The bosses and enemies R..Y in the host's level, spawned like `spawn` does, played with
/// Kakyoin (character 1) whose stand shoots one emerald (6 damage) at StandHGreen.AnimAttack(0).
/// </summary>
public class BossTestsC
{
    static string Last(Component c)
    {
        return c.GetComponent<Animator>().LastTrigger;
    }

    static T[] Active<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    static string Line()
    {
        // Reads the first Text under the first DialogueBox; tests only check that it starts with
        // the speaker's name.
        return UnityEngine.Object.FindObjectOfType<DialogueBox>().GetComponentInChildren<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void TrainingDummyTakesThePlayersHitsAndItsDeathGivesExp()
    {
        GameObject player = Play.Level(19, 1);
        AITrainingDummy dummy = Spawn<AITrainingDummy>(10f);
        Shoot(player, 1f);
        // 494 = 500 − 6; the 490 cut then leaves 4, and the second emerald takes it to 0, not −2.
        Assert.Equal(494, dummy.CurrentHP);

        dummy.UpdataHP(-490);
        Shoot(player, 1f);
        Assert.Equal(0, dummy.CurrentHP);
        Assert.NotEmpty(Active<ExpGuidance>());
    }

    [Fact]
    public void RockmanAtHalfHPCastsItsSpellThenShootsEmeraldsAndItsDeathWinsTheStage()
    {
        GameObject player = Play.Level(37, 1);
        AIRockman rock = Spawn<AIRockman>(20f, 16f);
        Intro(rock);
        Play.Wait(0.5f);
        // Spawned at y 16, it must be down at y 4 half a second after the intro.
        Assert.Equal(4f, rock.transform.position.y, 1);
        Assert.Equal(640, rock.MaximumHP);   // arcade step 5: 800 x 0.8

        // On 640: 200 off leaves 440, 150 more leaves 290, under half (320), so the second
        // decision is the spell. 285 more then leaves the asserted 5.
        rock.UpdataHP(-200);
        Idle(rock);                          // phase 1
        rock.UpdataHP(-150);
        Idle(rock);                          // phase 2: the spell
        Assert.Equal("Spell", Last(rock));
        Send(rock, "AnimAttackFire");
        Assert.Contains(Active<BulletVelocity>(), b => b.name == "RockEmerald(Clone)");

        rock.UpdataHP(-285);
        Assert.Equal(5, rock.CurrentHP);
        Idle(rock);
        // Set at x 12 with DecAction off before the shot, as the Kira test does; 5 − 6 stops at 0.
        rock.transform.position = new Vector3(12f, 4f, 0f);
        rock.DecAction = false;
        Shoot(player, 1f);
        Assert.Equal(0, rock.CurrentHP);
        Assert.True(Won());
    }

    [Fact]
    public void SabitoGuardsHeavyFrontalHitsDuringItsSpellAndSpeaksAtEachPhase()
    {
        Play.Level(14, 1);
        AISabito sabito = Spawn<AISabito>(18f, 7f);
        Intro(sabito);
        // DecAction is set by hand because the spell event is sent without a decision.
        sabito.DecAction = true;
        Send(sabito, "AnimSpell");           // the spell's guard window
        int effects = Active<Animator>().Length;
        // From the same point, a heavy 20 is guarded and a light 6 is not; the guard adds at least
        // one Animator for its effect.
        Assert.False(sabito.Damageable(new Vector2(30f, 4f), 20));
        Assert.True(Active<Animator>().Length > effects);   // the guard effect
        Assert.True(sabito.Damageable(new Vector2(30f, 4f), 6));

        sabito.UpdataHP(-100);
        Idle(sabito);
        Assert.StartsWith("Sabito:", Line());
    }

    [Fact]
    public void SabitosDashEndsInACutThatHurtsThePlayer()
    {
        GameObject player = Play.Level(14, 1);
        AISabito sabito = Spawn<AISabito>(18f, 7f);
        Intro(sabito, 4.5f);
        Idle(sabito);                        // the wind-up, the dash, the cut at the player (its clip's hit area)
        Play.Wait(2f);
        Assert.Equal("Attack2", Last(sabito));
        // After one decision and 2 s the last trigger is Attack2 and the player is down to 88.
        Assert.Equal(88, player.GetComponent<Unit>().CurrentHP);
    }

    [Fact]
    public void SansSpendsMPOnHitsAndSummonsPlatformsAndBlasters()
    {
        GameObject player = Play.Level(16, 1);
        AISans sans = Spawn<AISans>(12f);
        Intro(sans);
        BossMP mp = sans.GetComponentInChildren<BossMP>();
        Shoot(player, 1f);
        Assert.Equal(800, sans.CurrentHP);
        // The hit costs MP instead of HP: HP stays 800 and the gauge drops below 60.
        Assert.True(mp.GetCurrentMP() < 60);

        Send(sans, "AnimFirePlatform");
        Assert.Equal(2, Active<AISansPlatform>().Length);
        // Assert.Single both checks there is one blaster and returns it; after its fire event and
        // 2 s it is inactive.
        AISansGb gb = Assert.Single(Active<AISansGb>());
        Play.Wait(2f);
        Assert.Equal("Attack", gb.GetComponent<Animator>().CurrentState);
        Send(gb, "AnimAttackFire");          // its beam fired: it backs off and goes
        Play.Wait(2f);
        Assert.False(gb.gameObject.activeSelf);
    }

    [Fact]
    public void SheerHeartAttackTakesNoDamageAndDropsItsBomb()
    {
        GameObject player = Play.Level(15, 1);
        AISheerHeartAttack tank = Spawn<AISheerHeartAttack>(12f);
        tank.Rebirth();
        Shoot(player, 1f);
        // HP stays at 100 after the emerald, and the exit event leaves an explosion Damager.
        Assert.Equal(100, tank.CurrentHP);
        Send(tank, "AnimSpellExit");
        Assert.Contains(Active<Damager>(), d => d.name == "SheerHeartAttackExplosion(Clone)");
    }

    [Fact]
    public void TomiokaGiyuuGuardsIntoMPUntilItRunsOutThenCounters()
    {
        GameObject player = Play.Level(34, 1);
        AITomiokaGiyuu giyuu = Spawn<AITomiokaGiyuu>(20f);
        Intro(giyuu);
        Idle(giyuu);                         // the spell: guard
        Assert.Equal("Spell", giyuu.GetComponent<Animator>().CurrentState);
        BossMP mp = giyuu.GetComponentInChildren<BossMP>();
        Shoot(player, 1f);
        Assert.Equal(480, giyuu.CurrentHP);
        // The guard moves the hit into MP: HP stays 480 and MP reads 44. Taking 40 leaves 4, less
        // than the next 6, so that shot empties it and turns the guard into Attack; the third shot
        // lands, 480 − 6 = 474.
        Assert.Equal(44, mp.GetCurrentMP());

        mp.UpdataMP(-40);
        Shoot(player, 1f);
        Assert.Equal(0, mp.GetCurrentMP());
        Assert.Equal("Attack", giyuu.GetComponent<Animator>().CurrentState);
        Shoot(player, 1f);
        Assert.Equal(474, giyuu.CurrentHP);
    }

    [Fact]
    public void VanillaIceBelowHalfChangesTheMusicAndItsSpellBreaksTheBricks()
    {
        Play.Level(17, 1);
        AIVanillaIce ice = Spawn<AIVanillaIce>(12f);
        Intro(ice);
        Play.Wait(1.5f);
        // 401 off passes half, so the decision switches the music to jojoBgm[15] and sets Move1.
        ice.UpdataHP(-401);
        Idle(ice);
        Assert.Equal("jojoBgm[15]", Bgm());
        Assert.Equal("Move1", Last(ice));
        Send(ice, "AnimMove1");              // into the spell's path
        Play.Wait(8f);
        Assert.All(ice.brick, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void WamuuBelowHalfTurnsToItsSecondFormAndFiresThreeWindBalls()
    {
        Play.Level(12, 1);
        AIWamuu wamuu = Spawn<AIWamuu>(20f);
        Intro(wamuu);
        Send(wamuu, "AnimJumpJumpFire");
        // One wind ball before the change; after 401 off the second form's fire adds three, four
        // in all.
        Assert.Single(Active<BulletVelocity>(), b => b.name == "WindBall(Clone)");

        wamuu.UpdataHP(-401);
        Idle(wamuu);
        Assert.Equal("Intro1", Last(wamuu));
        Assert.StartsWith("Wamuu:", Line());
        Send(wamuu, "AnimJumpJumpFire");
        Assert.Equal(4, Active<BulletVelocity>().Count(b => b.name == "WindBall(Clone)"));
    }

    [Fact]
    public void WheelOfFortuneLeavesOilAndItsSpellSetsItAlight()
    {
        Play.Level(5, 1);
        AIWheelOfFortune wheel = Spawn<AIWheelOfFortune>(20f);
        Intro(wheel);
        Send(wheel, "AnimMove");
        Play.Wait(1f);
        // The move leaves exactly one Combustible, and the spell deactivates that one and leaves
        // an OilFlame.
        Combustible oil = Assert.Single(Active<Combustible>());
        Send(wheel, "AnimSpell");
        Assert.False(oil.gameObject.activeSelf);
        Assert.Contains(Active<Damager>(), d => d.name == "OilFlame(Clone)");
    }

    [Fact]
    public void WhiteAlbumsShieldTurnsTheBulletsTouchingItIntoIce()
    {
        Play.Level(11, 1);
        AIWhiteAlbum album = Spawn<AIWhiteAlbum>(20f);
        Intro(album);
        Send(album, "AnimJumpAttack");
        Assert.Single(Active<WhiteAlbumShield>());

        // A bullet built by hand: tagged Bullet, with a kinematic body so gravity does not move it
        // and a trigger collider, placed one unit in front of the album at x 20.
        GameObject bullet = new GameObject("PlayerBullet");
        bullet.tag = "Bullet";
        bullet.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        bullet.transform.position = new Vector3(19f, 4f, 0f);
        Play.Wait(0.1f);
        Assert.False(bullet.activeSelf);
        Assert.Contains(Active<BulletVelocity>(), b => b.name == "IceBullet(Clone)");
    }

    [Fact]
    public void YellowTemperanceWithFullMPSpawnsSlimesAndItsSpellTakesHitsInMP()
    {
        GameObject player = Play.Level(1, 1);
        AIYellowTemperance yt = Spawn<AIYellowTemperance>(20f);
        Intro(yt);
        // 400 off gives phase 1 (Intro1), and MP at 100 makes the next decision Spell. The emerald
        // is then taken from MP: HP stays 400 and MP goes from 100 to 94.
        yt.UpdataHP(-400);
        Idle(yt);                            // phase 1
        Assert.Equal("Intro1", Last(yt));
        BossMP mp = yt.GetComponentInChildren<BossMP>();
        mp.UpdataMP(100);
        Idle(yt);
        Assert.Equal("Spell", Last(yt));
        Send(yt, "AnimSpellEnter");
        Send(yt, "AnimSpell");
        AIYellowTemperanceSlimer slime = Assert.Single(Active<AIYellowTemperanceSlimer>());
        Shoot(player, 1f);
        Assert.Equal(400, yt.CurrentHP);
        Assert.Equal(94, mp.GetCurrentMP());

        // Idle on the slime starts its own decisions, which reach the Attack trigger within 2 s.
        Idle(slime);                         // the slime hops out and back, then bites
        Play.Wait(2f);
        Assert.Equal("Attack", Last(slime));
    }

    [Fact]
    public void KiraBelowHalfSummonsSheerHeartAttackAndHisDeathOpensTheWayWithoutVictory()
    {
        GameObject player = Play.Level(15, 1);
        AIYoshikageKira kira = Spawn<AIYoshikageKira>(20f);
        Intro(kira);
        Assert.Equal("jojoBgm[29]", Bgm());
        // 301 off passes half and the music moves from jojoBgm[29] to [31]; the spell follows
        // within 2 s, and its two events leave one Sheer Heart Attack.
        kira.UpdataHP(-301);
        Idle(kira);
        Assert.Equal("jojoBgm[31]", Bgm());
        Play.Wait(2f);
        Assert.Equal("Spell", Last(kira));
        Send(kira, "AnimSpellSummon");
        Send(kira, "AnimSpellExit");
        Assert.Single(Active<AISheerHeartAttack>());

        // 295 more leaves less than one emerald. The boss is moved to x 12 with DecAction off
        // before the shot, as in the Rockman test.
        kira.UpdataHP(-295);
        kira.DecAction = false;
        kira.transform.position = new Vector3(12f, 4f, 0f);
        Shoot(player, 1f);
        Assert.Equal(0, kira.CurrentHP);
        Play.Wait(1f);
        // A second after the death the summoned tank is gone and the wall is off, yet the stage is
        // not won.
        Assert.Empty(Active<AISheerHeartAttack>());
        Assert.False(((GameObject)Build.Get(kira, "MapColliderV")).activeSelf);
        Assert.False(Won());
    }
}
