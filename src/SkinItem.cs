/*
 * Tile for one pongo skin in the skin shop, or for the random pick when random is set. Unbought
 * skins show a placeholder instead of the sprite, and this is rechecked on every enable and in
 * AssignSkin. Clicking hands the skin index, or the random choice, to SkinShopScreen and plays a
 * bounce.
 */
using UnityEngine;

public class SkinItem : MonoBehaviour {

	public bool random;

	public UI2DSprite pongoSprite;
	public UISprite questionMarkSprite;

	public int skinIndex;

	public GameObject unknownSkin;

	public Color[] DeselectedColors;
	public Color[] SelectedColors;
	public UISprite[] coloredSprites;

	public Animator spriteAnimator;
	public Animator backgroundAnimator;

	public bool selected;

	public void AssignSkin(int index) {
		skinIndex = index;

		pongoSprite.sprite2D = PongoSkinsSprites.Instance.GetSprite(PongoSkinsSprites.Sprites.skins, skinIndex);

		Deselect();
		UpdateKnown();
	}

	void OnEnable() {
		UpdateKnown();

		backgroundAnimator.SetTrigger("Reset");
		spriteAnimator.SetTrigger("Boing");
	}

	public void Show() {
		backgroundAnimator.SetTrigger("Appear");
	}

	void UpdateKnown() {
		// The random tile's skin index is not checked, so its visuals are left alone.
		if(!random) {
			if(PlayerData.Instance.boughtSkins[skinIndex]) {
				pongoSprite.gameObject.SetActive(true);
				unknownSkin.SetActive(false);
			} else {
				pongoSprite.gameObject.SetActive(false);
				unknownSkin.SetActive(true);
			}
		}
	}

	public void Click() {
		if(!random) {
			SkinShopScreen.Instance.SetCurrentSkin(skinIndex);
		} else {
			SkinShopScreen.Instance.SetRandom();
		}

		spriteAnimator.SetTrigger("Boing");
	}

	public void Select() {
		selected = true;
		spriteAnimator.SetTrigger("Boing");
	}

	public void Deselect() {
		selected = false;
	}


}
