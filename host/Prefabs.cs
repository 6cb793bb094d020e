// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The Level scene's prefabs, built in code as the prefab files would hold them: a player for every
/// character id LevelManager instantiates, a tilemap for every TilemapID of the stage data, and the
/// pooled objects (float numbers, effects, confetti, coins, ghosts, exp orbs). Each is built as an
/// inactive root, filled, then made a prefab asset (Engine.MakePrefab): outside the scene, so
/// Instantiate gives an active copy that wakes like Unity's.
/// </summary>
public static class Prefabs
{
    /// <summary>Character ids 0..8: 0 Jotaro, 1 Kakyoin, 2 Polnareff, 3 Avdol, 4 Dio, 5 Jonathan,
    /// 6 Jolyne, 7 Joestar, 8 the second skin of 5 (Jonathan).</summary>
    public const int Characters = 9;

    /// <summary>
    /// PlayerControl jumps at 20 and caps the fall at -20. At 5 x 9.81 the jump tops out after
    /// 20 / 49 = 0.41 s, 20² / (2 x 49) = 4.1 units up (the air jump at 10 adds 1 unit), and a fall
    /// reaches the cap after 0.41 s.
    /// </summary>
    public const float PlayerGravityScale = 5f;

    /// <summary>The player's box: the transform is its centre, the feet 1 below.</summary>
    public static readonly Vector2 PlayerSize = new Vector2(1f, 2f);

    /// <summary>The stage floor's top: a unit centred at y 4 stands on it (tilemaps.txt).</summary>
    public const float FloorTop = 3f;

    const int Platforms = 8;
    const int PlayerLayer = 9;     // Player1: the player (Unit.FloatNumber style 1 when hurt)
    const int EnemyLayer = 10;     // Player2: what the player's damagers hit

    // ---------- players ----------

    /// <summary>The player prefab of character id 0..8 (LevelManager.playerPrefab[id]).</summary>
    public static GameObject Player(int id)
    {
        switch (id)
        {
            case 0: return Jotaro();
            case 1: return Kakyoin();
            case 2: return Polnareff();
            case 3: return Avdol();
            case 4: return Dio();
            case 5: return Jonathan("Jonathan", 5);
            case 6: return Jolyne();
            case 7: return Joestar();
            case 8: return Jonathan("Jonathan1", 8);
            default: throw new ArgumentOutOfRangeException(nameof(id), id, "character ids are 0.." + (Characters - 1));
        }
    }

    /// <summary>The player of a stage whose Player is 1 (LevelManager.miniGamePlayer[0]).</summary>
    public static GameObject BoomerangPlayer()
    {
        BoomerangPlayer pc = PlayerRoot<BoomerangPlayer>("BoomerangPlayer", 9);
        GameObject bullet = Root("Boomerang", "Bullet");
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Animator>();
        BoomerangBullet boomerang = bullet.AddComponent<BoomerangBullet>();
        Build.Set(boomerang, "damager", Damagers(bullet, null, null, true, 10)[0]);
        Assets(boomerang);
        Build.Set(pc, "bullet", Prefab(bullet));
        return Player(pc);
    }

    public static GameObject SnowGoPlayer()
    {
        return Player(PlayerRoot<SnowGoPlayer>("SnowGoPlayer", 9));
    }

    static GameObject Jotaro()
    {
        Jotaro pc = PlayerRoot<Jotaro>("Jotaro", 0);
        GameObject root = pc.gameObject;
        StandStarP stand = Stand<StandStarP>(root, "StarPlatinum");
        DamagerFloatNumber floatNumber = stand.gameObject.AddComponent<DamagerFloatNumber>();
        // attack, move attack, jump attack, air-jump strike (atk 10)
        Build.Set(stand, "damager", Damagers(stand.gameObject, root.transform, floatNumber, false, 6, 24, 20, 15));
        Build.Set(stand, "jjArt", GunnerPosition(stand.gameObject, "JjArt", Effect("JjArt")));
        Build.Set(stand, "damagerFloatNumber", floatNumber);
        Hits(stand.gameObject, "Attack", "Damager0");
        Hits(stand.gameObject, "MoveAttack", "Damager1");
        Hits(stand.gameObject, "JumpAttack", "Damager2");
        Hits(stand.gameObject, "JumpJump", "Damager3");
        // the rush on the held target: the punch area stays on, each AnimAttackClear lets it hit again
        Hits(stand.gameObject, "Spell", 3.3f, "Damager0");
        Build.Set(pc, "standStarP", stand);
        pc.playerStand = stand;
        TimedUi(pc, "TheWorldUI");
        Build.Set(pc, "areaFindTarget", Area<AreaFindTarget>(root, "AreaFindTarget", new Vector2(16f, 8f), true));
        return Player(pc);
    }

