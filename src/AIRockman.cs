/*
 * Runs a boss through HP-based phases. AutoDecision moves currentState forward as HP falls. It
 * then picks the next actionSelect from a fixed rotation for that phase and starts the move with
 * ActionMoveTowardsTargetOffsetBoss. UpdateAction carries the move forward one actionStep at a
 * time: it chains further ActionMoveTowardsTargetOffsetBoss calls until it sets currentAction back
 * to none and plays an animation. Phase 2 always picks actionSelect 5, which jumps straight to
 * phase 3 and sets kak. In phase 3 the avd, pol and jot flags latch on at lower HP and change each
 * move's weapon tint and extra attack. The Anim* methods fire the gunners, play sounds and clear a
 * damager's ignore list, while SetWeapon and FlickerSprite recolor part1 and part2.
 */
using UnityEngine;
using System.Collections;

public class AIRockman : AI
{
    [Header("AIRockman")]
    [SerializeField] private AudioClip[] bossSE;

    //有趣著色
    [SerializeField] private SpriteRenderer part1;
    /// <summary>
    /// SetWeapon puts a weapon's "1" color on part1 and its "2" color on part2. FlickerSprite swaps
    /// the Rock C and B pairs here.
    /// </summary>
    [SerializeField] private SpriteRenderer part2;
    /// <summary>
    /// Shows items[i] after SetWeapon(i) and items[0] one second later, so items needs entries 0
    /// through 4 for the weapon indices used here.
    /// </summary>
    [SerializeField] private SpriteRenderer item;
    [SerializeField] private Sprite[] items;

    //chnage weapon_colors
    private Color32 colorJot1 = new Color32(160, 112, 255, 255);
    private Color32 colorJot2 = new Color32(96, 16, 160, 255);
    private Color32 colorKak1 = new Color32(255, 255, 255, 255);
    private Color32 colorKak2 = new Color32(112, 224, 144, 255);
    private Color32 colorPol1 = new Color32(255, 255, 255, 255);
    private Color32 colorPol2 = new Color32(188, 188, 188, 255);
    private Color32 colorAvd1 = new Color32(255, 255, 255, 255);
    private Color32 colorAvd2 = new Color32(255, 120, 48, 255);
    /// <summary>
    /// Pair A is the tint FlickerSprite ends on; pairs C and B are its two alternating frames.
    /// </summary>
    private Color32 colorRockA1 = new Color32(96, 208, 224, 255);
    private Color32 colorRockA2 = new Color32(64, 96, 248, 255);
    private Color32 colorRockB1 = new Color32(64, 96, 248, 255);
    private Color32 colorRockB2 = new Color32(0, 0, 0, 255);
    private Color32 colorRockC1 = new Color32(0, 0, 0, 255);
    private Color32 colorRockC2 = new Color32(96, 208, 224, 255);

    //weapon
    [SerializeField] private GunnerVelocityDmg gunnerBullet;
    [SerializeField] private GunnerVelocityDmg gunnerBullet1;
    [SerializeField] private GunnerVelocityDmg gunnerKak;
    /// <summary>
    /// Supplies the object spawned at the top of a jump once avd is set; its damage is assigned
    /// before it is activated.
    /// </summary>
    [SerializeField] private SimpleObjectPooler fireCandlePooler;

    //damagers
    [SerializeField] private Damager moveDamager;
    [SerializeField] private Damager jumpJumpDamager;

    /// <summary>
    /// Horizontal distance to AlertTarget, refreshed on each decision and used to pick the close or
    /// far variant of actionSelect 0 and 2.
    /// </summary>
    private float disX;
    /// <summary>
    /// Index of the weapon currently applied; starting at 0 means the first SetWeapon call with any
    /// of 1 to 4 always recolors.
    /// </summary>
    private int jojoType = 0;
    /// <summary>
    /// kak is set on entering phase 3; avd, pol and jot switch on later in phase 3 and are never
    /// cleared here.
    /// </summary>
    private bool kak;
    private bool avd;
    private bool pol;
    private bool jot;
    /// <summary>
    /// Kept after Upgrade because the spawned fire candle is given atk * 1.5 at spawn time, not at
    /// upgrade time.
    /// </summary>
    private int atk;

