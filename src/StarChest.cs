/*
 * Sets a chest sprite to its opened or closed image, and fires an animator trigger separately from
 * either.
 */
using UnityEngine;

public class StarChest : MonoBehaviour {
  public Animator chestAnimator;
  public UISprite chestSprite;

  public void Open()
  {
    chestSprite.spriteName = "win_star_chest_opened";
  }

  public void Close()
  {
    chestSprite.spriteName = "win_star_chest_closed";
  }

  public void OpenAnimate()
  {
    chestAnimator.SetTrigger("Animate");
  }
}
