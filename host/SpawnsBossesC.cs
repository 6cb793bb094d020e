// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// `spawn` builders of the bosses and enemies R..Y (AIRockman .. AIYoshikageKira) and their summons:
/// each takes the new AI while its object is inactive and sets what its prefab would hold.
/// </summary>
public static partial class Spawns
{
    /// <summary>The training room's punching bag: it never acts; its death gives exp.</summary>
    public static void AITrainingDummy(Component c)
    {
        BossesC.Common<AITrainingDummy>(c, 500);
    }

    /// <summary>
    /// Arcade step 5 (stage 37). HP and attack come from the arcade's values (800 and 8, set as
    /// ArcadeUI's step 5 does when no arcade run set them). Its intro drops it 12 units: spawn it
    /// 12 above the floor, e.g. `spawn AIRockman 20 16`.
    /// </summary>
    public static void AIRockman(Component c)
    {
        BossesA.ArcadeStep(800, 8);
        AIRockman ai = BossesC.Common<AIRockman>(c, 0);
        GameObject go = ai.gameObject;
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 6));
        Build.Set(ai, "items", Build.Placeholders<Sprite>("items", 5));
        Build.Set(ai, "part1", Build.Child(go, "Part1").AddComponent<SpriteRenderer>());
        Build.Set(ai, "part2", Build.Child(go, "Part2").AddComponent<SpriteRenderer>());
        Build.Set(ai, "item", Prefabs.Point(go, "Item", 0f, 1.5f).gameObject.AddComponent<SpriteRenderer>());
        Build.Set(ai, "gunnerBullet", BossesC.Gunner<GunnerVelocityDmg>(go, "GunnerBullet", BossesC.Bullet("RockBullet", 3)));
        Build.Set(ai, "gunnerBullet1", BossesC.Gunner<GunnerVelocityDmg>(go, "GunnerBullet1", BossesC.Bullet("RockChargeShot", 16, 20, new Vector2(2f, 2f))));
        Build.Set(ai, "gunnerKak", BossesC.Gunner<GunnerVelocityDmg>(go, "GunnerKak", BossesC.Bullet("RockEmerald", 4, 20)));
        Build.Set(ai, "fireCandlePooler", Prefabs.Pool(go, "FireCandlePooler", BossesC.FireCandle(), 2));
        Build.Set(ai, "moveDamager", BossesC.Damager(go, "MoveDamager", 12, new Vector2(2f, 2f)));
        Build.Set(ai, "jumpJumpDamager", BossesC.Damager(go, "JumpJumpDamager", 4, new Vector2(3f, 3f)));
        // the slide in the air (with Polnareff's weapon), the blows after the dash (with Jotaro's)
        BossesC.Hits(ai, 1f, "MoveDamager", "Move1");
        BossesC.Hits(ai, 1f, "JumpJumpDamager", "JumpJump");
        GunnerVelocity death = BossesC.Gunner<GunnerVelocity>(go, "GunnerDeath", BossesC.Orb("DeathOrb"), 0f);
        death.raycastAccurate = 8;
        death.angleDistance = 45;
        Build.Set(ai, "gunnerDeath", death);
        GunnerVelocity death1 = BossesC.Gunner<GunnerVelocity>(go, "GunnerDeath1", BossesC.Orb("DeathOrb1"), 0f);
        death1.raycastAccurate = 8;
        death1.angleDistance = 45;
        death1.shootAngle = 22;
        Build.Set(ai, "gunnerDeath1", death1);
    }

    /// <summary>Stage 14. Its spell runs along ten points of the arena (spellPoint).</summary>
    public static void AISabito(Component c)
    {
        AISabito ai = BossesC.Common<AISabito>(c, 800);
        GameObject go = ai.gameObject;
        ai.bossSE = Build.Placeholders<AudioClip>("bossSE", 5);
        Damager move = BossesC.Damager(go, "DamagerMoveAttack", 15, new Vector2(3f, 2f));
        DamagerKnockback knockback = move.gameObject.AddComponent<DamagerKnockback>();
        knockback.dur = 0.3f;
        Build.Set(move, "damagerKnockback", knockback);
        Build.Set(ai, "damagerMoveAttack", knockback);
        BossesC.Damager(go, "DamagerAttack", 12, new Vector2(3f, 2f));
        BossesC.Damager(go, "DamagerJumpAttack", 12, new Vector2(3f, 3f));
        BossesC.Damager(go, "DamagerSpell", 10, new Vector2(3f, 3f));
        // the dash and the cut at its end, the strike in the dive, the slide, the spell's cut up close
        BossesC.Hits(ai, 0.5f, "DamagerAttack", "Attack1", "Attack2");
        BossesC.Hits(ai, 0.5f, "DamagerJumpAttack", "JumpAttack1");
        BossesC.Hits(ai, 0.5f, "DamagerMoveAttack", "MoveAttack2");
        BossesC.Hits(ai, 0.5f, "DamagerSpell", "Spell1");
        ai.guardEffect = Prefabs.GunnerPosition(go, "GuardEffect", Prefabs.Effect("GuardEffect"), 1f, startAmount: 5);
        ai.shake = Build.Child(go, "Shake").AddComponent<Animator>();
        ai.stone = Build.Child(go, "Stone").AddComponent<Animator>();
        // slashes across the arena from side to side, the last one down to the floor in the middle
        float[] xs = { 1f, 24f, 1f, 24f, 1f, 24f, 1f, 24f, 12.5f, 12.5f };
        float[] ys = { 12f, 4f, 12f, 4f, 10f, 4f, 10f, 4f, 12f, 4f };
        ai.spellPoint = Build.Many(10, i => Prefabs.WorldPoint("SabitoSpellPoint" + i, xs[i], ys[i]));
    }

    /// <summary>
    /// Stage 16. Its MP (BossMP) takes the hits while it stands idle: a hit drains MP and it
    /// dodges; HP falls only once MP is 0. It summons platforms and blasters (AISansPlatform,
    /// AISansGb) and fires spears.
    /// </summary>
    public static void AISans(Component c)
    {
        AISans ai = BossesC.Common<AISans>(c, 800);
        GameObject go = ai.gameObject;
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 4));
        Build.Set(ai, "bossMP", BossesC.BossMP(go, 60, 60, 4));
        Build.Set(ai, "gunnerSummonPlatform", Prefabs.Summon(go, "GunnerSummonPlatform", BossesC.AIPrefab<AISansPlatform>("SansPlatform", 1, BossesC.SansPlatformParts)));
        Build.Set(ai, "gunnerSummonGB", Prefabs.Summon(go, "GunnerSummonGB", BossesC.AIPrefab<AISansGb>("SansGb", 1, gb => BossesC.SansGbParts(gb))));
        // the spell's blasters, in a row above the arena, fire down (their clip's event AnimAttackFire1 recoils up)
        Build.Set(ai, "gunnerSummonGB1", Prefabs.Summon(go, "GunnerSummonGB1", BossesC.AIPrefab<AISansGb>("SansGbDown", 1, gb => BossesC.SansGbParts(gb, true))));
        Build.Set(ai, "tilemap", Build.Child(go, "ArenaTilemap").AddComponent<Animator>());
        GameObject spear = BossesC.Bullet("Spear", 6, 15, new Vector2(2f, 0.5f));
        // the spears along the floor (fired at y 0 from both edges) stand up to the feet of a player on it
        GameObject floorSpear = BossesC.Bullet("FloorSpear", 6, 15, new Vector2(2f, 8f));
        Build.Set(ai, "gunnerSpearMoveAttack", BossesC.Gunner<GunnerVelocity>(go, "GunnerSpearMoveAttack", floorSpear));
        GunnerVelocity jumpAttack = BossesC.Gunner<GunnerVelocity>(go, "GunnerSpearJumpAttack", spear);
        jumpAttack.raycastAccurate = 5;
        jumpAttack.angleDistance = 10;
        Build.Set(ai, "gunnerSpearJumpAttack", jumpAttack);
        Build.Set(ai, "gunnerSpearJumpJump", Build.Many(2, i => BossesC.Gunner<GunnerVelocity>(go, "GunnerSpearJumpJump" + i, floorSpear)));
        // the warnings: shown by the AI where the spears come, their clip (0.5 s) then the spears (0.5 s) and off
        Build.Set(ai, "warningSpear", Build.Many(2, i =>
        {
            GameObject warning = Build.Child(go, "WarningSpear" + i, false);
            warning.AddComponent<SpriteRenderer>();
            Animator anim = warning.AddComponent<Animator>();
            warning.AddComponent<DefaultState>().state = "Warning";
            BossesC.Damager(warning, "Spears", 8, i == 0 ? new Vector2(2f, 16f) : new Vector2(2f, 3f));
            anim.AddStateBehaviour("Warning", new HitFrames("Warning", 0.5f) { next = "Spears" });
            anim.AddStateBehaviour("Spears", new HitFrames("Spears", 0.5f, "Spears"));
            anim.AddStateBehaviour("Spears", new ActiveFalse());
            return warning;
        }));
        GunnerVelocity spell1 = BossesC.Gunner<GunnerVelocity>(go, "GunnerSpearSpell1", spear);
        spell1.shootAngle = -90;
        spell1.raycastAccurate = 1;
        Build.Set(ai, "gunnerSpearSpell1", spell1);
        GameObject idle = Build.Child(go, "IdleSprite");
        idle.AddComponent<Animator>();
        Build.Set(ai, "idleSpriteRenderer", idle.AddComponent<SpriteRenderer>());
        Build.Set(ai, "missSpriteRenderer", Build.Child(go, "MissSprite").AddComponent<SpriteRenderer>());
        Build.Set(ai, "missSprites", Build.Placeholders<Sprite>("missSprites", 4));
    }

    /// <summary>Sans's moving platform, also spawnable alone; MoveTo(speed, width, distance) sends it.</summary>
    public static void AISansPlatform(Component c)
    {
        BossesC.SansPlatformParts(BossesC.Common<AISansPlatform>(c, 1, false));
    }

    /// <summary>Sans's blaster, also spawnable alone; MoveTo(left) sends it to a side, its attack fires the beam.</summary>
    public static void AISansGb(Component c)
    {
        BossesC.SansGbParts(BossesC.Common<AISansGb>(c, 1, false));
    }

    /// <summary>Kira's summon (also spawnable alone): it rushes at the player and drops bombs; no hit hurts it.</summary>
    public static void AISheerHeartAttack(Component c)
    {
        BossesC.SheerHeartAttackParts(BossesC.Common<AISheerHeartAttack>(c, 100, false));
    }

    /// <summary>
    /// Arcade step 3 (stage 34). HP and attack from the arcade's values (600 and 6, as ArcadeUI's
    /// step sets them when no arcade run did). Its spell guards: hits drain its MP (BossMP) until 0.
    /// </summary>
    public static void AITomiokaGiyuu(Component c)
    {
        BossesA.ArcadeStep(600, 6);
        AITomiokaGiyuu ai = BossesC.Common<AITomiokaGiyuu>(c, 0);
        GameObject go = ai.gameObject;
        Build.Set(ai, "hpAudio", Build.Placeholders<AudioClip>("hpAudio", 4));
        Build.Set(ai, "bossMP", BossesC.BossMP(go, 50, 50, 0));
        Build.Set(ai, "attackDamager", BossesC.TriggerKnockback(go, "AttackDamager", new Vector2(3f, 2f)));
        Build.Set(ai, "moveAttackDamager", BossesC.Damager(go, "MoveAttackDamager", 6, new Vector2(3f, 2f)));
        Build.Set(ai, "spell1Damager", BossesC.Damager(go, "Spell1Damager", 9, new Vector2(4f, 3f)));
        Build.Set(ai, "jumpAttackDamager", BossesC.TriggerKnockback(go, "JumpAttackDamager", new Vector2(3f, 3f)));
        // the counter's dash, the cut up close, the cut beside the player, the strike there and its landing
        BossesC.Hits(ai, 1f, "AttackDamager", "Attack");
        BossesC.Hits(ai, 0.5f, "MoveAttackDamager", "MoveAttack");
        BossesC.Hits(ai, 0.5f, "Spell1Damager", "Spell1");
        BossesC.Hits(ai, 0.5f, "JumpAttackDamager", "JumpAttack", "JumpAttack_1");
        ai.guardEffect = Prefabs.GunnerPosition(go, "GuardEffect", Prefabs.Effect("GuardEffect"), 1f, startAmount: 5);
    }

    /// <summary>
    /// Stage 17. Its intro walks 10 units ahead (spawn at x 12 to end at 22); its spell runs along
    /// ten points and breaks the six bricks of the arena (scene objects at brickV2).
    /// </summary>
    public static void AIVanillaIce(Component c)
    {
        AIVanillaIce ai = BossesC.Common<AIVanillaIce>(c, 800);
        GameObject go = ai.gameObject;
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 5));
        Damager attack = BossesC.Damager(go, "AttackDamager", 12, new Vector2(3f, 2f));
        DamagerKnockback knockback = attack.gameObject.AddComponent<DamagerKnockback>();
        knockback.dur = 0.3f;
        Build.Set(attack, "damagerKnockback", knockback);
        Build.Set(ai, "attackDamager", knockback);
        BossesC.Hits(ai, 0.5f, "AttackDamager", "Attack");
        BossesC.Damager(go, "MoveAttackDamager", 10, new Vector2(3f, 2f));
        BossesC.Damager(go, "SpellDamager", 15, new Vector2(3f, 3f));
        // the run across at the player; the way through the void (Move1: the spell's run along its points, the dives)
        BossesC.Hits(ai, 1f, "MoveAttackDamager", "MoveAttack");
        BossesC.Hits(ai, 4f, "SpellDamager", "Move1");
        ai.jumpAttackArt = BossesC.EffectDamager("JumpAttackArt", 12, new Vector2(3f, 20f));
        // the strike comes up at the floor's height: its point is 16 above the dive's bottom (20 below the jump)
        ai.jumpAttackArtPoint = Prefabs.Point(go, "JumpAttackArtPoint", 0f, 16f);
        ai.strikeArt = Prefabs.Effect("StrikeArt");
        ai.death2Effect = Prefabs.Effect("Death2Effect");
        ai.strikeSE = Build.Placeholder<AudioClip>("strikeSE");
        // the spell's path through the bricks at (24.5,10.5) (0.5,10.5) (5,0.5) (19.5,2.5) (12.5,0.5) (12.5,13.5)
        float[] xs = { 26f, 0.5f, 2f, 5f, 5f, 19.5f, 24f, 12.5f, 12.5f, 12.5f };
        float[] ys = { 10.5f, 10.5f, 4f, 4f, 0.5f, 2.5f, 4f, -2f, 14f, 4f };
        ai.spellPoint = Build.Many(10, i => Prefabs.WorldPoint("VanillaIceSpellPoint" + i, xs[i], ys[i]));
        Vector2[] bricks = { new Vector2(24.5f, 10.5f), new Vector2(0.5f, 10.5f), new Vector2(5f, 0.5f), new Vector2(19.5f, 2.5f), new Vector2(12.5f, 0.5f), new Vector2(12.5f, 13.5f) };
        ai.brick = Build.Many(6, i =>
        {
            GameObject brick = new GameObject("Brick" + i);
            brick.layer = 8;
            brick.transform.position = bricks[i];
            brick.AddComponent<SpriteRenderer>();
            brick.AddComponent<BoxCollider2D>();
            return brick;
        });
    }

    /// <summary>Stage 12. Below half HP its moves turn to the ranged and teleport forms (Animator float State 1).</summary>
    public static void AIWamuu(Component c)
    {
        AIWamuu ai = BossesC.Common<AIWamuu>(c, 800);
        GameObject go = ai.gameObject;
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 5));
        Build.Set(ai, "bossAction", Build.Placeholders<AudioClip>("bossAction", 1));
        Build.Set(ai, "attack1", BossesC.Knockback(go, "Attack1", 12, new Vector2(3f, 2f)));
        Build.Set(ai, "damagerMoveAttack", BossesC.Knockback(go, "DamagerMoveAttack", 10, new Vector2(3f, 2f)));
        Build.Set(ai, "damagerJumpAttack", BossesC.Knockback(go, "DamagerJumpAttack", 12, new Vector2(3f, 3f)));
        // the strikes (below half HP the air one and the straight one), the slide, the dive
        BossesC.Hits(ai, 0.5f, "Attack1", "Attack", "Attack1", "Attack2");
        BossesC.Hits(ai, 1f, "DamagerMoveAttack", "MoveAttack1");
        BossesC.Hits(ai, 0.5f, "DamagerJumpAttack", "JumpAttack1");
        GameObject wind = BossesC.Bullet("WindBlade", 6, 15);
        Build.Set(ai, "gunnerJumpAttack", Build.Many(2, i =>
        {
            GunnerVelocity g = BossesC.Gunner<GunnerVelocity>(go, "GunnerJumpAttack" + i, wind);
            g.shootAngleType = GunnerVelocity.ShootAngleType.Target;
            return g;
        }));
        GunnerVelocity jumpJump = BossesC.Gunner<GunnerVelocity>(go, "GunnerJumpJump", BossesC.Bullet("WindBall", 8, 12));
        jumpJump.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        jumpJump.angleDistance = 15;
        Build.Set(ai, "gunnerJumpJump", jumpJump);
        GunnerVelocity spell = BossesC.Gunner<GunnerVelocity>(go, "GunnerSpell", BossesC.Bullet("DivineSandstorm", 20, 10, new Vector2(4f, 4f)));
        Build.Set(ai, "gunnerSpell", spell);
    }

    /// <summary>
    /// Stage 5. It drives between three arena points (moveV2s), shoots, leaves oil (Combustible)
    /// and sets all the oil alight with its spell.
    /// </summary>
    public static void AIWheelOfFortune(Component c)
    {
        AIWheelOfFortune ai = BossesC.Common<AIWheelOfFortune>(c, 800);
        GameObject go = ai.gameObject;
        go.GetComponent<BoxCollider2D>().size = new Vector2(4f, 3f);
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 1));
        Build.Set(ai, "gunnerBullet", BossesC.Gunner<GunnerVelocity>(go, "GunnerBullet", BossesC.Bullet("WheelBullet", 5, 18)));
        GameObject oil = BossesC.Oil();
        GunnerVelocity gunnerOil = BossesC.Gunner<GunnerVelocity>(go, "GunnerOil", oil, -2f);
        gunnerOil.shootAngle = 180;
        Build.Set(ai, "gunnerOil", gunnerOil);
        GunnerVelocity gunnerOil1 = BossesC.Gunner<GunnerVelocity>(go, "GunnerOil1", oil, 1f, 1f);
        gunnerOil1.shootAngle = 60;
        gunnerOil1.raycastAccurate = 3;
        gunnerOil1.angleDistance = 20;
        Build.Set(ai, "gunnerOil1", gunnerOil1);
        ai.moveV2s = new[] { Prefabs.WorldPoint("WheelPoint0", 2f, 4f), Prefabs.WorldPoint("WheelPoint1", 12.5f, 4f), Prefabs.WorldPoint("WheelPoint2", 23f, 4f) };
    }

    /// <summary>
    /// Stage 11. Its frozen gas turns into turrets (WhiteAlbumGunner) that fire ice at the player;
    /// its shield (WhiteAlbumShield via DamagerBuff) turns the player's bullets into its own.
    /// </summary>
    public static void AIWhiteAlbum(Component c)
    {
        AIWhiteAlbum ai = BossesC.Common<AIWhiteAlbum>(c, 800);
        GameObject go = ai.gameObject;
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 3));
        Build.Set(ai, "bossAction", Build.Placeholders<AudioClip>("bossAction", 3));
        GameObject ice = BossesC.Bullet("IceBullet", 5, 15);
        Build.Set(ai, "gunnerfrozenGas", Build.Many(2, i => BossesC.Gunner<GunnerVelocity>(go, "GunnerFrozenGas" + i, BossesC.FrozenGas("FrozenGas" + i, ice, i == 0 ? 6 : 10))));
        Build.Set(ai, "moveAttackDmg", Build.Many(2, i =>
        {
            Damager d = BossesC.Damager(go, "MoveAttackDmg" + i, i == 0 ? 10 : 14, new Vector2(3f, 2f), true);
            d.gameObject.SetActive(i == 0);
            return d.gameObject;
        }));
        DamagerBuff shieldBuff = Build.Child(go, "ShieldBuff").AddComponent<DamagerBuff>();
        Build.Set(shieldBuff, "buffGo", BossesC.Shield(ice));
        Build.Set(ai, "shieldBuff", shieldBuff);
        Build.Set(ai, "gunnerIceWave", BossesC.Gunner<GunnerVelocity>(go, "GunnerIceWave", BossesC.Bullet("IceWave", 8, 0, new Vector2(1f, 3f))));
        Build.Set(ai, "dashDamager", BossesC.Damager(go, "DashDamager", 8, new Vector2(2f, 2f), true));
    }

    /// <summary>A frozen-gas turret of AIWhiteAlbum alone: AnimFire shoots ice at the player.</summary>
    public static void WhiteAlbumGunner(Component c)
    {
        GunnerVelocity aim = BossesC.Gunner<GunnerVelocity>(c.gameObject, "GunnerIce", BossesC.Bullet("IceBullet", 5, 15), 0f);
        aim.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(c, "gunnerVelocity", aim);
    }

    /// <summary>AIWhiteAlbum's shield alone: bullets touching it come back as ice.</summary>
    public static void WhiteAlbumShield(Component c)
    {
        BoxCollider2D box = c.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(3f, 3f);
        Build.Set(c, "gunnerBullet", Prefabs.GunnerPosition(c.gameObject, "GunnerBullet", BossesC.Bullet("IceBullet", 5, 15), startAmount: 5));
    }

    /// <summary>
    /// Stage 1. Below half HP its MP (BossMP) fills up; full MP casts the spell that spawns slimes
    /// (AIYellowTemperanceSlimer); during the spell hits drain MP instead of HP.
    /// </summary>
    public static void AIYellowTemperance(Component c)
    {
        AIYellowTemperance ai = BossesC.Common<AIYellowTemperance>(c, 800);
        GameObject go = ai.gameObject;
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 3));
        Build.Set(ai, "bossAction", Build.Placeholders<AudioClip>("bossAction", 1));
        Build.Set(ai, "bossMP", BossesC.BossMP(go, 100, 0, 4));
        GameObject slime = BossesC.Bullet("SlimeBall", 5, 12);
        GunnerVelocity attack = BossesC.Gunner<GunnerVelocity>(go, "GunnerAttack", slime);
        attack.raycastAccurate = 3;
        attack.angleDistance = 10;
        Build.Set(ai, "gunnerAttack", attack);
        Build.Set(ai, "damagerMoveAttack", Build.Many(2, i => BossesC.Knockback(go, "DamagerMoveAttack" + i, 8 + 4 * i, new Vector2(3f, 2f))));
        // one move attack clip per form (float State 0, then 1 from the phase change on), each with its hit area
        ai.GetComponent<Animator>().AddStateBehaviour("MoveAttack", new HitFrames("MoveAttack", 0.5f, "DamagerMoveAttack0", "DamagerMoveAttack1")
            { next = null, form = () => (int)Build.Get(ai, "currentState") });
        GunnerVelocity jumpAttack = BossesC.Gunner<GunnerVelocity>(go, "GunnerJumpAttack", slime, 0f, -1f);
        jumpAttack.shootAngle = -90;
        jumpAttack.raycastAccurate = 3;
        jumpAttack.angleDistance = 20;
        Build.Set(ai, "gunnerJumpAttack", jumpAttack);
        Build.Set(ai, "gunnerSpell", Prefabs.GunnerPosition(go, "GunnerSpell", BossesC.AIPrefab<AIYellowTemperanceSlimer>("YellowTemperanceSlimer", 20, BossesC.SlimerParts), 0f, 0f, startAmount: 5));
    }

    /// <summary>The yellow slime of AIYellowTemperance's spell, also spawnable alone: it hops about and bites.</summary>
    public static void AIYellowTemperanceSlimer(Component c)
    {
        BossesC.SlimerParts(BossesC.Common<AIYellowTemperanceSlimer>(c, 20, false));
    }

    /// <summary>
    /// Stage 15, the mid-boss: below half HP it summons AISheerHeartAttack; its death (no victory)
    /// makes it run off, shows the go-ahead sign and opens the wall (MapColliderV).
    /// </summary>
    public static void AIYoshikageKira(Component c)
    {
        AIYoshikageKira ai = BossesC.Common<AIYoshikageKira>(c, 600);
        GameObject go = ai.gameObject;
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 5));
        // the punches, the grab and the counter reach 2.5 ahead: it stops 2 short of the player for them
        Build.Set(ai, "damagerAttack", BossesC.Damager(go, "DamagerAttack", 10, new Vector2(3f, 2f), forward: 1f));
        GunnerVelocity moveAttack = BossesC.Gunner<GunnerVelocity>(go, "GunnerMoveAttack", BossesC.Bomb("KiraBombCoin"));
        Build.Set(ai, "gunnerMoveAttack", moveAttack);
        Damager jumpAttack = BossesC.Damager(go, "DamagerJumpAttack", 5, new Vector2(3f, 2f), forward: 1f);
        DamagerCatch jumpAttackCatch = jumpAttack.gameObject.AddComponent<DamagerCatch>();
        Build.Set(jumpAttack, "damagerCatch", jumpAttackCatch);
        Build.Set(ai, "jumpAttackCatch", jumpAttackCatch);
        Build.Set(ai, "gunnerBomb", Prefabs.GunnerPosition(go, "GunnerBomb", BossesC.EffectDamager("KiraExplosion", 15, new Vector2(3f, 3f)), startAmount: 5));
        Build.Set(ai, "damagerJumpJump", BossesC.Knockback(go, "DamagerJumpJump", 12, new Vector2(3f, 2f), 1f));
        // the strikes, the grab, the counter
        BossesC.Hits(ai, 1f, "DamagerAttack", "Attack");
        BossesC.Hits(ai, 0.5f, "DamagerJumpAttack", "JumpAttack");
        BossesC.Hits(ai, 0.5f, "DamagerJumpJump", "JumpJump1");
        Build.Set(ai, "sheerHeartAttack", BossesC.AIPrefab<AISheerHeartAttack>("SheerHeartAttack", 100, BossesC.SheerHeartAttackParts));
        BossesC.WayOn(ai);
    }
}

