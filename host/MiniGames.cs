// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the level prefabs of the two mini-game stages hold (Prefabs.Tilemap calls Stage): the
/// boomerang arena (20) has its BoomerangManager with the enemy and box summons, the snow run (21)
/// its SnowManager snowing through seven gunners and coins to jump for. Both stages start by themselves
/// when the tilemap is set up.
/// </summary>
public static class MiniGames
{
    const int Platforms = 8;
    const int PlayerLayer = 9;     // Player1
    const int EnemyLayer = 10;     // Player2

    public static void Stage(GameObject tilemap, int id)
    {
        if (id == 20) Boomerang(tilemap);
        else if (id == 21) Snow(tilemap);
    }

    // ---------- 20 boomerang arena ----------

    static void Boomerang(GameObject tilemap)
    {
        GameObject go = Build.Child(tilemap, "BoomerangManager");
        BoomerangManager manager = go.AddComponent<BoomerangManager>();
        // BoomerangManager moves the enemy gunner to each arena edge before it fires
        Build.Set(manager, "gunnerSummonEnemy", Prefabs.Summon(go, "GunnerSummonEnemy", Enemy(), 0f, 4f));
        // the box hops 3 on and 2 down, then 3 on and 2 up: it crosses the arena above the floor
        Build.Set(manager, "gunnerSummonBox", Prefabs.Summon(go, "GunnerSummonBox", Box(), -5f, 6f));
    }

    /// <summary>
    /// The enemy walks 30 units across the arena, hurting the player it touches (10); one boomerang
    /// hit kills it and it drops a coin.
    /// </summary>
    static GameObject Enemy()
    {
        GameObject go = Unit("AIBoomerangEnemy", new Vector2(1f, 2f));
        AIBoomerangEnemy ai = go.AddComponent<AIBoomerangEnemy>();
        ai.MaximumHP = 10;
        ai.buffs = new List<Buff>();
        go.AddComponent<KillRewardsCoins>();
        go.AddComponent<AnimatorClips>();
        Damager touch = Build.Child(go, "Damager").AddComponent<Damager>();
        touch.size = new Vector2(1f, 2f);
        touch.Layers = 1 << PlayerLayer;
        touch.damage = 10;
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>A box that hops across the arena and leaves after six hops; broken, it drops five coins.</summary>
    static GameObject Box()
    {
        GameObject go = Unit("AIBox", new Vector2(2f, 2f));
        AIBox ai = go.AddComponent<AIBox>();
        ai.MaximumHP = 20;
        ai.buffs = new List<Buff>();
        KillRewardsCoins coins = go.AddComponent<KillRewardsCoins>();
        Build.Set(coins, "raycastAccurate", 5);
        Build.Set(coins, "angleDistance", 10);
        go.AddComponent<AnimatorClips>();
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// An enemy unit: on the enemies' layer, tagged "AI", a trigger box the player's hit areas find,
    /// and its animator's states: Idle decides (AIAutoDecision), Death turns it off when it ends
    /// (ActiveFalse), so the summon can hand it out again.
    /// </summary>
    static GameObject Unit(string name, Vector2 size)
    {
        GameObject go = Build.Root(name, "AI");
        go.layer = EnemyLayer;
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        Animator animator = go.AddComponent<Animator>();
        animator.AddStateBehaviour("Idle", new AIAutoDecision());
        animator.AddStateBehaviour("Death", new ActiveFalse());
        return go;
    }

    // ---------- 21 snow run ----------

    static void Snow(GameObject tilemap)
    {
        GameObject go = Build.Child(tilemap, "SnowManager");
        SnowManager snow = go.AddComponent<SnowManager>();
        GameObject snowflake = Snowflake();
        snow.gunnerVelocities = Build.Many(7, i => Prefabs.Gunner<GunnerVelocity>(go, "GunnerSnow" + i, snowflake));
        snow.attackSpeed = new[] { 1f, 1.3f, 1.6f, 1.9f, 2.2f, 2.5f, 2.8f };

        // coins over the run, one jump high
        GameObject coins = Build.Child(tilemap, "Coins");
        for (int i = 0; i < 40; i++)
        {
            GameObject coin = Build.Child(coins, "Coin" + i);
            coin.transform.localPosition = new Vector3(20f + 12f * i, 7.5f, 0f);
            coin.AddComponent<SpriteRenderer>();
            coin.AddComponent<Animator>();
            coin.AddComponent<BoxCollider2D>().isTrigger = true;
            coin.AddComponent<Coin>().PickSfx = Build.Placeholder<AudioClip>("PickSfx");
        }
    }

    /// <summary>A snowflake: it falls at its speed and melts on the ground; it touches no unit.</summary>
    static GameObject Snowflake()
    {
        GameObject go = Build.Root("Snowflake", "Bullet");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        BulletVelocity bullet = go.AddComponent<BulletVelocity>();
        bullet.Speed = 8;
        // the projectile's end on the first overlap (Damager -> BulletUnit), with the floor only
        Damager damager = go.AddComponent<Damager>();
        damager.size = new Vector2(0.5f, 0.5f);
        damager.Layers = 1 << Platforms;
        damager.damage = 0;
        Build.Set(damager, "bulletUnit", go.AddComponent<BulletUnit>());
        Engine.MakePrefab(go);
        return go;
    }
}

/// <summary>
/// Stand-in for what an enemy's animator controller does by itself (there are no clips here): it
/// enters its default state Idle at its first update after the object is turned on (Unity's
/// animator runs after the scripts' Update), and a Death clip ends after length seconds, leaving
/// the state (whose ActiveFalse turns the object off).
/// </summary>
public class AnimatorClips : MonoBehaviour
{
    public float length = 0.5f;
    Animator animator;
    bool entry;
    string enabledIn;
    float deathTime;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        entry = true;
        enabledIn = animator.CurrentState;
        deathTime = 0f;
    }

    void Update()
    {
        if (entry)
        {
            entry = false;
            // not if a trigger has already moved it on (killed as it came)
            if (animator.CurrentState == enabledIn) animator.Play("Idle");
            return;
        }
        if (animator.CurrentState != "Death") return;
        deathTime += Time.deltaTime;
        if (deathTime >= length) animator.Play("Exit");
    }
}
