/*
 * Picks a unit's sprite for a direction, from the normal set or, while hunting is on, from the
 * hunt set. Both arrays are indexed by the direction's numeric value, so each needs an entry for
 * every direction. Clone makes new arrays that hold the same Sprite references.
 */
using UnityEngine;

[System.Serializable]
public class DirectionalSprite
{
    public string name;
    public Sprite[] sprites;
    public Sprite damageSprite;
    public Sprite frozenSprite;
    public Sprite[] hunt;
    private bool hunting=false;

    public Sprite GetSprite(Util.direction direction)
    {
        if(!hunting)
            return sprites[(int) direction];
        return hunt[(int) direction];
    }

    public bool GetHunting()
    {
        return hunting;
    }

    public void SetHunting(bool value)
    {
        hunting = value;
    }

    /// <summary>
    /// Hunting is not copied, so a clone always starts in the normal set.
    /// </summary>
    public DirectionalSprite Clone()
    {
        DirectionalSprite newDirectionalSprite = new DirectionalSprite();
        newDirectionalSprite.name = this.name + " (Clone)";
        newDirectionalSprite.sprites = new Sprite[this.sprites.Length];
        this.sprites.CopyTo(newDirectionalSprite.sprites, 0);
        
        newDirectionalSprite.damageSprite = this.damageSprite;
        newDirectionalSprite.frozenSprite = this.frozenSprite;

        newDirectionalSprite.hunt = new Sprite[this.hunt.Length];
        this.hunt.CopyTo(newDirectionalSprite.hunt, 0); 

        return newDirectionalSprite;
    }

}
