/*
 * Drives the welcome scene's store and withdraw UI with text commands ("press", "type", "wait")
 * and checks the effects in the shared PlayerProfile, PlayerPrefs, the PlayFab user data, the fake
 * server and the on-screen text. xUnit builds a new instance for every test, so the constructor
 * resets the shared state before each one. It clears the PlayFab data, registers user "w-1", seeds
 * the profile with a 500 gold balance and opens the scene.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Shared singleton that outlives each test instance; anything a test sets on it stays set
    /// unless reseeded.
    /// </summary>
    private static PlayerProfile Profile => PlayerProfile.pProfile;

    public StoreTests()
    {
        // Clearing here lets the empty check and the "37" check see only the current test's
        // writes.
        PlayFabClientAPI.UserData.Clear();
        Server.AddUser("w-1", "Wes");
        Profile.offlinemode("Wes", "w-1", 1, 500, 500, 0, 0, 0, 0, 0, 0);
        Open("OnlineWelcomeScene");
    }

    [Fact]
    public void PricesComeFromTheStoreWithoutCents()
    {
        // The label suffixes are not the dollar amounts: Price10 shows "$1" and Price1000 shows
        // "$50".
        Run("press EventHandler OpenStore 0", "press ShopManager GetPricesFromStore");
        Assert.Equal(("$1", "$5", "$10", "$20", "$50"), (TextOf("Price10"), TextOf("Price50"), TextOf("Price100"), TextOf("Price500"), TextOf("Price1000")));
    }

    [Fact]
    public void UnpaidPurchasesAreRefused()
    {
        // The store does not pay by default, so each purchase goes to OnPurchaseFailed; consumable
        // 0 is the product 'coins10'.
        string log = Output("press ShopManager BuyConsumable 0", "press ShopManager BuyConsumable 4", "press ShopManager BuySubscription");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'coins10'", log);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.unity3d.subscription.original'", log);
        // A refused purchase must leave the diamonds at 0 in the profile, the PlayFab data and the
        // header.
        Assert.Equal(0f, Profile.currentDiamond);
        Assert.Empty(PlayFabClientAPI.UserData);
        Assert.Equal("0", TextOf("DiamondText"));
    }

    [Fact]
    public void PaidPurchasesAddTicketsAndRefreshTheHeader()
    {
        // The finally block restores the refusing store so the other tests still see failed
        // purchases.
        UnityPurchasing.SetStorePaysForTest(true);
        try
        {
            Run("press ShopManager BuyConsumable 0", "press ShopManager BuyConsumable 1", "press ShopManager BuyConsumable 2",
                "press ShopManager BuyConsumable 3", "press ShopManager BuyConsumable 4");
        }
        finally
        {
            UnityPurchasing.SetStorePaysForTest(false);
        }
        // The five paid consumables add up to 37. The same total must appear under the key
        // "currentdiamond" in PlayerPrefs and "currentDiamond" in PlayFab; the two keys differ in
        // case.
        Assert.Equal(37f, Profile.currentDiamond);
        Assert.Equal(37f, PlayerPrefs.GetFloat("currentdiamond"));
        Assert.Equal("37", PlayFabClientAPI.UserData["currentDiamond"]);
        Assert.Equal("37", TextOf("DiamondText"));
    }

    [Fact]
    public void RestoreAndNonConsumable()
    {
        // Restore is refused on the default LinuxPlayer platform and continues on IPhonePlayer;
        // the finally block resets the platform.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Output("press ShopManager RestorePurchases"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Assert.Contains("RestorePurchases continuing: True", Output("press ShopManager RestorePurchases"));
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
        Assert.Contains("BuyProductID: FAIL. Not purchasing product", Output("press ShopManager BuyNonConsumable"));
    }

    [Fact]
    public void TypedCommandsReachOnlyTheScenesButtonsAndInputFieldsAndSlipsChangeNothing()
    {
        // Each of the four commands echoes one "[host]" marker. Splitting on four markers gives
        // five pieces, and minus one gives 4. None of these commands may change the diamonds or
        // the withdraw coin text.
        string log = Output("press EventHandler AddTicket 5", "type WithdrawCoins 900", "press ShopManager AddWithdrawCoin abc", "wait x");
        Assert.Equal(4, log.Split("[host]").Length - 1);
        Assert.Equal(0f, Profile.currentDiamond);
        Assert.Equal("0", TextOf("WithdrawCoins"));
        // A well-formed press on the same method does change the value, so the calls above failed
        // because of their input and not because of the target.
        Run("press ShopManager AddWithdrawCoin 100");
        Assert.Equal("100", TextOf("WithdrawCoins"));
    }

    [Fact]
    public void WithdrawAmountStaysAboveZeroAndBelowTheBalance()
    {
        // With zero coins chosen the withdraw button starts disabled.
        Assert.False(Get<Button>("WithdrawButton").interactable);
        Run("press ShopManager AddWithdrawCoin 100");
        Assert.Equal(("100", "1"), (TextOf("WithdrawCoins"), TextOf("WithdrawAmount")));
        Assert.True(Get<Button>("WithdrawButton").interactable);
        // Adding 400 would make 500, which equals the balance rather than staying below it, and
        // adding -100 would make 0, so both are refused and 100 remains.
        Run("press ShopManager AddWithdrawCoin 400", "press ShopManager AddWithdrawCoin -100");
        Assert.Equal("100", TextOf("WithdrawCoins"));

        // A balance of 100 means the pending 100 coins are no longer less than the balance, so the
        // panel stays closed and the feedback text clears after two seconds.
        Profile.currentGold = 100;
        Run("press ShopManager GetAccountInfo");
        Assert.Equal("Coins should be less than balance!", TextOf("WithdrawFeedback"));
        Assert.Null(Find("AccountInfoPanel"));
        Run("wait 2");
        Assert.Equal(string.Empty, TextOf("WithdrawFeedback"));
    }

    [Fact]
    public void WithdrawRequestIsConfirmedSentAndPaidOut()
    {
        // Without a contact value, submitting does not yet bring up the confirmation.
        Run("press ShopManager AddWithdrawCoin 200", "press ShopManager GetAccountInfo", "type Iban DE00 1234", "type AccountHolder Wes",
            "press ShopManager SubmitAccountInfo");
        Assert.Null(Find("WithdrawConfirmation"));
        Run("type Contact 555", "press ShopManager SubmitAccountInfo");
        Assert.Contains("IBAN: DE00 1234", TextOf("WithdrawAck"));

        // The short wait lets the request reach the server. The last transaction carries the
        // amount and account details, and gold drops from 500 to 300.
        Run("press ShopManager SendWithdrawRequest", "wait 0.02");
        Assert.Equal(("200", "Wes", "DE00 1234"), (Server.Transactions[^1]["amount"], Server.Transactions[^1]["Account_Name"], Server.Transactions[^1]["IBAN_number"]));
        Assert.Null(Find("AccountInfoPanel"));
        Assert.Equal(300, Profile.currentGold);
        Assert.Equal("300", TextOf("GoldText"));
        Assert.Equal("Request submitted succesfully!", TextOf("WithdrawFeedback"));
        Run("wait 2");
        Assert.Equal(string.Empty, TextOf("WithdrawFeedback"));
    }

    [Fact]
    public void WithdrawWithTheBackendDownFails()
    {
        // Nothing listens on this port, so the request fails, the error message is shown and the
        // gold stays at 500.
        PlayerProfile.server = "http://127.0.0.1:1";
        Run("press ShopManager AddWithdrawCoin 50", "press ShopManager SendWithdrawRequest", "wait 0.02");
        Assert.Equal("Withdraw request couldn't be submitted, please try again later.", TextOf("WithdrawFeedback"));
        Assert.Equal(500, Profile.currentGold);
    }
}
