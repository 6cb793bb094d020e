/*
 * Runs a boss that cycles jump-jump, move attack and jump attack. Once HP is under half it adds a
 * close-range fire attack and a spell on cooldown. Each AnimSpell1Fire shot is counted in
 * spell1count, and the next decision passes the count to AICrucibleKnightGunner, which rains that
 * many bullets. UpdateAction advances multi-frame moves by Action and actionStep, and the Anim*
 * methods chain further steps. Damageable adds a parry that counters frontal blows stronger than
 * the boss's own attack, and GetDamage adds a frontal block that applies only damage reduction.
 */
using UnityEngine;

public class AICrucibleKnight : AI
{
    [Header("AICrucibleKnight")]
    [SerializeField] private AudioClip[] bossSE;

    [SerializeField] private GunnerVelocity gunnerAttack;
    [SerializeField] private DamagerTriggerKnockback damagerFire;
    [SerializeField] private DamagerTriggerKnockback damagerMoveAttack;
    [SerializeField] private Damager damagerJumpAttack;
    [SerializeField] private GunnerPosition guardEffect;
    [SerializeField] private DamagerTriggerKnockback damagerJumpJump;
    [SerializeField] private GunnerVelocityDmg gunnerSpell;
    [SerializeField] private AICrucibleKnightGunner aICrucibleKnightGunner;
    /// <summary>
    /// Holds the shots fired since the last decision; AutoDecision hands them to the gunner and
    /// resets the count to 0.
    /// </summary>
    private int spell1count = 0;
    /// <summary>
    /// Kept from Upgrade as the parry threshold in Damageable.
    /// </summary>
    private int atk;
    /// <summary>
    /// Nothing in this class assigns beParry or block; Damageable reads beParry and GetDamage reads
    /// block.
    /// </summary>
    [SerializeField] private bool beParry;
    [SerializeField] private bool block;

    private void Start()
    {
        Iam3rdUnit();
        wfsSpellCD = new WaitForSeconds(25f);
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
    /// Example with atk 100: fire 300, move attack 250, jump attack 200, jump-jump 200, and 100 for
    /// each spell shot and each rain bullet.
    /// </summary>
    protected override void Upgrade()
    {
        MaximumHP = (int)(TempData.GetBossHPMultiply() * TempData.GetArcBossHP());
        dr = 0.2f;
        atk = (int)(TempData.GetBossAtkMultiply() * TempData.GetArcBossAtk());
        damagerFire.InitKnockback(1, this, atk * 3);
        damagerMoveAttack.InitKnockback(2, this, (int)(atk * 2.5f));
        damagerJumpAttack.SetDmg((int)(atk * 2f));
        damagerJumpJump.InitKnockback(1, this, atk * 2);
        gunnerSpell.SetDmg((int)(atk * 1f));
        aICrucibleKnightGunner.InitDmg((int)(atk * 1f));
        moveSpeed = 5f;
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        // One-way switch at half HP; nothing here sets the state back.
        if (HpLessThan(0.5f) && currentState == State.noSpell)
        {
            currentState = State.spell;
        }

        // In the spell state a ready spell outranks the cycle. Otherwise the cycle is 2 → 3 → 1 →
        // 2. In the spell state, 2 goes to the fire attack (0) when the player is under 7 units
        // away, giving 2 → 0 → 3 → 1 → 2. Any other value, 4 included, restarts at 2.
        if (currentState == State.spell && spellEnable)
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if (actionSelect == 2)
        {
            if ((currentState == State.spell) && DistanceAbsX(AlertTarget.transform.position) < 7f)
            {
                actionSelect = 0;
            }
            else
            {
                actionSelect = 3;
            }
        }
        else if (actionSelect == 0)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 3)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 2;
        }

