using UnityEngine;
#if UNITY_5_3
using UnityEngine.SceneManagement;
#endif

public class EnergyShopScreen : MonoBehaviour, IScreen
{
    public UILabel productNameLabel;
    public UILabel priceLabel;
    public UILabel energyAmountLabel;
    public UILabel timeLeftLabel;
    public UISlider energyAmountSlider;

    public EnergyShopItem[] energyShopItems;
    public static EnergyShopScreen Instance;

    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public int selectedItemIndex = 0;
    public Transform select_item;
    public EnergyShopItem selectedItem;
    public GameObject priceWindow;
    public UILabel price;
    public GameObject BuyInterface;
    public GameObject buyButton;
    public GameObject maxedOutObject;
    public GameObject watchButton;
    public Animator sellerAnimator;
    public Animator carpetAnimator;
    public Animator[] itemsAnimators;
    public Animator selectAnimator;
    public Animator itemMenuAnimator;
    public AnimateNGUISprite itemShine;
    public UISlider counterSlider;
    public UILabel counterLabel;

    // Video reward vars
    private int videoRewardEnergy = 0;

    private void Awake()
    {
        Instance = this;    
    }

    public void Select(EnergyShopItem item)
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

        UpdateCounter();
    }

    public void UpdateCounter()
    {
        if (selectedItem.item.maxAmount > 0)
        {
            counterSlider.gameObject.SetActive(true);
            counterSlider.value = (float)PlayerData.Instance.maxEnergyTotalIncrement / (float)selectedItem.item.maxAmount;
            counterLabel.text = PlayerData.Instance.maxEnergyTotalIncrement + "/" + selectedItem.item.maxAmount;
        }
        else
        {
            counterSlider.gameObject.SetActive(false);
        }
        
    }
    
    public void UpdateItem()
    {
        nameLabel.text = selectedItem.item.name();
        priceLabel.text = selectedItem.GetPrice().ToString("C");
        descriptionLabel.text = selectedItem.item.description();

        if (selectedItem.item.price == 0)
        {
            MonetizationManager.Instance.RequestRewardBasedVideo();

            priceWindow.SetActive(false);
            BuyInterface.SetActive(false);
            watchButton.SetActive(true);

            videoRewardEnergy = selectedItem.item.energyAmount;
        }
        else
        {
            priceWindow.SetActive(true);
            price.text = string.Empty + selectedItem.item.price;
            BuyInterface.SetActive(true);
            watchButton.SetActive(false);
        }
    }
    
    public void BuyProduct()
    {
        selectedItem.Buy();
        UpdateCounter();
        UpdateCompleted();
        Header.Instance.UpdateEnergyLabel();
    }

    public void Watch()
    {
        if(PlayerData.Instance.currentEnergy < PlayerData.Instance.maxEnergy)
        {
            ScreenManager.Instance.loadingVideoPopup.Show();
        }
        else
        {
            ScreenManager.Instance.popupScreen.ShowMessageOK(Localization.Get("already_energy_max"));
        }
    }

    public void Reward()
    {
        PlayerData.Instance.AddEnergyNoUpdate(videoRewardEnergy);
    }

    public void Hide()
    {
        Header.Instance.Hide();
        gameObject.SetActive(false);
    }
    
    public void Show()
    {
        itemShine.gameObject.SetActive(false);
        UpdateShopItems();
        Select(energyShopItems[0]);
        sellerAnimator.SetTrigger("Open");
        carpetAnimator.SetTrigger("Open");

        MonetizationManager.Instance.RequestRewardBasedVideo();

        UpdateCompleted();
    }

    public void BackToMainMenu()
    {
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
    }

    public void UpdateShopItems()
    {
        for (int i = 0; i < energyShopItems.Length; i++)
        {
            energyShopItems[i].itemIndex = i;
            energyShopItems[i].Assign(ItemData.Instance.EnergyItemLibrary[i]);
        }
    }

    public void UpdateCompleted()
    {
        if(energyShopItems[1].item.maxAmount <= PlayerData.Instance.maxEnergyTotalIncrement)
        {
            buyButton.SetActive(false);
            maxedOutObject.SetActive(true);

            energyShopItems[1].Darken();
        }
        else
        {
            buyButton.SetActive(true);
            maxedOutObject.SetActive(false);

            energyShopItems[1].icon.color = Color.white;
        }
    }
}