/// <summary>What the builders of Spawns A..Y share: the parts every AI prefab holds, enemy hit areas, bullets, gunners, the MP bar.</summary>
public static class BossesC
{
    public const int EnemyLayer = 10;   // Player2: what the player's damagers hit
    public const int PlayerLayer = 9;   // Player1: what the enemies' damagers hit

    /// <summary>
    /// The parts every AI prefab holds: enemy layer, tag "AI", sprite, a 2x2 box (the player's hit
    /// areas find it), the Animator, the HP bar, an empty buff list and maxHP.
    /// </summary>
    public static T Common<T>(Component c, int maxHP, bool slider = true) where T : AI
    {
        T ai = (T)c;
        GameObject go = c.gameObject;
        go.layer = EnemyLayer;
        go.tag = "AI";
        if (go.GetComponent<SpriteRenderer>() == null) go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(2f, 2f);
        if (go.GetComponent<Animator>() == null) go.AddComponent<Animator>();
        ai.MaximumHP = maxHP;
        ai.buffs = new List<Buff>();
        if (slider && ai.hpSlider == null) ai.hpSlider = Prefabs.Slider(go, "HPSlider", 0);
        return ai;
    }

    /// <summary>
    /// A hit area of the enemy side (hits the player's layer), off until its clip turns it on unless
    /// on; a named one is a child, its centre forward units ahead of its owner (mirrored when it turns).
    /// </summary>
    public static Damager Damager(GameObject parent, string name, int damage, Vector2 size, bool on = false, float forward = 0f)
    {
        GameObject go = name == null ? parent : Build.Child(parent, name);
        if (name != null) go.transform.localPosition = new Vector3(forward, 0f, 0f);
        Damager d = go.AddComponent<Damager>();
        d.size = size;
        d.Layers = 1 << PlayerLayer;
        d.damage = damage;
        d.attacker = parent.transform;
        d.enabled = on;
        return d;
    }

