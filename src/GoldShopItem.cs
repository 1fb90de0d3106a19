/*
 * Holds one gold pack and where it was assigned from; selecting passes the item to GoldShopScreen.
 */
using UnityEngine;

public class GoldShopItem : MonoBehaviour {
    public GoldItem item;
    public UI2DSprite icon;
    public enum location
    {
        shopScreen2,
        refillPopup,
        goldShop

    }
    public location currentLocation;
    /// <summary>
    /// Set by the owning screen to this slot's array position.
    /// </summary>
    public int itemIndex;

    public void Assign(GoldItem item, location fromLocation)
    {
        this.item = item;
        this.currentLocation = fromLocation;
    }

    public void Select()
    {
        GoldShopScreen.Instance.Select(this);
    }

    public void UpdateItem()
    {

    }

    public void Buy()
    {
        
    }

}
