using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System;
using System.Collections.Generic;
using UnityEngine;

//game manager used throught the online version of the ludo game
public class GameManager
{
    #region All Bool Declaration used in the online version

    //used to indicated that if the game is OFFLINE multiplayer or PLAY_VS_PLAYER or PLAY_VS_COMPUTER
    public bool onlineVOffline;

    //used to check if last player is real player or virtual player
    public bool vitrualPlayer;

    //used to indicate that OFFLINE multiplayer board need to be rotated or not
    public bool noOffline;

    //it is used only for getting player profile one time not every time
    public bool profileOneTimeShow;

    //it is used to correctly place player profile input name photo level etc for OFFLINE multiplayer game
    public bool forOnlineInOffline;

    //it is bool for again dice used in online and offline 
    public bool againDice;

    //it is bool for double 6 for again dice used in online and offline 
    public bool doubleAgainDice;

    //it is bool used to track if attacked player is 1P for online and offline 
    public bool attack1P;

    //it is bool used to track if attacked player is 2P for online and offline 
    public bool attack2P;

    //it is bool used to track if attacked player is 3P for online and offline 
    public bool attack3P;

    //it is bool used to track if attacked player is 4P for online and offline 
    public bool attack4P;

    //it is bool used to track if the attacked player hotpiece's index 1 for online and offline 
    public bool attack1Index;

    //it is bool used to track if the attacked player hotpiece's index 2 for online and offline 
    public bool attack2Index;

    //it is bool for popup notification OFFLINE version of the game
    public bool offlinePopUp;

    //it is used to reset the postions of the piece one time 
    public bool oneTimePostionsCheck;

    //it is used to initialize the timer of the player for OFFLINE version of the game
    public bool forTimerInOffline;

    //used while turning the player timer in offline version
    public bool animationStop;

    //used for changing the dice sprite for online turn of the player
    public bool changingSpriteOnline;

    //these boolean are used to activate the spawn animation for the online version for all pieces
    public bool piece1Die;
    public bool piece2Die;
    public bool piece3Die;
    public bool piece4Die;

    //used for flipping the board for 2P ONLINE version
    public bool rotateboard2P;

    //used for resetting the positions of the pieces of the 2P ONLINE version
    public bool piecesResetPos;

    /// <summary>
    /// below bool used for activitity where players can see all the animated emojis that they played or other player played"
    /// </summary>
    public bool voiceDataComplete;
    public int voiceDataCounter;
    /// <summary>
    /// Starts true, unlike the other flags, which default to false.
    /// </summary>
    public bool voiceSpriteTrigger = true;
    public bool voiceSpriteChange;

    //these bools are used for who played the emotes players 1 or 2
    public bool player1isOn;
    public bool player2isOn;

    /// <summary>
    /// following bool used for gettting online other_player at four pieces each is turned on or off"
    /// </summary>
    public bool onsavehouelastP;

    #endregion

    #region int varaibles for savehouse each piece for player 1 and player 2

    /// <summary>
    /// Save-house values for pieces 1 to 4, first of player 1, then of player 2.
    /// </summary>
    public int p1P1P;
    public int p1P2P;
    public int p1P3P;
    public int p1P4P;
    public int p2P1P;
    public int p2P2P;
    public int p2P3P;
    public int p2P4P;

    //it is used for saving the diceNumber played by the user used in multiple gaming modes
    public int diceNumbers;
    public int dice1Num;
    public int dice2Num;

    #endregion

    #region Other variables for saving the profile

    //it is used for saving the profile of the player
    private Profile profile;

    //used for saving the avatar image of the current player during game	
    public Sprite avatarMy;
    public string avatarMyUrl;

    //used for sending the facebook friend request
    public FacebookFriendsMenu facebookFriendsMenu;
    public bool inviteFriendActivated;
    public string challengedFriendID;

    #endregion

    public string roomName = string.Empty;
    public int Level, totalGames, totalWin;
    /// <summary>
    /// Duration in seconds shared by Animate and AnimateWhileEnabeling.
    /// </summary>
    public float aniTime = 1.0f;
    public List<string[]> friendsStatuses = new List<string[]>();   //store status of all friends - [0]: id  [1]: status
    public List<string> friendsIDForStatus = new List<string>();

    /// <summary>
    /// Singleton class 
    /// </summary>
    private GameManager() { }
    /// <summary>
    /// This is a plain static field, not a scene object, so its state lives across scene loads for
    /// the whole run.
    /// </summary>
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            // Created on the first read of Instance. The null check has no lock.
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Load offline player data
    /// </summary>
    public void offlinePlayerData()
    {
        string pName, pId;
        int gmPlayed, gmWon, levl, rank;
        float performance;

        // Range(int, int) excludes the upper bound, so temp is 0 to 999998. D6 pads it to six
        // digits, so 42 gives Guest_000042.
        int temp = UnityEngine.Random.Range(0, 999999);
        // The id and the name are built from the same number.
        pId = "Guest_" + temp.ToString("D6");
        pName = "Guest_" + temp.ToString("D6");
        levl = UnityEngine.Random.Range(0, 10);
        gmPlayed = UnityEngine.Random.Range(0, 1000);
        gmWon = UnityEngine.Random.Range(0, 100);
        // performance is drawn from the integer overload, so it is always a whole number from 0 to
        // 99.
        performance = UnityEngine.Random.Range(0, 100);
        rank = UnityEngine.Random.Range(0, 1000);
        int rage = UnityEngine.Random.Range(0, 1000);
        int totalD = UnityEngine.Random.Range(0, 100);
        int dBonus = UnityEngine.Random.Range(0, 100);
        float playerwin = UnityEngine.Random.Range(0.0f, 100.0f);
        // Each call replaces the stored profile with a new random guest.
        profile = new Profile(pName, pId, levl, gmPlayed, gmWon, performance, rank, rage, totalD, 0);
    }

    /// <summary>
    /// Animate the object scaling
    /// </summary>
    /// <param name="gob">gameObject to be animated</param>
    /// <param name="scale">size of animation</param>
    void Animate(GameObject gob, Vector3 scale)
    {
        // On completion iTween sends "Disable" with gob as its argument. The animated object needs
        // a method of that name for anything to happen after the scale.
        iTween.ScaleTo(gob, iTween.Hash(new object[]{
            "scale" , scale,
			"time" , this.aniTime,
			"easetype" , iTween.EaseType.easeOutBounce,
			"islocal",true,
			"oncomplete",
			"Disable",
			"oncompleteparams",
			gob,
		}));
    }

    /// <summary>
    /// Animate the object while enabling
    /// </summary>
    /// <param name="gob">gameObject to be animated</param>
    void AnimateWhileEnabeling(GameObject obj)
    {
        // Scales back up to Vector3.one with no completion callback. The bounce only shows if the
        // object is scaled down first.
        iTween.ScaleTo(obj, iTween.Hash(new object[]{
			"scale",Vector3.one,
			"time",this.aniTime,
			"easetype",iTween.EaseType.easeOutBounce,
		}));
    }


}
