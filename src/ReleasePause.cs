/*
 * On entry, starts the unit AI's WaitAndRelease coroutine with the animator's PausedTime float
 * parameter as its argument.
 */
using UnityEngine;

public class ReleasePause : StateMachineBehaviour {
    Unit unit;


    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        unit = animator.transform.parent.GetComponent<Unit>();
        unit.AI.StartCoroutine( unit.AI.WaitAndRelease( animator.GetFloat("PausedTime")));
    }

}
