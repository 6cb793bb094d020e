/*
 * Drives the Level scene through the test host's clock and input, and reads private state with
 * Build.Get and reflection. The helpers set keys or the horizontal axis and step one 60 fps frame,
 * fire the menu's closing animation event by hand, track a jump's peak and read saved stage
 * results from the save folder. The tests cover spawning and timers, jump physics, the pause
 * menu's buttons, and the victory and lose screens with what each writes to StageResults.json.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The host's Level scene: start, movement, pause, victory and defeat, with the music and sounds
/// each plays. Keys are pressed as the host's `press` does.
/// </summary>
public class LevelTests
{
    static AudioSource Source(string name)
    {
        // The SoundManager keeps its AudioSources in private fields, so the field name picks the
        // channel, e.g. "AudioSourceBGM" or "AudioSourceSE".
        return (AudioSource)Build.Get(PersistentSingleton<SoundManager>.Instance, name);
    }

    static string Bgm()
    {
        return Source("AudioSourceBGM").clip.name;
    }

    static T On<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    static void Horizontal(float h)
    {
        // Both the axis value and the button state are set, so code reading either one sees the
        // same input. An h of 0 also releases the button.
        Input.SetAxis("Horizontal", h);
        Input.SetButton("Horizontal", h != 0f);
    }

    static void Key(string key, bool down)
    {
        Input.SetButton(key, down);
        // Stepping one frame right after the change lets the game see the press or release on that
        // frame.
        Engine.Step(1f / 60f);
    }

    /// <summary>The animation event at the end of the pause menu's close animation.</summary>
    static void MenuOff()
    {
        // AnimMenuOff is non-public and is called by the close animation. Invoking it here
        // completes whichever menu button was chosen last.
        typeof(MenuUI).GetMethod("AnimMenuOff", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(On<MenuUI>(), null);
        Engine.Step(1f / 60f);
    }

    /// <summary>The highest y the player reaches before landing again.</summary>
    static float Apex(GameObject player)
    {
        float top = player.transform.position.y;
        // 120 frames at 60 fps cover two seconds, enough for a full jump to rise and land. The
        // largest y seen is the apex.
        for (int i = 0; i < 120; i++)
        {
            Engine.Step(1f / 60f);
            top = Mathf.Max(top, player.transform.position.y);
        }
        return top;
    }

    static string CharStateOf(GameObject player)
    {
        return Build.Get(player.GetComponent<PlayerControl>(), "charState").ToString();
    }

    static int SavedResult(string dir, int stage)
    {
        string json = File.ReadAllText(dir + "/SaveData/StageResults.json");
        // ClearTime is indexed by stage number. Stage 19 stores its points in it, and a stage
        // never cleared holds -1, as the tests below expect.
        return JsonUtility.FromJson<StageResults>(json).stageResults[stage].ClearTime;
    }

    [Fact]
    public void LevelStartPlaysTheStageBgmAndSpawnsThePlayerAtTheCheckpointAfterOneSecond()
    {
        Play.Start();
        TempData.InitLevel(0);
        TempData.SetCharacterID(0);
        SceneManager.LoadScene(2);
        // At 0.9 s the scene has its tilemap, music and camera but no player, and the timer is
        // stopped. The player appears by 1.1 s.
        Play.Wait(0.9f);
        Assert.Equal("jojoBgm[0]", Bgm());  // "Jail0"
        Assert.Equal("Tilemap0(Clone)", TilemapManager.Instance.currTilemap.name);
        Assert.Equal(new Vector3(12.5f, 7f, -10f), CameraController.Instance.transform.position);
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Assert.False((bool)Build.Get(GameTimer.Instance, "timing"));

        Play.Wait(0.2f);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal("Jotaro(Clone)", player.name);
        Assert.Equal(TempData.GetCheckPointV2(), (Vector2)player.transform.position);
        Assert.Equal(player.transform, Build.Get(CameraController.Instance, "targetTransform"));
        // a boss stage times the clear with a stopwatch
        Assert.Equal(0, Build.Get(GameTimer.Instance, "timerType"));
        Assert.True((bool)Build.Get(GameTimer.Instance, "timing"));
        Play.Wait(1f);
        // One second after the spawn the stopwatch reads about 1 s, so it started with the spawn.
        Assert.InRange((float)Build.Get(GameTimer.Instance, "clearTime"), 0.9f, 1.1f);
        var buttons = (RectTransform[])Build.Get(ControlManager.Instance, "controlBtn");
        Assert.True(buttons[4].gameObject.activeSelf);

        // the snow run counts down from 45 and hides the B and C buttons
        Play.Level(21, 0);
        Assert.Equal(1, Build.Get(GameTimer.Instance, "timerType"));
        // The countdown is already about half a second below 45 when Play.Level returns.
        Assert.InRange((float)Build.Get(GameTimer.Instance, "timeStart"), 44.4f, 44.6f);
        buttons = (RectTransform[])Build.Get(ControlManager.Instance, "controlBtn");
        Assert.False(buttons[3].gameObject.activeSelf);
        Assert.False(buttons[4].gameObject.activeSelf);
    }

    [Fact]
    public void WalkTurnJumpLandAndShortHopOnEarlyRelease()
    {
        GameObject player = Play.Level(0, 0);
        var pc = player.GetComponent<PlayerControl>();

        Horizontal(1f);
        Play.Wait(0.5f);
        // Walking right for 0.5 s and then left for 0.2 s flips isFacingRight and brings the
        // player back about 2 units.
        Assert.InRange(player.transform.position.x, 8.5f, 9.5f);
        Assert.True(pc.isFacingRight);
        Horizontal(-1f);
        Play.Wait(0.2f);
        Assert.False(pc.isFacingRight);
        Assert.InRange(player.transform.position.x, 6.5f, 7.5f);
        Horizontal(0f);
        Play.Wait(0.1f);
        float x = player.transform.position.x;

        // a held jump rises about 4 units and lands back on the floor with the landing sound
        Key("A", true);
        float held = Apex(player);
        Key("A", false);
        Assert.InRange(held, 7.5f, 8.5f);
        // After two seconds the player is back on the floor at y 4 with x unchanged, since no
        // horizontal input was given during the jump.
        Assert.Equal(4f, player.transform.position.y, 1);
        Assert.Equal(x, player.transform.position.x, 3);
        Assert.True((bool)Build.Get(pc, "grounded"));
        Assert.Equal("Audio/ground", Source("AudioSourceSE").LastOneShot.name);

        // letting go of A early cuts the jump short
        Key("A", true);
        Key("A", false);
        // A press held for a single frame must peak more than 2 units below the held jump.
        Assert.True(Apex(player) < held - 2f);
    }

    [Fact]
    public void GraceJumpAfterALedgeThenOneAirJumpAndAFallSpeedCap()
    {
        GameObject player = Play.Level(0, 0);
        var body = player.GetComponent<Rigidbody2D>();
        Prefabs.Platform(new Vector2(10f, 6.5f), new Vector2(4f, 1f));
        // The player starts above a 4×1 platform centred at (10, 6.5) and settles there at y 8.
        player.transform.position = new Vector3(10f, 8f, 0f);
        Play.Wait(0.5f);
        Assert.Equal(8f, player.transform.position.y, 1);

        // walking off the ledge: A a few frames later is still a full ground jump
        Horizontal(1f);
        while ((bool)Build.Get(player.GetComponent<PlayerControl>(), "grounded")) Engine.Step(1f / 60f);
        Horizontal(0f);
        // A is pressed about three frames after the player stopped being grounded. An upward speed
        // above 15 shows a full ground jump, not the slower air jump.
        Play.Wait(0.05f);
        Key("A", true);
        Assert.True(body.velocity.y > 15f);

        // past the apex, A again is the air jump (up at 10), once until the next landing
        Play.Wait(0.45f);
        Key("A", false);
        // A downward velocity confirms the apex has passed before the air jump is tried.
        Assert.True(body.velocity.y < 0f);
        Key("A", true);
        Assert.InRange(body.velocity.y, 8f, 10f);
        Play.Wait(0.4f);
        Key("A", false);
        // A second air press 0.4 s later changes nothing and the body keeps falling, because the
        // air jump is spent until the next landing.
        Key("A", true);
        Assert.True(body.velocity.y < 0f);
        Key("A", false);

        // the fall speed is capped at 20 units a second (plus one frame of gravity)
        Play.Wait(0.3f);
        // Staying above y 4.5 shows the player is still in the air when the speed is sampled, so
        // the reading is the capped fall speed and not a landing.
        Assert.True(player.transform.position.y > 4.5f);
        Assert.InRange(body.velocity.y, -21f, -19.9f);
    }

    [Fact]
    public void PauseFreezesTheTimerAndTheMenuResumesOpensCharactersRestartsAndLeaves()
    {
        Play.Level(19, 0);
        var timer = GameTimer.Instance;
        var menu = On<MenuUI>();

        menu.BtnMenu();
        // Opening the menu sets timeScale to 0, plays the menu sound and moves the on-screen
        // controls to anchored y 500.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("systemSE[1]", Source("AudioSourceSE").clip.name);
        Assert.Equal("on", menu.animator.LastTrigger);
        Assert.Equal(new Vector2(0f, 500f), ((RectTransform)ControlManager.Instance.transform).anchoredPosition);
        float paused = (float)Build.Get(timer, "timeStart");
        Play.Wait(1f);
        // timeStart holds still through a second of paused time, so the countdown only advances
        // while timeScale is 1.
        Assert.Equal(paused, (float)Build.Get(timer, "timeStart"));

        menu.BtnResume();
        MenuOff();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Vector2.zero, ((RectTransform)ControlManager.Instance.transform).anchoredPosition);
        Play.Wait(1f);
        Assert.InRange((float)Build.Get(timer, "timeStart"), paused - 1.1f, paused - 0.9f);

        // the character screen keeps the game paused
        menu.BtnMenu();
        menu.BtnCharacter();
        MenuOff();
        Assert.Equal("Character", menu.levelCanvas.LastTrigger);
        Assert.Equal(0f, Time.timeScale);

        // restart loads the level again, running
        menu.BtnRestart();
        MenuOff();
        Assert.Equal("Level", SceneManager.ActiveSceneName);
        // A new MenuUI instance shows that the scene really reloaded rather than being reset in
        // place.
        Assert.NotSame(menu, On<MenuUI>());
        Assert.Equal(1f, Time.timeScale);

        Play.Wait(1.5f);
        On<MenuUI>().BtnMenu();
        On<MenuUI>().BtnMainMenu();
        MenuOff();
        Assert.Equal("StageSelect", SceneManager.ActiveSceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CountdownEndSavesThePointsAndShowsTheVictoryScreenWithItsMusic()
    {
        Play.Level(19, 0);
        string dir = Application.persistentDataPath;
        // Setting points to 7 and the countdown to 0.05 s lets the timer run out within the 0.1 s
        // wait.
        Build.Set(GamePoints.Instance, "points", 7);
        Build.Set(GameTimer.Instance, "timeStart", 0.05f);
        Play.Wait(0.1f);

        // On stage 19 the points, not a time, are written to the stage's ClearTime.
        Assert.Equal(7, SavedResult(dir, 19));
        Assert.Equal("toOn", On<VictoryUI>().GetComponent<Animator>().CurrentState);
        Assert.Equal("victory[0]", Bgm());
        Assert.StartsWith("audioVictoryPerfect", Source("AudioSourcePlayer").clip.name);
        Assert.False(Source("AudioSourceBGM").loop);
        Assert.Contains(Object.FindObjectsOfType<BulletVelocity>(), b => b.name.StartsWith("Confetti"));
        Assert.Equal("gameover", CharStateOf(GameObject.FindGameObjectWithTag("Player")));

        On<VictoryUI>().BtnVictoryButton();
        Play.Wait(0.1f);
        Assert.Equal("StageSelect", SceneManager.ActiveSceneName);
    }

    [Fact]
    public void BossDeathSavesABetterTimeOnlyAndUnlocksStage0sAchievementWithItsPopupOnce()
    {
        Play.Level(0, 0);
        string dir = Application.persistentDataPath;
        // A previous clear of 100 is saved first, so the boss kill about a second later must
        // replace it with the better time of 1.
        StageResultSL.StageCleard(0, new StageResult(100, false));
        var avdol = (AIAvdol)Build.Spawn(typeof(AIAvdol), new Vector3(20f, 4f, 0f));
        Play.Wait(1f);
        avdol.UpdataHPdeath();
        Play.Wait(0.1f);

        Assert.Equal(1, SavedResult(dir, 0));
        Assert.Equal(1, AchievementSL.Achievements().Unlocks[0]);
        var achievements = PersistentSingleton<AchievementManager>.Instance;
        // Unlocks[0] becomes 1, and the achievement popup gets its text, an "on" trigger and the
        // "se" sound.
        Assert.Equal("解锁角色：阿布德尔", ((UnityEngine.UI.Text)Build.Get(achievements, "achievementText")).text);
        Assert.Equal("on", ((Animator)Build.Get(achievements, "animator")).LastTrigger);
        Assert.Equal("se", Source("AudioSourceSE").LastOneShot.name);
        Assert.Equal("toOn", On<VictoryUI>().GetComponent<Animator>().CurrentState);

        // a slower clear keeps the best time and shows no popup again
        SceneManager.LoadScene(2);
        Play.Wait(1.5f);
        Build.Set(GameTimer.Instance, "clearTime", 50f);
        ((Animator)Build.Get(achievements, "animator")).SetTrigger("off");
        LevelManager.onVictory();
        // A time of 50 against the saved 1 is not written. Since the achievement is already
        // unlocked, no popup is raised.
        Assert.Equal(1, SavedResult(dir, 0));
        Assert.Equal("off", ((Animator)Build.Get(achievements, "animator")).LastTrigger);
    }

    [Fact]
    public void DeathShowsTheLoseScreenWithItsMusicAndItsButtonRestartsTheLevel()
    {
        GameObject player = Play.Level(23, 0);
        Build.Set(GamePoints.Instance, "points", 7);
        // Death comes before the countdown is nearly emptied, so running out of time afterwards
        // must not count as a clear.
        player.GetComponent<PlayerControl>().UpdataHPdeath();
        Build.Set(GameTimer.Instance, "timeStart", 0.05f);
        Play.Wait(0.1f);

        // the countdown stopped at the death: no victory and no result saved
        Assert.NotEqual("toOn", On<VictoryUI>().GetComponent<Animator>().CurrentState);
        Assert.Equal(-1, SavedResult(Application.persistentDataPath, 23)); // never cleared

        var lose = On<LoseUI>();
        Assert.Equal("toOn", lose.GetComponent<Animator>().CurrentState);
        Assert.Equal("重新开始", ((UnityEngine.UI.Text)Build.Get(lose, "text")).text);
        Assert.Equal("lose[0]", Bgm());
        Assert.StartsWith("audioDeath", Source("AudioSourcePlayer").clip.name);
        // The lose screen also moves the on-screen controls to anchored y 500, as the pause menu
        // does.
        Assert.Equal(new Vector2(0f, 500f), ((RectTransform)ControlManager.Instance.transform).anchoredPosition);

        lose.BtnLoseButton();
        Play.Wait(1.5f);
        Assert.Equal("Level", SceneManager.ActiveSceneName);
        Assert.NotSame(lose, On<LoseUI>());
        // The restarted level has a new player at full HP of 100.
        Assert.Equal(100, GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>().CurrentHP);
    }
}
