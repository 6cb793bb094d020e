/*
 * Runs a boss whose phase is kept in currentState. In phase 0, any damage makes AutoDecision pick
 * action 5, a move between point[0] and point[1]; when it arrives, the boss takes the puppet's
 * place and phase 1 begins. Below half health, phase 2 sets the jump-jump gunner's raycastAccurate
 * to 7 and adds a spell whenever spellEnable is set. AutoDecision starts the first leg of the
 * chosen action. UpdateAction follows currentAction and actionStep, and each landing starts the
 * next leg until ActionToIdle or a trigger ends it. BossIntroEnter and Deathrattle play sounds,
 * and Deathrattle raises onVictory.
 */
using UnityEngine;

public class AIEbonyDevil : AI
{
    [Header("EbonyDevil")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private AudioClip[] bossAction;

    [SerializeField] private GunnerVelocity gunnerJumpJump;

    public GameObject puppet;
    public Transform[] point;

    private void Start()
    {
        // One reusable 25-second wait, stored in the inherited wfsSpellCD field.
        wfsSpellCD = new WaitForSeconds(25f);
    }

    public override void AutoDecision()
    { 
        if (!DecAction)
        {
            return;
        }

        // At full health nothing here changes, so phase 0 keeps whatever actionSelect already
        // holds.
        if (CurrentHP != MaximumHP)
        {
            if (currentState == 0 && CurrentHP < MaximumHP)
            {
                // This repeats on every decision while phase 0 lasts; only the arrival of the move
                // action at its point leaves phase 0.
                actionSelect = 5;
            }
            else if (currentState == 1 && HpLessThan(0.5f))
            {
                currentState = 2;
                // From phase 2 on, the jump-jump gunner uses a raycastAccurate of 7.
                gunnerJumpJump.raycastAccurate = 7;
            }
        }

        if (currentState > 0)
        {
            // In phase 2 the spell takes priority over the rotation whenever spellEnable is set,
            // and SpellCD starts at the same moment.
            if (currentState == 2 && spellEnable)
            {
                StartCoroutine(SpellCD());
                actionSelect = 4;
            }
            else if (actionSelect == 0)
            {
                // The rotation runs 0, 2, 1, 3 and back to 0. Values 4 and 5 also fall to 0, so
                // after the entrance or a spell the cycle restarts at the plain attack.
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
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
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2f,
                Target.self, 2f, 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2f,
                Target.self, 2f, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2f,
                Target.self, 4f, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 3f,
                Target.self, 6f, 0, Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
            // The spell path jumps to point[2] at step 0, then to point[3] at step 1, then back to
            // point[0] at step 2, where every Combustible is lit.
            ActionMoveTowardsV2(point[2].position, Action.jump, point[2].position, 0, Action.spell);
        }
        else if (actionSelect == 5)
        {
            // The scripted entrance runs as Action.move in UpdateAction and passes point[0] and
            // point[1].
            ActionMoveTowardsV2(point[0].position, Action.move, point[1].position, 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            // Arrival ends the entrance: the boss takes the puppet's position, the puppet is
            // destroyed and phase 1 begins. Phases above 0 never pick action 5, so the destroyed
            // puppet is not read again.
            if (StraightTowardsV2(actionPoint,1f,0f))
            {
                SetFloatState(1f);
                transform.position = puppet.transform.position;
                Destroy(puppet);
                currentState = 1;
                ActionToIdle();
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, 
                        Target.self, -2f, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Clearing currentAction first stops UpdateAction from moving the boss while
                    // the attack animation plays.
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f,
                        Target.self, -2f, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // The third leg moves 15 to the side with a height offset of 0 at step 2,
                    // which uses StraightTowardsV2 and ends in idle.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.moveAttack, Target.self, 15f,
                        Target.self, 0f, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1f,
                        Target.self, -1f, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // The third hop aims at the alert target again, offset -1 from it and 4 up, at
                    // step 2.
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -1f,
                        Target.self, 4f, 2, Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // The dive at step 3 drops 7 and plays bossAction[0].
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jumpAttack, Target.self, 0f,
                        Target.self, -7f, 3, Action.jumpAttack);
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // The second hop comes back down by 6 at step 1, and its landing returns to
                    // idle.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jumpJump, Target.self, 3f,
                        Target.self, -6f, 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionToIdle();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsV2(point[3].position, Action.none, point[3].position, 1, Action.spell);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsV2(point[0].position, Action.spell, point[0].position, 2, Action.spell);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Every active Combustible found in the scene is ignited once the boss lands
                    // back at point[0].
                    foreach(Combustible c in FindObjectsOfType<Combustible>())
                    {
                        if (c.GetComponent<Combustible>() != null)
                        {
                            c.Ignition();
                        }
                    }
                    ActionToIdle();
                }
            }
        }
    }

    private void AnimJumpJumpShoot()
    {
        // Shoots in the current facing direction; from phase 2 on, the gunner carries a
        // raycastAccurate of 7.
        gunnerJumpJump.Fire(isFacingRight);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(35);
    }

    public override void Deathrattle()
    { 
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // The ?. skips the call when no handler is subscribed to onVictory.
        LevelManager.onVictory?.Invoke();
    }
}
