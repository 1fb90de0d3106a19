using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base AI: the unit walks forward one cell at a time. The decision tree calls DecideAction and, when the
/// cell ahead cannot be entered, peeks to the sides and back (PongoDecisionTree_TryDirection); the action
/// tree moves the unit while "Walking" is set.
/// </summary>
public class UnitAI : MonoBehaviour
{
    public Unit unit;
    public Animator actionTree;
    public Animator decisionTree;

    void Awake()
    {
        unit = GetComponent<Unit>();
    }

    public virtual bool Passable(TerrainBlock terrainBlock)
    {
        return !terrainBlock.obstacle;
    }

    /// <summary>
    /// Walks into the next cell when it is passable; otherwise no decision is made and the decision tree
    /// tries to turn.
    /// </summary>
    public virtual void DecideAction()
    {
        TerrainBlock destinationBlock = unit.getBlock(1, Util.relativeDirection.foward);
        if (destinationBlock != null && !unit.outOfGame && destinationBlock.Passable(new List<Unit.unitType>(), unit))
        {
            unit.movementController.destination = destinationBlock;
            actionTree.SetBool("Walking", true);
            unit.movementController.LeavePosition();
            decisionTree.SetBool("Decision made", true);
        }
    }

    /// <summary>
    /// Each arrival asks for a new look around (a chasing craw's decision tree waits for it).
    /// </summary>
    public virtual void Arrive()
    {
        decisionTree.SetBool("Checking", true);
    }

    /// <summary>
    /// Ends the current decision: no peeking, and no new decision until the current move is over.
    /// </summary>
    public virtual void Stop()
    {
        unit.unitAppearance.StopAllCoroutines();
        decisionTree.SetBool("Decision made", true);
    }

    public virtual void Reset()
    {
        StopAllCoroutines();
        actionTree.Rebind();
        decisionTree.Rebind();
    }

    public virtual void Die()
    {
        unit.unitAppearance.StopAllCoroutines();
        actionTree.SetBool("Walking", false);
    }

    public IEnumerator WaitAndRelease(float time)
    {
        yield return new WaitForSeconds(time);
        unit.Release();
    }
}
