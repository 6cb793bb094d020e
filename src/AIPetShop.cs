/*
 * Runs a boss that teleports to the start of a fixed route on each decision and then moves along
 * it. The routes started with ActionMoveTowardsV2, the intro and the basic attack, advance by
 * actionStep. The move attack, jump attack and transformation use the class's own step field, with
 * LinearTowardsV2 and exact arrival checks. Where a leg sets a trigger and clears currentAction,
 * AnimMoveAttackExit or AnimIntro1 restores it with step 1 to run the final leg to idle. Falling
 * to half HP swaps in a transformation that sets currentState 1, which lengthens the jump attack.
 */
using UnityEngine;

public class AIPetShop : AI
{
    [Header("PetShop")]
    [SerializeField]
    AudioClip[] bossSE;
    [SerializeField]
    AudioClip[] bossAction;

    public Transform[] intro1;

    [SerializeField]
    Animator tilemap;
    [SerializeField]
    GunnerVelocity gunnerAttack;
    public GameObject attackArt;
    [SerializeField]
    GunnerPosition gunnerEffect;
    [SerializeField]
    GunnerVelocity gunnerBullet;
    [SerializeField]
    GunnerVelocity gunnerBulletAngle;

    public Transform[] moveAttack;
    public Transform[] moveAttackShootPoint;

    public Transform[] jumpAttack;
    Vector2 jumpAttackV2;

    /// <summary>
    /// Index 0 is where the basic attack starts, 1 is where it stops to fire, and 2 is where
    /// AnimAttack spawns attackArt.
    /// </summary>
    Vector2[] attackV2 = new Vector2[] { new Vector2(30, 5), new Vector2(-4, 18), new Vector2(3, 10) };

    /// <summary>
    /// This is separate from actionStep; at -1 it matches no branch until a decision sets 0 or 1.
    /// </summary>
    int step = -1;
    Vector2[] points = new Vector2[3];

    void Start()
    {
        SetTriggerMove();
    }

