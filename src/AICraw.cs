/*
 * Runs a predator unit that either wanders or chases prey. DecideAction calls CheckSurroundings,
 * which looks up to sightDistance blocks out in four relative directions. When it sees a unit
 * whose type is in diet, it stores that block and direction and switches to chasing. StartHunt
 * then steps one block toward the prey through TryToMove, which can strike and kill what stands
 * there. The kill sets hasEaten, which CrawMovementController reads on arrival. While wandering,
 * the base UnitAI picks moves, and Passable keeps the craw off hazards. In debug mode the sight
 * array holds markers, and its last element is kept for the next-step marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class AICraw : UnitAI{
	
	public State state;
	public Vector2 targetPosition;
	public Util.direction targetDirection;
	public TerrainBlock targetTerrainBlock;
	public int sightDistance;
	public List<Unit.unitType> diet;

	public GameObject targetPositionGraphics;
	public GameObject[] sight;
	public bool hasEaten;

	public int lookCount;
	public bool debug;
	/// <summary>
	/// Saved at the start of each scan so StartHunt can tell a fresh switch from wandering to
	/// chasing.
	/// </summary>
	private State previousState;

	public enum State {
		wandering,
		chasing
	}

	/// <summary>
	/// Returns true only when a move was started. The unitEntering == unit test lets the craw enter
	/// a block it has already claimed.
	/// </summary>
	public bool TryToMove(TerrainBlock destinationBlock) {

		if (destinationBlock != null) {

			if (destinationBlock.Passable (diet, unit) || destinationBlock.unitEntering == unit) {
				if (!unit.outOfGame) {

					// Rechecking with an empty diet separates blocks that are open outright from
					// blocks only the diet lets through. In the second case a valid occupant or
					// leaving unit is struck and killed.
					if (!destinationBlock.Passable (new List<Unit.unitType>(), unit)) {
						if (Util.isValidUnit(destinationBlock.unit) || Util.isValidUnit(destinationBlock.unitLeaving)) {
							unit.movementController.SetJumping (true);
							unit.unitAppearance.StartCoroutine (unit.unitAppearance.Strike ());
							KillPongo (destinationBlock);
						} 

					}

					unit.unitAppearance.LookAtDirection (targetDirection);
					unit.movementController.destination = destinationBlock;
					actionTree.SetBool ("Walking", true);
					unit.ChangeDirection (targetDirection);
					unit.movementController.LeavePosition ();

					if (state == State.chasing) {
						AudioManager.Instance.PlaySound ("Craw_hunt");
					}

					return true;
				}
			}
		}

		return false;

	}

	/// <summary>
	/// While chasing, only obstacles block the way. While wandering, death blocks, shatter in state
	/// 3, spike in state 1 and squareHole in state 0 are also refused. Goal blocks are refused in
	/// every state.
	/// </summary>
	public override bool Passable(TerrainBlock terrainBlock) {

		bool defaultOption = !terrainBlock.obstacle;

		switch (state) {
		case State.chasing:
		
			break;
		case State.wandering:
			if (terrainBlock.type == TerrainBlock.terrainType.death || (terrainBlock.type == TerrainBlock.terrainType.shatter && terrainBlock.state == 3)
				|| (terrainBlock.type == TerrainBlock.terrainType.spike && terrainBlock.state == 1) || (terrainBlock.type == TerrainBlock.terrainType.squareHole && terrainBlock.state == 0)) {
				defaultOption = false;
			}
			break;
		default:
			break;


		}

		if (terrainBlock.type == TerrainBlock.terrainType.goal) {
			defaultOption = false;
		}

		return defaultOption;

	}

	public void CheckSurroundings(){

		previousState = state;

		int surroundingIndex = 0;

		// i walks the four relative directions and j the distance. With sightDistance 3, at most
		// 12 blocks are examined. A sighting sets i to 5 and breaks, which ends both loops.
		for (int i = 0; i < 4; i++) {

			for (int j = 1; j < sightDistance + 1; j++) {
				TerrainBlock terrainBlock = unit.getBlock (j, (Util.relativeDirection)(i%4));

				if (terrainBlock != null) {



					// Obstacles and frozen blocks cut off the line of sight for the rest of that
					// direction.
					if (terrainBlock.obstacle || terrainBlock.frozen) {
						break;
					} 
					if (debug) {
						if (surroundingIndex < sight.Length) {
							
							sight [surroundingIndex].transform.parent = terrainBlock.transform;
							sight [surroundingIndex].transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
							sight [surroundingIndex].SetActive (true);
							sight [surroundingIndex].name = "--";
							SightDebug sightDebug = sight [surroundingIndex].GetComponent<SightDebug> ();
							sightDebug.direction = Util.RelativeToAbsolute (unit.currentDirection, (Util.relativeDirection)(i % 4));
							sightDebug.distance = j;
							sightDebug.lookID = lookCount;
						}
					}

					// Counts the blocks seen, so the cleanup loop below knows which debug markers
					// were not used.
					surroundingIndex ++;


					// A unit entering counts only if UnitInside(…, true) holds, a leaving unit
					// only if UnitInside(…, false) holds, and a unit standing on the block always
					// counts.
					Unit otherUnit = terrainBlock.unitEntering;

					if (Util.isValidUnit(otherUnit)) {

						if (diet.Contains(otherUnit.type) && terrainBlock.UnitInside (otherUnit, true)) {
							targetPosition = terrainBlock.position;
							targetTerrainBlock = terrainBlock;
							targetDirection = Util.RelativeToAbsolute (unit.currentDirection, (Util.relativeDirection)(i % 4));
							state = State.chasing;
							i = 5;
							break;
						}
					} 

					otherUnit = terrainBlock.unit;
					if (Util.isValidUnit(otherUnit)) {

						if (diet.Contains(otherUnit.type)) {
							targetPosition = terrainBlock.position;
							targetTerrainBlock = terrainBlock;
							targetDirection = Util.RelativeToAbsolute (unit.currentDirection, (Util.relativeDirection)(i % 4));
							state = State.chasing;
							i = 5;
							break;
						}

					} 

					otherUnit = terrainBlock.unitLeaving;
					if (Util.isValidUnit(otherUnit)) {

						if (diet.Contains(otherUnit.type) && terrainBlock.UnitInside (otherUnit, false)) {
							targetPosition = terrainBlock.position;
							targetTerrainBlock = terrainBlock;
							targetDirection = Util.RelativeToAbsolute (unit.currentDirection, (Util.relativeDirection)(i % 4));
							state = State.chasing;
							i = 5;
							break;
						}
					} 

				}
			}
		}

		// Hides the unused markers from surroundingIndex onward but stops before the last element,
		// which belongs to StartHunt.
		for (int i = (int)surroundingIndex; i < sight.Length - 1; i++) {
			sight [i].SetActive (false);
			sight [i].name += "off";
		}

		// State is never reset to wandering here. A craw that was already chasing and sees nothing
		// new hunts on toward its old targetDirection.
		if (state == State.chasing) {
			StartHunt ();
		} 

		lookCount++;
	}

	/// <summary>
	/// The "Checking" flag is raised only for the length of the scan. The base decision runs only
	/// when no prey was found.
	/// </summary>
	public override void DecideAction(){

		decisionTree.SetBool ("Checking", true);
		CheckSurroundings ();
		if (state == State.wandering) {
			base.DecideAction ();
		}
		decisionTree.SetBool ("Checking", false);
	}

	public override void Reset(){

		// hasEaten is cleared before base.Reset runs. StopHunt then hides the target graphic and
		// the last marker, and the loop below hides the rest.
		hasEaten = false;
		base.Reset ();
		lookCount = 0;
		StopHunt ();


		targetPositionGraphics.transform.parent = transform.parent;
		for (int i = 0; i < sight.Length - 1; i++) {
			sight [i].SetActive (false);
			sight [i].name += "2ma2";
		}
	}

	/// <summary>
	/// Looks at the single block toward targetDirection. If the diet lets it through, the craw
	/// moves there. Otherwise, a unit entering or leaving that block is pushed back or forward,
	/// unless it is another chasing craw, and the hunt is retried. If nothing else works, the hunt
	/// stops.
	/// </summary>
	public void StartHunt(){
		TerrainBlock nextBlock = unit.getBlock (1, targetDirection);
		if (nextBlock != null && nextBlock.Passable (diet, unit)) {
			decisionTree.SetBool ("Hunting", true);

			if (debug) {
				sight [sight.Length - 1].transform.parent = nextBlock.transform;
				sight [sight.Length - 1].transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				sight [sight.Length - 1].SetActive (true);
				sight [sight.Length - 1].name = "Here";
				sight [sight.Length - 1].GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				targetPositionGraphics.transform.parent = targetTerrainBlock.transform;
				targetPositionGraphics.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				targetPositionGraphics.SetActive (true);
			}

			state = State.chasing;

			unit.unitAppearance.SetHunting (true);
			unit.unitAppearance.UpdateSprite ();
			unit.unitAppearance.LookAtDirection (targetDirection);
			// If the move cannot start, for example because the unit is out of the game, the hunt
			// is dropped at once.
			bool canHunt = TryToMove (nextBlock);
			if (!canHunt) {
				StopHunt ();
				print("Cant move");
			}
		} else {
			if (nextBlock != null) {
				if (nextBlock.position == targetPosition) {
					StopHunt ();
				}
				if (Passable(nextBlock)) {
					bool hit = false;
					if (Util.isValidUnit(nextBlock.unitEntering)) {
						// Chasing craws are not pushed, so two hunters do not shove each other.
						if (nextBlock.unitEntering.type != Unit.unitType.craw || ((AICraw)nextBlock.unitEntering.AI).state != State.chasing) {
							nextBlock.unitEntering.movementController.PushBack ();
							hit = true;
						}
					}
					if (Util.isValidUnit(nextBlock.unitLeaving)) {
						if (nextBlock.unitLeaving.type != Unit.unitType.craw || ((AICraw)nextBlock.unitLeaving.AI).state != State.chasing) {
							nextBlock.unitLeaving.movementController.PushFoward ();
							hit = true;
						}
					}
					if (hit) {
						StartHunt ();
						return;
					}
				}
			}
			// Reached only when no retried hunt took over, so the chasing state is cleared here.
			StopHunt ();
		}

		// The exclamation effect and the half-second pause play only on the switch into chasing,
		// and only while no kill is pending.
		if (state == State.chasing && previousState == State.wandering && !hasEaten) {

			AudioManager.Instance.PlaySound ("172660_boing-jump-raw-aif-7967");

			EffectManager.Instance.SetEffect (EffectManager.effectName.exclamation, transform.position, unit.unitAppearance.spriteRenderer.sortingOrder + 1);
			unit.Pause (0.5f);
		}
	}

	public override void Arrive(){
		if (state == State.chasing) {
			// Ends the hunt when the unit's grid position matches the stored target exactly.
			if (unit.position.x == targetPosition.x && unit.position.y == targetPosition.y) {
				StopHunt ();
			}
		}
		base.Arrive ();
	}

	/// <summary>
	/// Puts every hunting-related flag, sprite and marker back to the wandering look, and also
	/// clears "Checking".
	/// </summary>
	public void StopHunt(){
		state = State.wandering;
		decisionTree.SetBool ("Hunting", false);

		unit.unitAppearance.SetHunting (false);
		unit.unitAppearance.UpdateSprite ();

		targetPositionGraphics.SetActive (false);
		sight [sight.Length - 1].SetActive (false);

		decisionTree.SetBool ("Checking", false);

	}

	public void KillPongo(TerrainBlock terrainBlock){
		// The pause is stopped before the kill. hasEaten stays set until the movement controller
		// handles the arrival.
		unit.StopPause ();
		TerrainBlockActions.KillUnit (terrainBlock, Util.CauseOfDeath.eaten, diet);
		hasEaten = true;
	}

	public override void Die(){

		// Unlike Reset, this loop also hides the last marker.
		if (debug) {
			targetPositionGraphics.SetActive (false);
			for (int i = 0; i < sight.Length; i++) {
				sight [i].SetActive (false);

			}
		}
		decisionTree.SetBool ("Hunting", false);

		base.Die ();

	}

	public override void Stop(){
		base.Stop ();
		StopHunt ();
	}

}
