/*
 * Runs a two-phase boss. While DecAction allows, AutoDecision cycles actionSelect through three
 * actions in State.noSpell and four in State.spell. The first decision at or below half health
 * plays a sound and a dialogue, lights the tilemap and casts the spell, and the spell's exit
 * starts aIEye. Approaching moves use ActionMoveTowardsTargetOffsetBoss, and UpdateAction then
 * dashes or hops in steps before triggering the attack. Alongside this, the CloudOn coroutine
 * started in Start fires the cloud gunner every 3 seconds. Between OnEnable and OnDisable the boss
 * listens to LevelManager.onLose and plays its victory.
 */
using System.Collections;
using UnityEngine;

public class AIEnya : AI
{
    [Header("Enya")]
    [SerializeField] private AudioClip[] bossSE;

    [SerializeField] private GunnerVelocity gunnerMoveAttack;

    [SerializeField] private GunnerSummon gunnerSummon;
    /// <summary>
    /// Summon positions: the inner pair (-1 and 26) fires on every jump attack, and the outer pair
    /// (-3 and 30) fires only in the spell phase.
    /// </summary>
    private readonly Vector2[] candleV2 ={
        new Vector2(-1f,4f),
        new Vector2(26f,4f),
        new Vector2(-3f,4f),
        new Vector2(30f,4f)
    };
    [SerializeField] private Damager damagerJumpJumpAttack;
    [SerializeField] private Animator tilemap;
    [SerializeField] private GunnerVelocity gunnerCloud;
    [SerializeField] private AIEye aIEye;

    //Cloud Vector2
    private readonly WaitForSeconds wfs = new WaitForSeconds(3f);
    /// <summary>
    /// This flips on each cloud shot, so shots alternate between the two cloudV2 heights, starting
    /// at the lower one.
    /// </summary>
    private bool cloudDown = true;
    private readonly Vector2[] cloudV2 = 
    {
        new Vector2(30f, 4f),
        new Vector2(30f, 6.5f)
    };
    private Vector2 jumpJumpV2 = new Vector2(30f, 4f);

    private void Start ()
    {
        StartCoroutine(CloudOn());
    }
    private void OnEnable()
    {
        // The handler is subscribed only while the boss is enabled, so a disabled boss does not
        // react to the player losing.
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    public override void AutoDecision()
    { 
        if (!DecAction)
        {
            return;
        }

        // This is checked before the rotation, so the phase switch happens on the first decision
        // at or below half health and uses that decision for the spell.
        if (currentState == State.noSpell && CurrentHP <= MaximumHP / 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(116);
            currentState = State.spell;
            // From 4, the spell-phase rotation falls to its else branch, so the next pick is 0.
            actionSelect = 4;
        }
        else if (currentState == State.noSpell)
        {
            if (actionSelect == 0)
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
        }
        else if (currentState == State.spell)
        {
            if (actionSelect == 0)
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
        }

        if (actionSelect == 0)
        {
            // Within 3 units horizontally the boss attacks at once; farther away it closes in, and
            // UpdateAction dashes toward the player before attacking.
            if (DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 
                    1f, Target.self, 0f, 0, Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            // Beyond 10 units it hops toward the target (offset 3, step 0, then step 2); nearer,
            // it hops away (offset -3, step 1, then step 2). The first hop rises 4 and the second
            // drops 4.
            if (DistanceAbsX(AlertTarget.transform.position) > 10f)
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3f,
                Target.self, 4f, 0, Action.moveAttack);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -3f,
                Target.self, 4f, 1, Action.moveAttack);
            }        
        }
        else if (actionSelect == 2)
        {
            SetTriggerJumpAttack();
        }
        else if (actionSelect == 3)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                // Faces jumpJumpV2 at (30, 4) rather than the player.
                LookAtVector2(jumpJumpV2);
                SetTriggerJumpJump();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget,
                    0f, Target.self, 0f, 0, Action.jumpJump);
            }
        }
        else if (actionSelect == 4)
        {
            tilemap.Play("On");
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (DashTowardsPlayer(-2, 1f))
            {
                // currentAction is cleared before the trigger so UpdateAction stops driving
                // movement while the attack plays.
                currentAction = Action.none;
                SetTriggerAttack();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Both first legs lead to step 2, which repeats their horizontal offset, drops
                    // 4 and then goes idle.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, 3f,
                        Target.self, -4f, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, -3f,
                        Target.self, -4f, 2, Action.moveAttack);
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
                if (DashTowardsPlayer(1, 1f))
                {
                    currentAction = Action.none;
                    LookAtVector2(jumpJumpV2);
                    SetTriggerJumpJump();
                }
            }
        }
    }

    private IEnumerator CloudOn()
    {
        while (true)
        {
            // The cloud fires only while DecAction is true, but the 3-second wait runs on every
            // loop, so the timing keeps its rhythm.
            if (DecAction)
            {
                if (cloudDown)
                {
                    gunnerCloud.transform.position = cloudV2[0];
                }
                else
                {
                    gunnerCloud.transform.position = cloudV2[1];
                }

                cloudDown = !cloudDown;
                gunnerCloud.Fire(true);
            }
            yield return wfs;
        }
    }

    private void AnimMoveAttack()
    {
        // Passes the alert target's transform along with the facing direction.
        gunnerMoveAttack.Fire(isFacingRight,AlertTarget.transform);
    }

    private void AnimJumpAttackSummon()
    {
        // The single summon gunner is moved to each point before firing, so each call spawns at
        // two places in turn.
        gunnerSummon.transform.position = candleV2[0];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[1];
        gunnerSummon.Fire();
    }

    private void AnimJumpAttackSummon1()
    {
        // Before State.spell this returns, so the outer pair stays unused in the first phase.
        if (currentState < State.spell)
        {
            return;
        }
        gunnerSummon.transform.position = candleV2[2];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[3];
        gunnerSummon.Fire();
    }

    private void AnimJumpJumpClear()
    {
        damagerJumpJumpAttack.ClearIgnoreList();
    }

    private void AnimSpellExit()
    {
        // The eye starts firing when this runs; Deathrattle stops it.
        aIEye.StartWork();
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(115);
        SetTriggerIntro();
    }

    private void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(117);
        // Clears the current action and puts the boss back at its starting height for the victory
        // pose.
        currentAction = Action.none;
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        // Summons, the eye and the boss height are reset before onVictory is raised.
        gunnerSummon.ListActiveFalse();
        aIEye.StopWork();
        LevelManager.onVictory?.Invoke();
    }
}
