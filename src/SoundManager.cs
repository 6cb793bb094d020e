/*
 * Central audio player kept across scenes, with four AudioSources: music, general effects, player
 * voice and boss voice. Volumes come from saved options at Start; the music volume goes to the
 * music source and the effect volume to the other three. PlayBGM maps track names to clips, and
 * one track queues a follow-up through a coroutine that any new music request or the game-over
 * music cancels. Player and boss voices use timer coroutines that block lower-priority clips for a
 * while after a priority clip starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : PersistentSingleton<SoundManager>
{
    public float BgmVolume;
    public float SfxVolume;

    [SerializeField] AudioSource AudioSourceBGM;
    [SerializeField] AudioSource AudioSourceSE;
    [SerializeField] AudioSource AudioSourcePlayer;
    [SerializeField] AudioSource AudioSourceBoss;

    [Header("SE")]
    public AudioClip[] systemSE;

    [Header("BGM")]
    public AudioClip[] menuBgm;
    public AudioClip[] jojoBgm;
    [SerializeField] AudioClip[] gameBgm;

    [Header("system")]
    public AudioClip[] victory;
    public AudioClip[] lose;

    Coroutine bgmCoroutine;

    Coroutine playerCoroutine;
    /// <summary>
    /// False while a clip from PlayPlayerAudio or PlayPlayerAudioInter is inside its 2.5 s window;
    /// PlayPlayerAudioInter does nothing during that time.
    /// </summary>
    bool playerAudioEnable = true;
    readonly WaitForSeconds playerWFS = new WaitForSeconds(2.5f);

    /// <summary>
    /// Recreated on each PlayBossSEwfs call, because the caller supplies the blocking time.
    /// </summary>
    WaitForSeconds bossWFS;
    Coroutine bossCoroutine;
    bool bossAudioEnable = true;

    AudioClip shieldSfx;

    AudioClip[] guardSfx = new AudioClip[2];
    int guardNum;

    void Start()
    {
        Options data = PersistentSingleton<ReadAllText>.Instance.Options();
        // Saved options are scaled by 0.1, so a stored 7 sets a volume of 0.7.
        SetBgmVolume(data.BgmVolume * 0.1f);
        SetSfxVolume(data.SfxVolume * 0.1f);
    }

    public void SetBgmVolume(float f)
    {
        BgmVolume = f;
        AudioSourceBGM.volume = BgmVolume;
    }

    public void SetSfxVolume(float f)
    {
        SfxVolume = f;
        AudioSourceSE.volume = SfxVolume;
        AudioSourcePlayer.volume = SfxVolume;
        AudioSourceBoss.volume = SfxVolume;
    }

    public void PlayBGM(string bgm)
    {
        // "none" returns before the pending follow-up is cancelled, so it leaves the current music
        // and any queued track untouched.
        if (bgm == "none")
        {
            return;
        }
        // Cancels a pending follow-up track, so an earlier "Killer" cannot switch the music 6 s
        // after a new choice or a stop.
        if (bgmCoroutine != null)
        {
            StopCoroutine(bgmCoroutine);
        }
        if (bgm == "stop")
        {
            AudioSourceBGM.Stop();
            return;
        }
        // Every track loops unless its case turns looping off.
        AudioSourceBGM.loop = true;
        // A name with no matching case leaves the current clip in place, and the Play call below
        // restarts it with looping on.
        switch (bgm)
        {
            case "start":
                AudioSourceBGM.clip = menuBgm[0];
                break;
            case "menu":
                AudioSourceBGM.clip = menuBgm[1];
                break;
            case "arcade":
                AudioSourceBGM.clip = menuBgm[2];
                break;
            case "ItsBloodyFate":
                AudioSourceBGM.clip = jojoBgm[21];
                break;
            case "Roundabout":
                AudioSourceBGM.clip = jojoBgm[33];
                AudioSourceBGM.loop = false;
                break;
            case "Awake":
                AudioSourceBGM.clip = jojoBgm[24];
                break;
            case "Jail0":
                AudioSourceBGM.clip = jojoBgm[0];
                break;
            case "Jail1":
                AudioSourceBGM.clip = jojoBgm[1];
                break;
            case "Emperor&HangedMan0":
                AudioSourceBGM.clip = jojoBgm[2];
                break;
            case "Emperor&HangedMan1":
                AudioSourceBGM.clip = jojoBgm[3];
                break;
            case "PetShop0":
                AudioSourceBGM.clip = jojoBgm[4];
                break;
            case "PetShop1":
                AudioSourceBGM.clip = jojoBgm[5];
                break;
            case "接戦":
                AudioSourceBGM.clip = jojoBgm[6];
                break;
            case "VanillaIce0":
                AudioSourceBGM.clip = jojoBgm[14];
                break;
            case "VanillaIce1":
                AudioSourceBGM.clip = jojoBgm[15];
                break;
            case "Polnareff":
                AudioSourceBGM.clip = jojoBgm[16];
                break;
            case "Boss":
                AudioSourceBGM.clip = jojoBgm[17];
                break;
            case "Boss1":
                AudioSourceBGM.clip = jojoBgm[18];
                break;
            case "Boss2":
                AudioSourceBGM.clip = jojoBgm[19];
                break;
            case "Dio":
                AudioSourceBGM.clip = jojoBgm[22];
                break;
            case "highDio":
                AudioSourceBGM.clip = jojoBgm[23];
                break;
            case "RedHot0":
                AudioSourceBGM.clip = jojoBgm[9];
                break;
            case "RedHot1":
                AudioSourceBGM.clip = jojoBgm[10];
                break;
            case "RedHot2":
                AudioSourceBGM.clip = jojoBgm[11];
                break;
            case "Killer":
                AudioSourceBGM.clip = jojoBgm[29];
                AudioSourceBGM.loop = false;
                // Started after the earlier coroutine was stopped above, so this one survives; it
                // plays "SecondBomb" 6 seconds later through PlayBGM.
                bgmCoroutine = StartCoroutine(PlayPart2("SecondBomb", 6));
                break;
            case "SecondBomb":
                AudioSourceBGM.clip = jojoBgm[30];
                break;
            case "SecondBomb1":
                AudioSourceBGM.clip = jojoBgm[31];
                break;
            case "KosakuKawajiri":
                AudioSourceBGM.clip = jojoBgm[12];
                break;
            case "KosakuKawajiri1":
                AudioSourceBGM.clip = jojoBgm[13];
                break;
            case "LottaFeroce":
                AudioSourceBGM.clip = jojoBgm[20];
                break;
            case "diavolo":
                AudioSourceBGM.clip = jojoBgm[26];
                AudioSourceBGM.loop = false;
                break;
            case "diavolo1":
                AudioSourceBGM.clip = jojoBgm[27];
                break;
            case "cavaliere":
                AudioSourceBGM.clip = jojoBgm[28];
                break;
            case "dsBoss":
                AudioSourceBGM.clip = gameBgm[0];
                break;
            case "MEGALOVANIA":
                AudioSourceBGM.clip = gameBgm[1];
                break;
            case "WesternWorldStage":
                AudioSourceBGM.clip = gameBgm[2];
                break;
            case "TheImmured":
                AudioSourceBGM.clip = gameBgm[3];
                break;
        }
        AudioSourceBGM.Play();
    }

    IEnumerator PlayPart2(string name, float time)
    {
        yield return new WaitForSeconds(time);
        // Calls back into PlayBGM, so the follow-up gets the same name lookup and looping rules as
        // a direct request.
        PlayBGM(name);
    }

    public void PlayVictoryBGM()
    {
        // Stages whose Player value is 1 use entry 8; other stages use the entry at the current
        // character ID, so victory and lose need an entry for each character ID and also index 8.
        bool boss = PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos[TempData.GetStageID()].Player == 1;

        if (boss)
        {
            AudioSourceBGM.clip = victory[8];
        }
        else
        {
            AudioSourceBGM.clip = victory[TempData.GetCharacterID()];
        }

        PlayGameOverBgm();
    }

    public void PlayLoseBGM()
    {
        bool boss = PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos[TempData.GetStageID()].Player == 1;

        if (boss)
        {
            AudioSourceBGM.clip = lose[8];
        }
        else
        {
            AudioSourceBGM.clip = lose[TempData.GetCharacterID()];
        }

        PlayGameOverBgm();
    }

    void PlayGameOverBgm()
    {
        if (bgmCoroutine != null)
        {
            StopCoroutine(bgmCoroutine);
        }
        // Stopping first makes the victory or lose clip start from its beginning and play once.
        AudioSourceBGM.Stop();
        AudioSourceBGM.loop = false;
        AudioSourceBGM.Play();
    }

    public void PauseBGM()
    {
        AudioSourceBGM.Pause();
    }

    /// <summary>
    /// Calls Play on the music source with whatever clip it currently holds.
    /// </summary>
    public void PlayBGM1()
    {
        AudioSourceBGM.Play();
    }

    public void PlaySE(AudioClip ac, Vector2 v2)
    {
        if (ac == null)
        {
            return;
        }
        // PlayOneShot lets effects overlap on the shared source without replacing its clip.
        AudioSourceSE.PlayOneShot(ac);
    }

    public void PlaySystemSE(int id)
    {
        // Assigning the clip and calling Play cuts off the previous system effect on this source.
        AudioSourceSE.clip = systemSE[id];
        AudioSourceSE.Play();
    }

    public void PlayPlayerAudio(AudioClip se)
    {
        // Unlike PlayPlayerAudioInter, this always plays, replaces any current voice clip and
        // restarts the 2.5 s block.
        playerAudioEnable = false;
        AudioSourcePlayer.clip = se;
        AudioSourcePlayer.Play();
        if (playerCoroutine != null)
        {
            // Stopping the old timer makes the block last 2.5 s from the latest clip rather than
            // from an earlier one.
            StopCoroutine(playerCoroutine);
        }
        playerCoroutine = StartCoroutine(PlayPlayerAudioTrue());
    }

    public void PlayPlayerAudioInter(AudioClip se)
    {
        if (playerAudioEnable == false)
        {
            return;
        }

        playerAudioEnable = false;
        AudioSourcePlayer.clip = se;
        AudioSourcePlayer.Play();
        if (playerCoroutine != null)
        {
            StopCoroutine(playerCoroutine);
        }
        playerCoroutine = StartCoroutine(PlayPlayerAudioTrue());
    }

    IEnumerator PlayPlayerAudioTrue()
    {
        yield return playerWFS;
        playerAudioEnable = true;
        yield break;
    }

    public void PlayBossSE(AudioClip se)
    {
        // Skipped while a clip from PlayBossSEwfs is still inside its duration.
        if (bossAudioEnable == false)
        {
            return;
        }
        AudioSourceBoss.clip = se;
        AudioSourceBoss.Play();
    }

    public void PlayBossSEwfs(AudioClip se, float dur)
    {
        AudioSourceBoss.clip = se;
        AudioSourceBoss.Play();
        // Blocks PlayBossSE for dur seconds; a later call replaces the timer.
        bossAudioEnable = false;
        bossWFS = new WaitForSeconds(dur);
        if (bossCoroutine != null)
        {
            StopCoroutine(bossCoroutine);
        }
        bossCoroutine = StartCoroutine(BossPlayerAudioTrue());
    }

    IEnumerator BossPlayerAudioTrue()
    {
        yield return bossWFS;
        bossAudioEnable = true;
        yield break;
    }

    public void PlaySeShield(Vector2 v2)
    {
        if (shieldSfx == null)
        {
            // Loaded on first use and kept in the field.
            shieldSfx = Resources.Load<AudioClip>("Audio/shield");
        }
        PlaySE(shieldSfx, v2);
    }

    public void PlaySeGuard(Vector2 v2)
    {
        // Random.Range with int bounds excludes the upper bound, so guardNum is 0 or 1 and picks
        // one of two guard sounds, each loaded on first use.
        guardNum = Random.Range(0, 2);
        if (guardNum == 0)
        {
            if (guardSfx[0] == null)
            {
                guardSfx[0] = Resources.Load<AudioClip>("Audio/guard");
            }
        }
        else if (guardNum == 1)
        {
            if (guardSfx[1] == null)
            {
                guardSfx[1] = Resources.Load<AudioClip>("Audio/guard1");
            }
        }
        PlaySE(guardSfx[guardNum], v2);
    }
}
