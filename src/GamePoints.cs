/*
 * Adds to a score and shows it as three sprite digits. The tens digit appears the first time the
 * score reaches 10, and the hundreds digit the first time it reaches 100. GetBeatPoints compares
 * the score with the stored ClearTime for a stage and returns the larger of the two.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePoints : Singleton<GamePoints>
{
    private int points;
    [SerializeField]
    private Image[] images; //0 = ones, 1 = tens, 2 = hundreds
    [SerializeField]
    private Animator[] imgAnim;
    [SerializeField]
    private Sprite[] Style;
    private bool shi;
    private bool bai;
    private int p10;
    private int p100;

    public void UpdataPoints(int p)
    {
        points += p;
        if (points >= 10 && !shi)
        {
            shi = true;
            images[1].color = new Color32(255, 255, 255, 255);
        }
        if (points >= 100 && !bai)
        {
            bai = true;
            images[2].color = new Color32(255, 255, 255, 255);
        }
        UpdataNum();
    }

    public int GetBeatPoints(int stageID)
    {
        int beatPoints = PersistentSingleton<ReadAllText>.Instance.StageResults().stageResults[stageID].ClearTime;
        if (beatPoints < points)
            beatPoints = points;

        return beatPoints;
    }

    /// <summary>
    /// Example: 120 shows 0, 2 and 1. The tens digit pulses only when the ones digit is 0, and the
    /// hundreds digit only when points mod 100 is 0, so each higher digit animates as it rolls
    /// over. Scores of 1000 or more wrap the hundreds digit.
    /// </summary>
    private void UpdataNum()
    {
        //ones
        p10 = points % 10;
        images[0].sprite = Style[p10];
        imgAnim[0].SetTrigger("Point");
        //tens
        p100 = points % 100;
        images[1].sprite = Style[p100 / 10];
        if (p10 == 0)
        {
            imgAnim[1].SetTrigger("Point");
        }
        //hundreds
        images[2].sprite = Style[points % 1000 / 100];
        if (p100 == 0)
        {
            imgAnim[2].SetTrigger("Point");
        }
    }
}
