// Stand-in for Google Play Games (sign-in, plain). The device's Play Games account is set by the
// host; authenticating succeeds with it and fails without one.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        internal string accountId;
        internal string accountName;

        public string id => authenticated ? accountId : string.Empty;
        public string userName => authenticated ? accountName : string.Empty;
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = accountId != null;
            callback(authenticated);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public ILocalUser localUser => user;

        /// <summary>The Play Games account on this device (null for none); the host sets it.</summary>
        public static void SetDeviceAccount(string id, string userName)
        {
            Instance.user.accountId = id;
            Instance.user.accountName = userName;
            Instance.user.authenticated = false;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("[play games] leaderboard " + leaderboardId);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool IsRequestingIdToken { get; private set; }

        public class Builder
        {
            private bool idToken;

            public Builder RequestIdToken()
            {
                idToken = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsRequestingIdToken = idToken };
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>The turn-based and real-time match types live here; the game names the namespace only.</summary>
    public enum MatchStatus
    {
        Active,
        Complete,
    }
}
