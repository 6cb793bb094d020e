/*
 * Hops toward its target in two jumps of random size and then attacks; it calls Rebirth each time
 * it is enabled.
 */
using UnityEngine;

public class AIYellowTemperanceSlimer : AI
{
	private int jumpX;

	private void OnEnable()
	{
		Rebirth();
	}

	public override void AutoDecision()
	{
		if (DecAction)
		{
			// Integer Random.Range excludes 5, so jumpX is 1 to 4; with 3, it jumps by (3, 3) and
			// then by (3, -3).
			jumpX = Random.Range(1, 5);
			ActionMoveTowardsTargetOffsetNL(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, jumpX, AI.Target.self, jumpX, 0, AI.Action.jump);
		}
	}

	public override void UpdateAction()
	{
		if (currentAction != AI.Action.jump)
		{
			return;
		}
		switch (actionStep)
		{
		case 0:
			if (JumpTowardsV2(actionPoint))
			{
				ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.jump, AI.Target.self, jumpX, AI.Target.self, jumpX * -1, 1, AI.Action.jump);
			}
			break;
		case 1:
			if (JumpTowardsV2(actionPoint))
			{
				currentAction = AI.Action.none;
				SetTriggerAttack();
			}
			break;
		}
	}
}
