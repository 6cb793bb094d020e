// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using UnityEngine;

/// <summary>
/// `spawn` builders of the bosses and enemies A..H (AIAnubis .. AIHangedMan) and their summons: each
/// takes the new AI while its object is inactive (Build.Spawn has already put it on the enemy layer,
/// tagged "AI", with sprite, box and an Animator whose Idle runs AIAutoDecision) and sets what its
/// prefab would hold. Arena points are those of a 0..25 arena with the floor's units at y 4.
/// </summary>
public static partial class Spawns
{
    // ---------- stage bosses ----------

    /// <summary>Stage 7's first boss: melee, a pillar from a hide point, jump shots; its death opens the way on.</summary>
    public static void AIAnubis(Component c)
    {
        AIAnubis ai = BossesA.Boss<AIAnubis>(c, 200, 5);
        GameObject go = c.gameObject;
        // as wide as its points are apart: the one picked (the first whose x + 1.5 is past the player) stands on the player
        Build.Set(ai, "moveAttackGO", BossesC.EffectDamager("AnubisPillar", 15, new Vector2(4.2f, 6f)));
        // the swings (chained once up close) and the landing of the spell's leap onto the player
        BossesC.Damager(go, "DamagerAttack", 10, new Vector2(3f, 2f), forward: 1f);
        BossesC.Hits(ai, 0.5f, "DamagerAttack", "Attack", "Spell1");
        // six ground points by ascending x, then the hide point [6]
        ai.moveAttackPoints = new Transform[7];
        for (int i = 0; i < 6; i++) ai.moveAttackPoints[i] = Prefabs.WorldPoint("AnubisPoint" + i, 2f + 4.2f * i, 4f);
        ai.moveAttackPoints[6] = Prefabs.WorldPoint("AnubisHide", 12.5f, 20f);
        Build.Set(ai, "gunnerJumpAttack", BossesC.Gunner<GunnerVelocity>(go, "GunnerJumpAttack", BossesC.Bullet("AnubisWave", 10), angle: -45));
        BossesC.WayOn(ai);
    }

    /// <summary>Stage 7's boss: sword and shots, a frontal shield in the move attack, a two-way spell.</summary>
    public static void AIAnubisPolnareff(Component c)
    {
        AIAnubisPolnareff ai = BossesA.Boss<AIAnubisPolnareff>(c, 400, 4);
        GameObject go = c.gameObject;
        Build.Set(ai, "sliderAnim", ai.hpSlider.animator);
        GameObject jj = Build.Child(go, "DamagerJumpJump");
        BossesC.Damager(jj, null, 12, new Vector2(3f, 2f));
        Build.Set(ai, "damagerKnockback", jj.AddComponent<DamagerKnockback>());
        Build.Set(ai, "gunnerAttack", BossesC.Gunner<GunnerVelocity>(go, "GunnerAttack", BossesC.Bullet("SwordWave", 10), angle: 0));
        Build.Set(ai, "damagerAttack1", BossesC.Damager(go, "DamagerAttack1", 8, new Vector2(3f, 2f)));
        BossesC.Hits(ai, 1f, "DamagerAttack1", "Attack1");
        BossesC.Hits(ai, 0.5f, "DamagerJumpJump", "JumpJump2");   // the second hop of the dash
        Build.Set(ai, "gunnerJumpAttack1", BossesC.Gunner<GunnerVelocity>(go, "GunnerJumpAttack1", BossesC.Bullet("SwordWaveDown", 10), angle: -45));
    }

