// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// `spawn` builders of the bosses H-P (HighDio, HolHorse and its gunner, J.Geil, Mariah and her
/// summons, N'Doul, Pet Shop, Polnareff). Build.Spawn's generic AI step has already put the layer
/// (Player2), the "AI" tag, the sprite, box and Animator (AIAutoDecision on "Idle") on the object;
/// these add what the fields name: HP, HP bar, gunners whose pools hold the bullets, summons, hit
/// areas on the player's layer, and the fixed points of the arena.
/// </summary>
public static partial class Spawns
{
    public static void AIHighDio(Component c)
    {
        var ai = (AIHighDio)c;
        GameObject go = ai.gameObject;
        BossesB.Boss(ai, 1000, new[] { 8f, 3f });
        Build.Set(ai, "hpAnim", ai.hpSlider.animator);
        Build.Set(ai, "gunnerIntro", BossesB.Gunner(go, "GunnerIntro", "HighDioIntroKnife", 8, 0));
        Build.Set(ai, "gunnerAttack", BossesB.Gunner(go, "GunnerAttack", "HighDioStandPunch", 10, 0));
        // the run between the arena's three points: left, middle, right
        ai.moveAttackPoints = BossesB.Points("HighDioMoveAttackPoints", new Vector2(2f, 4f), new Vector2(12.5f, 4f), new Vector2(23f, 4f));
        Build.Set(ai, "gunnerMoveAttack", BossesB.Gunner(go, "GunnerMoveAttack", "HighDioKnife", 8, 0, 3, 15));
        GunnerVelocity aimed = BossesB.Gunner(go, "GunnerJumpAttack0", "HighDioKnifeAimed", 8, 0);
        aimed.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(ai, "gunnerJumpAttack", new[] { aimed, BossesB.Gunner(go, "GunnerJumpAttack1", "HighDioKnifeDown", 8, 300, 3, 15) });
        Build.Set(ai, "gunnerJumpJump", BossesB.Gunner(go, "GunnerJumpJump", "HighDioKnifeRain", 8, 270, 5, 10));
        Build.Set(ai, "gunnerSlam", Prefabs.GunnerPosition(go, "GunnerSlam", BossesB.HitEffect("HighDioSlam", 15, new Vector2(6f, 2f))));
        Build.Set(ai, "gunnerSpellKnife", BossesB.Gunner(go, "GunnerSpellKnife", "HighDioSpellKnife", 10, 270));
        // the knives of the spell hang in a row above the player when the time stop begins
        Build.Set(ai, "knifeGun", Build.Many(5, i => Prefabs.Point(go, "KnifeGun" + i, -4f + 2f * i, 2f)));
        ai.death2Effect = Prefabs.Effect("HighDioDeath2Effect");
        ai.death2Transform = Prefabs.Point(go, "Death2Transform", 0f, -1f);
        Build.Set(ai, "dashDamager", BossesB.Damager(go, "DashDamager", 10, new Vector2(2f, 2f)));
        BossesB.Sounds(ai, 5);
    }

    public static void AIHolHorse(Component c)
    {
        var ai = (AIHolHorse)c;
        GameObject go = ai.gameObject;
        BossesB.Boss(ai, 0, null);   // HP and damage from Upgrade (difficulty)
        Build.Set(ai, "gunnerAttack", BossesB.Gunner<GunnerVelocityDmg>(go, "GunnerAttack", "HolHorseBullet", 10, 0));
        Build.Set(ai, "gunnerMoveAttack", BossesB.Gunner<GunnerVelocityDmg>(go, "GunnerMoveAttack", "HolHorseBullet", 10, 0));
        // the shots of the jump attack go down into the floor, where the second gun splits them
        Build.Set(ai, "gunnerJumpAttack", BossesB.Gunner<GunnerVelocityDmg>(go, "GunnerJumpAttack", "HolHorseMarkedBullet", 3, 300, 1, 0, true));
        Build.Set(ai, "gunnerJumpJump", BossesB.Gunner<GunnerVelocityDmg>(go, "GunnerJumpJump", "HolHorseBullet", 10, 60));
        Build.Set(ai, "aIHolHorseGunner", BossesB.HolHorseGunner());
        BossesB.Sounds(ai, 8);

        // the other boss of the stage: the one in the scene, else a new one beside the arena's right end
        AIHangedMan hangedMan = BossesB.Find<AIHangedMan>();
        if (hangedMan == null)
            hangedMan = (AIHangedMan)Build.Spawn(typeof(AIHangedMan), new Vector3(20f, 4f, 0f));
        Build.Set(ai, "hangedMan", hangedMan);
        Build.Set(hangedMan, "holHorse", ai);
    }

