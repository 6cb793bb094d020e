/*
 * Applies the inspector's speed multiplier and duration to a hit unit through SetMoveSpeedDur.
 */
using UnityEngine;

public class DamagerMoveSpeed : MonoBehaviour
{
    [SerializeField] private float moveSpeedMult;
    [SerializeField] private float moveSpeedDur;

    public void SetMoveSpeed(Unit unit)
    {
        unit.SetMoveSpeedDur(moveSpeedMult, moveSpeedDur);
    }
}