    static GameObject Kakyoin()
    {
        Kakyoin pc = PlayerRoot<Kakyoin>("Kakyoin", 1);
        GameObject root = pc.gameObject;
        StandHGreen stand = Stand<StandHGreen>(root, "HierophantGreen");
        Build.Set(stand, "kakyoin", pc);
        Build.Set(stand, "gunnerVelocity", new[]
        {
            Gunner<GunnerVelocity>(stand.gameObject, "GunnerEmerald", Bullet("EmeraldSplash", 6)),
            Gunner<GunnerVelocity>(stand.gameObject, "GunnerBulletM", Bullet("BulletM", 15)),
        });
        Build.Set(stand, "AttackTransform", new[] { Point(stand.gameObject, "AttackPoint0", 1.5f, 0.5f), Point(stand.gameObject, "AttackPoint1", 1.5f, -0.5f) });
        pc.playerStand = stand;
        Build.Set(pc, "standHGreen", stand);
        Build.Set(pc, "pollerEmerald", Pool(root, "PoolerEmerald", Emerald()));
        Build.Set(pc, "pollerBullet", Pool(root, "PoolerBullet", Bullet("EmeraldBullet", 5)));
        Build.Set(pc, "jjArt", GunnerPosition(root, "JjArt", Effect("JjArt")));
        Build.Set(pc, "JJTransform", new[] { Point(root, "JJTransform0", 1f, 1f), Point(root, "JJTransform1", -1f, 1f) });
        Build.Set(pc, "jj1cd", Cooldown(pc, "Jj1CD"));
        Build.Set(pc, "areaFindTarget", Area<AreaFindTarget>(root, "AreaFindTarget", new Vector2(16f, 8f), true));

        // the helper of the combo: shown by CharSkill, its line drawn by its own animation
        GameObject support = Build.Child(root, "SupportJos", false);
        support.AddComponent<SpriteRenderer>();
        support.AddComponent<Animator>();
        SupportJos jos = support.AddComponent<SupportJos>();
        GameObject line = Root("Line");
        line.AddComponent<SpriteRenderer>();
        jos.line = Prefab(line);
        Build.Set(pc, "supportJos", jos);

        pc.Web = Effect("Web");
        pc.Artistic = Effect("Artistic");
        pc.spellPoints = Build.Many(3, i => Point(root, "SpellPoint" + i, 2f * i, 2f));
        return Player(pc);
    }

    static GameObject Polnareff()
    {
        Polnareff pc = PlayerRoot<Polnareff>("Polnareff", 2);
        GameObject root = pc.gameObject;
        StandSilverC stand = Stand<StandSilverC>(root, "SilverChariot");
        Build.Set(stand, "damager", Damagers(stand.gameObject, root.transform, null, false, 8, 12, 10));
        Build.Set(stand, "fireBuff", Burning(stand.gameObject, "FireBuff"));
        Hits(stand.gameObject, "Attack", "Damager0");
        Hits(stand.gameObject, "MoveAttack", "Damager1");
        Hits(stand.gameObject, "JumpAttack", "Damager2");
        pc.playerStand = stand;
        Build.Set(pc, "standSilver", stand);
        Build.Set(pc, "victoryGo", Effect("PolVictory"));
        TimedUi(pc, "SpellUI");
        Build.Set(pc, "jj1cd", Cooldown(pc, "Jj1CD"));
        Build.Set(pc, "jumpJumpStand", Effect("JumpJumpStand"));
        Build.Set(pc, "gunnerAvd", GunnerPosition(root, "GunnerAvd", Effect("AvdolSupport")));
        Build.Set(pc, "gunnerFire", Gunner<GunnerVelocity>(root, "GunnerFire", Bullet("Fire", 5)));
        return Player(pc);
    }

    static GameObject Avdol()
    {
        Avdol pc = PlayerRoot<Avdol>("Avdol", 3);
        GameObject root = pc.gameObject;
        StandMRed stand = Stand<StandMRed>(root, "MagiciansRed");
        GameObject sg = stand.gameObject;
        Build.Set(stand, "gunnerSpell1", Gunner<GunnerVelocity>(sg, "GunnerSpell1", Bullet("Fireball", 10)));
        // the short hit area, and the long one that upgrade 4 swaps in
        Damager[] attack = Damagers(sg, root.transform, null, false, 10, 10);
        attack[1].size = new Vector2(6f, 2f);
        attack[1].transform.localPosition = new Vector3(3.5f, 0f, 0f);
        attack[1].gameObject.SetActive(false);
        Build.Set(stand, "damagerAttack", new[] { attack[0].gameObject, attack[1].gameObject });
        Build.Set(stand, "attackBuff", Burning(sg, "AttackBuff"));
        // the clip turns on the hit area; only the one whose object is active (short or long) hits
        foreach (string state in new[] { "Attack", "MoveAttack", "JumpAttack" })
            Hits(sg, state, "Damager0", "Damager1");
        GunnerSummon summon = Build.Child(sg, "GunnerSummon").AddComponent<GunnerSummon>();
        Build.Set(summon, "prefab", FireCandle());
        Build.Set(stand, "gunnerSummon", summon);
        Build.Set(stand, "gunnerFireCandleArtistic", GunnerPosition(sg, "GunnerFireCandleArtistic", Effect("FireCandleArtistic")));
        // the ankh burns what it hits; FireAnkh takes the buff off until upgrade 3
        GameObject ankh = BulletRoot("Ankh", 30);
        BuffBurning burning = ankh.AddComponent<BuffBurning>();
        Build.Set(burning, "art", Effect("Burning"));
        ankh.GetComponentInChildren<Damager>(true).buff = burning;
        Build.Set(stand, "gunnerSpell", Gunner<FireAnkh>(sg, "GunnerSpell", Prefab(ankh)));
        pc.playerStand = stand;
        Build.Set(pc, "standMRed", stand);
        Build.Set(pc, "victoryGo", Effect("AvdVictory"));

        // four flames that each take one hit; shown by upgrade 7
        GameObject guard = Build.Child(root, "FlameGuard", false);
        AvdolFlameGuard flameGuard = guard.AddComponent<AvdolFlameGuard>();
        Build.Set(flameGuard, "sprites", Build.Many(4, i => Build.Child(guard, "Flame" + i).AddComponent<SpriteRenderer>()));
        Assets(flameGuard);
        Build.Set(pc, "flameGuard", flameGuard);
        return Player(pc);
    }

