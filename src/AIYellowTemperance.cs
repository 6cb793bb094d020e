/*
 * Runs a boss that alternates a jump attack and a melee dash; below half HP it adds a
 * cooldown-gated jump route across fixed points and an MP-driven spell. Each call picks by
 * priority: phase change first, then full MP, then spellEnable, then the 0/1 alternation. While
 * the spell stance is active, hits drain bossMP instead of HP, and emptying MP cancels the stance
 * and restarts MP regeneration.
 */
using UnityEngine;

public class AIYellowTemperance : AI
{
	[Header("YellowTemperance")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private AudioClip[] bossAction;

	[SerializeField]
	private BossMP bossMP;

	[SerializeField]
	private GunnerVelocity gunnerAttack;

	[SerializeField]
	private DamagerKnockback[] damagerMoveAttack;

	[SerializeField]
	private GunnerVelocity gunnerJumpAttack;

	[SerializeField]
	private GunnerPosition gunnerSpell;

	private Vector2[] jumpAttackPoints = new Vector2[3];

	private Vector2[] spellPoints = new Vector2[2];

	private void Start()
	{
		GetCharID();
		wfsSpellCD = new WaitForSeconds(15f);
		// Fixed world points for the phase-two jump attack: the boss appears at [0], moves
		// straight to [1], then jumps to [2].
		jumpAttackPoints[0] = new Vector2(-2f, 10f);
		jumpAttackPoints[1] = new Vector2(27f, 10f);
		jumpAttackPoints[2] = new Vector2(23f, 4f);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		if (CurrentHP <= MaximumHP * 0.5f && currentState == 0)
		{
			currentState = 1;
			SetTriggerIntro1();
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(40);
			SetFloatState(1f);
			// No case handles -1, so on the phase-change call the boss only plays its intro
			// animation, sound and dialogue.
			actionSelect = -1;
			gunnerAttack.raycastAccurate = 5;
			gunnerJumpAttack.raycastAccurate = 5;
		}
		else if (currentState == 1 && bossMP.MaxMP())
		{
			actionSelect = 4;
		}
		else if (currentState == 1 && spellEnable)
		{
			// Case 2 is chosen only when spellEnable is set, and SpellCD is started in the same
			// call.
			StartCoroutine(SpellCD());
			actionSelect = 2;
		}
		else if (actionSelect == 0)
		{
			actionSelect = 1;
		}
		else
		{
			actionSelect = 0;
		}
		switch (actionSelect)
		{
		case 0:
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 3f, AI.Target.self, 5f, 0, AI.Action.attack);
			break;
		case 1:
			// Within 3 units in x it strikes at once; otherwise it dashes, and UpdateAction's
			// moveAttack case repeats this facing and knockback setup on arrival.
			if (DistanceAbsX(AlertTarget.transform.position) < 3f)
			{
				LookAtTarget(AlertTarget);
				// The knockback signs follow the facing just set: 1 and 2 when facing right, -1
				// and -2 when facing left.
				damagerMoveAttack[0].SetKnockbackX((!isFacingRight) ? (-1) : 1);
				damagerMoveAttack[1].SetKnockbackX((!isFacingRight) ? (-2) : 2);
				SetTriggerMoveAttack();
			}
			else
			{
				ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.moveAttack);
			}
			break;
		case 2:
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 0f, AI.Target.self, 15f, 0, AI.Action.jumpAttack);
			break;
		case 4:
			bossMP.SetRegening(false);
			LookAtTarget(AlertTarget);
			// The two points sit 1 left and 1 right of the boss and 0.5 below it; AnimSpell uses
			// only the left one and always fires rightward.
			spellPoints[0] = new Vector2(base.transform.position.x - 1f, base.transform.position.y - 0.5f);
			spellPoints[1] = new Vector2(base.transform.position.x + 1f, base.transform.position.y - 0.5f);
			SetTriggerSpell();
			break;
		}
	}

	public override void UpdateAction()
	{
		switch (currentAction)
		{
		case AI.Action.attack:
			switch (actionStep)
			{
			case 0:
				if (JumpTowardsV2(actionPoint))
				{
					// After jumping to offset (3, 5), it jumps by (3, -5), which brings it back to
					// its starting height, and then it idles.
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.attack, AI.Target.self, 3f, AI.Target.self, -5f, 1, AI.Action.attack);
				}
				break;
			case 1:
				if (JumpTowardsV2(actionPoint))
				{
					ActionToIdle();
				}
				break;
			}
			break;
		case AI.Action.moveAttack:
			if (DashTowardsPlayer(-1, 1f))
			{
				currentAction = AI.Action.none;
				damagerMoveAttack[0].SetKnockbackX((!isFacingRight) ? (-1) : 1);
				damagerMoveAttack[1].SetKnockbackX((!isFacingRight) ? (-2) : 2);
				SetTriggerMoveAttack();
			}
			break;
		case AI.Action.jumpAttack:
			switch (actionStep)
			{
			case 0:
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = AI.Action.none;
					base.transform.position = jumpAttackPoints[0];
					ActionMoveTowardsV2(jumpAttackPoints[1], AI.Action.jumpAttack, jumpAttackPoints[1], 1, AI.Action.jumpAttack);
				}
				break;
			case 1:
				if (StraightTowardsV2(actionPoint))
				{
					ActionMoveTowardsV2(jumpAttackPoints[2], AI.Action.jump, jumpAttackPoints[2], 2, AI.Action.jumpAttack);
				}
				break;
			case 2:
				if (JumpTowardsV2(actionPoint))
				{
					ActionToIdle();
				}
				break;
			}
			break;
		}
	}

	public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, int getDamageSE, bool flicker)
	{
		// This flag is set between AnimSpellEnter and AnimSpellExit. Hits then lower MP instead of
		// HP, and the stance breaks only when GetCurrentMP reports exactly 0; after that, hits go
		// to base.GetDamage.
		if (getDamageTrigger)
		{
			GetDamageSE(getDamageSE);
			bossMP.UpdataMP(-1 * dmg);
			FloatNumber(floatNumberType, dmg);
			StartCoroutine(FlickerOneTime());
			if (bossMP.GetCurrentMP() == 0)
			{
				getDamageTrigger = false;
				ResetAllTriggers();
				bossMP.SetRegening(true);
				SetTriggerIdle();
			}
		}
		else
		{
			base.GetDamage(attackerV2, dmg, unInvulnerable, floatNumberType, getDamageSE, flicker);
		}
	}

	private void AnimAttack()
	{
		gunnerAttack.Fire(isFacingRight);
	}

	private void AnimJumpAttack()
	{
		gunnerJumpAttack.Fire(isFacingRight);
	}

	private void AnimSpell()
	{
		gunnerSpell.transform.position = spellPoints[0];
		gunnerSpell.Fire(isFacingRight: true);
	}

	private void AnimSpellEnter()
	{
		getDamageTrigger = true;
	}

	private void AnimSpellExit()
	{
		getDamageTrigger = false;
	}

	public override void BossIntroEnter()
	{
		SetTriggerIntro();
		switch (charID)
		{
		case 0:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(42);
			break;
		default:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			break;
		}
	}

	public override void Deathrattle()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
		// Returns to the starting y before victory fires.
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
		LevelManager.onVictory?.Invoke();
	}
}
