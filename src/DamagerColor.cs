/*
 * Tints a hit unit with a sprite colour id for dur. An id of 0 turns the effect off, and SetColor
 * changes the id at runtime.
 */
using UnityEngine;

public class DamagerColor : MonoBehaviour
{
    [SerializeField] private int spriteColor;
    [SerializeField] private float dur;

    public void SetUnitColor(Unit unit)
    {
        // Because 0 is treated as no colour, a tint can be disabled by setting it to 0 through
        // SetColor.
        if (spriteColor != 0)
        {
            unit.SetSpriteColorDur(spriteColor, dur);
        }
    }
    public void SetColor(int id)
    {
        spriteColor = id;
    }
}
