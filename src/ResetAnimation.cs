/*
 * Replays the state from time zero when entry finds its normalized time already above zero.
 */
using UnityEngine;

public class ResetAnimation : StateMachineBehaviour {
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {	
		if (stateInfo.normalizedTime > 0) {
            animator.Play(stateInfo.shortNameHash, -1, 0f);
        }
	}
}
