/*
 * Offer panel for a single power-up, always the first entry of the item library. Show resets it to
 * the offer view and plays the shine and icon animations. Buy either reports that the player lacks
 * gold, or charges the price, credits the uses, saves and swaps to the thank-you view. Both
 * outcomes are sent to Unity Analytics and Firebase.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerOffer : MonoBehaviour {

	public UILabel price;
	public AnimateNGUISprite itemShine;
	public Animator iconAnimator;

	private Item item;
	private int itemIndex;

	public GameObject offer;
	public GameObject thankYou;

	public void Show() {
		SetThankYou(false);
		this.gameObject.SetActive(true);

		itemIndex = 0;		
		item = ItemData.Instance.ItemLibrary[itemIndex];
		
		price.text = item.price + "";

		itemShine.Animate();
		iconAnimator.SetTrigger("Select");
	}

	/// <summary>
	/// The offer and thank-you views are mutually exclusive: true shows only the thank-you view.
	/// </summary>
	public void SetThankYou(bool state) {
		thankYou.SetActive(state);
		offer.SetActive(!state);
	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}


	public void ShowTutorial() {
		ScreenManager.Instance.slowFowardTuto.Show();
	}

	public void Buy() {
		
		// Buy relies on Show having set item and itemIndex first.
		if(PlayerData.Instance.GetMoney() < item.price) {
			PlayerData.Instance.NotEnoughGold();
			
			Dictionary<string, object> parameters;			
			parameters = new Dictionary<string, object>();
			parameters.Add("power-up name", item.localizationCode);
			parameters.Add("enough money",	false);
			UnityEngine.Analytics.Analytics.CustomEvent("buy item", parameters);
			FirebaseRecordEvent.Instance.FirebaseRecord("buy item [not enoug money]", "power-up name", item.localizationCode);
			
		} else {
			AudioManager.Instance.PlaySound("coins (3)");
			AudioManager.Instance.PlaySound("coins (5)");
			PlayerData.Instance.AlterMoney(-item.price);
			// Credits numberBought uses: for example, 3 owned plus a pack of 5 gives 8. The item
			// is also marked as available.
			PlayerData.Instance.ownedItems[itemIndex] += item.numberBought;
			PlayerData.Instance.items[itemIndex] = true;

			if(!PlayerData.Instance.everBoughtItems[itemIndex]) {
				ScreenManager.Instance.slowFowardTuto.Show();
				PlayerData.Instance.everBoughtItems[itemIndex] = true;
			}
			PlayerData.Instance.Save();

			Header.Instance.UpdatePlayerMoneyLabel();

			Dictionary<string, object> parameters;			
			parameters = new Dictionary<string, object>();
			parameters.Add("power-up name", item.localizationCode);
			parameters.Add("enough money",	true);
			UnityEngine.Analytics.Analytics.CustomEvent("buy item", parameters);

			FirebaseRecordEvent.Instance.FirebaseRecord("buy item [bought]", "power-up name", item.localizationCode);

			SetThankYou(true);
		}
	}

}
