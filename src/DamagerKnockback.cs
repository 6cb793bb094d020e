/*
 * Knocks a player back: control is turned off for dur, the player is shifted by offset, and then
 * its velocity is set to knockback.
 */
using UnityEngine;

public class DamagerKnockback : MonoBehaviour
{
    [SerializeField] public float dur;
    [SerializeField] public Vector2 offset;
    [SerializeField] public Vector2 knockback;
    public void SetKnockback(PlayerControl pc)
    {
        pc.CtrlFalse(dur);
        pc.Offset(offset);
        pc.RigidbodyVelocityV2(knockback);
    }

    /// <summary>
    /// Only x is replaced and y keeps its configured value. For example, knockback (5, 3) after
    /// SetKnockbackX(-5) becomes (-5, 3).
    /// </summary>
    public void SetKnockbackX(float x)
    {
        knockback.x = x;
    }
}
