/*
 * Destroys the animator's game object when this animator state is exited.
 */
using UnityEngine;

public class AutoDestroy : StateMachineBehaviour {
	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Destroy (animator.gameObject);
	}
}
