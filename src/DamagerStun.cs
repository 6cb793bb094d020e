using UnityEngine;

/// <summary>
/// Turns off a hit unit's control for dur. A duration of 0 means no stun, and SetDur changes it at
/// runtime.
/// </summary>
public class DamagerStun : MonoBehaviour
{
    [SerializeField] private float dur;

    public void SetStun(Unit unit)
    {
        if (dur != 0f)
        {
            unit.CtrlFalse(dur);
        }
    }

    public void SetDur(float f)
    {
        dur = f;
    }
}
