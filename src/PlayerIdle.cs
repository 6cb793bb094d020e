/*
 * On entering this animator state, tells the parent PlayerControl it is idle.
 */
using UnityEngine;

public class PlayerIdle : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponentInParent<PlayerControl>().StateIdle();
	}
}
