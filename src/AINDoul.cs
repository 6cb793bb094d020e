/*
 * Runs a boss that places its gunners around the target's x and fires them, rather than travelling
 * to the target. AutoDecision picks an action, plays its sound and sets its trigger. The Anim
 * methods fire the move, jump and spell gunners. currentState becomes 1 once the target comes
 * within 70 units in x, which adds a mirrored second shot to the basic and jump attacks.
 */
using UnityEngine;

public class AINDoul : AI
{
    [Header("NDoul")]
    [SerializeField]
    AudioClip[] bossSE;
    [SerializeField]
    AudioClip[] bossAction;

    [SerializeField]
    GunnerVelocity gunnerAttack;
    [SerializeField]
    GunnerVelocity gunnerMoveAttack;
    [SerializeField]
    GunnerVelocity[] gunnerJumpAttack;
    [SerializeField]
    GameObject spellArt;
    [SerializeField]
    GunnerVelocity[] gunnerSpell;

    void Start()
    {
        wfsSpellCD = new WaitForSeconds(10f);
    }

    public override void AutoDecision()
    {
        if (!DecAction) { return; }

        if (currentState == 0 && DistanceAbsX(AlertTarget.transform.position) < 70) { currentState = 1; }

        // Closeness wins: within 5 units in x and off cooldown, the spell is chosen and a
        // 10-second SpellCD starts. After the spell, the else branch restarts the 0, 1, 2 rotation
        // at 0.
        if (DistanceAbsX(AlertTarget.transform.position) < 5 && spellEnable)
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if (actionSelect == 0)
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

        if (actionSelect == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            SetTriggerAttack();

            // Worked case: a target at x 10 puts the first shot origin at x 35, fired with false.
            // In state 1 a second origin at x -10 fires with true, both at the boss's height.
            Vector2 shotPosition = new Vector2(AlertTarget.transform.position.x + 25, transform.position.y);
            gunnerAttack.transform.position = shotPosition;
            gunnerAttack.Fire(false, null);

            if (currentState == 1)
            {
                shotPosition = new Vector2(AlertTarget.transform.position.x - 20, transform.position.y);
                gunnerAttack.transform.position = shotPosition;
                gunnerAttack.Fire(true, null);
            }
        }
        else if (actionSelect == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
            SetTriggerMoveAttack();
            // The gunner is only placed here, 13 to the right of the target and 2 below the boss;
            // AnimMoveAttackFire does the shooting.
            gunnerMoveAttack.transform.position = new Vector2(AlertTarget.transform.position.x + 13, transform.position.y - 2);
        }
        else if (actionSelect == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
            SetTriggerJumpAttack();
        }

        if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[3]);
            SetTriggerSpell();
        }
    }

    void AnimMoveAttackFire()
    {
        gunnerMoveAttack.Fire(false, null);
    }
    void AnimJumpAttack()
    {
        gunnerJumpAttack[0].transform.position = new Vector2(AlertTarget.transform.position.x + 25, transform.position.y);
        gunnerJumpAttack[0].Fire(false, null);
    }
    void AnimJumpAttack1()
    {
        // The second jump-attack shot, 25 to the left of the target, exists only in state 1.
        if (currentState == 1)
        {
            gunnerJumpAttack[1].transform.position = new Vector2(AlertTarget.transform.position.x - 25, transform.position.y);
            gunnerJumpAttack[1].Fire(false, null);
        }
    }
    void AnimSpellArt()
    {
        Instantiate(spellArt, transform.position, Quaternion.identity);
    }
    void AnimSpellFire()
    {
        // The two spell gunners fire with opposite facing flags.
        gunnerSpell[0].Fire(true, null);
        gunnerSpell[1].Fire(false, null);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_PS_NDoul);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(SceneManager.Dialogue.Boss_PS_NDoulLose);
        LevelManager.onVictory?.Invoke();
    }
}
