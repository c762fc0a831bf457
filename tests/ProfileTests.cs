/*
 * Exercises PlayerProfile's save file and its backend calls, with the file under the test's
 * DataPath and the users held by the shared Server. offlinemode takes name, id, level,
 * totalEarnings, currentGold, currentDiamond, totalGames, totalWon, twoPlayerGames and
 * fourPlayerGames in that order, as the round trip below checks, followed by one more value.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    private static PlayerProfile Profile => PlayerProfile.pProfile;

    [Fact]
    public void SaveAndLoadTheProfileFile()
    {
        Profile.offlinemode("Ann", "a-1", 4, 100, 60, 3, 10, 5, 2, 3, 50);
        Assert.True(Profile.Save());
        // Overwriting every field first means the asserted values can only come from Load, which
        // also copies the name into playerName.
        Profile.offlinemode("x", "x", 0, 0, 0, 0, 0, 0, 0, 0, 0);

        Assert.True(Profile.Load());
        Assert.Equal(("Ann", "a-1", 4, 100, 60, 3f, 10, 5, 2, 3), (Profile.name, Profile.id, Profile.level, Profile.totalEarnings,
            Profile.currentGold, Profile.currentDiamond, Profile.totalGames, Profile.totalWon, Profile.twoPlayerGames, Profile.fourPlayerGames));
        Assert.Equal("Ann", PlayerPrefs.GetString("playerName"));
    }

    [Fact]
    public void LoadFailsWithoutAFileOrWithACorruptOne()
    {
        Assert.False(Profile.Load());
        File.WriteAllText(DataPath + "/PlayerProfile.dat", "{not json");
        Assert.False(Profile.Load());
    }

    [Fact]
    public void NewPlayerDataSettingReadsThePrefs()
    {
        PlayerPrefs.SetString("UserName", "Bo");
        PlayerPrefs.SetInt("totalgames", 4);
        PlayerPrefs.SetInt("totalwin", 1);
        PlayerPrefs.SetFloat("currentdiamond", 2.5f);

        Profile.newPlayerDataSetting();

        // winRate is totalwin over totalgames as a percentage, 1 of 4 giving 25, and id reads
        // NotAvailable.
        Assert.Equal(("Bo", "NotAvailable", 2.5f, 25f), (Profile.name, Profile.id, Profile.currentDiamond, Profile.winRate));
    }

    [Fact]
    public void GetRoutineFillsTheProfileFromTheBackend()
    {
        var user = Server.AddUser("k-1", "Kim");
        user["game_played"] = 8;
        user["game_won"] = 2;
        user["totalTicketValue"] = 1.5;
        user["level"] = 3;

        // For a known id the backend's name wins over the one passed in; 2 won of 8 gives winRate
        // 25, totalTicketValue becomes currentDiamond, and the scene moves on.
        Profile.RetriveLocalPlayerInfo("k-1", "ignored");
        Run("wait 0.1");

        Assert.Equal(("Kim", "k-1", 8, 2, 1.5f, 3, 25f), (Profile.name, Profile.id, Profile.totalGames, Profile.totalWon, Profile.currentDiamond, Profile.level, Profile.winRate));
        Assert.Equal("OnlineWelcomeScene", Scene);

        user["totalEarnings"] = 40;
        user["coins_count"] = 7;
        user["twoPlayerGames"] = 5;
        Profile fetched = new Profile();
        Profile.GetProfile("k-1", fetched);
        Run("wait 0.1");
        Assert.Equal(("Kim", 40, 7, 5, 8), (fetched.name, fetched.totalEarnings, fetched.currentGold, fetched.twoPlayerGames, fetched.totalGames));
    }

    [Fact]
    public void GetRoutineForAnUnknownIdCreatesTheUser()
    {
        Profile.RetriveLocalPlayerInfo("new-1", "Newcomer");
        Run("wait 0.1");

        Assert.Equal("Newcomer", Server.Users["new-1"]["first_name"]);
        Assert.Equal(0, Server.Users["new-1"]["coins_count"]);
        Assert.True(File.Exists(DataPath + "/PlayerProfile.dat"));
    }

    [Fact]
    public void BackendErrorsShowInTheFeedback()
    {
        // The slash in the id brings back an HTTP error and creates no user, while an unreachable
        // server gives the network message.
        Profile.RetriveLocalPlayerInfo("a/b", "Slash");
        Run("wait 0.1");
        Assert.StartsWith("HTTP Error: ", Profile.feedback.text);
        Assert.Empty(Server.Users);

        PlayerProfile.server = "http://127.0.0.1:1";
        Profile.RetriveLocalPlayerInfo("k-2", "Down");
        Run("wait 0.1");
        Assert.Equal("Network Error: Please Check Your Internet Connection", Profile.feedback.text);
    }

    [Fact]
    public void PostProfileGoldAndGameResultsReachTheBackend()
    {
        Server.AddUser("p-1", "Pat");
        Profile.offlinemode("Pat", "p-1", 2, 5, 5, 4, 3, 1, 1, 0, 0);
        // PostProfile sends currentGold as coins_count, currentDiamond as totalTicketValue,
        // totalGames as game_played and level as level, then sets profileUploaded.
        Profile.StartCoroutine(Profile.PostProfile());
        Run("wait 0.5");
        Assert.Equal((5, 4.0, 3, 2), ((int)Server.Users["p-1"]["coins_count"], (double)Server.Users["p-1"]["totalTicketValue"],
            (int)Server.Users["p-1"]["game_played"], (int)Server.Users["p-1"]["level"]));
        Assert.Equal(1, PlayerPrefs.GetInt("profileUploaded"));

        // AddGold adds 20 to both coins (5 to 25) and totalEarnings; AddGameResult(1, 1) raises
        // game_won from 1 to 2 and fourPlayerGames from 0 to 1, and game_played goes up as 4.
        Profile.AddGold(20);
        Profile.totalGames++;
        Profile.AddGameResult(1, 1);
        Run("wait 0.5");
        Assert.Equal((25, 25, 2, 4, 1), ((int)Server.Users["p-1"]["coins_count"], (int)Server.Users["p-1"]["totalEarnings"],
            (int)Server.Users["p-1"]["game_won"], (int)Server.Users["p-1"]["game_played"], (int)Server.Users["p-1"]["fourPlayerGames"]));
    }
}
