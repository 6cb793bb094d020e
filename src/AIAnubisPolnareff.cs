/*
 * Runs a boss with a four-move rotation that becomes a five-move rotation, plus a periodic two-way
 * spell, once it drops below half health. AutoDecision picks a move and either triggers its
 * animation or starts a movement. UpdateAction advances movements through actionStep, while
 * AnimMoveAttack and AnimJumpJumpDash plan their moves' movement from inside those sequences.
 * getDamageTrigger is raised for the moveAttack move, and Damageable blocks weak frontal hits
 * until the move's dash ends. The boss also answers LevelManager's lose event with its own victory
 * sequence.
 */
using UnityEngine;

#pragma warning disable 0649

public class AIAnubisPolnareff : AI
{
    [Header("AIAnubisPolnareff")]
    [SerializeField]
    AudioClip[] bossSE;
    
    //sliderhp bar
    [SerializeField]
    private Animator sliderAnim;

    void Start()
    {
        GetCharID();
        // Spell cooldown wait of 25 seconds.
        wfsSpellCD = new WaitForSeconds(25f);
    }
    void OnEnable()
    {
        // The handler is subscribed while enabled and removed in OnDisable, so a disabled or
        // destroyed boss isn't called when the level is lost.
        LevelManager.onLose += Victory;
    }
    void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

#region AutoDecision
    private float disJumpAttack;
    private bool jumpAttackAttack;
    [SerializeField]
    private DamagerKnockback damagerKnockback;

    public override void AutoDecision()
    {
        if (sleep) return;
        if (!DecAction) return;

        // The normal phase cycles 0, 1, 2, 3, 0. The first decision below half health enters the
        // spell phase and casts the spell (5) right away.
        if (currentState == State.noSpell)
        {
            if (HpLessThan(0.5f))
            {
                currentState = State.spell;
                StartCoroutine(SpellCD());
                actionSelect = 5;
            }
            else if (actionSelect == 0)
                actionSelect = 1;
            else if (actionSelect == 1)
                actionSelect = 2;
            else if (actionSelect == 2)
                actionSelect = 3;
            else
                actionSelect = 0;
        }
        else if (currentState == State.spell)
        {
            // The spell phase order is 0, 4, 2, 3, 1, 0. Any other value, including 5 after a
            // spell, falls to 0.
            if (spellEnable)
            {
                StartCoroutine(SpellCD());
                actionSelect = 5;
            }
            else if (actionSelect == 0)
                actionSelect = 4;
            else if (actionSelect == 4)
                actionSelect = 2;
            else if (actionSelect == 2)
                actionSelect = 3;
            else if (actionSelect == 3)
                actionSelect = 1;
            else actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            // Clearing moveAttackInit lets AnimMoveAttack plan the dash once for this move.
            // getDamageTrigger turns on the frontal guard in Damageable.
            moveAttackInit = false;
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
            getDamageTrigger = true;
        }
        else if (actionSelect == 2)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack1();
        }
        else if (actionSelect == 3)
        {
            jumpAttackAttack = false;
            // The jump target is offset by half the horizontal gap and 5 up. Example: 8 units
            // apart gives an offset of 4.
            disJumpAttack = DistanceAbsX(AlertTarget.transform.position);
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, disJumpAttack / 2,
                Target.self, 5f, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            SetTriggerJumpJump();
        }
        else if (actionSelect == 5)
        {
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Both moveAttack steps end the same way: the guard drops before the roll, so hits
                // land normally again.
                if (DashTowardsPlayer(2, 1.5f))
                {
                    currentAction = Action.none;
                    getDamageTrigger = false;
                    SetTriggerRoll();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f))
                {
                    currentAction = Action.none;
                    getDamageTrigger = false;
                    SetTriggerRoll();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // When facing the target, the dive aims at it; otherwise it aims 3 units from
                    // the boss. Both descend 5 into step 1.
                    if (IsFacingV2(AlertTarget.transform.position))
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.alertTarget, 0,
                            Target.self, -5f, 1, Action.jumpAttack);
                    else
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 3,
                            Target.self, -5f, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                // jumpAttackAttack is reset in AutoDecision, so the close strike fires at most
                // once per jump attack, when the target is within 2 units in any direction. The
                // dive continues either way and ends with JumpAttack1.
                if (!jumpAttackAttack)
                {
                    if (DistanceXY(AlertTarget.transform.position) < 2)
                    {
                        jumpAttackAttack = true;
                        SetTriggerJumpAttack2();
                    }
                }
                if (StraightTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack1();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            //dash-exit
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 2))
                    ActionToIdle();
            }
            else if (actionStep == 1)
            {
                // On arrival, the boss faces the target and the knockback is set to 5 toward that
                // side before the second trigger.
                if (StraightTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    damagerKnockback.SetKnockbackX(isFacingRight ? 5 : -5);
                    SetTriggerJumpJump2();
                }
            }
        }
    }