    static GameObject Dio()
    {
        Dio pc = PlayerRoot<Dio>("Dio", 4);
        GameObject root = pc.gameObject;
        StandTheWorld stand = Stand<StandTheWorld>(root, "TheWorld");
        Damager[] hits = Damagers(stand.gameObject, root.transform, null, false, 8, 12);
        Build.Set(stand, "damager", hits);
        // the move attack heals by its lifesteal (0 until upgrade 3)
        DamagerLifesteal lifesteal = stand.gameObject.AddComponent<DamagerLifesteal>();
        Build.Set(lifesteal, "unit", pc);
        Assets(lifesteal);
        Build.Set(hits[1], "damagerLifesteal", lifesteal);
        Build.Set(stand, "damagerLifesteal", lifesteal);
        Hits(stand.gameObject, "Attack", "Damager0");
        Hits(stand.gameObject, "MoveAttack", "Damager1");
        pc.playerStand = stand;
        Build.Set(pc, "standTheWorld", stand);

        GameObject knife = BulletRoot("Knife", 10);
        knife.AddComponent<DioKnife>();
        Build.Set(pc, "gunnerKnife", Gunner<GunnerVelocity>(root, "GunnerKnife", Prefab(knife)));
        // the air-jump slam, placed at the pooler (below the feet)
        GameObject slam = Root("Slam");
        slam.AddComponent<SpriteRenderer>();
        slam.AddComponent<Animator>();
        UpdateDamager update = slam.AddComponent<UpdateDamager>();
        Build.Set(update, "dmg", Damagers(slam, null, null, true, 20)[0]);
        SimpleObjectPooler slamPooler = Pool(root, "SlamPooler", Prefab(slam));
        slamPooler.transform.localPosition = new Vector3(0f, -1f, 0f);
        Build.Set(pc, "slamPooler", slamPooler);
        Build.Set(pc, "gunnerSlam1Effect", GunnerPosition(root, "GunnerSlam1Effect", Effect("RoadRollerSlam")));
        Build.Set(pc, "roadRollerSprite", Build.Child(root, "RoadRoller").AddComponent<SpriteRenderer>());
        TimedUi(pc, "TheWorldUI");
        return Player(pc);
    }

    static GameObject Jolyne()
    {
        Jolyne pc = PlayerRoot<Jolyne>("Jolyne", 6);
        GameObject root = pc.gameObject;
        StandStoneFree stand = Stand<StandStoneFree>(root, "StoneFree");
        DamagerFloatNumber floatNumber = stand.gameObject.AddComponent<DamagerFloatNumber>();
        Build.Set(stand, "damager", Damagers(stand.gameObject, root.transform, floatNumber, false, 5, 18, 9, 5));
        Build.Set(stand, "moveAttackSprite", Build.Child(stand.gameObject, "MoveAttack").AddComponent<SpriteRenderer>());
        Build.Set(stand, "damagerFloatNumber", floatNumber);
        Hits(stand.gameObject, "Attack", "Damager0");
        Hits(stand.gameObject, "MoveAttack", "Damager1");
        Hits(stand.gameObject, "JumpAttack", "Damager2");
        Hits(stand.gameObject, "JumpJump", "Damager3");
        Hits(stand.gameObject, "Spell", 3f, "Damager0");   // the rush on the held target (AnimClearIgnoreList)
        pc.playerStand = stand;
        Build.Set(pc, "standStoneFree", stand);
        Build.Set(pc, "areaFindTarget", Area<AreaFindTarget>(root, "AreaFindTarget", new Vector2(16f, 8f), true));
        Build.Set(pc, "weblPooler", Pool(root, "WeblPooler", Web("WebL", new Vector2(25f, 14f))));
        Build.Set(pc, "websCD", Cooldown(pc, "WebsCD"));
        Build.Set(pc, "websPooler", Pool(root, "WebsPooler", Web("WebS", new Vector2(2f, 14f))));

        GameObject jot = Root("SptJot");
        jot.AddComponent<SpriteRenderer>();
        jot.AddComponent<Animator>();
        SptJot sptJot = jot.AddComponent<SptJot>();
        Build.Set(sptJot, "damager", Damagers(jot, null, null, true, 6)[0]);
        Build.Set(pc, "jotPooler", Pool(root, "JotPooler", Prefab(jot)));

        // the two helpers, shown by their Summon calls
        GameObject wet = Build.Child(root, "SptWet", false);
        wet.AddComponent<SpriteRenderer>();
        SptWet sptWet = wet.AddComponent<SptWet>();
        Damager wetHit = Damagers(wet, null, null, true, 30)[0];
        wetHit.size = new Vector2(10f, 4f);    // her surroundings
        Build.Set(sptWet, "damager", wetHit);
        Build.Set(pc, "speWet", sptWet);
        GameObject ans = Build.Child(root, "SptAns", false);
        ans.AddComponent<SpriteRenderer>();
        Build.Set(pc, "sptAns", ans.AddComponent<SptAns>());
        return Player(pc, 6);
    }

