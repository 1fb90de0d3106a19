/*
 * On each update of this state, checks the board cell under the unit and calls Release on the unit
 * once that cell is not pressed.
 */
using UnityEngine;

public class AutoRelease : StateMachineBehaviour {

    UnitAI localAI;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        localAI = animator.transform.parent.GetComponent<UnitAI>();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        // Float position is truncated to index the board grid, e.g. (2.7, 1.0) reads cell [2,1].
        if (!BoardManager.board[(int)localAI.unit.position.x, (int)localAI.unit.position.y].pressed)
        {
            localAI.unit.Release();
        }
    }
}
