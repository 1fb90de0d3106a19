/*
 * Logs a message each time the object is enabled or disabled.
 */
using UnityEngine;

public class EnableDisable : MonoBehaviour {

	void OnEnable()
	{
		print("Enable");
	}

	void OnDisable()
	{
		print("Disable");
	}
}
