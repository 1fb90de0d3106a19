/*
 * Sets Direction to 0 or 1 at random on entry, since Range's int maximum is exclusive.
 */
using UnityEngine;
using DG.Tweening;
using Hellmade.Sound;

public class RandomDirection : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("Direction", Random.Range(0,2));
    }
}
