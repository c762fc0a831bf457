/*
 * Drives the game-configuration menu: it resets the stored match settings on load, lets the player
 * cycle game mode, player count and bet, and then loads the match scene. Choices reach other
 * scenes only through PlayerPrefs keys "mode", "playerCount" and "bet" (plus "playerName" keys for
 * offline play), so later scenes depend on these being written before a scene load. Panels open
 * through AnimateWhileEnabeling, which activates and bounces them up to full scale, and close
 * through Animate, which shrinks them to zero and then has iTween call Disable to deactivate them.
 * Most button handlers first play the shared click sound when sound is enabled in the settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ConfigEventHandler : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of every open and close tween started by this script.
    /// </summary>
    public float aniTime;

    /// <summary>
    /// Bet the play buttons check against the player's balance; AddBet and the ModeIndx methods
    /// keep it in step with betIndex.
    /// </summary>
    public float betAmount;
    public GameObject CoinStore;
    public GameObject TicketStore;
    public GameObject friendsPanel;
    public GameObject settings;
    public GameObject exitPanel;
    public GameObject profileInfo;
    public GameObject[] players;

    public Text betText;
    public GameObject betButton;
    public Text toast;
    /// <summary>
    /// Indexed by betIndex, which runs 0 to 6, so this array and tickets need at least seven
    /// entries.
    /// </summary>
    public int[] prices;
    public Sprite[] tickets;
    public Text modeIndicator;
    public Text modeText;
    public string[] gameModes;
    public Text[] playerNames;

    /// <summary>
    /// Position in prices and tickets; AddBet wraps it to stay within 0 to 6.
    /// </summary>
    int betIndex = 0;

    // Use this for initialization
    void Start()
    {
        // Each load of this scene resets mode to 0, player count to 2 and bet to free, so earlier
        // choices do not carry over.
        PlayerPrefs.SetInt("mode", 0);
        PlayerPrefs.SetInt("playerCount", 2);

        betAmount = 0f;
        PlayerPrefs.SetFloat("bet", betAmount);

        if (PlayerPrefs.GetInt("isTeamMode") == 1)
        {
            GameObject.Find("GameType").GetComponentInChildren<Text>().text = "2 vs 2";
        }

        if (GameObject.Find("Config") != null)
        {
            AnimateWhileEnabeling(GameObject.Find("Config"));
        }
    }

    public void Play1On1()
    {
        PlayerPrefs.SetInt("playerCount", 2);
        for (int i = 0; i < 1000; i++)
        {

        }
        // The scene loads only when the balance covers betAmount; otherwise the toast shows for
        // three seconds.
        if (PlayerProfile.pProfile.currentDiamond >= betAmount)
        {
            SceneManager.LoadScene("Modified1On1");
        }
        else
        {

            toast.text = "You don't have enough tickets to play! Please buy some";
            StartCoroutine(LateCall(toast.gameObject, 3f));
        }

    }


    /// <summary>
    /// Waits the given time, then clears the text if the object has a Text component and
    /// deactivates it if not; the toast is a Text, so it stays active with empty text.
    /// </summary>
    IEnumerator LateCall(GameObject obj, float time = 3f)
    {
        yield return new WaitForSeconds(time);
        if (obj.GetComponent<Text>() == null)
        {
            obj.SetActive(false);
        }
        else
        {
            obj.GetComponent<Text>().text = string.Empty;
        }
    }

    public void Play4Player()
    {
        PlayerPrefs.SetInt("playerCount", 4);
        for (int i = 0; i < 1000; i++)
        {

        }
        if (PlayerProfile.pProfile.currentDiamond >= betAmount)
        {
            SceneManager.LoadScene("Modified4Player");
        }
        else
        {

            toast.text = "You don't have enough tickets to play! Please buy some";
            StartCoroutine(LateCall(toast.gameObject, 3f));
        }
    }

    public void OnGameModeUpdate()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }

        // modeIndicator's text holds the current mode number and int.Parse throws if it is not an
        // integer; the mode cycles 0, 1, 2 and wraps, e.g. "2" becomes 3 % 3 = 0.
        int index = int.Parse(modeIndicator.text);
        index = ++index % 3;
        modeIndicator.text = string.Empty + index;
        PlayerPrefs.SetInt("mode", index);

        // Setting the scale to zero first makes AnimateWhileEnabeling grow the new mode name from
        // nothing.
        modeText.gameObject.transform.localScale = Vector3.zero;
        modeText.text = gameModes[index];
        AnimateWhileEnabeling(modeText.gameObject);

        print("On Game Mode Update");
    }

    /// <summary>
    /// toggle 0, 1 or 2 stores 2, 3 or 4 players and shows or hides the third and fourth player
    /// slots, so players needs at least four entries; any other toggle value stores a count but
    /// changes no slot.
    /// </summary>
    public void OnPlayerCountUpdate(int toggle)
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }

        PlayerPrefs.SetInt("playerCount", toggle + 2);
        if (toggle == 0)
        {
            Animate(players[2], Vector3.zero);
            Animate(players[3], Vector3.zero);

        }
        if (toggle == 1)
        {
            AnimateWhileEnabeling(players[2]);
            Animate(players[3], Vector3.zero);
        }
        if (toggle == 2)
        {
            AnimateWhileEnabeling(players[2]);
            AnimateWhileEnabeling(players[3]);
        }
    }
    public void PlayOffline()
    {
        string key = "playerName";
        for (int i = 0; i < PlayerPrefs.GetInt("playerCount"); i++)
        {
            key = key + i;
            PlayerPrefs.SetString(key, playerNames[i].text);
        }

        SceneManager.LoadScene("GamePlay 1");

    }
    public void GoBack()
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }

        // Loads the scene by build index stored under "previousScene"; GetInt returns 0 when the
        // key was never set.
        SceneManager.LoadScene(PlayerPrefs.GetInt("previousScene"));
    }

    private void Animate(GameObject gob, Vector3 scale)
    {
        // The object shrinks to the given scale, and this script's Disable then receives the
        // object itself.
        iTween.ScaleTo(
            gob,
            iTween.Hash(
                "scale", scale,
                "time", aniTime,
                "easetype", iTween.EaseType.easeOutBounce,
                "islocal", true,
                "oncomplete", "Disable",
                "oncompletetarget", gameObject,
                "oncompleteparams", gob
                )
            );
    }


    /// <summary>
    /// The object is activated first so the tween can run on it; it scales from whatever scale it
    /// currently has up to one.
    /// </summary>
    private void AnimateWhileEnabeling(GameObject obj)
    {
        obj.SetActive(true);

        iTween.ScaleTo(
            obj,
            iTween.Hash(
                "scale", Vector3.one,
                "time", aniTime,
                "easetype", iTween.EaseType.easeOutBounce
                ));
    }

    /// <summary>
    /// Private, yet reached because Animate names it as iTween's oncomplete callback on this object
    /// and passes the shrunk object as the parameter.
    /// </summary>
    private void Disable(GameObject go)
    {
        go.SetActive(false);
    }

    public void OpenStore(int type)
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        // The coin store appears at once at full size, without animation, while the ticket store
        // scales in.
        if (type == 0)
        {
            CoinStore.transform.localScale = Vector3.one;
            CoinStore.SetActive(true);
        }
        else if (type == 1)
            AnimateWhileEnabeling(TicketStore);
    }

    /// <summary>
    /// Moves through seven bet levels with wrapping: from 6 with inc 1 it goes to 7 and resets to
    /// 0, showing "Free"; from 0 with inc -1 it goes to 6.
    /// </summary>
    public void AddBet(int inc)
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        betIndex = betIndex + inc;
        if (betIndex < 0)
        {
            betIndex = 6;
        }
        if (betIndex > 6)
        {
            betIndex = 0;
        }

        // PlayerPrefs receives the integer from prices, while betAmount below becomes 0.5 for
        // index 1 and 0 for index 0 whatever prices holds there.
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        betButton.GetComponent<Image>().sprite = tickets[betIndex];
        betAmount = prices[betIndex];
        if (betIndex == 1)
        {
            betAmount = 0.5f;
        }
        else if (betIndex == 0)
        {
            betAmount = 0f;
        }

        if (betIndex != 0)
        {
            betText.text = betAmount.ToString();
        }
        else
        {
            betText.text = "Free";
        }
    }

    public void CloseStore(int type)
    {
        if (SettingsManager.settings.sound)
        {
            SoundManager.buttonAudioSource.Play();
        }
        if (type == 0)
            Animate(CoinStore, Vector3.zero);
        else if (type == 1)
            Animate(TicketStore, Vector3.zero);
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
        AnimateWhileEnabeling(friendsPanel);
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

    public void OpenProfileInfo()
    {
        AnimateWhileEnabeling(profileInfo);
    }

    public void CloseProfileInfo()
    {
        Animate(profileInfo, Vector3.zero);

    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// These setters jump straight to one bet level and update betIndex, betAmount and the stored
    /// bet, but leave the bet button sprite and betText as they were.
    /// </summary>
    public void freeModeIndx()
    {
        betIndex = 0;
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        betAmount = prices[betIndex];
        print("" + betAmount + "  +  " + betIndex);

    }
    public void OneModeIndx()
    {

        betIndex = 1;
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        // Index 1 uses 0.5 for betAmount, matching AddBet, while the stored bet still comes from
        // prices.
        betAmount = 0.5f;
        print("" + betAmount + "  +  " + betIndex);
    }
    public void TwoModeIndx()
    {
        betIndex = 2;
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        betAmount = prices[betIndex];
        print("" + betAmount + "  +  " + betIndex);
    }
    public void ThreeModeIndx()
    {
        betIndex = 3;
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        betAmount = prices[betIndex];
        print("" + betAmount + "  +  " + betIndex);
    }
    public void FourModeIndx()
    {
        betIndex = 4;
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        betAmount = prices[betIndex];
        print("" + betAmount + "  +  " + betIndex);
    }
    public void FiveModeIndx()
    {
        betIndex = 5;
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        betAmount = prices[betIndex];
        print("" + betAmount + "  +  " + betIndex);
    }
    public void SixModeIndx()
    {
        betIndex = 6;
        PlayerPrefs.SetFloat("bet", prices[betIndex]);
        betAmount = prices[betIndex];
        print("" + betAmount + "  +  " + betIndex);
    }

    public void backkk()
    {
        SceneManager.LoadScene("OnlineWelcomeScene");
    }
}
