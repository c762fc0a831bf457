/*
 * Runs the main menu screen. Start clears several GameManager session flags, fills the name, gold
 * and diamond summary, copies the SettingsManager values into the toggles and posts the player
 * profile. Button handlers then play a click sound when sound is on, open or close panels, change
 * settings or load a game-configuration scene. Update polls the ticketPurchased PlayerPrefs flag
 * so the summary refreshes after a purchase. GameManager.Instance.offlinePopUp decides the online
 * or offline branch in the configuration, no-access and profile handlers.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Main menu controller. Panels open by being activated and scaled up to full size with a bounce,
/// and close by scaling to zero, then Disable deactivates them.
/// </summary>
public class EventHandler : MonoBehaviour
{
    public float aniTime;
    /// <summary>
    /// Set to this in Start and read by ShowLessProfile, so calling ShowLessProfile before Start
    /// would find it null.
    /// </summary>
    private EventHandler eHandler;

    private bool flag;
    public GameObject CoinStore;
    public GameObject TicketStore;
    public GameObject friendsPanel;

    public GameObject settings;
    public GameObject exitPanel;
    public GameObject profileInfo;
    public GameObject noAccessPanel;
    public GameObject noAccessPanelOffline;
    public GameObject listPanel;
    public Text nameText;
    public Text profileNameText;
    public Text idText;
    public Text levelText;
    public Text totalEarningsText;
    public Text currentGoldText;
    public Text profileCurrentGoldText;
    public Text currentDiamondText;
    public Text  totalWonText;
    public Text twoPlayerGamesText;
    public Text fourPlayerGamesText;
    public Text winRateText;

    public Text myName;
    // Toggles for various settings
    public Toggle soundToggle;
    public Toggle chatToggle;
    public Toggle notToggle;
    public Toggle vibToogle;
    public static Text ticketCount;
    Purchaser shopManager;
    // Start is called before the first frame update


    private void Start()
    {
        // Resets flags that other scenes read. OnlinChangingSprites needs changingSpriteOnline to
        // start false so that its first avatar uses playerpic.
        GameManager.Instance.rotateboard2P = false;
        GameManager.Instance.changingSpriteOnline = false;
        GameManager.Instance.noOffline = false;
        GameManager.Instance.onsavehouelastP = false;
        if (eHandler == null)
        {
            eHandler = this;
        }
        ShowLessProfile();
        shopManager = GameObject.Find("ShopManager").GetComponent<Purchaser>();
        // Starts the test-panel setting off, matching the initial false of flag, so the first
        // enableTestPanel call turns it on.
        PlayerPrefs.SetInt("testpanel", 0);
        
         LoadSettings();
        StartCoroutine(PlayerProfile.pProfile.PostProfile());
        PlayerPrefs.SetString("profileNameeee",myName.text);
    }

    // Loads all the toggle settings into their respective variables
    public void LoadSettings()
    {

        soundToggle.isOn = SettingsManager.settings.sound;
        chatToggle.isOn = SettingsManager.settings.chat;
        notToggle.isOn = SettingsManager.settings.notification;
        vibToogle.isOn = SettingsManager.settings.vibrate;
    }

    /// <summary>
    /// Writes the toggles back into SettingsManager.settings, the reverse of LoadSettings, then
    /// closes the settings panel.
    /// </summary>
    public void UpdateSetting()
    {
        SettingsManager.settings.sound = soundToggle.isOn;
        SettingsManager.settings.chat = chatToggle.isOn;
        SettingsManager.settings.notification = notToggle.isOn;
        SettingsManager.settings.vibrate = vibToogle.isOn;
        CloseSettings();
    }



    /// <summary>
    /// Adds amount to the profile's diamonds and, separately, to the currentdiamond PlayerPrefs
    /// value, which is what ShowLessProfile displays. It then calls PlayFabLogin.lgpnl.SetUserData.
    /// </summary>
    public void AddTicket(float amount)
    {
        PlayerProfile.pProfile.AddDiamond(amount);
        float diamond = PlayerPrefs.GetFloat("currentdiamond");
        diamond += amount;
        PlayerPrefs.SetFloat("currentdiamond", diamond);
        PlayFabLogin.lgpnl.SetUserData();

    }

    /// <summary>
    /// oncomplete names Disable as a message sent to this object with gob as its parameter, so
    /// renaming Disable would stop closed panels from being deactivated. The scale is local, and
    /// the panel is left at that scale.
    /// </summary>
    private void Animate(GameObject gob, Vector3 scale)
    {
        iTween.ScaleTo(gob,
            iTween.Hash("scale", scale,
            "time", aniTime,
            "easetype", iTween.EaseType.easeOutBounce,
            "islocal", true,
            "oncomplete", "Disable",
            "oncompletetarget", gameObject,
            "oncompleteparams", gob));

    }

    /// <summary>
    /// Grows obj to full local size with no completion callback. Closing leaves a panel at zero
    /// scale, so reopening bounces it up from zero.
    /// </summary>
    private void AnimateWhileEnabeling(GameObject obj)
    {
        iTween.ScaleTo(obj,
            iTween.Hash("scale", Vector3.one,
                "time", aniTime,
                "easetype", iTween.EaseType.easeOutBounce));
    }

    private void Disable(GameObject go)
    {
        go.SetActive(false);
    }

    public void Play1On1()
    {

        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("Modified1On1");

    }

    public void OpenStore(int type)
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        if (type == 0)
        {
            CoinStore.SetActive(true);
            AnimateWhileEnabeling(CoinStore);
        }
        else if (type == 1)
        {
            TicketStore.SetActive(true);
            AnimateWhileEnabeling(TicketStore);

        }
    }

    /// <summary>
    /// With offlinePopUp false, types 0 to 3 each load a configuration scene after setting
    /// previousScene to 3 and isTeamMode to 0. Type 3 loads the four-player scene and then sets
    /// isTeamMode to 1, which still takes effect because LoadScene finishes on the next frame. Any
    /// other type does nothing.
    /// </summary>
    public void OpenConfiguration(int type)
    {
        if (GameManager.Instance.offlinePopUp == false)
        {
            if (SettingsManager.settings.sound)
            {
                SoundManager.buttonAudioSource.Play();
            }
            PlayerPrefs.SetInt("previousScene", 3);
            PlayerPrefs.SetInt("isTeamMode", 0);
            if (type == 0)
            {

                UnityEngine.SceneManagement.SceneManager.LoadScene("GameConfiguration");
            }
            else if (type == 1)
            {


                UnityEngine.SceneManagement.SceneManager.LoadScene("1On1GameConfiguration");
            }
            else if (type == 2)
            {


                UnityEngine.SceneManagement.SceneManager.LoadScene("4PlayerGameConfiguration");
            }
            else if (type == 3)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("4PlayerGameConfiguration");
                PlayerPrefs.SetInt("isTeamMode", 1);
                Debug.Log("Team");
            }

        }
        else
        {
            // Offline, only type 1 sets the PlayerPrefs. Types 0 and 2 load their scenes with
            // whatever previousScene and isTeamMode were stored before. Any other type, team mode
            // included, opens the no-access panel. No click sound plays on this branch except
            // through OpenNoAccess.
            if (type == 1)
            {

                PlayerPrefs.SetInt("previousScene", 3);
                PlayerPrefs.SetInt("isTeamMode", 0);
                UnityEngine.SceneManagement.SceneManager.LoadScene("1On1GameConfiguration");
            }
            else if (type == 0)
            {

                UnityEngine.SceneManagement.SceneManager.LoadScene("GameConfiguration");
            }

            else if (type == 2)
            {

                UnityEngine.SceneManagement.SceneManager.LoadScene("4PlayerGameConfiguration");
            }
            else
            {
                OpenNoAccess();
            }
        }
    }

    /// <summary>
    /// Flips the testpanel PlayerPrefs value between 1 and 0 on each call and shows the value read
    /// back on the FlagButton's child Text.
    /// </summary>
    public void enableTestPanel()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        Text flagText = GameObject.Find("FlagButton").GetComponentInChildren<Text>();
        if (flag)
        {
            PlayerPrefs.SetInt("testpanel", 0);
            flagText.text = string.Empty + PlayerPrefs.GetInt("testpanel");

        }
        else
        {
            PlayerPrefs.SetInt("testpanel", 1);
            flagText.text = string.Empty + PlayerPrefs.GetInt("testpanel");
        }
        flag = !flag;
    }

    /// <summary>
    /// type 0 closes the coin store and type 1 the ticket store, as in OpenStore. Other values only
    /// play the click.
    /// </summary>
    public void CloseStore(int type)
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        if (type == 0)
        {
            Animate(CoinStore, Vector3.zero);
        }
        else if (type == 1)
        {
            Animate(TicketStore, Vector3.zero);
        }
    }

    public void OpenNoAccess()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        // Hides the list panel while the notice is shown; CloseNoAccess shows it again.
        listPanel.SetActive(false);
        if (GameManager.Instance.offlinePopUp)
        {
            noAccessPanelOffline.SetActive(true);
            AnimateWhileEnabeling(noAccessPanelOffline);
        }
        else {
            noAccessPanel.SetActive(true);
            AnimateWhileEnabeling(noAccessPanel);
        }
    }

    public void CloseNoAccess()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        listPanel.SetActive(true);
        // Chooses the panel by offlinePopUp as it is now, so the flag must not change between
        // opening and closing, or the other panel gets animated.
        if (GameManager.Instance.offlinePopUp)
        {
            Animate(noAccessPanelOffline, Vector3.zero);
        }
        else {
            Animate(noAccessPanel, Vector3.zero);
        }
    }

    public void OpenSetting()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        settings.SetActive(true);
        AnimateWhileEnabeling(settings);
    }

    public void CloseSettings()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        Animate(settings, Vector3.zero);
    }

    public void OpenAddFriend()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        friendsPanel.SetActive(true);
        AnimateWhileEnabeling(friendsPanel);
    }

    public void ExitGame()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
    public void CloseAddFriends()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        Animate(friendsPanel, Vector3.zero);
    }

    public void ConfirmExit()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        exitPanel.SetActive(true);
        AnimateWhileEnabeling(exitPanel);
    }

    public void CancelExit()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        Animate(exitPanel, Vector3.zero);
    }

    public void ShowLessProfile()
    {
        eHandler.nameText.text = PlayerProfile.pProfile.name;
        eHandler.currentGoldText.text = string.Empty + PlayerProfile.pProfile.currentGold;
        // The diamond count comes from the currentdiamond PlayerPrefs value, not from
        // PlayerProfile.
        eHandler.currentDiamondText.text = string.Empty + PlayerPrefs.GetFloat("currentdiamond");

    }

    public void ShowProfileDetails()
    {
        profileNameText.text = PlayerProfile.pProfile.name;
        idText.text = PlayerProfile.pProfile.id;
        levelText.text = string.Empty + PlayerProfile.pProfile.level;
        totalEarningsText.text = string.Empty + PlayerProfile.pProfile.totalEarnings;
        profileCurrentGoldText.text = string.Empty + PlayerProfile.pProfile.currentGold;
        totalWonText.text = PlayerProfile.pProfile.totalWon + " of " + PlayerProfile.pProfile.totalGames;
        twoPlayerGamesText.text = string.Empty + PlayerProfile.pProfile.twoPlayerGames;
        fourPlayerGamesText.text = string.Empty + PlayerProfile.pProfile.fourPlayerGames;
        winRateText.text = PlayerProfile.pProfile.winRate+"%";
        // Offline, the level and games-won text are replaced by the PlayerPrefs values lvl, twin
        // and tgames, each 0 when unset. The other fields keep the profile values.
        if (GameManager.Instance.offlinePopUp)
        {
            levelText.text = string.Empty + PlayerPrefs.GetInt("lvl",0);
            totalWonText.text =PlayerPrefs.GetInt("twin",0) + " of " + PlayerPrefs.GetInt("tgames",0);
        }
    }

    public void OpenProfileInfo()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        profileInfo.SetActive(true);
        // Filled after activation and before the animation starts, so the panel grows with current
        // values.
        ShowProfileDetails();
        AnimateWhileEnabeling(profileInfo);
    }

    public void CloseProfileInfo()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        Animate(profileInfo, Vector3.zero);
    }

    public void GoToRootScene()
    {

        // Build index 0 is whichever scene comes first in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Cleared before the refresh so each time the flag is set to 1 causes one ShowLessProfile
        // call. PlayerPrefs is read every frame.
        if (PlayerPrefs.GetInt("ticketPurchased") == 1)
        {
            PlayerPrefs.SetInt("ticketPurchased", 0);
            ShowLessProfile();
        }
    }





    public void firstScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoginMenu");
    }

    public void ContactUs()
    {
        Application.OpenURL("https://games-studio.example/contact-us/");

    }
}
