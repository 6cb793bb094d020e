/*
 * Runs the Hol Horse boss, a gunner that cycles through four attack patterns inside an arena
 * spanning x 0 to 25. AutoDecision starts a run-away sequence when asked to, switches to phase 1
 * below half HP, and advances a fixed attack cycle. For each attack it either fires at once or
 * first moves or dashes into position. UpdateAction watches for each queued move to arrive, then
 * fires or starts the next leg. Animation-named methods do the actual shots through the configured
 * guns and AIHolHorseGunner. The boss also plays a victory line when the level is lost and reports
 * its death to AIHangedMan's shared kill counter.
 */
using UnityEngine;

public class AIHolHorse : AI
{
    [Header("AIHolHorse")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] private AIHolHorseGunner aIHolHorseGunner;
    [SerializeField] private GunnerVelocityDmg gunnerJumpAttack;
    [SerializeField] private GunnerVelocityDmg gunnerJumpJump;

    private int jumpJumpCounter;
    private bool moveToP0;

    float midPoint = 12.5f;
    /// <summary>
    /// These are retreat spots a little inside each arena edge; this one is used when the boss is
    /// too close to the player.
    /// </summary>
    Vector2[] edgePoint = { new Vector2(2f, 4f), new Vector2(23f, 4f) };
    /// <summary>
    /// These are the arena's x bounds. Being outside them forces a move back toward the player
    /// before attacking.
    /// </summary>
    float[] edgePointX = { 0f, 25f };

    [SerializeField] private AIHangedMan hangedMan;

    void Start()
    {
        GetCharID();
        Iam3rdUnit();
        // This flag is set at startup and is read by the shared AI logic that handles runAwayStep.
        toDoRunAway = true;
    }

    private void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps exactly one Victory handler per
        // active instance, even across re-enables.
        LevelManager.onLose += Victory;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void Upgrade()
    {
        // With an attack multiplier of 1, atkDamage is 10. The jump attack then deals (int)(10 ×
        // 0.3) = 3 per shot, and the gunner's jump-jump follow-up shots deal 5.
        MaximumHP = (int)(TempData.GetBossHPMultiply() * 800);

        int atkDamage = (int)(TempData.GetBossAtkMultiply() * 10);
        gunnerAttack.SetDmg(atkDamage * 1);
        gunnerMoveAttack.SetDmg(atkDamage * 1);
        aIHolHorseGunner.InitMoveAttackDmg(atkDamage * 1);
        gunnerJumpAttack.SetDmg((int)(atkDamage * 0.3f));
        gunnerJumpJump.SetDmg(atkDamage * 1);
        aIHolHorseGunner.InitJumpJumpDmg((int)(atkDamage * 0.5f));
    }

    float disX;

