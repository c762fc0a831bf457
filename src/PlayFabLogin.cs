/*
 * Writes the shared PlayerProfile's diamond and gold counts, as strings, to the logged-in PlayFab
 * user's data and prints the outcome.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Keeps the player's diamonds and gold in PlayFab's user data.
/// </summary>
public class PlayFabLogin : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the last instance awakened and is null before any.
    /// </summary>
    public static PlayFabLogin lgpnl;

    void Awake()
    {
        lgpnl = this;
    }

    public void SetUserData()
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                { "currentDiamond", PlayerProfile.pProfile.currentDiamond.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "currentGold", PlayerProfile.pProfile.currentGold.ToString() },
            }
        };
        // The request runs asynchronously and both callbacks only print, so no other code learns
        // whether the save worked.
        PlayFabClientAPI.UpdateUserData(request,
            result => print("PlayFab user data updated"),
            error => print("PlayFab error: " + error.GenerateErrorReport()));
    }
}
