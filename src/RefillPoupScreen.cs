/*
 * Refill popup that offers one item through its ShopItem at the refill location, where ShopItem
 * applies the item's discount. Show pauses time, blocks clicks through InputManager and refreshes
 * the money label. Hide undoes the pause and the click block.
 */
using UnityEngine;

public class RefillPoupScreen : MonoBehaviour {

	public ShopItem shopItem;

	public UILabel playerMoneyLabel;

	public UILabel messageLabel;

	public delegate void PopupAction();

	public PopupAction OKAction;

	public void ShowRefill(Item item) {
		shopItem.Assign(item, ShopItem.location.refillPopup);
		this.Show();
		this.OKAction = new PopupAction(this.Hide);
	}

	public void ShowMessageOK(string message) {
		this.Show();
		this.messageLabel.text = message;
		this.OKAction = new PopupAction(this.Hide);
	}

	public void UpdatePlayerMoneyLabel() {
		playerMoneyLabel.text = PlayerData.Instance.dinheiro + "$";
	}

	public void Show() {
		this.gameObject.SetActive(true);
		Time.timeScale = 0f;
		InputManager.Instance.blockClicks = true;
		UpdatePlayerMoneyLabel();
	}

	public void Hide() {
		Time.timeScale = 1f;
		this.gameObject.SetActive(false);
		InputManager.Instance.blockClicks = false;
	}

}
