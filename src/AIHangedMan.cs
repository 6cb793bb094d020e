/*
 * Drives the HangedMan boss, which hops between fixed points to sit under the player and strike
 * with its sword. AutoDecision first checks whether the linked AIHolHorse has fallen below half HP
 * and, if so, switches phase once: it changes music, starts dialogue, queues a second line and
 * calls Rebirth. It then picks the move point under the player, attacking when already there and
 * moving otherwise. UpdateAction finishes each move by recording the reached point, which
 * AnimAttack later uses to place the sword. Both bosses report their deaths to the same DoubleKill
 * counter here, so victory fires only after both are down.
 */
using System.Collections;
using UnityEngine;

public class AIHangedMan : AI
{
    [Header("HangedMan")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private Damager damagerAttack;
    public Transform sword;
    public Transform[] movePoints;
    public Transform[] swordPoints;

    [SerializeField] private AIHolHorse holHorse;
    private int currentPoint = -1;
    private int playerPoint;
    private int doubleKill;

    protected override void Upgrade()
    {
        // Stats scale with the run's boss multipliers; for example, an HP multiplier of 1.5 gives
        // 180 HP, and an attack multiplier of 1.5 gives 15 damage.
        MaximumHP = (int)(TempData.GetBossHPMultiply() * 120);
        int atkDamage = (int)(TempData.GetBossAtkMultiply() * 10);
        damagerAttack.SetDmg(atkDamage * 1);
    }

    public override void AutoDecision()
    {
        //transform
        if (currentState == 0 && holHorse.HpLess50())
        {
            // Setting currentState to 1 makes this block run only once, even though it is checked
            // before the sleep and DecAction guards.
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBGM("Emperor&HangedMan1");

            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(311);
            StartCoroutine(BossSE1());

            Rebirth();
        }

        if (sleep)
            return;

        if (!DecAction)
            return;

        float playerX = AlertTarget.transform.position.x;

        // Picks the first point whose x plus 1.5 is past the player. With points at x 0, 5 and 10
        // and the player at 6, point 1 is chosen. If the player is past every point, playerPoint
        // keeps its previous value.
        for (int i = 0; i < movePoints.Length; i++)
            if (playerX < movePoints[i].position.x + 1.5)
            {
                playerPoint = i;
                break;
            }

        // currentPoint starts at -1, so the first decision always moves rather than attacks.
        if (playerPoint == currentPoint)
            SetTriggerAttack();
        else
            ActionMoveTowardsV2(movePoints[playerPoint].position, Action.move, movePoints[playerPoint].position, 0, Action.move);
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
            if (StraightTowardsV2(actionPoint, 1.5f, 0))
            {
                // The point is committed only on arrival, so an interrupted move leaves
                // currentPoint at the last point actually reached.
                currentPoint = playerPoint;
                ActionToIdle();
            }
    }

    private IEnumerator BossSE1()
    {
        yield return new WaitForSeconds(5);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(312);
    }

    //anim
    private void AnimAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);

        // This indexes swordPoints with currentPoint, so it needs at least one completed move
        // first and one sword point per move point.
        sword.transform.position = swordPoints[currentPoint].position;
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        DoubleKill();
    }

    public void DoubleKill()
    {
        // Each boss's Deathrattle calls this once. The second call, from either boss, triggers
        // victory.
        doubleKill++;
        if (doubleKill == 2)
            LevelManager.onVictory?.Invoke();
    }
}