    public override void AutoDecision()
    {
        // Moving runAwayStep to 2 makes this block run once. It sits before the DecAction guard so
        // the exit starts even while another action is in progress.
        if (runAwayStep == 1)
        {
            runAwayStep = 2;
            // The exit target is 10 units to the right of the spawn position, at spawn height.
            deathP = new Vector2(initPosition.x + 10, initPosition.y);
            LookAtVector2(deathP);
            PlayMove();
            StartCoroutine(RunAway());

            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(313);
        }

        if (!DecAction)
            return;

        if (currentState == 0 && HpLessThan(0.5f))
            currentState = 1;

        // actionSelect is advanced before it is read. Phase 0 cycles 1, 3, 0, 1…, skipping the
        // jump attack. Phase 1 cycles 1, 2, 3, 0, 1…, adding it.
        if (actionSelect == 0)
            actionSelect = 1;
        else if (actionSelect == 1)
        {
            if (currentState == 0)
                actionSelect = 3;
            else
                actionSelect = 2;
        }
        else if (actionSelect == 2)
            actionSelect = 3;
        else
            actionSelect = 0;


        disX = DistanceAbsX(AlertTarget.transform.position);
        //attack
        if (actionSelect == 0)
        {
            // Outside the arena bounds, the boss moves toward the player first. The queued
            // Action.attack then fires on arrival in UpdateAction.
            if (transform.position.x < edgePointX[0] || transform.position.x > edgePointX[1])
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10, Target.self, 0, 0, Action.attack);
            }
            else if (disX < 6)
            {
                PlayMove();
                // Within 6 units of the player, the boss retreats to the edge spot on the opposite
                // half. For example, at x 15 (past midPoint 12.5) it goes to x 2, and then attacks
                // from there.
                if (transform.position.x > midPoint)
                    ActionMoveTowardsV2(edgePoint[0], Action.none, edgePoint[0], 0, Action.attack);
                else
                    ActionMoveTowardsV2(edgePoint[1], Action.none, edgePoint[1], 0, Action.attack);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
        }
        //moveAttack
        else if (actionSelect == 1)
        {
            // Being out of bounds or nearer than 10 units leads to the same dash toward the
            // player. The move attack fires once the dash arrives.
            if (transform.position.x < edgePointX[0] || transform.position.x > edgePointX[1])
            {
                PlayDash();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10, Target.self, 0, 0, Action.moveAttack);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
            else if (disX < 10)
            {
                PlayDash();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10, Target.self, 0, 0, Action.moveAttack);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
        }
        //JumpAttack
        else if (actionSelect == 2)
        {
            PlayJump();
            // disX is overwritten here to become the offset for the jump target. A player farther
            // than 9 units gets an offset of 3; a nearer player gets -2.
            if (disX > 9)
                disX = 3;
            else
                disX = -2;

            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, disX, Target.self, 5, 0, Action.jumpAttack);
        }
        //JumpJump
        else if (actionSelect == 3)
        {
            // When the player is closer than 10 units, the boss dashes toward the far edge first.
            // moveToP0 records which edge, so the second leg in UpdateAction heads to the same
            // one.
            if (disX < 10)
            {
                if (transform.position.x > midPoint)
                {
                    moveToP0 = true;
                    LookAtVector2(edgePoint[0]);
                }
                else
                {
                    moveToP0 = false;
                    LookAtVector2(edgePoint[1]);
                }
                PlayDash();
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10, Target.self, 0, 0, Action.jumpJump);
            }
            else
            {
                // The shot counter is reset before each volley, so AnimJumpJump's angles restart
                // at 60.
                jumpJumpCounter = 0;
                LookAtTarget(AlertTarget);
                PlayJumpJump();
            }
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    // Clearing currentAction stops this branch from firing again on the next
                    // update.
                    currentAction = Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                    LookAtTarget(AlertTarget);
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    currentAction = Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // The jump attack has three legs. First it jumps to the target and fires. Then it
                // moves a short way and jumps again. Finally it lands and plays the ground
                // animation. actionStep selects which leg is being waited on.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayJumpAttack();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -3, Target.self, 1, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 0.4f, 0))
                {
                    PlayJump();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -1, Target.self, -6, 2, Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    currentAction = Action.none;
                    PlayMove();
                    // After the dash, the second leg walks to the remembered edge. The actionStep
                    // == 1 branch below then fires the volley.
                    if (moveToP0)
                        ActionMoveTowardsV2(edgePoint[0], Action.none, edgePoint[0], 1, Action.jumpJump);
                    else
                        ActionMoveTowardsV2(edgePoint[1], Action.none, edgePoint[1], 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0))
                {
                    currentAction = Action.none;
                    jumpJumpCounter = 0;
                    LookAtTarget(AlertTarget);
                    PlayJumpJump();
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        // The boss shows a hit reaction only in the oraora state. Other hits leave its current
        // animation alone.
        if (charState == CharState.oraora)
            PlayDamageRandom();
    }

    //anim
    void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, null);
    }

    void AnimMoveAttackFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        gunnerMoveAttack.Fire(isFacingRight, null);
    }

    void AnimMoveAttackFire1()
    {
        // Passes the player to AIHolHorseGunner, which fires a shot from a random point above the
        // arena.
        aIHolHorseGunner.Fire(AlertTarget.transform);
    }

    void AnimJumpAttack()
    {
        // Random.Range with ints excludes the maximum, so the angle is 300 to 329.
        gunnerJumpAttack.shootAngle = UnityEngine.Random.Range(300, 330);
        gunnerJumpAttack.Fire(isFacingRight, null);
    }

    void AnimJumpJump()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        // Each shot in a volley is 10 degrees lower than the last: 60, then 50, then 40, and so
        // on, because the counter is reset before each volley.
        gunnerJumpJump.shootAngle = 60 - jumpJumpCounter * 10;
        jumpJumpCounter++;
        gunnerJumpJump.Fire(isFacingRight, null);
    }

    public override void BossIntroEnter()
    {
        PlayIntro();
        // charID selects which intro voice line and dialogue play. IDs 2 and 3 have their own, and
        // any other ID uses the default.
        if (charID == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(72);
        }
        else if (charID == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[7]);
            Singleton<DialogueBox>.Instance.StartDialogue(316);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(70);
        }
    }

    void Victory()
    {
        if (charID == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]);
            Singleton<DialogueBox>.Instance.StartDialogue(315);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(314);
        }
        // Clearing the action stops any move in progress. Snapping y back to the spawn height
        // brings the boss to the ground if the loss happens mid-jump.
        currentAction = Action.none;
        LookAtTarget(AlertTarget);
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        // This shares AIHangedMan's kill counter, so the level ends only after both bosses die, in
        // either order.
        hangedMan.DoubleKill();
        KnockbackLookAtMe();
    }

    public bool HpLess50()
    {
        // AIHangedMan polls this to decide when to switch phase.
        return HpLessThan(0.5f);
    }
}
