/*
 * Hooks an animation event to the Damager so that chosen frames of a clip clear its hit list and
 * the same targets can be hit again.
 */
using UnityEngine;

public class DamagerClearIgnoreList : MonoBehaviour
{
    [SerializeField] private Damager damager;

    // AnimEvent
    private void AnimClearIgnoreList()
    {
        damager.ClearIgnoreList();
    }
}
