/*
 * Runs a boss that rotates four attacks and, when spellEnable allows, casts a guard spell fed by a
 * BossMP meter. AutoDecision advances currentState below 0.7 and 0.4 HP with a clip and a
 * dialogue. It picks the spell (4) if spellEnable is set and the previous pick was not the spell;
 * otherwise it follows the rotation 0 → 3 → 1 → 2 → 0. The spell sets getDamageTrigger, and while
 * it is set Damageable absorbs each hit into bossMP and returns false. When MP reaches 0,
 * Damageable starts SpellCD, drops the guard and counterattacks. UpdateAction continues each move
 * by actionStep, and the Anim* methods reposition the boss or start the next step.
 */
using UnityEngine;

public class AITomiokaGiyuu : AI
{
    [Header("AITomiokaGiyuu")]
    [SerializeField] private AudioClip[] hpAudio;
    /// <summary>
    /// Guard meter: each blocked hit subtracts its damage and AnimSpellMpRegen adds 10. The guard
    /// ends only when GetCurrentMP() returns 0.
    /// </summary>
    [SerializeField] private BossMP bossMP;
    [SerializeField] private DamagerTriggerKnockback attackDamager;
    [SerializeField] private Damager moveAttackDamager;
    [SerializeField] private Damager spell1Damager;
    [SerializeField] private DamagerTriggerKnockback jumpAttackDamager;

    /// <summary>
    /// True only on the decision right after the spell was picked, so a spellEnable that is still
    /// set cannot choose the spell twice in a row.
    /// </summary>
    private bool preSpell;
    public GunnerPosition guardEffect;

