/*
 * Moves a craw unit toward its destination block each time Move is called. The step length comes
 * from GetSpeed, or from the jump curves during a strike. On entering the block it presses the
 * tile and runs its enter action. On exact arrival it ends the jump and calls ArriveAtPosition. If
 * the AI has just eaten, it shakes the camera, shows the eating sprite, pauses, and may end the
 * match as lost. When the unit is idle or has no destination, a wandering craw has "Decision made"
 * cleared so it decides again.
 */
using UnityEngine;

public class CrawMovementController: UnitMovementController {
	public float runningSpeed;

	/// <summary>
	/// Walking speed while wandering, running speed while chasing, scaled by the current block's
	/// speedModifier when there is one.
	/// </summary>
	public override float GetSpeed() {
		float speed = 0.0f;

		if (((AICraw)unit.AI).state == AICraw.State.wandering) {
			speed = walkingSpeed;
		} else {
			speed = runningSpeed;
		}
		if (unit.terrainBlock != null) {
			speed *= unit.terrainBlock.speedModifier;
		}
		return speed;
	}

	public override void Move() {
		if (unit != null) {
			if (destination != null) {
				// Steps only while away from the destination, "Walking" is set and "Pressed" is
				// not.
				if ((unit.transform.position.x != destination.transform.position.x || unit.transform.position.y != destination.transform.position.y)
					&& unit.AI.actionTree.GetBool ("Walking") && !unit.AI.actionTree.GetBool ("Pressed")) {

					if (!jumping) {
						// GetSpeed is used directly as the step length for each call.
						unit.transform.position = Vector2.MoveTowards (unit.transform.position, destination.transform.position, GetSpeed());
					} else {
						// Moves follow one axis, so one difference is zero. With the destination
						// 0.25 units away, normalizedDistance is 0.75. The curves then set the hop
						// height (up to 0.5), a horizontal squash of up to 25% and an alpha drop
						// of up to 75%.
						float normalizedDistance =  1.0f - Mathf.Abs(unit.transform.position.x - destination.transform.position.x + (unit.transform.position.y - destination.transform.position.y));
						unit.transform.position = Vector2.MoveTowards (unit.transform.position, destination.transform.position, 
							minSpeed + jumpSpeedCurve.Evaluate(normalizedDistance) * maxSpeed);
				
						unit.unitAppearance.spriteRenderer.transform.parent.localPosition = new Vector3 (0.0f, 0.5f * jumpCurve.Evaluate (normalizedDistance), 0.0f);
						unit.unitAppearance.spriteLayers[0].transform.localScale = new Vector3(1.0f - 0.25f * jumpCurve.Evaluate (normalizedDistance), 1.0f, 1.0f);
						unit.unitAppearance.spriteLayers [0].color = new Color (unit.unitAppearance.spriteLayers[0].color.r, unit.unitAppearance.spriteLayers[0].color.g, unit.unitAppearance.spriteLayers[0].color.b, 1.0f - jumpCurve.Evaluate (normalizedDistance) * 0.75f);
					}

					// The unit counts as on the new block as soon as it is inside, before it
					// reaches the exact center.
					if (destination.UnitInside (unit, true)) {

						destination.terrainBlockAppearance.Press ();

						if (destination.effectOnEnter) {
							destination.localTerrainAction (destination);
						}
						unit.terrainBlock = destination;
					}
				} else if (unit.transform.position.x == destination.transform.position.x && unit.transform.position.y == destination.transform.position.y) {

					SetJumping (false);
					unit.unitAppearance.striking = false;

					ArriveAtPosition (previousPosition, true, false);

					// hasEaten is consumed here, so the eating effects play once per kill.
					if (((AICraw)unit.AI).hasEaten) {
						MatchManager.Instance.cameraController.ScreenshakeDown ();
						unit.unitAppearance.SetEatingSprite ();
						((AICraw)unit.AI).hasEaten = false;
						unit.Pause (0.5f);

						// Lose is called only once, and only after at least one unit has been
						// lost.
						if (!MatchManager.Instance.lost) {
							if (MatchManager.unitsLost > 0) {
								MatchManager.Instance.Lose ();

							}
						}
					}
				} else {
					if (!unit.AI.actionTree.GetBool ("Walking")) {
						if (!unit.outOfGame) {
							if (((AICraw)unit.AI).state == AICraw.State.wandering) {
								unit.AI.decisionTree.SetBool ("Decision made", false);
							}
						}
					}
				}
			} else {
				if (!unit.outOfGame) {
					if (((AICraw)unit.AI).state == AICraw.State.wandering) {
						unit.AI.decisionTree.SetBool ("Decision made", false);
					}
				}
				unit.AI.actionTree.SetBool ("Walking", false);
				unit.unitAppearance.Stop ();
			}

		} else {
			Debug.Log ("Não é possível mover uma Unit nula");
		}
	}
}
