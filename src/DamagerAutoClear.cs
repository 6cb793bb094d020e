/*
 * Resets the linked Damager's hit list every clearCD seconds while this object is enabled, so a
 * target staying in the area is hit again once per period. A clearCD of 0 turns this off.
 */
using UnityEngine;

public class DamagerAutoClear : MonoBehaviour
{
    [SerializeField] private Damager damager;

    [SerializeField] private float clearCD = 1f;
    private WaitForSeconds wfsCD;

    private void OnEnable()
    {
        // With the default 1, a unit that stays inside the box takes at most one hit per second.
        // The first clear runs immediately on enable.
        if (clearCD != 0f)
        {
            wfsCD = new WaitForSeconds(clearCD);
            StartCoroutine(ClearCD());
        }
    }

    private System.Collections.IEnumerator ClearCD()
    {
        while (true)
        {
            ClearIgnoredList();
            yield return wfsCD;
        }
    }
    protected void ClearIgnoredList()
    {
        damager.ClearIgnoreList();
    }
}
