/*
 * Shows the lose screen when LevelManager.onLose fires: it plays the lose music, disables control
 * and sets the button label by level type. The button restores time scale 1. For level type 1 it
 * sets Set3rdVL(2) and loads Arcade; otherwise it reloads Level.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoseUI : MonoBehaviour
{
    [SerializeField] Text text;

    private void OnEnable()
    {
        LevelManager.onLose += OnLose;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= OnLose;
    }

    private void OnLose()
    {
        PersistentSingleton<SoundManager>.Instance.PlayLoseBGM();

        Singleton<ControlManager>.Instance.ControlOff();

        if(TempData.GetLevelType() == 1)
        {
            text.text = "主菜单";
        }
        else
        {
            text.text = "重新开始";
        }
        GetComponent<Animator>().Play("toOn");
    }

    public void BtnLoseButton()//死亡界面点击“按钮”的反应
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        Singleton<TimeScale>.Instance.SetTimeScale1();

        if(TempData.GetLevelType() == 1)
        {
            TempData.Set3rdVL(2);
            LoadScene.Named("Arcade");
        }
        else
        {
            LoadScene.Named("Level");
        }
    }
}
