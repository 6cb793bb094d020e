/*
 * Drives a two-phase boss in which AutoDecision picks the next move and UpdateAction advances that
 * move step by step until it reaches actionPoint. Moves are chained through triggers: when a step
 * arrives, it often fires SetTriggerMove1, SetTriggerMove2 or SetTriggerGround, and AnimMove1 or
 * AnimMove2 then read actionSelect to queue the next step, so actionSelect must stay unchanged for
 * the whole move. Below half HP the boss switches music, runs a one-time brick-breaking spell
 * route through spellPoint, and then cycles through three moves instead of two. maORja alternates
 * the two jump-style moves, and curBrick tracks which brick the spell route may break next.
 */
using UnityEngine;

public class AIVanillaIce : AI
{
	[Header("VanillaIce")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private DamagerKnockback attackDamager;

	public GameObject jumpAttackArt;

	public Transform jumpAttackArtPoint;

	public GameObject strikeArt;

	public AudioClip strikeSE;

	public Transform[] spellPoint;

	public GameObject[] brick;

	public GameObject death2Effect;

	/// <summary>
	/// Flips each time a choice between moves 1 and 2 is made, so the two alternate; false picks 2.
	/// </summary>
	private bool maORja;

	/// <summary>
	/// Index of the only brick the spell route may break next; reset to 0 when the spell starts and
	/// raised by BrickFalse.
	/// </summary>
	private int curBrick;

	/// <summary>
	/// Fixed positions paired by index with brick[i]; during the spell, brick i breaks when the
	/// boss is within 1 unit of brickV2[i].
	/// </summary>
	private Vector2[] brickV2 = new Vector2[6]
	{
		new Vector2(24.5f, 10.5f),
		new Vector2(0.5f, 10.5f),
		new Vector2(5f, 0.5f),
		new Vector2(19.5f, 2.5f),
		new Vector2(12.5f, 0.5f),
		new Vector2(12.5f, 13.5f)
	};

	private void Start()
	{
		GetCharID();
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		// This runs in the same call that first finds HP under half: the phase-one branch below is
		// then skipped, and the phase-two branch turns -1 into 4, so the spell starts at once.
		if (currentState == 0 && HpLessThan(0.5f))
		{
			currentState = 1;
			actionSelect = -1;
			PersistentSingleton<SoundManager>.Instance.PlayBGM("VanillaIce1");
		}
		if (currentState == 0)
		{
			// Alternates 0 with 1 or 2. With maORja false and actionSelect 0, this picks 2 and
			// sets maORja true; the next call picks 0 and the one after picks 1, giving 0, 2, 0,
			// 1, ...
			if (actionSelect == 0)
			{
				actionSelect = ((!maORja) ? 2 : 1);
				maORja = !maORja;
			}
			else
			{
				actionSelect = 0;
			}
		}
		else if (currentState == 1)
		{
			// Only the phase change above sets -1, so move 4 runs once; after that the cycle is 0,
			// 3, then 1 or 2 by maORja, then 0 again.
			if (actionSelect == -1)
			{
				actionSelect = 4;
			}
			else if (actionSelect == 0)
			{
				actionSelect = 3;
			}
			else if (actionSelect == 3)
			{
				actionSelect = ((!maORja) ? 2 : 1);
				maORja = !maORja;
			}
			else
			{
				actionSelect = 0;
			}
		}
		switch (actionSelect)
		{
		case 0:
			// When close in x, it attacks on the spot; otherwise it moves, and UpdateAction's
			// attack case calls ThenAttack on arrival.
			if (DistanceAbsX(AlertTarget.transform.position) < 3f)
			{
				ThenAttack();
			}
			else
			{
				ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.attack);
			}
			break;
		case 1:
			// Move 1 actually starts in AnimMove1, which fires SetTriggerMoveAttack when
			// actionSelect is 1.
			LookAtTarget(AlertTarget);
			SetTriggerMove1();
			break;
		case 2:
			// Goes to offset (0, 4) from itself; later steps use (0, -20), then snap to the
			// target's x, then (0, 20) and finally (0, -4) from AnimMove2, so the offsets sum to
			// zero.
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, 4f, 0, AI.Action.jumpAttack);
			break;
		case 3:
			// Goes to offset (-2, 6) from itself; AnimMove1 then aims at offset 0 from the target
			// and -6 from itself, so the two 6s cancel.
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -2f, AI.Target.self, 6f, 0, AI.Action.jumpJump);
			break;
		case 4:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
			SetTriggerMove1();
			// The route itself starts in AnimMove1 for actionSelect 4; bricks can only break in
			// index order from 0.
			curBrick = 0;
			break;
		}
	}

	public override void UpdateAction()
	{
		switch (currentAction)
		{
		case AI.Action.intro:
			// SetInitPosition runs only once the intro move has arrived, and Deathrattle later
			// reads initPosition.y.
			if (StraightTowardsV2(actionPoint))
			{
				SetInitPosition();
				currentAction = AI.Action.none;
			}
			break;
		case AI.Action.attack:
			if (DashTowardsPlayer(0, 1f))
			{
				currentAction = AI.Action.none;
				ThenAttack();
			}
			break;
		case AI.Action.moveAttack:
			// The chain dashes to the player, then jumps by (3, 2) and by (3, -2) from its current
			// place, then fires Move2, which AnimMove2 turns into Ground for actionSelect 1.
			switch (actionStep)
			{
			case 0:
				if (DashTowardsPlayer(0, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 2f, 1, AI.Action.moveAttack);
				}
				break;
			case 1:
				if (JumpTowardsV2(actionPoint, 0.5f))
				{
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -2f, 2, AI.Action.moveAttack);
				}
				break;
			case 2:
				if (JumpTowardsV2(actionPoint, 0.5f))
				{
					currentAction = AI.Action.none;
					SetTriggerMove2();
				}
				break;
			}
			break;
		case AI.Action.jumpAttack:
			switch (actionStep)
			{
			case 0:
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					SetTriggerMove1();
				}
				break;
			case 1:
				if (StraightTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					// The x snap comes before the art is spawned and before step 2 is queued, so
					// both start from the target's x.
					base.transform.position = new Vector2(AlertTarget.transform.position.x, base.transform.position.y);
					Object.Instantiate(jumpAttackArt, jumpAttackArtPoint.position, Quaternion.identity);
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 20f, 2, AI.Action.jumpAttack);
				}
				break;
			case 2:
				if (StraightTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					SetTriggerMove2();
				}
				break;
			case 3:
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					SetTriggerGround();
				}
				break;
			}
			break;
		case AI.Action.jumpJump:
			switch (actionStep)
			{
			case 0:
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					SetTriggerMove1();
				}
				break;
			case 1:
				if (StraightTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					SetTriggerMove2();
				}
				break;
			}
			break;
		case AI.Action.spell:
			switch (actionStep)
			{
			case 0:
				// Each brick is checked only in the step whose path passes it, and only while
				// curBrick equals its index. If the boss misses brick 0 by more than 1 unit,
				// curBrick stays 0 and no later brick breaks.
				if (DistanceXY(brickV2[0]) < 1f && curBrick == 0)
				{
					BrickFalse(0);
				}
				if (DistanceXY(brickV2[1]) < 1f && curBrick == 1)
				{
					BrickFalse(1);
				}
				if (StraightTowardsV2(actionPoint))
				{
					// Teleports to spellPoint[2] on arrival before heading for spellPoint[3]; step
					// 4 does the same with [7] and [8]. The route uses spellPoint indices 0 to 9.
					base.transform.position = spellPoint[2].position;
					ActionMoveTowardsV2(spellPoint[3].position, AI.Action.none, spellPoint[3].position, 1, AI.Action.spell);
				}
				break;
			case 1:
				if (StraightTowardsV2(actionPoint))
				{
					ActionMoveTowardsV2(spellPoint[4].position, AI.Action.none, spellPoint[4].position, 2, AI.Action.spell);
				}
				break;
			case 2:
				if (DistanceXY(brickV2[2]) < 1f && curBrick == 2)
				{
					BrickFalse(2);
				}
				if (JumpTowardsV2(actionPoint))
				{
					ActionMoveTowardsV2(spellPoint[5].position, AI.Action.none, spellPoint[5].position, 3, AI.Action.spell);
				}
				break;
			case 3:
				if (DistanceXY(brickV2[3]) < 1f && curBrick == 3)
				{
					BrickFalse(3);
				}
				if (JumpTowardsV2(actionPoint))
				{
					ActionMoveTowardsV2(spellPoint[6].position, AI.Action.none, spellPoint[6].position, 4, AI.Action.spell);
				}
				break;
			case 4:
				if (StraightTowardsV2(actionPoint))
				{
					base.transform.position = spellPoint[7].position;
					ActionMoveTowardsV2(spellPoint[8].position, AI.Action.none, spellPoint[8].position, 5, AI.Action.spell);
				}
				break;
			case 5:
				if (DistanceXY(brickV2[4]) < 1f && curBrick == 4)
				{
					BrickFalse(4);
				}
				if (DistanceXY(brickV2[5]) < 1f && curBrick == 5)
				{
					BrickFalse(5);
				}
				if (StraightTowardsV2(actionPoint))
				{
					ActionMoveTowardsV2(spellPoint[9].position, AI.Action.none, spellPoint[9].position, 6, AI.Action.spell);
				}
				break;
			case 6:
				if (StraightTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					SetTriggerMove2();
				}
				break;
			}
			break;
		}
	}

	public override bool Damageable(Vector2 attackerV2, int damage)
	{
		// A dead boss refuses hits; while it is invulnerable, a hit plays the shield sound and is
		// refused.
		if (CurrentHP <= 0)
		{
			return false;
		}
		if (AIReturnInvulnerable())
		{
			PersistentSingleton<SoundManager>.Instance.PlaySeShield(base.transform.position);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Queues the next step of the move named by actionSelect; moveSpeed is then set to 22 for any
	/// actionSelect, while AnimMove2 sets 10.
	/// </summary>
	private void AnimMove1()
	{
		if (actionSelect == 1)
		{
			SetTriggerMoveAttack();
		}
		else if (actionSelect == 2)
		{
			ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.spell, AI.Target.self, 0f, AI.Target.self, -20f, 1, AI.Action.jumpAttack);
		}
		else if (actionSelect == 3)
		{
			ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.spell, AI.Target.alertTarget, 0f, AI.Target.self, -6f, 1, AI.Action.jumpJump);
		}
		else if (actionSelect == 4)
		{
			base.transform.position = spellPoint[0].position;
			ActionMoveTowardsV2(spellPoint[1].position, AI.Action.spell, spellPoint[1].position, 0, AI.Action.spell);
		}
		moveSpeed = 22f;
	}

	private void AnimMove2()
	{
		if (actionSelect == 1)
		{
			SetTriggerGround();
		}
		else if (actionSelect == 2)
		{
			ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, -4f, 3, AI.Action.jumpAttack);
		}
		else if (actionSelect == 3)
		{
			SetTriggerGround();
		}
		else if (actionSelect == 4)
		{
			SetTriggerGround();
		}
		moveSpeed = 10f;
	}

	private void AnimInvulnerableTrue()
	{
		AIInvulnerableTrue();
	}

	private void AnimInvulnerableFalse()
	{
		AIInvulnerableFalse();
	}

	private void ThenAttack()
	{
		LookAtTarget(AlertTarget);
		// It faces the target first, so the knockback sign matches the new facing: 1.5 when facing
		// right, -1.5 when facing left.
		attackDamager.SetKnockbackX((!isFacingRight) ? (-1.5f) : 1.5f);
		SetTriggerAttack();
	}

	private void AnimMoveAttack()
	{
		// Queues step 0 of moveAttack with offset (25, 0) from itself; that step then runs
		// DashTowardsPlayer until it reports done.
		ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.spell, AI.Target.self, 25f, AI.Target.self, 0f, 0, AI.Action.moveAttack);
	}

	private void BrickFalse(int i)
	{
		// Raised first, so the same brick cannot break twice and the next index becomes eligible.
		curBrick++;
		PersistentSingleton<SoundManager>.Instance.PlaySE(strikeSE, base.transform.position);
		Object.Instantiate(strikeArt, base.transform.position, Quaternion.identity);
		Object.Instantiate(death2Effect, base.transform.position, Quaternion.identity);
		brick[i].SetActive(value: false);
	}

	public override void BossIntroEnter()
	{
		SetTriggerIntro();
		// charID 2 gets its own intro sound and dialogue 24; every other id plays bossSE[0] and
		// dialogue 21.
		switch (charID)
		{
		case 2:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
			Singleton<DialogueBox>.Instance.StartDialogue(24);
			break;
		default:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(21);
			break;
		}
		// Enables AutoDecision, which returns early while DecAction is false.
		DecAction = true;
		ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.none, AI.Target.self, 10f, AI.Target.self, 0f, 0, AI.Action.intro);
	}

	public override void Deathrattle()
	{
		switch (charID)
		{
		case 2:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(23);
			break;
		default:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
			break;
		}
		// Keeps x but returns to the stored starting height before victory fires.
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
		LevelManager.onVictory?.Invoke();
	}
}
