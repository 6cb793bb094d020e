/*
 * Sends this enemy on one move action per allowed decision and switches its game object off once
 * StraightTowardsV2 reports arrival; UpdateAction only acts while currentAction is Action.move,
 * the action passed here.
 */
using UnityEngine;

public class AIBoomerangEnemy : AI
{
    private void OnEnable()
    {
        // Rebirth runs on every enable, so an instance switched off on arrival and enabled again
        // starts over.
        Rebirth();
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        actionSelect = 0;

        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.self, 30,
                Target.self, 0, 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            if (StraightTowardsV2(actionPoint, 1, 0))
            {
                currentAction = Action.none;
                gameObject.SetActive(false);
            }
        }
    }
}
