/*
 * Tracks a unit's MP on an optional slider. While regeneration is on, Update adds mpRegen about
 * once per second, and each change is clamped between 0 and MaximumMP.
 */
using UnityEngine;

public class UnitMP : MonoBehaviour
{
    [SerializeField]
    protected UISlider mpSlider;
    [SerializeField]
    protected int MaximumMP;
    [SerializeField]
    protected int CurrentMP;

    [SerializeField]
    protected int mpRegen = 4;

    private bool regening = true;

    private float timer;

    private void Start()
    {
        if (mpSlider != null)
        {
            mpSlider.UpdateMaxValue(MaximumMP);
            mpSlider.UpdateValue(CurrentMP);
        }
    }

    private void Update()
    {
        if (regening)
        {
            // timer starts at 0, so the first frame adds MP at once. Example: mpRegen 4 at 98 of
            // 100 gives 100 after clamping.
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                return;
            }
            timer = 1f;
            UpdataMP(mpRegen);
        }
    }

    public void UpdataMP(int amount)
    {
        CurrentMP += amount;
        CurrentMP = Mathf.Clamp(CurrentMP, 0, MaximumMP);

        if (mpSlider != null)
        {
            mpSlider.UpdateValue(CurrentMP);
        }
    }

    public void SetRegening(bool b)
    {
        regening = b;
    }
}
