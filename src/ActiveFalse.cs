/*
 * Deactivates the animator's game object when this animator state is exited.
 */
using UnityEngine;

public class ActiveFalse : StateMachineBehaviour {
	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.SetActive (false);
	}
}
