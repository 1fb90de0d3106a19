/*
 * Caches the parent's UnitAI on state entry, then calls its unit's movement controller Move on
 * every state update, so movement continues for as long as the state is active.
 */
using UnityEngine;

public class AIMoving1 : StateMachineBehaviour {

    UnitAI localAI;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        localAI = animator.transform.parent.GetComponent<UnitAI>();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        localAI.unit.movementController.Move();
    }
}
