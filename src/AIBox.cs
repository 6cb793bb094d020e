/*
 * Runs a two-step move cycle for an AI unit. AutoDecision, when DecAction allows, counts a hop and
 * starts step 0 of a move action. UpdateAction moves the unit toward actionPoint, sets up step 1
 * on arrival, and after the second arrival goes idle. OnEnable calls Rebirth and clears the count,
 * so a reused object starts fresh.
 */
using UnityEngine;

public class AIBox : AI
{
    int jumpTimes;
    void OnEnable()
    {
        Rebirth();
        jumpTimes = 0;
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        actionSelect = 0;
        jumpTimes++;

        if(actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.move, Target.self, 3f, Target.self, -2f, 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if(currentAction == Action.move)
        {
            if(actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3f, Target.self, 2f, 1, Action.move);
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    SetTriggerIdle();

                    // jumpTimes rises once per decision, so the unit deactivates itself at the end
                    // of the cycle in which the count reaches 6.
                    if (jumpTimes > 5)
                    {
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
