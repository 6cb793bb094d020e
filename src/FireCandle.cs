/*
 * A summoned flame that wanders, or chases the first target found within radius 3. While its spell
 * is ready, it asks its StandMRed to play a fire effect at its own position. Init must run first,
 * because it supplies the stand reference and enables the spell. AutoDecision chooses between
 * moving and attacking, and UpdateAction steps toward the chosen point until it is reached.
 */
using UnityEngine;

public class FireCandle : PlayerSummon
{
    [Header("FireCandle")]
    [SerializeField]
    private LayerMask TargetLayerMask;
    [SerializeField]
    private Damager damager;
    private StandMRed standMRed;
    private Collider2D _raycast;

    private void Start()
    {
        // Sets the cooldown wait to 2 seconds.
        wfsSpellCD = new WaitForSeconds(2);
    }

    public void Init(StandMRed red, bool isFR, bool buff)
    {
        standMRed = red;
        isFacingRight = isFR;
        spellEnable = true;
        // Without the add-buff unlock, the Damager's buff reference is set to null.
        if (!buff)
            damager.buff = null;
    }

    public override void AutoDecision()
    {
        // Only the first collider found within radius 3 on the target layers becomes the target.
        _raycast = Physics2D.OverlapCircle(transform.position, 3f, TargetLayerMask);

        if (_raycast)
            AlertTarget = _raycast.transform.gameObject;
        else
            AlertTarget = null;

        if (AlertTarget == null)
        {
            ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.move, AI.Target.self, 1, AI.Target.self, 0, 0, AI.Action.move);
        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.attack, AI.Target.self, 1, AI.Target.self, 0, 0, AI.Action.attack);
        }

        // While spellEnable is set, each decision starts the cooldown coroutine and triggers the
        // stand's effect here.
        if (spellEnable)
        {
            StartCoroutine(SpellCD());
            standMRed.FireCandleArtistic(transform.position);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == AI.Action.move)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                // A target that has vanished or is more than 10 units away ends the chase;
                // otherwise the goal point follows the target each update.
                if (AlertTarget == null)
                    ActionToIdle();
                else if (DistanceXY(AlertTarget.transform.position) > 10)
                    ActionToIdle();
                else
                    actionPoint = AlertTarget.transform.position;

                // The chase passes 2 where wandering passes 1 as the second argument.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    ActionToIdle();
                }
            }
        }
    }
}