    /// <summary>The second gun alone: the floor-wide area that splits the marked bullets landing in it.</summary>
    public static void AIHolHorseGunner(Component c)
    {
        BossesB.HolHorseGunnerParts((AIHolHorseGunner)c);
    }

    /// <summary>A marked bullet: a body and a trigger box, so the second gun's area sees it.</summary>
    public static void AIHolHorseBullet(Component c)
    {
        BossesB.MarkedBulletParts(c.gameObject, 3);
    }

    public static void AIJGeil(Component c)
    {
        BossesB.Boss((AI)c, 300, null);
    }

    public static void AIMariah(Component c)
    {
        var ai = (AIMariah)c;
        GameObject go = ai.gameObject;
        BossesB.Boss(ai, 1000, null);
        GunnerVelocity attack = BossesB.Gunner(go, "GunnerAttack", "MariahBolt", 10, 0, 1, 10);
        attack.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(ai, "gunnerAttack", attack);
        Build.Set(ai, "gunnerTrap", Prefabs.GunnerPosition(go, "GunnerTrap", BossesB.Trap()));
        Build.Set(ai, "gunnerCanned", Prefabs.GunnerPosition(go, "GunnerCanned", BossesB.Canned()));
        Build.Set(ai, "aIMariahElecn", BossesB.Elecn());
        Build.Set(ai, "jumpJumpV2", Prefabs.Point(go, "JumpJumpV2", 0f, 3f));
        Build.Set(ai, "gunnerSpell", BossesB.Gunner(go, "GunnerSpell", "MariahSpellBolt", 12, 0));
        BossesB.Sounds(ai, 5);
    }

    public static void AIMariahCanned(Component c)
    {
        BossesB.CannedParts((AIMariahCanned)c);
    }

    public static void AIMariahElecn(Component c)
    {
        BossesB.ElecnParts((AIMariahElecn)c);
    }

    /// <summary>A pickup on the floor: the player walking into it gets the buff object.</summary>
    public static void AIMariahSwitch(Component c)
    {
        GameObject go = c.gameObject;
        Props.Trigger(go, new Vector2(1f, 1f));
        go.AddComponent<SpriteRenderer>();
        Build.Set(c, "buffGo", Prefabs.Effect("MariahSwitchBuff"));
        BossesB.Sounds(c, 1);
    }

    public static void AIMariahTrap(Component c)
    {
        BossesB.TrapParts((AIMariahTrap)c);
    }

    public static void AINDoul(Component c)
    {
        var ai = (AINDoul)c;
        GameObject go = ai.gameObject;
        BossesB.Boss(ai, 800, null);
        // its gunners are moved beside the player before each shot and fire along the floor
        Build.Set(ai, "gunnerAttack", BossesB.Gunner(go, "GunnerAttack", "NDoulWater", 10, 0));
        Build.Set(ai, "gunnerMoveAttack", BossesB.Gunner(go, "GunnerMoveAttack", "NDoulWaterUp", 10, 60, 3, 15));
        Build.Set(ai, "gunnerJumpAttack", Build.Many(2, i => BossesB.Gunner(go, "GunnerJumpAttack" + i, "NDoulWaterLow", 8, 0)));
        Build.Set(ai, "spellArt", Prefabs.Effect("NDoulSpellArt"));
        Build.Set(ai, "gunnerSpell", Build.Many(2, i => BossesB.Gunner(go, "GunnerSpell" + i, "NDoulSpellWater", 12, 0)));
        BossesB.Sounds(ai, 4);
    }

