/*
 * Shows one fixed gold pack as a popup. Show fills the price and message from the store, and falls
 * back to the no-connection window if any lookup throws. Buy hands the product to IAPManager,
 * refreshes the header money label, logs analytics and closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldPopupScreen : MonoBehaviour
{
    public UILabel message;
    public AnimateNGUISprite itemShine;
    public Animator iconAnimator;
    public UILabel priceLabel;
    public GameObject buyButton;
    public GameObject priceWindow;
    public GameObject noConnectionWindow;
    /// <summary>
    /// The position in ItemData.Instance.GoldItemLibrary of the single pack this popup sells, read
    /// by both Show and Buy.
    /// </summary>
    private int itemIndex = 1;

    public void Show()
    {
        gameObject.SetActive(true);
        AudioManager.Instance.PlaySound("172660_userone_boing-jump-cc-by-usertwo-boing-raw-aif-7967");
        itemShine.Animate();
        iconAnimator.SetTrigger("Select");

        SetConnection(true);

        // Fallback text that stays in place if a lookup throws before the formatted message is
        // built.
        message.text = Localization.Get("coins_refill2");
        try
        {
            priceLabel.text = IAPManager.Instance.GetLocalizedPrice(IAPManager.productID[(int)ItemData.Instance.GoldItemLibrary[itemIndex].product]);
            message.text = string.Format(Localization.Get("coins_refill"), IAPManager.Instance.GetGoldAmount(IAPManager.productID[(int)ItemData.Instance.GoldItemLibrary[itemIndex].product]));
        }
        catch
        {
            // Any exception from either lookup hides the buy button and price and shows the
            // no-connection window.
            SetConnection(false);
        }
        

        
    }

    public void Hide()
    {
        AudioManager.Instance.PlaySound("77936__userthree__ropeswoosh-1-ICONOUT");
        gameObject.SetActive(false);
    }

    public void Buy()
    {
        IAPManager.Instance.Buy(ItemData.Instance.GoldItemLibrary[itemIndex].product);
        Header.Instance.UpdatePlayerMoneyLabel();
        AudioManager.Instance.PlaySound("coins (3)"); 
        AudioManager.Instance.PlaySound("coins (5)");
        UnityEngine.Analytics.Analytics.CustomEvent("Buy Gold Popup", new Dictionary<string, object>());
        FirebaseRecordEvent.Instance.FirebaseRecord("Buy Gold Popup");
        Hide();
    }

    void SetConnection(bool state)
    {
        // The buy button and price window always share one state, and the no-connection window
        // always takes the opposite.
        buyButton.SetActive(state);
        priceWindow.SetActive(state);
        noConnectionWindow.SetActive(!state);
    }
}
