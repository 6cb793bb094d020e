/*
 * Runs a three-phase boss with two attack timers: index 0 paces the spell and index 1 paces the
 * bossAction[0] sound. AutoDecision, gated by sleep and DecAction, first checks the health
 * thresholds (below 75% for phase 1, below 40% for phase 2). After that, phase 1 or later casts
 * the spell whenever attackTimer[0] is 0; otherwise it rotates through attack, jump attack, move
 * attack and jump-jump. Actions are chained: a trigger starts an animation, an Anim method
 * teleports the boss or queues a movement leg, and UpdateAction runs each leg by actionStep and
 * fires the next trigger on arrival. charID 7 gets a different intro trigger, sound and dialogue.
 */
using UnityEngine;

public class AIHighDio : AI
{
    [Header("HighDio")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private AudioClip[] bossAction;
    [SerializeField] private AudioClip[] bossSpell;

    [SerializeField] private Animator hpAnim;

    [SerializeField] private GunnerVelocity gunnerIntro;

    private int attackTimes = 0;
    [SerializeField] private GunnerVelocity gunnerAttack;

    public Transform[] moveAttackPoints;
    [SerializeField] private GunnerVelocity gunnerMoveAttack;

    private int jumpAttackTimes = 0;
    [SerializeField] private GunnerVelocity[] gunnerJumpAttack;
    [SerializeField] private GunnerVelocity gunnerJumpJump;
    [SerializeField] private AudioClip jumpJumpSE;
    [SerializeField] private GunnerPosition gunnerSlam;

    [SerializeField] private GunnerVelocity gunnerSpellKnife;
    [SerializeField] private Transform[] knifeGun;
    public GameObject death2Effect;
    public Transform death2Transform;

    [SerializeField] private Damager dashDamager;

    public override void Awake()
    {
        base.Awake();
        // Two timers are used below: index 0 for the spell and index 1 for the attack sound.
        SetAttackTimerNum(2);
    }

    private void Start()
    {
        GetCharID();
        // Any charID other than 7 starts with the roll trigger; BossIntroEnter makes the same
        // split.
        if (charID != 7)
        {
            SetTriggerRoll();
        }
    }

    public override void AutoDecision()
    {
        if (sleep)
        {
            return;
        }

        if (!DecAction)
        {
            return;
        }

        // Thresholds are checked in order, one per decision. With MaximumHP 1000, a hit down to
        // 350 gives phase 1 on this call and phase 2 on the next.
        if (CurrentHP < MaximumHP * 0.75f && currentState == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("highDio");
            attackTimer[0] = attackSpeed[0];
            currentState = 1;
            LookAtTarget(AlertTarget);
            SetTriggerIntro1();
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            // -1 matches no action branch, so this decision runs no action; the next one falls to
            // the else branch and picks 0.
            actionSelect = -1;
        }
        else if (CurrentHP < MaximumHP * 0.4f && currentState == 1)
        {
            attackTimer[0] = attackSpeed[0];
            currentState = 2;
            // Action 5 jumps up 6 with step 10, and its landing plays Intro2.
            actionSelect = 5;
        }
        else if (currentState >= 1 && attackTimer[0] == 0)
        {
            // The spell fires whenever the timer is 0, and resetting it to attackSpeed[0] here
            // spaces out the next one.
            attackTimer[0] = attackSpeed[0];
            actionSelect = 4;
        }
        else if (actionSelect == 0)
        {
            // The rotation runs 0, 2, 1, 3 and back to 0; -1, 4 and 5 also fall to 0.
            actionSelect = 2;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0) //Attack
        {
            // Reset so that AnimAttack can count the hits of this combo.
            attackTimes = 0;
            if (DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                ActionAttack();
            }
            else
            {
                // Out of range, Move1 leads to AnimMove1, which teleports the boss beside the
                // player before AnimMove2 attacks.
                SetTriggerMove1();
            }
        }
        else if (actionSelect == 1)//MoveAttack
        {
            // Within 7 units of moveAttackPoints[1], the boss first jumps back 5 and up 3, then
            // hops onto that point before the move attack; farther away, the move attack starts at
            // once.
            if (DistanceAbsX(moveAttackPoints[1].position) < 7f)
            {
                LookAtVector2(moveAttackPoints[1].position);
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, -5f,
                    Target.self, 3f, 0, Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerMoveAttack();
            }
        }
        else if (actionSelect == 2)//JumpAttack
        {
            jumpAttackTimes = 0;
            // Jumps back 3 and up 5 at step 0. Each landing triggers the jump attack, and
            // AnimJumpAttackJump queues the next hop.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -3f,
                Target.self, 5f, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)//JumpJump
        {
            LookAtTarget(AlertTarget);
            SetTriggerMove1();
            // The jump-jump shot fires now, before AnimMove1 teleports the boss above the player.
            gunnerJumpJump.Fire(isFacingRight);
        }
        else if (actionSelect == 4)//Spell
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
            LookAtTarget(AlertTarget);
            SetTriggerSpell();
        }
        else if (actionSelect == 5)//Intro2
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0f,
            Target.self, 6f, 10, Action.spell);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // The hop goes to moveAttackPoints[1]; the other point passed depends on which
                    // side of it the boss is.
                    if (transform.position.x < moveAttackPoints[1].position.x)
                    {
                        ActionMoveTowardsV2(moveAttackPoints[1].position, Action.none, 
                            moveAttackPoints[0].position, 1, Action.moveAttack);
                    }
                    else
                    {
                        ActionMoveTowardsV2(moveAttackPoints[1].position, Action.none, 
                            moveAttackPoints[2].position, 1, Action.moveAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Cleared so UpdateAction stays still during the move attack animation;
                    // AnimMoveAttack1 then passes step 2.
                    currentAction = Action.none;
                    SetTriggerMoveAttack();
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // After AnimMove2 sets a drop of 5, the landing plays jumpJumpSE at the boss and
                // fires the slam gunner.
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlaySE(jumpJumpSE,transform.position);
                    gunnerSlam.Fire(true);
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    // Teleports above the player, 12 over the starting height, where AnimSpellFall
                    // later starts a 12-unit drop at step 1.
                    transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 12f);
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
                    SetTriggerSpell1();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = Action.none;
                }
            }
            else if(actionStep == 10)
            {
                // Step 10 is set only by the phase 2 transition.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    SetTriggerIntro2();
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
                }
            }
        }
    }

    public override void GetDamageThen()
    {
        DashDamage(dashDamager);
    }

    private void AnimIntro()
    {
        gunnerIntro.Fire(isFacingRight);
    }

    private void ActionAttack()
    {
        // The bossAction[0] sound plays only when attackTimer[1] is 0 and then restarts that
        // timer, so later combo hits stay silent until the timer is 0 again.
        if (attackTimer[1] == 0)
        {
            attackTimer[1] = attackSpeed[1];
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
        }
        LookAtTarget(AlertTarget);
        SetTriggerAttack();
    }

    private void AnimMove1()
    {
        if (actionSelect == 0)
        {
            SetTriggerMove2();
            if (transform.position.x > AlertTarget.transform.position.x)
            {
                float ranToPlayer;
                // The boss reappears 4 units on the far side of the player, clamped between
                // initPosition.x - 19 and initPosition.x + 3. For example, with initPosition.x 0,
                // a player at -18 and the boss to its right, -22 clamps to -19.
                ranToPlayer = Mathf.Clamp(AlertTarget.transform.position.x - 4f, initPosition.x - 19f,
                    initPosition.x + 3f);
                transform.position = new Vector2(ranToPlayer, transform.position.y);
            }
            else
            {
                float ranToPlayer;
                ranToPlayer = Mathf.Clamp(AlertTarget.transform.position.x + 4f, initPosition.x - 19f,
                    initPosition.x + 3f);
                transform.position = new Vector2(ranToPlayer, transform.position.y);
            }
            LookAtTarget(AlertTarget);
        }
        else if (actionSelect == 3)
        {
            SetTriggerMove2();
            // For jump-jump the boss appears at the player's x, 5 above its own current height.
            transform.position = new Vector2(AlertTarget.transform.position.x, transform.position.y + 5f);
        }
    }

    private void AnimMove2()
    {
        if (actionSelect == 0)
        {
            ActionAttack();
        }
        else if (actionSelect == 3)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jumpJump, Target.self, 0f,
                Target.self, -5f, 0, Action.jumpJump);
        }
    }

    private void AnimAttack()
    {
        attackTimes++;
        // Hits per combo grow with the phase: one in phase 0, two in phase 1, three in phase 2.
        // Otherwise Move1 teleports the boss again for the next hit.
        if (attackTimes >= currentState+1)
        {
            SetTriggerIdle();
        }
        else
        {
            SetTriggerMove1();
        }
    }

    private void AnimAttackShootStand()
    {
        gunnerAttack.Fire(isFacingRight);
    }

    private void AnimMoveAttack()
    {
        // Move attacks in phase 0 shoot nothing.
        if (currentState > 0)
        {
            gunnerMoveAttack.Fire(isFacingRight);
        }
    }
    private void AnimMoveAttack1()
    {
        // Left of moveAttackPoints[1] this passes point[2], and right of it point[0], the reverse
        // of the pairing at step 0. Step 2 moves in a straight line and ends in idle.
        if (transform.position.x < moveAttackPoints[1].position.x)
        {
            ActionMoveTowardsV2(moveAttackPoints[1].position, Action.move, 
                moveAttackPoints[2].position, 2, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsV2(moveAttackPoints[1].position, Action.move, 
                moveAttackPoints[0].position, 2, Action.moveAttack);
        }
    }

    private void AnimJumpAttackShoot()
    {
        // When facing the player, the aimed gunner fires; otherwise the second gunner fires with
        // the facing direction only.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            gunnerJumpAttack[0].Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerJumpAttack[1].Fire(isFacingRight);
        }
    }
    private void AnimJumpAttackJump()
    {
        jumpAttackTimes++;
        // The first hop goes forward 5 and up 2 at step 1; any later hop goes forward 2 and down 7
        // at step 2, which ends the action.
        if (jumpAttackTimes == 1)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 5f,
                Target.self, 2f, 1, Action.jumpAttack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2f,
                Target.self, -7f, 2, Action.jumpAttack);
        }
    }

    private void AnimSpellSE()
    {
        // The int overload of Random.Range excludes the upper bound, so any clip in bossSpell can
        // be picked.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[Random.Range(0,bossSpell.Length)]);
    }

    private void AnimSpellShoot()
    {
        for (int i = 0; i < knifeGun.Length; i++)
        {
            // The single knife gunner is moved to each knifeGun point in turn and fired there.
            gunnerSpellKnife.transform.position = knifeGun[i].position;
            gunnerSpellKnife.Fire(isFacingRight);
        }
    }

    private void AnimSpellMap()
    {
        // Both calls get the same 5-second duration.
        MapTheWorld(5f);
        PlayerBeTheWorld(5f);
    }

    private void AnimSpellIntro2Jump()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0f, 
            Target.self, 6f, 0, Action.spell);
    }

    private void AnimSpellFall()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f,
            Target.self, -12f, 1, Action.spell);
    }

    private void AnimSpellEffect()
    {
        Instantiate(death2Effect, death2Transform.position, Quaternion.identity);
        CameraShake(0.5f,0.2f);
    }

    public override void BossIntroEnter()
    {
        switch (charID)
        {
            case 7:
                SetTriggerRoll1();
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
                Singleton<DialogueBox>.Instance.StartDialogue(108);
                break;
            default:
                SetTriggerIntro();
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(105);
                break;
        }
        // The HP animator's Intro trigger plays in both branches.
        hpAnim.SetTrigger("Intro");
    }
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // The boss returns to its starting height before onVictory is raised.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        LevelManager.onVictory?.Invoke();
    }
}
