/*
 * A pause menu driven by one animator. BtnMenu freezes time, disables control and plays the on
 * trigger. Each other button records an offType and plays the off trigger. AnimMenuOff then acts
 * on the stored choice: 0 restores time and control, 1 sets the level canvas Character trigger, 3
 * reloads Level, and 4 loads Arcade or StageSelect depending on level type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour
{
    public Animator levelCanvas;
    public Animator animator;
    [SerializeField] Button BtnChar;

    int offType;
    bool init;

    public void BtnMenu()//透明界面出现
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(1);
        Singleton<TimeScale>.Instance.SetTimeScale0();
        Singleton<ControlManager>.Instance.ControlOff();

        animator.SetTrigger("on");
        // The level type is checked only on the first open; in level type 1 the character button
        // stays disabled.
        if (!init)
        {
            init = true;
            if (TempData.GetLevelType() == 1) BtnChar.interactable = false;
        }
    }

    public void BtnResume()//ContinueButton,resume
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        // offType only records the choice; nothing happens until AnimMenuOff runs.
        offType = 0;
        animator.SetTrigger("off");
    }

    public void BtnCharacter()//CharacterButton
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(1);
        offType = 1;
        animator.SetTrigger("off");
    }

    public void BtnRestart()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        offType = 3;
        animator.SetTrigger("off");
    }

    public void BtnMainMenu()//MainMenuButton
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        offType = 4;
        animator.SetTrigger("off");
    }

    void AnimMenuOff()
    {
        if (offType == 0)
        {
            Singleton<TimeScale>.Instance.SetTimeScale1();
            Singleton<ControlManager>.Instance.ControlOn();
        }
        else if (offType == 1)
        {
            levelCanvas.SetTrigger("Character");
        }
        else if (offType == 3)
        {
            // Time.timeScale carries across scene loads, so it is reset first to keep the loaded
            // scene from starting paused.
            Singleton<TimeScale>.Instance.SetTimeScale1();
            LoadScene.Named("Level");
        }
        else if (offType == 4)
        {
            Singleton<TimeScale>.Instance.SetTimeScale1();
            if (TempData.GetLevelType() == 1)
            {
                LoadScene.Named("Arcade");
            }
            else
            {
                LoadScene.Named("StageSelect");
            }
        }
    }
}
