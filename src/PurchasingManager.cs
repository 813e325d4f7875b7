/*
 * Wraps Unity IAP. On enable it registers one non-consumable remove-ads product and one consumable
 * product per Products entry, then starts UnityPurchasing with itself as the listener.
 * OnInitialized stores the store controller that Buy and BuyRemoveAd use. Each completed purchase
 * goes through ProcessPurchase to OnReward, which either marks ads as removed in PlayerPrefs or
 * adds the matching product's value to the Inventory. Ad status is a string that is "None" until
 * "Removed" is saved.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class Products
{
    public Sprite sprPreview;
    public string name;
    public string productID;
    public string saleOff;
    public int value;
}
public class PurchasingManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Found on first access with FindObjectOfType, then cached in mInstance.
    /// </summary>
    public static PurchasingManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = FindObjectOfType<PurchasingManager>();

            return mInstance;
        }
    }

    //Variables
    private static PurchasingManager mInstance;
    private IStoreController controller;
    private IExtensionProvider extensions;
    private bool isInit;
    private string adStatus;
    private string removeAdKey = "RemoveAd";
    //Settings
    public string removeAd;
    //Object
    public Products[] products;
    /*****************************************************************************************************/
    private void OnEnable()
    {
        Init();
        // Initialisation finishes later through the IStoreListener callbacks, so the ad status can
        // be set after Init.
        adStatus = "None";

        if (!PlayerPrefs.HasKey(removeAdKey))
            return;

        // A saved status overrides the "None" default.
        adStatus = PlayerPrefs.GetString(removeAdKey);
    }
    private void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAd, ProductType.NonConsumable);

        for (int i = 0; i < products.Length; i++)
            builder.AddProduct(products[i].productID, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }
    private void OnReward(string id)
    {
        if (removeAd.Equals(id))
        {
            // Buying remove-ads again changes nothing once it is recorded.
            if (adStatus.Equals("Removed"))
                return;

            adStatus = "Removed";
            PlayerPrefs.SetString(removeAdKey, adStatus);
            return;
        }

        if (Singleton<Inventory>.Instance == null)
            return;

        Inventory inven = Singleton<Inventory>.Instance;

        // Every entry whose ID matches is credited, so two entries sharing an ID would both pay
        // out.
        for (int i = 0; i < products.Length; i++)
        {
            if (products[i].productID.Equals(id))
                inven.Collect(products[i].value);
        }
    }
    //Getter
    public bool IsInit() { return isInit; }
    public int GetLenght()
    {
        int length = 0;

        // Same as products.Length; an empty array gives 0.
        if (products.Length != 0)
            length = products.Length;

        return length;
    }
    public string GetLocalizedPrice(int index)
    {
        // The returned text is the fixed string assigned here; index doesn't change it.
        String result = "观看视频获取";

        if (products.Length != 0)
        {
            string productID = products[index].productID;
        }

        return result;
    }
    /*****************************************************************************************************/
    public void Buy(int index)
    {
        if (products.Length == 0)
            return;

        // Entries without an ID are skipped rather than sent to the store.
        if (products[index].productID == null)
            return;

        // controller is assigned only in OnInitialized.
        controller.InitiatePurchase(products[index].productID);
    }
    public void BuyRemoveAd()
    {
        controller.InitiatePurchase(removeAd);
    }
    //Getter
    public string GetAdStatus() { return adStatus; }
    /*****************************************************************************************************/
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        isInit = false;
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        OnReward(e.purchasedProduct.definition.id);
        // Complete tells Unity IAP that the purchase is finished, so it isn't delivered again.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        // IsInit turns true only after this callback.
        isInit = true;
    }
    /*****************************************************************************************************/
}