    public override void AutoDecision()
    {
        if (!DecAction) { return; }

        // In this class currentState changes only in AnimIntro1. Until that runs, every decision
        // at or below half HP picks the transformation again and restarts the BGM.
        if (CurrentHP <= MaximumHP * .5f && currentState == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("PetShop1");
            actionSelect = 3;
        }
        else if (actionSelect >= 2)
        {
            actionSelect = 0;
        }
        else
        {
            actionSelect++;
        }

        if (actionSelect == 0)
        {
            transform.position = attackV2[0];
            ActionMoveTowardsV2(attackV2[1], Action.move, attackV2[1], 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            // The route depends on which side of intro1[1] the target stands: to the right it uses
            // moveAttack 0 to 2, otherwise 3 to 5.
            if (AlertTarget.transform.position.x > intro1[1].position.x)
            {
                points[0] = moveAttack[0].position;
                points[1] = moveAttack[1].position;
                points[2] = moveAttack[2].position;
            }
            else
            {
                points[0] = moveAttack[3].position;
                points[1] = moveAttack[4].position;
                points[2] = moveAttack[5].position;
            }
            transform.position = points[0];
            LookAtVector2(points[1]);
            SetTriggerMove();
            step = 0;
            currentAction = Action.moveAttack;
        }
        else if (actionSelect == 2)
        {
            // In state 1 the jump attack starts at jumpAttack[2] with an extra leg to [0]. In
            // state 0 it starts at [0] and goes straight to [1] with step 1.
            if (currentState == 1)
            {
                transform.position = jumpAttack[2].position;
                LookAtVector2(jumpAttack[0].position);
                step = 0;
            }
            else
            {
                transform.position = jumpAttack[0].position;
                LookAtVector2(jumpAttack[1].position);
                step = 1;
            }
            SetTriggerJumpAttack();
            currentAction = Action.jumpAttack;
        }
        else if (actionSelect == 3)
        {
            transform.position = intro1[0].position;
            LookAtVector2(intro1[1].position);
            SetFloatState(1);
            SetTriggerMove();
            step = 0;
            currentAction = Action.intro1;
        }
    }

    public override void UpdateAction()
    {
        // The entrance started by BossIntroEnter goes to intro1[1] and back to intro1[0] before
        // the first idle.
        if (currentAction == Action.intro)
        {
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 1))
            {
                ActionMoveTowardsV2(intro1[0].position, Action.none, intro1[0].position, 1, Action.intro);
            }
            else if (actionStep == 1 && StraightTowardsV2(actionPoint, 1))
            {
                ActionToIdle();
            }
        }
        else if (currentAction == Action.intro1)
        {
            if (step == 0)
            {
                LinearTowardsV2(intro1[1].position, 1);
                // Arrival is tested with exact equality, so LinearTowardsV2 must land exactly on
                // the point or this leg never ends; the same holds for each == 0 check below.
                if (DistanceXY(intro1[1].position) == 0)
                {
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
                    SetTriggerIntro1();
                    currentAction = Action.none;
                }
            }
            else if (step == 1)
            {
                LinearTowardsV2(intro1[2].position, 1);
                if (DistanceXY(intro1[2].position) == 0)
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 1))
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
                currentAction = Action.none;
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (step == 0)
            {
                LinearTowardsV2(points[1], 1);
                if (DistanceXY(points[1]) == 0)
                {
                    SetTriggerMoveAttack();
                    currentAction = Action.none;
                }
            }
            else if (step == 1)
            {
                LinearTowardsV2(points[2], 1);
                if (DistanceXY(points[2]) == 0)
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (step == 0)
            {
                LinearTowardsV2(jumpAttack[0].position, 1);
                if (DistanceXY(jumpAttack[0].position) == 0)
                {
                    LookAtVector2(jumpAttack[1].position);
                    step = 1;
                }
            }
            else if (step == 1)
            {
                LinearTowardsV2(jumpAttack[1].position, 1);
                if (DistanceXY(jumpAttack[1].position) == 0)
                {
                    ActionToIdle();
                }
            }
        }
    }

    void AnimIntro1()
    {
        currentState = 1;
        SetFloatState(1);
        tilemap.Play("On");
        step = 1;
        currentAction = Action.intro1;
    }
    void AnimAttack()
    {
        Instantiate(attackArt, attackV2[2], Quaternion.identity);
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }

    void AnimMoveAttack(int i)
    {
        gunnerEffect.transform.position = moveAttackShootPoint[i].position;
        gunnerEffect.Fire(isFacingRight, null);
    }
    void AnimMoveAttackFire(int i)
    {
        // Worked case: a target 8 units away in x gets the aimed bullet, while one 3 units away
        // gets the angled gunner with no target.
        if (DistanceAbsX(AlertTarget.transform.position) > 5)
        {
            gunnerBullet.transform.position = moveAttackShootPoint[i].position;
            gunnerBullet.Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerBulletAngle.transform.position = moveAttackShootPoint[i].position;
            gunnerBulletAngle.Fire(isFacingRight, null);
        }
    }
    void AnimMoveAttackExit()
    {
        step = 1;
        currentAction = Action.moveAttack;
    }

    void AnimJumpAttack()
    {
        // The position is cached so AnimJumpAttackFire fires from where the effect appeared, even
        // if the boss has moved on by then.
        jumpAttackV2 = transform.position;
        gunnerEffect.transform.position = jumpAttackV2;
        gunnerEffect.Fire(isFacingRight, null);
    }
    void AnimJumpAttackFire()
    {
        gunnerBullet.transform.position = jumpAttackV2;
        gunnerBullet.Fire(isFacingRight, AlertTarget.transform);
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_PS_PetShop);

        // Decisions are enabled here, and the entrance route starts with actionStep 0 under
        // Action.intro.
        DecAction = true;
        ActionMoveTowardsV2(intro1[1].position, Action.none, intro1[1].position, 0, Action.intro);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        LevelManager.onVictory?.Invoke();
    }
}
