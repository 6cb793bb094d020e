// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// `spawn` builders of the stage pieces: hit areas and each of their parts, checkpoints and map
/// sections, coins, pickups, props and hazards, cutscenes. A builder that returns true has set
/// every reference itself; the others leave the rest to Build.Fill.
/// </summary>
public static partial class Spawns
{
    // ---------- damage ----------

    /// <summary>
    /// An enemy's hit area as its attack would hold it: 10 damage to the player, the float number,
    /// the hit colour (blue 1 s), a hit effect, a knockback back to the left and a 1 s stun.
    /// </summary>
    public static bool Damager(Component c)
    {
        GameObject go = c.gameObject;
        Damager d = Props.HitArea(go, Props.PlayerLayer, 10);
        Build.Set(d, "damagerFloatNumber", go.AddComponent<DamagerFloatNumber>());
        Build.Set(d, "damagerColor", Props.Color(go, 1));
        Build.Set(d, "damagerHitEffect", Props.HitEffect(go));
        Build.Set(d, "damagerKnockback", Props.Knockback(go));
        Build.Set(d, "damagerStun", Props.Stun(go, 1f));
        return true;
    }

    // Each part below: an enemy's hit area (10 damage to the player) with only that part.

    public static void DamagerKnockback(Component c) { Build.Set(Props.HitArea(c.gameObject, Props.PlayerLayer, 10), "damagerKnockback", Props.Knockback(c.gameObject)); }

    public static void DamagerStun(Component c) { Build.Set(Props.HitArea(c.gameObject, Props.PlayerLayer, 10), "damagerStun", Props.Stun(c.gameObject, 1f)); }

    public static void DamagerColor(Component c) { Build.Set(Props.HitArea(c.gameObject, Props.PlayerLayer, 10), "damagerColor", Props.Color(c.gameObject, 2)); }

    /// <summary>Halves the player's speed for 3 s.</summary>
    public static void DamagerMoveSpeed(Component c)
    {
        Build.Set(c, "moveSpeedMult", 0.5f);
        Build.Set(c, "moveSpeedDur", 3f);
        Build.Set(Props.HitArea(c.gameObject, Props.PlayerLayer, 10), "damagerMoveSpeed", c);
    }

    /// <summary>Float number style 3 (a number thrown up).</summary>
    public static void DamagerFloatNumber(Component c)
    {
        ((DamagerFloatNumber)c).type = 3;
        Build.Set(Props.HitArea(c.gameObject, Props.PlayerLayer, 10), "damagerFloatNumber", c);
    }

    public static bool DamagerHitEffect(Component c)
    {
        Damager d = Props.HitArea(c.gameObject, Props.PlayerLayer, 10);
        Build.Set(d, "damagerHitEffect", Props.HitEffect(c.gameObject));
        return true;
    }

    /// <summary>Sticks a mark on the player (an effect parented to it).</summary>
    public static void DamagerBuff(Component c)
    {
        Build.Set(c, "buffGo", Prefabs.Effect("BuffMark"));
        Build.Set(Props.HitArea(c.gameObject, Props.PlayerLayer, 10), "damagerBuff", c);
    }

    /// <summary>Burning: 5 a second for 5.5 s, tinted orange.</summary>
    public static void BuffBurning(Component c) { Props.BuffArea(c, 10); }

    /// <summary>Haze: 1 a second for 5.5 s, tinted purple.</summary>
    public static void BuffHaze(Component c) { Props.BuffArea(c, 10); }

    /// <summary>Haste on whoever it touches (no damage): double speed, jump 25, afterimages, 10 s.</summary>
    public static void BuffHaste(Component c) { Props.BuffArea(c, 0); }

    /// <summary>Holds the player in place for 1 s and records the catch.</summary>
    public static void DamagerCaught(Component c)
    {
        Build.Set(c, "dur", 1f);
        Damager d = Props.HitArea(c.gameObject, Props.PlayerLayer, 10);
        Build.Set(d, "damagerCaught", c);
        Build.Set(d, "damagerCatch", c.gameObject.AddComponent<DamagerCatch>());
    }

    public static void DamagerCatch(Component c) { Build.Set(Props.HitArea(c.gameObject, Props.PlayerLayer, 10), "damagerCatch", c); }

