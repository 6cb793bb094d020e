/*
 * A training target that runs Rebirth whenever it is enabled and drops exp when it dies. If
 * currentAction is move, UpdateAction makes it pace back and forth, turning and setting a new
 * point 10 units from itself each time it arrives.
 */
using UnityEngine;

/// <summary>
/// #AI的動作階段
/// #在InitAction註冊
/// #在AutoDecision決定行動
/// #在UpdateAction進行行動
/// #在Damageable會受到傷害時執行SpecificActions
/// </summary>
public class AITrainingDummy : AI
{
    [SerializeField] int exp = 10;
    private void OnEnable()
    {
        // Runs on each enable, so enabling the dummy again brings it back through Rebirth.
        Rebirth();
    }

    #region 1.決策區    
    /// <summary>
    /// 決策前檢查，DecAction = false代表在做動作
    /// </summary>
    public override void AutoDecision()
    {
        if (! DecAction) return;
        actionSelect = -1;

        //決策
        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.move, Target.self, 10, Target.self, 0, 0, Action.move);
        }
        else if (actionSelect == 1)
        {
            PlayAttack();
        }
    }
    #endregion

    #region 2.強制行動區    
    /// <summary>
    /// 強制行動區，當所有強制行動進行完後執行完成強制行動
    /// </summary>
    public override void UpdateAction()
    {
        switch (currentAction)
        {
            case Action.move:
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    // Turning before setting the next point makes the walk a loop between
                    // arrivals.
                    TurnAround();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.move, Target.self, 10, Target.self, 0, 0, Action.move);
                }
                break;
        }
    }
    #endregion

    #region 3.8.死亡台詞
    /// <summary>
    /// 死亡
    /// </summary>
    public override void Deathrattle()
    {
        // Fires exp, 10 unless set in the Inspector, from the dummy's position.
        Singleton<ExpGunner>.Instance.Fire(exp, transform.position);
    }
    #endregion
}
