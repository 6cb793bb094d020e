/*
 * Sets up and ends a level. Start reads stage data, plays the stage BGM, loads the saved tilemap
 * at the origin, places the camera and sets up the timer. After a one-second delay it spawns the
 * player at the checkpoint and starts timing. The static onVictory and onLose actions act as
 * level-wide events: whichever fires first locks the outcome through GameOver, and a victory also
 * records the achievement and the stage result.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelManager : Singleton<LevelManager>
{
    [Header("Level")]
    public GameObject[] playerPrefab;

    [SerializeField] GameObject[] miniGamePlayer;

    int characterID;
    public GameObject player;
    bool stageCleared;

    AllStageInfo allStageInfo;
    int stageID;
    int tilemapID;

    /// <summary>
    /// 通关reset功能委托
    /// </summary>
    public static Action onVictory;
    /// <summary>
    /// 失败reset功能委托
    /// </summary>
    public static Action onLose;

    private void Start()
    {
        allStageInfo = PersistentSingleton<ReadAllText>.Instance.AllStageInfo();

        stageID = TempData.GetStageID();
        PersistentSingleton<SoundManager>.Instance.PlayBGM(allStageInfo.stageInfos[stageID].StageBGM);

        tilemapID = TempData.GetTilemapID();

        this.SetupTilemap(tilemapID, new Vector2(0f, 0f));

        Singleton<CameraController>.Instance.SetCameraPos();

        // Timing starts only inside MakePlayer, so the stopwatch does not run during the spawn
        // delay.
        StartCoroutine(MakePlayer(1f));
        SetTimer();
    }

    /// <summary>
    /// 装载Tilemap入口，传值Tilemap ID、新TilemapV2
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="stv2"></param>
    public void SetupTilemap(int ID, Vector2 stv2)
    {
        Singleton<TilemapManager>.Instance.SetupTilemap(ID, stv2);
        // The camera trigger is refreshed after every tilemap load or unload.
        Singleton<CameraController>.Instance.UpdateCameraTrigger();
    }

    public void UninstallTilemap()
    {
        Singleton<TilemapManager>.Instance.UninstallTilemap();
        Singleton<CameraController>.Instance.UpdateCameraTrigger();
    }

    IEnumerator MakePlayer(float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector2 checkPointV2 = TempData.GetCheckPointV2();

        // Stages with Player 1 use the mini-game prefab and characterID 8. Otherwise the saved
        // character is used, and character 5 switches to prefab slot 8 when GetAvatarTan returns
        // 1.
        if (allStageInfo.stageInfos[stageID].Player == 1)
        {
            characterID = 8;
            player = Instantiate(miniGamePlayer[0], checkPointV2, miniGamePlayer[0].transform.rotation);
        }
        else
        {
            characterID = TempData.GetCharacterID();
            if (characterID == 5 && TempData.GetAvatarTan() == 1)
            {
                player = Instantiate(playerPrefab[8], checkPointV2, playerPrefab[8].transform.rotation);
            }
            else
            {
                player = Instantiate(playerPrefab[characterID], checkPointV2, playerPrefab[characterID].transform.rotation);
            }
        }
        Singleton<CameraController>.Instance.FindHero();
        Singleton<GameTimer>.Instance.Timing(true);
    }

    void SetTimer()
    {
        if (allStageInfo.stageInfos[stageID].TimerType == 1)
        {
            Singleton<GameTimer>.Instance.TimerInit(allStageInfo.stageInfos[stageID].Countdown);
            return;
        }
        Singleton<GameTimer>.Instance.TimerInit(PersistentSingleton<ReadAllText>.Instance.Options().LevelTimerOn);
    }

    //监听
    void OnEnable()
    {
        // The actions are static, so handlers are added on enable and removed on disable to keep a
        // disabled manager from still responding.
        onVictory += OnVictory;
        onLose += OnLose;
    }

    void OnDisable()
    {
        onVictory -= OnVictory;
        onLose -= OnLose;
    }

    void OnLose() => GameOver();

    /// <summary>
    /// GameOver
    /// </summary>
    public void OnVictory()
    {
        if (GameOver()) return;

        //成就
        PersistentSingleton<AchievementManager>.Instance.StageCleard(stageID);

        //Save
        if(allStageInfo.stageInfos[stageID].ResultsType == 0)
        {
            StageResultSL.StageCleard(stageID, new StageResult(Singleton<GameTimer>.Instance.GetBeatTime(stageID), false));
        }
        else
        {
            StageResultSL.StageCleard(stageID, new StageResult(Singleton<GamePoints>.Instance.GetBeatPoints(stageID), false));
        }
        player.GetComponent<PlayerControl>().Victory();
    }

    /// <summary>
    /// Returns true when the level has already ended, so a victory or loss is handled only once;
    /// the first call also stops the timer.
    /// </summary>
    bool GameOver()
    {
        if (stageCleared) return true;

        stageCleared = true;
        Singleton<GameTimer>.Instance.Timing(false);
        return false;
    }
}