    static GameObject Joestar()
    {
        Joestar pc = PlayerRoot<Joestar>("Joestar", 7);
        GameObject root = pc.gameObject;
        Build.Set(pc, "uiFlag", Build.Ui(Hud(pc), "UiFlag").AddComponent<Animator>());
        Build.Set(pc, "damagerAttack", Damagers(root, root.transform, null, false, 10)[0]);
        Hits(root, "Attack", "Damager0");

        GameObject clacker = Root("ClackerVolley", "Bullet");
        clacker.AddComponent<SpriteRenderer>();
        clacker.AddComponent<Animator>();
        ClackerVolley volley = clacker.AddComponent<ClackerVolley>();
        Build.Set(volley, "gunnerPosition", GunnerPosition(clacker, "GunnerPosition", Effect("ClackerHit")));
        Build.Set(volley, "damager", Damagers(clacker, null, null, true, 10)[0]);
        Build.Set(volley, "dmg", new[] { 10, 15 });
        Assets(volley);
        Build.Set(pc, "moveAttackBullet", Prefab(clacker));

        Build.Set(pc, "gunnerVelocity", Gunner<GunnerVelocity>(root, "GunnerVelocity", Bullet("TommyGun", 3)));
        Build.Set(pc, "gunnerGrenade", Gunner<GunnerVelocity>(root, "GunnerGrenade", Bullet("Grenade", 20)));
        Build.Set(pc, "jj1cd", Cooldown(pc, "Jj1CD"));
        return Player(pc);
    }

    /// <summary>Jonathan's class adds nothing: his attack is the hit area of his own attack clips.</summary>
    static GameObject Jonathan(string name, int id)
    {
        Jonathan pc = PlayerRoot<Jonathan>(name, id);
        GameObject root = pc.gameObject;
        Damagers(root, root.transform, null, false, 10, 15, 12);
        Hits(root, "Attack", "Damager0");
        Hits(root, "MoveAttack", "Damager1");
        Hits(root, "JumpAttack", "Damager2");
        return Player(pc);
    }

    /// <summary>
    /// The parts every player has: body (Dynamic, PlayerGravityScale), box, sprite, animator with
    /// the state behaviours, PlayerMP, the two ground checks 0.1 below the feet, the HUD (HP and MP
    /// bars). charName is PlayerControl's CharName value (jot 0 ... gac 8, bom 9).
    /// </summary>
    static T PlayerRoot<T>(string name, int charName) where T : PlayerControl
    {
        GameObject root = Root(name, "Player");
        root.layer = PlayerLayer;
        Rigidbody2D body = root.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Dynamic;
        body.gravityScale = PlayerGravityScale;
        root.AddComponent<BoxCollider2D>().size = PlayerSize;
        root.AddComponent<SpriteRenderer>();
        Animator animator = root.AddComponent<Animator>();
        PlayerMP mp = root.AddComponent<PlayerMP>();
        T pc = root.AddComponent<T>();

        FieldInfo charField = typeof(PlayerControl).GetField("charName", BindingFlags.Instance | BindingFlags.NonPublic);
        charField.SetValue(pc, Enum.ToObject(charField.FieldType, charName));
        pc.MaximumHP = 100;
        Build.Set(pc, "playerMP", mp);
        float feet = -PlayerSize.y / 2f - 0.1f;
        Build.Set(pc, "groundCheck", new[] { Point(root, "GroundCheck0", -0.4f, feet), Point(root, "GroundCheck1", 0.4f, feet) });

        GameObject hud = Build.Ui(root, "HUD");
        pc.hpSlider = Slider(hud, "HpSlider", 0);
        Build.Set(mp, "mpSlider", Slider(hud, "MpSlider", 1));
        Build.Set(mp, "MaximumMP", 200);

        StateBehaviours(animator, name);
        return pc;
    }

