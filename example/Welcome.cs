/*
 * Builds the online welcome scene and the three configuration scenes. Panel makes each menu panel
 * at zero scale, which Show marks as scaled to nothing, and MakeToggle makes the settings, mode
 * and player-count toggles. OnlineWelcomeScene wires the menu, shop, league and vibration scripts
 * to their panels and texts, and Configuration wires the bet, mode and player-count controls; each
 * script's pressable handlers are registered through Buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    // A closed panel: active or not, scaled to nothing until it is opened.
    private static GameObject Panel(string name, bool active = false)
    {
        GameObject panel = Make(name, null, active);
        panel.transform.localScale = Vector3.zero;
        return panel;
    }

    private static Toggle MakeToggle(string name, GameObject parent, bool isOn = false)
    {
        Toggle toggle = Make(name, parent).AddComponent<Toggle>();
        toggle.isOn = isOn;
        return toggle;
    }

    private static void OnlineWelcomeScene()
    {
        Sound();
        Make("PlayFabLogin").AddComponent<PlayFabLogin>();
        EventHandler menu = Buttons(Make("EventHandler").AddComponent<EventHandler>(), "Play1On1", "OpenStore", "CloseStore", "OpenConfiguration",
            "enableTestPanel", "OpenNoAccess", "CloseNoAccess", "OpenSetting", "CloseSettings", "UpdateSetting", "OpenAddFriend", "CloseAddFriends",
            "ExitGame", "ConfirmExit", "CancelExit", "OpenProfileInfo", "CloseProfileInfo", "GoToRootScene", "firstScene", "ContactUs");
        menu.aniTime = 0.5f;
        menu.CoinStore = Panel("CoinStore");
        menu.TicketStore = Panel("TicketStore");
        menu.friendsPanel = Panel("FriendsPanel");
        menu.exitPanel = Panel("ExitPanel");
        menu.noAccessPanel = Panel("NoAccessPanel");
        menu.noAccessPanelOffline = Panel("NoAccessPanelOffline");
        // The list panel is left at full size.
        menu.listPanel = Make("ListPanel");
        GameObject header = Make("Header");
        menu.nameText = MakeText("NameText", header);
        menu.currentGoldText = MakeText("GoldText", header);
        menu.currentDiamondText = MakeText("DiamondText", header);
        menu.myName = MakeText("MyName", header, "Me");
        menu.settings = Panel("Settings");
        // The toggles sit under Settings, whose zero scale covers them; Show marks only the
        // settings object itself.
        menu.soundToggle = MakeToggle("SoundToggle", menu.settings);
        menu.chatToggle = MakeToggle("ChatToggle", menu.settings);
        menu.notToggle = MakeToggle("NotificationToggle", menu.settings);
        menu.vibToogle = MakeToggle("VibrateToggle", menu.settings);
        GameObject info = menu.profileInfo = Panel("ProfileInfo");
        menu.profileNameText = MakeText("ProfileName", info);
        menu.idText = MakeText("ProfileId", info);
        menu.levelText = MakeText("ProfileLevel", info);
        menu.totalEarningsText = MakeText("ProfileEarnings", info);
        menu.profileCurrentGoldText = MakeText("ProfileGold", info);
        menu.totalWonText = MakeText("ProfileWon", info);
        menu.twoPlayerGamesText = MakeText("ProfileTwoPlayerGames", info);
        menu.fourPlayerGamesText = MakeText("ProfileFourPlayerGames", info);
        menu.winRateText = MakeText("ProfileWinRate", info);
        // FlagText starts at 0 under FlagButton; no field here refers to it.
        MakeText("FlagText", Make("FlagButton"), "0");

        Purchaser shop = Buttons(Make("ShopManager").AddComponent<Purchaser>(), "GetPricesFromStore", "BuyConsumable", "BuyNonConsumable",
            "BuySubscription", "RestorePurchases", "AddWithdrawCoin", "GetAccountInfo", "SubmitAccountInfo", "CloseAccountPanel",
            "OpenWithdrawConfirmation", "CloseWithdrawConfirmation", "SendWithdrawRequest");
        // The five price texts sit in the coin store in the order of the coins10 to coins1000
        // products whose prices Start sets, the smallest first.
        shop.oneDollar = MakeText("Price10", menu.CoinStore);
        shop.fiveDollar = MakeText("Price50", menu.CoinStore);
        shop.tenDollar = MakeText("Price100", menu.CoinStore);
        shop.twentyDollar = MakeText("Price500", menu.CoinStore);
        shop.fiftyDollar = MakeText("Price1000", menu.CoinStore);
        GameObject withdraw = Make("Withdraw");
        // The withdraw coins and amount both start at 0.
        shop.wCoin = MakeText("WithdrawCoins", withdraw, "0");
        shop.eAmount = MakeText("WithdrawAmount", withdraw, "0");
        shop.withdrawButton = Make("WithdrawButton", withdraw).AddComponent<Button>();
        shop.feedback = MakeText("WithdrawFeedback", withdraw);
        // The account info panel and both withdraw panels start inactive; Iban, AccountHolder and
        // Contact are made with MakeInput, so type accepts them.
        shop.accountInfoPanel = Make("AccountInfoPanel", null, false);
        shop.iban = MakeInput("Iban", shop.accountInfoPanel);
        shop.accHolder = MakeInput("AccountHolder", shop.accountInfoPanel);
        shop.contact = MakeInput("Contact", shop.accountInfoPanel);
        shop.wConfirmationPanel = Make("WithdrawConfirmation", null, false);
        shop.ACK = MakeText("WithdrawAck", shop.wConfirmationPanel);
        shop.wFeedbackPanel = Make("WithdrawFeedbackPanel", null, false);

        LeagueController league = Buttons(Make("LeagueController").AddComponent<LeagueController>(), "EnterLeague", "CloseLeaguePanel");
        // The league panel is active but at zero scale.
        league.leaguePanel = Panel("LeaguePanel", true);
        GameObject vibration = Make("ForVibration");
        vibration.AddComponent<AudioSource>();
        ForVibration forVibration = Buttons(vibration.AddComponent<ForVibration>(), "pressed", "anyPanelOn", "cross", "scrolsoundonTouch", "WellcomeScreenSound");
        forVibration.scrolingSound = new AudioClip { name = "WelcomeLoop" };
        forVibration.sliderPanel = Make("SliderPanel");
    }

    // GameConfiguration, 1On1GameConfiguration and 4PlayerGameConfiguration share their objects.
    private static void Configuration()
    {
        Sound();
        ConfigEventHandler config = Buttons(Make("ConfigEventHandler").AddComponent<ConfigEventHandler>(), "Play1On1", "Play4Player", "PlayOffline",
            "OnGameModeUpdate", "OnPlayerCountUpdate", "AddBet", "freeModeIndx", "OneModeIndx", "TwoModeIndx", "ThreeModeIndx", "FourModeIndx",
            "FiveModeIndx", "SixModeIndx", "GoBack", "backkk", "OpenStore", "CloseStore", "OpenSetting", "CloseSettings", "OpenAddFriend",
            "CloseAddFriends", "ConfirmExit", "CancelExit", "OpenProfileInfo", "CloseProfileInfo");
        config.aniTime = 0.5f;
        // ConfigEventHandler.OpenStore(0) only activates the coin store: it stands at full size.
        config.CoinStore = Make("CoinStore", null, false);
        config.TicketStore = Panel("TicketStore");
        config.friendsPanel = Panel("FriendsPanel");
        config.settings = Panel("Settings");
        config.exitPanel = Panel("ExitPanel");
        config.profileInfo = Panel("ProfileInfo");
        config.betText = MakeText("BetText", null, "Free");
        config.betButton = Make("BetButton");
        config.betButton.AddComponent<Image>();
        config.toast = MakeText("Toast");
        // Seven bet prices, free first, match the seven ticket sprites and the seven handlers from
        // freeModeIndx to SixModeIndx; index 0 is the Free bet that BetText starts on.
        config.prices = new[] { 0, 1, 1, 2, 3, 5, 10 };
        config.tickets = Enumerable.Range(0, 7).Select(i => new Sprite { name = "ticket" + i }).ToArray();
        config.modeIndicator = MakeText("ModeIndicator", null, "0");
        config.modeText = MakeText("ModeText", null, "Classic");
        // Three mode names match the three mode toggles, with Mode0 on, and ModeText starts at the
        // first, Classic.
        config.gameModes = new[] { "Classic", "Master", "Quick" };
        GameObject names = Make("Players");
        // Four player rows, of which only the first two start active, as the Count2 toggle starts
        // on; the same array goes to PlayerToggleController.
        config.players = Enumerable.Range(0, 4).Select(i => Make("Player" + i, names, i < 2)).ToArray();
        // Each row holds a name input, Player 1 to Player 4, so the inputs of rows 2 and 3 start
        // under inactive parents.
        config.playerNames = config.players.Select((p, i) => MakeInput("PlayerName" + i, p, "Player " + (i + 1))).ToArray();
        MakeText("GameTypeText", Make("GameType"), "1 vs 1");
        // The Config panel is made active at zero scale, and no field keeps it.
        Panel("Config", true);

        ModeToggelController modes = Buttons(Make("ModeToggelController").AddComponent<ModeToggelController>(), "UpdateMode");
        modes.modes = new[] { MakeToggle("Mode0", null, true), MakeToggle("Mode1", null), MakeToggle("Mode2", null) };
        // Each mode toggle's own object gets an Image and serves as that mode's panel, in the same
        // order.
        modes.panel = modes.modes.Select(m => { m.gameObject.AddComponent<Image>(); return m.gameObject; }).ToArray();
        modes.active = new Color(1, 1, 1);
        // Full white for the active mode and grey at 0.4 for the others.
        modes.notActive = new Color(0.4f, 0.4f, 0.4f);
        PlayerToggleController count = Buttons(Make("PlayerToggleController").AddComponent<PlayerToggleController>(), "UpdateSelection");
        count.toggles = new[] { MakeToggle("Count2", null, true), MakeToggle("Count3", null), MakeToggle("Count4", null) };
        count.players = config.players;
        Buttons(Make("ConfigController").AddComponent<ConfigController>(), "PlayGame", "Quit");
    }
}