        // Bullets counted during the last spell are released here, together with the start of the
        // next action.
        if (spell1count > 0)
        {
            aICrucibleKnightGunner.Fire(AlertTarget, spell1count);
            spell1count = 0;
        }

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[6], transform.position);
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            // Within 5 units the boss goes straight into the jumpAttack step 0 move. Farther away
            // it takes step 1, a dash toward the player that then starts the same move.
            if (DistanceAbsX(AlertTarget.transform.position) < 5f)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jumpAttack, Target.self, 2f, Target.self, 0, 0, Action.jumpAttack);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -3f, Target.self, 0, 1, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            PlaySpell1();
        }
    }
    /// <summary>
    /// Point at x 12.5, y 9 that AnimSpellJump flies to.
    /// </summary>
    private Vector2 spellV2 = new Vector2(12.5f, 9f);

    public override void UpdateAction()
    {
        if (currentAction == Action.intro)
        {
            // initPosition becomes the spot reached after the 10-unit entrance, not the spawn
            // point.
            if (StraightTowardsV2(actionPoint, 1f, 0f))
            {
                SetInitPosition();
                currentAction = Action.none;
                PlayIntro();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            // Step 1 is the chase set by AnimMoveAttackMove; step 2 is the 2-unit move set by
            // AnimMoveAttack_1.
            if (actionStep == 1)
            {
                if (DashTowardsPlayer(-1, 1.5f))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_1();
                }
            }
            else if (actionStep == 2)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3f))
                {
                    currentAction = Action.none;
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3f))
                {
                    currentAction = Action.none;
                }
            }
            else if (actionStep == 1)
            {
                if (DashTowardsPlayer(-3, 1f))
                {
                    currentAction = Action.none;
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 2f, Target.self, 0, 0, Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3f))
                {
                    currentAction = Action.none;
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // The 4-unit dash from AnimJumpJump ends by chaining a 1-unit move at step 1.
                if (StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = Action.none;
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1f, Target.self, 0, 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3f))
                {
                    currentAction = Action.none;
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            // Step 0 is the leap from AnimSpellJump and step 1 the fall set by AnimSpellFall.
            // Landing plays Spell_2 and a ground effect.
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 2f))
                {
                    currentAction = Action.none;
                    PlaySpell_1();
                }
            }
            if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    PlaySpell_2();
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                }
            }
        }
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
        {
            return false;
        }
        // The parry needs beParry while DecAction is true and a frontal hit above atk. With atk
        // 100, a hit of 100 goes through and 101 is parried; a hit from behind always goes
        // through.
        if (DecAction && beParry)
        {
            if (damage > atk && IsFacingV2(attackerV2))
            {
                PersistentSingleton<SoundManager>.Instance.PlaySeGuard(transform.position);
                PlayJumpAttack_1();
                // Starts jumpAttack step 2 with offset -2; UpdateAction ends it when DecTowardsV2
                // reports arrival.
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, 0, 2, Action.jumpAttack);
                CameraShake(0.2f, 0.05f);
                guardEffect.Fire(isFacingRight, null);
                return false;
            }
        }
        return true;
    }
    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, int getDamageSE, bool flicker)
    {
        // On the blocked path only dmg and floatNumberType are used. The reduced damage is
        // subtracted directly, and Death runs at 0 HP or below without the base handling.
        if (block && IsFacingV2(attackerV2))
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
            drnum = DamageReduction(dmg);
            UpdataHP(drnum * -1);
            FloatNumber(floatNumberType, drnum);
            if (CurrentHP <= 0)
            {
                Death();
            }
        }
        else
        {
            base.GetDamage(attackerV2, dmg, unInvulnerable, floatNumberType, getDamageSE, flicker);
        }
    }
    protected override void GetDamageAnim()
    {
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }
    private void AnimIntroSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }
    private void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
    }
    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, null);
    }
    private void AnimMoveAttackMove()
    {
        // If the player is within 2 units in front, or not in front at all, the strike starts at
        // once. Otherwise the boss chases first through moveAttack step 1.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 2f)
            {
                PlayMoveAttack_1();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0f, Target.self, 0, 1, Action.moveAttack);
            }

        }
        else
        {
            PlayMoveAttack_1();
        }
    }
    private void AnimMoveAttack_1()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, 0, 2, Action.moveAttack);
    }
    private void AnimJumpAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
    }
    private void AnimJumpJump()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], transform.position);
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 4f, Target.self, 0, 0, Action.jumpJump);
        Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
    }

    private void AnimSpellJump()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], transform.position);
        PlayFly();
        ActionMoveTowardsV2(spellV2, Action.none, spellV2, 0, Action.spell);
        Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
    }
    private void AnimSpellSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[5], transform.position);
        // Fires eight shots in mirrored pairs around 90 degrees, 20 apart from 10 to 170.
        // shootAngle is set before each Fire, and true is passed rather than isFacingRight.
        gunnerSpell.shootAngle = 70;
        gunnerSpell.Fire(true, null);
        gunnerSpell.shootAngle = 110;
        gunnerSpell.Fire(true, null);

        gunnerSpell.shootAngle = 50;
        gunnerSpell.Fire(true, null);
        gunnerSpell.shootAngle = 130;
        gunnerSpell.Fire(true, null);

        gunnerSpell.shootAngle = 30;
        gunnerSpell.Fire(true, null);
        gunnerSpell.shootAngle = 150;
        gunnerSpell.Fire(true, null);

        gunnerSpell.shootAngle = 10;
        gunnerSpell.Fire(true, null);
        gunnerSpell.shootAngle = 170;
        gunnerSpell.Fire(true, null);
    }
    private void AnimSpellFall()
    {
        // Offset -5 on the second axis at step 1, which the spell branch of UpdateAction
        // completes.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -5f, 1, Action.spell);
    }
    private void AnimSpellFire()
    {
    }
    private void AnimSpell1Fire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[5], transform.position);
        // Integer Random.Range excludes the top, so angles run from 85 to 94.
        gunnerSpell.shootAngle = Random.Range(85, 95);
        gunnerSpell.Fire(true, null);
        spell1count++;
    }
    public override void BossIntroEnter()
    {
        PlayMove();
        DecAction = true;
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 10f, Target.self, 0, 0, Action.intro);
    }
    private void Victory()
    {
        currentAction = Action.none;
        PlayVictory();
    }
    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        KnockbackLookAtMe();
    }
}
