/*
 * Marks the parent PlayerControl as casting while this animator state is active: true on entry,
 * false on exit.
 */
using UnityEngine;

public class PlayerSpell : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponentInParent<PlayerControl>().PlayerSpell(true);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponentInParent<PlayerControl>().PlayerSpell(false);
	}
}