    /// <summary>
    /// The clips of c's attack states (HitFrames): each turns the hit area (child by name) on for
    /// length s. They stay in their state at the end: a boss's way back to Idle, its next decision,
    /// is the typed `state &lt;AI&gt; Idle`, as for all its other clips.
    /// </summary>
    public static void Hits(Component c, float length, string damager, params string[] states)
    {
        foreach (string state in states)
            c.GetComponent<Animator>().AddStateBehaviour(state, new HitFrames(state, length, damager) { next = null });
    }

    /// <summary>
    /// The way on past a mid-boss (Anubis, Kira), objects of the scene: the wall at the arena's right
    /// end (MapColliderV, that its death takes away) and the go-ahead sign beyond it (shown then).
    /// </summary>
    public static void WayOn(AI ai)
    {
        GameObject wall = new GameObject("MapColliderV");
        wall.layer = 8;
        wall.transform.position = new Vector3(25.5f, 10f, 0f);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1f, 30f);
        Build.Set(ai, "MapColliderV", wall);
        Build.Set(ai, "goAhead", Build.Spawn(typeof(GoAhead), new Vector3(27f, 4f, 0f)));
    }

    /// <summary>A projectile of the enemy side: flies at speed, its damager hits the player once and ends it.</summary>
    public static GameObject Bullet(string name, int damage, int speed = 15, Vector2? size = null)
    {
        BulletVelocity bullet = Prefabs.Flyer(name, speed);
        GameObject go = bullet.gameObject;
        Damager d = Damager(go, null, damage, size ?? new Vector2(1f, 1f), true);
        Build.Set(d, "bulletUnit", go.AddComponent<BulletUnit>());
        Build.Fill(bullet, 0);
        return Prefabs.Prefab(go);
    }

    /// <summary>A gunner at (x, y) from its owner, shooting at angle (degrees, mirrored when facing left).</summary>
    public static T Gunner<T>(GameObject parent, string name, GameObject prefab, float x = 1f, float y = 0f, int angle = 0) where T : GunnerVelocity
    {
        T gunner = Build.Child(parent, name).AddComponent<T>();
        gunner.transform.localPosition = new Vector3(x, y, 0f);
        gunner.shootPoint = gunner.transform;
        gunner.shootAngle = angle;
        gunner.objectPooler = Prefabs.Pool(gunner.gameObject, name + "Pooler", prefab, 5);
        return gunner;
    }

    /// <summary>A boss's MP bar (BossMP on a child, with its UISlider of type 1), regen per second.</summary>
    public static BossMP BossMP(GameObject parent, int max, int start, int regen)
    {
        BossMP mp = Build.Child(parent, "BossMP").AddComponent<BossMP>();
        Build.Set(mp, "MaximumMP", max);
        Build.Set(mp, "CurrentMP", start);
        Build.Set(mp, "mpRegen", regen);
        Build.Set(mp, "mpSlider", Prefabs.Slider(mp.gameObject, "MPSlider", 1));
        return mp;
    }

    /// <summary>A hit area with a knockback (DamagerKnockback, direction set by the AI), off until its clip.</summary>
    public static DamagerKnockback Knockback(GameObject parent, string name, int damage, Vector2 size, float forward = 0f)
    {
        Damager d = Damager(parent, name, damage, size, forward: forward);
        DamagerKnockback knockback = d.gameObject.AddComponent<DamagerKnockback>();
        knockback.dur = 0.3f;
        knockback.knockback = new Vector2(10f, 5f);
        Build.Set(d, "damagerKnockback", knockback);
        return knockback;
    }

    /// <summary>
    /// A trigger hit area (DamagerTriggerKnockback: hits the player's layer as it comes to overlap
    /// it), damage set by InitKnockback; its object is off until its clip turns it on (Hits).
    /// </summary>
    public static DamagerTriggerKnockback TriggerKnockback(GameObject parent, string name, Vector2 size)
    {
        GameObject go = Build.Child(parent, name, false);
        Props.Trigger(go, size);
        return go.AddComponent<DamagerTriggerKnockback>();
    }

    /// <summary>An effect whose hit area is on while it is shown (an explosion, a falling strike).</summary>
    public static GameObject EffectDamager(string name, int damage, Vector2 size)
    {
        GameObject go = Build.Root(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        Damager(go, null, damage, size, true);
        return Prefabs.Prefab(go);
    }

    /// <summary>The root of an AI prefab, set up as Build.Spawn sets up every AI.</summary>
    public static T AIPrefab<T>(string name, int maxHP) where T : AI
    {
        GameObject go = Build.Root(name);
        T ai = go.AddComponent<T>();
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(2f, 2f);
        go.AddComponent<Animator>().AddStateBehaviour("Idle", new AIAutoDecision());
        return Common<T>(ai, maxHP, false);
    }

    /// <summary>An AI prefab: its root as above, its parts set by parts, the rest filled.</summary>
    public static GameObject AIPrefab<T>(string name, int maxHP, System.Action<T> parts) where T : AI
    {
        T ai = AIPrefab<T>(name, maxHP);
        parts(ai);
        Build.Fill(ai);
        return Prefabs.Prefab(ai.gameObject);
    }

    /// <summary>Sans's platform: a thin solid box on the Platforms layer (the root's), its sprite and the catcher area riding the player along.</summary>
    public static void SansPlatformParts(AISansPlatform ai)
    {
        GameObject go = ai.gameObject;
        go.layer = 8;
        go.tag = "Untagged";
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        box.isTrigger = false;
        box.size = new Vector2(2f, 0.2f);
        Build.Set(ai, "box", box);
        Build.Set(ai, "sprite", Build.Child(go, "Sprite").AddComponent<SpriteRenderer>());
        GameObject catcher = Prefabs.Point(go, "PlatformCatcher", 0f, 0.35f).gameObject;
        BoxCollider2D area = catcher.AddComponent<BoxCollider2D>();
        area.isTrigger = true;
        area.size = new Vector2(2f, 0.5f);
        Build.Set(ai, "platformCatcher", catcher.AddComponent<AreaPlatformCatcher>());
        // it moves from the start, with no intro
        ai.sleep = false;
        ai.DecAction = true;
    }

    /// <summary>
    /// Sans's blaster: out of the player's reach (Default layer), its beam a hit area the attack clip
    /// turns on: across the arena from its side (it faces the arena when it gets there), or down to
    /// the floor from y 11.
    /// </summary>
    public static void SansGbParts(AISansGb ai, bool down = false)
    {
        GameObject go = ai.gameObject;
        go.layer = 0;
        go.tag = "Untagged";
        Build.Set(ai, "attackSE", Build.Placeholder<AudioClip>("attackSE"));
        Damager beam = Damager(go, "Beam", 10, down ? new Vector2(2f, 16f) : new Vector2(25f, 2f), forward: down ? 0f : 12.5f);
        if (down) beam.transform.localPosition = new Vector3(0f, -8f, 0f);
        beam.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Hits(ai, 1f, "Beam", "Attack");
        ai.sleep = false;
        ai.DecAction = true;
    }

    /// <summary>Kira's bomb tank: its bomb explodes where it stands.</summary>
    public static void SheerHeartAttackParts(AISheerHeartAttack ai)
    {
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", 2));
        Build.Set(ai, "gunnerBomb", Prefabs.GunnerPosition(ai.gameObject, "GunnerBomb", EffectDamager("SheerHeartAttackExplosion", 15, new Vector2(3f, 3f)), startAmount: 5));
        Damager(ai.gameObject, "BodyDamager", 5, new Vector2(1f, 1f), true);
    }

    /// <summary>Yellow Temperance's slime: it bites on landing; put back in the pool on death.</summary>
    public static void SlimerParts(AIYellowTemperanceSlimer ai)
    {
        ai.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        Damager(ai.gameObject, "BiteDamager", 4, new Vector2(1.5f, 1f), true);
    }

    /// <summary>The flame the Rockman drops (AIAvdolFireCandle): it follows the player and fires every 2 s.</summary>
    public static GameObject FireCandle()
    {
        return AIPrefab<AIAvdolFireCandle>("RockFireCandle", 1, ai =>
        {
            ai.gameObject.layer = 0;
            Build.Set(ai, "damager", Damager(ai.gameObject, "Damager", 6, new Vector2(1f, 1f), true));
            Build.Set(ai, "gunnerFireCandleArtistic", Prefabs.GunnerPosition(ai.gameObject, "GunnerArtistic", EffectDamager("FireCandleArtistic", 6, new Vector2(2f, 2f)), startAmount: 5));
        });
    }

    /// <summary>Oil shot out by the wheel: it lies where it stops until the spell sets it alight (Combustible).</summary>
    public static GameObject Oil()
    {
        GameObject go = Build.Root("Oil", "Bullet");
        go.AddComponent<SpriteRenderer>();
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 3f;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        BulletVelocity bullet = go.AddComponent<BulletVelocity>();
        bullet.Speed = 8;
        Build.Fill(bullet, 0);
        Combustible combustible = go.AddComponent<Combustible>();
        combustible.flame = EffectDamager("OilFlame", 8, new Vector2(2f, 2f));
        return Prefabs.Prefab(go);
    }

    /// <summary>A frozen-gas cloud: it flies out slowly; its animation fires ice at the player (WhiteAlbumGunner.AnimFire).</summary>
    public static GameObject FrozenGas(string name, GameObject ice, int damage)
    {
        BulletVelocity bullet = Prefabs.Flyer(name, 4);
        GameObject go = bullet.gameObject;
        Build.Fill(bullet, 0);
        Damager(go, null, damage, new Vector2(1.5f, 1.5f), true);
        WhiteAlbumGunner gunner = go.AddComponent<WhiteAlbumGunner>();
        GunnerVelocity aim = Gunner<GunnerVelocity>(go, "GunnerIce", ice, 0f);
        aim.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(gunner, "gunnerVelocity", aim);
        return Prefabs.Prefab(go);
    }

    /// <summary>
    /// White Album's shield (DamagerBuff's buffGo, parented to the boss): a trigger that takes the
    /// bullets (tag "Bullet") touching it and fires ice from their place.
    /// </summary>
    public static GameObject Shield(GameObject ice)
    {
        GameObject go = Build.Root("WhiteAlbumShield");
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(3f, 3f);
        WhiteAlbumShield shield = go.AddComponent<WhiteAlbumShield>();
        Build.Set(shield, "gunnerBullet", Prefabs.GunnerPosition(go, "GunnerBullet", ice, startAmount: 5));
        return Prefabs.Prefab(go);
    }

    /// <summary>Kira's coin bomb: thrown in an arc, it explodes on the player.</summary>
    public static GameObject Bomb(string name)
    {
        GameObject go = Bullet(name, 10, 12);
        go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        go.GetComponent<Rigidbody2D>().gravityScale = 2f;
        return go;
    }

    /// <summary>A harmless flying sprite (the orbs a beaten Rockman bursts into).</summary>
    public static GameObject Orb(string name)
    {
        GameObject go = Build.Root(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BulletVelocity orb = go.AddComponent<BulletVelocity>();
        orb.Speed = 8;
        Build.Fill(orb, 0);
        return Prefabs.Prefab(go);
    }

}
