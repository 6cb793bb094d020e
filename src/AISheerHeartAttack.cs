/*
 * A summoned minion that alternates charging attacks with a spell: each decision advances a
 * counter so that two attack runs come before one spell. Attack runs are two-step moves that
 * UpdateAction advances through actionStep. The spell either starts in place when the target is
 * close, or first moves, dashes and jumps into position. The animation events AnimSpellExit and
 * AnimSpellExitAudio fire the bomb gunner, play sound and, in the far case, queue a final jump.
 */
using UnityEngine;

public class AISheerHeartAttack : AI
{
    [Header("SheerHeartAttack")]

    [SerializeField]
    private AudioClip[] bossSE;

    [SerializeField]
    GunnerPosition gunnerBomb;

    /// <summary>
    /// 0 when the spell started in place at close range, 1 when it followed the dash; AnimSpellExit
    /// reads it to decide whether to queue the closing jump.
    /// </summary>
    int spellType;

    int attackTimes;

    // Start is called before the first frame update
    void Start()
    {
        getDamageTrigger = true;
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Starting from attackTimes 0 and actionSelect 0, decisions give attack (count 1), attack
        // (count 2), then spell (count reset to 0), and the cycle repeats.
        if (actionSelect == 0 && attackTimes == 2)
        {
            attackTimes = 0;
            actionSelect = 1;
        }
        else
        {
            attackTimes++;
            actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.attack, Target.self, 5,
                Target.self, 0, 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
            // Within 2 units on x the spell starts in place; farther away the minion first moves
            // to the target and dashes.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                spellType = 0;
                SetTriggerSpell();
            }
            else
            {
                spellType = 1;
                ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.alertTarget, 0,
                            Target.self, 0, 0, Action.spell);
            }
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, moveSpeed * 1.5f))
                {
                    // When facing the target, the second leg uses offset 2 from the target;
                    // otherwise it uses offset 5 from itself.
                    if (IsFacingV2(AlertTarget.transform.position))
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 2,
                            Target.self, 0, 1, Action.attack);
                    else
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5,
                            Target.self, 0, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed * 1.5f, moveSpeed))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1.5f))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1,
                        Target.self, 2, 1, Action.spell);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerSpell();
                }
            }
            else if (actionStep == 2)
            {
                // Step 2 is only requested by AnimSpellExit when spellType is 1, so it closes the
                // far-range spell.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                }
            }
        }
    }

    /// <summary>
    /// Both exits return false, so this minion never takes damage here; a living one only plays a
    /// shield sound and calls SetMoveSpeedDur.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
            return false;

        PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
        SetMoveSpeedDur(0.5f, 0.2f);
        return false;
    }

    void AnimSpellExit()
    {
        gunnerBomb.Fire(true);

        if (spellType == 1)
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2,
                        Target.self, -2, 2, Action.spell);
    }

    void AnimSpellExitAudio()
    {
        // bossSE needs at least two clips: index 0 is played when a spell is picked, index 1 here.
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }
}
