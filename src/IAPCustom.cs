/*
 * Wraps the Android billing manager for consumable purchases. init registers products and
 * listeners and loads the store; billing setup then triggers a product-details request, whose
 * success marks the wrapper initialised and raises CallBackVerification. Buying an item the
 * inventory marks as purchased first consumes it, and a successful consume re-enters buyItem to
 * purchase it again, so repeat buys run as consume-then-purchase. Successful purchases raise
 * CallBackProductBought with the SKU.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPCustom : MonoBehaviour
{
    /// <summary>
    /// Set only when product details are retrieved successfully.
    /// </summary>
    bool _isInited = false;
    private static IAPCustom _instance;
	
	public static IAPCustom instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<IAPCustom>();
			
			return _instance;
		}
	}

    public delegate void CallbackVerificationDelegate();
    public event CallbackVerificationDelegate CallBackVerification;

    public delegate void CallbackBoughtDelegate(String id);
    public event CallbackBoughtDelegate CallBackProductBought;

    /// <summary>
    /// A null list registers nothing; each SKU is passed to the billing manager as given.
    /// </summary>
    public void addProducts(List<string> products = null)
    {
        if (products != null)
        {
            foreach (string s in products)
            {
                Singletone<AndroidInAppPurchaseManager>.instance.addProduct(s);
            }
        }
    }

    /// <summary>
    /// Called from RENVATECManager.InitIAP during its Awake; a null product list only skips
    /// registration.
    /// </summary>
    public void init(List<string> products = null)
    {
        addProducts(products);
		Singletone<AndroidInAppPurchaseManager>.instance.addEventListener ("on_product_purchased", onProductBought);
		Singletone<AndroidInAppPurchaseManager>.instance.addEventListener ("on_product_consumed", OnProductConsumed);
		Singletone<AndroidInAppPurchaseManager> .instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
        Singletone<AndroidInAppPurchaseManager>.instance.loadStore();

        if (SceneManager.debugMode)
            Debug.Log("******************* IAP Initialzed");
    }

    public void ClearData() { }

    public bool isPurchased(string product)
    {
		return Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(product);
    }

    public void buyItem(string productId)
    {
        // An owned item is consumed first; on a successful consume OnProductConsumed calls buyItem
        // again with the same SKU, which then takes the purchase branch if the inventory no longer
        // lists it.
        if (!isPurchased(productId))
        {
            Singletone<AndroidInAppPurchaseManager>.instance.purchase(productId);
        }
        else
        {
            consumeItem(productId);
        }
    }

    public void consumeItem(string productId)
    {
        if (SceneManager.debugMode)
        {
            Debug.Log("Consume");
        }
		Singletone<AndroidInAppPurchaseManager>.instance.consume(productId);
    }

    void onProductBought(CEvent e)
    {
        if (SceneManager.debugMode)
        {
            Debug.Log("onProductBought " + e.data);
        }

        string productSku = string.Empty;

        // The event payload is expected to be a BillingResult carrying the purchase on success.
        BillingResult result = e.data as BillingResult;
        if (result.isFailure)
        {
            // Response 7 goes down the already-owned path: the SKU is consumed, and the consume
            // callback restarts the purchase through buyItem.
            if (result.response == 7)
            {
                if (SceneManager.debugMode)
                {
                    Debug.Log("Item Already Owned");
                }
                productSku = result.purchase.SKU;
                consumeItem(productSku);
            }
            else
            {
                if (SceneManager.debugMode)
                {
                    Debug.Log("Fail");
                    Debug.Log("result.message " + result.message);
                    Debug.Log("result.response " + result.response);
                }
                // Every other failure only shows a message; no event is raised.
                NotificationUI.instance.AddNotification(MessageCustom.instance.TRANSACTION_FAIL);
            }
        }
        else
        {
            productSku = result.purchase.SKU;
            if (SceneManager.debugMode)
            {
                Debug.Log("Success");
                Debug.Log("result.message " + result.message);
                Debug.Log("result.response " + result.response);
                Debug.Log("onProductBought " + productSku);
            }

            NotificationUI.instance.AddNotification(MessageCustom.instance.TRANSACTION_SUCCESS);

            // Re-registers the full product list after each success.
            addProducts(RENVATEC_API.IAP_ITEMS);

            // Subscribers receive the SKU to grant the item; the purchase is not consumed here, so
            // the next buyItem for it will consume first.
            if (CallBackProductBought != null)
            {
                CallBackProductBought(productSku);
            }

            if (SceneManager.debugMode)
            {
                Debug.Log("onProductBought " + productSku);
            }
        }

    }
    void onRestoreTransactionFailed()
    {
        if (NotificationUI.instance != null)
        {
            NotificationUI.instance.AddNotification(MessageCustom.instance.TRANSACTION_FAIL);
        }

        RENVATEC_API.instance.UnBoughtAds();
    }

    void onTransactionFailed(CEvent e)
    {
        if (SceneManager.debugMode)
            Debug.Log("onTransactionFailed");

        if (NotificationUI.instance != null) {
            NotificationUI.instance.AddNotification(MessageCustom.instance.TRANSACTION_FAIL);
        }
    }

    void onVerificationResponce(CEvent e)
    {
        IOSStoreKitVerificationResponse response = e.data as IOSStoreKitVerificationResponse;
        if (response.status == IOSStoreResultCode.STATUS_OK)
        {
            if (CallBackVerification != null)
            {
                CallBackVerification();
            }
        }
        if (SceneManager.debugMode)
            Debug.Log("onVerificationResponce " + response.originalJSON + " " + response.status);
    }

    void OnBillingConnected(CEvent e) {
		BillingResult result = e.data as BillingResult;
		// One-shot: the listener removes itself so a later setup event is ignored.
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		if(result.isSuccess) {
			// Product details are requested only after billing connects successfully; a failed
			// setup leaves _isInited false and raises nothing.
			Singletone<AndroidInAppPurchaseManager> .instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
			Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
		}
	}

	void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
	}

	void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;
		if(result.isSuccess) {
			if (SceneManager.debugMode)
            {
                Debug.Log("Consume success ");
            }
			// Any successful consume, whichever caller started it, leads straight into buyItem for
			// the same SKU.
			buyItem(result.purchase.SKU);
		} else {
			if (SceneManager.debugMode)
            {
                Debug.Log("Consume fail");
            }
            // Consume failures show the transaction-failed message and stop the cycle.
            NotificationUI.instance.AddNotification(MessageCustom.instance.TRANSACTION_FAIL);
        }
        if (SceneManager.debugMode)
            Debug.Log("Consume Response: " + result.response.ToString() + " " + result.message);
	}
	
	void OnRetriveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;
		// Also one-shot, removed before the result is examined.
		Singletone<AndroidInAppPurchaseManager> .instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);

		if(result.isSuccess) {
			_isInited = true;
			if(CallBackVerification != null)
	            CallBackVerification();
		}
			
		if (SceneManager.debugMode)
            Debug.Log("Connection Response: " + result.response.ToString() + " " + result.message);
	}
}
