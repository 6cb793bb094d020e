/*
 * Keeps a minion chasing its alert target in a straight line, arming its damager when enabled and
 * disarming it on death.
 */
using UnityEngine;

public class AIMariahCanned : AI
{
    [Header("AIMariahCanned")]
    [SerializeField]
    Damager damager;

    void OnEnable()
    {
        Rebirth();
        damager.enabled = true;
    }

    public override void UpdateAction()
    {
        LinearTowardsV2(AlertTarget.transform.position, 1);
    }

    public override void Death()
    {
        base.Death();
        damager.enabled = false;
    }
}
