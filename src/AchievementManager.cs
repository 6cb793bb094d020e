/*
 * Unlocks achievements when stages are cleared and shows a timed popup for each new unlock.
 * StageCleard maps a stage to a slot and reloads the saved flags. On a first unlock it saves them
 * and calls UnlockAchievementUI, which plays a sound, sets the text and shows the panel. After
 * five seconds a coroutine either hides the panel or, for slot 3, shows a follow-up message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : PersistentSingleton<AchievementManager>
{
    [SerializeField]
    private Text achievementText;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private AudioClip se;

    private readonly WaitForSeconds wfs = new WaitForSeconds(5f);

    private Coroutine popupCoroutine;

    private Achievements achievements;

    private void Start()
    {
        achievements = AchievementSL.Achievements();
    }

    public void StageCleard(int stageID)
    {
        // -1 means the stage has no achievement; only stages 0, 1, 2 and 18 map to one.
        int achievementID = -1;

        switch (stageID)
        {
            case 0:
                achievementID = 0;
                break;
            case 1:
                achievementID = 1;
                break;
            case 2:
                achievementID = 2;
                break;
            case 18:
                achievementID = 3;
                break;
        }

        if (achievementID != -1)
        {
            achievements = AchievementSL.Achievements();

            // Only a first clear saves and shows the popup; later clears change nothing.
            if (achievements.Unlocks[achievementID] == 0)
            {
                achievements.Unlocks[achievementID] = 1;
                AchievementSL.SaveAchievement(achievements);
                UnlockAchievementUI(achievementID);
            }
        }
    }

    public bool GetUnlock(int achievementID)
    {
        // Reads the cached copy from Start or the last StageCleard; achievementID must be inside
        // Unlocks.
        if (achievements.Unlocks[achievementID] != 0) return true;
        return false;
    }

    private void UnlockAchievementUI(int id)
    {
        #region RcoverFromPreviousDisplay
        // Stops a pending hide or follow-up so it cannot cut this popup short.
        if (popupCoroutine != null) StopCoroutine(popupCoroutine);
        #endregion

        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);

        bool next = false;
        switch (id)
        {
            case 0:
                achievementText.text = "解锁角色：阿布德尔";
                break;
            case 1:
                achievementText.text = "解锁角色：花京院典明";
                break;
            case 2:
                achievementText.text = "解锁角色：波魯納雷夫";
                break;
            case 3:
                achievementText.text = "解锁角色：迪奧";
                next = true;
                break;
            case 1003:
                achievementText.text = "解锁照片：星尘十字军";
                break;
        }
        animator.SetTrigger("on");

        if (next)
            popupCoroutine = StartCoroutine(PlayNextPart(id + 1000));
        else
            popupCoroutine = StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        yield return wfs;
        animator.SetTrigger("off");
    }

    private IEnumerator PlayNextPart(int id)
    {
        yield return wfs;
        // The follow-up, 1003 for slot 3, reruns the sound and the popup but is not stored in
        // Unlocks.
        UnlockAchievementUI(id);
    }
}
