/*
 * Keeps the local player's statistics in one persistent component and moves them between
 * PlayerPrefs, a JSON file under the persistent data path, and the game server. Gold and
 * game-result changes update the fields in memory first. They then start coroutines that send each
 * counter as its own JSON PUT, chained with yield return so the requests run one after another.
 * Fetching a user downloads the server record, strips the wrapping text down to its field object,
 * parses it as Fields, and copies it into a Profile or into this component; if no record exists,
 * it signs the user up. Profile is the shape written to and read from the local file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using Facebook;
using Facebook.Unity;


public class PlayerProfile : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance. Later copies destroy themselves, so every caller reaches
    /// the same surviving object across scene loads.
    /// </summary>
    public static PlayerProfile pProfile;
    /// <summary>
    /// The game's backend; every request is built from this address.
    /// </summary>
    public static string server = "http://203.0.113.10:8000";
    public string name;
    public string id;
    public int level;
    public int totalEarnings;
    public int currentGold;
    public int totalGames;
    public int totalWon;
    public int twoPlayerGames;
    public int fourPlayerGames;
    /// <summary>
    /// Percentage from 0 to 100 of totalWon over totalGames, for example 3 won of 12 gives 25.
    /// Every recalculation is skipped when totalGames is 0, so the old value stays.
    /// </summary>
    public float winRate;
    /// <summary>
    /// Stored as a float and exchanged with the server under the field name totalTicketValue, both
    /// when reading in GetRoutine and when uploading in PostProfile.
    /// </summary>
    public float currentDiamond;

    /// <summary>
    /// for information holding in localclient
    /// </summary>
    public Text feedback;
    public GameObject blockingPanel;
    private Profile proff;
    private bool yes;

    private void Awake()
    {
        // The first instance claims the static slot and is kept through scene loads. Any later
        // copy, such as one created when its scene loads again, removes its own GameObject so that
        // only one instance holds the player state.
        if (pProfile == null)
        {
            DontDestroyOnLoad(gameObject);
            pProfile = this;
        }
        else if (pProfile != this)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        print(SceneManager.GetActiveScene().buildIndex);
    }

    #region for local player data setting
    /// <summary>
    /// Missing int and float keys read back as 0, and missing name or id fall back to
    /// "NotAvailable". No network call is made here.
    /// </summary>
    public void newPlayerDataSetting()
    {
        this.name = PlayerPrefs.GetString("UserName", "NotAvailable");
        this.id = PlayerPrefs.GetString("PASSWORD", "NotAvailable");
        this.level = PlayerPrefs.GetInt("Level");

        //for initializing fresh user data
        this.totalEarnings = PlayerPrefs.GetInt("totalearnings");
        this.currentGold = PlayerPrefs.GetInt("currentgold");
        this.currentDiamond = PlayerPrefs.GetFloat("currentdiamond");
        this.totalGames = PlayerPrefs.GetInt("totalgames");
        this.totalWon = PlayerPrefs.GetInt("totalwin");
        this.twoPlayerGames = PlayerPrefs.GetInt("twoplayerg");
        this.fourPlayerGames = PlayerPrefs.GetInt("fourplayerg");
        // Prevents division by zero. With no recorded games, winRate keeps whatever value it
        // already had.
        if(this.totalGames != 0)
        {
            this.winRate = (totalWon / (float)totalGames) * 100;
        }
    }
    #endregion
    #region for player set get
    public void SetPlayerName(string name)
    {
        this.name = name;
    }
    public void SetID(string id)
    {
        this.id = id;
    }
    public void IncrementLevel()
    {
        level += 1;
    }
    /// <summary>
    /// Negative amounts lower currentGold but never totalEarnings, so earnings only count gains.
    /// For example, gold 100 with AddGold(-30) gives 70 and unchanged earnings, while AddGold(50)
    /// then gives 120 and adds 50 to earnings. Both values are then uploaded.
    /// </summary>
    public void AddGold(int coins)
    {
        currentGold += coins;
        if (coins > 0)
        {
            totalEarnings += coins;
        }
        StartCoroutine(PostGold());
    }
    IEnumerator PostGold()
    {
        // The coin update must finish before the earnings update starts. The second request is
        // started without waiting, so PostGold ends as soon as that request begins.
        yield return StartCoroutine(UpdateAttribute("coins_count", currentGold, server + "/api/updatecoins/" + id));
        StartCoroutine(UpdateAttribute("totalEarnings", totalEarnings, server + "/api/updatetotalearning/" + id));
    }
    public void AddDiamond(float diam)
    {
        // Changes memory only. The new value reaches the server through PostProfile and the file
        // through Save.
        currentDiamond += diam;
    }
    public void AddGameResult(int status, int gameType)
    {
        // status is added as given to the counter for the mode and to totalWon, so 1 raises both
        // by one and 0 changes neither. A gameType other than 0 or 1 only touches totalWon.
        if(gameType == 0)
        {
            twoPlayerGames += status;
       }
       else if (gameType == 1)
        {
            fourPlayerGames += status;
        }
        totalWon += status;
        // totalGames is not changed here, so the rate uses its current value. For example, 5 won
        // of 10 gives 50.
        if (totalGames != 0)
        {
            winRate = (totalWon / (float)totalGames) * 100;
        }
        // The win count is copied to PlayerPrefs and to GameManager before the upload starts, so
        // both see it even if the network fails.
        PlayerPrefs.SetInt("twin", totalWon);
        GameManager.Instance.totalWin = totalWon;
        StartCoroutine(PostGameResult(status, gameType));
    }
    IEnumerator PostGameResult(int status, int gameType)
    {
        // Only the counter for the given mode is sent. game_won and game_played follow in order,
        // each waiting for the one before, except that the last is started without waiting.
        if (gameType == 0)
        {
            yield return StartCoroutine(UpdateAttribute("twoPlayerGames", twoPlayerGames, server + "/api/updatetwoplayer/" + id));
        }
        else if (gameType == 1)
        {
            yield return StartCoroutine(UpdateAttribute("fourPlayerGames", fourPlayerGames, server + "/api/updatefourplayer/" + id));
        }
        yield return StartCoroutine(UpdateAttribute("game_won", totalWon, server + "/api/updategamewon/" + id));
        StartCoroutine(UpdateAttribute("game_played", totalGames, server + "/api/updategameplayed/" + id));
    }
    #endregion

    #region for profile (USER INFORMATION with FILES)
    /// <summary>
    /// Save Userprofile to file
    /// </summary>
    /// <returns></returns>
    public bool Save()
    {
        // Overwrites PlayerProfile.dat. The saved winRate is computed again by the Profile
        // constructor rather than copied, and is 0 when totalGames is 0. Write exceptions are not
        // caught, so true is returned only when the write completes.
        PlayerPrefs.SetString("playerName", name);
        Profile data = new Profile(name, id, level, totalEarnings, currentGold, currentDiamond, totalGames, totalWon, twoPlayerGames, fourPlayerGames);
        File.WriteAllText(Application.persistentDataPath + "/PlayerProfile.dat", JsonUtility.ToJson(data));
        print("Profile data saved successfully");
        return true;

    }
    public bool Save(PlayerProfile profile)
    {
        // Serializes the component's own public fields directly. Their names match Profile's
        // fields, so Load can read either overload's file. Only a null argument returns false.
        if(profile != null)
        {
            PlayerPrefs.SetString("playerName", name);
            File.WriteAllText(Application.persistentDataPath + "/PlayerProfile.dat", JsonUtility.ToJson(profile));
            print("Profile data saved successfully");
            return true;
        }
        return false;
      
    }

    /// <summary>
    /// Load player profile from local saved file
    /// </summary>
    /// <returns></returns>
    public bool Load()
    {

        // Returns false when the file is absent, when JsonUtility throws ArgumentException on
        // malformed text, or when parsing yields null. In each of these cases no field is changed.
        if (File.Exists(Application.persistentDataPath + "/PlayerProfile.dat"))
        {
            print("Loading Player Data...");

            Profile data;
            try
            {
                data = JsonUtility.FromJson<Profile>(File.ReadAllText(Application.persistentDataPath + "/PlayerProfile.dat"));
            }
            catch (ArgumentException)
            {
                return false;
            }
            if (data == null)
            {
                return false;
            }

            // Copies every field, including the stored winRate, which is not recomputed here.
            this.name = data.name;
            this.id = data.id;
            this.level = data.level;
            this.totalEarnings = data.totalEarnings;
            this.currentGold = data.currentGold;
            this.currentDiamond = data.currentDiamond;
            this.totalGames = data.totalGames;
            this.totalWon = data.totalWon;
            this.twoPlayerGames = data.twoPlayerGames;
            this.fourPlayerGames = data.fourPlayerGames;
            this.winRate = data.winRate;

            return true;
        }

        return false;
    }
    #endregion
    #region USER INFO with http request response
    public void GetProfile(string id, Profile pro)
    {
        // The Profile passed in is filled only after the request completes, so the caller must
        // read it later, not on return.
        StartCoroutine(GetRoutine(id, pro));
    }
    public void RetriveLocalPlayerInfo(string id, string name)
    {
        StartCoroutine(GetRoutine(id, name));
    }
    public IEnumerator GetRoutine(string id, Profile pro)
    {
        // An empty id skips the request entirely and leaves pro untouched.
        if (id != string.Empty)
        {
            print("Getting player data");

            string url = server + "/api/getuser/" + id;
            UnityWebRequest getRequest = UnityWebRequest.Get(url);

            yield return getRequest.SendWebRequest();

            // Only one branch runs. On either error, pro keeps its values and the message appears
            // only if a feedback Text is assigned.
            if (getRequest.isNetworkError)
            {
                print("Network Error: " + getRequest.error);
                if (feedback != null)
                {
                    feedback.text = "Network Error: Please Check Your Internet Connection";
                }
            }
            else if (getRequest.isHttpError)
            {
                if (feedback != null)
                {
                    feedback.text = "HTTP Error: " + getRequest.error;
                }
                print("HTTP Error: " + getRequest.error);
            }
            else if (getRequest.isDone)
            {
                print("Request Successful");
                var json = System.Text.Encoding.UTF8.GetString(getRequest.downloadHandler.data);

                // When no user matches, the body is the JSON string literal "[]" with its quotes,
                // so it is compared as raw text.
                if (json != "\"[]\"")
                {
                    print("Json Not empty");
                    // Removing backslashes unescapes the quotes of the embedded list. The steps
                    // below cut everything before "fields, drop the closing }]", drop the empty
                    // groups and user_permissions arrays, and drop the "fields": key. For example,
                    // "[{"model": "m", "pk": 1, "fields": {"username": "a", "groups": [],
                    // "user_permissions": []}}]" becomes {"username": "a"}.
                    json = json.Replace("\\", string.Empty);
                    int index = json.IndexOf(@"""fields");
                    print(json);
                    json = json.Replace(@"\", string.Empty).Remove(0, index).Replace(@"}]""", string.Empty)
                        .Replace(", \"groups\": [], \"user_permissions\": []", string.Empty)
                        .Replace(@"""fields"": ", string.Empty);
                    print(json);
                    var data = JsonUtility.FromJson<Fields>(json);
                    // Maps server names to profile names: first_name becomes name, username
                    // becomes id, coins_count becomes currentGold, totalTicketValue becomes
                    // currentDiamond, game_played becomes totalGames, and game_won becomes
                    // totalWon. The constructor derives winRate.
                    Profile fetched = new Profile(data.first_name, data.username, data.level, data.totalEarnings, data.coins_count, data.totalTicketValue, data.game_played, data.game_won, data.twoPlayerGames, data.fourPlayerGames);
                    // The JSON round trip overwrites the fields of the caller's existing object in
                    // place, so references the caller holds see the new values. Assigning a new
                    // object to pro would not reach the caller.
                    JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(fetched), pro);
                    print("Data Recieved: " + pro.name);
                }
                else
                {
                    print("PlayerInfo Not Found!!!");
                }


            }
            getRequest.Dispose();
        }
    }
    /// <summary>
    /// Runs the same fetch and stripping as the other overload, but writes into this component.
    /// When the server returns "[]", it signs the user up instead. There is no empty-id check here.
    /// </summary>
    public IEnumerator GetRoutine(string id, string name)
    {
        print("Getting player data");

        string url = server + "/api/getuser/" + id;
        UnityWebRequest getRequest = UnityWebRequest.Get(url);

        yield return getRequest.SendWebRequest();

        if (getRequest.isNetworkError)
        {
            print("Network Error: " + getRequest.error);
            if (feedback != null)
            {
                feedback.text = "Network Error: Please Check Your Internet Connection";
            }
        }
        else if (getRequest.isHttpError)
        {
            if (feedback != null)
            {
                feedback.text = "HTTP Error: " + getRequest.error;
            }
            print("HTTP Error: " + getRequest.error);
        }
        else if (getRequest.isDone)
        {
            var json = System.Text.Encoding.UTF8.GetString(getRequest.downloadHandler.data);
            if (json != "\"[]\"")
            {
                json = json.Replace("\\", string.Empty);
                int index = json.IndexOf(@"""fields");
                print(json);
                json = json.Replace(@"\", string.Empty).Remove(0, index).Replace(@"}]""", string.Empty)
                    .Replace(", \"groups\": [], \"user_permissions\": []", string.Empty)
                    .Replace(@"""fields"": ", string.Empty);
                print(json);
                var data = JsonUtility.FromJson<Fields>(json);
                this.name = data.first_name;
                this.id = data.username;
                this.fourPlayerGames = data.fourPlayerGames;
                this.twoPlayerGames = data.twoPlayerGames;
                this.currentGold = data.coins_count;
                this.level = data.level;
                this.totalEarnings = data.totalEarnings;
                this.totalWon = data.game_won;
                this.totalGames = data.game_played;
                this.currentDiamond = data.totalTicketValue;
                // With zero games, winRate keeps its previous value.
                if (totalGames != 0)
                {
                    this.winRate = (totalWon / (float)totalGames) * 100;
                }
                // Set both after a successful fetch here and after a successful sign-up in
                // CreateNewUser.
                PlayerPrefs.SetInt("shouldmove", 1);
            }
            else
            {
                // Waits for the sign-up to finish before disposing this request, so anything
                // yielding on GetRoutine resumes only after the new user's fields are set.
                yield return StartCoroutine(CreateNewUser(id, name));
            }

        }
        getRequest.Dispose();
    }

    public void offlinemode(string nam, string idd, int lvl, int tearning, int curntgold, int curntdiamod, int tGame, int tWon, int tpGame, int fpGame, float winRat)
    {
        this.name =nam;
        this.id = idd;
        this.level = lvl;
        this.totalEarnings = tearning;
        this.currentGold = curntgold;
        this.currentDiamond = curntdiamod;
        this.totalGames = tGame;
        this.totalWon = tWon;
        this.twoPlayerGames = tpGame;
        this.fourPlayerGames = fpGame;
        this.winRate = winRat;
    }
    public IEnumerator CreateNewUser(string id,string name)
    {
        // A GET to the sign-up address comes first. Only if it succeeds are the local fields set
        // and the form posted to the same address.
        string url = server + "/api/signup";
        UnityWebRequest request = UnityWebRequest.Get(url);

        yield return request.SendWebRequest();

        if (request.isNetworkError)
        {
            print("Network Error: " + request.error);
        }
        else if (request.isHttpError)
        {
            print("HTTP Error: " + request.error);
        }
        else if (request.isDone)
        {
            var json = System.Text.Encoding.UTF8.GetString(request.downloadHandler.data);

            
            // Counts the list's record separators plus one. For example, "[{a},{b},{c}]" has two
            // "},{" and gives 3. The result is only printed.
            int total = Regex.Matches(json, "},{").Count + 1;
            print(json + " " + total);
            // These fields are set before the POST, so they hold the new name and id even if
            // sign-up fails. Gold and diamonds reset to 0, while the other statistics keep their
            // values.
            this.name = name;
            this.currentGold = 0;
            this.currentDiamond = 0f;
            this.id = id;

            WWWForm form = new WWWForm();
            form.AddField("email", string.Empty);
            form.AddField("username", id);
            form.AddField("password", "<PASSWORD>");
            form.AddField("first_name", name);
            form.AddField("last_name", string.Empty);
            form.AddField("profile_pic", string.Empty);

            // The GET is released before the variable is reused. The Dispose at the end then
            // releases the POST, or the GET when that first request failed.
            request.Dispose();
            request = UnityWebRequest.Post(url, form);

            yield return request.SendWebRequest();

            if (request.isNetworkError)
            {
                print("Inner Network Error: " + request.error);
                if (feedback != null)
                {
                    feedback.text = "Network Error: Please Check Your Internet Connection";
                    blockingPanel.SetActive(false);
                    // Clears the login flag after a failed POST, as the HTTP error branch also
                    // does.
                    PlayerPrefs.SetInt("gmailLogin", 0);
                }
            }
            else if (request.isHttpError)
            {
                print("Inner HTTP Error: " + request.responseCode);
                PlayerPrefs.SetInt("gmailLogin", 0);
            }
            else if (request.isDone)
            {
                // The local file is written before the flag is set, so the flag is only raised
                // once the profile is on disk.
                Save();
                PlayerPrefs.SetInt("shouldmove", 1);
            }
        }
        request.Dispose();

    }
    #region BACKUP FUNCTION
    /// <summary>
    /// Uploads every statistic in sequence, each request waiting for the previous one.
    /// UpdateAttribute only logs errors, so profileUploaded is set once the last request ends,
    /// whatever the results.
    /// </summary>
    public IEnumerator PostProfile()
    {
        yield return StartCoroutine(UpdateAttribute("coins_count", currentGold, server + "/api/updatecoins/" + id));
        yield return StartCoroutine(UpdateAttribute("totalEarnings", totalEarnings, server + "/api/updatetotalearning/" + id));
        yield return StartCoroutine(UpdateAttribute("totalTicketValue", currentDiamond, server + "/api/updatetotalticketvalue/" + id));
        yield return StartCoroutine(UpdateAttribute("game_won", totalWon, server + "/api/updategamewon/" + id));
        yield return StartCoroutine(UpdateAttribute("game_played", totalGames, server + "/api/updategameplayed/" + id));
        yield return StartCoroutine(UpdateAttribute("twoPlayerGames", twoPlayerGames, server + "/api/updatetwoplayer/" + id));
        yield return StartCoroutine(UpdateAttribute("fourPlayerGames",fourPlayerGames, server + "/api/updatefourplayer/" + id));
        yield return StartCoroutine(UpdateAttribute("level", level, server + "/api/updatelevel/" + id));
        PlayerPrefs.SetInt("profileUploaded", 1);


    }
    private IEnumerator UpdateAttribute(string fieldName, int value, string url)
    {
        // Builds a one-key JSON body by concatenation. For example, ("coins_count", 120) gives
        // {"coins_count": 120}. The outcome is only logged or shown, and nothing is returned to
        // the caller.
        string json = "{\"" + fieldName + "\": " + value + "}";
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
        UnityWebRequest request = UnityWebRequest.Put(url, bytes);
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();
        
        if (request.isNetworkError)
        {
            print("Inner Network Error: " + request.error);
            if (feedback != null)
            {
                feedback.text = "Network Error: Please Check Your Internet Connection";
            }

        }
        else if (request.isHttpError)
        {
            print("Update "+fieldName+ " HTTP Error: " + request.responseCode);
        }
        else if (request.isDone)
        {
            print(fieldName+" successfully updated!");

        }
        request.Dispose();
    }
    private IEnumerator UpdateAttribute(string fieldName, float value, string url)
    {
        // The invariant culture keeps a dot as the decimal mark, so 2.5 is written as
        // {"totalTicketValue": 2.5}, not with a comma, which would not be valid JSON.
        string json = "{\"" + fieldName + "\": " + value.ToString(CultureInfo.InvariantCulture) + "}";
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
        UnityWebRequest request = UnityWebRequest.Put(url, bytes);
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();

        if (request.isNetworkError)
        {
            print("Inner Network Error: " + request.error);
            if (feedback != null)
            {
                feedback.text = "Network Error: Please Check Your Internet Connection";
            }

        }
        else if (request.isHttpError)
        {
            print("Update " + fieldName + " HTTP Error: " + request.responseCode);
        }
        else if (request.isDone)
        {
            print(fieldName + " successfully updated!");

        }
        request.Dispose();
    }
    #endregion
    #region Backup Function
    void OnApplicationQuit()
    {
        // The profile is saved on quit unless the active scene is build index 0.
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            Save();
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Waits the given number of seconds in scaled time. A caller must yield on it for the delay to
    /// take effect.
    /// </summary>
    IEnumerator Sleep(float time)
    {
        yield return new WaitForSeconds(time);
    }



    void Update()
    {
        
    }
}
/// <summary>
/// The field names match the keys posted in CreateNewUser's sign-up form.
/// </summary>
[System.Serializable]
public class Dummy
{
    public string email;
    public string password;
    public string username;
    public string first_name;
    public string last_name;
    public string profile_pic;
}
/// <summary>
/// A flat record used for the local file and as the target GetRoutine fills. Its field names match
/// PlayerProfile's, so files from either Save overload load into it.
/// </summary>
[System.Serializable]
public class Profile
{
    public string name;
    public string id;
    public int level;
    public int totalEarnings;
    public int currentGold;
    public int totalGames;
    public int totalWon;
    public int twoPlayerGames;
    public int fourPlayerGames;
    public float winRate;
    public float currentDiamond;

    public Profile()
    {
    }

    public Profile(string na, string id, int lev, int tEarn, int currGold,float currDia, int tGame, int tWon, int twoPGame, int fourPGame)
    {
        name = na;
        this.id = id;
        level = lev;
        totalEarnings = tEarn;
        currentGold = currGold;
        currentDiamond = currDia;
        totalGames = tGame;
        totalWon = tWon;
        twoPlayerGames = twoPGame;
        fourPlayerGames = fourPGame;
        // winRate starts as totalGames, which makes it 0 when no games are recorded. Otherwise it
        // becomes the win percentage, for example 3 of 12 gives 25.
        winRate = totalGames;
        if(totalGames != 0)
        {
            winRate = (totalWon / (float)totalGames) * 100;
        }
    }
}

/// <summary>
/// JsonUtility maps keys by exact field name, so these names must match the server's keys.
/// GetRoutine reads only some of them.
/// </summary>
[System.Serializable]
public class Fields
{
    /// <summary>
    ///  in PlayerProfile for information of local clients
    /// </summary>
    public string password;
    public object last_login;
    public bool is_superuser;
    public string username;
    public string first_name;
    public string last_name;
    public string email;
    public bool is_staff;
    public DateTime date_joined;
    public int twoPlayerGames;
    public int fourPlayerGames;
    public int totalEarnings;
    public int ticket1_count;
    public int ticket2_count;
    public int ticket3_count;
    public int ticket4_count;
    public int ticket5_count;
    public int ticket6_count;
    public int level;
    public int game_won;
    public float totalTicketValue;
    public int game_played;
    public string profile_pic;
    public int coins_count;
    public bool is_active;
}

/// <summary>
/// Matches the shape of one list entry before GetRoutine strips it down to its fields object.
/// </summary>
[System.Serializable]
public class RootObject
{
    public string model;
    public int pk;
    public Fields fields;
}

/// <summary>
/// JsonUtility cannot parse or emit a top-level array, so arrays are wrapped in an object under the
/// key Items. For example, ToJson on {1, 2} gives {"Items":[1,2]}.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        // The input must be an object with an Items key, as produced by ToJson here. A bare JSON
        // array does not fit this wrapper.
        Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return UnityEngine.JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
