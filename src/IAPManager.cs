using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// Receives Unity IAP callbacks. The store references are static, so a later instance (for example
/// after a scene reload) finds them already set and skips initializing. Instance points at the most
/// recently awakened manager.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener{
    public enum productName{
        smallCoins,
        mediumCoins,
        LargeCoins
    }
    
    /// <summary>
    /// Buy indexes this with (int)productName, so its order must match the enum.
    /// numberOfConsumables must not exceed its length.
    /// </summary>
    public static string[]productID = {"small_coins", "medium_coins", "large_coins"};
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    private static int numberOfConsumables = 3;
    public static IAPManager Instance;
    private void Awake(){
        Instance = this;
    }
    private void Start(){
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null){
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }
    /// <summary>
    /// These getters assume OnInitialized has run and the id is registered. Unlike BuyProductID,
    /// they check neither before the chained lookups.
    /// </summary>
    public string GetLocalizedPrice(string id){
        return m_StoreController.products.WithID(id).metadata.localizedPriceString;
    }
    public string GetLocalizedTitle(string id){
        // Keeps the first space-separated word of the store title, e.g. "500 Coins" gives "500".
        return m_StoreController.products.WithID(id).metadata.localizedTitle.Split(' ')[0];
    }
    public string GetLocalizedDescription(string id){
        return m_StoreController.products.WithID(id).metadata.localizedDescription;
    }
    public int GetGoldAmount(string id){
        string title = GetLocalizedTitle(id);
        // The title must start with a plain integer, or int.Parse throws FormatException. That
        // would abort ProcessPurchase before the coins are granted.
        int goldAmount = int.Parse(title);
        return goldAmount;
    }

    public void InitializePurchasing(){
        // If we have already connected to Purchasing ...
        if(IsInitialized()) {
            // ... we are done here.
            return;
        }
        
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        for(int i = 0; i < numberOfConsumables; i++){
            // Consumable, so the same coin pack can be bought any number of times.
            builder.AddProduct(productID[i], ProductType.Consumable);
        }
        
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    
    private bool IsInitialized(){
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void Buy(productName product){
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(productID[(int)product]);
    }


    private void BuyProductID(string productId){
        // If Purchasing has been initialized ...
        if (IsInitialized()){
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if(product != null && product.availableToPurchase){
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }else{
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }else{
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions){
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error){
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Ids are checked against productID in index order. The matched index i then selects the
    /// GoldItemLibrary entry whose product gives the coin amount, so entry i must name the same
    /// pack as productID[i].
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args){
        int i = 0;
        if(String.Equals(args.purchasedProduct.definition.id, productID[i], StringComparison.Ordinal))
        {
            PlayerData.Instance.AlterMoney(GetGoldAmount(productID[(int)ItemData.Instance.GoldItemLibrary[i].product]));
            Header.Instance.UpdatePlayerMoneyLabel();
        }else{
            i = 1;
            if(String.Equals(args.purchasedProduct.definition.id, productID[i], StringComparison.Ordinal))
            {
                PlayerData.Instance.AlterMoney(GetGoldAmount(productID[(int)ItemData.Instance.GoldItemLibrary[i].product]));
                Header.Instance.UpdatePlayerMoneyLabel();
            }else{
                i = 2;
                if(String.Equals(args.purchasedProduct.definition.id, productID[i], StringComparison.Ordinal))
                {
                    PlayerData.Instance.AlterMoney(GetGoldAmount(productID[(int)ItemData.Instance.GoldItemLibrary[i].product]));
                    Header.Instance.UpdatePlayerMoneyLabel();
                }else{
                    Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                    
                }
            }
        }
        // Reached after any of the branches above, including the unrecognized-id one.
        PlayerData.Instance.BuySomethingWithRealMoney();
        // Complete tells Unity IAP the purchase is finished and will not be delivered again, so
        // coins must already be credited by this point.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason){
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
