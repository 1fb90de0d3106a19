/*
 * Shows one sprite variant of a prop, chosen by the parity of its grid position. It also sets
 * every sprite's draw order from the prop's row.
 */
using UnityEngine;

public class Prop : MonoBehaviour {
    public SpriteRenderer[] sprites;

    private int variation;

    public void SetVariation(int[] position) {
        //Hides all but one variation of the sprite
        for (int i = 0; i < sprites.Length; i++) {
            sprites[i].gameObject.SetActive(true);
        }

        // The parity of the two coordinates gives a checkerboard: [3,4] gives (1+0)%2 = 1, and
        // [2,4] gives 0.
        variation = (position[1] % 2 + position[0] % 2) % 2;
        if (sprites.Length > variation) {
            sprites[variation].gameObject.SetActive(true);
            sprites[(variation + 1) % sprites.Length].gameObject.SetActive(false);
        }
    }

    public void AdjustDepth(int line) {
        for (int i = 0; i < this.sprites.Length; i++) {
            if (this.sprites[i] != null) {
                this.sprites[i].GetComponent<SpriteRenderer>().sortingOrder = (MatchManager.Instance.currentLevel.height - line) * Util.LineLength() + 5 + 7;
            }

        }
    }
}
