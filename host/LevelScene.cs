// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // ---------- 2 Level ----------

    /// <summary>
    /// The level: LevelManager with the player prefabs (Prefabs.Player by character id, and the
    /// mini-game player), TilemapManager with a tilemap prefab per TilemapID, the camera, the HUD
    /// (timer, points, touch controls), the pause, victory, lose and character screens, the
    /// dialogue box, and the scene's pools and helpers (FloatImg, CommonEffectGunner,
    /// ConfettiManager, CoinPooler, GhostPooler, ExpGunner, AbysmManager, TheWorldColorS). The
    /// player appears 1 s after the start: LevelManager.Instance.player.
    /// </summary>
    public static void Level()
    {
        // ---- prefabs ----
        GameObject[] players = Build.Many(Prefabs.Characters, Prefabs.Player);
        // Only miniGamePlayer[0] is ever used, for both stages whose Player is 1: the scene's array
        // holds the one that fits the stage being entered (the snow run 21, else the boomerang arena).
        GameObject boomerang = Prefabs.BoomerangPlayer();
        GameObject snow = Prefabs.SnowGoPlayer();
        GameObject[] miniGame = TempData.GetStageID() == 21 ? new[] { snow, boomerang } : new[] { boomerang, snow };
        GameObject[] tilemaps = Build.Many(TilemapCount(), Prefabs.Tilemap);

        // ---- camera ----
        GameObject cameraGo = Build.Root("Main Camera", "MainCamera");
        cameraGo.transform.position = new Vector3(0f, 0f, -10f);
        cameraGo.AddComponent<Camera>();
        CameraController cameraController = cameraGo.AddComponent<CameraController>();
        // it follows itself until FindHero; set here too, since LevelManager.Start may come first
        Build.Set(cameraController, "targetTransform", cameraGo.transform);

        // ---- level ----
        GameObject levelGo = Build.Root("LevelManager");
        LevelManager levelManager = levelGo.AddComponent<LevelManager>();
        levelManager.playerPrefab = players;
        Build.Set(levelManager, "miniGamePlayer", miniGame);

        GameObject tilemapGo = Build.Root("TilemapManager");
        tilemapGo.AddComponent<TilemapManager>().Tilemaps = tilemaps;

        GameObject timeScaleGo = Build.Root("TimeScale");
        timeScaleGo.AddComponent<TimeScale>();

        GameObject theWorldGo = Build.Root("TheWorldColorS");
        theWorldGo.AddComponent<TheWorldColorS>();

        // ---- pools ----
        GameObject floatImgGo = Build.Root("FloatImg");
        FloatImg floatImg = floatImgGo.AddComponent<FloatImg>();
        Build.Set(floatImg, "objectPooler", Prefabs.Pool(floatImgGo, "FloatNumberPooler", Prefabs.FloatNumber()));

        GameObject effectsGo = Build.Root("CommonEffectGunner");
        CommonEffectGunner effects = effectsGo.AddComponent<CommonEffectGunner>();
        Build.Set(effects, "poolerJump", Prefabs.Pool(effectsGo, "PoolerJump", Prefabs.Effect("JumpEffect")));
        Build.Set(effects, "poolerGround", Prefabs.Pool(effectsGo, "PoolerGround", Prefabs.Effect("GroundEffect")));
        Build.Set(effects, "poolerDash", Prefabs.Pool(effectsGo, "PoolerDash", Prefabs.Effect("DashEffect")));

        GameObject confettiGo = Build.Root("ConfettiManager");
        ConfettiManager confetti = confettiGo.AddComponent<ConfettiManager>();
        Build.Set(confetti, "objectPooler", Prefabs.Pool(confettiGo, "ConfettiPooler", Prefabs.Confetti(), 30));
        Build.Set(confetti, "se", Build.Placeholder<AudioClip>("se"));

        GameObject coinGo = Build.Root("CoinPooler");
        CoinPooler coins = coinGo.AddComponent<CoinPooler>();
        Build.Set(coins, "gunnerPosition", Prefabs.GunnerPosition(coinGo, "GunnerCoin", Prefabs.Coin()));
        Build.Set(coins, "gunnerVelocityItems", Prefabs.Gunner<GunnerVelocityItems>(coinGo, "GunnerCoinItems", Prefabs.CoinItem()));

        GameObject ghostGo = Build.Root("GhostPooler");
        GhostPooler ghosts = ghostGo.AddComponent<GhostPooler>();
        Build.Set(ghosts, "objectPooler", Prefabs.Pool(ghostGo, "GhostPool", Prefabs.Ghost()));

        GameObject expGo = Build.Root("ExpGunner");
        ExpGunner exp = expGo.AddComponent<ExpGunner>();
        Build.Set(exp, "objectPooler", Prefabs.Pool(expGo, "ExpPool", Prefabs.Exp()));

        // ---- canvas ----
        GameObject canvas = Build.Root("Canvas");
        // moves between the HUD and the character screen
        Animator canvasAnim = canvas.AddComponent<Animator>();

        GameTimer timer = Build.Panel<GameTimer>(canvas, "GameTimer");
        GameObject timerGo = timer.gameObject;
        Build.Set(timer, "timerUIAnim", timerGo.AddComponent<Animator>());
        Build.Set(timer, "countdownAudio", Build.Placeholder<AudioClip>("countdownAudio"));
        // mm:ss, two digits each; the countdown writes only the seconds
        Build.Set(timer, "images", Build.Images(timerGo, "TimerDigit", 4));
        Build.Set(timer, "Style", Build.Placeholders<Sprite>("Style", 10));
        GameObject countdown = Build.Ui(timerGo, "Countdown");
        Build.Set(timer, "countdownUIAnim", countdown.AddComponent<Animator>());
        Build.Set(timer, "countdownImg", Build.Image(countdown, "CountdownImg"));

        GamePoints points = Build.Panel<GamePoints>(canvas, "GamePoints");
        Image[] pointDigits = Build.Images(points.gameObject, "PointsDigit", 3);
        // tens and hundreds stay clear until the points reach them
        pointDigits[1].color = new Color32(255, 255, 255, 0);
        pointDigits[2].color = new Color32(255, 255, 255, 0);
        Build.Set(points, "images", pointDigits);
        Build.Set(points, "imgAnim", Build.Many(3, i => pointDigits[i].gameObject.AddComponent<Animator>()));
        Build.Set(points, "Style", Build.Placeholders<Sprite>("Style", 10));

        // the touch controls; InputManager reads keys and touches on the object named "Control"
        GameObject control = Build.Ui(canvas, "Control");
        control.AddComponent<InputManager>();
        ControlManager controlManager = control.AddComponent<ControlManager>();
        Build.Set(controlManager, "rt", (RectTransform)control.transform);
        // arrows on the left (the sliders move them right), A B C on the right (moved left);
        // ControlType 1 hides C, 2 hides B and C
        string[] buttons = { "ArrowLeft", "ArrowRight", "BtnA", "BtnB", "BtnC" };
        Vector2[] at = { new Vector2(-800f, -400f), new Vector2(-600f, -400f), new Vector2(800f, -400f), new Vector2(600f, -400f), new Vector2(700f, -220f) };
        Build.Set(controlManager, "controlBtn", Build.Many(5, i =>
        {
            var rt = (RectTransform)Build.Image(control, buttons[i]).transform;
            rt.anchoredPosition = at[i];
            return rt;
        }));

        // the pause button opens the menu
        Build.Button(canvas, "BtnMenu");
        MenuUI menu = Build.Panel<MenuUI>(canvas, "Menu");
        GameObject menuGo = menu.gameObject;
        menu.levelCanvas = canvasAnim;
        menu.animator = menuGo.AddComponent<Animator>();
        Build.Button(menuGo, "BtnResume");
        Build.Set(menu, "BtnChar", Build.Button(menuGo, "BtnCharacter", onClick: "MenuUI BtnCharacter"));
        Build.Button(menuGo, "BtnRestart");
        Build.Button(menuGo, "BtnMainMenu");

        VictoryUI victory = Build.Panel<VictoryUI>(canvas, "Victory");
        victory.gameObject.AddComponent<Animator>();
        Build.Button(victory.gameObject, "BtnVictory");

        LoseUI lose = Build.Panel<LoseUI>(canvas, "Lose");
        lose.gameObject.AddComponent<Animator>();
        Button loseButton = Build.Button(lose.gameObject, "BtnLose");
        Build.Set(lose, "text", Build.Text(loseButton.gameObject, "BtnLoseText"));

        // the character screen of the pause menu: picking a character restarts the level with it
        CharacterPanel(canvas, canvasAnim, true, menu.animator);

        DialogueBox dialogue = Build.Panel<DialogueBox>(canvas, "DialogueBox");
        Build.Set(dialogue, "text", Build.Text(dialogue.gameObject, "DialogueText"));

        // pits: the rescue vehicle follows the player, its counter is on the canvas
        GameObject abysmGo = Build.Root("AbysmManager");
        AbysmManager abysm = abysmGo.AddComponent<AbysmManager>();
        GameObject vehicles = Build.Child(abysmGo, "Vehicles");
        vehicles.AddComponent<SpriteRenderer>();
        vehicles.AddComponent<Animator>();
        Build.Set(abysm, "vehicles", vehicles);
        // indexed by the rescues left before the count goes down (3, 2, 1) and by 0
        Build.Set(abysm, "dieSE", Build.Placeholders<AudioClip>("dieSE", 4));
        GameObject abysmUI = Build.Ui(canvas, "AbysmUI");
        Build.Set(abysm, "vehiclesUI", Build.Image(abysmUI, "VehiclesUI"));
        Build.Set(abysm, "vehiclesUIs", Build.Placeholders<Sprite>("vehiclesUIs", 2));
        Build.Set(abysm, "timesUI", Build.Image(abysmUI, "TimesUI"));
        Build.Set(abysm, "Style", Build.Placeholders<Sprite>("Style", 4));
        Build.Set(abysm, "animUI", abysmUI.AddComponent<Animator>());

        foreach (GameObject go in new[] { cameraGo, levelGo, tilemapGo, timeScaleGo, theWorldGo, floatImgGo, effectsGo, confettiGo, coinGo, ghostGo, expGo, canvas, abysmGo })
            go.SetActive(true);
    }

    /// <summary>TilemapManager.Tilemaps is as long as the highest TilemapID of the stage data + 1.</summary>
    static int TilemapCount()
    {
        TextAsset data = Resources.Load<TextAsset>("Data/AllStageInfo");
        if (data == null) return 0;
        AllStageInfo all = JsonUtility.FromJson<AllStageInfo>(data.ToString());
        int count = 0;
        foreach (StageInfo info in all.stageInfos)
            count = Mathf.Max(count, info.TilemapID + 1);
        return count;
    }
}
