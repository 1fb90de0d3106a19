/*
 * A coin on a block. On collision it plays an effect drawn above the block's tiles, credits a
 * coin, hides itself and plays one of two sounds.
 */
using UnityEngine;

public class Thing : MonoBehaviour {

	public SpriteRenderer sprite;
	public void CollisionAction(TerrainBlock t){
		EffectManager.Instance.SetEffect (EffectManager.effectName.coinPlim, t.transform.localPosition, t.terrainBlockAppearance.topDepth + UnitAppearance.numberOfLayers + 10);
		MatchManager.Instance.GetCoin ();
		gameObject.SetActive (false);
		// Random.Range with ints excludes the upper bound, so it returns 0 or 1 and each sound
		// plays about half the time.
		if (Random.Range (0, 2) < 1) {
			AudioManager.Instance.PlaySound ("coins (2)");
		} else {
			AudioManager.Instance.PlaySound ("coins (4)");
		}
	}

	public void Hide(){
		sprite.enabled = false;
	}

	public void Show(){
		sprite.enabled = true;
	}

	public void AdjustDepth(int line){
		// Uses the same row formula as the terrain tiles, plus 12, so the coin sorts above them.
		sprite.sortingOrder = (MatchManager.Instance.currentLevel.height - line) * Util.LineLength () + 5 + 7;
		Show ();
	}
}
