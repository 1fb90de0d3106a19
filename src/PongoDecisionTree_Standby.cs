using UnityEngine;
using DG.Tweening;
using Hellmade.Sound;

public class PongoDecisionTree_Standby : StateMachineBehaviour {
    UnitAI localAI;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Both tried flags clear on every standby entry, so left and right can be tried again.
        animator.SetBool("triedLeft", false);
        animator.SetBool("triedRight", false);
        localAI = animator.transform.parent.GetComponent<UnitAI>();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //  Decision is made, and the unit is different from craw, or its AI is standing by
        if ( animator.GetBool("Decision made") && !localAI.actionTree.GetBool("Walking") && !localAI.unit.outOfGame )
        {
            // Short-circuit evaluation means the cast to AICraw only happens for craw units.
            if ( localAI.unit.type != Unit.unitType.craw || ((AICraw)localAI).state == AICraw.State.wandering )
            {
                // Resets the "Decision made" parameter of the Animator
                animator.SetBool("Decision made", false);
            }
        }
    }

}
