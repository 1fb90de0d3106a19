/*
 * Power-up shop page. Show binds each ShopItem to the item library entry at its array position,
 * selects the first one and plays the opening animations. Selecting an item fills the detail panel
 * with price, name, description, uses per purchase, owned count and icon. It also moves the shared
 * selection marker and shine effect under that item's animator so they follow it. Buying goes
 * through the selected ShopItem, which charges the player and calls back into UpdateNumberOfOwned.
 * Instance is set in Awake so ShopItem can reach this screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpShopScreen : MonoBehaviour, IScreen {

	public ShopItem[] shopItems;

	public static PowerUpShopScreen Instance;

	public ShopItem selectedItem;

	public UILabel priceLabel;
	public UILabel timeLabel;

	public GameObject soldOutGUI;
	public GameObject timeLeftGUI;

	public GameObject buyButton;

	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel buyButtonLabel;

	public int selectedItemIndex;

	public Transform select_item;

	public UISprite itemSymbol;

	public UILabel numberOfUses;
	public UILabel numberOfOwned;


	public Animator sellerAnimator;
	public Animator carpetAnimator;
	public Animator[] itemsAnimators;
	public Animator selectAnimator;	
	public Animator itemMenuAnimator;

	public AnimateNGUISprite itemShine;
	
	public void Select(ShopItem item) {
		
		selectedItem = item;
		UpdateItem();
		
		// The marker is reparented only when needed. Local scale and position are then reset, so
		// the marker sits at a fixed offset under the item whatever its previous parent was.
		if(select_item.parent != itemsAnimators[item.itemIndex].transform) { 
			select_item.parent = itemsAnimators[item.itemIndex].transform;
		}
		
		select_item.localScale = new Vector3(1f, 1f, 1f);
		select_item.localPosition = new Vector3(0f, -15f, 0f);
		
		selectAnimator.SetTrigger("Select");
		
		itemMenuAnimator.SetTrigger("Select");
		itemsAnimators[item.itemIndex].SetTrigger("Select");
		
		// The shine goes under the item's first child rather than under the animator itself.
		if(itemShine.transform.parent != itemsAnimators[item.itemIndex].transform.GetChild(0)) {
			itemShine.transform.parent = itemsAnimators[item.itemIndex].transform.GetChild(0);
		}
		itemShine.transform.localScale = new Vector3(1f, 1f, 1f);
		itemShine.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		itemShine.Animate();
		ScreenManager.Instance.shopsScreen.SelectAction();
	}

	public void UpdateItem() {
		priceLabel.text = selectedItem.item.price + "";
		nameLabel.text = selectedItem.item.name();
		descriptionLabel.text = selectedItem.item.description();

		timeLeftGUI.SetActive(false);
		soldOutGUI.SetActive(false);

		numberOfUses.text = selectedItem.item.numberBought + " " + Localization.Get("uses");
		
		

		UpdateNumberOfOwned();

		// Index 0 and index 1 get their icons; any other index keeps the previous sprite name.
		switch(selectedItem.itemIndex) {
			case(1): 
			itemSymbol.spriteName = "freeze_unit_icon";
			break;
			case(0): 
			itemSymbol.spriteName = "slow_time_icon";
			break;
		}
	}

	public void UpdateNumberOfOwned() {
		numberOfOwned.text = "" + PlayerData.Instance.ownedItems[selectedItem.itemIndex];
	}

	void Awake() {
		Instance = this;
	}

	public void Show() {
		itemShine.gameObject.SetActive(false);
		UpdateShopItems();
		Select(shopItems[0]);
		sellerAnimator.SetTrigger("Open");
		carpetAnimator.SetTrigger("Open");
	}
	
	public void Hide() {
		Header.Instance.Hide();
		this.gameObject.SetActive(false);
	}

	public void BackToMainMenu() {
		ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
	}
	

	/// <summary>
	/// itemIndex is the array position, so ItemLibrary and the PlayerData item arrays need at least
	/// shopItems.Length entries.
	/// </summary>
	public void UpdateShopItems() {
		for(int i = 0; i < shopItems.Length; i++) {
			shopItems[i].itemIndex = i;
			
			shopItems[i].Assign(ItemData.Instance.ItemLibrary[i], ShopItem.location.shopScreen2);
		}
	}

	public void Buy() {
		// The analytics event is recorded after the call whatever its outcome, including when
		// ShopItem.Buy found too little money.
		if(selectedItem != null) {
			selectedItem.Buy();
			print("Buying " + selectedItem.item.name());
			
			Dictionary<string, object> parameters;			
			parameters = new Dictionary<string, object>();
			parameters.Add("power-up name", selectedItem.item.localizationCode);
			UnityEngine.Analytics.Analytics.CustomEvent("buy item", parameters);
			FirebaseRecordEvent.Instance.FirebaseRecord("buy item", "power-up name", selectedItem.item.localizationCode);
		} else {
			print("No item is selected to Buy!");
		}
	}

	public void ShowTutorial() {
		if(selectedItem.itemIndex == 0)
			ScreenManager.Instance.slowFowardTuto.Show();
		else
			ScreenManager.Instance.freezeUnitTuto.Show();
	}
}
