/*
 * Moves a board Unit one tile at a time toward a destination tile, and resolves pushes between
 * units moving along the same line. LeavePosition starts a step: it remembers the tile being left,
 * frees it, claims destination.unitEntering, pushes back any other unit already entering that
 * tile, and starts a jump on goal tiles. Move, or BeingPushed for pushed units, advances the
 * position with MoveTowards. When the position equals the destination, ArriveAtPosition settles
 * the unit on its new tile, clears destination and applies fire deaths. Pushable checks
 * recursively whether the chain of units ahead can move and stores the direction in pushFoward.
 * BeingPushed later reads that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UnitMovementController : MonoBehaviour
{
    public Unit unit;
    /// <summary>
    /// Tile the unit was on before previousPosition; each LeavePosition shifts previousPosition
    /// into it.
    /// </summary>
    public TerrainBlock previousPreviousPosition;
    public TerrainBlock previousPosition;
    /// <summary>
    /// Target tile of the current step; null means the unit is idle, and ArriveAtPosition resets it
    /// to null.
    /// </summary>
    public TerrainBlock destination;
    public AnimationCurve jumpCurve;
    public AnimationCurve jumpSpeedCurve;
    public float walkingSpeed;
    public float minSpeed;
    public float maxSpeed;
    public bool beingPushed;
    public bool jumping;
    private bool pushFoward;

    /// <summary>
    /// Returns a distance per call, not per second, because the result goes straight into
    /// MoveTowards without Time.deltaTime. For example, walkingSpeed 0.1 on a tile with modifier
    /// 0.5 moves 0.05 per call.
    /// </summary>
    public virtual float GetSpeed(){
        float speed = walkingSpeed;
        if(unit.terrainBlock != null){
            speed *= unit.terrainBlock.speedModifier;
        }
        return speed;
    }
    private void Awake(){
        unit = GetComponent<Unit>();
        // With walkingSpeed 0.1, minSpeed is 0.05 and maxSpeed is 0.15. A jump step is minSpeed
        // plus curve times maxSpeed, so at a curve value of 1 it reaches 0.2, which is twice
        // walkingSpeed.
        minSpeed = walkingSpeed/ 2;
        maxSpeed = walkingSpeed * 2 - minSpeed;
        // Runs after GetComponent because SetJumping calls into unit.
        SetJumping(false);
    }

    /// <summary>
    /// Clears the path memory and jump state so the unit starts with no step in progress.
    /// </summary>
    public void Reset(){
        SetJumping(false);
        previousPosition = null;
        previousPreviousPosition = null;
        destination = null;
    }
    public virtual void Move(){
        if(unit != null){
            if(destination != null){                
                // Exact float comparison works because MoveTowards returns the target itself once
                // the remaining distance is within one step.
                if(unit.transform.position.x != destination.transform.position.x 
                    || unit.transform.position.y != destination.transform.position.y){
                    // While Walking is still set but Pressed is also set, none of the branches
                    // below runs and the unit holds its place.
                    if(unit.AI.actionTree.GetBool("Walking") && !unit.AI.actionTree.GetBool("Pressed")){
                        
                        if(!jumping){
                            unit.transform.position = Vector2.MoveTowards(unit.transform.position, destination.transform.position, GetSpeed());
                        }else{
                            // For a step along one axis, this is 1 minus the remaining distance:
                            // with 0.25 left it is 0.75, and it reaches 1 on landing. That value
                            // drives both the speed curve and the jump curve.
                            float lerpValue = 1 - Mathf.Abs(unit.transform.position.x - destination.transform.position.x + unit.transform.position.y - destination.transform.position.y);
                            unit.transform.position = Vector2.MoveTowards(unit.transform.position, 
                                destination.transform.position, 
                                minSpeed + (jumpSpeedCurve.Evaluate(lerpValue) * maxSpeed));
                            // Lifts the sprite's parent by up to half a unit, while sprite layer 0
                            // narrows by up to 25% and fades by up to 75% as the jump curve rises.
                            unit.unitAppearance.spriteRenderer.transform.parent.localPosition = new Vector3(0f, 0.5f * jumpCurve.Evaluate(lerpValue), 0f);
                            unit.unitAppearance.spriteLayers[0].transform.localScale = new Vector3(1 - 0.25f * jumpCurve.Evaluate(lerpValue), 1f, 1f);
                            unit.unitAppearance.spriteLayers[0].color = new Color(unit.unitAppearance.spriteLayers[0].color.r, unit.unitAppearance.spriteLayers[0].color.g, unit.unitAppearance.spriteLayers[0].color.b, 1 - jumpCurve.Evaluate(lerpValue) * 0.75f);
                        }
                        
                        // On each call where the destination reports the unit inside, the tile is
                        // pressed and its enter action runs if enabled. unit.terrainBlock also
                        // switches, so GetSpeed uses the new tile's modifier from then on.
                        if(destination.UnitInside(unit, true)){
                            destination.terrainBlockAppearance.Press();
                            if(destination.effectOnEnter){
                                destination.localTerrainAction.Invoke(destination);
                            }
                            unit.terrainBlock = destination;
                        }       
                    }else if(unit.transform.position.x == destination.transform.position.x 
                            && unit.transform.position.y == destination.transform.position.y){
                        ArriveAtPosition(previousPosition, true, false);
                    }else if(!unit.AI.actionTree.GetBool("Walking") && !unit.outOfGame){
                        unit.AI.decisionTree.SetBool("Decision made", false);
                    }
                }else if(unit.transform.position.x == destination.transform.position.x 
                        && unit.transform.position.y == destination.transform.position.y){
                    // Reached the tile: previousPosition is passed as the origin so that its
                    // unitLeaving slot is cleared.
                    ArriveAtPosition(previousPosition, true, false);
                }else if(!unit.AI.actionTree.GetBool("Walking") && !unit.outOfGame){
                    unit.AI.decisionTree.SetBool("Decision made", false);
                }
            }else{
                // With no destination, an in-game unit's AI is told to decide again, and walking
                // stops in both the action tree and the animation.
                if(!unit.outOfGame){
                    unit.AI.decisionTree.SetBool("Decision made", false);
                }
                unit.AI.actionTree.SetBool("Walking", false);
                unit.unitAppearance.Stop();
            }
        }else{
            Debug.Log("Não é possível mover uma Unit nula");
        }
    }

    /// <summary>
    /// Mirrors Move but ignores the Walking flag and jumping. On arrival it passes !pushFoward as
    /// pushedBack, a value left by the most recent Pushable call.
    /// </summary>
    public void BeingPushed(){
        if(unit != null){
            if(destination != null){
                if(unit.transform.position.x != destination.transform.position.x 
                    || unit.transform.position.y != destination.transform.position.y){
                    if(!unit.AI.actionTree.GetBool("Pressed")){
                        unit.transform.position = Vector2.MoveTowards(unit.transform.position, destination.transform.position, GetSpeed());
                            
                        if(destination.UnitInside(unit, true)){
                            destination.terrainBlockAppearance.Press();
                            if(destination.effectOnEnter){
                                destination.localTerrainAction.Invoke(destination);
                            }
                            unit.terrainBlock = destination;
                        }        
                    }else if(unit.transform.position.x == destination.transform.position.x 
                            && unit.transform.position.y == destination.transform.position.y){
                        unit.Pause(0.5f);
                        ArriveAtPosition(previousPosition, true, !pushFoward);
                        EffectManager.Instance.SetEffect(EffectManager.effectName.impact, transform.position, unit.unitAppearance.spriteRenderer.sortingOrder);
                    }else if(!unit.AI.actionTree.GetBool("Walking") && !unit.outOfGame){
                        unit.AI.decisionTree.SetBool("Decision made", false);
                    }
                }else if(unit.transform.position.x == destination.transform.position.x 
                        && unit.transform.position.y == destination.transform.position.y){
                    // Reached the end of the push; a backward push is reported to the tile as
                    // pushedBack.
                    ArriveAtPosition(previousPosition, true, !pushFoward);
                }else if(!unit.AI.actionTree.GetBool("Walking") && !unit.outOfGame){
                    unit.AI.decisionTree.SetBool("Decision made", false);
                }
            }else if(!unit.outOfGame){
                print("out of push");
                unit.Pause(0.5f);
            }
        }else{
            Debug.Log("Não é possível mover uma Unit nula");
        }
    }

    /// <summary>
    /// Callers must set destination before calling. unit.position must still be the tile being
    /// left, because previousPosition is read from the board before UnitLeave frees it.
    /// </summary>
    public void LeavePosition(){
        unit.unitAppearance.Walk();
        previousPreviousPosition = previousPosition;
        previousPosition = BoardManager.board[(int)unit.position.x, (int)unit.position.y];
        BoardManager.board[(int)unit.position.x, (int)unit.position.y].UnitLeave();
        TerrainBlock terrainHolder = destination;
        // Another unit already entering the same tile is pushed back, and this unit then takes the
        // unitEntering slot.
        if(Util.isValidUnit(destination.unitEntering) && destination.unitEntering != unit){
            destination.unitEntering.movementController.PushBack();
        }
        // If the push cascade left this unit's destination null, the value saved in terrainHolder
        // is restored.
        if(destination == null){
            destination = terrainHolder;
        }
        destination.unitEntering = unit;
        // Moving up a row adjusts depth now to the destination row; moving down waits for
        // ArriveAtPosition to adjust it.
        if(destination.position.y < unit.position.y){
            unit.unitAppearance.AdjustDepth((int)destination.position.y);
        }
        if(destination.type == TerrainBlock.terrainType.goal){
            AudioManager.Instance.PlaySound("Yipee1");
            // SetJumping also makes the unit immune to interaction for the jump, and Move switches
            // to the jump arc.
            SetJumping(true);
            unit.unitAppearance.animator.SetBool("Jumping", true);
        }
        StartCoroutine(waitAndShowLittleDust());
    }

    public IEnumerator waitAndShowDust(){
        yield return new WaitForSeconds(0.2f);
        ShowDust(unit.currentDirection);
    }
    /// <summary>
    /// The direction argument only orients the effect. The sorting offset uses the unit's current
    /// direction, adding Util.LineLength() when it faces left, and draws one above layer 0.
    /// </summary>
    private void ShowDust(Util.direction direction){
        int order = unit.unitAppearance.spriteLayers[0].sortingOrder;
        if(unit.currentDirection == Util.direction.left){
            order += Util.LineLength();
        }
        EffectManager.Instance.SetEffect(EffectManager.effectName.dust, transform.position, order + 1, direction);
    }

    public IEnumerator waitAndShowLittleDust(){
        yield return new WaitForSeconds(0.2f);
        ShowLittleDust(unit.currentDirection);
    }
    private void ShowLittleDust(Util.direction direction){
        int order = unit.unitAppearance.spriteLayers[0].sortingOrder;
        if(unit.currentDirection == Util.direction.left){
            order += Util.LineLength();
        }
        EffectManager.Instance.SetEffect(EffectManager.effectName.littleDust, transform.position, order + 1, direction);
    }
    /// <summary>
    /// A fire unit kills on the tile it lands on; otherwise KillUnit runs once for each fire unit
    /// already inside.
    /// </summary>
    private void BurnUnits(TerrainBlock t){
        if(unit.type == Unit.unitType.firePongo){
            TerrainBlockActions.KillUnit(t, Util.CauseOfDeath.fire);
        }else{
            List<Unit>units = t.UnitsInside();
            for(int i = 0; i < units.Count; i++){
                if(units[i].type == Unit.unitType.firePongo){
                    TerrainBlockActions.KillUnit(t, Util.CauseOfDeath.fire);
                }
            }
        }
    }

    /// <summary>
    /// origin is the tile the step came from. A forward arrival frees its unitLeaving slot, and a
    /// reversal frees its unitEntering slot.
    /// </summary>
    public void ArriveAtPosition(TerrainBlock origin, bool foward, bool pushedBack){
        if(foward){
            origin.unitLeaving = null;
        }else{
            origin.unitEntering = null;
        }
        
        // Must run before the board lookup so that unitTerrain is the new tile and not the old
        // one.
        unit.UpdatePosition(); 
        unit.unitAppearance.AdjustDepth((int)unit.position.y);
        TerrainBlock unitTerrain = BoardManager.board[(int)unit.position.x, (int)unit.position.y];
        origin.terrainBlockAppearance.Release();
        // Cleared before the AI is notified, so the next Move or BeingPushed call takes the idle
        // branch.
        destination = null;
        unit.AI.Arrive();
        unit.unitAppearance.Stop();
        unitTerrain.SetUnit(unit, pushedBack);
        BurnUnits(unitTerrain);
    }

    /// <summary>
    /// Reverses the step from destination back to previousPosition, and the dust faces opposite to
    /// the unit's direction.
    /// </summary>
    public void PushBack(){        
        Push(destination, previousPosition, false);
        
        ShowDust(Util.Invert(unit.currentDirection));
        unit.Push(false);
    }
    /// <summary>
    /// Continues the interrupted step from previousPosition onward to destination.
    /// </summary>
    public void PushFoward(){
        Push(previousPosition, destination, true);
        ShowDust(unit.currentDirection);        
        unit.Push(true);
    }
    /// <summary>
    /// Frees this unit's slot on the origin, then pushes any other unit leaving the target forward
    /// and any unit entering it back. Each unit is pushed in its own direction of travel. The AI is
    /// then stopped, and destination points at the target.
    /// </summary>
    private void Push(TerrainBlock pushOrigin, TerrainBlock pushDestination, bool foward){
        if(foward){
            pushOrigin.unitLeaving = null;
        }else{
            pushOrigin.unitEntering = null;
        }
        
        if(pushOrigin.unit == unit){
            pushOrigin.unit = null;
        }
        
        if(Util.isValidUnit(pushDestination.unitLeaving) && pushDestination.unitLeaving != unit){
            pushDestination.unitLeaving.movementController.PushFoward();
        }if(Util.isValidUnit(pushDestination.unitEntering) && pushDestination.unitEntering != unit){
            pushDestination.unitEntering.movementController.PushBack();
        }
        unit.AI.Stop();
        destination = pushDestination;
    }
    /// <summary>
    /// A forward push needs distinct previous and destination tiles, and a backward push needs a
    /// destination. The tile test itself is done by the private overload.
    /// </summary>
    public bool Pushable(bool foward){
        if(foward){
            if(previousPosition != destination){
                return Pushable(previousPosition, destination, foward);
            }else{
                return false;
            }
        }else{
            if(destination == null){
                return false;
            }else{
                return Pushable(destination, previousPosition, foward);
            }
        }
    }

    private bool Pushable(TerrainBlock pushOrigin, TerrainBlock pushDestination, bool foward){
        // Stored before any check, so even a refused push overwrites the direction that
        // BeingPushed will later use.
        pushFoward = foward;
        if(unit.immuneToPush){
            return false;
        }
        // The target must exist, must not be pressed, and must hold no other unit.
        if(pushOrigin != null 
        && pushDestination != null
        && !pushDestination.pressed 
        && HasUnitsOtherThanThis(pushDestination.UnitsInside()) == 0){
            // Checks recurse along the chain. For example, if A pushes B back into a tile that C
            // is entering, B is pushable only if C can be pushed back as well.
            if(Util.isValidUnit(pushDestination.unitEntering) && pushDestination.unitEntering.movementController != this && !pushDestination.unitEntering.movementController.Pushable(false)){
                return false;
            }
            if(Util.isValidUnit(pushDestination.unitLeaving) && pushDestination.unitLeaving.movementController != this){
                if(!pushDestination.unitLeaving.movementController.Pushable(true)){
                    print("Has an unit leaving, " + pushDestination.unitLeaving.gameObject.name + "  that is not this one and not pushable");
                    return false;
                }
            }
        }else{
            // Diagnostic output only; the push is refused in every case that reaches this branch.
            print("Origin: " + (pushOrigin != null) + ", Destination: " + (pushDestination != null) + "Not pressed: " + (pushDestination != null && !pushDestination.pressed) + ", Units inside: " + (pushDestination != null && pushDestination.UnitsInside().Count == 0));
            if(pushDestination != null && HasUnitsOtherThanThis(pushDestination.UnitsInside()) > 0){
                if(pushDestination.unit != null){
                    print("unit: " + pushDestination.unit.gameObject.name);
                }else{
                    print("unit: null");
                }
                if(pushDestination.unitEntering != null){
                    print("unitEntering: " + pushDestination.unitEntering.gameObject.name);
                }else{
                    print("unitEntering: null");
                }
                if(pushDestination.unitLeaving != null){
                    print("unitLeaving: " + pushDestination.unitLeaving.gameObject.name);
                }else{
                    print("unitLeaving: null");
                }
            }
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Counts every unit except this one, but this unit also counts while beingPushed. A list
    /// holding this unit (being pushed) and one other unit gives 2.
    /// </summary>
    private int HasUnitsOtherThanThis(List<Unit> units){
        int count = 0;
        for(int i = 0; i < units.Count; i++){
            if(units[i] != unit || units[i].movementController.beingPushed){
                count ++;
            }
        }
        return count;
    }

    /// <summary>
    /// The jumping flag also sets interaction immunity, so the two always change together.
    /// </summary>
    public void SetJumping(bool state){
        jumping = state;
        unit.SetImmuneToInteraction(state);
    }
}
