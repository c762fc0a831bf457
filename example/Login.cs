/*
 * Builds the login scene: a PlayerProfile with its feedback text and its own inactive blocking
 * panel, the sound manager, and the Play Games and Facebook sign-in scripts with their pressable
 * handlers registered. Both sign-in scripts share one inactive BlockingPanel, separate from the
 * profile's.
 */
using UnityEngine;

public static partial class Host
{
    private static void LoginMenu()
    {
        GameObject profile = Make("PlayerProfile");
        PlayerProfile player = profile.AddComponent<PlayerProfile>();
        player.feedback = MakeText("ProfileFeedback", profile);
        player.blockingPanel = Make("ProfileBlockingPanel", profile, false);
        Sound();
        GameObject blockingPanel = Make("BlockingPanel", null, false);
        GooglePlayServices google = Buttons(Make("GooglePlayServices").AddComponent<GooglePlayServices>(), "SignIn", "signinasGuest", "OfflinePlay", "ShowLeaderBoard");
        google.toast = MakeText("Toast");
        google.blockinPanel = blockingPanel;
        FacebookScript facebook = Buttons(Make("FacebookScript").AddComponent<FacebookScript>(), "LoginWithFacebook", "Open", "Close", "PlayOffline");
        facebook.loginResult = MakeText("LoginResult");
        facebook.buttonText = MakeText("ButtonText", null, "Facebook");
        facebook.feedback = MakeText("Feedback");
        facebook.comingSoon = Make("ComingSoon", null, false);
        facebook.blockinPanel = blockingPanel;
    }
}
