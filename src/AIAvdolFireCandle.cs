/*
 * Moves linearly toward the alert target and, while active, fires its gunner rightward every two
 * seconds. Each enable calls Rebirth and restarts that firing loop.
 */
using System.Collections;
using UnityEngine;

public class AIAvdolFireCandle : AI
{
    [Header("AIAvdolFireCandle")]
    [SerializeField]
    private GunnerPosition gunnerFireCandleArtistic;

    WaitForSeconds wfs = new WaitForSeconds(2f);
    [SerializeField]
    private Damager damager;

    void OnEnable()
    {
        Rebirth();
        StartCoroutine(Art());
    }

    public override void UpdateAction()
    {
        LinearTowardsV2(AlertTarget.transform.position);
    }

    IEnumerator Art()
    {
        while (gameObject.activeSelf)
        {
            yield return wfs;
            gunnerFireCandleArtistic.Fire(true);

        }
    }

    public void SetDmg(int i)
    {
        // Forwards the damage value to its damager.
        damager.SetDmg(i);
    }
}
