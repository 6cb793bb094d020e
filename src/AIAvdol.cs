/*
 * Controls a boss that rotates through a ground attack, a moving attack and two alternating jump
 * moves. After dropping below half health, it changes music and periodically casts a three-pass
 * spell. AutoDecision chooses the move, and UpdateAction advances jump and spell movements through
 * actionStep. The Anim methods fire projectiles and route the spell between the entries of
 * spellPoints. moveToLeft and spellTimes are shared by AnimSpell, AnimSpellEnd and UpdateAction,
 * which together loop the spell three times before its exit.
 */
using UnityEngine;

#pragma warning disable 0649

public class AIAvdol : AI
{
    [Header("Avdol")]
    [SerializeField]
    AudioClip[] bossSE;
    [SerializeField]
    AudioClip[] bossAction;
    [SerializeField]
    private GameObject josGO;

    void Start()
    {
        GetCharID();
        // charID 7 starts with josGO hidden.
        if (charID == 7)
            josGO.SetActive(false);
        wfsSpellCD = new WaitForSeconds(20f);
    }

    //
    // AutoDecision
    //

    bool JRorJJ = true; // JumpRoll or JumpJump

    // actionselect 0, 1, 2, 3, 4
    public override void AutoDecision()
    {
        if (!DecAction) return;
        // Entering the spell phase changes only the music. The spell itself waits for spellEnable
        // just below, which can already be true on this same decision.
        if (HpLessThan(0.5f) && currentState == State.noSpell)
        {
            currentState = State.spell;
            PersistentSingleton<SoundManager>.Instance.PlayBGM("Jail1");
        }
        if (currentState == State.spell && spellEnable)
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if (actionSelect == 0)
            actionSelect = 1;
        else if (actionSelect == 1)
        {
            // After the moving attack, the jump move alternates, giving 0, 1, 2, 0, 1, 3, 0 and so
            // on. The final else also sends a spell (4) back to 0.
            if (JRorJJ)
                actionSelect = 2;
            else
                actionSelect = 3;
            JRorJJ = !JRorJJ;
        }
        else actionSelect = 0;
        if (actionSelect == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2)
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2f, Target.self, 5f, 0, Action.jumpAttack);
        else if (actionSelect == 3)
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -1f, Target.self, 4f, 0, Action.jumpJump);
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[3]);
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        //jumpAttack
        if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        // When facing the target within 3 units, or when facing away, it dives to
                        // 5 from itself; otherwise it dives at the target. Every branch descends 5
                        // into step 1, which rolls on arrival.
                        if (Mathf.Abs(transform.position.x - AlertTarget.transform.position.x) < 3)
                            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 5, Target.self, -5, 1, Action.jumpAttack);
                        else
                            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.alertTarget, 0, Target.self, -5, 1, Action.jumpAttack);
                    }
                    else
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 5, Target.self, -5, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint))
                    ActionToRoll();
            }
        }
        //jumpJump
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Fires a candle at the top of the first jump. A second jump, -1 along x and 4
                    // down, then ends in a roll.
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
                    gunnerFireCandle.Fire(isFacingRight);
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpJump, Target.self, -1f, Target.self, -4f,
                        1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                    ActionToRoll();
            }
        }
        //spell
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    // After arriving at spellPoints[2], the boss continues to point 0 if it
                    // started right of point 2, otherwise to point 1.
                    if (moveToLeft)
                    {
                        ActionMoveTowardsV2(spellPoints[0].position, Action.none, spellPoints[0].position, 1, Action.spell);
                    }
                    else
                    {
                        ActionMoveTowardsV2(spellPoints[1].position, Action.none, spellPoints[1].position, 1, Action.spell);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    // Step 2 runs on the next update and only once, since it clears currentAction.
                    actionStep = 2;
                }
            }
            //upward and awake
            else if (actionStep == 2)
            {
                currentAction = Action.none;
                LookAtVector2(spellPoints[2].position);
                // Faces spellPoints[2] before the Spell_1 trigger. AnimSpellEnd routes the next
                // pass.
                SetTriggerSpell_1();
            }
            else if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    // Teleports to spellPoints[5], then moves to point 6 at step 4, which spawns
                    // fireRedHot and rolls on arrival.
                    transform.position = spellPoints[5].position;
                    ActionMoveTowardsV2(spellPoints[6].position, Action.none, spellPoints[6].position, 4, Action.spell);
                }
            }
            //final exit
            else if (actionStep == 4)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    Instantiate(fireRedHot, transform.position, Quaternion.identity);
                    ActionToRoll();
                }
            }
        }
    }

#region Anim
    //attack
    [SerializeField]
    private GunnerVelocity gunnerFireBall;
    void AnimAttack(int i)
    {
        //relocate gunner position in animation
        if (i == 0)
            gunnerFireBall.transform.localPosition = new Vector2(1, -.5f);
        else
            gunnerFireBall.transform.localPosition = new Vector2(1, 0.25f);
        gunnerFireBall.Fire(isFacingRight);
    }

    //spell get in
    [SerializeField]
    private GunnerPosition gunnerFireCandle;
    [SerializeField]
    private GunnerVelocity gunnerFireAnkh;
    public Transform[] spellPoints;
    public GameObject fireRedHot;
    private int spellTimes = 0;
    private bool moveToLeft = false;

    void AnimSpell()
    {
        // moveToLeft is true when the boss is right of spellPoints[2]. Step 0 reads it to choose
        // point 0 or point 1.
        if ((transform.position - spellPoints[2].position).x > 0) moveToLeft = true; else moveToLeft = false;
        spellTimes = 0;
        ActionMoveTowardsV2(spellPoints[2].position, Action.none, spellPoints[2].position, 0, Action.spell);

    }
    void AnimSpellAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[4]);
        gunnerFireAnkh.Fire(isFacingRight);
    }
    void AnimSpellEnd()
    {
        spellTimes++;
        // After the first and second passes, the side is recomputed and the boss returns to point
        // 2 at step 0. After the third pass, it heads to point 3 or 4 at step 3 for the exit.
        // spellPoints needs at least seven entries.
        if (spellTimes == 3)
        {
            if (moveToLeft)
                ActionMoveTowardsV2(spellPoints[3].position, Action.none, spellPoints[3].position, 3, Action.spell);
            else
                ActionMoveTowardsV2(spellPoints[4].position, Action.none, spellPoints[4].position, 3, Action.spell);
        }
        else
        {
            if ((transform.position - spellPoints[2].position).x > 0) moveToLeft = true; else moveToLeft = false;
            ActionMoveTowardsV2(spellPoints[2].position, Action.none, spellPoints[2].position, 0, Action.spell);
        }
    }
#endregion

#region BossInterface
    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // charID 7 gets its own intro sound and line. Any other value uses the default pair.
        switch (charID)
        {
            case 7:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
                Singleton<DialogueBox>.Instance.StartDialogue(19);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(16);
                break;
        }
    }
    public override void Deathrattle()
    {
        // Returns to the starting height, plays the defeat line and raises the victory event if
        // anything is subscribed.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(17);
        LevelManager.onVictory?.Invoke();
    }
#endregion
}