#endregion
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A dead boss takes no damage. While the guard is up, frontal hits under 15 are blocked
        // with a shield sound. Example: 14 from the front is refused, while 15 from the front or
        // any hit from behind is taken.
        if (CurrentHP <= 0) return false;
        if (DecAction && getDamageTrigger)
        {
            if (IsFacingV2(attackerV2))
            {
                if (damage < 15)
                {
                    PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
                    return false;
                }
            }
        }
        return true;
    }
#region Anim_moveAttack
    [SerializeField]
    private GunnerVelocity gunnerAttack;
    void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight);
    }
    [SerializeField]
    private Damager damagerAttack1;
    void AnimAttack1Clear()
    {
        // Empties damagerAttack1's ignore list at this point of the attack.
        damagerAttack1.ClearIgnoreList();
    }

    bool moveAttackInit;
    void AnimMoveAttack()
    {
        // Plans the move once per moveAttack. When facing the target, step 0 dashes toward it with
        // offset 2. When facing away, step 1 moves to a point offset 4 from the boss itself.
        if (!moveAttackInit)
        {
            moveAttackInit = true;
            if (IsFacingV2(AlertTarget.transform.position))
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2f,
                    Target.self, 0, 0, Action.moveAttack);
            else
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4,
                    Target.self, 0, 1, Action.moveAttack);
        }
    }
#endregion

#region Anim_jumpAttack
    [SerializeField]
    private GunnerVelocity gunnerJumpAttack1;
    void AnimJumpAttack1Fire()
    {
        gunnerJumpAttack1.Fire(isFacingRight);
    }
#endregion
#region Anim_jumpJump
    void AnimJumpJumpDash()
    {
        SetTriggerJumpJump1();
        // When facing the target, the dash goes 5 from the boss if the target is closer than 5,
        // otherwise to the target with offset 2. Either way it continues to the knockback strike
        // at step 1. When facing away, a 7-unit dash at step 0 only returns to idle.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 5)
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5, Target.self, 0,
                    1, Action.jumpJump);
            else
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2, Target.self, 0,
                    1, Action.jumpJump);
        }
        else
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 7, Target.self, 0,
                0, Action.jumpJump);
    }
#endregion
#region Anim_spell
    void AnimSpellFire()
    {
        // Fires the same gunner both ways, so the spell covers both sides.
        gunnerAttack.Fire(true);
        gunnerAttack.Fire(false);
    }
#endregion

#region BossInterface
    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // charID 0 gets its own intro sound and line. Other values use the default pair.
        if (charID == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(232);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(230);
        }
        // The intro also starts the health bar's Intro animation and the boss music.
        sliderAnim.SetTrigger("Intro");
        PersistentSingleton<SoundManager>.Instance.PlayBGM("Emperor&HangedMan1");
    }
    void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(231);
        // Clearing currentAction halts any movement in progress. The boss then plays its victory
        // animation at its starting height.
        currentAction = Action.none;
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
    public override void Deathrattle() 
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(233);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        // Raises the level's victory event after the defeat line. The null-conditional call skips
        // it when nothing is subscribed.
        LevelManager.onVictory?.Invoke();
    }
#endregion
}
