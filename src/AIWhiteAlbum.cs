/*
 * A two-phase boss. AutoDecision walks a fixed rotation of action numbers until HP falls below
 * half. It then switches once to a spell phase with faster movement, swapped move-attack damage
 * objects, a jump attack on a cooldown and random picks between follow-ups. Each number starts an
 * animation trigger or a multi-step move that UpdateAction advances through actionStep, while
 * animation events fire the gunners and chain further steps. attackV2, jumpJumpNum and junpJumpAct
 * carry state between those events and the movement steps.
 */
using UnityEngine;

public class AIWhiteAlbum : AI
{
    [Header("AIWhiteAlbum")]

    [SerializeField]
    private AudioClip[] bossSE;

    [SerializeField]
    private AudioClip[] bossAction;

    /// <summary>
    /// Horizontal spacing factor for ice waves, reset to 1 before each JumpJump and raised after
    /// every wave; facing right at x 10, the waves start at 11, then 12.
    /// </summary>
    int jumpJumpNum = 1;

    /// <summary>
    /// Speed passed to StraightTowardsV2; raised from 1.5 to 2 on entering the spell phase.
    /// </summary>
    float speedm = 1.5f;

    /// <summary>
    /// Only the first x of attackV2; SetAttackPoint and attack step 0 always overwrite it with
    /// leftX or rightX, depending on facing.
    /// </summary>
    float midX = 12.5f;

    float leftX = -3f;

    float rightX = 28f;

    /// <summary>
    /// Shared target point, written by SetAttackPoint or attack step 0 and read by the
    /// ActionMoveTowardsV2 calls and the teleport.
    /// </summary>
    Vector2 attackV2;

    [SerializeField]
    GunnerVelocity[] gunnerfrozenGas;

    [SerializeField]
    GameObject[] moveAttackDmg;

    [SerializeField]
    DamagerBuff shieldBuff;

    [SerializeField]
    GunnerVelocity gunnerIceWave;

    /// <summary>
    /// Chain counter for AnimJumpJumpExit: action 5 resets it to 0 so that two more jumps follow.
    /// It starts at 2 and is left at 2 afterwards, so a plain action 3 adds no chain.
    /// </summary>
    int junpJumpAct = 2;

    [SerializeField]
    Damager dashDamager;

    // Start is called before the first frame update
    void Start()
    {
        // Stores a 20-second wait in the inherited wfsSpellCD field.
        wfsSpellCD = new WaitForSeconds(20);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        // Runs once, on the first decision with HP under half; actionSelect -1 forces the next
        // pick to be the jump attack.
        if (HpLessThan(0.5f) && currentState == State.noSpell)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(142);
            speedm = 2f;
            currentState = State.spell;
            moveAttackDmg[0].SetActive(false);
            moveAttackDmg[1].SetActive(true);
            actionSelect = -1;
        }

