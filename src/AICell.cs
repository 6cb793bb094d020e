/*
 * Runs a three-phase boss fight. AutoDecision returns at once unless DecAction is set. Otherwise
 * it moves currentState on at HP thresholds, picks the next actionSelect from the previous one and
 * makes the matching Play* call. Jump-jump and spell moves are set up with an Action and a step
 * number, and UpdateAction advances them each call until they arrive. The private Anim* methods do
 * the teleports, sounds, shots and invulnerability toggles, and several of them read actionSelect
 * and the player's x against midPointX to pick a side. Upgrade scales HP and each damager from
 * TempData.
 */
using UnityEngine;

public class AICell : AI
{
    [Header("AICell")]
    [SerializeField] private AudioClip[] bossSE;

    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private Damager moveAttackDamager;
    [SerializeField] private DamagerTriggerKnockback jumpAttackDamager;
    [SerializeField] private DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] private BossMP bossMP;

    private float playerX;
    /// <summary>
    /// Appear points near each end for the move attack; AnimMoveAttackIn takes the one on the
    /// player's far side.
    /// </summary>
    private readonly Vector2[] moveAttackV2 = new Vector2[]
    {
           new Vector2(3f, 4f),
           new Vector2(22f, 4f),
    };
    private readonly Vector2[] jumpJumpV2 = new Vector2[]
    {
           new Vector2(1f, 4f),
           new Vector2(24f, 4f),
    };
    /// <summary>
    /// Splits the arena into halves for the side choices in the Anim* methods.
    /// </summary>
    private readonly float midPointX = 12.5f;
    /// <summary>
    /// A player x below leftPointX or above rightPointX makes the spell teleport ignore facing.
    /// </summary>
    private readonly int leftPointX = 4;
    private readonly int rightPointX = 21;
    private readonly Vector2[] spellV2 = new Vector2[]
    {
           new Vector2(2f, 4f),
           new Vector2(23f, 4f),
    };
    [SerializeField] private DamagerTriggerKnockback spellDamager;
    /// <summary>
    /// Parking spot beyond every x the other fixed points use (1 to 24), for the Out steps of blink
    /// and jump attack.
    /// </summary>
    private readonly Vector2 outPoint = new Vector2(30f, 20f);

    private void Start()
    {
        Iam3rdUnit();
        // AutoDecision swaps in a 20-second wait when phase 2 begins.
        wfsSpellCD = new WaitForSeconds(15f);
    }
    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        // Pairs with OnEnable so repeated enables leave only one subscription on the static event.
        LevelManager.onLose -= Victory;
    }

    /// <summary>
    /// Damager shares are truncated by the int casts. Example: atk 100 gives 30 per shot, 50 for
    /// the move attack, 300 for the jump attack and 150 each for jump-jump and spell.
    /// </summary>
    protected override void Upgrade()
    {
        MaximumHP = (int)(TempData.GetBossHPMultiply() * TempData.GetArcBossHP());
        int atk = (int)(TempData.GetBossAtkMultiply() * TempData.GetArcBossAtk());
        gunnerAttack.SetDmg((int)(atk * 0.3f));
        moveAttackDamager.SetDmg((int)(atk * 0.5f));
        jumpAttackDamager.InitKnockback(0, this, (int)(atk * 3f));
        jumpJumpDamager.InitKnockback(1, this, (int)(atk * 1.5f));
        spellDamager.InitKnockback(1, this, (int)(atk * 1.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        // Only one phase step happens per call. At 30% HP phase 0 becomes 1 now and 2 on the next
        // decision, because the else-if is skipped.
        if (currentState == 0 && HpLessThan(0.85f))
        {
            currentState = 1;
        }
        else if (currentState == 1 && HpLessThan(0.4f))
        {
            currentState = 2;
            // This branch is the only way into state 2, so the wait is swapped once.
            wfsSpellCD = new WaitForSeconds(20f);
        }

        // Phase 0 loops 3 → 5 → 0, then takes 6 or 3 at even odds because Random.Range(0, 2)
        // returns 0 or 1. Any other value, 6 included, restarts at 3.
        if (currentState == 0)
        {
            if (actionSelect == 3)
            {
                actionSelect = 5;
            }
            else if (actionSelect == 5)
            {
                actionSelect = 0;
            }
            else if (actionSelect == 0)
            {
                if (Random.Range(0, 2) < 1)
                {
                    actionSelect = 6;
                }
                else
                {
                    actionSelect = 3;
                }
            }
            else
            {
                actionSelect = 3;
            }
        }
        else if (currentState == 1)
        {
            // The spell check comes first, so a ready spell with the player under 4 units away
            // breaks into the chain with a jump attack (2). The next call falls to the else branch
            // and restarts at 3.
            if (spellEnable && DistanceAbsX(AlertTarget.transform.position) < 4f)
            {
                StartCoroutine(SpellCD());
                actionSelect = 2;
            }
            else if (actionSelect == 3)
            {
                if (Random.Range(0, 2) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if (actionSelect == 4)
            {
                // Random.Range(0, 5) < 1 holds only for 0, so a spell repeats one time in five and
                // otherwise gives way to a blink.
                if (Random.Range(0, 5) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if (actionSelect == 5)
            {
                actionSelect = 7;
            }
            else
            {
                actionSelect = 3;
            }
        }
        else if (currentState == 2)
        {
            // In phase 2 full MP outranks everything and picks the move attack. A ready spell
            // comes next and needs no distance check. The rest repeats the phase 1 chain.
            if (bossMP.MaxMP())
            {
                actionSelect = 1;
            }
            else if (spellEnable)
            {
                StartCoroutine(SpellCD());
                actionSelect = 8;
            }
            else if (actionSelect == 3)
            {
                if (Random.Range(0, 2) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if (actionSelect == 4)
            {
                if (Random.Range(0, 5) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if (actionSelect == 5)
            {
                actionSelect = 7;
            }
            else
            {
                actionSelect = 3;
            }
        }

        // Actions 5 and 6 start the same blink; AnimBlinkExit tells them apart by reading
        // actionSelect.
        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], transform.position);
            LookAtTarget(AlertTarget);
            PlayJumpAttack();
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4)
        {
            PlaySpell();
            // Step 0 with Action.spell pairs with the spell branch's actionStep 0 in UpdateAction,
            // which ends in the teleport beside the player.
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, -3f, Target.self, 0, 0, Action.spell);
        }
        else if (actionSelect == 5)
        {
            LookAtTarget(AlertTarget);
            PlayBlink();
        }
        else if (actionSelect == 6)
        {
            LookAtTarget(AlertTarget);
            PlayBlink();
        }
        else if (actionSelect == 7)
        {
            LookAtTarget(AlertTarget);
            PlayAttack_1();
        }
        else if (actionSelect == 8)
        {
            LookAtTarget(AlertTarget);
            PlayJumpAttack_1();
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // Closeness is tested before arrival on each call. Passing within 1 unit of the
                // player cuts the dash short and turns it into a 7-unit move at step 1.
                if (DistanceAbsX(AlertTarget.transform.position) < 1f)
                {
                    PlayJumpJump_1();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 7f, Target.self, 0, 1, Action.jumpJump);
                }
                else if (StraightTowardsV2(actionPoint, 4f, 0f))
                {
                    currentAction = Action.none;
                    PlayJumpJump_2();
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed * 4f, moveSpeed))
                {
                    currentAction = Action.none;
                    PlayJumpJump_2();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = Action.none;

                    // The boss teleports 2 units beside the player, on the inner side near an edge
                    // and otherwise on the side the player faces. Example: a player at x 3 gives x
                    // 5; a player at x 10 facing left gives x 8.
                    playerX = AlertTarget.transform.position.x;
                    if (playerX < leftPointX)
                    {
                        transform.position = new Vector2(AlertTarget.transform.position.x + 2f, AlertTarget.transform.position.y);
                    }
                    else if (playerX > rightPointX)
                    {
                        transform.position = new Vector2(AlertTarget.transform.position.x - 2f, AlertTarget.transform.position.y);
                    }
                    else if (AlertTarget.GetComponent<Unit>().isFacingRight)
                    {
                        transform.position = new Vector2(AlertTarget.transform.position.x + 2f, AlertTarget.transform.position.y);
                    }
                    else
                    {
                        transform.position = new Vector2(AlertTarget.transform.position.x - 2f, AlertTarget.transform.position.y);
                    }

                    LookAtTarget(AlertTarget);
                    PlaySpell_1();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = Action.none;
                }
            }
        }
    }
    protected override void GetDamageAnim()
    {
        // Only the oraora state gets a damage animation here.
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }
    private void AnimAttackFire()
    {
        gunnerAttack.shootAngle = Random.Range(0, 2);
        gunnerAttack.Fire(isFacingRight, null);
    }
    private void AnimMoveAttackIn()
    {
        // The boss appears on the opposite half: a player at x 8 gives (22, 4). Exactly 12.5
        // counts as the right half and gives (3, 4).
        if (AlertTarget.transform.position.x < midPointX)
        {
            transform.position = moveAttackV2[1];
        }
        else
        {
            transform.position = moveAttackV2[0];
        }
        LookAtTarget(AlertTarget);
    }
    private void AnimMoveAttackCharge()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], transform.position);
        // Passes -100 to UpdataMP; the phase 2 MaxMP check reads that MP before picking the move
        // attack.
        bossMP.UpdataMP(-100);
    }
    private void AnimJumpAttackShake()
    {
        // Invulnerability stays on until AnimJumpAttackExit runs.
        CameraShake(1f, 0.2f);
        AIInvulnerableTrue();
    }
    private void AnimJumpAttackExit()
    {
        AIInvulnerableFalse();
    }
    private void AnimJumpAttackOut()
    {
        transform.position = outPoint;
    }
    private void AnimJumpAttackBlink()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], transform.position);
        // The boss lands 1 unit in front of the player: a player facing right at x 10 gives x 11.
        if (AlertTarget.GetComponent<Unit>().isFacingRight)
        {
            transform.position = new Vector2(AlertTarget.transform.position.x + 1f, AlertTarget.transform.position.y);
        }
        else
        {
            transform.position = new Vector2(AlertTarget.transform.position.x - 1f, AlertTarget.transform.position.y);
        }
    }
    private void AnimJumpJumpDash()
    {
        if (isFacingRight)
        {
            ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 0, Action.jumpJump);
        }
        else
        {
            ActionMoveTowardsV2(jumpJumpV2[0], Action.none, jumpJumpV2[0], 0, Action.jumpJump);
        }
        Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
    }
    private void AnimSpellMove()
    {
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5f, Target.self, 0, 1, Action.spell);
    }
    private void AnimSpellExit()
    {
        // Uses > rather than <, so a player at exactly 12.5 sends the boss to (23, 4).
        if (AlertTarget.transform.position.x > midPointX)
        {
            transform.position = spellV2[0];
        }
        else
        {
            transform.position = spellV2[1];
        }
    }
    private void AnimBlinkOut()
    {
        transform.position = outPoint;
    }
    private void AnimBlinkExit()
    {
        // Action 5 lands 10 units past the player at the starting height, so a player at x 6 gives
        // x 16. Actions 6 and 8 use the fixed spell spots. Any other value leaves the position as
        // it is.
        if (AlertTarget.transform.position.x < midPointX)
        {
            if (actionSelect == 5)
            {
                transform.position = new Vector2(AlertTarget.transform.position.x + 10f, initPosition.y);
            }
            else if (actionSelect == 6)
            {
                transform.position = spellV2[1];
            }
            else if (actionSelect == 8)
            {
                transform.position = spellV2[1];
            }
        }
        else
        {
            if (actionSelect == 5)
            {
                transform.position = new Vector2(AlertTarget.transform.position.x - 10f, initPosition.y);
            }
            else if (actionSelect == 6)
            {
                transform.position = spellV2[0];
            }
            else if (actionSelect == 8)
            {
                transform.position = spellV2[0];
            }
        }
    }
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(301);
        PlayIntro();
    }
    private void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(302);
        currentAction = Action.none;
        PlayVictory();
        // Only y returns to the starting height; x is kept.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        KnockbackLookAtMe();
    }
}
