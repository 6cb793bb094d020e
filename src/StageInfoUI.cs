/*
 * Builds the stage summary panel. Start loads the stage results and stage list, then SetClearTime
 * fills each stage's name and result while adding up cleared stages and total time. SetMain then
 * shows those totals and stores the completeness in TempData. SetClearTime must run before
 * SetMain, which only reads the totals. BtnExitInfo plays the exit animation and ignores further
 * presses for 0.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageInfoUI : MonoBehaviour
{
    [SerializeField]
    private Animator canvasAnim;
    [SerializeField]
    private Text[] main;
    [SerializeField]
    private GameObject btnPhoto;
    [SerializeField]
    private Text[] stageName;
    [SerializeField]
    private Text[] clearTime;

    private StageResults stageResults;
    private AllStageInfo allStageInfo;
    private float allStageInfoStageNum;
    private string stageResultsString = "";
    private int stageResultsClearTime;
    private int stageResultsM;
    private int stageResultsS;
    private WaitForSeconds exitWfs = new WaitForSeconds(0.25f);
    private int stageCompleteness;
    private int stageClearTime;
    private Coroutine exitCor;
    /// <summary>
    /// Blocks repeated exit presses until ExitIE clears it.
    /// </summary>
    private bool exitBtnCD;
    private void Start()
    {
        stageResults = ReadAllText.Instance.StageResults();
        allStageInfo = ReadAllText.Instance.AllStageInfo();
        allStageInfoStageNum = allStageInfo.stageNum;
        SetClearTime();
        SetMain();
    }

    public void BtnExitInfo()
    {
        if (exitBtnCD)
        {
            return;
        }
        SoundManager.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("exitInfo");
        exitBtnCD = true;
        if(exitCor != null) StopCoroutine(exitCor);
        exitCor = StartCoroutine(ExitIE());
    }

    private IEnumerator ExitIE()
    {
        yield return exitWfs;
        exitBtnCD = false;
    }

    private void SetMain()
    {
        // The denominator is the stage count minus one.
        main[0].text = "关卡进度    " + stageCompleteness + "/" + (allStageInfoStageNum - 1);
        // The completeness is stored in TempData, which the skill menu reads back to work out
        // available points.
        TempData.SetStageCompleteness(stageCompleteness);
        main[1].text = "通关时长    " + IntToTime(stageClearTime);
        btnPhoto.SetActive(AchievementManager.Instance.GetUnlock(3));
    }

    private void SetClearTime()
    {
        // The name and clear-time arrays need at least stageNum entries.
        for (int i = 0; i < allStageInfoStageNum; i++)
        {
            
            stageName[i].text = allStageInfo.stageInfos[i].Name;
            
            stageResultsClearTime = stageResults.stageResults[i].ClearTime;
            // Stage 22 gets a blank result and is not counted toward completeness or total time.
            if (i == 22)
            {
                clearTime[i].text = "";
                continue;
            }
            
            // A clear time of -1 means not cleared; the label reads as not cleared.
            if (stageResultsClearTime == -1)
            {
                clearTime[i].text = "未通关";
            }
            else
            {
                // A results type of 1 shows a number with a "g" suffix and is left out of the time
                // total. It still counts as cleared.
                if (allStageInfo.stageInfos[i].ResultsType == 1)
                {
                    clearTime[i].text = stageResultsClearTime + "g";
                }
                else
                {
                    clearTime[i].text = IntToTime(stageResultsClearTime);
                    stageClearTime += stageResultsClearTime;
                }
                stageCompleteness++;
            }
        }
    }

    /// <summary>
    /// Formats seconds as minutes:seconds with the seconds padded to two digits. For example, 125
    /// gives M = 2 and S = 5, so "2:05".
    /// </summary>
    private string IntToTime(int i)
    {
        stageResultsM = i / 60;
        stageResultsS = i - stageResultsM * 60;
        string sIsZero = ":";
        if (stageResultsS < 10)
        {
            sIsZero = ":0";
        }
        stageResultsString = stageResultsM + sIsZero + stageResultsS;
        return stageResultsString;
    }
}
