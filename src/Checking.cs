/*
 * Entering this animator state runs no logic; the handler returns at once.
 */
using UnityEngine;
using DG.Tweening;
using Hellmade.Sound;

public class Checking : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {      
        return;
    }
}