    public static void AIPetShop(Component c)
    {
        var ai = (AIPetShop)c;
        GameObject go = ai.gameObject;
        BossesB.Boss(ai, 1000, null);
        // the flight points of the arena (x -4..30): in from the right, the middle, out to the left
        ai.intro1 = BossesB.Points("PetShopIntro1", new Vector2(28f, 10f), new Vector2(12.5f, 10f), new Vector2(-4f, 12f));
        GameObject tilemap = Build.Root("PetShopTilemap");
        Build.Set(ai, "tilemap", tilemap.AddComponent<Animator>());
        tilemap.SetActive(true);
        GunnerVelocity attack = BossesB.Gunner(go, "GunnerAttack", "PetShopIce", 10, 0);
        attack.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(ai, "gunnerAttack", attack);
        ai.attackArt = Prefabs.Effect("PetShopAttackArt");
        Build.Set(ai, "gunnerEffect", Prefabs.GunnerPosition(go, "GunnerEffect", Prefabs.Effect("PetShopShootEffect")));
        GunnerVelocity bullet = BossesB.Gunner(go, "GunnerBullet", "PetShopIceShard", 8, 0);
        bullet.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(ai, "gunnerBullet", bullet);
        Build.Set(ai, "gunnerBulletAngle", BossesB.Gunner(go, "GunnerBulletAngle", "PetShopIceShard", 8, 315, 3, 15));
        // a flight across, stopping to shoot: left to right (0-2) or right to left (3-5)
        ai.moveAttack = BossesB.Points("PetShopMoveAttack", new Vector2(-4f, 8f), new Vector2(8f, 8f), new Vector2(30f, 8f),
            new Vector2(29f, 8f), new Vector2(17f, 8f), new Vector2(-5f, 8f));
        ai.moveAttackShootPoint = Build.Many(3, i => Prefabs.Point(go, "MoveAttackShootPoint" + i, 1f, -1f + i));
        ai.jumpAttack = BossesB.Points("PetShopJumpAttack", new Vector2(-3f, 14f), new Vector2(28f, 5f), new Vector2(12.5f, 16f));
        BossesB.Sounds(ai, 3);
    }

    public static void AIPolnareff(Component c)
    {
        var ai = (AIPolnareff)c;
        GameObject go = ai.gameObject;
        BossesB.Boss(ai, 1000, null);
        Build.Set(ai, "damagerAttack", BossesB.Damager(go, "DamagerAttack", 10, new Vector2(4f, 2f), 1.5f));
        // fired facing the player from the arena's right (mirrored to 180 facing left)
        Build.Set(ai, "gunnerSpell", BossesB.Gunner(go, "GunnerSpell", "PolnareffSpellSword", 12, 0));
        BossesB.Sounds(ai, 5);
    }
}

/// <summary>The parts the builders of the bosses H-P share.</summary>
public static class BossesB
{
    const int PlayerLayer = 9;  // Player1: what the bosses' hit areas hurt

    /// <summary>HP (0: the boss's Upgrade sets it), its cooldown slots, and the HP bar.</summary>
    public static void Boss(AI ai, int hp, float[] attackSpeed)
    {
        if (hp > 0) ai.MaximumHP = hp;
        if (attackSpeed != null)
        {
            ai.attackSpeed = attackSpeed;
            ai.attackTimer = new float[attackSpeed.Length];
        }
        ai.hpSlider = Prefabs.Slider(ai.gameObject, "HpSlider", 0);
    }

