/*
 * Sets up Unity IAP with ten consumable products, fills the store UI with their localized titles,
 * prices and descriptions once the store initializes, and starts purchases from button handlers.
 * Products are addressed by fixed positions in controller.products.all, so the index constants,
 * the AddProduct list and the multiplier table must stay in step. Each purchase starter is guarded
 * by m_PurchaseInProgress, which ProcessPurchase and OnPurchaseFailed clear. On a completed
 * purchase the receipt is validated on Google Play and Apple platforms. Bundles are then handed to
 * OffersManager, and coin packs grant totalLevelCoins times a per-pack multiplier, where
 * totalLevelCoins comes from LoadValues.
 */
using System;
using System.Collections.Generic;
using IronGiant;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Positions in controller.products.all: 0 to 6 are coin packs and 7 to 9 are bundles, read by
	/// OnInitialized, GetCoinPackMultiplier and the purchase starters.
	/// </summary>
	const int iap_CoinPack1_Index = 0;
	const int iap_CoinPack2_Index = 1;
	const int iap_CoinPack3_Index = 2;
	const int iap_CoinPack4_Index = 3;
	const int iap_CoinPack5_Index = 4;
    const int iap_CoinPack6_Index = 5;
    const int iap_CoinPack7_Index = 6;

    const int iap_bundlePack1_Index = 7;
    const int iap_bundlePack2_Index = 8;
    const int iap_bundlePack3_Index = 9;

    /// <summary>
    /// The five named values match the first five coin-pack index constants; NONE takes the value
    /// 5.
    /// </summary>
    public enum IAP_ID
	{
		IAP_ID_HANDFUL_OF_COINS = 0,
		IAP_ID_BAG_OF_COINS = 1,
		IAP_ID_BOX_OF_COINS = 2,
		IAP_ID_CRATE = 3,
		IAP_ID_CRATE_OF_COINS = 4,
		NONE
	}

	/// <summary>
	/// Title, reward, cost and description labels for each coin pack, filled by OnInitialized and
	/// LoadValues.
	/// </summary>
	public Text iap_CoinPack1_Title;
	public Text iap_CoinPack2_Title;
    public Text iap_CoinPack3_Title;
    public Text iap_CoinPack4_Title;
	public Text iap_CoinPack5_Title;
    public Text iap_CoinPack6_Title;
    public Text iap_CoinPack7_Title;

    public Text iap_CoinPack1_RewardDes;
    public Text iap_CoinPack2_RewardDes;
    public Text iap_CoinPack3_RewardDes;
    public Text iap_CoinPack4_RewardDes;
    public Text iap_CoinPack5_RewardDes;
    public Text iap_CoinPack6_RewardDes;
    public Text iap_CoinPack7_RewardDes;

    public Text iap_CoinPack1_Cost;
	public Text iap_CoinPack2_Cost;
	public Text iap_CoinPack3_Cost;
	public Text iap_CoinPack4_Cost;
	public Text iap_CoinPack5_Cost;
    public Text iap_CoinPack6_Cost;
    public Text iap_CoinPack7_Cost;

    public Text iap_CoinPack1_Description;
    public Text iap_CoinPack2_Description;
    public Text iap_CoinPack3_Description;
    public Text iap_CoinPack4_Description;
    public Text iap_CoinPack5_Description;
    public Text iap_CoinPack6_Description;
    public Text iap_CoinPack7_Description;

    public static StoreManager instance = null;

	void Awake()
	{
		instance = this;

        var module = StandardPurchasingModule.Instance();

        // The Standard Purchasing Module has many options for translating between platform store specific product identifiers and names specific to this game. 
        // This requires a ConfigurationBuilder and adding the product to the PurchasingModule.
        var builder = ConfigurationBuilder.Instance(module);

		builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");


		// Receipts are checked in ProcessPurchase only when this is true or on Apple platforms;
		// other Android stores skip the check.
		m_IsGooglePlayStoreSelected =
			Application.platform == RuntimePlatform.Android &&
			module.androidStore == AndroidStore.GooglePlay;


		// The index constants choose products by position in products.all, not by id, so any
		// change to this list must keep the two in step.
		builder.AddProduct("irongiants.coinpack0", ProductType.Consumable);
		builder.AddProduct("irongiants.coinpack1", ProductType.Consumable);
		builder.AddProduct("irongiants.coinpack2", ProductType.Consumable);
		builder.AddProduct("irongiants.coinpack6", ProductType.Consumable);
		builder.AddProduct("irongiants.coinpack3", ProductType.Consumable);
		builder.AddProduct("irongiants.coinpack4", ProductType.Consumable);
		builder.AddProduct("irongiants.coinpack5", ProductType.Consumable);

		builder.AddProduct("irongiants.bundlepack1", ProductType.Consumable);
		builder.AddProduct("irongiants.bundlepack2", ProductType.Consumable);
		builder.AddProduct("irongiants.bundlepack3", ProductType.Consumable);

		// Built from tangle data and the bundle identifier; ProcessPurchase uses it to check
		// receipts.
		validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
			AppleTangle.Data(), Application.bundleIdentifier);

		// Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed;
		// m_Controller stays null until OnInitialized runs, and every purchase starter needs it.
		UnityPurchasing.Initialize(this, builder);
	}


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_Controller = controller;

        // Store specific subsystem, for accessing device-specific store features.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        // Deferred purchases reach OnDeferred, which only logs them.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

		// Logs the metadata of each purchasable product for debugging.
		foreach (var item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ",
					new[]
					{
						item.metadata.localizedTitle,
						item.metadata.localizedDescription,
						item.metadata.isoCurrencyCode,
						item.metadata.localizedPrice.ToString(),
						item.metadata.localizedPriceString,
						item.transactionID,
						item.receipt
					}));
			}
		}

		// Drops everything from the first '(' onward, so a title such as "Bag (My Game)" becomes
		// "Bag " with its trailing space kept; a title without '(' is used whole.
		string title = controller.products.all[iap_CoinPack1_Index].metadata.localizedTitle;
		int startIndex = title.IndexOf('(');
		iap_CoinPack1_Title.text = startIndex >= 0 ? title.Remove(startIndex) : title;

		title = controller.products.all[iap_CoinPack2_Index].metadata.localizedTitle;
		startIndex = title.IndexOf('(');
		iap_CoinPack2_Title.text = startIndex >= 0 ? title.Remove(startIndex) : title;

		title = controller.products.all[iap_CoinPack3_Index].metadata.localizedTitle;
		startIndex = title.IndexOf('(');
		iap_CoinPack3_Title.text = startIndex >= 0 ? title.Remove(startIndex) : title;

		title = controller.products.all[iap_CoinPack4_Index].metadata.localizedTitle;
		startIndex = title.IndexOf('(');
		iap_CoinPack4_Title.text = startIndex >= 0 ? title.Remove(startIndex) : title;

		title = controller.products.all[iap_CoinPack5_Index].metadata.localizedTitle;
		startIndex = title.IndexOf('(');
		iap_CoinPack5_Title.text = startIndex >= 0 ? title.Remove(startIndex) : title;

		title = controller.products.all[iap_CoinPack6_Index].metadata.localizedTitle;
		startIndex = title.IndexOf('(');
		iap_CoinPack6_Title.text = startIndex >= 0 ? title.Remove(startIndex) : title;

		title = controller.products.all[iap_CoinPack7_Index].metadata.localizedTitle;
		startIndex = title.IndexOf('(');
		iap_CoinPack7_Title.text = startIndex >= 0 ? title.Remove(startIndex) : title;


        iap_CoinPack1_Cost.text = controller.products.all[iap_CoinPack1_Index].metadata.localizedPriceString;
        iap_CoinPack2_Cost.text = controller.products.all[iap_CoinPack2_Index].metadata.localizedPriceString;
        iap_CoinPack3_Cost.text = controller.products.all[iap_CoinPack3_Index].metadata.localizedPriceString;
        iap_CoinPack4_Cost.text = controller.products.all[iap_CoinPack4_Index].metadata.localizedPriceString;
        iap_CoinPack5_Cost.text = controller.products.all[iap_CoinPack5_Index].metadata.localizedPriceString;
		iap_CoinPack6_Cost.text = controller.products.all[iap_CoinPack6_Index].metadata.localizedPriceString;
		iap_CoinPack7_Cost.text = controller.products.all[iap_CoinPack7_Index].metadata.localizedPriceString;

        // Bundle prices go to OffersManager's labels, since this class has no fields for them.
        OffersManager.instance.costText_Light.text = controller.products.all[iap_bundlePack1_Index].metadata.localizedPriceString;
        OffersManager.instance.costText_Medium.text = controller.products.all[iap_bundlePack2_Index].metadata.localizedPriceString;
        OffersManager.instance.costText_Heavy.text = controller.products.all[iap_bundlePack3_Index].metadata.localizedPriceString;


        iap_CoinPack1_Description.text = controller.products.all[iap_CoinPack1_Index].metadata.localizedDescription;
        iap_CoinPack2_Description.text = controller.products.all[iap_CoinPack2_Index].metadata.localizedDescription;
        iap_CoinPack3_Description.text = controller.products.all[iap_CoinPack3_Index].metadata.localizedDescription;
        iap_CoinPack4_Description.text = controller.products.all[iap_CoinPack4_Index].metadata.localizedDescription;
        iap_CoinPack5_Description.text = controller.products.all[iap_CoinPack5_Index].metadata.localizedDescription;
        iap_CoinPack6_Description.text = controller.products.all[iap_CoinPack6_Index].metadata.localizedDescription;
        iap_CoinPack7_Description.text = controller.products.all[iap_CoinPack7_Index].metadata.localizedDescription;

    }

	# region Purchase Calling

	/// <summary>
	/// Set in OnInitialized; every purchase starter and GetCoinPackMultiplier dereference it.
	/// </summary>
	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;

	private bool m_IsGooglePlayStoreSelected;

	private string m_LastTransationID;
	private string m_LastReceipt;

	private string m_CloudMoolahUserName;
	/// <summary>
	/// Lock against overlapping purchases: each starter sets it, and ProcessPurchase and
	/// OnPurchaseFailed clear it.
	/// </summary>
	private bool m_PurchaseInProgress;

	private Selectable m_InteractableSelectable; // Utility to Get interactable if associated with button.
	private bool m_IsLoggedIn;

	private CrossPlatformValidator validator;

    /// <summary>
    /// Coin value of one level, refreshed by LoadValues whenever StorePanel is enabled;
    /// ProcessPurchase multiplies it by the pack's multiplier. totalLevelCoinsMultiplier is written
    /// by the coin-pack starters.
    /// </summary>
    BigInteger totalLevelCoins;
    int totalLevelCoinsMultiplier;

	# endregion

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		m_LastTransationID = e.purchasedProduct.transactionID;
		m_LastReceipt = e.purchasedProduct.receipt;
		// Cleared before validation, so the lock is released even when the receipt is then
		// rejected.
		m_PurchaseInProgress = false;

		// Validation runs only on these platforms; anywhere else the reward is granted without a
		// receipt check.
		if (m_IsGooglePlayStoreSelected || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS)
		{
			try
			{
				// Validate throws IAPSecurityException for an invalid receipt; the loop that
				// follows only logs its contents.
				IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
				Debug.Log("Receipt is valid. Contents:");
				foreach (IPurchaseReceipt productReceipt in result)
				{
					Debug.Log(productReceipt.productID);
					Debug.Log(productReceipt.purchaseDate);
					Debug.Log(productReceipt.transactionID);

					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google)
					{
						Debug.Log(google.purchaseState);
						Debug.Log(google.purchaseToken);
					}

					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple)
					{
						Debug.Log(apple.originalTransactionIdentifier);
						Debug.Log(apple.subscriptionExpirationDate);
						Debug.Log(apple.cancellationDate);
						Debug.Log(apple.quantity);
					}
				}
			}
			catch (IAPSecurityException)
			{
				Debug.Log("Invalid receipt, not unlocking content");
				AnalyticsManager.instance.LogDesignEvent("IAP_Purchase_Status:ReceiptNotValidated");
				// Returning Complete for a rejected receipt tells the store the transaction is
				// finished without granting anything, so it is not delivered again.
				return PurchaseProcessingResult.Complete;
			}
		}

		AnalyticsManager.instance.LogDesignEvent("IAP_Purchase_Status:" + e.purchasedProduct.definition.id);

		// Bundle ids are matched by string and their rewards are handled in OffersManager; every
		// other id is treated as a coin pack.
		if (e.purchasedProduct.definition.id.Equals ("irongiants.bundlepack1"))
		{
			OffersManager.instance.LightValuePackPurchaseSuccessFul();
		}
		else if (e.purchasedProduct.definition.id.Equals ("irongiants.bundlepack2"))
		{
			OffersManager.instance.MediumValuePackPurchaseSuccessFul();
		}
		else if (e.purchasedProduct.definition.id.Equals ("irongiants.bundlepack3"))
		{
			OffersManager.instance.HeavyValuePackPurchaseSuccessFul();
		}
		else
		{
			// With totalLevelCoins at 500, the second pack gives 500 × 50 = 25000 coins, added and
			// shown; an id not in the table gets 0 and adds nothing.
			int coinPackMultiplier = GetCoinPackMultiplier(e.purchasedProduct.definition.id);

			GeneralManager.instance.AddToTotalIron(totalLevelCoins * coinPackMultiplier);

			string convertedIron = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * coinPackMultiplier);
			GenericNotification.instance.ShowNotification(convertedIron + " Coins Added");
		}


		return PurchaseProcessingResult.Complete;
    }

	private int GetCoinPackMultiplier(string productId)
	{
		// Compares against the ids found at fixed positions rather than literal ids; packs 5 to 7
		// all give 1000.
		Product[] all = m_Controller.products.all;
		if (productId == all[iap_CoinPack1_Index].definition.id) return 20;
		if (productId == all[iap_CoinPack2_Index].definition.id) return 50;
		if (productId == all[iap_CoinPack3_Index].definition.id) return 100;
		if (productId == all[iap_CoinPack4_Index].definition.id) return 200;
		if (productId == all[iap_CoinPack5_Index].definition.id) return 1000;
		if (productId == all[iap_CoinPack6_Index].definition.id) return 1000;
		if (productId == all[iap_CoinPack7_Index].definition.id) return 1000;
		return 0;
	}

	/// <summary>
	/// Only logs and releases the lock; the failure reason is not used.
	/// </summary>
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		AnalyticsManager.instance.LogDesignEvent("IAP_Purchase_Status:PurchaseFailed");

		m_PurchaseInProgress = false;
	}

	/// <summary>
	/// Every case is empty, so after a failed initialization m_Controller stays null.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		switch (error)
		{
			case InitializationFailureReason.AppNotKnown:
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				break;
			case InitializationFailureReason.NoProductsAvailable:
				break;
		}
	}

	private void OnTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}

	private void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
	}

	/// <summary>
	/// Called from StorePanel.OnEnable; recomputes totalLevelCoins and writes each reward label as
	/// a multiple of it, e.g. 500 coins makes pack 3 show 500 × 30 = 15000.
	/// </summary>
	public void LoadValues()
	{

        totalLevelCoins = GetCurrentLevelGold();

        iap_CoinPack1_RewardDes.text = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * 10);
        iap_CoinPack2_RewardDes.text = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * 20);
        iap_CoinPack3_RewardDes.text = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * 30);
        iap_CoinPack4_RewardDes.text = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * 50);
        iap_CoinPack5_RewardDes.text = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * 100);
		iap_CoinPack6_RewardDes.text = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * 200);
		iap_CoinPack7_RewardDes.text = GeneralManager.instance.ConvertBigIntegerToString(totalLevelCoins * 1000);

	}


    void OnEnable()
    {

    }

    /// <summary>
    /// Sums nine minion rewards plus the reward of the first boss or mega boss found from the
    /// current sequence position onward; with a minion reward of 10 and a boss next giving 200, the
    /// result is 9 × 10 + 200 = 290. If sequenceIndex is negative or neither boss type appears,
    /// only minions count.
    /// </summary>
    public BigInteger GetCurrentLevelGold()
	{
        BigInteger minionGold = RobotsManager.instance.GetMinionKillRewardForCurrentLevel();
        BigInteger bossGold = 0;
        BigInteger megaBossGold = 0;

        int sequenceIndex = RobotsManager.instance.GetRobotSequenceIndex();
        if (sequenceIndex >= 0)
        {
            // The scan stops at the first BOSS or MEGA_BOSS, so at most one of bossGold and
            // megaBossGold is non-zero.
            for (int i = sequenceIndex; i < RobotsManager.instance.robotsSequence.Length; i++)
            {
                if (RobotsManager.instance.robotsSequence[i] == RobotsManager.ROBOT_TYPE.BOSS)
                {
                    bossGold = RobotsManager.instance.GetBossKillRewardForCurrentLevel();
                    break;
                }
                else if (RobotsManager.instance.robotsSequence[i] == RobotsManager.ROBOT_TYPE.MEGA_BOSS)
                {
                    megaBossGold = RobotsManager.instance.GetMegaBossKillRewardForCurrentLevel();
                    break;
                }
            }
        }

        return (9 * minionGold + bossGold + megaBossGold);
    }

	/// <summary>
	/// All starters share one pattern: refuse while a purchase is pending, set the lock, then ask
	/// the controller to buy the product at the pack's index.
	/// </summary>
	public void Initiate_KiloPack_Purchase()
	{
		if (m_PurchaseInProgress == true)
		{
			Debug.Log("Please wait, purchasing ...");
			return;
		}

		totalLevelCoinsMultiplier = 20;
		m_PurchaseInProgress = true;

		m_Controller.InitiatePurchase(m_Controller.products.all[iap_CoinPack1_Index]);	
	}

	/// <summary>
	/// The press is logged even when the starter returned early because a purchase was pending.
	/// </summary>
	public void IAP_CoinPack1_Pressed()
	{
        Initiate_KiloPack_Purchase();
        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:KiloPack");
	}

	public void Initiate_MegaPack_Purchase()
	{
		if (m_PurchaseInProgress == true)
		{
			Debug.Log("Please wait, purchasing ...");
			return;
		}


		totalLevelCoinsMultiplier = 50;
		m_PurchaseInProgress = true;

		m_Controller.InitiatePurchase(m_Controller.products.all[iap_CoinPack2_Index]);
	}

	public void IAP_CoinPack2_Pressed()
	{
		Initiate_MegaPack_Purchase();
        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:MegaPack");
	}

    public void IAP_CoinPack3_Pressed()
    {
        Initiate_GigaPack_Purchase();
        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:GigaPack");

    }

    public void Initiate_GigaPack_Purchase()
    {
        if (m_PurchaseInProgress == true)
        {
            Debug.Log("Please wait, purchasing ...");
            return;
        }

        totalLevelCoinsMultiplier = 100;
        m_PurchaseInProgress = true;

        m_Controller.InitiatePurchase(m_Controller.products.all[iap_CoinPack3_Index]);    
    }

	public void IAP_CoinPack4_Pressed()
	{
        Initiate_TerraPack_Purchase();
        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:TerraPack");
    }

    public void Initiate_TerraPack_Purchase()
    {
        if (m_PurchaseInProgress == true)
        {
            Debug.Log("Please wait, purchasing ...");
            return;
        }

        totalLevelCoinsMultiplier = 200;
        m_PurchaseInProgress = true;

        m_Controller.InitiatePurchase(m_Controller.products.all[iap_CoinPack4_Index]);
    }


    public void Initiate_PetaPack_Purchase()
	{
		if (m_PurchaseInProgress == true)
		{
			Debug.Log("Please wait, purchasing ...");
			return;
		}

		totalLevelCoinsMultiplier = 1000;
		m_PurchaseInProgress = true;

		m_Controller.InitiatePurchase(m_Controller.products.all[iap_CoinPack5_Index]);
	}

	public void Initiate_ExaPack_Purchase()
	{
		if (m_PurchaseInProgress == true)
		{
			Debug.Log("Please wait, purchasing ...");
			return;
		}

		totalLevelCoinsMultiplier = 1000;
		m_PurchaseInProgress = true;

		m_Controller.InitiatePurchase(m_Controller.products.all[iap_CoinPack6_Index]);
	}

	public void Initiate_ZetaPack_Purchase()
	{
		if (m_PurchaseInProgress == true)
		{
			Debug.Log("Please wait, purchasing ...");
			return;
		}

		totalLevelCoinsMultiplier = 1000;
		m_PurchaseInProgress = true;

		m_Controller.InitiatePurchase(m_Controller.products.all[iap_CoinPack7_Index]);
	}

	public void IAP_CoinPack5_Pressed()
	{
		Initiate_PetaPack_Purchase();
        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:PetaPack");
    }

	public void IAP_CoinPack6_Pressed()
	{
		Initiate_ExaPack_Purchase();
		AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:ExaPack");
	}

	public void IAP_CoinPack7_Pressed()
	{
		Initiate_ZetaPack_Purchase();
		AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:ZetaPack");
	}

    /// <summary>
    /// Bundle handlers repeat the guard inline and leave totalLevelCoinsMultiplier alone, since
    /// OffersManager grants their rewards.
    /// </summary>
    public void IAP_LightValuePack_Pressed()
    {

        if (m_PurchaseInProgress == true)
        {
            Debug.Log("Please wait, purchasing ...");
            return;
        }

        m_PurchaseInProgress = true;

        m_Controller.InitiatePurchase(m_Controller.products.all[iap_bundlePack1_Index]);

        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:LightValuePack");
    }

    public void IAP_MediumValuePack_Pressed()
    {
        if (m_PurchaseInProgress == true)
        {
            Debug.Log("Please wait, purchasing ...");
            return;
        }

        m_PurchaseInProgress = true;

        m_Controller.InitiatePurchase(m_Controller.products.all[iap_bundlePack2_Index]);
        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:MediumValuePack");
    }

    public void IAP_HeavyValuePack_Pressed()
    {
        if (m_PurchaseInProgress == true)
        {
            Debug.Log("Please wait, purchasing ...");
            return;
        }

        m_PurchaseInProgress = true;

        // Logs the id and definition of all three bundles at error level before the purchase
        // starts.
        Debug.LogError("InitiatePurchase1:" + m_Controller.products.all[iap_bundlePack1_Index].definition.id + ":" + m_Controller.products.all[iap_bundlePack1_Index].definition);
        Debug.LogError("InitiatePurchase2:" + m_Controller.products.all[iap_bundlePack2_Index].definition.id + ":" + m_Controller.products.all[iap_bundlePack2_Index].definition);
        Debug.LogError("InitiatePurchase3:" + m_Controller.products.all[iap_bundlePack3_Index].definition.id + ":" + m_Controller.products.all[iap_bundlePack3_Index].definition);

        m_Controller.InitiatePurchase(m_Controller.products.all[iap_bundlePack3_Index]);

        AnalyticsManager.instance.LogDesignEvent("IAP_Pressed:HeavyValuePack");

    }

    void Start()
	{

	}

	void Update()
	{
		

	}
}
