using System.Collections.Generic;
using UnityEngine;
#if UNITY_5_3
using UnityEngine.SceneManagement;
#endif

public class GoldShopScreen : MonoBehaviour, IScreen {
    public GoldShopItem[] goldShopItems;
    public static GoldShopScreen Instance;
    public UILabel nameLabel;
    public UILabel priceLabel;
    public int selectedItemIndex = 0;
    public Transform select_item;
    public GoldShopItem selectedItem;
    public Animator sellerAnimator;
    public Animator carpetAnimator;
    public Animator[] itemsAnimators;
    public Animator selectAnimator;
    public Animator itemMenuAnimator;
    public AnimateNGUISprite itemShine;
    public GameObject buyButton;
    public GameObject priceWindow;
    public GameObject noConnectionWindow;

    public void Select(GoldShopItem item)
    {
        selectedItem = item;
        UpdateItem();
        select_item.parent = item.transform;
        select_item.localPosition = new Vector3(0f, -15f, 0f);
        ScreenManager.Instance.shopsScreen.SelectAction();
        selectAnimator.SetTrigger("Select");
        itemMenuAnimator.SetTrigger("Select");
        itemsAnimators[item.itemIndex].SetTrigger("Select");

        //Reset Shine
        itemShine.transform.localScale = new Vector3(1f, 1f, 1f);
        itemShine.transform.parent = itemsAnimators[item.itemIndex].transform.GetChild(0);
        itemShine.transform.localPosition = new Vector3(0f, 0f, 0f);
        itemShine.Animate();
    }

    public void UpdateItem()
    {
        nameLabel.text = "????";
        priceLabel.text = "????";

        try
        {
            nameLabel.text = IAPManager.Instance.GetLocalizedTitle(IAPManager.productID[(int)selectedItem.item.product]) + " " + Localization.Get("coins");

            nameLabel.text = IAPManager.Instance.GetLocalizedTitle(IAPManager.productID[(int)selectedItem.item.product]) + " " + Localization.Get("coins");
            priceLabel.text = IAPManager.Instance.GetLocalizedPrice(IAPManager.productID[(int)selectedItem.item.product]);

            SetConnection(true);
        }
        catch
        {
            SetConnection(false);
        }
    }

    void SetConnection(bool state)
    {
        buyButton.SetActive(state);
        priceWindow.SetActive(state);
        noConnectionWindow.SetActive(!state);
    }

    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        itemShine.gameObject.SetActive(false);
        UpdateShopItems();
        sellerAnimator.SetTrigger("Open");
        carpetAnimator.SetTrigger("Open");
        Select(goldShopItems[0]);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void BackToMainMenu()
    {
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
    }

    public void UpdateShopItems()
    {   
        for (int i = 0; i < goldShopItems.Length; i++)
        {
            goldShopItems[i].itemIndex = i;
            goldShopItems[i].Assign(ItemData.Instance.GoldItemLibrary[i], GoldShopItem.location.goldShop);
        }
    }

    public void Buy()
    {
        if (selectedItem != null)
        {
            IAPManager.Instance.Buy(selectedItem.item.product);
            ScreenManager.Instance.shopsScreen.BuyAction();
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("gold amount", selectedItem.item.product);
            UnityEngine.Analytics.Analytics.CustomEvent("Buy gold", eventData);
            FirebaseRecordEvent.Instance.FirebaseRecord("Buy gold", "gold amount", selectedItem.item.product.ToString());
        }
        else
            print("No item is selected to Buy!");
        Header.Instance.UpdatePlayerMoneyLabel();
    }
}
