/*
 * One entry in the energy shop, bought with in-game money. Select hands it to EnergyShopScreen.
 * Buy either reports too little gold or charges the price and tells the shops screen about the
 * purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyShopItem : MonoBehaviour {

    public EnergyItem item;
    
    public UISprite icon;

    public int itemIndex;
    public void Assign(EnergyItem item)
    {
        this.item = item;
        icon.color = Color.white;
    }
    public void Select() {
        EnergyShopScreen.Instance.Select(this);
    }

    public void UpdateItem()
    {
    
    }
    public float GetPrice() {
        return item.price;
    }

    public void Buy() {
        if (PlayerData.Instance.GetMoney() >= item.price)
        {
			if (item.maxEnergy) {
				// The cap rises by energyAmount and energy refills to it only while fewer than
				// maxAmount such purchases were made; the analytics events below are sent either
				// way.
				if (PlayerData.Instance.maxEnergyTotalIncrement < item.maxAmount) {
					PlayerData.Instance.maxEnergy += item.energyAmount;
					PlayerData.Instance.SetEnergy (PlayerData.Instance.maxEnergy);
					PlayerData.Instance.maxEnergyTotalIncrement ++;
				}
				string analytics = "Buy max energy "; 
				Dictionary<string, object> eventValues = new Dictionary<string, object>();
				eventValues.Add("Player max energy total increment",PlayerData.Instance.maxEnergyTotalIncrement);
				UnityEngine.Analytics.Analytics.CustomEvent(analytics, eventValues);
				FirebaseRecordEvent.Instance.FirebaseRecord("Buy max energy","Player max energy total increment",PlayerData.Instance.maxEnergyTotalIncrement);
			}
			
            
			// The float price is truncated, so a price of 9.9 takes 9.
			PlayerData.Instance.AlterMoney((int)(-item.price));
            ScreenManager.Instance.shopsScreen.BuyAction();

        }
        else {
            PlayerData.Instance.NotEnoughGold();
        }
    }

    public void Darken()
    {
        // Gray tint; Assign sets it back to white.
        icon.color = Color.gray;
    }



}
