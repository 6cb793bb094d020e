/*
 * A boss that cycles four attacks, each started at once when the target is in range or after a
 * movement step in UpdateAction. At half HP it moves to a fixed point, teleports to a second point
 * and casts a spell whose animation summons one AISheerHeartAttack. During the JumpJump animation
 * window, a hit taken while facing the target becomes a counter instead of damage. Animation
 * events fire the gunners and damagers, and Deathrattle switches the music, removes the summon and
 * sends the boss running away.
 */
using UnityEngine;

public class AIYoshikageKira : AI
{
    [Header("YoshikageKira")]
    
    [SerializeField]
    private AudioClip[] bossSE;

    [SerializeField]
    Damager damagerAttack;

    [SerializeField]
    GunnerVelocity gunnerMoveAttack;

    [SerializeField]
    DamagerCatch jumpAttackCatch;

    [SerializeField]
    GunnerPosition gunnerBomb;

    [SerializeField]
    DamagerKnockback damagerJumpJump;

    [SerializeField]
    GameObject sheerHeartAttack;

    /// <summary>
    /// Index 0 is where the boss walks to and where the summon appears; index 1 is where it
    /// teleports to cast.
    /// </summary>
    Vector2[] spellV2 = new Vector2[2]
    {
        new Vector2(25,4), new Vector2(25,25)
    };

    /// <summary>
    /// The one live summon: AnimSpellSummon does nothing while it exists, and Deathrattle destroys
    /// it.
    /// </summary>
    GameObject summon;

    /// <summary>
    /// Set only for charID 0 at the intro, and cleared after its one extra line of dialogue.
    /// </summary>
    bool jot90;

    [SerializeField]
    GoAhead goAhead;

    [SerializeField]
    GameObject MapColliderV;

    // Start is called before the first frame update
    void Start()
    {
        GetCharID();
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Fires on the first decision after HP drops below 99 percent, so nearly any first hit
        // triggers it.
        if (CurrentHP < MaximumHP * 0.99f && jot90)
        {
            jot90 = false;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(176);
        }
         
        // The phase change sets actionSelect to 4 and skips the rotation; the next decision falls
        // to the else branch and restarts at 0. Otherwise the rotation is 0, 1, 2, 3.
        if (CurrentHP < MaximumHP * 0.5f && currentState == State.noSpell)
        {
            currentState = State.spell;
            actionSelect = 4;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(179);
            PersistentSingleton<SoundManager>.Instance.PlayBGM("SecondBomb1");
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 2;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 3;
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            // Under 4 units on x it attacks in place; farther away it first moves with target
            // offset -2 and then dashes in UpdateAction.
            if (DistanceAbsX(AlertTarget.transform.position) < 4)
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2,
                    Target.self, 0, 0, Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            // Under 2 units it hops back twice with offset -3 before the move attack; otherwise it
            // fires at once.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -3,
                    Target.self, 2, 0, Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerMoveAttack();
            }
        }
        else if (actionSelect == 2)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 4)
            {
                LookAtTarget(AlertTarget);
                SetTriggerJumpAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2,
                Target.self, 0, 0, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            SetTriggerJumpJump();
        }
        else if (actionSelect == 4)
        {
            // Walks to spellV2[0]; UpdateAction then teleports to spellV2[1] and triggers the
            // spell.
            ActionMoveTowardsV2(spellV2[0], Action.move, spellV2[0], 0,
                               Action.spell);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-2, 1))
                {
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3,
                        Target.self, -2, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    SetTriggerMoveAttack();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-2, 1))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    transform.position = spellV2[1];
                    SetTriggerSpell();
                }
            }
        }
    }

    /// <summary>
    /// Returns true to take damage, and false on death or when a counter fires. The counter needs
    /// DecAction, an open JumpJump window and the target in front. Clearing getDamageTrigger limits
    /// it to one counter per window, and knockback is 10 units along the facing.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
            return false;
            
        if (DecAction && getDamageTrigger && IsFacingV2(AlertTarget.transform.position))
        {
            currentAction = Action.none;
            getDamageTrigger = false;
            ResetAllTriggers();
            damagerJumpJump.SetKnockbackX(isFacingRight ? 10 : -10);
            LookAtTarget(AlertTarget);
            SetTriggerJumpJump1();
            return false;
        }
        
        return true;
    }

    void AnimAttackClear()
    {
        damagerAttack.ClearIgnoreList();
    }

    void AnimMoveAttackFire()
    {
        // Closer targets get steeper shots: distance 5 is under 7 but not under 4, so the angle is
        // 75.
        float distance = DistanceAbsX(AlertTarget.transform.position);
        if (distance < 4)
            gunnerMoveAttack.shootAngle = 85;
        else if (distance < 7)
            gunnerMoveAttack.shootAngle = 75;
        else
            gunnerMoveAttack.shootAngle = 60;

        gunnerMoveAttack.Fire(isFacingRight);
    }

    void AnimJumpAttackCheck()
    {
        // The catch flag is cleared after every check, so a catch only counts for the check that
        // follows it.
        if (jumpAttackCatch.GetCatch())
            SetTriggerJumpAttack1();
        jumpAttackCatch.SetCatch(false);
    }

    void AnimJumpAttackBomb()
    {
        // The bomb gunner is moved onto the target before firing.
        gunnerBomb.transform.position = AlertTarget.transform.position;
        gunnerBomb.Fire(true);
    }

    void AnimJumpJumpEnter()
    {
        // Opens the counter window read by Damageable; AnimJumpJumpExit closes it.
        getDamageTrigger = true;
    }

    void AnimJumpJumpExit()
    {
        getDamageTrigger = false;
    }

    void AnimSpellSummon()
    {
        if (summon != null)
            return;

        summon = Instantiate(sheerHeartAttack, spellV2[0], Quaternion.identity);
        // Rebirth is called on the summon straight after spawning it.
        summon.GetComponent<AISheerHeartAttack>().Rebirth();
    }

    void AnimSpellExit()
    {
        // Returns the boss from the casting point to spellV2[0].
        transform.position = spellV2[0];
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("Killer");
        SetTriggerIntro();
        // charID 0 gets its own intro line and arms jot90; every other id gets the default line.
        switch (charID)
        {
            case 0:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(175);
                jot90 = true;
            break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(170);
            break;
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("KosakuKawajiri1");
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(181);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        // The run-away point is 10 units right of the start, at the start height.
        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);
        StartCoroutine(RunAway());
        Destroy(summon);
        // goAhead is optional and only animated when assigned.
        if(goAhead!=null)
            goAhead.AnimOn();
        MapColliderV.SetActive(false);
    }
}