    /// <summary>The player's hit area (20 damage to enemies) healing the player by half of it.</summary>
    public static void DamagerLifesteal(Component c)
    {
        Build.Set(c, "lifesteal", 0.5f);
        Build.Set(c, "floatNumber", true);
        PlayerControl pc = Props.Player();
        if (pc != null) Build.Set(c, "unit", pc);
        Damager d = Props.HitArea(c.gameObject, Props.EnemyLayer, 20);
        if (pc != null) d.attacker = pc.transform;
        Build.Set(d, "damagerLifesteal", c);
    }

    /// <summary>The player's hit area (20 damage to enemies) giving the player 20 MP.</summary>
    public static void DamagerMpToGive(Component c)
    {
        Build.Set(c, "mpToGive", 20);
        PlayerControl pc = Props.Player();
        if (pc != null) Build.Set(c, "playerMP", pc.GetComponent<PlayerMP>());
        Damager d = Props.HitArea(c.gameObject, Props.EnemyLayer, 20);
        if (pc != null) d.attacker = pc.transform;
        Build.Set(d, "damagerMpToGive", c);
    }

    // The hit area's damage set by a caller (`click DamagerSetDmg SetDmg 30`), and the ignore
    // list cleared by an animation event or a timer, so it hits again.
    public static void DamagerSetDmg(Component c) { Build.Set(c, "damager", Props.HitArea(c.gameObject, Props.PlayerLayer, 10)); }

    public static void UpdateDamager(Component c) { Build.Set(c, "dmg", Props.HitArea(c.gameObject, Props.PlayerLayer, 10)); }

    public static void DamagerClearIgnoreList(Component c) { Build.Set(c, "damager", Props.HitArea(c.gameObject, Props.PlayerLayer, 10)); }

    public static void DamagerUnitsListClear(Component c) { ((DamagerUnitsListClear)c).damager = Props.HitArea(c.gameObject, Props.PlayerLayer, 10); }

    /// <summary>Hits again every second.</summary>
    public static void DamagerAutoClear(Component c) { Build.Set(c, "damager", Props.HitArea(c.gameObject, Props.PlayerLayer, 10)); }

