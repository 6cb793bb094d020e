/*
 * Stage selection screen. SetStage records the chosen stage and plays its boss voice clip if it
 * has one. BtnOK either opens the Arcade scene for stage 22 or sets up the level and moves on to
 * character selection. BtnOptions opens the options panel and loads its current values.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectUI : MonoBehaviour
{
    [SerializeField]
    private int stageID;
    [SerializeField]
    private Animator canvasAnim;
    [SerializeField]
    private OptionsUI optionsUI;
    [SerializeField]
    private AudioClip[] bossAnswer;

    private void Start()
    {
        SoundManager.Instance.PlayBGM("menu");
    }

    public void SetStage(int id)
    {
        stageID = id;
        // bossAnswer needs an entry for every id passed in. A null entry means that stage plays no
        // clip.
        if (bossAnswer[id] != null)
            SoundManager.Instance.PlayBossSE(bossAnswer[id]);
    }

    public void BtnInfo()
    {
        SoundManager.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("toInfo");
    }

    public void BtnOptions()
    {
        SoundManager.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("toOptions");
        optionsUI.Init();
    }

    public void BtnOK()
    {
        SoundManager.Instance.PlaySystemSE(0);
        TempData.SetSelectCell(stageID);
        // Stage 22 skips level setup and character selection.
        if (stageID == 22)
        {
            LoadScene.Named("Arcade");
        }
        else
        {
            TempData.SetLevelType(0);
            TempData.InitLevel(stageID);
            canvasAnim.SetTrigger("toCharacter");
        }
    }
}
