// Stand-in for the Facebook SDK (sign-in, plain). The device's Facebook account is set by the host;
// a login without one is cancelled, and the Graph API answers "/me" with that account.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        private static string accountId;
        private static string accountName;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>The Facebook account on this device (null for none); the host sets it.</summary>
        public static void SetDeviceAccount(string id, string name)
        {
            accountId = id;
            accountName = name;
        }

        /// <summary>
        /// Completes at once and calls onInitComplete before returning, ignoring onHideUnity. The
        /// Facebook SDK initializes asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete();
        }

        /// <summary>
        /// Does nothing here. The SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Ignores the permissions and shows no login dialog; the result depends only on the
        /// account set with SetDeviceAccount.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (accountId != null)
            {
                AccessToken.CurrentAccessToken = new AccessToken { UserId = accountId };
            }
            callback(new Result(null, accountId == null ? "{\"cancelled\":true}" : JsonConvert.SerializeObject(new { user_id = accountId })));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Only paths starting with /me are answered, and only with the device account's id and
        /// name. Any other Graph path gets an error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback(new Result("An active access token must be used to query information about the current user.", "{}"));
            }
            else if (query.StartsWith("/me"))
            {
                callback(new Result(null, JsonConvert.SerializeObject(new { id = accountId, name = accountName })));
            }
            else
            {
                callback(new Result("Unknown path components: " + query, "{}"));
            }
        }

        private sealed class Result : ILoginResult, IGraphResult
        {
            public Result(string error, string raw)
            {
                Error = error;
                RawResult = raw;
            }

            public string Error { get; }
            public string RawResult { get; }
            public AccessToken AccessToken => AccessToken.CurrentAccessToken;
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return Plain(JToken.Parse(json));
        }

        private static object Plain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JArray array:
                    return array.Select(Plain).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
