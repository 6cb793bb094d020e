/*
 * Runs a boss that picks one move per decision and, for multi-leg moves, steps through them by
 * actionStep in UpdateAction until it hands control back with the ground trigger. AutoDecision
 * raises currentState as HP falls. Phase 1 unlocks a summon and phase 2 unlocks a cooldown-gated
 * spell; otherwise the boss cycles three attacks. The Anim methods fire the gunners, spawn the
 * summon and start the last jump-attack leg. The summon field is shared by the summon branch and
 * Deathrattle, which removes it.
 */
using UnityEngine;

public class AIMariah : AI
{
    [Header("AIMariah")]
    [SerializeField]
    AudioClip[] bossSE;

    [SerializeField]
    GunnerVelocity gunnerAttack;
    [SerializeField]
    GunnerPosition gunnerTrap;
    [SerializeField]
    GunnerPosition gunnerCanned;
    [SerializeField]
    GameObject aIMariahElecn;
    GameObject summon;
    [SerializeField]
    Transform jumpJumpV2;
    [SerializeField]
    GunnerVelocity gunnerSpell;

    float midX = 12.5f;
    /// <summary>
    /// Indices 0 to 2 lie left of midX and 3 to 5 right of it. The jump attack starts at 0 or 3 by
    /// the boss's own side, then reappears at 1 or 4 and jumps to 2 or 5.
    /// </summary>
    readonly Vector2[] jumpAttackP = new Vector2[] { new Vector2(-4, 4), new Vector2(-2, 13), new Vector2(3.5f, 10), new Vector2(29, 4), new Vector2(27, 13), new Vector2(23.5f, 10) };

    void Start()
    {
        GetCharID();
        // The spell branch only runs while spellEnable is set, and it starts SpellCD each time;
        // this 25-second wait object is what wfsSpellCD holds.
        wfsSpellCD = new WaitForSeconds(25f);
    }

    public override void AutoDecision()
    {
        if (!DecAction) { return; }

        // Phases only move forward, and by one per call: at 30% HP from phase 0, the first call
        // sets phase 1 and the next call sets phase 2.
        if (HpLessThan(0.7f) && currentState == 0)
        {
            currentState = 1;
        }
        else if (HpLessThan(0.4f) && currentState == 1)
        {
            currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBGM("PetShop1");
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_PS_HeartBreak);
            // Nothing in this class leaves phase 2, so raycastAccurate stays 5 for the rest of the
            // fight.
            gunnerAttack.raycastAccurate = 5;
        }

        // Priority is the spell, then a summon whenever none is alive, then the 0, 1, 2 rotation.
        // After a 3 or a 4 the rotation falls into the else branch and restarts at 0. summon ==
        // null also holds once Unity has destroyed the instance.
        if (currentState == 2 && spellEnable)
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if (currentState >= 1 && summon == null)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 2;
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2, Target.self, 4, 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2)
        {
            if (transform.position.x < midX)
            {
                ActionMoveTowardsV2(jumpAttackP[0], Action.move, jumpAttackP[0], 0, Action.jumpAttack);
            }
            else
            {
                ActionMoveTowardsV2(jumpAttackP[3], Action.move, jumpAttackP[3], 0, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            SetTriggerJumpJump();
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            // Two jump legs run here. When the first arrives, a second starts from the boss with
            // actionStep 1; when that one arrives, the action ends with the ground trigger.
            if (actionStep == 0 && JumpTowardsV2(actionPoint, 1))
            {
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.attack, Target.self, -2, Target.self, -4, 1, Action.attack);
            }
            else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1))
            {
                currentAction = Action.none;
                SetTriggerGround();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    // This uses the target's side, not the boss's. A target left of midX makes the
                    // boss reappear at the right high point 4 and jump to 5, and a target on the
                    // right gives the reverse.
                    if (AlertTarget.transform.position.x < midX)
                    {
                        transform.position = jumpAttackP[4];
                        ActionMoveTowardsV2(jumpAttackP[5], Action.move, jumpAttackP[5], 1, Action.jumpAttack);
                    }
                    else
                    {
                        transform.position = jumpAttackP[1];
                        ActionMoveTowardsV2(jumpAttackP[2], Action.move, jumpAttackP[2], 1, Action.jumpAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
                }
            }
            else if (actionStep == 2)
            {
                // Step 2 is started only by AnimJumpAttackExit, after the jump-attack trigger set
                // in step 1.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
        }
    }

    void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }
    void AnimMoveAttack()
    {
        gunnerTrap.Fire(isFacingRight, null);
    }
    void AnimJumpAttack()
    {
        gunnerCanned.Fire(isFacingRight, null);
    }
    void AnimJumpAttackExit()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2, Target.self, -6, 2, Action.jumpAttack);
    }
    void AnimJumpJumpSummon()
    {
        summon = Instantiate(aIMariahElecn, jumpJumpV2.position, Quaternion.identity);
    }
    void AnimSpellFire()
    {
        // The int overload of Random.Range excludes its maximum, so shootAngle is one of -3 to 2.
        gunnerSpell.shootAngle = UnityEngine.Random.Range(-3, 3);
        gunnerSpell.Fire(isFacingRight, AlertTarget.transform);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // Characters 4 and 7 get their own sound and dialogue, and any other charID takes the
        // default. bossSE must hold at least five clips, since indices 0 to 4 are used across this
        // class.
        switch (charID)
        {
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_PS_Ling);
                break;
            case 4:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
                Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_PS_Mari);
                break;
            case 7:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
                Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_PS_Isla);
                break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // Keeps x but puts y back to initPosition.y, and destroys a live summon so it does not
        // outlast the boss.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        if (summon != null)
        {
            Destroy(summon);
        }
        LevelManager.onVictory?.Invoke();
    }
}