    /// <summary>
    /// What the animator controller would hold for the flow to go on: PlayerIdle on Idle, and the
    /// spell states of each character (PlayerSpell on the ground, PlayerSpellAir in the air). A spell
    /// clip would return to Idle by itself; in the host `state &lt;Type&gt; Idle` ends it.
    /// </summary>
    static void StateBehaviours(Animator animator, string name)
    {
        animator.AddStateBehaviour("Idle", new PlayerIdle());
        var spell = new PlayerSpell();
        var spellAir = new PlayerSpellAir();
        switch (name)
        {
            case "Jotaro":
                animator.AddStateBehaviour("Spell", spell);      // ground: stand rush on the target
                animator.AddStateBehaviour("Spell1", spellAir);  // air: time stop
                break;
            case "Kakyoin":
                animator.AddStateBehaviour("Spell1", spell);     // ground: emerald splash
                animator.AddStateBehaviour("Combo", spell);      // ground with the helper
                animator.AddStateBehaviour("Spell", spellAir);   // air: the web
                break;
            case "Polnareff":
                animator.AddStateBehaviour("Spell", spell);
                animator.AddStateBehaviour("Combo", spell);
                break;
            case "Avdol":
                animator.AddStateBehaviour("Spell", spell);
                break;
            case "Dio":
                animator.AddStateBehaviour("Spell", spell);      // time stop
                animator.AddStateBehaviour("Spell1", spellAir);  // road roller
                break;
            case "Jolyne":
                animator.AddStateBehaviour("Spell", spell);
                animator.AddStateBehaviour("Combo", spell);
                animator.AddStateBehaviour("SpellAir", spellAir);
                animator.AddStateBehaviour("ComboAir", spellAir);
                break;
        }
    }

    /// <summary>Fills the character's art and sound, then makes it a prefab.</summary>
    static GameObject Player(PlayerControl pc, int placeholders = 4)
    {
        Assets(pc, placeholders);
        return Prefab(pc.gameObject);
    }

