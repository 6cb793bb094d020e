/*
 * Hooks an animation event that clears the linked Damager's hit list, so later frames of the clip
 * can hit the same targets.
 */
using UnityEngine;

public class DamagerUnitsListClear : MonoBehaviour
{
    public Damager damager;

    // AnimEvent
    private void AnimClear()
    {
        damager.ClearIgnoreList();
    }
}