    /// <summary>Stage 0's boss: fireballs, fire candles that chase the player, the ankh spell from half HP.</summary>
    public static void AIAvdol(Component c)
    {
        AIAvdol ai = BossesA.Boss<AIAvdol>(c, 300, 3);
        GameObject go = c.gameObject;
        Build.Set(ai, "bossAction", Build.Placeholders<AudioClip>("bossAction", 5));
        Build.Set(ai, "josGO", Build.Child(go, "Jos"));
        Build.Set(ai, "gunnerFireBall", BossesC.Gunner<GunnerVelocity>(go, "GunnerFireBall", BossesC.Bullet("FireBall", 10), angle: 0));
        Build.Set(ai, "gunnerFireCandle", Prefabs.GunnerPosition(go, "GunnerFireCandle", BossesA.FireCandle(), startAmount: 5));
        Build.Set(ai, "gunnerFireAnkh", BossesC.Gunner<GunnerVelocity>(go, "GunnerFireAnkh", BossesC.Bullet("FireAnkh", 15), angle: -90));
        // 2 the centre high up, 0/1 and 3/4 the sides, 5 -> 6 the way down at the end
        float[,] at = { { 3f, 10f }, { 22f, 10f }, { 12.5f, 11f }, { 2f, 6f }, { 23f, 6f }, { 12.5f, 16f }, { 12.5f, 4f } };
        ai.spellPoints = Build.Many(7, i => Prefabs.WorldPoint("AvdolSpellPoint" + i, at[i, 0], at[i, 1]));
        ai.fireRedHot = BossesC.EffectDamager("FireRedHot", 5, new Vector2(3f, 2f));
    }

    /// <summary>Stage 6's boss: hides as a puppet until hurt, then jump attacks, shots and the fire spell.</summary>
    public static void AIEbonyDevil(Component c)
    {
        AIEbonyDevil ai = BossesA.Boss<AIEbonyDevil>(c, 300, 2);
        GameObject go = c.gameObject;
        Build.Set(ai, "bossAction", Build.Placeholders<AudioClip>("bossAction", 2));
        GunnerVelocity jj = BossesC.Gunner<GunnerVelocity>(go, "GunnerJumpJump", BossesC.Bullet("Razor", 8), angle: -60);
        jj.angleDistance = 10;
        Build.Set(ai, "gunnerJumpJump", jj);
        // the strike after its hop, the dash, the dive at the player
        BossesC.Damager(go, "DamagerAttack", 8, new Vector2(2f, 2f));
        BossesC.Hits(ai, 1f, "DamagerAttack", "Attack", "MoveAttack", "JumpAttack");
        // the doll it takes over: 3 units ahead on the floor
        ai.puppet = new GameObject("Puppet");
        ai.puppet.AddComponent<SpriteRenderer>();
        ai.puppet.transform.position = go.transform.position + new Vector3(3f, 0f, 0f);
        // 0 -> 1 the way in (1 is the puppet), 2 the spell's start high up, 3 its turn, back to 0
        Vector3 p = ai.puppet.transform.position;
        ai.point = new[]
        {
            Prefabs.WorldPoint("EbonyPoint0", 2f, 4f),
            Prefabs.WorldPoint("EbonyPoint1", p.x, p.y),
            Prefabs.WorldPoint("EbonyPoint2", 23f, 12f),
            Prefabs.WorldPoint("EbonyPoint3", 2f, 12f),
        };
    }

    /// <summary>Stage 4's boss: walks and shoots, summons candles, and from half HP switches the map and wakes the eye.</summary>
    public static void AIEnya(Component c)
    {
        AIEnya ai = BossesA.Boss<AIEnya>(c, 300, 5);
        GameObject go = c.gameObject;
        GunnerVelocity moveAttack = BossesC.Gunner<GunnerVelocity>(go, "GunnerMoveAttack", BossesC.Bullet("Fog", 8), angle: 0);
        moveAttack.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(ai, "gunnerMoveAttack", moveAttack);
        Build.Set(ai, "gunnerSummon", Prefabs.Summon(go, "GunnerSummon", BossesA.Candle()));
        Build.Set(ai, "damagerJumpJumpAttack", BossesC.Damager(go, "DamagerJumpJump", 10, new Vector2(3f, 2f)));
        BossesC.Hits(ai, 1f, "DamagerJumpJump", "JumpJump");
        // the stage's tilemap animator (its "On" state is the map of the second half)
        GameObject map = new GameObject("EnyaTilemap");
        Build.Set(ai, "tilemap", map.AddComponent<Animator>());
        // the cloud comes from off screen on the right and flies left
        Build.Set(ai, "gunnerCloud", BossesC.Gunner<GunnerVelocity>(go, "GunnerCloud", BossesC.Bullet("Cloud", 8), angle: 180));
        Build.Set(ai, "aIEye", BossesA.Eye(new Vector2(12.5f, 12f)));
    }

