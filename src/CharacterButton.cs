/*
 * Each time the object is enabled, shows either the random-pongo placeholder or the current pongo
 * skin sprite, as PlayerData's randomPongo flag says, and does nothing while PlayerData.Instance
 * is null.
 */
using UnityEngine;

public class CharacterButton : MonoBehaviour {
    public UI2DSprite currentSkinSprite;
    public GameObject RandomPongo;

	void OnEnable () {
        if (PlayerData.Instance != null) {
            if (PlayerData.Instance.randomPongo)
            {
                RandomPongo.SetActive(true);
                currentSkinSprite.gameObject.SetActive(false);
            }
            else {
                RandomPongo.SetActive(false);
                currentSkinSprite.gameObject.SetActive(true);
                currentSkinSprite.sprite2D = PongoSkinsSprites.Instance.GetSprite((int)Unit.unitType.pongo, PlayerData.Instance.pongoCurrentSkin);
            }
        }
	}
	

}
