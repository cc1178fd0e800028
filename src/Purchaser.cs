/*
 * Registers eleven consumable products and one non-consumable with Unity IAP. It exposes one Buy
 * method per product for UI buttons and grants rewards when the store confirms a purchase. Awake
 * sets the product ID strings first, and Start then initializes purchasing, which reads them.
 * Initialization runs only if the static store controller is still null. OnInitialized stores the
 * controller and extension provider. Buy calls go through BuyProductID, and the store answers
 * through ProcessPurchase, which adds the reward to GameValues, saves it and always returns
 * Complete. Restoring purchases is attempted only on Apple platforms.
 */
using System;
using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.SceneManagement;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    
    /// <summary>
    /// Set only by the first Purchaser to wake. Later instances leave it unchanged but still run
    /// their own Awake and Start.
    /// </summary>
    public static Purchaser instance { get; set; }

	/// <summary>
	/// These initial values are replaced in Awake before Start registers products. The IDs sent to
	/// the store and matched in ProcessPurchase are the ones assigned in Awake.
	/// </summary>
	public static string Packof10Invisibility = "Pack_of_10_Invisibility";
	public static string Packof20Invisibility = "Pack_of_20_Invisibility";
	public static string Packof50Invisibility = "Pack_of_50_Invisibility";
	public static string Packof10Tranquilizers = "Pack_of_10_Tranquilizers";
	public static string Packof20Tranquilizers = "Pack_of_20_Tranquilizers";
	public static string Packof50Tranquilizers = "Pack_of_50_Tranquilizers";
	public static string UltimateHeistPack = "Ultimate_Heist_Pack";
	public static string Satchelof500Credits = "Satchel_of_500_Credits";
	public static string Bagof1000Credits = "Bag_of_1000_Credits";
	public static string HugeBagof2000Credits = "Huge_Bag_of_2000_Credits";
	public static string GiaganticBagof5000Credits = "Giagantic_Bag_of_5000_Credits";
	public static string RemoveAds = "Remove_Ads_Heist";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Static, so the controller and extension provider survive scene reloads and new Purchaser
    /// instances. Start skips initialization once they are set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; 
	

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }

        Packof10Invisibility = "10invisibilitypack";
        Packof20Invisibility = "20invisibilitypack";
        Packof50Invisibility = "50packofinvisibility";
        Packof10Tranquilizers = "10tranquilizerpack";
        Packof20Tranquilizers = "20tranquilizerpack";
        Packof50Tranquilizers = "50tranquilizerpack";
        UltimateHeistPack = "ultimateheistpack";
        Satchelof500Credits = "500credits";
        Bagof1000Credits = "1000credits";
        HugeBagof2000Credits = "2000credits";
        GiaganticBagof5000Credits = "5000credits";
        RemoveAds = "noads";
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }


		
	public void InitializePurchasing() 
	{
        // Returns early when both store objects already exist, so a second call does not register
        // the products again.
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct (Packof10Invisibility, ProductType.Consumable);
		builder.AddProduct (Packof20Invisibility, ProductType.Consumable);
		builder.AddProduct (Packof50Invisibility, ProductType.Consumable);
		builder.AddProduct (Packof10Tranquilizers, ProductType.Consumable);
		builder.AddProduct (Packof20Tranquilizers, ProductType.Consumable);
		builder.AddProduct (Packof50Tranquilizers, ProductType.Consumable);
		builder.AddProduct (UltimateHeistPack, ProductType.Consumable);
		builder.AddProduct (Satchelof500Credits, ProductType.Consumable);
		builder.AddProduct (Bagof1000Credits, ProductType.Consumable);
		builder.AddProduct (HugeBagof2000Credits, ProductType.Consumable);
		builder.AddProduct (GiaganticBagof5000Credits, ProductType.Consumable);
		// Registered as NonConsumable, unlike every other product, so the store keeps its
		// ownership record.
		builder.AddProduct (RemoveAds, ProductType.NonConsumable);

        // Initialization is asynchronous. The result arrives later through OnInitialized or
        // OnInitializeFailed, and until then every buy call only logs a failure.
        UnityPurchasing.Initialize(this, builder);
    }

	
	/// <summary>
	/// Both the controller and the extension provider must be set. RestorePurchases needs the
	/// provider and BuyProductID needs the controller.
	/// </summary>
	private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	
	// Buy the consumable product using its general identifier. Expect a response either 
	// through ProcessPurchase or OnPurchaseFailed asynchronously.
    

	public void BuyPackof10Invisibility()
    {
        BuyProductID(Packof10Invisibility);
    }

	public void BuyPackof20Invisibility()
	{
		BuyProductID(Packof20Invisibility);
	}

	public void BuyPackof50Invisibility()
	{
		BuyProductID(Packof50Invisibility);
	}

	public void BuyPackof10Tranquilizers()
	{
        BuyProductID(Packof10Tranquilizers);
	}

	public void BuyPackof20Tranquilizers()
	{
		BuyProductID(Packof20Tranquilizers);
	}

	public void BuyPackof50Tranquilizers()
	{
		BuyProductID(Packof50Tranquilizers);
	}

	public void BuyUltimateHeistPack()
	{
		BuyProductID(UltimateHeistPack);
	}

	public void BuySatchelof500Credits()
	{
		BuyProductID(Satchelof500Credits);
	}

	public void BuyBagof1000Credits()
	{
		BuyProductID(Bagof1000Credits);
	}

	public void BuyHugeBagof2000Credits()
	{
		BuyProductID(HugeBagof2000Credits);
	}

	public void BuyGiaganticBagof5000Credits()
	{
		BuyProductID(GiaganticBagof5000Credits);
	}

	public void BuyRemoveAds()
	{
		BuyProductID(RemoveAds);
	}
		

    /// <summary>
    /// Single path for every Buy method. It needs initialization, a product registered under
    /// productId and availableToPurchase to be true.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID returns null for an ID that was never registered, which the next check turns
            // into a logged failure.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Returns right away. The outcome comes back later through ProcessPurchase or
                // OnPurchaseFailed.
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
        }
    }

	
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        
        // Only iPhone and macOS players attempt a restore. Every other platform only logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only reports whether the restore request finished. Restored items are
            // granted through ProcessPurchase like new purchases.
            apple.RestoreTransactions((result) => 
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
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
        Debug.Log("OnInitialized: PASS");

        // Storing both makes IsInitialized true, which unblocks buying and restoring.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

    }


    /// <summary>
    /// A failure is only logged. Both static fields stay null, so buy calls keep failing until a
    /// later Start retries.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }



    /// <summary>
    /// Matches the product ID against each field with an ordinal, case-sensitive comparison. The
    /// first match decides the reward.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, Packof10Invisibility, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Adds to the saved count. For example, 3 invisibility power-ups become 13, and
            // StoreValues then saves the new total.
            GameValues.Instance.PowerUp_Invisible += 10;
            GameValues.Instance.StoreValues();
        }
		else if (String.Equals(args.purchasedProduct.definition.id, Packof20Invisibility, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.PowerUp_Invisible += 20;
			GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, Packof50Invisibility, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.PowerUp_Invisible += 50;
			GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, Packof10Tranquilizers, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.PowerUp_Gun += 10;
			GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, Packof20Tranquilizers, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.PowerUp_Gun += 20;
			GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, Packof50Tranquilizers, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.PowerUp_Gun += 50;
			GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, UltimateHeistPack, StringComparison.Ordinal))
		{
			// This branch only logs. It changes no GameValues field and calls no save.
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (String.Equals(args.purchasedProduct.definition.id, Satchelof500Credits, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.currentCredits += 500;
            GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, Bagof1000Credits, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.currentCredits += 1000;
            GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, HugeBagof2000Credits, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.currentCredits += 2000;
             GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, GiaganticBagof5000Credits, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			GameValues.Instance.currentCredits += 5000;
            GameValues.Instance.StoreValues();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, RemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Sets the PlayerPrefs key and the in-memory flag. DisplayAd reads adsRemoved, so ads
            // stop without a restart.
            PlayerPrefs.SetInt("adsRemoved", 1);
            GameValues.Instance.adsRemoved = true;
		}
		
        else 
        {
            // An unknown ID grants nothing but still reaches the Complete return below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells Unity IAP the transaction is finished. Every branch returns it, including
        // unrecognized products.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID rather than the product ID used in the other messages.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
