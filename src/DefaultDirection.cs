/*
 * On entry, sets the animator's Direction parameter to the unit's turnOrientation minus one, e.g.
 * orientation 1 gives 0.
 */
using UnityEngine;

public class DefaultDirection : StateMachineBehaviour {
    UnitAI localAI;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        localAI = animator.transform.parent.GetComponent<UnitAI>();
        animator.SetInteger("Direction", localAI.unit.turnOrientation - 1);
    }
}
