/*
 * Runs a boss that alternates a move across the arena with either a gun attack or a spell, and it
 * switches between those two each time. If it stands at a greater x than moveV2s[1], it moves to
 * moveV2s[0]; otherwise it moves to moveV2s[2], and UpdateAction idles it on arrival. Below half
 * HP currentState becomes 1, which unlocks extra shots.
 */
using UnityEngine;

public class AIWheelOfFortune : AI
{
	[Header("WheelOfFortune")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private GunnerVelocity gunnerBullet;

	[SerializeField]
	private GunnerVelocity gunnerOil;

	[SerializeField]
	private GunnerVelocity gunnerOil1;

	public Transform[] moveV2s;

	private bool attack0 = true;

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		if (HpLessThan(0.5f) && currentState == 0)
		{
			currentState = 1;
		}
		if (actionSelect == 0)
		{
			// attack0 starts true, so the sequence is 0, 1, 0, 2, 0, 1, ...
			actionSelect = ((!attack0) ? 2 : 1);
			attack0 = !attack0;
		}
		else
		{
			actionSelect = 0;
		}
		switch (actionSelect)
		{
		case 0:
			// The facing uses the same comparison as AnimMove1's destination, so the boss looks
			// where it will move.
			if (base.transform.position.x > moveV2s[1].position.x)
			{
				LookAtVector2(moveV2s[0].position);
			}
			else
			{
				LookAtVector2(moveV2s[2].position);
			}
			SetTriggerMove1();
			break;
		case 1:
			LookAtTarget(AlertTarget);
			SetTriggerAttack();
			break;
		case 2:
			SetTriggerSpell();
			break;
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == AI.Action.move && StraightTowardsV2(actionPoint))
		{
			ActionToIdle();
		}
	}

	private void AnimMove1()
	{
		if (base.transform.position.x > moveV2s[1].position.x)
		{
			ActionMoveTowardsV2(moveV2s[0].position, AI.Action.move, moveV2s[0].position, 0, AI.Action.move);
		}
		else
		{
			ActionMoveTowardsV2(moveV2s[2].position, AI.Action.move, moveV2s[2].position, 0, AI.Action.move);
		}
	}

	private void AnimMove()
	{
		gunnerOil.Fire(isFacingRight);
	}

	private void AnimAttackFire(int i)
	{
		// Fires only when i is at most currentState, so shots tagged 1 join in only after the
		// phase change.
		if (i <= currentState)
		{
			gunnerBullet.Fire(isFacingRight);
		}
	}

	private void AnimSpell()
	{
		// Ignites every Combustible found in the scene at that moment.
		foreach (Combustible combustible in Object.FindObjectsOfType<Combustible>())
		{
			if (combustible.GetComponent<Combustible>() != null)
			{
				combustible.Ignition();
			}
		}
	}

	private void AnimSpellOil()
	{
		if (currentState == 1)
		{
			gunnerOil1.Fire(isFacingRight);
		}
	}

	public override void BossIntroEnter()
	{
		SetTriggerIntro();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
		Singleton<DialogueBox>.Instance.StartDialogue(110);
	}

	public override void Deathrattle()
	{
		LevelManager.onVictory?.Invoke();
	}
}
