/*
 * Checks the welcome scene's header, settings, panels, configuration and scene buttons, league
 * panel, and sound and vibration by opening the scene and driving it with text commands. Results
 * are read from UI text, PlayerPrefs, the fake server and shared singletons such as
 * SettingsManager.settings and GameManager.Instance. There is no constructor. Each test seeds the
 * profile or flags first and then opens the scene itself, so the scene picks up the state that was
 * set before Open.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WelcomeTests : GameTest
{
    /// <summary>
    /// Shared singleton; tests that depend on its values reseed it with offlinemode before opening
    /// the scene.
    /// </summary>
    private static PlayerProfile Profile => PlayerProfile.pProfile;


    [Fact]
    public void HeaderShowsTheProfileAndRefreshesAfterAPurchase()
    {
        Profile.offlinemode("Dee", "d-1", 1, 0, 35, 0, 0, 0, 0, 0, 0);
        // The header's diamond text comes from this PlayerPrefs key, so it reads "2" while the
        // gold "35" comes from the profile.
        PlayerPrefs.SetFloat("currentdiamond", 2);
        Open("OnlineWelcomeScene");
        Assert.Equal(("Dee", "35", "2"), (TextOf("NameText"), TextOf("GoldText"), TextOf("DiamondText")));
        Assert.Equal("Me", PlayerPrefs.GetString("profileNameeee"));

        // Raising the ticketPurchased flag makes the scene reread the diamonds on a later frame
        // and reset the flag to 0, so the header shows 7.
        PlayerPrefs.SetFloat("currentdiamond", 7);
        PlayerPrefs.SetInt("ticketPurchased", 1);
        Run("wait 0.02");
        Assert.Equal("7", TextOf("DiamondText"));
        Assert.Equal(0, PlayerPrefs.GetInt("ticketPurchased"));
    }

    [Fact]
    public void StartPostsTheProfile()
    {
        Server.AddUser("d-2", "Dee");
        Profile.offlinemode("Dee", "d-2", 3, 9, 9, 1, 4, 2, 0, 0, 0);
        Open("OnlineWelcomeScene");
        // After half a second the server record holds coins 9, level 3 and 4 games played, and
        // profileUploaded is set to 1.
        Run("wait 0.5");
        Assert.Equal((9, 3, 4), ((int)Server.Users["d-2"]["coins_count"], (int)Server.Users["d-2"]["level"], (int)Server.Users["d-2"]["game_played"]));
        Assert.Equal(1, PlayerPrefs.GetInt("profileUploaded"));
    }

    [Fact]
    public void SettingsPanelLoadsAndStoresTheSettings()
    {
        Open("OnlineWelcomeScene");
        // The half-second wait gives the settings panel time to appear before Shown is checked.
        Run("press EventHandler OpenSetting", "wait 0.5");
        Assert.True(Shown("Settings"));
        Assert.True(Get<Toggle>("SoundToggle").isOn && Get<Toggle>("VibrateToggle").isOn);

        // Only sound and chat are switched off, so notification must still be true after saving,
        // and the Settings panel closes.
        Run("toggle SoundToggle off", "toggle ChatToggle off", "press EventHandler UpdateSetting", "wait 0.5");
        Assert.False(SettingsManager.settings.sound);
        Assert.False(SettingsManager.settings.chat);
        Assert.True(SettingsManager.settings.notification);
        Assert.Null(Find("Settings"));

        // With sound now off, a button press must not add a click play.
        int plays = SoundManager.buttonAudioSource.Plays;
        Run("press EventHandler OpenStore 0");
        Assert.Equal(plays, SoundManager.buttonAudioSource.Plays);
    }

    [Fact]
    public void PanelsOpenAndClose()
    {
        Open("OnlineWelcomeScene");
        // Each tuple lists the open command, the close command and the panel it controls.
        AssertPanelsOpenAndClose("EventHandler",
            ("OpenStore 0", "CloseStore 0", "CoinStore"), ("OpenStore 1", "CloseStore 1", "TicketStore"),
            ("OpenAddFriend", "CloseAddFriends", "FriendsPanel"), ("ConfirmExit", "CancelExit", "ExitPanel"),
            ("OpenNoAccess", "CloseNoAccess", "NoAccessPanel"));

        // The offline flag sends OpenNoAccess to the offline panel, which hides ListPanel until it
        // is closed.
        GameManager.Instance.offlinePopUp = true;
        Run("press EventHandler OpenNoAccess", "wait 0.5");
        Assert.True(Shown("NoAccessPanelOffline"));
        Assert.Null(Find("ListPanel"));
        Run("press EventHandler CloseNoAccess");
        Assert.NotNull(Find("ListPanel"));
    }

    [Fact]
    public void ProfilePanelShowsOnlineThenOfflineValues()
    {
        // Online, the panel shows the seeded values: 4 wins of 10 games and "40%".
        Profile.offlinemode("Eve", "e-1", 5, 80, 30, 0, 10, 4, 3, 1, 40);
        Open("OnlineWelcomeScene");
        Run("press EventHandler OpenProfileInfo", "wait 0.5");
        Assert.True(Shown("ProfileInfo"));
        Assert.Equal(("Eve", "e-1", "5", "4 of 10", "40%"), (TextOf("ProfileName"), TextOf("ProfileId"), TextOf("ProfileLevel"), TextOf("ProfileWon"), TextOf("ProfileWinRate")));

        // With the offline flag set, level and win counts come from the PlayerPrefs keys "lvl",
        // "twin" and "tgames" instead of the profile.
        GameManager.Instance.offlinePopUp = true;
        PlayerPrefs.SetInt("lvl", 2);
        PlayerPrefs.SetInt("twin", 1);
        PlayerPrefs.SetInt("tgames", 6);
        Run("press EventHandler OpenProfileInfo");
        Assert.Equal(("2", "1 of 6"), (TextOf("ProfileLevel"), TextOf("ProfileWon")));
    }

    [Fact]
    public void ConfigurationButtonsOnline()
    {
        // The type index picks the scene. Types 2 and 3 both open the four-player configuration,
        // and only type 3 sets isTeamMode to 1. Every type stores previousScene 3.
        string[] scenes = { "GameConfiguration", "1On1GameConfiguration", "4PlayerGameConfiguration", "4PlayerGameConfiguration" };
        for (int type = 0; type < 4; type++)
        {
            Open("OnlineWelcomeScene");
            Run("press EventHandler OpenConfiguration " + type);
            Assert.Equal(scenes[type], Scene);
            Assert.Equal(3, PlayerPrefs.GetInt("previousScene"));
            Assert.Equal(type == 3 ? 1 : 0, PlayerPrefs.GetInt("isTeamMode"));
        }
        // The loop ends on type 3, so the open configuration scene shows "2 vs 2".
        Run("wait 0.02");
        Assert.Equal("2 vs 2", TextOf("GameTypeText"));
    }

    [Fact]
    public void ConfigurationButtonsOffline()
    {
        GameManager.Instance.offlinePopUp = true;
        Open("OnlineWelcomeScene");
        // Offline, type 3 stays on the welcome scene with the offline popup. Type 2 still opens
        // its scene but leaves previousScene unset, which reads back as the default 0.
        Run("press EventHandler OpenConfiguration 3", "wait 0.5");
        Assert.Equal("OnlineWelcomeScene", Scene);
        Assert.True(Shown("NoAccessPanelOffline"));

        Run("press EventHandler OpenConfiguration 2");
        Assert.Equal("4PlayerGameConfiguration", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("previousScene", 0));
    }

    [Fact]
    public void TestPanelFlagFlips()
    {
        Open("OnlineWelcomeScene");
        // Each press flips the flag between 1 and 0 in both the text and PlayerPrefs.
        Run("press EventHandler enableTestPanel");
        Assert.Equal(("1", 1), (TextOf("FlagText"), PlayerPrefs.GetInt("testpanel")));
        Run("press EventHandler enableTestPanel");
        Assert.Equal(("0", 0), (TextOf("FlagText"), PlayerPrefs.GetInt("testpanel")));
    }

    [Fact]
    public void ContactExitAndSceneButtons()
    {
        Profile.offlinemode("Fay", "f-1", 1, 0, 0, 0, 0, 0, 0, 0, 0);
        Open("OnlineWelcomeScene");
        Assert.Contains("[open url] https://games-studio.example/contact-us/", Output("press EventHandler ContactUs"));
        // The exit command reports false, and afterwards PlayerProfile.dat under DataPath contains
        // the player's name.
        Assert.False(Host.Command("press EventHandler ExitGame"));
        Assert.Contains("Fay", File.ReadAllText(DataPath + "/PlayerProfile.dat"));

        Run("press EventHandler Play1On1");
        Assert.Equal("Modified1On1", Scene);
        // Each button leaves the welcome scene, so the scene is reopened before each press; both
        // buttons lead to LoginMenu.
        foreach (string button in new[] { "GoToRootScene", "firstScene" })
        {
            Open("OnlineWelcomeScene");
            Run("press EventHandler " + button);
            Assert.Equal("LoginMenu", Scene);
        }
    }

    [Fact]
    public void LeaguePanelOpensBelowLevelFourOnly()
    {
        // At level 4 the league panel stays at zero scale, so it remains in the scene but is
        // hidden; at level 3 it is shown.
        Profile.level = 4;
        Open("OnlineWelcomeScene");
        Run("press LeagueController EnterLeague", "wait 1");
        Assert.Equal(Vector3.zero, Find("LeaguePanel").transform.localScale);

        Profile.level = 3;
        Run("press LeagueController EnterLeague", "wait 1");
        Assert.True(Shown("LeaguePanel"));
        Run("press LeagueController CloseLeaguePanel", "wait 1");
        Assert.Equal(Vector3.zero, Find("LeaguePanel").transform.localScale);
    }

    [Fact]
    public void WelcomeSoundVibrationAndSliderPanel()
    {
        Open("OnlineWelcomeScene");
        AudioSource loop = Get<AudioSource>("ForVibration");
        Assert.True(loop.isPlaying);
        Assert.Equal("WelcomeLoop", loop.clip.name);
        // The looping WelcomeLoop source reaches 3 plays after a scroll tap.
        Run("press ForVibration scrolsoundonTouch");
        Assert.Equal(3, loop.Plays);

        // Turning sound off stops the loop within a frame, and later scroll taps add no plays.
        SettingsManager.settings.sound = false;
        Run("wait 0.02");
        Assert.False(loop.isPlaying);
        Run("press ForVibration scrolsoundonTouch");
        Assert.Equal(3, loop.Plays);

        // Only the press made while vibrate is on counts, so the total rises by exactly one.
        int vibrations = Handheld.Vibrations;
        Run("press ForVibration pressed");
        SettingsManager.settings.vibrate = false;
        Run("press ForVibration pressed");
        Assert.Equal(vibrations + 1, Handheld.Vibrations);

        // anyPanelOn removes SliderPanel and cross brings it back.
        Run("press ForVibration anyPanelOn");
        Assert.Null(Find("SliderPanel"));
        Run("press ForVibration cross");
        Assert.NotNull(Find("SliderPanel"));
    }
}