    private void Start()
    {
        Iam3rdUnit();
    }
    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled boss is not sent into Victory by
        // LevelManager.onLose.
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    /// <summary>
    /// HP and a base atk come from TempData multipliers, and every damager's damage is derived from
    /// atk. The int casts truncate, so atk 7 gives bullet 2, bullet1 14, kak 3, move 10 and
    /// jumpJump 3.
    /// </summary>
    protected override void Upgrade()
    {
        MaximumHP = (int)(TempData.GetBossHPMultiply() * TempData.GetArcBossHP());
        atk = (int)(TempData.GetBossAtkMultiply() * TempData.GetArcBossAtk());
        gunnerBullet.SetDmg((int)(atk * 0.4f));
        gunnerBullet1.SetDmg(atk * 2);
        gunnerKak.SetDmg((int)(atk * 0.5f));
        moveDamager.SetDmg((int)(atk * 1.5f));
        jumpJumpDamager.SetDmg((int)(atk * 0.5f));
    }

    /// <summary>
    /// Does nothing until DecAction is set, which BossIntroEnter does. The order is fixed: update
    /// the phase from HP, step actionSelect on from its previous value, then start that move.
    /// </summary>
    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // The else-if chain allows at most one phase step per call, so a boss already below 0.5 in
        // phase 0 reaches phase 1 now and phase 2 only on the next decision.
        if (currentState == 0 && HpLessThan(0.75f))
        {
            currentState++;
        }
        else if (currentState == 1 && HpLessThan(0.5f))
        {
            currentState++;
        }
        else if (currentState == 3)
        {
            // These checks run only in phase 3, so a threshold HP crossed earlier switches its
            // flag on at the first phase-3 decision.
            if (!avd && HpLessThan(0.8f)) avd = true;
            if (!pol && HpLessThan(0.6f)) pol = true;
            if (!jot && HpLessThan(0.4f)) jot = true;
        }

        if (currentState == 0)
        {
            // Phase 0 alternates 0 and 1. Any other value, such as one carried in from another
            // phase, becomes 0.
            if (actionSelect == 0) actionSelect = 1;
            else actionSelect = 0;
        }
        else if (currentState == 1)
        {
            // Phase 1 cycles 0 → 4 → 2 → 0. A 1 left over from phase 0 falls to the last branch
            // and becomes 0.
            if (actionSelect == 0) actionSelect = 4;
            else if (actionSelect == 4) actionSelect = 2;
            else actionSelect = 0;
        }
        else if (currentState == 2)
        {
            actionSelect = 5;
        }
        else if(currentState == 3)
        {
            // Phase 3 cycles 0 → 3 → 1 → 2 → 0. Because actionSelect 5 leaves the value at 3, the
            // first phase-3 decision picks 1.
            if (actionSelect == 0) actionSelect = 3;
            else if (actionSelect == 3) actionSelect = 1;
            else if (actionSelect == 1) actionSelect = 2;
            else actionSelect = 0;
        }

        disX = DistanceAbsX(AlertTarget.transform.position);

