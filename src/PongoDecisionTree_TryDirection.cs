/*
 * On entry, looks up the parent's UnitAI and starts PeekAtDirection on the unit's appearance
 * component with directionToTry, handing it this behaviour and the animator.
 */
using UnityEngine;
using DG.Tweening;

public class PongoDecisionTree_TryDirection : StateMachineBehaviour {

    public UnitAI localAI;
    public string boolToMark;
    public Util.relativeDirection directionToTry;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        localAI = animator.transform.parent.GetComponent<UnitAI>();
        localAI.unit.unitAppearance.StartCoroutine(localAI.unit.unitAppearance.PeekAtDirection( directionToTry, this, animator));
    }
}