    /// <summary>A trigger box; the base class has no effect of its own.</summary>
    public static void DamagerTrigger(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(2f, 2f));
        Build.Set(c, "damage", 10);
    }

    /// <summary>A trigger box: 10 damage and the knockback away from it (2 s without control).</summary>
    public static void DamagerTriggerKnockback(Component c)
    {
        DamagerTrigger(c);
    }

    /// <summary>A target that dies at 10 HP (a kill reward that drops nothing).</summary>
    public static void KillRewards(Component c)
    {
        Props.Target(c.gameObject);
    }

    /// <summary>A target that dies at 10 HP and throws 5 coins.</summary>
    public static void KillRewardsCoins(Component c)
    {
        Props.Target(c.gameObject);
        Build.Set(c, "raycastAccurate", 5);
        Build.Set(c, "angleDistance", 10);
    }

    /// <summary>A target that dies at 10 HP and drops a water rune that bounces on the floor.</summary>
    public static void KillRewardsItems(Component c)
    {
        Props.Target(c.gameObject);
        var gunner = Prefabs.Gunner<GunnerVelocityItems>(c.gameObject, "GunnerDrop", Props.RuneItem());
        gunner.shootAngle = 90;
        Build.Set(c, "gunnerDrop", new GunnerVelocity[] { gunner });
    }

    // ---------- checkpoints, map sections, camera ----------

    /// <summary>
    /// Checkpoint 1 of the current map section, in it (the saved point is its offset from the
    /// section), with a wall behind it that comes up when it is reached.
    /// </summary>
    public static void CheckPoint(Component c)
    {
        CheckPoint cp = (CheckPoint)c;
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Build.Set(cp, "anim", c.gameObject.AddComponent<Animator>());
        cp.checkPointID = 1;
        cp.tilemapID = TempData.GetTilemapID();
        Build.Set(cp, "MapCollider", Build.Child(c.gameObject, "MapCollider", false));
        Props.InSection(c.transform, null);
    }

    /// <summary>
    /// Loads a map section when walked into: the stage's own map again, in place (the host's maps
    /// are walled at both ends, so a section joined on the right could not be walked into).
    /// </summary>
    public static void SetupTilemap(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Build.Set(c, "ID", TempData.GetTilemapID());
        Props.InSection(c.transform, "Sections");
        Build.Set(c, "v2", Vector2.zero);
    }

    /// <summary>Unloads the previous map section when walked into.</summary>
    public static void UninstallTilemap(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
    }

    /// <summary>A one-screen camera area (25 x 14) that holds the camera still.</summary>
    public static void CameraTrigger(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(25f, 14f));
    }

    /// <summary>Two background layers that slide with the camera across a 100 x 30 area.</summary>
    public static void FollowCamera(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(100f, 30f));
        ((FollowCamera)c).backgroundParallaxes = Build.Many(2, i =>
        {
            GameObject layer = Build.Child(c.gameObject, "Background" + i);
            layer.AddComponent<SpriteRenderer>();
            return new BackgroundParallax { go = layer, _xLeft = 2f * (i + 1), _xRight = -2f * (i + 1) };
        });
    }

    // ---------- coins and points ----------

    public static bool Coin(Component c)
    {
        Props.Pickable((Coin)c, new Vector2(1f, 1f));
        return true;
    }

    /// <summary>Puts 5 coins on the way ahead (2 to 10 units right of it) when walked into.</summary>
    public static void CoinTrigger(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Build.Set(c, "points", Props.Points(c.gameObject, 5));
    }

    /// <summary>An arrow sign that fades and puts 4 coins ahead, one every 0.05 s.</summary>
    public static void CoinTriggerArrow(Component c)
    {
        c.gameObject.AddComponent<SpriteRenderer>();
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Build.Set(c, "points", Props.Points(c.gameObject, 4));
    }

    // ---------- pickups ----------

    public static bool PickableItem(Component c) { Props.Pickable((PickableItem)c, new Vector2(1f, 1f)); return true; }

    public static bool BountyRunes(Component c) { Props.Pickable((PickableItem)c, new Vector2(1f, 1f)); return true; }

    public static bool WaterRunes(Component c) { Props.Pickable((PickableItem)c, new Vector2(1f, 1f)); return true; }

    /// <summary>Gives haste (BuffHaste on a child, the buff's source) to whoever picks it.</summary>
    public static bool HasteRunes(Component c)
    {
        HasteRunes rune = (HasteRunes)c;
        Props.Pickable(rune, new Vector2(1f, 1f));
        rune.buff = Build.Child(c.gameObject, "BuffHaste").AddComponent<BuffHaste>();
        return true;
    }

    /// <summary>A dropped coin: it falls, bounces on the floor and is picked up by walking into it.</summary>
    public static bool BulletItems(Component c)
    {
        BulletItems items = (BulletItems)c;
        c.gameObject.tag = "Bullet";
        c.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        items.ay = -0.5f;
        Build.Set(items, "bulletAudio", Build.Placeholder<AudioClip>("bulletAudio"));
        Props.Pickable(c.gameObject.AddComponent<Coin>(), new Vector2(1f, 1f));
        return true;
    }

    // ---------- props and hazards ----------

    /// <summary>
    /// A pit 2 wide at floor level: walking into it falls in. The rescue (AbysmManager) pulls the
    /// player back to the start point 5 left of it; with no rescues left, or for a character the
    /// rescue does not carry, the player dies.
    /// </summary>
    public static bool Abysm(Component c)
    {
        GameObject go = c.gameObject;
        BoxCollider2D center = Props.Trigger(go, new Vector2(2f, 2f));
        Build.Set(c, "center", center);
        Build.Set(c, "startPoint", Prefabs.Point(go, "StartPoint", -5f, 0f));
        Build.Set(c, "left", Prefabs.Point(go, "Left", -1.5f, -1f));
        Build.Set(c, "right", Prefabs.Point(go, "Right", 1.5f, -1f));
        BoxCollider2D bottom = Build.Child(go, "Bottom").AddComponent<BoxCollider2D>();
        bottom.transform.localPosition = new Vector3(0f, -2f, 0f);
        bottom.isTrigger = true;
        Build.Set(c, "bottom", bottom);
        return true;
    }

    /// <summary>A spring pad: walking over it throws the player up at 30.</summary>
    public static void Jumper(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(2f, 2f));
        c.gameObject.AddComponent<Animator>();
        ((Jumper)c).JumpPlatformBoost = 30f;
    }

    /// <summary>A one-way door that opens the first time the player reaches it.</summary>
    public static void OneWay(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Build.Set(c, "animator", c.gameObject.AddComponent<Animator>());
    }

    /// <summary>A gate that shuts behind the player, with its sound; the Close and Open states play a sound too (PlaySE).</summary>
    public static void Gate(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Animator anim = c.gameObject.AddComponent<Animator>();
        var se = new PlaySE();
        Build.Set(se, "Sfx", Build.Placeholder<AudioClip>("GateSfx"));
        anim.AddStateBehaviour("Close", se);
        anim.AddStateBehaviour("Open", se);
        Build.Set(c, "animator", anim);
    }

    /// <summary>Quicksand 6 x 4 (tagged Environment: a time stop stills it).</summary>
    public static bool Sand(Component c)
    {
        c.gameObject.tag = "Environment";
        GameObject area = Build.Child(c.gameObject, "AreaSand");
        Props.Trigger(area, new Vector2(6f, 4f));
        Build.Set(c, "areaSand", area.AddComponent<AreaSand>());
        return true;
    }

    public static void AreaSand(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(6f, 4f));
    }

    /// <summary>Snow falling on the arena: 7 droppers (x -5..29, y 15), each every 1 to 2.2 s, 5 damage a flake.</summary>
    public static bool SnowManager(Component c)
    {
        SnowManager snow = (SnowManager)c;
        c.gameObject.tag = "Environment";
        GameObject flake = Props.Shot("Snow", 10f, 5);
        snow.gunnerVelocities = Build.Many(7, i => (GunnerVelocity)Prefabs.Gunner<GunnerVelocity>(c.gameObject, "GunnerSnow" + i, flake));
        snow.attackSpeed = Build.Many(7, i => 1f + 0.2f * i);
        return true;
    }

    /// <summary>A pop-up that shoots straight up, after 2 s and 1 s in turn (5 damage).</summary>
    public static bool PopComponent(Component c)
    {
        PopComponent pop = (PopComponent)c;
        c.gameObject.tag = "Environment";
        pop.gunnerVelocity = Prefabs.Gunner<GunnerVelocity>(c.gameObject, "GunnerPop", Props.Shot("Pop", 10f, 5));
        pop.gunnerVelocity.shootAngle = 90;
        pop.attackSpeed = new[] { 1f, 2f };
        return true;
    }

    /// <summary>Oil that bursts into a flame (10 damage, gone after 1 s) when a boss's fire ignites it.</summary>
    public static bool Combustible(Component c)
    {
        Combustible oil = (Combustible)c;
        c.gameObject.AddComponent<SpriteRenderer>();
        Build.Set(oil, "destroy", true);
        GameObject flame = Build.Root("Flame");
        flame.AddComponent<SpriteRenderer>();
        flame.AddComponent<Animator>();
        Props.HitArea(flame, Props.PlayerLayer, 10);
        flame.AddComponent<Duration>().TimeBeforeDestruction = 1f;
        Engine.MakePrefab(flame);
        oil.flame = flame;
        return true;
    }

    /// <summary>A 3 x 0.5 platform (Platforms layer, tagged MovingPlatform) going 5 right and back, waiting 0.5 s at each end.</summary>
    public static bool MovingPlatform(Component c)
    {
        GameObject go = c.gameObject;
        go.tag = "MovingPlatform";
        go.layer = Props.Platforms;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(3f, 0.5f);
        Build.Set(c, "pathElements", new List<PathMovementElement>
        {
            new PathMovementElement { PathElementPosition = new Vector3(5f, 0f, 0f), Delay = 0.5f },
            new PathMovementElement { PathElementPosition = Vector3.zero, Delay = 0.5f },
        });
        return true;
    }

    /// <summary>Stage scenery that a time stop stills (tagged Environment).</summary>
    public static void Environment(Component c)
    {
        c.gameObject.tag = "Environment";
    }

    /// <summary>Gone after 2 s.</summary>
    public static void Duration(Component c)
    {
        ((Duration)c).TimeBeforeDestruction = 2f;
    }

    /// <summary>A "go ahead" hint that fades (state "off") when the player passes, then hides (ActiveFalse on leaving "off").</summary>
    public static void GoAhead(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Animator anim = c.gameObject.AddComponent<Animator>();
        anim.AddStateBehaviour("off", new ActiveFalse());
        Build.Set(c, "anim", anim);
    }

    /// <summary>Its clip's event (AnimNextOn) turns on the next bricks: three 2 apart on its right, each a child with its animator.</summary>
    public static void BlinkBrick(Component c)
    {
        ((BlinkBrick)c).animators = Props.Animated(c.gameObject, "Brick", 3, 2f);
    }

    /// <summary>Poison puffs: AnimFire(i) plays puff i (a child with its animator) at a random place about it.</summary>
    public static void PoisonEffect(Component c)
    {
        Build.Set(c, "animator", Props.Animated(c.gameObject, "Puff", 3, 0f));
    }

    /// <summary>Something dropped from above: it falls and, on the floor, turns into a hit effect.</summary>
    public static void RaycastPlatforms(Component c)
    {
        c.gameObject.AddComponent<SpriteRenderer>();
        c.gameObject.AddComponent<Rigidbody2D>().gravityScale = 1f;
        ((RaycastPlatforms)c).go = Prefabs.Effect("Landed");
    }

    // ---------- cutscenes ----------

    /// <summary>
    /// The trigger of a boss's intro: the boss is the first AI in the scene (spawn it first). The
    /// trigger goes when its Intro clip ends (AutoDestroy on leaving "Intro").
    /// </summary>
    public static bool TTCutscene(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Animator anim = c.gameObject.AddComponent<Animator>();
        anim.AddStateBehaviour("Intro", new AutoDestroy());
        Build.Set(c, "boss", Object.FindObjectOfType<AI>());
        return true;
    }

    /// <summary>A pop-up over the player's head that follows it for 3 s.</summary>
    public static void TTPop(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        GameObject pop = Build.Root("Pop");
        pop.AddComponent<SpriteRenderer>();
        pop.AddComponent<Animator>();
        pop.AddComponent<Duration>().TimeBeforeDestruction = 3f;
        Engine.MakePrefab(pop);
        Build.Set(c, "buff", pop);
    }

    /// <summary>A boss's showy entrance: six pieces thrown from 1 above it (`send BossIntroArtistic AnimFire 0..5`, then AnimDestroy).</summary>
    public static bool BossIntroArtistic(Component c)
    {
        Props.Trigger(c.gameObject, new Vector2(1f, 6f));
        Build.Set(c, "animator", c.gameObject.AddComponent<Animator>());
        Build.Set(c, "shootPoint", Prefabs.Point(c.gameObject, "ShootPoint", 0f, 1f));
        Build.Set(c, "bulletVelocities", Build.Many(6, i => Props.Shot("IntroPiece" + i, 15f, 0)));
        return true;
    }
}

