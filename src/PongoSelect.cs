/*
 * Highlights one pongo choice in the skin shop. Selecting it deselects the shop's current choice,
 * stores this index as the shop's selection, and tints this entry's sprite and button.
 */
using UnityEngine;

public class PongoSelect : MonoBehaviour {

	public int index;

	public UIButton button;
	public UISprite sprite;
	public UI2DSprite pongoSprite;

	private Color selectedColor = new Color(1f, 0.7686275f, 0.2705882f);

	public void Select() {

		// This runs before the index changes, so the previous selection is the one that gets reset
		// to white.
		SkinShopScreen.Instance.pongoSelects[SkinShopScreen.Instance.selectedPongoIndex].Deselect();
		SkinShopScreen.Instance.selectedPongoIndex = index;

		sprite.color = selectedColor;
		button.defaultColor = selectedColor;
		button.hover = selectedColor;
		button.UpdateColor(true);

	}

	public void Deselect() {
		sprite.color = Color.white;
		button.defaultColor = Color.white;
		button.hover = Color.white;
		button.UpdateColor(true);
	}

	public void AssignSkin(int skinID) {
		pongoSprite.sprite2D = PongoSkinsSprites.Instance.GetSprite(PongoSkinsSprites.Sprites.skins, skinID);
	}




}
