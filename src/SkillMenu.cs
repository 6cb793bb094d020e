/*
 * Shows one character's eight skill nodes and handles unlocking them. Refresh picks the character,
 * computes the remaining points (stage completeness minus the cost of that character's unlocked
 * skills), then sets each node's icon, cost, text and state. Character IDs 0 to 4 select among
 * five parallel sets of skill info, unlock flags and icons. Any other ID leaves the nodes
 * untouched and the points equal to completeness. Start must have loaded allSkillInfo before
 * Refresh runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillMenu : Singleton<SkillMenu>
{
    [Header("SkillMenu")]
    [SerializeField]
    private Animator animCharacterUI;

    [Header("Header")]
    [SerializeField]
    private Text skillPointCount;
    private int stageCompleteness;
    /// <summary>
    /// Derived each time RefreshSkillPoint runs, so it is rebuilt from TempData on every Refresh
    /// rather than kept as a running total.
    /// </summary>
    private int skillPoint;

    [Header("Nodes")]
    [SerializeField]
    private SkillNode[] skillNodes;
    [Header("Collection")]
    [SerializeField]
    private Sprite[] charJotIcons;
    [SerializeField]
    private Sprite[] charKakIcons;
    [SerializeField]
    private Sprite[] charPolIcons;
    [SerializeField]
    private Sprite[] charAvdIcons;
    [SerializeField]
    private Sprite[] charDioIcons;

    private AllSkillInfo allSkillInfo;
    private int characterID;
    /// <summary>
    /// Counts taps on the title. Only the first tap has an effect.
    /// </summary>
    private int tapTitleTimes;
    /// <summary>
    /// Once set, every locked node is shown as purchasable whatever it costs, until this component
    /// is recreated.
    /// </summary>
    private bool enough;

    private void Start()
    {
        allSkillInfo = ReadAllText.Instance.AllSkillInfo();
    }


    public void Refresh(int charID)
    {
        characterID = charID;
        RefreshSkillPoint();
        RefreshNodes();
    }

    /// <summary>
    /// Example: completeness 10 with unlocked skills costing 3 and 4 leaves 3 points.
    /// </summary>
    private void RefreshSkillPoint()
    {
        stageCompleteness = TempData.GetStageCompleteness();
        skillPoint = stageCompleteness;
        for (int i = 0; i < 8; i++)
        {
            if(characterID == 0)
            {
                if (TempData.GetJotSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.jotSkillInfo[i].Cost;
            }
            else if (characterID == 1)
            {
                if (TempData.GetKakSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.kakSkillInfo[i].Cost;
            }
            else if (characterID == 2)
            {
                if (TempData.GetPolSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.polSkillInfo[i].Cost;
            }
            else if (characterID == 3)
            {
                if (TempData.GetAvdSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.avdSkillInfo[i].Cost;
            }
            else if (characterID == 4)
            {
                if (TempData.GetDioSkillUnlocked(i) == 1) skillPoint -= allSkillInfo.dioSkillInfo[i].Cost;
            }
        }
        skillPointCount.text = "" + skillPoint;
    }

    private void RefreshNodes()
    {
        for (int i = 0; i < 8; i++)
        {
            // Locked nodes compare their cost with skillPoint, so RefreshSkillPoint has to run
            // first for the counts to be current.
            if (characterID == 0)
            {
                skillNodes[i].SetNode(charJotIcons[i], allSkillInfo.jotSkillInfo[i].Cost, allSkillInfo.jotSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetJotSkillUnlocked(i) == 1, allSkillInfo.jotSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 1)
            {
                skillNodes[i].SetNode(charKakIcons[i], allSkillInfo.kakSkillInfo[i].Cost, allSkillInfo.kakSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetKakSkillUnlocked(i) == 1, allSkillInfo.kakSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 2)
            {
                skillNodes[i].SetNode(charPolIcons[i], allSkillInfo.polSkillInfo[i].Cost, allSkillInfo.polSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetPolSkillUnlocked(i) == 1, allSkillInfo.polSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 3)
            {
                skillNodes[i].SetNode(charAvdIcons[i], allSkillInfo.avdSkillInfo[i].Cost, allSkillInfo.avdSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetAvdSkillUnlocked(i) == 1, allSkillInfo.avdSkillInfo[i].Cost > skillPoint);
            }
            else if (characterID == 4)
            {
                skillNodes[i].SetNode(charDioIcons[i], allSkillInfo.dioSkillInfo[i].Cost, allSkillInfo.dioSkillInfo[i].Description);
                SkillNodesSetState(i, TempData.GetDioSkillUnlocked(i) == 1, allSkillInfo.dioSkillInfo[i].Cost > skillPoint);
            }
        }
    }

    /// <summary>
    /// Precedence is unlocked (state 0), then enough (state 2), then cost. For example, a cost of 3
    /// against 2 points gives state 1.
    /// </summary>
    private void SkillNodesSetState(int id, bool unlocked, bool notEnough)
    {
        if (unlocked)
        {
            skillNodes[id].SetState(0);
        }
        else if(enough)
        {
            skillNodes[id].SetState(2);
        }
        else
        {
            if (notEnough)
            {
                skillNodes[id].SetState(1);
            }
            else
            {
                skillNodes[id].SetState(2);
            }
        }
    }

    public void BtnBack()
    {
        SoundManager.Instance.PlaySystemSE(2);
        animCharacterUI.SetTrigger("upgradeBack");
    }

    /// <summary>
    /// Sets the unlock flag in TempData and then calls Refresh. Refresh recomputes skillPoint from
    /// the flags, which updates both the displayed points and every node's state.
    /// </summary>
    public void BtnPurchase(int id)
    {
        SoundManager.Instance.PlaySystemSE(2);
        if(characterID == 0)
        {
            skillPoint -= allSkillInfo.jotSkillInfo[id].Cost;
            TempData.SetJotSkillUnlocked(id, 1);
        }
        else if(characterID == 1)
        {
            skillPoint -= allSkillInfo.kakSkillInfo[id].Cost;
            TempData.SetKakSkillUnlocked(id, 1);
        }
        else if (characterID == 2)
        {
            skillPoint -= allSkillInfo.polSkillInfo[id].Cost;
            TempData.SetPolSkillUnlocked(id, 1);
        }
        else if (characterID == 3)
        {
            skillPoint -= allSkillInfo.avdSkillInfo[id].Cost;
            TempData.SetAvdSkillUnlocked(id, 1);
        }
        else if (characterID == 4)
        {
            skillPoint -= allSkillInfo.dioSkillInfo[id].Cost;
            TempData.SetDioSkillUnlocked(id, 1);
        }
        Refresh(characterID);
    }

    public void BtnTitleUnlock()
    {
        tapTitleTimes++;
        // Fires only on the exact first tap, so later taps neither replay the sound nor refresh
        // again.
        if(tapTitleTimes == 1)
        {
            SoundManager.Instance.PlaySystemSE(0);
            enough = true;
            RefreshNodes();
        }
    }
}
