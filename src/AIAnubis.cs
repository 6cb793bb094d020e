/*
 * Drives a boss that rotates through three moves and, on its first decision below half health,
 * switches to a faster spell phase with a recurring aerial strike. AutoDecision picks a move and
 * starts its first movement. UpdateAction advances that movement through actionStep and
 * actionPoint as each jump or dash reports arrival. The private Anim methods chain extra attacks,
 * extend the jump attack, spawn hazards and reposition the boss. actionSelect, atkTimes and
 * speedMult carry over between these paths, so each decision depends on the previous one.
 */
using UnityEngine;

#pragma warning disable 0649

public class AIAnubis : AI
{
    [Header("Anubis")]
    [SerializeField] AudioClip[] bossSE;

    private void Start()
    {
        GetCharID();
        // Spell cooldown wait of 20 seconds, read by the SpellCD coroutine that AutoDecision
        // starts whenever it chooses the spell move.
        wfsSpellCD = new WaitForSeconds(20f);
    }
    
    //
    // AutoDecision
    //

    public override void AutoDecision()
    {
        if (!DecAction) return;
        // The phase switch fires once. It raises speedMult to 1.5 for every later dash and
        // straight move, forces the spell move and starts the cooldown. After that, the spell
        // repeats only when spellEnable allows it.
        if (currentState == State.noSpell && HpLessThan(0.5f))
        {
            currentState = State.spell;
            speedMult = 1.5f;
            actionSelect = 4;
            StartCoroutine(SpellCD());
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(47);
        }
        else if (currentState == State.spell && spellEnable)
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if (actionSelect == 0) actionSelect = 1;
        else if (actionSelect == 1) actionSelect = 2;
        else actionSelect = 0;
        // Otherwise the rotation runs 0, 1, 2, 0. After a spell (4), the final else also resets to
        // 0, so the cycle restarts with the ground attack.
        if (actionSelect == 0)
        {
            // Resetting atkTimes lets AnimAttack chain at most one follow-up swing per decision.
            atkTimes = 0;
            // Beyond 3 units horizontally, the boss walks in first and attacks on arrival through
            // UpdateAction's attack step. Within 3 units, it turns and attacks at once.
            if (DistanceAbsX(AlertTarget.transform.position) > 3)
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.attack);
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
        }
        else if (actionSelect == 1)
        {
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2)
        {
            // Beyond 5 units, step 5 dashes in before the jump. Otherwise the jump starts
            // immediately at step 0.
            if (DistanceAbsX(AlertTarget.transform.position) > 5)
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2f, Target.self, 0, 5, Action.jumpAttack);
            else
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0, Target.self, 2f, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4)
        {
            // The spell opens with a jump 15 units up. UpdateAction then places the boss over the
            // target and drops it.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 0, Target.self, 15f, 0, Action.spell);
        }
    }

    // 0 attack
    // 2 jumpAttack
    // 4 spell
    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            // Clearing currentAction before the trigger stops UpdateAction from repeating the dash
            // once it has arrived.
            if (actionStep == 0 && DashTowardsPlayer(-1, speedMult))
            {
                currentAction = Action.none;
                SetTriggerAttack();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            // Steps run 5 (only when started far away), 0, 1, and then in the spell phase 2, 3 and
            // 4, after AnimJumpAttack1 reopens the sequence.
            if (actionStep == 5)
            {
                if (DashTowardsPlayer(-4, speedMult))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 2f, Target.self, 2f, 0, Action.jumpAttack);
                }
            }
            else if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpAttack, Target.self, 2f, Target.self, -2f, 1, Action.jumpAttack);
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, speedMult))
                {
                    currentAction = Action.none;
                    SetTriggerJumpAttack1();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint))
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -1f, 3, Action.jumpAttack);
            }
            else if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    SetTriggerJumpAttack2();
                    // After the second strike, the boss travels 22 units along x at step 4 and
                    // goes idle on arrival. The dash effect plays from the spot it leaves.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 22f, Target.self, 0, 4, Action.jumpAttack);
                    Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
                }
            }
            else if (actionStep == 4)
            {
                if (StraightTowardsV2(actionPoint, speedMult))
                    ActionToIdle();
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Places the boss 15 above its starting height, so the step 1 offset of -15
                    // lands it back level with initPosition. Example: initPosition.y 0 gives
                    // placement at y 15 and a drop to y 0.
                    transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y+15f);
                    SetTriggerSpell();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0, Target.self, -15f, 1, Action.spell);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    SetTriggerSpell1();
                }
            }
        }
    }

    //
    // Anim
    //
    private void AnimAttack()
    {
        // Counts swings since the last attack decision. Only the first swing can chain, and only
        // if the target is still within 3 units in front.
        atkTimes++;
        if (atkTimes == 1)
            if (DistanceAbsX(AlertTarget.transform.position) < 3 && IsFacingV2(AlertTarget.transform.position))
                SetTriggerAttack();
    }

    //moveAttack
    private int atkTimes;
    public GameObject moveAttackGO;
    public Transform[] moveAttackPoints;
    private int moveAttackID;
    private float speedMult = 1f;
    private void AnimMoveAttack()
    {
        // Reads moveAttackPoints[6], so the array needs at least seven entries.
        transform.position = moveAttackPoints[6].transform.position;
        var targetX = AlertTarget.transform.position.x;
        // Chooses the first point whose x plus 1.5 exceeds the target's x. Example: points at x 0
        // and 4 with the target at 5 give index 1, since 1.5 fails and 5.5 passes. If no point
        // qualifies, moveAttackID keeps its previous value.
        for (int i = 0; i < moveAttackPoints.Length; i++)
        {
            if (targetX < moveAttackPoints[i].position.x + 1.5)
            {
                moveAttackID = i;
                break;
            }
        }
        Instantiate(moveAttackGO, moveAttackPoints[moveAttackID].position, Quaternion.identity);
    }
    private void AnimMoveAttackAudio()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
    }
    private void AnimMoveAttackExit()
    {
        // Exits to point 0 when the target is right of point 6, otherwise to point 5.
        if (AlertTarget.transform.position.x > moveAttackPoints[6].position.x) transform.position = moveAttackPoints[0].position;
        else transform.position = moveAttackPoints[5].position;
    }

    //jumpAttack
    [SerializeField]
    private GunnerVelocity gunnerJumpAttack;
    private void AnimJumpAttackShoot()
    {
        gunnerJumpAttack.Fire(isFacingRight);
    }
    private void AnimJumpAttack1()
    {
        // Only the spell phase extends the jump attack, into step 2. Otherwise the sequence ends
        // with the JumpAttack1 trigger.
        if (currentState == State.spell)
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, -2f, Target.self, 1f, 2, Action.jumpAttack);
    }

    //spell
    private void AnimSpellSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], transform.position);
    }

    //death
    [SerializeField]
    private GoAhead goAhead;
    [SerializeField]
    private GameObject MapColliderV;
    private void AnimDeath()
    {
        Destroy(this.gameObject);
    }

    //
    // boss interface
    //
    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        // charID 2 gets its own intro sound and dialogue. Any other value uses the default pair.
        if (charID == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(49);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(45);
        }
    }

    public override void Deathrattle()
    {
        // Snaps back to the starting height in case death comes mid-jump or from the raised spell
        // position. goAhead is optional, but MapColliderV must be assigned.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        if (goAhead != null) goAhead.AnimOn();
        MapColliderV.SetActive(false);
    }
}
