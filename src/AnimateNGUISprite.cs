/*
 * Plays a numbered sprite sequence once on an NGUI sprite, then hides its object.
 */
using UnityEngine;
using System.Collections;

public class AnimateNGUISprite : MonoBehaviour {

	public UISprite sprite;

	public string spriteName;
	public int frameStart;
	public int frameEnding;
	public float timePerFrame;

	public void Animate()
	{
		gameObject.SetActive (true);
		StartCoroutine (AnimateCoroutine ());
	}

	private IEnumerator AnimateCoroutine()
	{
		// frameEnding is exclusive: with start 0 and ending 3, the shown suffixes are 0, 1 and 2.
		for (int i = frameStart; i < frameEnding; i++)
		{
			sprite.spriteName = spriteName + i;
			yield return new WaitForSeconds(timePerFrame);
		}

		gameObject.SetActive (false);
	}
}