        if (actionSelect == 0)
        {
            // A target above y 5 gets a jump toward it instead of a shot. The trailing step 0 and
            // Action.attack line up with the attack branch of UpdateAction that continues the
            // move.
            if(AlertTarget.transform.position.y > 5f)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 1, Target.self, 3, 0, Action.attack);
                return;
            }

            // After kak is set, every shot from this branch uses weapon 1. SetWeapon returns early
            // when that weapon is already current, so this costs nothing on repeats.
            if (kak) SetWeapon(1);
            // Under 4 units horizontally, the boss jumps first and continues at attack step 2.
            // Otherwise it turns to the target and fires from where it stands.
            if(disX < 4)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2, Target.self, 2, 2, Action.attack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
        }
        else if(actionSelect == 1)
        {
            // With pol set, the run is shorter (offset 4) and continues through move steps 1 to 4:
            // a jump and then a second run. Without pol, it is a single offset-8 run that ends at
            // step 0.
            if (pol)
            {
                SetWeapon(3);
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 4, Target.self, 0, 1, Action.move);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 8, Target.self, 0, 0, Action.move);
            }
        }
        else if(actionSelect == 2)
        {
            if (jot)
            {
                SetWeapon(4);

                // Beyond 8 units, the boss first moves in (dash step 1) and then dashes. Within 8
                // units, it dashes straight to the target's position with offset 1, and the dash
                // effect is shown at once.
                if(disX > 8)
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -8, Target.self, 0, 1, Action.dash);
                }
                else
                {
                    PlayDash();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 1, Target.self, 0, 0, Action.dash);
                    Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
                }
            }
            else
            {
                PlayDash();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 8, Target.self, 0, 0, Action.dash);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
        }
        else if(actionSelect == 3)
        {
            // The jump continues at jump step 0, where an avd boss also spawns a fire candle.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 4, 0, Action.jump);
        }
        else if(actionSelect == 4)
        {
            // Plays bossSE[2] and flickers for one second while starting a move that turns into
            // the dash attack at moveAttack step 0.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            StartCoroutine(FlickerSprite(1.0f));
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.self, 4, Target.self, 0, 0, Action.moveAttack);
        }
        else if(actionSelect == 5)
        {
            // Sets the phase to 3 directly and preloads actionSelect 3, so the next phase-3
            // decision picks 1. kak is turned on here and stays on.
            currentState = 3;
            actionSelect = 3;
            kak = true;
            LookAtVector2(new Vector2(28, 0));
            SetTriggerSpell();
        }
    }

    /// <summary>
    /// Continues currentAction at its actionStep. Each step waits until StraightTowardsV2 or
    /// JumpTowardsV2 returns true, then either chains the next step or sets currentAction to none
    /// and plays an animation.
    /// </summary>
    public override void UpdateAction()
    {

        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 3, 0))
                {
                    SetInitPosition();
                    currentAction = Action.none;
                }
            }
        }
        else if(currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // Steps 0 and 1 come from the high-target jump: a jump to the point, then a second
                // jump that ends idle. Steps 2 and 3 come from the close-range branch and end in
                // PlayAttack.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    if (kak) SetWeapon(1);
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 1, Target.self, -3, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerIdle();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -2, 3, Action.attack);
                }
            }
            else if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
        }
        else if(currentAction == Action.move)
        {
            if (actionStep == 0)
            {
                // Step 0 is the plain run. Steps 1 to 4 are the pol variant: run, jump toward the
                // target, an offset-8 run after SetTriggerMove1, then a final jump that ends idle.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 1, Target.self, 3, 2, Action.move);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    SetTriggerMove1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 8, Target.self, 0, 3, Action.move);
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2, Target.self, -3, 4, Action.move);
                }
            }
            else if (actionStep == 4)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if(currentAction == Action.dash)
        {
            if (actionStep == 0)
            {
                // Step 0 is the dash itself. When jot is set, it ends by facing the target and
                // playing PlayJumpJump instead of idling.
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    if (jot)
                    {
                        currentAction = Action.none;
                        LookAtTarget(AlertTarget);
                        PlayJumpJump();
                    }
                    else
                    {
                        currentAction = Action.none;
                        PlayIdle();
                    }
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 is the far-range approach. On arrival, it repeats the same close dash
                // that AutoDecision uses within 8 units.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    PlayDash();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 1, Target.self, 0, 0, Action.dash);
                    Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
                }
            }
        }
        else if(currentAction == Action.jump)
        {
            if (actionStep == 0)
            {
                // At the jump's apex an avd boss also switches to weapon 2 and places a pooled
                // fire candle at its own position. SetDmg runs before SetActive, so the candle is
                // active only with its damage already assigned.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    if (avd)
                    {
                        SetWeapon(2);

                        GameObject effect = fireCandlePooler.GetPooledGameObject();
                        effect.transform.position = transform.position;
                        effect.GetComponent<AIAvdolFireCandle>().SetDmg((int)(atk * 1.5f));
                        effect.SetActive(true);
                    }

                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -4, 1, Action.jump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if(currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // The run ends with an offset-6 dash (step 1), after which the boss faces the
                // target and plays PlayMoveAttack.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    PlayDash();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6, Target.self, 0, 1, Action.moveAttack);
                    Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack();
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        // A damage animation is chosen at random, and only while charState is oraora.
        if (charState == CharState.oraora)
            PlayDamageRandom();
    }

    /// <summary>
    /// For weapon i, recolors part1 and part2, plays bossSE[1], shows items[i] and starts HideIcon.
    /// A call with the current index returns before any of this, so the sound plays once per real
    /// switch. Values other than 1 to 4 keep the colors but still read items[i].
    /// </summary>
    private void SetWeapon(int i)
    {
        if (jojoType == i)
            return;

        jojoType = i;
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);

        if(i == 1)
        {
            part1.color = colorKak1;
            part2.color = colorKak2;
        }
        else if(i == 2)
        {
            part1.color = colorAvd1;
            part2.color = colorAvd2;
        }
        else if(i == 3)
        {
            part1.color = colorPol1;
            part2.color = colorPol2;
        }
        else if(i == 4)
        {
            part1.color = colorJot1;
            part2.color = colorJot2;
        }

        item.sprite = items[i];
        StartCoroutine(HideIcon());
    }
    /// <summary>
    /// Waits the shared one-second wfs and then puts items[0] back on the icon.
    /// </summary>
    private IEnumerator HideIcon()
    {
        yield return wfs;
        item.sprite = items[0];
    }


    /// <summary>
    /// Alternates pair C and pair B every 0.05 seconds until flickerDuration has elapsed, then
    /// settles on pair A. A one-second flicker therefore runs about ten C/B cycles.
    /// </summary>
    private IEnumerator FlickerSprite(float flickerDuration)
    {
        //blink start
        float flickerStop = Time.time + flickerDuration;
        while (Time.time < flickerStop)
        {
            part1.color = colorRockC1;
            part2.color = colorRockC2;
            yield return waitForDelayFill;
            part1.color = colorRockB1;
            part2.color = colorRockB2;
            yield return waitForDelayFill;
        }
        part1.color = colorRockA1;
        part2.color = colorRockA2;
    }


    private void AnimAttackFire()
    {
        // currentState above 2 means phase 3, where gunnerKak replaces gunnerBullet.
        if(currentState > 2)
        {
            gunnerKak.Fire(isFacingRight);
        }
        else
        {
            gunnerBullet.Fire(isFacingRight);
        }
    }
    private void AnimMoveAttackFire()
    {
        gunnerBullet1.Fire(isFacingRight);
    }

    /// <summary>
    /// Always plays bossSE[i]. i 3 sets the TheWorldColorS tint to 0.2 and calls
    /// PlayerBeTheWorld(5), i 4 heals 500, and i 5 sets the tint back to 1.
    /// </summary>
    private void AnimSpellSE(int i)
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[i]);
        if (i == 3)
        {
            Singleton<TheWorldColorS>.Instance.SetColor(0.2f);
            PlayerBeTheWorld(5);
        }
        else if (i == 4)
        {
            //healvfx
            Heal(500, true);
        }
        else if (i == 5)
            Singleton<TheWorldColorS>.Instance.SetColor(1f);
    }

    private void AnimJumpJumpClear()
    {
        jumpJumpDamager.ClearIgnoreList();
    }

    public override void BossIntroEnter()
    {
        // Starts intro step 0 and sets DecAction, which AutoDecision requires before it acts.
        PlayIntro();
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0, Target.self, -12, 0, Action.intro);
        DecAction = true;
    }

    private void Victory()
    {
        // Reached through LevelManager.onLose. It stops the current action, plays the victory
        // animation and snaps y to initPosition.y so a boss caught mid-jump stands on the ground.
        currentAction = Action.none;
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    //victory
    public override void Deathrattle()
    {
        // Raises onVictory before playing bossSE[0].
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
    }

    [SerializeField] private GunnerVelocity gunnerDeath;
    [SerializeField] private GunnerVelocity gunnerDeath1;
    private void AnimDeathFire()
    {
        // Both death gunners fire with true, whichever way the boss faces.
        gunnerDeath.Fire(true);
    }

    private void AnimDeathFire1()
    {
        gunnerDeath1.Fire(true);
    }

    /// <summary>
    /// Cached waits: wfs is the icon delay in HideIcon, and waitForDelayFill is one flicker frame
    /// in FlickerSprite.
    /// </summary>
    readonly WaitForSeconds wfs = new WaitForSeconds(1f);
    readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(0.05f);
}
