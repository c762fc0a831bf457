/*
 * Drives the game-configuration scenes through the shared GameTest helpers. Each test opens a
 * scene with Open and feeds Run text commands: press an object's method with an optional argument,
 * toggle, type, or wait a number of simulated seconds. It then reads back PlayerPrefs, UI texts,
 * toggles, images and the current Scene. Preferences and profile values set before Open act as
 * starting state, so the order of setting, opening and running matters.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConfigurationTests : GameTest
{

    [Fact]
    public void StartResetsTheChoices()
    {
        // These are choices stored by an earlier session; opening the 1-on-1 scene must put them
        // back to mode 0, 2 players and bet 0.
        PlayerPrefs.SetInt("mode", 2);
        PlayerPrefs.SetInt("playerCount", 4);
        PlayerPrefs.SetFloat("bet", 5);
        Open("1On1GameConfiguration");
        Assert.Equal((0, 2, 0f), (PlayerPrefs.GetInt("mode"), PlayerPrefs.GetInt("playerCount"), PlayerPrefs.GetFloat("bet")));
        Assert.Equal("1 vs 1", TextOf("GameTypeText"));
        Run("wait 0.5");
        Assert.True(Shown("Config"));
    }

    [Fact]
    public void ModeCyclesAndToggles()
    {
        Open("GameConfiguration");
        // The mode steps 0, 1, 2 and then wraps: two presses reach 2, shown as "Quick", and a
        // third press returns to 0.
        Run("press ConfigEventHandler OnGameModeUpdate", "press ConfigEventHandler OnGameModeUpdate");
        Assert.Equal(("2", "Quick", 2), (TextOf("ModeIndicator"), TextOf("ModeText"), PlayerPrefs.GetInt("mode")));
        Run("press ConfigEventHandler OnGameModeUpdate");
        Assert.Equal(0, PlayerPrefs.GetInt("mode"));

        // Each toggle change is followed by the UpdateMode call with that toggle's index. The
        // chosen toggle becomes non-interactable, and an unchosen one's image gets a red value of
        // 0.4.
        Run("toggle Mode1 on", "press ModeToggelController UpdateMode 1");
        Assert.Equal(1, PlayerPrefs.GetInt("mode"));
        Assert.False(Get<Toggle>("Mode1").interactable);
        Assert.True(Get<Toggle>("Mode0").interactable && Get<Toggle>("Mode2").interactable);
        Assert.Equal(0.4f, Get<Image>("Mode0").color.r);
        // Switching a toggle off and calling its update leaves the stored mode at 1.
        Run("toggle Mode2 off", "press ModeToggelController UpdateMode 2");
        Assert.Equal(1, PlayerPrefs.GetInt("mode"));
    }

    [Fact]
    public void PlayerCountShowsOrHidesPlayersThreeAndFour()
    {
        Open("GameConfiguration");
        // Selection indexes 0 and 2 map to 2 and 4 players. With 4 players Player3 exists, and
        // with 2 players Player2 is gone.
        Run("toggle Count4 on", "press PlayerToggleController UpdateSelection 2");
        Assert.Equal(4, PlayerPrefs.GetInt("playerCount"));
        Assert.NotNull(Find("Player3"));
        Assert.False(Get<Toggle>("Count4").interactable);
        Run("toggle Count2 on", "press PlayerToggleController UpdateSelection 0");
        Assert.Null(Find("Player2"));

        // OnPlayerCountUpdate also takes an index: 1 gives 3 players, showing Player2 but not
        // Player3, and 0 removes Player2. Each change gets half a second to settle.
        Run("press ConfigEventHandler OnPlayerCountUpdate 1", "wait 0.5");
        Assert.Equal(3, PlayerPrefs.GetInt("playerCount"));
        Assert.True(Shown("Player2"));
        Assert.Null(Find("Player3"));
        Run("press ConfigEventHandler OnPlayerCountUpdate 0", "wait 0.5");
        Assert.Null(Find("Player2"));
    }

    [Fact]
    public void BetStepsWrapAndTheBetButtonsSetIt()
    {
        Open("4PlayerGameConfiguration");
        ConfigEventHandler config = Get<ConfigEventHandler>("ConfigEventHandler");
        // Bets wrap at both ends. From 0, a +1 step gives 0.5, a stored bet of 1 and the ticket1
        // sprite. Two -1 steps go to Free and then to 10, and +1 from 10 returns to 0.
        Run("press ConfigEventHandler AddBet 1");
        Assert.Equal(("0.5", 0.5f, 1f, "ticket1"), (TextOf("BetText"), config.betAmount, PlayerPrefs.GetFloat("bet"), Get<Image>("BetButton").sprite.name));
        Run("press ConfigEventHandler AddBet -1");
        Assert.Equal("Free", TextOf("BetText"));
        Run("press ConfigEventHandler AddBet -1");
        Assert.Equal(("10", 10f), (TextOf("BetText"), config.betAmount));
        Run("press ConfigEventHandler AddBet 1");
        Assert.Equal(0f, config.betAmount);

        // The seven buttons set the amounts pairwise; the last amount, 10, remains as the stored
        // bet of 10.
        string[] buttons = { "freeModeIndx", "OneModeIndx", "TwoModeIndx", "ThreeModeIndx", "FourModeIndx", "FiveModeIndx", "SixModeIndx" };
        float[] amounts = { 0, 0.5f, 1, 2, 3, 5, 10 };
        for (int i = 0; i < 7; i++)
        {
            Run("press ConfigEventHandler " + buttons[i]);
            Assert.Equal(amounts[i], config.betAmount);
        }
        Assert.Equal(10f, PlayerPrefs.GetFloat("bet"));
    }

    [Fact]
    public void PlayNeedsEnoughTickets()
    {
        // With 1 diamond, a 1-on-1 game at bet 1 starts Modified1On1. A 4-player game at bet 2
        // stays in its scene and shows a toast that clears within 3 seconds.
        PlayerProfile.pProfile.currentDiamond = 1;
        Open("1On1GameConfiguration");
        Run("press ConfigEventHandler TwoModeIndx", "press ConfigEventHandler Play1On1");
        Assert.Equal(("Modified1On1", 2), (Scene, PlayerPrefs.GetInt("playerCount")));

        Open("4PlayerGameConfiguration");
        Run("press ConfigEventHandler ThreeModeIndx", "press ConfigEventHandler Play4Player");
        Assert.Equal(("4PlayerGameConfiguration", 4), (Scene, PlayerPrefs.GetInt("playerCount")));
        Assert.Equal("You don't have enough tickets to play! Please buy some", TextOf("Toast"));
        Run("wait 3");
        Assert.Equal(string.Empty, TextOf("Toast"));
    }

    [Fact]
    public void PlayOfflineStoresTheNames()
    {
        Open("GameConfiguration");
        Run("press ConfigEventHandler OnPlayerCountUpdate 1", "type PlayerName0 Ann", "type PlayerName2 Cy", "press ConfigEventHandler PlayOffline");
        // Player 1's name was never typed, so the stored default is "Player 2". Each key appends
        // one more index digit.
        Assert.Equal(("Ann", "Player 2", "Cy"), (PlayerPrefs.GetString("playerName0"), PlayerPrefs.GetString("playerName01"), PlayerPrefs.GetString("playerName012")));
        Assert.Equal("GamePlay 1", Scene);
    }

    [Fact]
    public void BackButtonsAndConfigController()
    {
        PlayerPrefs.SetInt("previousScene", 3);
        // Each press leaves the scene, so the scene is reopened before every button. With
        // previousScene set to 3, both back buttons reach OnlineWelcomeScene.
        foreach ((string button, string scene) in new[] { ("ConfigEventHandler GoBack", "OnlineWelcomeScene"),
            ("ConfigEventHandler backkk", "OnlineWelcomeScene"), ("ConfigController PlayGame", "GamePlay 1"), ("ConfigController Quit", "LoginMenu") })
        {
            Open("GameConfiguration");
            Run("press " + button);
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void PanelsOpenAndClose()
    {
        Open("GameConfiguration");
        AssertPanelsOpenAndClose("ConfigEventHandler", ("OpenStore 0", "CloseStore 0", "CoinStore"),
            ("OpenStore 1", "CloseStore 1", "TicketStore"), ("OpenSetting", "CloseSettings", "Settings"),
            ("OpenAddFriend", "CloseAddFriends", "FriendsPanel"), ("ConfirmExit", "CancelExit", "ExitPanel"),
            ("OpenProfileInfo", "CloseProfileInfo", "ProfileInfo"));
        // After the open-and-close cycles, the coin store must still open again.
        Run("press ConfigEventHandler OpenStore 0");
        Assert.True(Shown("CoinStore"));
    }
}
