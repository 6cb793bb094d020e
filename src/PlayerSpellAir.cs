/*
 * Marks the parent PlayerControl's airborne spell as active for this animator state: true on
 * entry, false on exit.
 */
using UnityEngine;

public class PlayerSpellAir : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponentInParent<PlayerControl>().PlayerSpellAir(true);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponentInParent<PlayerControl>().PlayerSpellAir(false);
	}
}
