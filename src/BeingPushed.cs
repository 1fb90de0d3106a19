/*
 * Sets the movement controller's beingPushed flag on entry, calls its BeingPushed handler on every
 * update, and clears the flag on exit, so the flag is true only while this state runs.
 */
using UnityEngine;

public class BeingPushed : StateMachineBehaviour {
    
    UnitAI localAI;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        localAI = animator.transform.parent.GetComponent<UnitAI>();
        localAI.unit.movementController.beingPushed = true;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        localAI.unit.movementController.BeingPushed();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        // Without this reset the controller would still treat the unit as pushed after leaving the
        // state.
        localAI.unit.movementController.beingPushed = false;
    }
}
