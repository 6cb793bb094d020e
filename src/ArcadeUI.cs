/*
 * Drives the arcade run between levels, keeping a run flag and a step number in PlayerPrefs so
 * progress survives the trip to the Level scene and back. With the flag at 0 it shows character
 * selection. At 1 it reads the last level's outcome from TempData: defeat or winning step 5 ends
 * the run, and any other win offers three upgrade cards and shows the next stage. BtnOK hands the
 * stage ID to TempData and loads the Level scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArcadeUI : MonoBehaviour
{
    [Header("SelectChar")]
    [SerializeField] private GameObject charUI;
    [Header("StageInfo")]
    [SerializeField] private Text stepInfo;
    [SerializeField] private Image bossInfo;
    private int stageID;
    [Header("SelectCard")]
    [SerializeField] private GameObject selectCardUI;
    [SerializeField] private Image[] cardIcon;
    [SerializeField] private Text[] cardName;
    [SerializeField] private Text[] cardDes;
    private int[] upgradeID = new int[3];
    private AllArcadeUpgrade allArcadeUpgrade;
    private List<int> jlnList = new List<int>(11) { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
    private List<int> tempJln;
    [Header("victory&defeat")]
    [SerializeField] private GameObject panelVictory;
    [SerializeField] private GameObject panelDefeat;

    void Start()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("arcade");
        ArcIng();
    }

    private void ArcIng()
    {
        int arcIng = GetArcing();
        if(arcIng == 0)
        {
            InitChar();
        }
        else if (arcIng == 1)
        {
            InitMain();
        }
    }

    private void SetArcing(int i)
    {
        PlayerPrefs.SetInt("arcing",i);
    }
    private int GetArcing()
    {
        return PlayerPrefs.GetInt("arcing");
    }

    private void InitChar()
    {
        charUI.SetActive(true);
    }

    public void BtnSelectChar()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        charUI.SetActive(false);
        // Setting the flag to 1 and the step to 1 before InitMain makes it show stage 1 when no
        // result is pending, and lets a later visit resume the run.
        SetArcing(1);
        SetArcStep(1);
        InitMain();
        TempData.SetArcUpgradeNone();
    }

    private void InitMain()
    {
        int arcStep = GetArcStep();
        // 2 means the last level was lost and 1 that it was won; any other value means no pending
        // result.
        int VL = TempData.Get3rdVL();
        if(VL == 2)//死了
        {
            panelDefeat.SetActive(true);
            SetArcing(0);
        }
        else if (VL == 1)//贏
        {
            arcStep++;
            // Five steps make a run, so winning step 5 gives 6 and ends it; e.g. a win at step 2
            // moves to step 3, the extra stage 36.
            if(arcStep == 6)
            {
                panelVictory.SetActive(true);
                SetArcing(0);
            }
            else
            {
                ArcUpgrade();
                SetArcStep(arcStep);
                SetStage(arcStep);
            }
        }
        else
        {
            SetStage(arcStep);
        }
        // Clearing the result keeps the same win or loss from being counted again on the next
        // visit.
        TempData.Set3rdVL(0);
    }

    private void SetArcStep(int i)
    {
        PlayerPrefs.SetInt("arcStep", i);
    }

    private int GetArcStep()
    {
        return PlayerPrefs.GetInt("arcStep");
    }

    /// <summary>
    /// Maps steps to stages in play order 33, 35, 36, 34, 37; step 3 sets only the label and stage
    /// ID.
    /// </summary>
    private void SetStage(int arcStep)
    {
        if(arcStep == 1)
        {
            stepInfo.text = "关卡" + 1 +"/"+ 4 ;
            stageID = 33;
            TempData.SetArcBossHP(500);
            TempData.SetArcBossAtk(5);
        }
        else if(arcStep == 2)
        {
            stepInfo.text = "关卡" + 2 + "/" + 4;
            stageID = 35;
            TempData.SetArcBossHP(600);
            TempData.SetArcBossAtk(6);
        }
        else if (arcStep == 3)
        {
            stepInfo.text = "额外关卡" ;
            stageID = 36;
        }
        else if (arcStep == 4)
        {
            stepInfo.text = "关卡" + 3 + "/" + 4;
            stageID = 34;
            TempData.SetArcBossHP(600);
            TempData.SetArcBossAtk(6);
        }
        else if (arcStep == 5)
        {
            stepInfo.text = "最终决戦";
            stageID = 37;
            TempData.SetArcBossHP(800);
            TempData.SetArcBossAtk(8);
        }
        bossInfo.sprite = Resources.Load<Sprite>("ArcBoss/"+ stageID);
    }

    private void ArcUpgrade()
    {
        selectCardUI.SetActive(true);
        // Upgrades already held (nonzero in TempData) are removed from the copy so they are not
        // offered twice.
        tempJln = new List<int>(jlnList);
        for (int i = 0; i < jlnList.Count; i++)
        {
            if (TempData.GetArcUpgrade(i)!= 0)
            {
                tempJln.Remove(i);
            }
        }
        //小隨機
        for (int i = 0; i < tempJln.Count; i++)
        {
            // Fisher–Yates shuffle: position i swaps with a random index from i to the end, since
            // Random.Range excludes its int maximum.
            int rnd = Random.Range(i, tempJln.Count);
            int temp = tempJln[i];
            tempJln[i] = tempJln[rnd];
            tempJln[rnd] = temp;
        }
        allArcadeUpgrade = PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade();
        // The first three shuffled entries fill the cards, and their IDs are kept in upgradeID for
        // BtnCardUpgrade.
        for (int i = 0; i < 3; i++)
        {
            cardName[i].text = allArcadeUpgrade.arcadeUpgrades[tempJln[i]].Name;
            cardDes[i].text = allArcadeUpgrade.arcadeUpgrades[tempJln[i]].Description;
            upgradeID[i] = allArcadeUpgrade.arcadeUpgrades[tempJln[i]].ID;
            cardIcon[i].sprite = Resources.Load<Sprite>("ArcUpgrade/" + upgradeID[i]);
        }
    }

    public void BtnCardUpgrade(int id)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        selectCardUI.SetActive(false);
        // id is the card slot 0 to 2; the stored value is the upgrade's table ID, not its slot.
        TempData.SetArcUpgrade(upgradeID[id]);
    }

    public void BtnOK()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        TempData.SetLevelType(1);
        TempData.InitLevel(stageID);
        TempData.SetCharacterID(6);
        LoadScene.Named("Level");
    }
    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        LoadScene.Named("StageSelect");
    }

    public void BtnQuit()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // Unlike BtnBack, clearing the flag abandons the run, so the next visit starts at
        // character selection.
        SetArcing(0);
        LoadScene.Named("StageSelect");
    }
}
