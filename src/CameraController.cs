/*
 * Forwards screen-shake requests to the camera's animator as a Fall trigger.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public Animator animator;

	public void ScreenshakeDown()
	{
		animator.SetTrigger ("Fall");
	}

}
