/*
 * Handles the menu's sign-in choices: Google Play Games sign-in, guest sign-in and offline play. A
 * successful Google sign-in stores 1 under the PlayerPrefs key "gmailLogin", and on later launches
 * Awake and Start see it, show the blocking panel and go straight to the online welcome scene.
 * Awake also sets up and activates the Play Games platform with an ID token request, before SignIn
 * or ShowLeaderBoard use Social.localUser. Update watches a "shouldmove" PlayerPrefs flag and
 * hides the blocking panel after a delay.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GooglePlayServices : MonoBehaviour
{
    /// <summary>
    /// Filled from Social.localUser; SignIn reads its id and userName when no stored profile loads.
    /// </summary>
    private GooglePlayGames.PlayGamesLocalUser user;
    public Text toast;
    /// <summary>
    /// Covers the menu while loading or authenticating; Update turns it off again after ten
    /// seconds.
    /// </summary>
    public GameObject blockinPanel;

    //Awake function from Unity's MonoBehavior
    void Awake()
    {
        // 1 means a Google sign-in succeeded on an earlier run.
        if (PlayerPrefs.GetInt("gmailLogin") == 1)
        {
            blockinPanel.SetActive(true);
            PlayerProfile.pProfile.Load();
            toast.text = "Loading Game...";
            this.PlayAsGuest();
        }


        // The Play Games platform must be configured and activated here so that later
        // Social.localUser calls go through it.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().RequestIdToken().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("gmailLogin") == 1)
        {
            blockinPanel.SetActive(true);
            this.user = (PlayGamesLocalUser)Social.localUser;
            toast.text = "Loading Game...";
            this.PlayAsGuest();
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                this.PlayAsGuest();
            }
        }
    }

    /// <summary>
    /// Waits time seconds, then hides obj if text is "hide", or otherwise writes text into obj's
    /// Text component.
    /// </summary>
    IEnumerator LateCall(GameObject obj, float time, string text = "hide")
    {
        yield return new WaitForSeconds(time);
        if (text == "hide")
        {
            obj.SetActive(false);
        }
        else
        {
            obj.GetComponent<Text>().text = text;
        }
    }

    public void SignIn()
    {
        SoundManager.buttonAudioSource.Play();
        GameManager.Instance.offlinePopUp = false;
        // Only starts authentication when not yet signed in; otherwise it just reports and loads
        // nothing.
        if (!Social.localUser.authenticated)
        {
            toast.text = "Please wait, Authenticating...";
            blockinPanel.SetActive(true);
            print("Call Google");

            // The callback runs once authentication finishes, with success telling whether the
            // user signed in.
            Social.localUser.Authenticate((bool success) =>
            {
                print("Calling");
                // handle success or failure
                if (success)
                {
                    print("Calling Done");
                    PlayerPrefs.SetInt("gmailLogin", 1);

                    // When a saved profile loads, its name is kept under "playerName" and the game
                    // loads; otherwise the Play Games id and name are passed on for a new profile
                    // and no scene is loaded here.
                    if (PlayerProfile.pProfile.Load())
                    {
                        PlayerPrefs.SetString("playerName", "" + PlayerProfile.pProfile.name);
                        toast.text = "Sign In Successful, Loading game...";
                        this.PlayAsGuest();
                    }
                    else
                    {
                        this.user = (PlayGamesLocalUser)Social.localUser;
                        PlayerProfile.pProfile.RetriveLocalPlayerInfo(user.id, user.userName);
                    }
                }
                else
                {
                    blockinPanel.SetActive(false);
                    toast.text = "Unsuccessful! Please Install Google Play Games and then try again";
                }
                // Passing string.Empty rather than "hide" makes LateCall clear the toast's text
                // after three seconds instead of hiding it.
                StartCoroutine(LateCall(toast.gameObject, 3.0f, string.Empty));
            });
        }
        else
        {
            toast.text = "Already signed in, loading game...";
        }
    }

    public void PlayAsGuest()
    {
        SceneManager.LoadScene("OnlineWelcomeScene");
    }

    public void ShowLeaderBoard()
    {
        // Not signed in means only an authentication attempt is made; the leaderboard is not shown
        // afterwards.
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                // handle success or failure
            });
        }
    }

    void Update()
    {
        // Reset to 0 right after loading so the scene change happens once per time the flag is
        // set.
        if (PlayerPrefs.GetInt("shouldmove") == 1)
        {
            SceneManager.LoadScene("OnlineWelcomeScene");
            PlayerPrefs.SetInt("shouldmove", 0);
        }
        // Each frame while the panel is active starts another panalOff, so the first of them hides
        // it ten seconds after it appeared.
        if (blockinPanel.activeSelf)
        {
            if (blockinPanel != null)
            {
                StartCoroutine(panalOff());
            }
        }
    }

    public void signinasGuest()
    {
        SoundManager.buttonAudioSource.Play();
        GameManager.Instance.offlinePopUp = false;
        // temp is 0 to 9998, padded by D4, so 7 gives the name Guest_0007. The id is unique.
        int temp = UnityEngine.Random.Range(0, 9999);
        string pName = "Guest_" + temp.ToString("D4");
        // The "N" format gives 32 hex digits with no hyphens.
        string pId = "Guest_" + System.Guid.NewGuid().ToString("N");
        toast.text = "Please wait . . . .";
        blockinPanel.SetActive(true);

        // "IDTrue" 0 means no guest is stored yet, so the new id and name are saved; 1 reuses the
        // saved pair, so the same guest signs in again.
        if (PlayerPrefs.GetInt("IDTrue") == 0)
        {
            toast.text = "Signing Up . . . .";
            PlayerProfile.pProfile.RetriveLocalPlayerInfo(pId, pName);
            PlayerPrefs.SetString("PlayerId", pId);
            PlayerPrefs.SetString("PlayerUser", pName);
            PlayerPrefs.SetInt("IDTrue", 1);
        }
        else if (PlayerPrefs.GetInt("IDTrue") == 1)
        {
            toast.text = "Signing In";
            PlayerProfile.pProfile.RetriveLocalPlayerInfo(PlayerPrefs.GetString("PlayerId"), PlayerPrefs.GetString("PlayerUser"));
        }
    }

    public void OfflinePlay()
    {
        SoundManager.buttonAudioSource.Play();
        string pName, pId;
        int gmPlayed, gmWon, levl, offlinePlayerrank, offlineraga, totalD, dBonus;
        float performance;

        levl = PlayerPrefs.GetInt("lvl", 0);

        gmPlayed = PlayerPrefs.GetInt("tgames", 0);
        gmWon = PlayerPrefs.GetInt("twin", 0);
        int winrate = gmWon;
        // Win percentage, e.g. 3 wins of 12 games gives 3/12*100 = 25; with no games played it is
        // set to 100, avoiding a divide by zero.
        if (gmPlayed != 0)
        {
            performance = (float)gmWon / gmPlayed * 100;
        }
        else
        {
            performance = 100;
        }

        pName = "OFFLINE";
        pId = "OFFLINE";
        offlineraga = 0;
        totalD = 0;
        dBonus = 0;
        int rank = 0;
        // Set true here, while SignIn and signinasGuest set it false.
        GameManager.Instance.offlinePopUp = true;
        this.PlayAsGuest();
    }

    /// <summary>
    /// Hides the blocking panel after a ten second wait.
    /// </summary>
    private IEnumerator panalOff()
    {
        yield return new WaitForSeconds(10);
        this.blockinPanel.SetActive(false);
    }

}
