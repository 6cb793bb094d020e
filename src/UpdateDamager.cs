/*
 * Overwrites the damage value of the referenced Damager with the given amount.
 */
using UnityEngine;

public class UpdateDamager : MonoBehaviour
{
    [SerializeField]
    private Damager dmg;

    public void UpdateDmg(int d)
    {
        dmg.damage = d;
    }
}
