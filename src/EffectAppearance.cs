/*
 * Sets the draw order of an effect's sprites and can hide them when the effect is disabled.
 */
using UnityEngine;

public class EffectAppearance : MonoBehaviour
{
    public SpriteRenderer[] sprites;
    public bool disableSprites;
    public bool retainDepth;

    public void AdjustDepth(int depth)
    {
        // With depth 10 and three sprites this branch gives 10, 11, 12. In the retain branch,
        // orders 0 and 2 with depth 10 become 10 and 12, and each further call adds the depth
        // again.
        if(!retainDepth)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].sortingOrder = depth + i;
            }
        }else
        {
            //Just adding depth to the previous offset between sprites o
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].sortingOrder = depth + sprites[i].sortingOrder;
            }
        }
    }

    private void OnDisable()
    {
        if (disableSprites)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].gameObject.SetActive(false);
            }
        }
    }
}
