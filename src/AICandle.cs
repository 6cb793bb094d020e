/// <summary>
/// Makes an enemy alternate between a jump and a move attack. Each AutoDecision that DecAction
/// allows flips actionSelect and fires the matching trigger. AnimJumpAttack and AnimMoveAttack then
/// start a jumpAttack or moveAttack at step 0, and UpdateAction advances the steps until
/// ActionToIdle.
/// </summary>
public class AICandle : AI
{
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Any value other than 0 becomes 0, so starting from 0 the picks run 1, 0, 1, 0.
        if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            SetTriggerJump();
        }
        else if (actionSelect == 1)
        {
            SetTriggerMoveAttack();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 0.7f))
                {
                    // When the first hop lands, a second hop with offsets 2 and -2 starts at step
                    // 1, and its landing returns to idle.
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2f,
                        Target.self, -2f, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 0.7f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 5f))
                {
                    ActionToIdle();
                }
            }
        }
    }

    private void AnimJumpAttack()
    {
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 2f, 
            Target.self, 2f, 0, Action.jumpAttack);
    }

    private void AnimMoveAttack()
    {
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.alertTarget, 3f,
            Target.self, 0f, 0, Action.moveAttack);
    }
}
