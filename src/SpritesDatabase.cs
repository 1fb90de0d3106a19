/*
 * Scene singleton holding directional sprites and the fast- and slow-forward button sprites.
 */
using UnityEngine;

public class SpritesDatabase : MonoBehaviour {
	public static SpritesDatabase Instance;
	
	public DirectionalSprite[] directionalSprites;
	
	
	public Sprite[] fastFowardButton;
	public Sprite[] slowFowardButton;
	
	void Awake(){
		Instance = this;
	}
}
