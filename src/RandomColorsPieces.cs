/*
 * Gives each player's pieces a sprite at scene start, chosen from four arrays of animal sprites by
 * picks stored in PlayerPrefs, and toggles a voice-chat setting from a button. Start reads
 * playerpic and player2pic and takes one of two branches depending on whether they match. Only
 * when they differ does it then let player3pic and player4pic override players 3 and 4. Every loop
 * writes indices 0 to 3, so each pieces array needs at least four entries. changingSpriteButton
 * runs apart from Start and flips the ChatVoice key between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomColorsPieces : MonoBehaviour
{
    /// <summary>
    /// When false, no P3Pieces or P4Pieces entry is ever indexed, so those arrays can be left
    /// empty.
    /// </summary>
    public bool fourPlayers;
    public SpriteRenderer[] P1Pieces;
    public SpriteRenderer[] P2Pieces;
    public SpriteRenderer[] P3Pieces;
    public SpriteRenderer[] P4Pieces;
    /// <summary>
    /// Each animal array is read at indices up to 3, so it needs four entries; picks 0, 1, 2 and 3
    /// select TigerA, HourseA, DragonA and WolfA for every player.
    /// </summary>
    public SpriteRenderer[] DragonA;
    public SpriteRenderer[] WolfA;
    public SpriteRenderer[] HourseA;
    public SpriteRenderer[] TigerA;
    public GameObject VoiceBtn;
    public Image player1;
    public Sprite changing1;
    public Sprite changing2;
    /// <summary>
    /// Player 1's pick, loaded in Start from playerpic; indxx holds player 2's pick from
    /// player2pic, and a missing key reads as 0.
    /// </summary>
    public int indx;
    public int indxx;


    // Start is called before the first frame update
    void Start()
    {
        indx = PlayerPrefs.GetInt("playerpic", 0);
        indxx = PlayerPrefs.GetInt("player2pic", 0);
        // Matching picks give players 1 and 2 the same animal array at two different indices. A
        // shared value outside 0 to 3 matches no case and leaves every sprite as the scene set it.
        if (indx == indxx)
        {
            if (indx == 0 && indxx == 0)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = TigerA[3].sprite;
                    P2Pieces[i].sprite = TigerA[1].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = HourseA[0].sprite;
                        P4Pieces[i].sprite = DragonA[2].sprite;
                    }
                }
            }
            if (indx == 1 && indxx == 1)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = HourseA[0].sprite;
                    P2Pieces[i].sprite = HourseA[2].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = HourseA[1].sprite;
                        P4Pieces[i].sprite = DragonA[3].sprite;
                    }
                }
            }
            if (indx == 2 && indxx == 2)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = DragonA[3].sprite;
                    P2Pieces[i].sprite = DragonA[1].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = HourseA[0].sprite;
                        P4Pieces[i].sprite = TigerA[2].sprite;
                    }
                }
            }
            if (indx == 3 && indxx == 3)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = WolfA[0].sprite;
                    P2Pieces[i].sprite = WolfA[2].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = HourseA[1].sprite;
                        P4Pieces[i].sprite = TigerA[3].sprite;
                    }
                }
            }
        }
        else
        {
            // Different picks set P1 from player 1's pick, then P2 from player 2's. With
            // fourPlayers, P3 and P4 also get sprites here that the player3pic and player4pic
            // overrides below replace. Example: playerpic 2 and player2pic 0 give P1 DragonA[0]
            // and P2 TigerA[2]. P3 first gets HourseA[1], then TigerA[1] when player3pic is
            // missing. P4 first gets TigerA[2], then TigerA[3].
            if (indx == 0)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = TigerA[0].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = HourseA[1].sprite;
                        P4Pieces[i].sprite = WolfA[2].sprite;
                    }
                }
            }
            if (indx == 1)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = HourseA[1].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = DragonA[0].sprite;
                        P4Pieces[i].sprite = TigerA[2].sprite;
                    }
                }
            }
            if (indx == 2)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = DragonA[0].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = HourseA[1].sprite;
                        P4Pieces[i].sprite = TigerA[2].sprite;
                    }
                }
            }
            if (indx == 3)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P1Pieces[i].sprite = WolfA[1].sprite;
                    if (fourPlayers)
                    {
                        P3Pieces[i].sprite = HourseA[0].sprite;
                        P4Pieces[i].sprite = TigerA[2].sprite;
                    }
                }
            }
            // These checks follow the P1 block, so P2 is written once for a pick of 0 to 3 and not
            // at all for any other value.
            if (indxx == 0)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P2Pieces[i].sprite = TigerA[2].sprite;
                }
            }
            if (indxx == 1)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P2Pieces[i].sprite = HourseA[3].sprite;
                }
            }
            if (indxx == 2)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P2Pieces[i].sprite = DragonA[2].sprite;
                }
            }
            if (indxx == 3)
            {
                for (int i = 0; i <= 3; i++)
                {
                    P2Pieces[i].sprite = WolfA[3].sprite;
                }
            }

        }
        // When players 1 and 2 picked different animals and fourPlayers is set, a player3pic or
        // player4pic of 0 to 3 overwrites the P3 and P4 sprites chosen there. A missing key reads
        // as 0, which still overwrites with the Tiger entries. A shared pick gives players 1 and 2
        // the shades these entries use, so the P3 and P4 sprites of the first branch stay.
        int indx3 = indx == indxx ? -1 : PlayerPrefs.GetInt("player3pic", 0);
        int indx4 = indx == indxx ? -1 : PlayerPrefs.GetInt("player4pic", 0);
        // Because of the else-if chain, at most one override runs for player 3. A -1 from a shared
        // pick, or a stored value outside 0 to 3, skips them all; player3pic 2, for instance,
        // gives P3 DragonA[1].
        if (indx3 == 0)
        {
            for (int i = 0; i <= 3; i++)
            {
                // The fourPlayers check sits inside the loop, so with two players the loop still
                // runs four times but writes nothing.
                if (fourPlayers)
                {
                    P3Pieces[i].sprite = TigerA[1].sprite;
                }
            }
        }

        else if (indx3 == 1)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (fourPlayers)
                {
                    P3Pieces[i].sprite = HourseA[0].sprite;
                }
            }
        }

        else if (indx3 == 2)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (fourPlayers)
                {
                    P3Pieces[i].sprite = DragonA[1].sprite;
                }
            }
        }

        else if (indx3 == 3)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (fourPlayers)
                {
                    P3Pieces[i].sprite = WolfA[0].sprite;

                }
            }
        }
        // Player 4's override reads its own key in the same way as player 3's, so the two are
        // independent; player4pic 3 gives P4 WolfA[2].
        if (indx4 == 0)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (fourPlayers)
                {
                    P4Pieces[i].sprite = TigerA[3].sprite;
                }
            }
        }

        else if (indx4 == 1)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (fourPlayers)
                {

                    P4Pieces[i].sprite = HourseA[2].sprite;
                }
            }
        }

        else if (indx4 == 2)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (fourPlayers)
                {
                    P4Pieces[i].sprite = DragonA[3].sprite;
                }
            }
        }

        else if (indx4 == 3)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (fourPlayers)
                {

                    P4Pieces[i].sprite = WolfA[2].sprite;
                }
            }
        }
    }




    /// <summary>
    /// Flips the ChatVoice key on each call and updates the button to match. A missing key counts
    /// as 0, so the first press stores 1, tints VoiceBtn's Image opaque black (alpha 255) and shows
    /// changing1. The next press stores 0, sets alpha 0 so the tint is transparent, and shows
    /// changing2.
    /// </summary>
    public void changingSpriteButton()
    {

        if (PlayerPrefs.GetInt("ChatVoice", 0) == 0)
        {
            PlayerPrefs.SetInt("ChatVoice", 1);
            VoiceBtn.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
            player1.sprite = changing1;
        }
        else
        {
            PlayerPrefs.SetInt("ChatVoice", 0);
            VoiceBtn.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            player1.sprite = changing2;
        }

    }


}
