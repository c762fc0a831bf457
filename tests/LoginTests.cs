/*
 * Drives the login scene through host commands and checks where each sign-in path leads: the
 * active scene, the stored prefs, the profile and the users held by the shared Server. Guest,
 * Google Play and Facebook sign-ins, the offline buttons and the blocking panel's timeout are
 * covered, several by reopening LoginMenu to see what a second pass does with what the first one
 * stored. The device accounts set through PlayGamesPlatform and FB decide which user a sign-in
 * reaches, and PlayerProfile.server decides whether the backend answers at all.
 */
using System.IO;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void GuestSignInCreatesTheUserThenReusesTheStoredId()
    {
        // Seeding Unity's Random makes the drawn guest id repeatable, which the third pass relies
        // on when it seeds 1 again.
        Random.InitState(1);
        Run("press GooglePlayServices signinasGuest", "wait 1");

        Assert.Equal("OnlineWelcomeScene", Scene);
        string id = PlayerPrefs.GetString("PlayerId");
        Assert.StartsWith("Guest_", id);
        Assert.Equal(id, Server.Users[id]["username"]);
        Assert.Equal(id, PlayerProfile.pProfile.id);
        Assert.True(File.Exists(DataPath + "/PlayerProfile.dat"));

        SceneManager.LoadScene("LoginMenu");
        // The second sign-in finds the id kept in PlayerPrefs, so the Server still holds a single
        // user.
        Run("wait 0.1", "press GooglePlayServices signinasGuest", "wait 1");
        Assert.Equal("OnlineWelcomeScene", Scene);
        Assert.Single(Server.Users);
        Assert.Equal(id, PlayerProfile.pProfile.id);

        // Another device with the same draw gets an id of its own.
        string name = PlayerProfile.pProfile.name;
        // With IDTrue cleared and the same seed, the sign-in registers a second user instead of
        // reusing the stored id, while the profile name stays what it was.
        PlayerPrefs.SetInt("IDTrue", 0);
        Random.InitState(1);
        SceneManager.LoadScene("LoginMenu");
        Run("wait 0.1", "press GooglePlayServices signinasGuest", "wait 1");
        Assert.Equal(2, Server.Users.Count);
        Assert.Equal(name, PlayerProfile.pProfile.name);
    }

    [Fact]
    public void GooglePlaySignInFetchesTheBackendProfile()
    {
        // g-1001 is the account this sign-in reaches, so this user is the one fetched, and its
        // coins_count is expected back as currentGold.
        Server.AddUser("g-1001", "Known Player")["coins_count"] = 70;

        Run("press GooglePlayServices SignIn", "wait 1");

        Assert.Equal("OnlineWelcomeScene", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("gmailLogin"));
        Assert.Equal("Known Player", PlayerProfile.pProfile.name);
        Assert.Equal(70, PlayerProfile.pProfile.currentGold);
    }

    [Fact]
    public void GooglePlaySignInWithAStoredProfileSkipsTheBackend()
    {
        PlayerProfile.pProfile.offlinemode("Stored", "s-1", 2, 0, 9, 0, 0, 0, 0, 0, 0);
        PlayerProfile.pProfile.Save();
        // Renaming after the save means the playerName checked below can only come from the file.
        PlayerProfile.pProfile.name = "changed";

        Run("press GooglePlayServices SignIn", "wait 0.1");

        Assert.Equal("OnlineWelcomeScene", Scene);
        Assert.Equal("Stored", PlayerPrefs.GetString("playerName"));
        Assert.Empty(Server.Users);
    }

    [Fact]
    public void GooglePlaySignInWithoutAnAccountFails()
    {
        // Without a device account the sign-in fails at once and the scene stays on LoginMenu; the
        // toast then clears itself within three seconds.
        PlayGamesPlatform.SetDeviceAccount(null, null);

        Run("press GooglePlayServices SignIn");

        Assert.Equal("LoginMenu", Scene);
        Assert.Equal("Unsuccessful! Please Install Google Play Games and then try again", TextOf("Toast"));
        Assert.Null(Find("BlockingPanel"));
        Run("wait 3");
        Assert.Equal(string.Empty, TextOf("Toast"));
    }

    [Fact]
    public void SavedSignInLoadsTheProfileFileWhenTheLoginSceneOpensAgain()
    {
        PlayerProfile.pProfile.offlinemode("Saved", "s-2", 3, 10, 20, 4, 5, 2, 1, 1, 40);
        PlayerProfile.pProfile.Save();
        PlayerProfile.pProfile.name = "changed";
        // With gmailLogin set, as a successful Google sign-in leaves it, reopening LoginMenu loads
        // the saved file and moves on without a press.
        PlayerPrefs.SetInt("gmailLogin", 1);

        SceneManager.LoadScene("LoginMenu");
        Run("wait 0.1");

        Assert.Equal("OnlineWelcomeScene", Scene);
        Assert.Equal("Saved", PlayerProfile.pProfile.name);
        Assert.Equal(20, PlayerProfile.pProfile.currentGold);
    }

    [Fact]
    public void FacebookLoginCreatesTheUserAndASecondPressLogsOut()
    {
        Run("press FacebookScript LoginWithFacebook", "wait 1");

        Assert.Equal("OnlineWelcomeScene", Scene);
        Assert.Equal("Facebook Player", Server.Users["fb-2002"]["first_name"]);
        Assert.Equal("fb-2002", PlayerProfile.pProfile.id);

        SceneManager.LoadScene("LoginMenu");
        // Facebook is still logged in from the first press, so this press logs out instead and
        // leaves no blocking panel or feedback.
        Run("wait 0.1", "press FacebookScript LoginWithFacebook");
        Assert.False(FB.IsLoggedIn);
        Assert.Null(Find("BlockingPanel"));
        Assert.Equal(string.Empty, TextOf("Feedback"));
    }

    [Fact]
    public void CancelledFacebookLoginSaysSo()
    {
        // A null account makes the Facebook login come back cancelled.
        FB.SetDeviceAccount(null, null);

        Run("press FacebookScript LoginWithFacebook");

        Assert.Equal("User Cancelled Login!", TextOf("Feedback"));
        Assert.Null(Find("BlockingPanel"));
        Run("wait 3");
        // The feedback object goes after three seconds, and the next press brings it back with the
        // same text.
        Assert.Null(Find("Feedback"));
        Run("press FacebookScript LoginWithFacebook");
        Assert.Equal("User Cancelled Login!", TextOf("Feedback"));
    }

    [Fact]
    public void OfflinePlayOpensTheWelcomeSceneMarkedOffline()
    {
        Run("press GooglePlayServices OfflinePlay");

        Assert.Equal("OnlineWelcomeScene", Scene);
        Assert.True(GameManager.Instance.offlinePopUp);
        // Output captures what the host's show command prints after 0.1 s, which must include
        // NameText.
        Assert.Contains("NameText", Output("wait 0.1", "show"));
    }

    [Fact]
    public void FacebookScriptPlayOfflineOpensTheConfiguration()
    {
        Run("press FacebookScript PlayOffline");

        Assert.Equal("GameConfiguration", Scene);
        // The -1 default makes a missing key fail instead of reading as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("previousScene", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("isTeamMode", -1));
    }

    [Fact]
    public void LeaderboardComingSoonAndTheBlockingPanelTimeout()
    {
        Run("press GooglePlayServices ShowLeaderBoard");
        Assert.True(Social.localUser.authenticated);

        Run("press FacebookScript Open");
        Assert.NotNull(Find("ComingSoon"));
        Run("press FacebookScript Close");
        Assert.Null(Find("ComingSoon"));

        PlayGamesPlatform.SetDeviceAccount("g-1001", "Play Games Player");
        // The backend address points at port 1 on the local machine, where the request fails, so
        // the panel is still up at 9.5 s and gone by 10.1 s, which brackets its timeout.
        PlayerProfile.server = "http://127.0.0.1:1";
        Run("press GooglePlayServices SignIn", "wait 9.5");
        Assert.NotNull(Find("BlockingPanel"));
        Run("wait 0.6");
        Assert.Null(Find("BlockingPanel"));
    }
}
