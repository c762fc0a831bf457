using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Networking;

/// <summary>
/// Store listener for the coin packs; it also drives the withdraw flow: choose an amount, enter
/// account details, confirm, then post the request to the server.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";
    public static string coins10ID = "coins10";
    public static string coins50ID = "coins50";
    public static string coins100ID = "coins100";
    public static string coins500ID = "coins500";
    public static string coins1000ID = "coins1000";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";


    /// <summary>
    /// These fields are static, so they outlive this component, and Start initializes purchasing
    /// only while the controller is still null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public Text wCoin, eAmount, iban, accHolder, contact, oneDollar, fiveDollar, tenDollar, twentyDollar, fiftyDollar, feedback, ACK;
    public Button withdrawButton;
    public GameObject accountInfoPanel, wConfirmationPanel, wFeedbackPanel;
    private EventHandler eHandler;
    
    public void GetPricesFromStore()
    {
        // Call only after OnInitialized has set m_StoreController, since it is null before then. A
        // trailing ".00" is dropped, e.g. "$5.00" shows as "$5".
        oneDollar.text = m_StoreController.products.WithID(coins10ID).metadata.localizedPriceString.Replace(".00", string.Empty);
        fiveDollar.text = m_StoreController.products.WithID(coins50ID).metadata.localizedPriceString.Replace(".00", string.Empty);
        tenDollar.text = m_StoreController.products.WithID(coins100ID).metadata.localizedPriceString.Replace(".00", string.Empty);
        twentyDollar.text = m_StoreController.products.WithID(coins500ID).metadata.localizedPriceString.Replace(".00", string.Empty);
        fiftyDollar.text = m_StoreController.products.WithID(coins1000ID).metadata.localizedPriceString.Replace(".00", string.Empty);
    }
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        // The scene must contain an object named EventHandler carrying an EventHandler component.
        eHandler = GameObject.Find("EventHandler").GetComponent<EventHandler>();
        // Withdraw stays disabled until AddWithdrawCoin accepts a step.
        withdrawButton.interactable = false;
    }

    public void OpenWithdrawConfirmation()
    {
        wConfirmationPanel.SetActive(true);
    }   

    private IEnumerator RequestWithdraw()
    {
        WWWForm form = new WWWForm();
        // wCoin.text must parse as an integer; int.Parse throws otherwise.
        form.AddField("amount", int.Parse(wCoin.text));
        form.AddField("status", 1);
        form.AddField("Account_Name", accHolder.text);
        form.AddField("IBAN_number", iban.text);
        form.AddField("contact_number", contact.text);
        form.AddField("t_user", 1);

        string url = PlayerProfile.server + "/api/api/newTransaction";
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        yield return request.SendWebRequest();
        // Network and HTTP errors leave the gold balance untouched; only a completed request
        // deducts coins.
        if (request.isNetworkError)
        {
            print("Inner Network Error: " + request.error);
            if (feedback != null)
            {
                feedback.text = "Withdraw request couldn't be submitted, please try again later.";
            }
        }
        else if (request.isHttpError)
        {
            print("Inner HTTP Error: " + request.responseCode);
            if (feedback != null)
            {
                feedback.text = "Withdraw request couldn't be submitted, please try again later.";
            }
        }
        else if (request.isDone)
        {
            // The withdrawn amount is subtracted from local gold only after the server has
            // accepted the request.
            PlayerProfile.pProfile.AddGold(-1 * int.Parse(wCoin.text));
            eHandler.ShowLessProfile();
            if (feedback != null)
            {
                feedback.text = "Request submitted succesfully!";
            }
            print("Request Submitted!!");

        }
        // The feedback text is cleared two seconds later, whatever the outcome.
        StartCoroutine(LateCall(feedback.gameObject));
    }
    public void SendWithdrawRequest()
    {
        int coin = int.Parse(wCoin.text);
        // An amount of zero or less sends nothing and leaves the panels as they were.
        if(coin > 0){
            StartCoroutine(RequestWithdraw());
            wConfirmationPanel.SetActive(false);
            accountInfoPanel.SetActive(false);
        }
    }
    public void CloseWithdrawConfirmation()
    {
        wConfirmationPanel.SetActive(false);
    }
    public void AddWithdrawCoin(int coin)
    {
        int coins = int.Parse(wCoin.text);
        // The new amount must stay strictly between 0 and current gold, so a step that would reach
        // either bound is ignored.
        if (coins + coin < PlayerProfile.pProfile.currentGold && coins + coin > 0)
        {
            coins += coin;
            // Stored as float so the division below keeps the fraction, e.g. 250 coins shows 2.5
            // in eAmount.
            float value = coins;
            wCoin.text = string.Empty + value;
            eAmount.text = string.Empty + (value / 100);
            withdrawButton.interactable = true;
        }
        
    }
    public void GetAccountInfo()
    {
        int coin = int.Parse(wCoin.text);
        // Uses the same strict upper bound as AddWithdrawCoin, so an amount equal to the balance
        // is refused.
        if (coin < PlayerProfile.pProfile.currentGold)
        {
            accountInfoPanel.SetActive(true);
            
        }
        else
        {
            feedback.text = "Coins should be less than balance!";
            StartCoroutine(LateCall(feedback.gameObject));

        }
    }
    /// <summary>
    /// A panel that has a Text component is emptied but stays active; any other object is hidden.
    /// </summary>
    IEnumerator LateCall(GameObject messagePanel, float time = 2f)
    {
        yield return new WaitForSeconds(time);
        if(messagePanel.GetComponent<Text>() != null)
        {
            messagePanel.GetComponent<Text>().text = string.Empty;
        }
        else
        {
            messagePanel.SetActive(false);
        }
    }
    public void SubmitAccountInfo()
    {
        // All three fields must be non-empty; otherwise nothing happens and no confirmation is
        // shown.
        if (iban.text != string.Empty && accHolder.text != string.Empty && contact.text != string.Empty)
        {
            ACK.text = "Are you sure \n\nIBAN: " + iban.text
                    + "\nAccount Holder: " + accHolder.text + "\nContact: "
                    + contact.text + "\n\nis the VALID information?";
            wConfirmationPanel.SetActive(true);

        }
        
    }
    public void CloseAccountPanel()
    {
        accountInfoPanel.SetActive(false);
    }


    public void InitializePurchasing()
    {
        // Repeat calls after a successful initialization do nothing.
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(coins10ID, ProductType.Consumable);
        builder.AddProduct(coins50ID, ProductType.Consumable);
        builder.AddProduct(coins100ID, ProductType.Consumable);
        builder.AddProduct(coins500ID, ProductType.Consumable);
        builder.AddProduct(coins1000ID, ProductType.Consumable);
        // The subscription's general ID is mapped to a different product ID on each store.
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs()
        {
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Indices 0 to 4 select coins10 through coins1000 in that order; any other value does nothing.
    /// </summary>
    public void BuyConsumable(int i)
    {
        if(i == 0)
        { 
            BuyProductID(coins10ID);
        }
        else if (i == 1)
        {
            
            BuyProductID(coins50ID);
        }
        else if (i == 2)
        {
            BuyProductID(coins100ID);
        }
        else if (i == 3)
        {
            
            BuyProductID(coins500ID);
        }
        else if (i == 4)
        {
            BuyProductID(coins1000ID);
        }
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
        // Notice how we use the general product identifier in spite of this ID being mapped to
        // custom store-specific identifiers above.
        BuyProductID(kProductIDSubscription);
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
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple requires an explicit restore operation, which is conventionally placed in the settings menu.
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
    /// After a failure the controller stays null, so purchases log "Not initialized" and store
    /// prices cannot be read.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Tickets granted per pack: coins10 and coins50 give 1 each, coins100 gives 5, coins500 gives
    /// 10 and coins1000 gives 20.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, coins10ID, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            eHandler.AddTicket(1);

        }
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, coins50ID, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            eHandler.AddTicket(1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins100ID, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            eHandler.AddTicket(5);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins500ID, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            eHandler.AddTicket(10);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins1000ID, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            eHandler.AddTicket(20);
        }
        // A non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // A subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // This flag is set for every purchase, including unrecognized ones. Returning Complete
        // tells Unity IAP the purchase is finished, so it is not delivered again at the next
        // launch.
        PlayerPrefs.SetInt("ticketPurchased",1);
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// The store-specific ID is logged here, while purchases are started with the general ID.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
