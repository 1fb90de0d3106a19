/*
 * One purchasable power-up slot, used both in the power-up shop and in the refill popup. The
 * location set by Assign decides the price and what is refreshed after a purchase.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	
	public Item item;
	public UI2DSprite icon;
	public UILabel amountLabel;
	public int itemIndex;

	public enum location {shopScreen2, refillPopup};
	public location currentLocation;
	
	public void Assign(Item item, location fromLocation) {
		this.item = item;

		this.currentLocation = fromLocation;
		UpdateItem();		
	}
	
	public void Select() {
		PowerUpShopScreen.Instance.Select(this);
	}
	
	public void UpdateItem() {
		amountLabel.text = "x" + item.numberBought;
		
	}

	/// <summary>
	/// The refill popup price is discounted and rounded: price 100 with discount 0.25 costs 75.
	/// </summary>
	int GetPrice() {
		if(this.currentLocation == location.shopScreen2)
			return item.price;
		else
			return Mathf.RoundToInt(item.price*(1f-item.discount));
	}
	
	public void Buy() {
		
		if(PlayerData.Instance.GetMoney() < GetPrice()) {
			PlayerData.Instance.NotEnoughGold();
		} else {
			ScreenManager.Instance.shopsScreen.BuyAction();
			PlayerData.Instance.AlterMoney(-GetPrice());
			PlayerData.Instance.ownedItems[itemIndex] += item.numberBought;
			PlayerData.Instance.items[itemIndex] = true;
			
			// The first purchase shows the matching tutorial once: the slow one for index 0,
			// otherwise the freeze one.
			if(!PlayerData.Instance.everBoughtItems[itemIndex]) {
				if(itemIndex == 0)
					ScreenManager.Instance.slowFowardTuto.Show();
				else
					ScreenManager.Instance.freezeUnitTuto.Show();
				
				PlayerData.Instance.everBoughtItems[itemIndex] = true;
			}
			
			PlayerData.Instance.Save();
			
			if(this.currentLocation == location.shopScreen2) {
				Header.Instance.UpdatePlayerMoneyLabel();
				PowerUpShopScreen.Instance.UpdateNumberOfOwned();
			} else {
				ScreenManager.Instance.refillPopupScreen.Hide();
			}
			
			UpdateItem();
		}
		
	}
	
}
