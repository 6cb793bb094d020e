/*
 * Moves a summoned GB to a chosen point, attacks there and then leaves. MoveTo picks one of three
 * heights on the given side, while MoveTo1 takes an exact point. UpdateAction works through
 * actionStep: in step 0 the GB approaches and plays its attack, and in step 1 it moves away and
 * then deactivates. The private Anim fire methods play the sound and set up the move away.
 */
using UnityEngine;

/// <summary>
/// #AI的動作階段
/// #在InitAction註冊
/// #在AutoDecision決定行動
/// #在UpdateAction進行行動
/// #在Damageable會受到傷害時執行SpecificActions
/// </summary>
public class AISansGb : AI
{
    [Header("AISansGb")]
    [SerializeField] AudioClip attackSE;

    Vector2[] leftV2 = new Vector2[]
    {
            new(1, 4),
            new(1, 6.5f),
            new(1, 9)
    };

    Vector2[] rightV2 = new Vector2[]
    {
            new(24, 4),
            new(24, 6.5f),
            new(24, 9)
    };

    private Vector2 targetV2;

    public void MoveTo(bool left)
    {
        // Random.Range(0, 3) returns 0, 1 or 2, which selects a height of 4, 6.5 or 9.
        if (left) targetV2 = leftV2[Random.Range(0, 3)];
        else targetV2 = rightV2[Random.Range(0, 3)];

        ActionMoveTowardsV2(targetV2, Action.none, targetV2, 0, Action.move);
    }

    public void MoveTo1(Vector2 point)
    {
        targetV2 = point;
        ActionMoveTowardsV2(targetV2, Action.none, targetV2, 0, Action.move);
    }

    #region 2.強制行動區    
    /// <summary>
    /// 強制行動區，當所有強制行動進行完後執行完成強制行動
    /// </summary>
    public override void UpdateAction()
    {
        switch (currentAction)
        {
            case Action.move:
                switch (actionStep)
                {
                    case 0:
                        // The approach uses twice moveSpeed as its first speed argument, against
                        // half of it on the way out in step 1.
                        if (DecTowardsV2(actionPoint, moveSpeed * 2, moveSpeed))
                        {
                            currentAction = Action.none;
                            PlayAttack();
                        }
                        break;

                    case 1:
                        if (DecTowardsV2(actionPoint, moveSpeed * 0.5f, moveSpeed))
                        {
                            currentAction = Action.none;

                            // The GB is deactivated rather than destroyed once it has left.
                            gameObject.SetActive(false);
                        }
                        break;
                }
                break;
        }
    }
    #endregion

    #region 5.攻擊行動區          
    private void AnimAttackFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSE, transform.position);
        // The two fire methods differ only in their offsets: -5 with 0 in the first, and 0 with 6
        // in the second.
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -5, Target.self, 0, 1, Action.move);
    }

    private void AnimAttackFire1()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSE, transform.position);
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0, Target.self, 6, 1, Action.move);
    }
    #endregion
}
