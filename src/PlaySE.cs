/*
 * On entering this animator state, plays the assigned clip at the animator's position, if a clip
 * is set.
 */
using UnityEngine;

public class PlaySE : StateMachineBehaviour {

	[SerializeField]private AudioClip Sfx;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (Sfx != null) {
			SoundManager.Instance.PlaySE (Sfx, animator.gameObject.transform.position);
		}
	}
}
