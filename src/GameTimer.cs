/*
 * Runs the level clock in one of two modes chosen by TimerInit. The stopwatch counts clearTime up
 * from the saved checkpoint time; the countdown runs down from a given number of seconds. Update
 * advances the clock only after Timing(true). The countdown plays a cue for each of its last five
 * seconds, and at zero it fires confetti and invokes LevelManager.onVictory. CheckPoint and
 * GetBeatTime use the stopwatch time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : Singleton<GameTimer>
{
    int timerType;
    [SerializeField] Animator timerUIAnim;
    bool uiOn;
    bool timing;
    float clearTime;

    float timeStart;
    [SerializeField] AudioClip countdownAudio;
    [SerializeField] Image[] images;
    [SerializeField] Sprite[] Style;
    [SerializeField] Animator countdownUIAnim;
    [SerializeField] Image countdownImg;
    int last5s = 5;

    private void Update()
    {
        if (timing)
        {
            if (timerType == 0)
            {
                // The stopwatch always counts; uiOn only decides whether the digits are redrawn.
                clearTime += Time.deltaTime;
                if (uiOn)
                {
                    FloatToTimeStopwatch(clearTime);
                }
            }
            else
            {
                timeStart -= Time.deltaTime;
                FloatToTimeCountdown(timeStart);
                // LevelManager.OnVictory turns timing off, which stops this from repeating on
                // later frames.
                if(timeStart <= 0f)
                {
                    Singleton<ConfettiManager>.Instance.Fire();
                    LevelManager.onVictory?.Invoke();
                }else if(timeStart <= last5s)
                {   
                    // last5s drops after each cue, so cues fire once timeStart falls to 5, then 4,
                    // and so on down to 1.
                    CountdownAnim();
                }
            }
        }
    }

    public void TimerInit(bool on)
    {
        timerType = 0;
        timerUIAnim.SetFloat("Timer", timerType);
        clearTime = TempData.GetTempClearTime();
        uiOn = on;
        if (!on)
        {
            timerUIAnim.SetTrigger("Off");
        }
    }

    public void TimerInit(int countdown)
    {
        timerType = 1;
        timerUIAnim.SetFloat("Timer", timerType);
        timeStart = countdown;
        FloatToTimeCountdown(countdown);
    }

    public void Timing(bool on)
    {
        timing = on;
    }

    public void CheckPoint()
    {
        TempData.SetTempClearTime(clearTime);
    }

    public int GetBeatTime(int stageID)
    {
        int beatTime = PersistentSingleton<ReadAllText>.Instance.StageResults().stageResults[stageID].ClearTime;

        // -1 means no saved time; otherwise the faster run wins. For example, saved 90 and
        // clearTime 75.4 give 75.
        if (beatTime == -1 || clearTime < beatTime) beatTime = (int)clearTime;

        return beatTime;
    }

    void FloatToTimeStopwatch(float time)
    {
        // Capping at one hour makes the display stop at 60:00.
        if (time >= 3600) time = 3600;

        // For example, 125 s gives 02:05.
        int minutes = (int)time / 60;
        int minuteTens = minutes % 100 / 10;
        int minuteOnes = minutes % 10;

        int seconds = (int)time - minutes * 60;
        int secondTens = seconds % 100 / 10;
        int secondOnes = seconds % 10;

        images[0].sprite = Style[minuteTens];
        images[1].sprite = Style[minuteOnes];
        images[2].sprite = Style[secondTens];
        images[3].sprite = Style[secondOnes];
    }

    void FloatToTimeCountdown(float time)
    {
        // Rounding up makes 4.2 s show 05, and 00 appears only at zero or below.
        int seconds = (int)Mathf.Ceil(time);
        int secondTens = seconds % 100 / 10;
        int secondOnes = seconds % 10;

        images[2].sprite = Style[secondTens];
        images[3].sprite = Style[secondOnes];
    }

    void CountdownAnim()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(countdownAudio, this.transform.position);
        // The digit is shown before the decrement, so the cues show 5, 4, 3, 2 and 1.
        countdownImg.sprite = Style[last5s];
        countdownUIAnim.SetTrigger("Countdown");
        last5s--;
    }
}
