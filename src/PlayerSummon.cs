/*
 * Each time the object is enabled, it clears alreadyTriggered, calls Rebirth, drops AlertTarget
 * and schedules its own deactivation after 10 seconds.
 */
using System.Collections;
using UnityEngine;

public class PlayerSummon : AI
{
    protected bool alreadyTriggered;

    protected virtual void OnEnable()
    {
        alreadyTriggered = false;
        StartCoroutine(Destruction());
        Rebirth();
        AlertTarget = null;
    }

    private IEnumerator Destruction()
    {
        yield return wfs;
        gameObject.SetActive(false);
    }

    private WaitForSeconds wfs = new WaitForSeconds(10);
}
