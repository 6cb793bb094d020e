/*
 * Plays the loading screen's exit for the current stage. Exit sets the stage's character sprite,
 * picks one of two info panels from the stage's LoadingType, and fills the stat panel when it is
 * shown. It then fires the exit animations and the loading sound. Stage data is cached in Start,
 * so Exit depends on Start having already run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingUI : Singleton<LoadingUI>
{
    [SerializeField] Animator canvasAnim;
    [SerializeField] Animator animator;

    [Header("DemonSlayer")]
    [SerializeField] AudioClip loadingSE;
    [SerializeField] Image dsChar;
    [SerializeField] Image dsChar3;
    [SerializeField] Sprite[] dsChars;
    [SerializeField] GameObject[] rbGo;

    [Header("jojoPanel")]
    [SerializeField] Radar radar;
    [SerializeField] Text[] panelText;

    AllStageInfo allStageInfo;

    void Start()
    {
        allStageInfo = PersistentSingleton<ReadAllText>.Instance.AllStageInfo();
    }

    public void Exit()
    {
        int id = TempData.GetStageID();
        dsChar.sprite = dsChars[id];
        dsChar3.sprite = dsChars[id];
        // Type 0 shows the stat panel, type 1 shows the other panel, and any other value hides
        // both.
        int typeID = allStageInfo.stageInfos[id].LoadingType;
        if (typeID == 0)
        {
            rbGo[0].SetActive(true);
            rbGo[1].SetActive(false);

            // Stats are grades where 1 is best, so the radar gets 6 minus each one: a Speed of 2
            // shows "B" in the text and 4 on the radar.
            radar.SetRadar
            (
                6 - allStageInfo.stageInfos[id].DestructivePower,
                6 - allStageInfo.stageInfos[id].Speed,
                6 - allStageInfo.stageInfos[id].Range,
                6 - allStageInfo.stageInfos[id].Persistence,
                6 - allStageInfo.stageInfos[id].Precision,
                6 - allStageInfo.stageInfos[id].DevelopmentalPotential
            );
            panelText[0].text = IntToString(allStageInfo.stageInfos[id].DestructivePower);
            panelText[1].text = IntToString(allStageInfo.stageInfos[id].Speed);
            panelText[2].text = IntToString(allStageInfo.stageInfos[id].Range);
            panelText[3].text = IntToString(allStageInfo.stageInfos[id].Persistence);
            panelText[4].text = IntToString(allStageInfo.stageInfos[id].Precision);
            panelText[5].text = IntToString(allStageInfo.stageInfos[id].DevelopmentalPotential);
        }
        else if (typeID == 1)
        {
            rbGo[0].SetActive(false);
            rbGo[1].SetActive(true);
        }
        else
        {
            rbGo[0].SetActive(false);
            rbGo[1].SetActive(false);
        }

        animator.SetTrigger("exit");
        PersistentSingleton<SoundManager>.Instance.PlaySE(loadingSE,transform.position);
        canvasAnim.SetTrigger("exit");
    }

    /// <summary>
    /// Maps 1 to 5 onto the letters A to E and 0 onto "?"; any other value gives an empty string.
    /// </summary>
    string IntToString(int i)
    {
        switch (i)
        {
            case 0:
                return "?";
            case 1:
                return "A";
            case 2:
                return "B";
            case 3:
                return "C";
            case 4:
                return "D";
            case 5:
                return "E";
            default:
                return "";
        }
    }
}
