/*
 * Drives the character select screen: it loads the saved character ID, shows that character's
 * title images and upgrade button, passes the ID to AvatarUI, and marks characters whose
 * achievement is still locked. Choosing a character saves the new ID to TempData and redraws
 * everything through SetCharacterInfo. Starting play either loads the level scene at once or, when
 * level is off, starts the loading screen and holds the new scene back for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterUI : MonoBehaviour
{
    [SerializeField] bool level;

    [SerializeField] AudioClip[] charAnswer;
    [SerializeField] Animator animator;

    int characterID;

    [SerializeField] AvatarUI avatarUI;

    [Header("UI")]
    [SerializeField] Animator canvasAnim;
    [SerializeField] Animator menuUI;

    [Header("CharacterUI")]
    [SerializeField] Image imgT0;
    [SerializeField] Sprite[] imgT0s;
    [SerializeField] Image imgT1;
    [SerializeField] Sprite[] imgT1s;
    [SerializeField] GameObject btnUpgrade;
    [SerializeField] Image[] lockChar;

    int tapTitleTimes;

    void Start()
    {
        characterID = TempData.GetCharacterID();
        SetCharacterInfo();
        SetLock();
        tapTitleTimes = 0;
    }

    public void SetCharacterInfo()
    {
        imgT0.sprite = imgT0s[characterID];
        imgT1.sprite = imgT1s[characterID];
        if (characterID == 5 || characterID == 6 || characterID == 7)
        {
            btnUpgrade.SetActive(false);
        }
        else
        {
            btnUpgrade.SetActive(true);
        }
        animator.SetTrigger("select");
        avatarUI.RefreshUI(characterID);
    }

    public void BtnChar(int id)
    {
        // Reselecting the current character is ignored, so its voice line does not replay.
        if (id == characterID)
        {
            return;
        }

        // charAnswer is indexed by the new ID, so it needs an entry for every selectable
        // character.
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(charAnswer[id]);
        characterID = id;
        TempData.SetCharacterID(characterID);
        SetCharacterInfo();
    }

    public void BtnCharBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("CharBack");
        if (menuUI != null)
        {
            menuUI.SetTrigger("on");
        }
    }

    public void BtnToLevel()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        if (level)
        {
            Singleton<TimeScale>.Instance.SetTimeScale1();
            LoadScene.Named("Level");
        }
        else
        {
            Singleton<LoadingUI>.Instance.Exit();
            StartCoroutine(LoadCoroutine());
        }
    }

    IEnumerator LoadCoroutine()
    {
        AsyncOperation loadingOperation = LoadScene.Level();
        // Holding activation lets loading run in the background while the loading animation plays;
        // the scene switches no sooner than two seconds after this point.
        loadingOperation.allowSceneActivation = false;
        yield return new WaitForSeconds(2);
        loadingOperation.allowSceneActivation = true;
        yield break;
    }

    public void BtnUpgrade()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        animator.SetTrigger("upgrade");
        Singleton<SkillMenu>.Instance.Refresh(characterID);
    }

    void SetLock()
    {
        for (int i = 0; i < lockChar.Length; i++)
        {
            // Lock image i matches achievement i and is shown while GetUnlock(i) is false.
            lockChar[i].gameObject.SetActive(!PersistentSingleton<AchievementManager>.Instance.GetUnlock(i));
        }
    }

    public void BtnTitleUnlock()
    {
        // Only the first tap hides the locks and plays the sound; later taps just raise the
        // counter until Start resets it. Nothing is saved, so the locks come back whenever SetLock
        // runs again.
        tapTitleTimes++;
        if (tapTitleTimes == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
            for (int i = 0; i < lockChar.Length; i++)
            {
                lockChar[i].gameObject.SetActive(false);
            }
        }
    }
}
