/*
 * Drives a summoned flier whose first decision only repositions it. Its later decisions approach
 * the target and trigger an attack, which AnimFire turns into a sound and a shot.
 */
using UnityEngine;

public class AIMariahElecn : AI
{
    [Header("AIMariahElecn")]
    [SerializeField]
    GunnerVelocity gunnerFire;
    [SerializeField]
    AudioClip fireSE;

    bool up = true;

    public override void AutoDecision()
    {
        if (!DecAction) { return; }

        // up starts true and is cleared only when the actionStep 1 move arrives, so the offset of
        // 5 from self is used just until that first trip completes.
        if (up)
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.self, 0, Target.self, 5, 1, Action.attack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.attack);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1))
                {
                    up = false;
                    ActionToIdle();
                }
            }
        }
    }

    void AnimFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(fireSE, transform.position);
        gunnerFire.Fire(isFacingRight, null);
    }
}