    /// <summary>Stage 13's boss: every decision is its spell, which calls its summon onto the screen.</summary>
    public static void AIFugo(Component c)
    {
        AIFugo ai = BossesA.Boss<AIFugo>(c, 1000, 4);
        GameObject go = c.gameObject;
        Damager attack = BossesC.Damager(go, "DamagerAttack", 5, new Vector2(3f, 2f));
        Build.Set(ai, "attackDamager", attack);
        attack.buff = BossesA.Haze(attack.gameObject);
        Build.Set(ai, "attackHaze", attack.buff);
        DamagerTriggerKnockback move = BossesC.TriggerKnockback(go, "DamagerMoveAttack", new Vector2(4f, 2f));
        Build.Set(ai, "moveAttackDamager", move);
        // the trigger damager has no buff of its own: the haze sits beside it for the clip
        Build.Set(ai, "moveAttackHaze", BossesA.Haze(move.gameObject));
        Build.Set(ai, "jumpJumpDamager", BossesC.Damager(go, "DamagerJumpJump", 15, new Vector2(3f, 3f)));
        BossesC.Hits(ai, 1f, "DamagerAttack", "Attack");
        BossesC.Hits(ai, 1f, "DamagerMoveAttack", "MoveAttack");
        BossesC.Hits(ai, 0.5f, "DamagerJumpJump", "JumpJump");
        ObjectPooler pool = Build.Child(go, "FogPooler").AddComponent<ObjectPooler>();
        Build.Set(pool, "prefab", BossesA.Fog());
        Build.Set(pool, "startAmount", 3);
        Build.Set(ai, "jumpJumpPooler", pool);
        Build.Set(ai, "summonSE", Build.Placeholder<AudioClip>("summonSE"));
        Build.Set(ai, "summonCanvas", Prefabs.Effect("SummonCanvas"));
    }

    /// <summary>
    /// Stage 3's swordsman, the partner of AIHolHorse: it sleeps until Hol Horse is below half HP.
    /// Its partner is the AIHolHorse already there (or being built), else one spawned at (20, 4).
    /// </summary>
    public static void AIHangedMan(Component c)
    {
        AIHangedMan ai = BossesA.Boss<AIHangedMan>(c, 120, 4);
        GameObject go = c.gameObject;
        Build.Set(ai, "damagerAttack", BossesC.Damager(go, "DamagerAttack", 10, new Vector2(2f, 2f)));
        BossesC.Hits(ai, 0.5f, "DamagerAttack", "Attack");
        ai.sword = Prefabs.WorldPoint("HangedManSword", go.transform.position.x, go.transform.position.y);
        // mirror points along the arena, by ascending x; the sword strikes from the point's side
        ai.movePoints = Build.Many(5, i => Prefabs.WorldPoint("HangedManPoint" + i, 2f + 5.25f * i, 4f));
        ai.swordPoints = Build.Many(5, i => Prefabs.WorldPoint("HangedManSwordPoint" + i, 3.5f + 5.25f * i, 4f));

        AIHolHorse holHorse = null;
        foreach (GameObject other in Engine.AllGameObjects)
            // a prefab is active in itself but never in the scene; the one being built is not active yet
            if (other.GetComponent<AIHolHorse>() != null && (other.activeInHierarchy || !other.activeSelf)) holHorse = other.GetComponent<AIHolHorse>();
        if (holHorse == null) holHorse = (AIHolHorse)Build.Spawn(typeof(AIHolHorse), new Vector3(20f, 4f, 0f));
        Build.Set(ai, "holHorse", holHorse);
        if (Build.Get(holHorse, "hangedMan") as AIHangedMan == null) Build.Set(holHorse, "hangedMan", ai);
    }