/// <summary>What the stage-piece builders share.</summary>
public static class Props
{
    public const int Platforms = 8;
    public const int PlayerLayer = 9;   // Player1: what enemies' hit areas hurt
    public const int EnemyLayer = 10;   // Player2: what the player's hit areas hurt

    public static PlayerControl Player()
    {
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        return p == null ? null : p.GetComponent<PlayerControl>();
    }

    /// <summary>A trigger box of that size on go (its own, if it has one).</summary>
    public static BoxCollider2D Trigger(GameObject go, Vector2 size)
    {
        BoxCollider2D box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    /// <summary>A 2 x 2 hit area on go hurting the layer by damage; the hit comes from go itself.</summary>
    public static Damager HitArea(GameObject go, int layer, int damage)
    {
        Damager d = go.GetComponent<Damager>() ?? go.AddComponent<Damager>();
        d.size = new Vector2(2f, 2f);
        d.Layers = 1 << layer;
        d.damage = damage;
        return d;
    }

    public static DamagerKnockback Knockback(GameObject go)
    {
        DamagerKnockback k = go.AddComponent<DamagerKnockback>();
        k.dur = 0.5f;
        k.offset = new Vector2(0f, 0.5f);
        k.knockback = new Vector2(-10f, 10f);
        return k;
    }

    public static DamagerStun Stun(GameObject go, float dur)
    {
        DamagerStun s = go.AddComponent<DamagerStun>();
        s.SetDur(dur);
        return s;
    }

    public static DamagerColor Color(GameObject go, int color)
    {
        DamagerColor dc = go.AddComponent<DamagerColor>();
        dc.SetColor(color);
        Build.Set(dc, "dur", 1f);
        return dc;
    }

    /// <summary>The hit effect on a child (it moves to the hit point), shot from its GunnerPosition's pool.</summary>
    public static DamagerHitEffect HitEffect(GameObject go)
    {
        GameObject child = go.GetComponent<DamagerHitEffect>() != null ? go : Build.Child(go, "HitEffect");
        DamagerHitEffect effect = child.GetComponent<DamagerHitEffect>() ?? child.AddComponent<DamagerHitEffect>();
        GunnerPosition gunner = child.GetComponent<GunnerPosition>();
        Build.Set(gunner, "objectPooler", Prefabs.Pool(child, "HitEffectPooler", Prefabs.Effect("HitEffect"), 3));
        Build.Set(effect, "gunnerDamagerHitEffect", gunner);
        return effect;
    }

    /// <summary>A hit area whose Buff (c) starts on whoever it hits.</summary>
    public static void BuffArea(Component c, int damage)
    {
        if (!(c is BuffHaste)) Build.Set(c, "art", Prefabs.Effect(c.GetType().Name + "Art"));
        Damager d = HitArea(c.gameObject, PlayerLayer, damage);
        d.buff = (Buff)c;
    }

    /// <summary>What a kill reward hangs on: a unit of 10 HP on the enemies' layer with a 2 x 2 box.</summary>
    public static Unit Target(GameObject go)
    {
        go.layer = EnemyLayer;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        Trigger(go, new Vector2(2f, 2f));
        Unit unit = go.AddComponent<Unit>();
        unit.MaximumHP = 10;
        return unit;
    }

    /// <summary>A pickup: a trigger box, its sound and pick effect.</summary>
    public static void Pickable(PickableItem item, Vector2 size)
    {
        GameObject go = item.gameObject;
        if (go.GetComponent<SpriteRenderer>() == null) go.AddComponent<SpriteRenderer>();
        Trigger(go, size);
        item.PickSfx = Build.Placeholder<AudioClip>("PickSfx");
        item.Effect = Prefabs.Effect("PickEffect");
    }

    /// <summary>A water rune dropped by a kill: it bounces on the floor until picked.</summary>
    public static GameObject RuneItem()
    {
        GameObject go = Build.Root("WaterRunesItem", "Bullet");
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BulletItems items = go.AddComponent<BulletItems>();
        items.ay = -0.5f;
        Build.Set(items, "jumpOnce", true);
        Build.Set(items, "bulletAudio", Build.Placeholder<AudioClip>("bulletAudio"));
        Pickable(go.AddComponent<WaterRunes>(), new Vector2(1f, 1f));
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>A shot flying at speed that ends on the first thing it hurts (damage 0: harmless, kept until its owner clears it).</summary>
    public static GameObject Shot(string name, float speed, int damage)
    {
        GameObject go = Build.Root(name, "Bullet");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<BulletVelocity>().Speed = speed;
        if (damage > 0)
        {
            Damager d = HitArea(go, PlayerLayer, damage);
            d.size = new Vector2(1f, 1f);
            Build.Set(d, "bulletUnit", go.AddComponent<BulletUnit>());
            // one that misses is gone after 3 s
            go.AddComponent<Duration>().TimeBeforeDestruction = 3f;
        }
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>count points 2 apart, starting 2 right of go.</summary>
    public static Transform[] Points(GameObject go, int count)
    {
        return Build.Many(count, i => Prefabs.Point(go, "Point" + i, 2f + 2f * i, 0f));
    }

    /// <summary>count sprites with their animators, children of go, space apart and from it (the pieces its clips play).</summary>
    public static Animator[] Animated(GameObject go, string name, int count, float space)
    {
        return Build.Many(count, i =>
        {
            GameObject piece = Prefabs.Point(go, name + i, space * (i + 1), 0f).gameObject;
            piece.AddComponent<SpriteRenderer>();
            return piece.AddComponent<Animator>();
        });
    }

    /// <summary>
    /// Puts a stage piece into the current map section (under its child named group, made if
    /// missing, when group is not null), keeping its place; returns the section.
    /// </summary>
    public static Transform InSection(Transform piece, string group)
    {
        GameObject section = Singleton<TilemapManager>.Instance.currTilemap;
        Transform parent = section.transform;
        if (group != null)
        {
            Transform g = null;
            foreach (Transform child in parent)
                if (child.name == group) g = child;
            parent = g != null ? g : Build.Child(section, group).transform;
        }
        piece.SetParent(parent, true);
        return section.transform;
    }
}
