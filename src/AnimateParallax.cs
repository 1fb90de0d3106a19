/*
 * Moves and spins the object by fixed amounts every frame, without scaling by frame time.
 */
using UnityEngine;

public class AnimateParallax : MonoBehaviour {

	public float speed;
	public float rotationSpeed;

	void Update()
	{
		transform.Translate (speed, 0f, 0f);
		transform.Rotate (0f, 0f, rotationSpeed);
	}
}