    /// <summary>The art and sound arrays of c: count placeholders each, named after the field.</summary>
    public static void Sounds(Component c, int count)
    {
        for (System.Type t = c.GetType(); t != typeof(AI) && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (f.FieldType == typeof(AudioClip[])) f.SetValue(c, Build.Placeholders<AudioClip>(f.Name, count));
                else if (f.FieldType == typeof(Sprite[])) f.SetValue(c, Build.Placeholders<Sprite>(f.Name, count));
                else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Build.Placeholder<AudioClip>(f.Name));
            }
    }

    /// <summary>Fixed points of the arena, under one scene object that does not move with the boss.</summary>
    public static Transform[] Points(string name, params Vector2[] at)
    {
        GameObject root = Build.Root(name);
        Transform[] points = Build.Many(at.Length, i =>
        {
            Transform t = Build.Child(root, name + i).transform;
            t.position = at[i];
            return t;
        });
        root.SetActive(true);
        return points;
    }

    /// <summary>An active or not-yet-active T in the scene (a builder's partner may still be inactive).</summary>
    public static T Find<T>() where T : Component
    {
        // a prefab asset is active itself but not in the scene
        return Engine.AllGameObjects.Where(g => !(g.activeSelf && !g.activeInHierarchy)).Select(g => g.GetComponent<T>()).FirstOrDefault(t => t != null);
    }

    /// <summary>A hit area on the owner that hurts the player once until its ignore list is cleared.</summary>
    public static Damager Damager(GameObject parent, string name, int damage, Vector2 size, float forward = 0f)
    {
        GameObject go = Build.Child(parent, name);
        go.transform.localPosition = new Vector3(forward, 0f, 0f);
        Damager d = go.AddComponent<Damager>();
        d.size = size;
        d.Layers = 1 << PlayerLayer;
        d.damage = damage;
        d.attacker = parent.transform;
        return d;
    }

    // ---------- gunners and what they fire ----------

    public static GunnerVelocity Gunner(GameObject parent, string name, string bullet, int damage, int angle, int count = 1, int spread = 0)
    {
        return Gunner<GunnerVelocity>(parent, name, bullet, damage, angle, count, spread);
    }

    /// <summary>
    /// A gunner shooting from its own place at angle (count bullets, spread degrees apart), its pool
    /// holding bullets that fly at 15 and hurt the player once; marked ones carry AIHolHorseBullet.
    /// </summary>
    public static T Gunner<T>(GameObject parent, string name, string bullet, int damage, int angle, int count = 1, int spread = 0, bool marked = false) where T : GunnerVelocity
    {
        T gunner = Prefabs.Gunner<T>(parent, name, Bullet(bullet, damage, marked));
        gunner.shootAngle = angle;
        gunner.raycastAccurate = count;
        gunner.angleDistance = spread;
        return gunner;
    }

    public static GameObject Bullet(string name, int damage, bool marked = false)
    {
        GameObject go = Prefabs.Flyer(name, 15).gameObject;
        Damager d = go.AddComponent<Damager>();
        d.size = new Vector2(1f, 1f);
        d.Layers = 1 << PlayerLayer;
        d.damage = damage;
        Build.Set(d, "bulletUnit", go.AddComponent<BulletUnit>());
        if (marked) MarkedBulletParts(go, damage);
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>A bullet the second gun of HolHorse splits: marked, with a trigger box it can see.</summary>
    public static void MarkedBulletParts(GameObject go, int damage)
    {
        if (go.GetComponent<AIHolHorseBullet>() == null) go.AddComponent<AIHolHorseBullet>();
        if (go.GetComponent<Rigidbody2D>() == null) go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Props.Trigger(go, new Vector2(0.5f, 0.5f));
    }

    /// <summary>An effect with a hit area that hurts the player once (a slam, a burst).</summary>
    public static GameObject HitEffect(string name, int damage, Vector2 size)
    {
        GameObject go = Build.Root(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        Damager d = go.AddComponent<Damager>();
        d.size = size;
        d.Layers = 1 << PlayerLayer;
        d.damage = damage;
        Engine.MakePrefab(go);
        return go;
    }

    // ---------- HolHorse's second gun ----------

    /// <summary>The second gun: a new scene object along the floor of the arena (x 0..25).</summary>
    public static AIHolHorseGunner HolHorseGunner()
    {
        GameObject go = Build.Root("AIHolHorseGunner");
        go.transform.position = new Vector3(12.5f, 3f, 0f);
        AIHolHorseGunner gunner = go.AddComponent<AIHolHorseGunner>();
        HolHorseGunnerParts(gunner);
        go.SetActive(true);
        return gunner;
    }

    public static void HolHorseGunnerParts(AIHolHorseGunner gunner)
    {
        GameObject go = gunner.gameObject;
        Props.Trigger(go, new Vector2(25f, 1f));
        // the drop from above aims at the player
        GunnerVelocityDmg drop = Gunner<GunnerVelocityDmg>(go, "GunnerMoveAttack", "HolHorseDropBullet", 10, 0);
        drop.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        Build.Set(gunner, "gunnerMoveAttack", drop);
        Build.Set(gunner, "gunnerJumpJump", Build.Many(2, i => Gunner<GunnerVelocityDmg>(go, "GunnerJumpJump" + i, "HolHorseRicochet", 5, 90)));
        // the spent shells: sprites thrown up by their BulletVelocity
        GameObject shell = Build.Root("HolHorseShell");
        shell.AddComponent<SpriteRenderer>();
        shell.AddComponent<Rigidbody2D>().gravityScale = 1f;
        shell.AddComponent<BulletVelocity>();
        Engine.MakePrefab(shell);
        Build.Set(gunner, "objectPooler", Prefabs.Pool(go, "ShellPooler", shell));
        Build.Set(gunner, "sprites", Build.Placeholders<Sprite>("sprites", 4));
        Build.Set(gunner, "se", Build.Placeholder<AudioClip>("se"));
    }

    // ---------- Mariah's traps and summons ----------

    static AI Summon<T>(string name, int hp, out GameObject go) where T : AI
    {
        go = Build.Root(name, "AI");
        go.layer = 10;
        go.AddComponent<SpriteRenderer>();
        Props.Trigger(go, new Vector2(1f, 1f));
        Animator anim = go.AddComponent<Animator>();
        anim.AddStateBehaviour("Idle", new AIAutoDecision());
        T ai = go.AddComponent<T>();
        ai.MaximumHP = hp;
        return ai;
    }

    /// <summary>The canned trap Mariah throws: it chases the player and hurts on touch until it is broken.</summary>
    public static GameObject Canned()
    {
        Summon<AIMariahCanned>("MariahCanned", 20, out GameObject go);
        CannedParts(go.GetComponent<AIMariahCanned>());
        Engine.MakePrefab(go);
        return go;
    }

    public static void CannedParts(AIMariahCanned canned)
    {
        if (canned.MaximumHP == 0) canned.MaximumHP = 20;
        Build.Set(canned, "moveSpeed", 3f);   // it creeps after the player
        Build.Set(canned, "damager", Damager(canned.gameObject, "Damager", 8, new Vector2(1f, 1f)));
    }

    /// <summary>The electric socket Mariah summons: awake from the start (the prefab's values), it rises and shoots.</summary>
    public static GameObject Elecn()
    {
        Summon<AIMariahElecn>("MariahElecn", 60, out GameObject go);
        var elecn = go.GetComponent<AIMariahElecn>();
        elecn.sleep = false;
        elecn.DecAction = true;
        ElecnParts(elecn);
        Engine.MakePrefab(go);
        return go;
    }

    public static void ElecnParts(AIMariahElecn elecn)
    {
        if (elecn.MaximumHP == 0) elecn.MaximumHP = 60;
        // it hovers above the player: the sparks go down at the floor
        GunnerVelocity fire = Gunner(elecn.gameObject, "GunnerFire", "MariahElecnSpark", 6, 270, 3, 20);
        Build.Set(elecn, "gunnerFire", fire);
        Build.Set(elecn, "fireSE", Build.Placeholder<AudioClip>("fireSE"));
    }

    /// <summary>The floor trap Mariah leaves: it springs (Fire) when the player steps in.</summary>
    public static GameObject Trap()
    {
        GameObject go = Build.Root("MariahTrap");
        go.AddComponent<SpriteRenderer>();
        TrapParts(go.AddComponent<AIMariahTrap>());
        Engine.MakePrefab(go);
        return go;
    }

    public static void TrapParts(AIMariahTrap trap)
    {
        GameObject go = trap.gameObject;
        Props.Trigger(go, new Vector2(1f, 1f));
        Build.Set(trap, "anim", go.GetComponent<Animator>() ?? go.AddComponent<Animator>());
        Build.Set(trap, "se", Build.Placeholder<AudioClip>("se"));
        // the spring: a hit area that its Fire clip turns on
        BossesC.Damager(go, "Damager", 10, new Vector2(2f, 2f));
        BossesC.Hits(trap, 0.5f, "Damager", "Fire");
    }
}
