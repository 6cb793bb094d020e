/*
 * Shows the victory screen when LevelManager.onVictory fires, playing victory music and disabling
 * control. Its button restores time scale 1; for level type 1 it then sets Set3rdVL(1) and loads
 * Arcade, otherwise it returns to StageSelect.
 */
using UnityEngine;

public class VictoryUI : MonoBehaviour
{
    private void OnEnable()
    {
        // The action is static, so the handler is removed again in OnDisable.
        LevelManager.onVictory += OnVictory;
    }

    private void OnDisable()
    {
        LevelManager.onVictory -= OnVictory;
    }

    /// <summary>
    /// GameOver后的反应
    /// </summary>
    private void OnVictory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayVictoryBGM();

        Singleton<ControlManager>.Instance.ControlOff();
        GetComponent<Animator>().Play("toOn");
    }

    public void BtnVictoryButton()//胜利界面点击“按钮”的反应
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);

        Singleton<TimeScale>.Instance.SetTimeScale1();//防止GameOver时游戏暂停，出错

        if(TempData.GetLevelType() == 1)
        {
            TempData.Set3rdVL(1);
            LoadScene.Named("Arcade");
        }
        else
        {
            LoadScene.Named("StageSelect");
        }
    }
}