    /// <summary>Arcade step 2's boss: three HP phases, blinks and teleports, and from 40% an MP gauge whose full charge is the move attack.</summary>
    public static void AICell(Component c)
    {
        BossesA.ArcadeStep(600, 6);
        AICell ai = BossesA.Boss<AICell>(c, 0, 5);
        GameObject go = c.gameObject;
        GunnerVelocityDmg gunner = BossesC.Gunner<GunnerVelocityDmg>(go, "GunnerAttack", BossesC.Bullet("KiBlast", 5), angle: 0);
        gunner.raycastAccurate = 3;
        gunner.angleDistance = 15;
        Build.Set(ai, "gunnerAttack", gunner);
        // the beam crosses the arena from the side it comes in at
        Build.Set(ai, "moveAttackDamager", BossesC.Damager(go, "DamagerMoveAttack", 10, new Vector2(25f, 3f), forward: 12.5f));
        BossesC.Hits(ai, 1f, "DamagerMoveAttack", "MoveAttack");
        Build.Set(ai, "jumpAttackDamager", BossesC.TriggerKnockback(go, "DamagerJumpAttack", new Vector2(3f, 3f)));
        Build.Set(ai, "jumpJumpDamager", BossesC.TriggerKnockback(go, "DamagerJumpJump", new Vector2(3f, 2f)));
        Build.Set(ai, "spellDamager", BossesC.TriggerKnockback(go, "DamagerSpell", new Vector2(3f, 2f)));
        // the slam (beside the player after the blink), the dash and its turn up, the spell's run past the player
        BossesC.Hits(ai, 0.5f, "DamagerJumpAttack", "JumpAttack", "JumpAttack_1");
        BossesC.Hits(ai, 1f, "DamagerJumpJump", "JumpJump", "JumpJump_1");
        BossesC.Hits(ai, 0.5f, "DamagerSpell", "Spell_1");
        Build.Set(ai, "bossMP", BossesC.BossMP(go, 100, 0, 4));
    }

    /// <summary>
    /// Arcade step 1's boss: parries strong frontal hits (its prefab sets beParry), and from half HP
    /// its spell drops shots from the sky. `block` stays off: no state in the code says when it is raised.
    /// </summary>
    public static void AICrucibleKnight(Component c)
    {
        BossesA.ArcadeStep(500, 5);
        AICrucibleKnight ai = BossesA.Boss<AICrucibleKnight>(c, 0, 7);
        GameObject go = c.gameObject;
        Build.Set(ai, "beParry", true);
        Build.Set(ai, "gunnerAttack", BossesC.Gunner<GunnerVelocity>(go, "GunnerAttack", BossesC.Bullet("FireWave", 10), angle: 0));
        Build.Set(ai, "damagerFire", BossesC.TriggerKnockback(go, "DamagerFire", new Vector2(3f, 2f)));
        Build.Set(ai, "damagerMoveAttack", BossesC.TriggerKnockback(go, "DamagerMoveAttack", new Vector2(3f, 2f)));
        Build.Set(ai, "damagerJumpAttack", BossesC.Damager(go, "DamagerJumpAttack", 10, new Vector2(3f, 2f)));
        Build.Set(ai, "guardEffect", Prefabs.GunnerPosition(go, "GuardEffect", Prefabs.Effect("GuardEffect"), startAmount: 5));
        Build.Set(ai, "damagerJumpJump", BossesC.TriggerKnockback(go, "DamagerJumpJump", new Vector2(3f, 2f)));
        // the fire up close, the strike after the rush, the jump attack and the parry's counter, the dash
        BossesC.Hits(ai, 0.5f, "DamagerFire", "Attack");
        BossesC.Hits(ai, 0.5f, "DamagerMoveAttack", "MoveAttack_1");
        BossesC.Hits(ai, 0.5f, "DamagerJumpAttack", "JumpAttack", "JumpAttack_1");
        BossesC.Hits(ai, 0.5f, "DamagerJumpJump", "JumpJump");
        Build.Set(ai, "gunnerSpell", BossesC.Gunner<GunnerVelocityDmg>(go, "GunnerSpell", BossesC.Bullet("SkyShot", 5), angle: 90));
        Build.Set(ai, "aICrucibleKnightGunner", BossesA.SkyGunner());
    }

