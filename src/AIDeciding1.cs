/*
 * On state entry, fetches the UnitAI from the animator's parent and has it decide an action.
 */
using UnityEngine;

public class AIDeciding1 : StateMachineBehaviour {

    UnitAI localAI;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        localAI = animator.transform.parent.GetComponent<UnitAI>();
        localAI.DecideAction();
    }
}
