using System;
using BaseFramework;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


public class IapManagers : MonoBehaviour, IStoreListener
{
	public static string PRODUCT_2000_COINS = "com.adventure.robin.run.jump.coin1";
	public static string PRODUCT_11000_COINS = "com.adventure.robin.run.jump.coin5";
	public static string PRODUCT_24000_COINS = "com.adventure.robin.run.jump.coin10";
	public static string PRODUCT_52000_COINS = "com.adventure.robin.run.jump.coin20";
	public static string PRODUCT_10_GEMS = "com.adventure.robin.run.jump.gem1";
	public static string PRODUCT_55_GEMS = "com.adventure.robin.run.jump.gem5";
	public static string PRODUCT_120_GEMS = "com.adventure.robin.run.jump.gem10";
	public static string PRODUCT_260_GEMS = "com.adventure.robin.run.jump.gem20";
	public static string PRODUCT_NOADS = "com.adventure.robin.run.jump.special5";
	public static string kProductIDNonConsumable = "nonconsumable";
	public static string kProductIDSubscription = "subscription";
	static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
	static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	public Text[] ListTexts;
	private float timer;
	private float waitTime = 40f;
	private bool isStartTimer;
	private Transform noConnection;

	void Start()
	{
		noConnection = transform.FindChild("GiftMoneyGet");
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			TriggerLoadingEvent(false);
			noConnection.gameObject.SetActive(true);

		}
		else
		{
			if (m_StoreController == null)
			{
				InitializePurchasing();
			}
			else
			{
				SetPrice();
			}
		}
	}


	void Update()
	{
		if (isStartTimer) {
			if (Time.time - timer > waitTime) {
				OnInitializeFailed (InitializationFailureReason.AppNotKnown);
				isStartTimer = false;
			}
		}
	}


	public void CloseNetConnectionPanel()
	{
		noConnection.gameObject.SetActive(false);
	}



	public void InitializePurchasing() {
		if (IsInitialized()) {
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.Configure<IGooglePlayConfiguration>().SetPublicKey ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

		builder.AddProduct (PRODUCT_2000_COINS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_11000_COINS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_24000_COINS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_52000_COINS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_10_GEMS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_55_GEMS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_120_GEMS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_260_GEMS, ProductType.Consumable);
		builder.AddProduct (PRODUCT_NOADS, ProductType.Consumable);

		builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

		builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
				{ kProductNameAppleSubscription, AppleAppStore.Name },
				{ kProductNameGooglePlaySubscription, GooglePlay.Name },
			});
		// And finish adding the subscription product. Notice this uses store-specific IDs, illustrating
		// if the Product ID was configured differently between Apple and Google stores. Also note that
		// one uses the general kProductIDSubscription handle inside the game - the store-specific IDs 
		// must only be referenced here. 

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder);

		timer = Time.time;
		isStartTimer = true;
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void Buy2000Coins()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_2000_COINS);
        UnityReportData.ShopClickOrDone("shop_click_coin0.99");
    }


	public void Buy11000Coins()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_11000_COINS);
        UnityReportData.ShopClickOrDone("shop_click_coin4.99");
    }


	public void Buy24000Coins()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_24000_COINS);
        UnityReportData.ShopClickOrDone("shop_click_coin9.99");
    }


	public void Buy52000Coins()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_52000_COINS);
        UnityReportData.ShopClickOrDone("shop_click_coin19.99");
    }


	public void Buy10Gems()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_10_GEMS);
        UnityReportData.ShopClickOrDone("shop_click_gem0.99");
    }


	public void Buy55Gems()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_55_GEMS);
        UnityReportData.ShopClickOrDone("shop_click_gem4.99");
    }


	public void Buy120Gems()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_120_GEMS);
        UnityReportData.ShopClickOrDone("shop_click_gem9.99");
    }


	public void Buy260Gems()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_260_GEMS);
        UnityReportData.ShopClickOrDone("shop_click_gem19.99");
    }

	public void BuyNoAds()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(PRODUCT_NOADS);
        UnityReportData.ShopClickOrDone("shop_click_4.99once");
    }

	public void BuyNonConsumable()
	{
		// Buy the non-consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDNonConsumable);
	}


	public void BuySubscription()
	{
		// Buy the subscription product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		// Notice how we use the general product identifier in spite of this ID being mapped to
		// custom store-specific identifiers above.
		BuyProductID(kProductIDSubscription);
	}

	public Product GetProductByID(string productId)
	{
		if (IsInitialized())
		{
			return m_StoreController.products.WithID(productId);
		}
		return null;
	} 

	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				TriggerLoadingEvent(true);
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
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
			noConnection.gameObject.SetActive(true);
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
			Debug.Log ("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions ((result) => {
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		isStartTimer = false ;

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

        SetPrice();
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		isStartTimer = false ;
		TriggerLoadingEvent (false);
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
		noConnection.gameObject.SetActive(true);
	}




	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		TriggerLoadingEvent (false);
		if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_2000_COINS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddCoins(2000);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("coincount", 2000);
			EventManager.TriggerEvent("ShowGiftCoin", eventInfo);
            UnityReportData.ShopClickOrDone(string.Empty);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_11000_COINS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddCoins(11000);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("coincount", 11000);
			EventManager.TriggerEvent("ShowGiftCoin", eventInfo);
		}
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_24000_COINS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddCoins(24000);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("coincount", 24000);
			EventManager.TriggerEvent("ShowGiftCoin", eventInfo);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_52000_COINS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddCoins(52000);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("coincount", 52000);
			EventManager.TriggerEvent("ShowGiftCoin", eventInfo);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_10_GEMS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddBlueMoneyNum(10);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("bluecount", 10);
			EventManager.TriggerEvent("ShowGiftBlue", eventInfo);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_55_GEMS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddBlueMoneyNum(55);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("bluecount", 55);
			EventManager.TriggerEvent("ShowGiftBlue", eventInfo);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_120_GEMS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddBlueMoneyNum(120);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("bluecount", 120);
			EventManager.TriggerEvent("ShowGiftBlue", eventInfo);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_260_GEMS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddBlueMoneyNum(260);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("bluecount", 260);
			EventManager.TriggerEvent("ShowGiftBlue", eventInfo);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NOADS, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.AddCoins(12000);
			PlayerData.AddBlueMoneyNum(60);
			EventInfo eventInfo = new EventInfo();
			eventInfo.eventFloat.Add("coincount", 12000);
			eventInfo.eventFloat.Add("bluecount", 60);
			EventManager.TriggerEvent("ShowGiftCoinAndBlue", eventInfo);
			EventManager.TriggerEvent("RemoveAdsSuccess", new EventInfo());
            UnityReportData.ShopClickOrDone("shop_done_4.99once");
        }
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		TriggerLoadingEvent (false);
		Toast.instance.ShowMessage(string.Format("PurchaseFailed. PurchaseFailureReason: {0}", failureReason), 1.5f);
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
			product.definition.storeSpecificId, failureReason));
	}


	private void SetPrice()
	{
		TriggerLoadingEvent (false);
		EventManager.TriggerEvent ("ShowLoadingSuccessUI", new EventInfo ());
		try
		{
			ListTexts[0].text = GetProductByID(PRODUCT_2000_COINS).metadata.localizedPriceString;
			ListTexts[1].text = GetProductByID(PRODUCT_11000_COINS).metadata.localizedPriceString;
			ListTexts[2].text = GetProductByID(PRODUCT_24000_COINS).metadata.localizedPriceString;
			ListTexts[3].text = GetProductByID(PRODUCT_52000_COINS).metadata.localizedPriceString;
			ListTexts[4].text = GetProductByID(PRODUCT_10_GEMS).metadata.localizedPriceString;
			ListTexts[5].text = GetProductByID(PRODUCT_55_GEMS).metadata.localizedPriceString;
			ListTexts[6].text = GetProductByID(PRODUCT_120_GEMS).metadata.localizedPriceString;
			ListTexts[7].text = GetProductByID(PRODUCT_260_GEMS).metadata.localizedPriceString;
			ListTexts[8].text = GetProductByID(PRODUCT_NOADS).metadata.localizedPriceString;
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
	}

	void TriggerLoadingEvent(bool isLoading)
	{
		EventInfo loadingEventInfo = new EventInfo();
		loadingEventInfo.eventBool.Add("isLoading", isLoading);
		EventManager.TriggerEvent ("ShowLoadingIcon", loadingEventInfo);
	}

}