    // ---------- helpers and summons ----------

    /// <summary>Crucible Knight's sky gunner alone: each AnimFire event drops one aimed shot from y 16.</summary>
    public static void AICrucibleKnightGunner(Component c)
    {
        BossesA.SkyGunner((AICrucibleKnightGunner)c);
    }

    /// <summary>Avdol's fire candle: follows the player and sets a fire where it is every 2 s.</summary>
    public static void AIAvdolFireCandle(Component c)
    {
        BossesA.FireCandle((AIAvdolFireCandle)c);
    }

    /// <summary>Enya's candle: a jump or a rush at the player at each decision.</summary>
    public static void AICandle(Component c)
    {
        BossesA.Candle((AICandle)c);
    }

    /// <summary>Enya's eye: StartWork wakes it; each AnimFire shoots at the player.</summary>
    public static void AIEye(Component c)
    {
        BossesA.Eye((AIEye)c);
    }

    /// <summary>The boomerang arena's walker: it walks 30 units and is put away.</summary>
    public static void AIBoomerangEnemy(Component c)
    {
        BossesA.Enemy((AI)c, 10);
        BossesC.Damager(c.gameObject, "Damager", 10, new Vector2(1.5f, 2f), true);
    }

    /// <summary>The boomerang arena's box: it hops 3 right per decision and is put away after six.</summary>
    public static void AIBox(Component c)
    {
        BossesA.Enemy((AI)c, 10);
    }
}

/// <summary>What the builders of Spawns A..H share: boss parts and summons (hit areas, bullets and gunners are BossesC's; points, pools and effects Prefabs').</summary>
public static class BossesA
{
    public const int EnemyLayer = 10;   // Player2: what the player's damagers hit

    /// <summary>A boss: maximum HP (an Upgrade of its own may set it again), its HP bar, bossSE clips.</summary>
    public static T Boss<T>(Component c, int maxHP, int bossSE) where T : AI
    {
        T ai = (T)c;
        ai.MaximumHP = maxHP;
        ai.hpSlider = Prefabs.Slider(c.gameObject, "HPSlider", 5);
        Build.Set(ai, "bossSE", Build.Placeholders<AudioClip>("bossSE", bossSE));
        return ai;
    }

