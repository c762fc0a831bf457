// Stand-in for PlayFab, a backend service: plain. A player's user data is kept in memory.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;

        public string GenerateErrorReport() => ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        /// <summary>The user data kept so far.</summary>
        public static readonly Dictionary<string, string> UserData = new Dictionary<string, string>();

        /// <summary>
        /// Calls back before returning and needs no login, while PlayFab requires a logged-in
        /// player and answers later.
        /// </summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (request.Data == null)
            {
                errorCallback(new PlayFabError { ErrorMessage = "Data is required" });
                return;
            }
            foreach (KeyValuePair<string, string> entry in request.Data)
            {
                UserData[entry.Key] = entry.Value;
            }
            resultCallback(new UpdateUserDataResult());
        }
    }
}

namespace PlayFab.ClientModels
{
    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }
}
