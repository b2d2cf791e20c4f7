using UnityEngine;
using System.Xml;
using System;
using System.Collections;
using UnityEngine.Purchasing;
using System.Collections.Generic;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    private static string kProductIDConsumable =    "consumable";
    private static string kProductIDNonConsumable = "nonconsumable";
    private static string kProductIDSubscription =  "subscription";

    // Apple App Store-specific product identifiers.
    private static string kProductNameAppleConsumable =    "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameAppleNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameAppleSubscription =  "com.unity3d.test.services.purchasing.subscription";

    // Google Play Store-specific product identifiers.
    private static string kProductNameGooglePlayConsumable =    "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameGooglePlayNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameGooglePlaySubscription =  "com.unity3d.test.services.purchasing.subscription";

    /// <summary>
    /// These are static, so a later Purchaser skips initialization once a controller exists and
    /// keeps the catalogue already loaded.
    /// </summary>
    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // XML data
    string url = "http://shop.example/store/ShopItems.xml";
    private static int itemCountTotal = 0;
    private static int itemCountAvailable = 0;
    private static TextAsset xmlData;
    private static XmlDocument xmlDoc;
    /// <summary>
    /// Holds only the items that match the store version, in catalogue order. Getters take a
    /// position in this list, 0 to Count-1. It stays null until the catalogue loads, so
    /// GetItemCount throws before that.
    /// </summary>
    private static List<ShopStruct> myStruct;

    public GameObject prefabMessageWindow;
    private WindowMessage wm;
    private static Transform myTransform;

    /// <summary>
    /// Each value is a child index inside an item node. Item children must come in exactly this
    /// order.
    /// </summary>
    private enum ItemProperty
    {
        ICON,
        NAME,
        DESCRIPTION,
        DISCOUNT,
        PRODUCT_ID,
        CATEGORY,
        STORE_VERSION
    }

    private void Start()
    {
        myTransform = transform;
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
           // Begin to configure our connection to Purchasing
            StartCoroutine(InitializePurchasing());
        }
    }

    private void ShowMessageWindow(string title, string message, bool hasCloseButton = true)
    {
        GameObject window = Instantiate(prefabMessageWindow);
        RectTransform rt = window.transform.GetComponent<RectTransform>();
        // Passing false keeps the prefab's local layout under this transform.
        rt.SetParent(myTransform, false);
        // wm tracks only the latest window, and CloseMessageWindow removes only that one.
        wm = window.GetComponent<WindowMessage>();
        wm.header.text = title;
        wm.message.text = message;
        if (!hasCloseButton)
        {
            wm.buttonClose.SetActive(false);
        }
    }

    private void CloseMessageWindow()
    {
        if (wm != null)
        {
            Destroy(wm.gameObject);
        }
    }

    public IEnumerator InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            yield break;
        }

        // With no close button, this window stays up until OnInitialized or OnInitializeFailed
        // closes it.
        ShowMessageWindow("PLEASE WAIT", "LOADING STORE...", false);

        ProductType[] pType = { ProductType.Consumable, ProductType.NonConsumable, ProductType.Subscription };
        var module = StandardPurchasingModule.Instance();
        Debug.Log("InitializePurchasing (a)");
        module.useFakeStoreUIMode = FakeStoreUIMode.Default;
        var builder = ConfigurationBuilder.Instance(module);

        WWW www = new WWW(url);
        yield return www;
        if (www.text.Length > 0)
        {
            xmlDoc = new XmlDocument();
            // A null resolver keeps the parser from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(www.text);
            }
            catch (XmlException)
            {
                // An error page in place of the catalogue is left empty and fails below as no catalogue does.
                xmlDoc.RemoveAll();
            }
        }
        // An empty response or a document without a database root element is reported as
        // NoProductsAvailable, and initialization stops.
        if (www.text.Length == 0 || xmlDoc.SelectSingleNode("database") == null)
        {
            OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            yield break;
        }

        Debug.Log("ShopItemTable 2");
        // Every child node of database is treated as one item.
        itemCountTotal = (xmlDoc.SelectSingleNode("database")).ChildNodes.Count;
        XmlNode db = xmlDoc.SelectSingleNode("database");
        myStruct = new List<ShopStruct>();

        // For the Microsoft store, use the mock billing system
        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        Debug.Log("b");
        for (int i = 0; i < itemCountTotal; i++)
        {
            // Items for other store versions are skipped, so list positions can differ from
            // catalogue positions.
            string version = db.ChildNodes[i].ChildNodes[(int)ItemProperty.STORE_VERSION].InnerText;
            if (version.Equals(GameConstants.STORE_VERSION))
            {
                var item = new ShopStruct();
                itemCountAvailable++;

                item.icon = db.ChildNodes[i].ChildNodes[(int)ItemProperty.ICON].InnerText;
                item.product_id = db.ChildNodes[i].ChildNodes[(int)ItemProperty.PRODUCT_ID].InnerText;
                item.is_on_sale = false;
                item.discount = db.ChildNodes[i].ChildNodes[(int)ItemProperty.DISCOUNT].InnerText;
                // The category doubles as an index into pType, where 0, 1 and 2 mean consumable,
                // non-consumable and subscription. Non-numeric text or an index outside 0 to 2
                // throws and ends the coroutine before Initialize, and the loading window stays
                // open.
                item.category = Convert.ToInt32(db.ChildNodes[i].ChildNodes[(int)ItemProperty.CATEGORY].InnerText);
                Debug.Log("Category: " + pType[item.category]);
                item.version = version;
                // The discount is whole-number text. For example, " 15 " parses to 15 and marks
                // the item on sale, while "0" does not.
                if (Convert.ToInt32(item.discount.Trim()) > 0)
                {
                    Debug.Log("discount = " + Convert.ToInt32(item.discount.Trim()));
                    item.is_on_sale = true;
                }

                // The same id is registered for both stores.
                builder.AddProduct(item.product_id, pType[item.category], new IDs
                {
                    { item.product_id, "GooglePlay" },
                    { item.product_id, "AppleAppStore" },
                });
                myStruct.Add(item);
            }
        }
        Debug.Log("c");

        // The result arrives asynchronously in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
        Debug.Log("d");
    }

    public bool IsInitialized()
    {
        if (m_StoreController == null)
        {
            Debug.LogError("88888 storecontroller");
        }
        if (m_StoreExtensionProvider == null)
        {
            Debug.LogError("88888 provider");
        }

        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyItem()
    {
        Debug.Log(GetProductID(MenuShop.currentSelection));
        // currentSelection is used as a list position. Out of range, it throws here, outside
        // BuyProductID's try.
        BuyProductID(GetProductID(MenuShop.currentSelection));
    }

    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }

    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((bool result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // 
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Receipt state is set before the localized data is copied in.
        RefreshReceiptStatus();

        // load localized string from myStruct (from xml) to products
        for (int i = 0; i < myStruct.Count; i++)
        {
            // Every listed id must exist in the store's products. WithID returns null for a
            // missing one, and the next line then throws.
            var product = m_StoreController.products.WithID(myStruct[i].product_id);
            myStruct[i].price = product.metadata.localizedPrice.ToString();
            myStruct[i].name = product.metadata.localizedTitle;
            myStruct[i].description = product.metadata.localizedDescription;

            var removeAppName = "(Tiny Monkey Escape)";
            // Removes this fixed text wherever it appears in the title.
            myStruct[i].name = myStruct[i].name.Replace(removeAppName, string.Empty);
            Debug.Log("Trimmed name: " + myStruct[i].name);
        }

        CloseMessageWindow();
    }

    private void RefreshReceiptStatus()
    {
        for (int i = 0; i < myStruct.Count; i++)
        {
            Debug.Log("Refresh receipt: " + myStruct[i].category);
            // Compares the category with ProductType's numeric value, so this matches only while
            // that enum's order agrees with pType.
            if (myStruct[i].category == (int)ProductType.Consumable)
            {
                myStruct[i].is_purchaseable = true;
            }
            else
            {
                // Reads position i of the store's product list and assumes it lines up with
                // myStruct.
                myStruct[i].is_purchaseable = !m_StoreController.products.all[i].hasReceipt;
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        // Closing first leaves wm pointing at the new error window.
        CloseMessageWindow();
        ShowMessageWindow("UNAVAILABLE", "STORE UNAVAILABLE AT THIS TIME.");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // These sounds play for every purchase callback, including unrecognized ids.
        SoundManager.PlaySfx(SoundManager.SfxIndex.UPGRADE);
        SoundManager.PlaySfx(SoundManager.SfxIndex.CHEER);

        // The comparison is ordinal, so ids must match exactly, including case. The grants are 20,
        // 50 and 80 gems, then 6000 and 13000 coins.
        if (String.Equals("gem_1usd", args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ShowMessageWindow("THANK YOU", "20 BUTTERFLIES ADDED TO YOUR INVENTORY!");
            GameManager.AddGemPurse(20, true);

            GameManager.SaveGame();
        }
        else if (String.Equals("gem_2usd", args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ShowMessageWindow("THANK YOU", "50 BUTTERFLIES ADDED TO YOUR INVENTORY!");
            GameManager.AddGemPurse(50, true);

            GameManager.SaveGame();
        }
        else if (String.Equals("gem_3usd", args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ShowMessageWindow("THANK YOU", "80 BUTTERFLIES ADDED TO YOUR INVENTORY!");
            GameManager.AddGemPurse(80, true);

            GameManager.SaveGame();
        }
        else if (String.Equals("coin_1usd", args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ShowMessageWindow("THANK YOU", "6000 GOLDEN BUGS ADDED TO YOUR INVENTORY!");
            GameManager.AddCoinPurse(6000, true);

            GameManager.SaveGame();
        }
        else if (String.Equals("coin_2usd", args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ShowMessageWindow("THANK YOU", "13000 GOLDEN BUGS ADDED TO YOUR INVENTORY!");
            GameManager.AddCoinPurse(13000, true);

            GameManager.SaveGame();
        }
        else if (String.Equals("no_ads", args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ShowMessageWindow("THANK YOU", "ADS HAVE BEEN REMOVED.");
            // The no-ads state is written to both PlayerPrefs and the save data, and ads are
            // switched off at once.
            PlayerPrefs.SetInt(GameConstants.NO_ADS, 1);
            AdEngine.DisableAds();
            GameManager.myGameSaveData.SetIsNoAds(true);
            GameManager.SaveGame();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            ShowMessageWindow("OOPS!", "UNKNOWN PRODUCT.");
        }

        // Non-consumables that now have a receipt become unpurchaseable.
        RefreshReceiptStatus();

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Any window already open stays; this one is added on top.
        ShowMessageWindow("OOPS!", "PURCHASE FAILED (" + failureReason + ")");
    }

    // MenuShop getter(s)
    public static int GetItemCount()
    {
        return myStruct.Count;
    }

    public static string GetLocalString(string id)
    {
        // id must exactly match a STRING_ID member name, or Enum.Parse throws ArgumentException.
        return StringTable.StringById((StringTable.STRING_ID)Enum.Parse(typeof(StringTable.STRING_ID), id));
    }

    public static string GetIconName(int id)
    {
        return myStruct[id].icon;
    }

    public static string GetName(int id)
    {
        return myStruct[id].name;
    }

    public static string GetProductID(int id)
    {
        return myStruct[id].product_id;
    }

    public static string GetDescription(int id)
    {
        return myStruct[id].description;
    }

    public static string GetPrice(int id)
    {
        return myStruct[id].price;
    }

    public static string GetDiscount(int id)
    {
        return myStruct[id].discount;
    }

    public static bool GetIsOnSale(int id)
    {
        return myStruct[id].is_on_sale;
    }

    public static bool GetIsPurchaseable(int id)
    {
        return myStruct[id].is_purchaseable;
    }
   
    /// <summary>
    /// This is a reference type, so the updates in OnInitialized and RefreshReceiptStatus change
    /// the list entries in place.
    /// </summary>
    private class ShopStruct
    {
        public string icon;
        public string name;
        public string description;
        public string price;
        public string product_id;
        public string discount;
        public bool is_on_sale;
        public int category;
        public string version;
        public bool is_purchaseable;
    }
};
