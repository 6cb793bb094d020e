/*
 * Handles spending and checking the player's MP on top of UnitMP and updates the MP slider.
 * CostToAttack is all or nothing and blinks the slider on failure. EnoughMP only checks the
 * amount. CostMP always deducts and clamps the result.
 */
using UnityEngine;

public class PlayerMP : UnitMP
{
    public void SetMpRegen(int i)
    {
        mpRegen = i;
    }

    public bool CostToAttack(int cost)
    {
        // For example, with 3 MP, CostToAttack(5) returns false, blinks the slider and leaves MP
        // at 3. CostToAttack(3) leaves it at 0.
        if (CurrentMP < cost)
        {
            mpSlider.AnimBlink();
            return false;
        }
        else
        {
            CurrentMP -= cost;
            mpSlider.UpdateValue(CurrentMP);
            return true;
        }
    }

    public bool EnoughMP(int cost)
    {
        if (CurrentMP < cost)
        {
            return false;
        }
        return true;
    }
    public void CostMP(int cost)
    {
        CurrentMP -= cost;
        // CostMP never fails. With 3 MP, CostMP(5) gives -2, which is clamped to 0, and a negative
        // cost adds MP up to MaximumMP.
        CurrentMP = Mathf.Clamp(CurrentMP, 0, MaximumMP);
        mpSlider.UpdateValue(CurrentMP);
    }

    public void MpSliderBlink()
    {
        mpSlider.AnimBlink();
    }
}
