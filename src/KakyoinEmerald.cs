/*
 * A summoned emerald that scans a 2-unit radius on TargetLayerMask until it finds a target. It
 * then triggers its attack animation once, and the AnimFire animation event shoots at that target
 * with the pooler that Kakyoin passed in.
 */
using UnityEngine;

public class KakyoinEmerald : PlayerSummon
{
    [Header("KakyoinEmerald")]
    public LayerMask TargetLayerMask;

    public GunnerVelocity gunnerVelocity;
    
    private Collider2D _raycast;

    public override void UpdateAction()
    {
        if (AlertTarget == null)
        {
            _raycast = Physics2D.OverlapCircle(transform.position, 2f, TargetLayerMask);
            // The implicit bool conversion of the Collider2D is true when any collider was found
            // in the circle.
            if (_raycast == true)
            {
                AlertTarget = _raycast.transform.gameObject;
            }
            else
            {
                AlertTarget = null;
            }
        }
        else
        {
            // alreadyTriggered makes the attack trigger fire only once per target acquisition.
            if (alreadyTriggered) return;

            alreadyTriggered = true;

            animator.SetTrigger("Attack");
        }
    }

    public void SetPooler(SimpleObjectPooler simpleObjectPooler)
    {
        // Only the first pooler sticks, so a reused pooled emerald keeps the pooler it was first
        // given.
        if (gunnerVelocity.objectPooler == null)
        {
            gunnerVelocity.objectPooler = simpleObjectPooler;
        }
    }

    private void AnimFire()
    {
        // Aims at the target; a target destroyed before this frame leaves nothing to fire at.
        if (AlertTarget != null) gunnerVelocity.Fire(true, AlertTarget.transform);
    }
}
