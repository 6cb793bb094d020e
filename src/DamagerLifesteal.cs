/*
 * Heals the owning unit by a fraction of the damage dealt and plays an optional sound at this
 * object's position.
 */
using UnityEngine;

public class DamagerLifesteal : MonoBehaviour
{
    [SerializeField] private Unit unit;

    [SerializeField] private AudioClip ac;
    [SerializeField] private float lifesteal;
    [SerializeField] private bool floatNumber;

    public void Heal(int dmg)
    {
        // Returning early with no unit or a zero ratio also skips the sound.
        if (unit == null)
        {
            return;
        }
        if (lifesteal == 0f)
        {
            return;
        }
        if (ac != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(ac, transform.position);
        }

        // The product is truncated. With dmg 3 and lifesteal 0.5 the heal is 1, and with dmg 1 it
        // is 0 even though the sound still plays.
        unit.Heal((int)(dmg * lifesteal), floatNumber);
    }

    public void SetLifesteal(float f)
    {
        lifesteal = f;
    }
}