    /// <summary>The parts Build.Spawn gives every AI, for the ones built here as prefabs or children.</summary>
    public static void Enemy(AI ai, int maxHP)
    {
        GameObject go = ai.gameObject;
        go.layer = EnemyLayer;
        go.tag = "AI";
        if (go.GetComponent<SpriteRenderer>() == null) go.AddComponent<SpriteRenderer>();
        if (go.GetComponent<BoxCollider2D>() == null)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(2f, 2f);
        }
        Animator anim = go.GetComponent<Animator>();
        if (anim == null)
        {
            anim = go.AddComponent<Animator>();
            anim.AddStateBehaviour("Idle", new AIAutoDecision());
        }
        ai.MaximumHP = maxHP;
    }

    /// <summary>
    /// The arcade bosses read their HP and attack from what the arcade's step stored; spawned
    /// outside an arcade run (nothing stored yet) they get that step's values.
    /// </summary>
    public static void ArcadeStep(int hp, int atk)
    {
        if (TempData.GetArcBossHP() != 0) return;
        TempData.SetArcBossHP(hp);
        TempData.SetArcBossAtk(atk);
    }

    /// <summary>Fugo's haze: a buff its damager hands on (damage over time with its art).</summary>
    public static BuffHaze Haze(GameObject parent)
    {
        BuffHaze haze = parent.AddComponent<BuffHaze>();
        Build.Set(haze, "art", Prefabs.Effect("HazeArt"));
        return haze;
    }

    /// <summary>Fugo's fog from the pool: its damager hands on the haze it carries.</summary>
    public static GameObject Fog()
    {
        GameObject go = Build.Root("Fog");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        Damager d = BossesC.Damager(go, null, 0, new Vector2(4f, 3f), true);
        d.buff = Haze(go);
        return Prefabs.Prefab(go);
    }

    // ---------- summons ----------

    /// <summary>Avdol's candle prefab (AIAvdolFireCandle), handed out by his GunnerPosition.</summary>
    public static GameObject FireCandle()
    {
        GameObject go = Build.Root("AvdolFireCandle");
        FireCandle(go.AddComponent<AIAvdolFireCandle>());
        return Prefabs.Prefab(go);
    }

    public static void FireCandle(AIAvdolFireCandle candle)
    {
        Enemy(candle, 10);
        GameObject go = candle.gameObject;
        Build.Set(candle, "moveSpeed", 3f);
        Build.Set(candle, "gunnerFireCandleArtistic", Prefabs.GunnerPosition(go, "GunnerArtistic", BossesC.EffectDamager("FireCandleArtistic", 5, new Vector2(2f, 2f)), startAmount: 5));
        Build.Set(candle, "damager", BossesC.Damager(go, null, 5, new Vector2(1f, 1f), true));
    }

    /// <summary>Enya's candle prefab (AICandle), summoned at the arena's edges.</summary>
    public static GameObject Candle()
    {
        GameObject go = Build.Root("EnyaCandle");
        AICandle candle = go.AddComponent<AICandle>();
        Candle(candle);
        return Prefabs.Prefab(go);
    }

    public static void Candle(AICandle candle)
    {
        Enemy(candle, 20);
        // awake from the start: its prefab acts as soon as it is summoned
        candle.sleep = false;
        candle.DecAction = true;
        BossesC.Damager(candle.gameObject, "Damager", 8, new Vector2(1.5f, 2f), true);
    }

    /// <summary>Enya's eye, standing in the world at p: it shoots at the player once woken.</summary>
    public static AIEye Eye(Vector2 p)
    {
        GameObject go = Build.Root("EnyaEye");
        go.transform.position = p;
        AIEye eye = go.AddComponent<AIEye>();
        Eye(eye);
        go.SetActive(true);
        return eye;
    }

    public static void Eye(AIEye eye)
    {
        Enemy(eye, 50);
        GunnerVelocity gunner = BossesC.Gunner<GunnerVelocity>(eye.gameObject, "GunnerEye", BossesC.Bullet("EyeShot", 5), angle: 0);
        gunner.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(eye, "gunnerEye", gunner);
    }

    /// <summary>Crucible Knight's sky gunner, a scene object of the arena.</summary>
    public static AICrucibleKnightGunner SkyGunner()
    {
        GameObject go = Build.Root("CrucibleKnightGunner");
        AICrucibleKnightGunner gunner = go.AddComponent<AICrucibleKnightGunner>();
        SkyGunner(gunner);
        go.SetActive(true);
        return gunner;
    }

    public static void SkyGunner(AICrucibleKnightGunner gunner)
    {
        GameObject go = gunner.gameObject;
        GunnerVelocityDmg spell = BossesC.Gunner<GunnerVelocityDmg>(go, "GunnerSpell", BossesC.Bullet("SkyShot", 5), angle: 0);
        spell.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(gunner, "gunnerSpell", spell);
        Build.Set(gunner, "animator", go.GetComponent<Animator>() ?? go.AddComponent<Animator>());
        Build.Set(gunner, "se", Build.Placeholder<AudioClip>("se"));
    }
}