    /// <summary>The stand: a child that turns with the player, with its own animator.</summary>
    static T Stand<T>(GameObject root, string name) where T : PlayerStand
    {
        GameObject go = Build.Child(root, name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    static GameObject Hud(PlayerControl pc)
    {
        foreach (Transform child in pc.transform)
            if (child.name == "HUD") return child.gameObject;
        return null;
    }

    /// <summary>The gauge of a timed skill (fields ui and fill), hidden until the skill runs.</summary>
    static void TimedUi(PlayerControl pc, string name)
    {
        GameObject ui = Build.Ui(Hud(pc), name, false);
        Build.Set(pc, "ui", ui);
        Build.Set(pc, "fill", Build.Image(ui, name + "Fill"));
    }

    /// <summary>A cooldown gauge (PlayerCD), hidden until Init.</summary>
    static PlayerCD Cooldown(PlayerControl pc, string name)
    {
        GameObject go = Build.Ui(Hud(pc), name);
        PlayerCD cd = go.AddComponent<PlayerCD>();
        GameObject ui = Build.Ui(go, name + "UI", false);
        Build.Set(cd, "ui", ui);
        Build.Set(cd, "fill", Build.Image(ui, name + "Fill"));
        return cd;
    }

    /// <summary>A bar drawn by resizing (UISlider): type 0 the HP bar with its lagging fill, 1 the MP bar.</summary>
    public static UISlider Slider(GameObject parent, string name, int type)
    {
        GameObject go = Build.Ui(parent, name);
        UISlider slider = go.AddComponent<UISlider>();
        slider.type = type;
        slider.bg = (RectTransform)Build.Ui(go, name + "Bg").transform;
        slider.fill = Build.Many(2, i => (RectTransform)Build.Ui(go, name + "Fill" + i).transform);
        slider.animator = go.AddComponent<Animator>();
        Build.Set(slider, "hpNum", Build.Text(go, name + "Num"));
        return slider;
    }

    /// <summary>
    /// Hit areas of an attack, as children. A stand's are off (the attack clip turns the Damager on
    /// for its frames); a projectile's are on. Each hits the enemies' layer once until its ignore list
    /// is cleared.
    /// </summary>
    static Damager[] Damagers(GameObject parent, Transform attacker, DamagerFloatNumber floatNumber, bool on, params int[] damage)
    {
        return Build.Many(damage.Length, i =>
        {
            GameObject go = damage.Length == 1 && on ? parent : Build.Child(parent, "Damager" + i);
            // a melee hit area reaches 0.5 to 3.5 in front of its attacker (mirrored when it turns)
            if (attacker != null) go.transform.localPosition = new Vector3(2f, 0f, 0f);
            Damager d = go.AddComponent<Damager>();
            d.size = new Vector2(3f, 2f);
            d.Layers = 1 << EnemyLayer;
            d.damage = damage[i];
            d.attacker = attacker;
            d.enabled = on;
            if (floatNumber != null) Build.Set(d, "damagerFloatNumber", floatNumber);
            return d;
        });
    }

    /// <summary>The clip of an attack state: its hit areas (children by name) on for HitLength s.</summary>
    static void Hits(GameObject go, string state, params string[] damagers)
    {
        Hits(go, state, HitLength, damagers);
    }

    static void Hits(GameObject go, string state, float length, params string[] damagers)
    {
        go.GetComponent<Animator>().AddStateBehaviour(state, new HitFrames(state, length, damagers));
    }

    const float HitLength = 0.25f;

    static BuffBurning Burning(GameObject parent, string name)
    {
        BuffBurning burning = Build.Child(parent, name).AddComponent<BuffBurning>();
        Build.Set(burning, "art", Effect("Burning"));
        return burning;
    }

    /// <summary>
    /// A trigger box that finds or slows what stands in it (AreaFindTarget, AreaMoveSpeed); forward
    /// puts it mostly in front of its owner.
    /// </summary>
    static T Area<T>(GameObject parent, string name, Vector2 size, bool forward = false) where T : Component
    {
        GameObject go = Build.Child(parent, name);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        if (forward) box.offset = new Vector2(size.x / 4f, 0f);
        return go.AddComponent<T>();
    }

    /// <summary>A child point at an offset from its owner (it turns with the owner).</summary>
    public static Transform Point(GameObject parent, string name, float x, float y)
    {
        Transform t = Build.Child(parent, name).transform;
        t.localPosition = new Vector3(x, y, 0f);
        return t;
    }

    /// <summary>A point in the world (not moving with its owner), as a scene's marker would be.</summary>
    public static Transform WorldPoint(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        return go.transform;
    }

    // ---------- pools, gunners and what they hand out ----------

    /// <summary>A SimpleObjectPooler child whose copies are made from prefab.</summary>
    public static SimpleObjectPooler Pool(GameObject parent, string name, GameObject prefab, int startAmount = 10)
    {
        SimpleObjectPooler pool = Build.Child(parent, name).AddComponent<SimpleObjectPooler>();
        Build.Set(pool, "prefab", prefab);
        Build.Set(pool, "startAmount", startAmount);
        return pool;
    }

    /// <summary>A GunnerPosition at (x, y) from its owner, its pool of startAmount copies of prefab.</summary>
    public static GunnerPosition GunnerPosition(GameObject parent, string name, GameObject prefab, float x = 0f, float y = 0f, int startAmount = 10)
    {
        GunnerPosition gunner = Build.Child(parent, name).AddComponent<GunnerPosition>();
        gunner.transform.localPosition = new Vector3(x, y, 0f);
        Build.Set(gunner, "objectPooler", Pool(gunner.gameObject, name + "Pooler", prefab, startAmount));
        return gunner;
    }

    /// <summary>A GunnerSummon at (x, y) from its owner, handing out copies of prefab.</summary>
    public static GunnerSummon Summon(GameObject parent, string name, GameObject prefab, float x = 0f, float y = 0f)
    {
        GunnerSummon gunner = Build.Child(parent, name).AddComponent<GunnerSummon>();
        gunner.transform.localPosition = new Vector3(x, y, 0f);
        Build.Set(gunner, "prefab", prefab);
        return gunner;
    }

    /// <summary>A GunnerVelocity (or subclass) shooting from its own place; prefab null leaves the pool to be set later.</summary>
    public static T Gunner<T>(GameObject parent, string name, GameObject prefab) where T : GunnerVelocity
    {
        T gunner = Build.Child(parent, name).AddComponent<T>();
        gunner.shootPoint = gunner.transform;
        if (prefab != null) gunner.objectPooler = Pool(gunner.gameObject, name + "Pooler", prefab);
        return gunner;
    }

    /// <summary>An effect: a sprite whose clip plays once (no clips here, so it stays until reused or destroyed).</summary>
    public static GameObject Effect(string name)
    {
        GameObject go = Root(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        return Prefab(go);
    }

    /// <summary>A projectile that flies at its speed and ends on the first thing its damager touches.</summary>
    static GameObject Bullet(string name, int damage)
    {
        return Prefab(BulletRoot(name, damage));
    }

    /// <summary>A sprite that flies (tag "Bullet"): its animator, a kinematic body and a BulletVelocity at speed.</summary>
    public static BulletVelocity Flyer(string name, int speed)
    {
        GameObject go = Root(name, "Bullet");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        BulletVelocity bullet = go.AddComponent<BulletVelocity>();
        bullet.Speed = speed;
        return bullet;
    }

    static GameObject BulletRoot(string name, int damage)
    {
        BulletVelocity bullet = Flyer(name, 20);
        GameObject go = bullet.gameObject;
        Assets(bullet);
        Damager damager = Damagers(go, null, null, true, damage)[0];
        damager.size = new Vector2(1f, 1f);
        Build.Set(damager, "bulletUnit", go.AddComponent<BulletUnit>());
        // a box that triggers can see (White Album's shield takes the bullets touching it)
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    /// <summary>Kakyoin's emerald: a summon that fires at the first enemy near it, through the pool it is handed.</summary>
    static GameObject Emerald()
    {
        GameObject go = Root("Emerald");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        KakyoinEmerald emerald = go.AddComponent<KakyoinEmerald>();
        emerald.MaximumHP = 1;
        emerald.TargetLayerMask = 1 << EnemyLayer;
        emerald.gunnerVelocity = Gunner<GunnerVelocity>(go, "Gunner", null);
        emerald.gunnerVelocity.shootAngleType = GunnerVelocity.ShootAngleType.Target;
        return Prefab(go);
    }

    /// <summary>Avdol's fire candle: a summon with its own hit area, set up by Init before it is shown.</summary>
    static GameObject FireCandle()
    {
        GameObject go = Root("FireCandle");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        FireCandle candle = go.AddComponent<FireCandle>();
        candle.MaximumHP = 1;
        Build.Set(candle, "TargetLayerMask", (LayerMask)(1 << EnemyLayer));
        Damager damager = Damagers(go, null, null, true, 5)[0];
        damager.buff = Burning(go, "Buff");
        Build.Set(candle, "damager", damager);
        go.GetComponent<Animator>().AddStateBehaviour("Idle", new AIAutoDecision());
        go.AddComponent<DefaultState>();
        return Prefab(go);
    }

    /// <summary>Jolyne's web: a hit area and a slowing area, placed by Fire.</summary>
    static GameObject Web(string name, Vector2 size)
    {
        GameObject go = Root(name);
        go.AddComponent<SpriteRenderer>();
        JolyneWeb web = go.AddComponent<JolyneWeb>();
        Build.Set(web, "animator", go.AddComponent<Animator>());
        Damager damager = Damagers(go, null, null, true, 8)[0];
        damager.size = size;
        Build.Set(web, "damager", damager);
        Build.Set(web, "areaMoveSpeed", Area<AreaMoveSpeed>(go, "AreaMoveSpeed", size));
        // the disappear clip (0.5 s) ends the web: ActiveFalse on leaving it
        Animator animator = go.GetComponent<Animator>();
        animator.AddStateBehaviour("disappear", new HitFrames("disappear", 0.5f));
        animator.AddStateBehaviour("disappear", new ActiveFalse());
        return Prefab(go);
    }

    /// <summary>FloatImg's number: three digit images, six digit styles, its animator and body.</summary>
    public static GameObject FloatNumber()
    {
        GameObject go = Root("FloatNumber");
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        FloatNumber number = go.AddComponent<FloatNumber>();
        Build.Set(number, "nums", Build.Images(go, "Num", 3));
        for (int s = 0; s < 6; s++)
            Build.Set(number, "style" + s, Build.Placeholders<Sprite>("style" + s, 10));
        Build.Set(number, "anim", go.AddComponent<Animator>());
        Build.Set(number, "body2d", body);
        return Prefab(go);
    }

    /// <summary>ConfettiManager's piece: a sprite shot by its BulletVelocity, falling under gravity.</summary>
    public static GameObject Confetti()
    {
        GameObject go = Root("Confetti");
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>().gravityScale = 1f;
        BulletVelocity bullet = go.AddComponent<BulletVelocity>();
        Confetti confetti = go.AddComponent<Confetti>();
        Build.Set(confetti, "spriteRenderer", sprite);
        Build.Set(confetti, "sprites", Build.Placeholders<Sprite>("sprites", 4));
        Build.Set(confetti, "bulletVelocity", bullet);
        return Prefab(go);
    }

    /// <summary>A coin the player picks up by touching it (1 point).</summary>
    public static GameObject Coin()
    {
        return Prefab(CoinRoot("Coin"));
    }

    static GameObject CoinRoot(string name)
    {
        GameObject go = Root(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        Coin coin = go.AddComponent<Coin>();
        coin.PickSfx = Build.Placeholder<AudioClip>("PickSfx");
        return go;
    }

    /// <summary>A coin thrown by CoinPooler.FireCoin: it bounces on the floor (BulletItems) until picked up.</summary>
    public static GameObject CoinItem()
    {
        GameObject go = CoinRoot("CoinItem");
        go.tag = "Bullet";
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        BulletItems items = go.AddComponent<BulletItems>();
        items.ay = -0.5f;
        Assets(items);
        return Prefab(go);
    }

    /// <summary>An afterimage of the haste buff (GhostPooler): its sprite is set by the caller.</summary>
    public static GameObject Ghost()
    {
        return Effect("Ghost");
    }

    /// <summary>An experience orb (ExpGunner) that homes in on the player.</summary>
    public static GameObject Exp()
    {
        GameObject go = Root("Exp");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<ExpGuidance>();
        return Prefab(go);
    }

    // ---------- tilemaps ----------

    /// <summary>
    /// The map section of TilemapID id (TilemapManager.Tilemaps[id]), placed by LevelManager at the
    /// origin: its tiles (TilemapRenderer tagged TheWorld), a solid floor on the Platforms layer
    /// under the start point (top at y 3), walls, the camera triggers, and the coins of a coin run.
    /// A one-screen arena (x 0..25) has one camera trigger, so the camera stays still; a longer
    /// stage has two side by side, so the camera follows the player.
    /// </summary>
    public static GameObject Tilemap(int id)
    {
        GameObject root = Root("Tilemap" + id);
        GameObject tiles = Build.Child(root, "Tiles");
        tiles.tag = "TheWorld";
        tiles.AddComponent<TilemapRenderer>();

        float left, right;
        bool scroll = true;
        if (id == 9) { left = 0f; right = 110f; }               // N'Doul's long stage
        else if (id == 20) { left = -6f; right = 31f; scroll = false; }  // boomerang arena: enemies walk in from -2 and 27
        else if (id == 21) { left = 0f; right = 600f; }         // snow run
        else if (id >= 23 && id <= 32 || id == 36) { left = 0f; right = 300f; }  // coin runs
        else { left = 0f; right = 25f; scroll = false; }        // boss arenas

        Solid(root, "Floor", new Vector2((left + right) / 2f, FloorTop - 1f), new Vector2(right - left + 20f, 2f));
        Solid(root, "WallLeft", new Vector2(left - 0.5f, 10f), new Vector2(1f, 30f));
        Solid(root, "WallRight", new Vector2(right + 0.5f, 10f), new Vector2(1f, 30f));

        if (!scroll)
        {
            CameraTrigger(root, "CameraTrigger", 12.5f, 12.5f, 12.5f, left - 20f, right + 20f);
        }
        else
        {
            // the camera's centre runs from left + 12.5 to right - 12.5, split at the middle
            float mid = (left + right) / 2f;
            CameraTrigger(root, "CameraTrigger0", (left + mid) / 2f, left + 12.5f, mid, left - 20f, mid);
            CameraTrigger(root, "CameraTrigger1", (mid + right) / 2f, mid, right - 12.5f, mid, right + 20f);
        }

        if (id >= 23 && id <= 32 || id == 36)
        {
            GameObject coins = Build.Child(root, "Coins");
            for (int i = 0; i < 40; i++)
            {
                GameObject coin = CoinRoot("Coin" + i);
                coin.transform.parent = coins.transform;
                coin.transform.localPosition = new Vector3(6f + 2f * i, 4f, 0f);
                coin.SetActive(true);
            }
        }
        // the mini-game stages' own content (BoomerangManager, SnowManager)
        MiniGames.Stage(root, id);
        return Prefab(root);
    }

    /// <summary>A solid box on the Platforms layer: it stops bodies and counts as ground.</summary>
    static void Solid(GameObject parent, string name, Vector2 center, Vector2 size)
    {
        GameObject go = Build.Child(parent, name);
        go.layer = Platforms;
        go.transform.localPosition = center;
        go.AddComponent<BoxCollider2D>().size = size;
    }

    /// <summary>
    /// A camera trigger at x cx, y 7 (the 25 x 14 view then shows y 0..14), whose box covers x from
    /// boxMin to boxMax; its bounds keep the camera's centre between xMin and xMax (CameraController
    /// scales left/right by 25).
    /// </summary>
    static void CameraTrigger(GameObject parent, string name, float cx, float xMin, float xMax, float boxMin, float boxMax)
    {
        GameObject go = Build.Child(parent, name);
        go.transform.localPosition = new Vector3(cx, 7f, 0f);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.offset = new Vector2((boxMin + boxMax) / 2f - cx, 0f);
        box.size = new Vector2(boxMax - boxMin, 60f);
        CameraTrigger trigger = go.AddComponent<CameraTrigger>();
        trigger.left = (cx - xMin) / 25f;
        trigger.right = (xMax - cx) / 25f;
    }

    /// <summary>
    /// A solid platform on the Platforms layer in the running scene (centre and size in world
    /// units), e.g. a ledge to walk off for the grace jump.
    /// </summary>
    public static GameObject Platform(Vector2 center, Vector2 size)
    {
        GameObject go = new GameObject("Platform");
        go.layer = Platforms;
        go.transform.position = center;
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    // ---------- helpers ----------

    static GameObject Root(string name, string tag = null)
    {
        return Build.Root(name, tag);
    }

    /// <summary>Makes a built root a prefab asset and returns it.</summary>
    public static GameObject Prefab(GameObject root)
    {
        Engine.MakePrefab(root);
        return root;
    }

    /// <summary>
    /// Fills only the art and sound of c (Sprite, AudioClip, Material and arrays of them) with
    /// placeholders named after the field; the component references are set by hand, since an
    /// empty one (a character without a stand) must stay empty.
    /// </summary>
    static void Assets(Component c, int count = Build.FewPlaceholders)
    {
        MethodInfo load = typeof(Build).GetMethod(nameof(Build.Placeholder));
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                Type ft = f.FieldType;
                if (IsAsset(ft))
                {
                    if (f.GetValue(c) as UnityEngine.Object == null)
                        f.SetValue(c, load.MakeGenericMethod(ft).Invoke(null, new object[] { f.Name }));
                }
                else if (ft.IsArray && IsAsset(ft.GetElementType()))
                {
                    var v = (Array)f.GetValue(c);
                    if (v != null && v.Length > 0) continue;
                    Type et = ft.GetElementType();
                    Array a = Array.CreateInstance(et, count);
                    for (int i = 0; i < count; i++)
                        a.SetValue(load.MakeGenericMethod(et).Invoke(null, new object[] { f.Name + "[" + i + "]" }), i);
                    f.SetValue(c, a);
                }
            }
    }

    static bool IsAsset(Type t)
    {
        return t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material);
    }
}
