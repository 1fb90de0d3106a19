/*
 * On entry, gets the UnitAppearance on the animator's parent and switches it to its pushed sprite.
 */
using UnityEngine;

public class PushedSprite : StateMachineBehaviour {

    UnitAppearance unitAppearance;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        unitAppearance = animator.transform.parent.GetComponent<UnitAppearance>();
        unitAppearance.SetPushedSprite();
    }
}