    private void Start()
    {
        Iam3rdUnit();
        wfsSpellCD = new WaitForSeconds(8);
    }
    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }
    /// <summary>
    /// With atk 5, the attack and jump-attack knockback damagers get 10, the move attack gets 5,
    /// and spell1 gets 7 (7.5 truncated).
    /// </summary>
    protected override void Upgrade()
    {
        //hp
        MaximumHP = (int)(TempData.GetBossHPMultiply() * TempData.GetArcBossHP());

        //damager dmg
        int atk = (int)(TempData.GetBossAtkMultiply() * TempData.GetArcBossAtk());
        attackDamager.InitKnockback(1, this, atk * 2);
        moveAttackDamager.SetDmg(atk * 1);
        spell1Damager.SetDmg((int)(atk * 1.5f));
        jumpAttackDamager.InitKnockback(2, this, atk * 2);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Only one phase step is taken per call, each with its own hpAudio clip and dialogue
        // index.
        if (currentState == 0 && HpLessThan(0.7f))
        {
            currentState++;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(0);
        }
        else if (currentState == 1 && HpLessThan(0.4f))
        {
            currentState++;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(1);
        }

        if (spellEnable && !preSpell)
        {
            preSpell = true;
            actionSelect = 4;
        }
        else if (actionSelect == 0)
        {
            preSpell = false;
            actionSelect = 3;
        }
        else if(actionSelect == 3)
        {
            preSpell = false;
            actionSelect = 1;
        }
        else if(actionSelect == 1)
        {
            preSpell = false;
            actionSelect = 2;
        }
        else
        {
            preSpell = false;
            actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            // Within 2 units horizontally, the move attack starts in place. Otherwise the boss
            // moves to 2 units off the target, and moveAttack step 0 finishes the approach with
            // DashTowardsPlayer.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 2, Target.self, 0, 0, Action.moveAttack);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
        }
        else if(actionSelect == 1)
            PlaySpell1();

        else if (actionSelect == 2)
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2, Target.self, 2, 0, Action.jumpAttack);

        else if (actionSelect == 3)
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -4, Target.self, 4, 0, Action.jumpJump);

        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            PlaySpell();
            // From here, Damageable blocks hits until bossMP runs out.
            getDamageTrigger = true;
        }
    }
    public override void UpdateAction()
    {
        // The short knockback slide set up in Damageable; it ends when the 0.1-offset point is
        // reached.
        if (currentAction == Action.guard)
        {
            if(StraightTowardsV2(actionPoint, 0.1f, 0))
                currentAction = Action.none;
        }
        else if (currentAction == Action.attack)
        {
            if (StraightTowardsV2(actionPoint, 1.5f, 0))
                currentAction = Action.none;
        }
        else if(currentAction == Action.moveAttack)
        {
            // Step 0 is the approach from AutoDecision. Step 1 is the 2-unit lunge that
            // AnimMoveAttack starts, and it simply ends the action.
            if(actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1.5f))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack();
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                }
            }
        }
        else if(currentAction == Action.jumpAttack)
        {
            // Steps 0 and 1 are the jump from AutoDecision and end in PlayJumpAttack. Steps 2 and
            // 3, started by AnimJumpAttackJump, are a second jump ending in PlayJumpAttack_1.
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -2, 1, Action.jumpAttack);
                }
            }
            else if(actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }

            if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 1, Target.self, -6, 3, Action.jumpAttack);   
                }
            }

            if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack_1();
                }
            }
        }
        else if(currentAction == Action.jumpJump)
        {
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -4, Target.self, -4, 1, Action.jumpJump);
                }
            }
            else if(JumpTowardsV2(actionPoint, 1))
            {
                currentAction = Action.none;
                PlayJumpJump();
            }
        }
    }

    /// <summary>
    /// Returns whether the hit lands. It returns false once HP is 0 or while the guard is up, and
    /// true otherwise. Blocked hits drain bossMP by their damage, alternate two guard animations
    /// through animGuard, slide the boss slightly, shake the camera and fire guardEffect.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
            return false;

        if(DecAction && getDamageTrigger)
        {
            currentAction = Action.none;
            PersistentSingleton<SoundManager>.Instance.PlaySeGuard(transform.position);
            bossMP.UpdataMP(-1 * damage);
            // At MP 0, the guard drops, SpellCD starts and PlayAttack counterattacks, yet this hit
            // itself is still blocked.
            if (bossMP.GetCurrentMP() == 0)
            {
                StartCoroutine(SpellCD());
                getDamageTrigger = false;
                PlayAttack();
            }
            else
            {
                if (animGuard)
                    SetTriggerGuard();
                else
                    SetTriggerGuard1();

                animGuard = !animGuard;
            }
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -0.1f, Target.self, 0, 0, Action.guard);
            CameraShake(0.2f, 0.05f);
            guardEffect.Fire(isFacingRight);
            return false;
        }
        return true;
    }

    bool animGuard;

    protected override void GetDamageAnim()
    {
        if(charState == CharState.oraora)
            PlayDamageRandom();
    }

    private void AnimAttack()
    {
        // Begins the attack's 6-unit move; the attack branch of UpdateAction ends it at speed 1.5.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6, Target.self, 0, 0, Action.attack);
    }
    private void AnimMoveAttack()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, 0, 1, Action.moveAttack);
    }
    readonly Vector2 outP = new Vector2(30, 20);
    private void AnimOut()
    {
        transform.position = outP;
    }

    private void AnimSpell1Move()
    {
        // Places the boss at the target's x minus 1, on the ground line initPosition.y.
        transform.position = new Vector2(AlertTarget.transform.position.x - 1, initPosition.y);
        LookAtTarget(AlertTarget);
    }

    /// <summary>
    /// Lands 1 unit beyond the target in the direction the player faces, clamped to initPosition.x
    /// − 19 through + 4. For example, a player at x 10 facing right with initPosition.x 0 gives 11,
    /// which is clamped to 4.
    /// </summary>
    private void AnimJumpAttackMove()
    {
        float targetX = AlertTarget.transform.position.x;

        targetX = AlertTarget.GetComponent<PlayerControl>().isFacingRight ? targetX + 1 : targetX - 1;
        targetX = Mathf.Clamp(targetX, initPosition.x - 19, initPosition.x + 4);

        transform.position = new Vector2(targetX, initPosition.y);
        LookAtTarget(AlertTarget);
    }

    private void AnimJumpAttackJump()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1, Target.self, 6, 2, Action.jumpAttack);
    }

    /// <summary>
    /// Moves 15 units in the boss's facing direction with the same clamp. For example, facing left
    /// from x 0 with initPosition.x 0 gives −15.
    /// </summary>
    private void AnimJumpJumpExit()
    {
        float targetX = transform.position.x;
        targetX = isFacingRight ? targetX + 15 : targetX - 15;
        targetX = Mathf.Clamp(targetX, initPosition.x - 19, initPosition.x + 4);

        transform.position = new Vector2(targetX, initPosition.y);
        LookAtTarget(AlertTarget);
    }

    private void AnimSpellMpRegen()
    {
        bossMP.UpdataMP(10);
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(5);
        PlayIntro();
    }

    private void Victory()
    {
        // Reached through LevelManager.onLose. It stops the current action and snaps y to
        // initPosition.y so a boss in mid-air ends grounded.
        currentAction = Action.none;
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        // Raises onVictory, then plays the death clip and dialogue 4 and grounds the boss.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(4);
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}
