/*
 * MonoBehaviour holding an Animator for a skin sprite, plus a public parameterless method.
 */
using UnityEngine;

public class ShowSkin : MonoBehaviour {

  public Animator skinSpriteAnimator;

	public void ShowSkinSprite () 
  {
	}
}