        // Phase one cycles 0, 6, 1, 3 and back to 0; any other value also leads to 0.
        if (currentState == State.noSpell)
        {
            if (actionSelect == 0)
                actionSelect = 6;
            else if (actionSelect == 6)
                actionSelect = 1;
            else if (actionSelect == 1)
                actionSelect = 3;
            else
                actionSelect = 0;
        }
        else if (currentState == State.spell)
        {
            // Action 2 is taken right after the phase change and again whenever spellEnable is
            // set, each time starting SpellCD.
            if (actionSelect == -1)
            {
                actionSelect = 2;
                StartCoroutine(SpellCD());
            }

            else if (spellEnable)
            {
                actionSelect = 2;
                StartCoroutine(SpellCD());
            }
            else if (actionSelect == 0 || actionSelect == 4)
                actionSelect = 6;
            else if (actionSelect == 6)
                actionSelect = 1;
            else if (actionSelect == 1)
            {
                // Random.Range on ints excludes 3, so after action 1 the pick is 3 one time in
                // three and 5 two times in three; the default case never runs.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        actionSelect = 3;
                        break;
                    case 1:
                        actionSelect = 5;
                        break;
                    case 2:
                        actionSelect = 5;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // From 2, 3 or 5, the next pick is 0 one time in three and 4 two times in three.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        actionSelect = 0;
                        break;
                    case 1:
                        actionSelect = 4;
                        break;
                    case 2:
                        actionSelect = 4;
                        break;
                    default:
                        break;
                }
            }
        }

        // Actions 0 and 4 share the attack trigger; AnimAttack tells them apart by actionSelect.
        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2)
        {
            SetTriggerJumpAttack();
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            jumpJumpNum = 1;
            SetTriggerJumpJump();
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 5)
        {
            LookAtTarget(AlertTarget);
            jumpJumpNum = 1;
            junpJumpAct = 0;
            SetTriggerJumpJump();
        }
        else if (actionSelect == 6)
        {
            // Action 6 is a two-leg hop with offsets 3 and then -3 relative to the boss, finished
            // by ActionToIdle in UpdateAction.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3,
                Target.self, 3, 0, Action.jump);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3,
                        Target.self, -3, 1, Action.jump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // Step 0 ends by teleporting the boss to the arena side it faces, at height 7,
                // then jumping; step 1 triggers Move1, and step 2 lands.
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    attackV2 = new Vector2(midX, 7);
                    if (isFacingRight)
                        attackV2.x = rightX;
                    else
                        attackV2.x = leftX;

                    transform.position = attackV2;

                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 5,
                        Target.self, -3, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    SetTriggerMove1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4,
                        Target.self, 0, 2, Action.attack);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    currentAction = Action.none;
                    SetTriggerGround();
                }
            }
            else if (actionStep == 3)
            {
                // Steps 3 to 5 only come from action 4 through AnimAttack. Each one re-faces the
                // target, picks the side point again and moves there, and step 5 hands over to
                // step 0, so action 4 makes three extra runs before the finish it shares with
                // action 0.
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 4, Action.attack);
                }
            }
            else if (actionStep == 4)
            {
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 5, Action.attack);
                }
            }
            else if (actionStep == 5)
            {
                if (StraightTowardsV2(actionPoint, speedm, 0))
                {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 0, Action.attack);
                }
            }
        }
    }

    public override void GetDamageThen()
    {
        // Applies dashDamager through the inherited DashDamage.
        DashDamage(dashDamager);
    }

    void AnimAttack()
    {
        // Animation event that starts the run toward the faced side: action 0 begins at step 0 and
        // action 4 at step 3.
        SetAttackPoint();
        if (actionSelect == 0)
            ActionMoveTowardsV2(attackV2, Action.move, attackV2, 0, Action.attack);
        else if (actionSelect == 4)
            ActionMoveTowardsV2(attackV2, Action.move, attackV2, 3, Action.attack);
    }

    void SetAttackPoint()
    {
        // Height 4, with x from rightX when facing right and leftX otherwise, so midX never
        // survives.
        attackV2 = new Vector2(midX, 4);
        if (isFacingRight)
            attackV2.x = rightX;
        else
            attackV2.x = leftX;
    }

    void AnimMoveAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[0], transform.position);
    }

    void AnimMoveAttack(int angle)
    {
        // The animation passes the shot angle; gunner 0 serves phase one and gunner 1 the spell
        // phase.
        if (currentState == State.noSpell)
        {
            gunnerfrozenGas[0].shootAngle = angle;
            gunnerfrozenGas[0].Fire(isFacingRight);
        }
        else if (currentState == State.spell)
        {
            gunnerfrozenGas[1].shootAngle = angle;
            gunnerfrozenGas[1].Fire(isFacingRight);
        }
    }

    void AnimJumpAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[1], transform.position);
        shieldBuff.Fire(transform);
    }

    void AnimJumpJump()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position);
        // The offset grows with each wave in the facing direction, so successive waves land
        // farther out.
        gunnerIceWave.transform.position = new Vector2(transform.position.x + jumpJumpNum * (isFacingRight ? 1 : -1), transform.position.y);
        gunnerIceWave.Fire(isFacingRight);
        jumpJumpNum++;
    }

    void AnimJumpJumpB()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position);
        // Fires a pair of waves at plus and minus jumpJumpNum around the boss, both with the
        // current facing.
        gunnerIceWave.transform.position = new Vector2(transform.position.x + jumpJumpNum, transform.position.y);
        gunnerIceWave.Fire(isFacingRight);
        gunnerIceWave.transform.position = new Vector2(transform.position.x + jumpJumpNum * -1, transform.position.y);
        gunnerIceWave.Fire(isFacingRight);
        jumpJumpNum++;
    }

    void AnimJumpJumpExit()
    {
        // Only acts in the spell phase: with junpJumpAct 0 it chains JumpJump1, with 1 it re-faces
        // and chains JumpJump, and at 2 it stops.
        if (currentState == State.spell)
        {
            if (junpJumpAct == 0)
            {
                jumpJumpNum = 1;
                SetTriggerJumpJump1();
                junpJumpAct++;
            }
            else if (junpJumpAct == 1)
            {
                LookAtTarget(AlertTarget);
                jumpJumpNum = 1;
                SetTriggerJumpJump();
                junpJumpAct++;
            }
        }
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(140);
    }

    public override void Deathrattle()
    {
        // Drops the boss back to its starting height before the victory event, which is only
        // invoked when it has subscribers.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        LevelManager.onVictory?.Invoke();
    }
}
