/*
 * Runs a boss that alternates a shielded dash and a jump attack. It swaps in a close swing when
 * the target is near and the 2-second cooldown allows, and plays a spell sequence once it falls
 * below half HP. Multi-leg moves run through actionStep in UpdateAction, with AnimMoveAttack,
 * AnimSpell_0 and AnimSpell_1 starting or finishing legs. getDamageTrigger is raised for the dash
 * and read by Damageable to block frontal hits.
 */
using UnityEngine;

public class AIPolnareff : AI
{
    [Header("Polnareff")]
    [SerializeField]
    AudioClip[] bossSE;

    [SerializeField]
    Damager damagerAttack;
    [SerializeField]
    GunnerVelocity gunnerSpell;

    Vector2[] spellPoint = new Vector2[] { new Vector2(30, 10), new Vector2(28, 24), new Vector2(28, 4) };

    bool MAorJA = true;

    void Start()
    {
        GetCharID();
        wfsSpellCD = new WaitForSeconds(2f);
    }

    public override void AutoDecision()
    {
        if (!DecAction) { return; }

        // The spell is taken once, on the first decision below half HP, because currentState then
        // stays 1.
        if (HpLessThan(0.5f) && currentState == 0)
        {
            currentState = 1;
            actionSelect = 4;
        }
        else if (DistanceAbsX(AlertTarget.transform.position) < 3.5 && spellEnable)
        {
            StartCoroutine(SpellCD());
            actionSelect = 0;
        }
        else
        {
            if (MAorJA)
            {
                actionSelect = 1;
            }
            else
            {
                actionSelect = 2;
            }
            // MAorJA flips only in this branch, so a swing or the spell does not skip a turn:
            // dash, jump, swing, dash gives 1, 2, 0, 1.
            MAorJA = !MAorJA;
        }

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
            // Blocking stays on until the dash ends in UpdateAction, where both arrival branches
            // clear it.
            getDamageTrigger = true;
        }
        else if (actionSelect == 2)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 3, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0 && DashTowardsPlayer(2, 1.5f))
            {
                currentAction = Action.none;
                getDamageTrigger = false;
                SetTriggerRoll();
            }
            else if (actionStep == 1 && StraightTowardsV2(actionPoint, 1.5f))
            {
                currentAction = Action.none;
                getDamageTrigger = false;
                SetTriggerRoll();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0 && JumpTowardsV2(actionPoint, 1))
            {
                if (currentState == 0)
                {
                    // Phase 1 passes 12 instead of 8 as the self offset for this middle leg.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 8, Target.self, 0, 1, Action.jumpAttack);
                }
                else
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 12, Target.self, 0, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2, Target.self, -3, 2, Action.jumpAttack);
                }
            }
            else if (actionStep == 2 && JumpTowardsV2(actionPoint, 1))
            {
                currentAction = Action.none;
                SetTriggerRoll();
            }
        }
        else if (currentAction == Action.spell)
        {
            // The jump here uses speed 2. On arrival the boss is moved to spellPoint[1] to cast,
            // and AnimSpell_1 later drops it to spellPoint[2].
            if (actionStep == 0 && JumpTowardsV2(actionPoint, 2))
            {
                currentAction = Action.none;
                transform.position = spellPoint[1];
                LookAtTarget(AlertTarget);
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
                SetTriggerSpell1();
            }
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0) { return false; }

        // Worked case: while dashing and facing the attacker, a 10-damage hit is blocked with the
        // shield sound and a 20-damage hit lands. A hit from behind always lands, and a boss at 0
        // HP takes no damage at all.
        if (DecAction && getDamageTrigger && IsFacingV2(attackerV2) && damage < 15)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
            return false;
        }

        return true;
    }

    void AnimAttack()
    {
        damagerAttack.ClearIgnoreList();
    }
    void AnimMoveAttack()
    {
        // Facing the target gives a dash toward it via DashTowardsPlayer in step 0. Facing away
        // gives a straight run with an offset of 4 from self in step 1. Both run at speed 1.5.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2, Target.self, 0, 0, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4, Target.self, 0, 1, Action.moveAttack);
        }
        Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
    }

    void AnimSpell_0()
    {
        ActionMoveTowardsV2(spellPoint[0], Action.jump, spellPoint[0], 0, Action.spell);
    }
    void AnimSpell_1()
    {
        transform.position = spellPoint[2];
        ActionToIdle();
    }
    void AnimSpellFire(int i)
    {
        // Worked case: at spellPoint[1], where y is 24, an i of 5 places the shot at y 9.
        gunnerSpell.transform.position = new Vector2(transform.position.x, transform.position.y + i - 20);
        gunnerSpell.Fire(isFacingRight, null);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // charID 3 gets its own sound and dialogue, and every other value takes the default.
        // bossSE needs at least five clips for indices 0 to 4.
        switch (charID)
        {
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_COP_Ling);
                break;
            case 3:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_COP_Jotaro);
                break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        // Only y is reset, to initPosition.y; x stays where the boss fell.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        LevelManager.onVictory?.Invoke();
    }
}
