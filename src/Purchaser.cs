using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{

    #region instance
    /////////////////////      instance       //////////////////////
    protected static Purchaser instance;

    /// <summary>
    /// シーンを跨いでも単一でいたいPurchaserクラスのインスタンスを方法を提供します
    /// </summary>
    public static Purchaser Instance
    {
        // Looks up a scene object lazily and caches it. It returns null when no Purchaser is
        // loaded, so callers must check.
        get
        {
            if (instance == null)
            {
                instance = (Purchaser)FindObjectOfType(typeof(Purchaser));

                if (instance == null)
                {
                    Debug.LogError("SoundManager Instance Error");
                }
            }

            return instance;
        }
    }
    ////////////////////////////////////////////////////////////////
    #endregion instance

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    /// <summary>
    /// Static, so the store connection outlives any one Purchaser object; Awake skips setup once it
    /// is set.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Generic id of the purchase in flight. BuyProductID sets it, and ProcessPurchase only
    /// recognises that id. Before any purchase it is empty.
    /// </summary>
    private static string kProductIDConsumable = string.Empty;

    void Awake()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

		// Setup only runs once the shop list is loaded. With an empty list nothing is registered,
		// and a later BuyProductID retries setup.
		if(WebAPI.shop_list.Count != 0)
		{
		    //FakeStoreを適用
		    StandardPurchasingModule purchasing = StandardPurchasingModule.Instance();
		    // Only has effect when the fake store runs, as in the Editor.
		    purchasing.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

		    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		    // Entries are read by keys 1 to Count, so the list must be numbered from 1 without
		    // gaps. The key becomes the generic product id, e.g. the third entry is registered as
		    // "3".
		    for(int num = 1; num <= WebAPI.shop_list.Count; num++)
		    {
		        var shop_item = WebAPI.shop_list[num];
		        string item_id = num.ToString();

		        // Maps the generic id to each store's own SKU, so callers always buy by the
		        // numeric id.
		        builder.AddProduct(item_id, ProductType.Consumable, new IDs{
		            { shop_item.apple, AppleAppStore.Name },
		            { shop_item.google, GooglePlay.Name }
		        });
		    }

		    // Asynchronous. OnInitialized or OnInitializeFailed follows, and until then
		    // IsInitialized stays false.
		    UnityPurchasing.Initialize(this, builder);
		}
    }


    /// <summary>
    /// Both references are set together in OnInitialized, so either both are set or neither.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
		
    }
    public void BuyNonConsumable()
    {
		
    }

    public void BuySubscription()
    {
		
    }

    public void BuyProductID(string productId)
    {
        // Any exception is only logged; the caller gets no signal that the purchase did not start.
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // Products the store did not return, or has marked unavailable, are skipped here.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));

                    // Only one purchase is tracked; starting another before ProcessPurchase
                    // overwrites this id.
                    kProductIDConsumable = productId;
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                // Only starts setup; the purchase is not retried, so the caller must buy again
                // after OnInitialized.
                InitializePurchasing();
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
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
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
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
    }


    /// <summary>
    /// Both references stay null, so the next BuyProductID tries setup again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Restored or redelivered purchases arrive here too. Unless their id matches the pending one,
    /// they only reach the unrecognised branch.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The receipt must contain "Store" and "Payload". A missing key or a non-JSON receipt
            // throws out of this method.
            var receiptJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize(args.purchasedProduct.receipt);

            string storeInfo = (string)receiptJson["Store"];

            //storeはGooglePlayの場合はそのまま、AppleAppStoreならAppleAppStoreと入っている

            // The intent or precise format of the store spefic information for a particular purchase is deliberately left unspecified
            string receiptPayload = (string)receiptJson["Payload"];
            // Only Google Play payloads are parsed. Other stores leave the BakumatsuManager fields
            // as they were.
            if(storeInfo == "GooglePlay")
            {
                // The Google payload is itself a JSON string holding the purchase data ("json")
                // and its "signature".
                var payloadJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize(receiptPayload);

                string jsonString = string.Empty;
                object tmpStr;
                if( payloadJson.TryGetValue( "json", out tmpStr ) )
                {
                    jsonString = (string)payloadJson["json"];
                    // The server receipt check needs this data together with the signature and
                    // token below.
                    BakumatsuManager.gpJson = (string)payloadJson["json"];             
				    Debug.Log("Android palyload json : " + (string)payloadJson["json"]);
                }
                else{
                    Debug.Log( "Key not found : json" );
                }

                string gpSig = string.Empty;
                if( payloadJson.TryGetValue( "signature", out tmpStr  ) )
                {
                    BakumatsuManager.gpSig = (string)payloadJson["signature"];
                    Debug.Log("Android palyload signature : " + (string)payloadJson["signature"]);
                }
                else{
                    Debug.Log( "Key not found : signature" );
                }

                string gpToken = string.Empty;
                // The token sits inside the "json" string, so it is only read when that was found.
                if( jsonString != string.Empty )
                {
                    var jsonJson = (Dictionary<string, object>)MiniJSON.Json.Deserialize(jsonString);
                    if( jsonJson.TryGetValue( "purchaseToken", out tmpStr  ) )
                    {
                        BakumatsuManager.gpToken = (string)jsonJson["purchaseToken"];
                        Debug.Log("Android palyload purchaseToken : " + (string)jsonJson["purchaseToken"]);
                    }
                    else{
                        Debug.Log( "Key not found : purchaseToken" );
                    }
                }
                    
            }
            // Cleared so a later delivery of the same id is not handled again.
            kProductIDConsumable = string.Empty;
        }   
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
           
        }
		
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
        // No receipt follows, so the pre-buy and the receipt wait that BakumatsuManager started for
        // this purchase end here, and a later purchase waits for its own.
        BakumatsuManager.Instance.StopAllCoroutines();
        WebAPI.prebuy_bool = false;
    }

    /// <summary>
    /// Throws if called before setup has completed, since the controller is still null. Unknown ids
    /// are ignored.
    /// </summary>
    public void OnPurcheseFinished(string productId)
    {

        Product product = m_StoreController.products.WithID(productId);
        if (product != null)
        {
            m_StoreController.ConfirmPendingPurchase(product);
        }
    }
		
}
