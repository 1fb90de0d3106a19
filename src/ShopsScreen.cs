/*
 * Container for the three shop pages (power-up, energy and gold) laid out in a scroll view.
 * Show(shopName) waits until the end of the frame, centers the scroll view on that page, then
 * calls SetCurrentShop. SetCurrentShop updates the arrows and shows the page only if it differs
 * from the current one. The silence flag is true while that switch is pending. Show() resets
 * currentShop to none, so the next switch always runs.
 */
using UnityEngine;
using System.Collections;

public class ShopsScreen : MonoBehaviour, IScreen {

	public enum shopNames {powerUp, energy, gold, none};

	private UIScrollView scrollView;

	public Transform[] shops;
 
	public ShopScrollBehaviour shopScrollBehaviour;

	public PowerUpShopScreen powerUpShop;
	public EnergyShopScreen energyShop;
	public GoldShopScreen goldShop;

	public shopNames currentShop;

	/// <summary>
	/// Matches the enum's first three values; none sits past the last shop.
	/// </summary>
	private int numberOfShops = 3;

	public GameObject leftArrow;
	public GameObject rightArrow;

	public GameObject arrows;

	public bool silence;


	public void Show() {
		this.gameObject.SetActive(true);
		currentShop = shopNames.none;
		
		//update header
		Header.Instance.Show();
		Header.Instance.SetCurrentLocation(Header.location.shops);
		
		Time.timeScale = 1f;
	}

	public void Show(shopNames shopName) {
		silence = true;
		StartCoroutine(this.ShowShopCoroutine(shopName));
	}

	public void NextShop() {
		// Stops at gold, the last shop, just as PreviousShop stops at power-up.
		if(currentShop != (shopNames) (numberOfShops-1)) {
			Show((shopNames) ((int)currentShop + 1));
		}
	}

	public void PreviousShop() {
		if(currentShop != (shopNames) 0) {
			Show((shopNames) ((int)currentShop - 1));
		}
	}

	public void SetCurrentShop(shopNames shopName) {
		arrows.SetActive(true);
		if(currentShop != shopName) {
			AudioManager.Instance.PlaySound("Ooof1");
			currentShop = shopName;
			if(shopName == shopNames.powerUp)
				leftArrow.SetActive(false);
			else
				leftArrow.SetActive(true);
			
			// The arrows hide at either end of the row of shops.
			if(shopName == (shopNames) (numberOfShops-1) ) 
				rightArrow.SetActive(false);
			else
				rightArrow.SetActive(true);
			
			switch(shopName) {
			case shopNames.powerUp:
				powerUpShop.Show();
				break;
			case shopNames.energy:
				energyShop.Show();
				break;
			case shopNames.gold:
				goldShop.Show();
				break;
			}
		}
	}

	IEnumerator ShowShopCoroutine(shopNames shopName) {
		// Centering happens at the end of the current frame rather than immediately.
		yield return new WaitForEndOfFrame();
		shopScrollBehaviour.centerOnChild.CenterOn(shops[(int) shopName]);
		SetCurrentShop(shopName);
		silence = false;
	}

	public void HideArrows() {
		arrows.gameObject.SetActive(false);
	}

	public void ShowArrows() {
		arrows.gameObject.SetActive(true);
	}

	public void Hide() {
		this.gameObject.SetActive(false);
		Header.Instance.RollbackLocation();
	}

	public void SelectAction() {
		AudioManager.Instance.PlaySound("coins (1)");
	}

	public void BuyAction() {
		AudioManager.Instance.PlaySound("coins (3)");
		AudioManager.Instance.PlaySound("coins (5)");
		Header.Instance.UpdatePlayerMoneyLabel();
	}

}
