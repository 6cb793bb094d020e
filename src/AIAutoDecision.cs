/*
 * On entering this animator state, asks the parent AI to choose its next action.
 */
using UnityEngine;


public class AIAutoDecision : StateMachineBehaviour {
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponentInParent<AI> ().AutoDecision ();
	}
}
