/*
 * Forwards a damage value to the linked Damager, so damage can be changed through this component
 * without a direct reference to the Damager.
 */
using UnityEngine;

public class DamagerSetDmg : MonoBehaviour
{
    [SerializeField] private Damager damager;

    public void SetDmg(int i)
    {
        damager.SetDmg(i);
    }
}
