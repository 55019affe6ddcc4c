using UnityEngine;
using UnityEngine.UI;

using System;
using I2.Loc;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing.Extension;

/// <summary>
/// Singleton store listener that builds the product catalogue, routes buy requests through
/// PurchaseAndroid and grants items by product ID.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance = null;
    public static string kProductIDConsumable =    "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
	
    /// <summary>
    /// Holds exactly 50 IDs to match charTotal; entry i must stay paired with MapManager
    /// charList[i], since a purchase of entry i grants that character.
    /// </summary>
    public static string[] kProductIDChar = new string[50];
	
    public static string kProductIDSubscription =  "subscription";
    private int frameCount = 0;
 
    private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original";
	private int charTotal = 50;

	void Start()
	{
		// Set in Start rather than Awake, so GetInstance returns null until this object's Start
		// has run.
		instance = this;
		
		for(int i=0;i<charTotal;i++){
			// Substring(4) drops the first four characters of each name, so every name needs at
			// least four characters and charList needs at least charTotal entries, or this throws.
			kProductIDChar[i] = "bootclub" + MapManager.GetInstance().charList[i].name.Substring(4) ;
		}
		// These two overrides must come after the loop, which would otherwise overwrite them with
		// the derived IDs.
		kProductIDChar[0] = "bootclubeagle2" ;
		kProductIDChar[1] = "bootclublouise2" ;
		
		// The controller is static, so a Purchaser started after an earlier one has initialized
		// skips this.
		if (m_StoreController == null) {
			InitializePurchasing();
		}
	}
	void FixedUpdate(){
		frameCount++;
	}

    public static Purchaser GetInstance()
    {
        return instance;
    }
  
    // Store controller with which the Purchasing Manager communicates to initiate purchasing.
    public static IStoreController m_StoreController;
 
    // Extension interface to access any store-specific functions beyond the common set.
    private static IExtensionProvider m_StoreExtensionProvider;

    // Cross-platform validator.
    private CrossPlatformValidator validator;
 
    // Indicates whether the Google Play store has been selected.
    private bool m_IsGooglePlayStoreSelected;
 
    public void InitializePurchasing() 
    {
        // Once OnInitialized has stored both references, repeated calls do nothing.
        if (IsInitialized())
        {
            return;
        }

        var module = StandardPurchasingModule.Instance();
        // The FakeStore supports: no-ui (always succeeding), basic ui (purchase pass/fail), and 
        // developer ui (initialization, purchase, failure code setting). These correspond to 
        // the FakeStoreUIMode Enum values passed into StandardPurchasingModule.useFakeStoreUIMode.
        module.useFakeStoreUIMode = FakeStoreUIMode.Default;
        var builder = ConfigurationBuilder.Instance(module);

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Define our products.
        // Either use the GooglePlay constants, a dictionary, or explicit strings for each platform.
        // Use IDs from your Google and Apple developer accounts.
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay;
		
		// Relies on Start having filled kProductIDChar first; an unfilled entry would register a
		// null ID.
		for(int i=0;i<charTotal;i++){
			builder.AddProduct(kProductIDChar[i], ProductType.NonConsumable);
		}

        builder.AddProduct("bootclubcontinue", ProductType.Consumable);
		builder.AddProduct("bootclubpremiumpack", ProductType.NonConsumable);
	    builder.AddProduct("bootcluballchars", ProductType.NonConsumable);
        builder.AddProduct("bootcluballchars_fullprice", ProductType.NonConsumable);
		
		// Built before Initialize so the validator exists by the time ProcessPurchase can run.
		validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        UnityPurchasing.Initialize(this, builder);
    }
	
	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	
	public void BuyConsumable()
	{
		// Buy the consumable product using its general identifier.
		BuyProductID(kProductIDConsumable);
	}
	
	
	public void BuyNonConsumable()
	{
		// Buy the non-consumable product using its general identifier.
		BuyProductID(kProductIDNonConsumable);
        Debug.Log("继续道具不足，购买心把这是");
	}
	
	
	public void BuySubscription()
	{
		// Buy the subscription product using its the general identifier.
		BuyProductID(kProductIDSubscription);
        Debug.Log("BuySubscription");
	}

	public void PurchaseSuccess(string proId){
        Debug.Log("PurchaseSuccess  PurchaseSuccess");

		GameUI.hideLoading();

		for(int i=0;i<charTotal;i++){
			// There is no break, so every matching entry grants its character and the ID checks
			// below still run.
			if (string.Equals(proId, kProductIDChar[i], StringComparison.Ordinal))
			{
				string charName = MapManager.GetInstance().charList[i].name;
				Debug.Log("grant char name: " + charName);
				GameUI.GetInstance().buyPlayer(charName);
		    }                        
		}
		if (string.Equals(proId, "bootclubcontinue", StringComparison.Ordinal))
		{
			// Each continue purchase grants 20.
			GameUI.GetInstance().buyContinue(20);
			GameUI.msgBoxStatus = "continue?";

		}else if (string.Equals(proId, "bootclubpremiumpack", StringComparison.Ordinal))
		{
           if (GameUI.uiPopupActive != null)
            {
                GameObject.Destroy(GameUI.uiPopupActive);
            }
			GameUI.GetInstance().unlockPremiumPack();
		}else if (string.Equals(proId, "bootcluballchars", StringComparison.Ordinal))
		{
            if (GameUI.uiPopupActive != null)
            {
                GameObject.Destroy(GameUI.uiPopupActive);
            }
			GameUI.GetInstance().unlockAllChars();
		}
	}


	public void PurchaseFailed(string id)
	    {
        Debug.Log("PurchaseFailed  PurchaseFailed");
        GameUI.hideLoading();
		    GameUI.msgBoxStatus = "buyCharCancel";
		    GameUI.GetInstance().showPopupMessage("PurchaseFailed");
    }

	public void payCallBack(string end) 
	{
		PurchaseAndroid.getInstance().payCallBack(end);
	}

	
	public void BuyProductID(string productId)
	{

		Debug.Log("buyproduceID = " + productId  + " cur gameObjecName = " + gameObject.name);

        // Purchases go through PurchaseAndroid, not m_StoreController, and the result comes back
        // through PurchaseSuccess or PurchaseFailed.
        PurchaseAndroid.getInstance().purchase(productId, gameObject.name, PurchaseSuccess, PurchaseFailed);

	}
 
    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
		// Restoring needs both store references; only Apple platforms go further.
		if (!IsInitialized())
		{
			// ... we are not initialised.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
            GameUI.GetInstance().showPopupMessage(ScriptLocalization.Get("CONNECTION LOST"));
            return;
		}

 
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {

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
 
 
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    private bool IsPurchaseValid(Product product)
    {
        bool isApple = Application.platform == RuntimePlatform.IPhonePlayer ||
                       Application.platform == RuntimePlatform.OSXPlayer;
        // Stores other than Apple and Google Play skip receipt checks, so every receipt counts as
        // valid there.
        if (!isApple && !m_IsGooglePlayStoreSelected)
        {
            return true;
        }
        try
        {
            validator.Validate(product.receipt);
            return true;
        }
        catch (IAPSecurityException e)
        {
            Debug.Log("Invalid receipt for product '" + product.definition.id + "': " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Every path returns Complete, so the store treats each transaction as finished, whether it
    /// was granted or not.
    /// </summary>
    public  PurchaseProcessingResult  ProcessPurchase(PurchaseEventArgs args) {
		if (!IsPurchaseValid(args.purchasedProduct))
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Receipt not valid for product: '{0}'", args.purchasedProduct.definition.id));
			// An invalid receipt grants nothing, yet it is still marked Complete.
			return PurchaseProcessingResult.Complete;
		}
		for(int i=0;i<charTotal;i++){
			if (string.Equals(args.purchasedProduct.definition.id, kProductIDChar[i], StringComparison.Ordinal))
			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				
				string charName = MapManager.GetInstance().charList[i].name;
				Debug.Log("grant char name: " + charName);
				GameUI.GetInstance().buyPlayer(charName);
				
				return PurchaseProcessingResult.Complete;
		    }                        
		}
		if (string.Equals(args.purchasedProduct.definition.id, "bootclubcontinue", StringComparison.Ordinal))
		{
			GameUI.GetInstance().buyContinue(20);
			GameUI.msgBoxStatus = "continue?";
			return PurchaseProcessingResult.Complete;
		}else if (string.Equals(args.purchasedProduct.definition.id, "bootclubpremiumpack", StringComparison.Ordinal))
		{
            // Closes any open popup before unlocking the pack.
            if (GameUI.uiPopupActive != null)
            {
                GameObject.Destroy(GameUI.uiPopupActive);
            }
			GameUI.GetInstance().unlockPremiumPack();
			return PurchaseProcessingResult.Complete;
		}else if (string.Equals(args.purchasedProduct.definition.id, "bootcluballchars", StringComparison.Ordinal))
		{
            if (GameUI.uiPopupActive != null)
            {
                GameObject.Destroy(GameUI.uiPopupActive);
            }
			GameUI.GetInstance().unlockAllChars();
			return PurchaseProcessingResult.Complete;
		}
        Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		// Unknown IDs are logged and also marked Complete.
		return PurchaseProcessingResult.Complete;
    }
 
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // A failure during a confirmation wait just clears that state; otherwise the failure is
        // recorded as a cancelled continue.
        if (GameUI.msgBoxStatus == "confirmPurchaseWait")
        {
            GameUI.msgBoxStatus = string.Empty;
        }
        else
        {
            GameUI.msgBoxStatus = "continueWhoopsCancel";
        }
        // A duplicate transaction fails silently, without the failure popup.
        if (failureReason != PurchaseFailureReason.DuplicateTransaction)
            GameUI.GetInstance().showPopupMessage(ScriptLocalization.Get("PurchaseFailed"));
	}

 }
