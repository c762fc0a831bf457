/*
 * Plays the offline boards through host commands, fixing each roll with the test panel's two
 * values, and checks where pieces stand and which die is left to tap. Place puts pieces straight
 * onto path squares, so a test can set up a capture, a joint or a finish in one step. The captures
 * and blocks below line up with Green's path index being Blue's plus 26: Blue 7 meets Green 33,
 * and Blue 15 meets Green 41. In GamePlay 2, seat 1 is the computer, which rolls and moves by
 * itself after a wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OfflineGameTests : GameTest
{

    /// <summary>
    /// The prefs are set before Open so the scene finds them when it loads; testpanel 1 shows the
    /// panel whose TestDice fields fix the next roll.
    /// </summary>
    private static void Start(string scene, int players = 2, int mode = 0)
    {
        PlayerPrefs.SetInt("playerCount", players);
        PlayerPrefs.SetInt("mode", mode);
        PlayerPrefs.SetInt("testpanel", 1);
        Open(scene);
    }


    [Fact]
    public void ARollLeavesTheYardOnASixAndPlaysTheOtherValue()
    {
        Start("GamePlay 1");
        // The roll must add exactly one vibration to whatever count the scene start left.
        int vibrations = Handheld.Vibrations;
        Roll(0, 6, 3);
        Assert.Equal(("dice6", "dice3", "dice6", "dice3"), (Get<SpriteRenderer>("Dice0").sprite.name, Get<SpriteRenderer>("Dice0b").sprite.name,
            Get<SpriteRenderer>("Turn0_0").sprite.name, Get<SpriteRenderer>("Turn0_1").sprite.name));
        Assert.Equal(vibrations + 1, Handheld.Vibrations);
        Assert.True(Piece("Blue1").isActive && Piece("Blue4").isActive);
        // Only the 6 can take a piece out of the yard, so the yard pieces are offered just that
        // value.
        Assert.Equal(new[] { 6 }, Piece("Blue1").moves);

        // Leaving the yard spends the 6 and puts Blue2 on square 1, a safe square; the 3 moves up
        // into the first turn slot.
        Run("tap Blue2");
        Assert.Equal((1, true), (Piece("Blue2").pos, Piece("Blue2").isSafe));
        Assert.Equal("dice3", Get<SpriteRenderer>("Turn0_0").sprite.name);
        Assert.Null(Get<SpriteRenderer>("Turn0_1").sprite);
        Assert.False(Piece("Blue1").isActive);

        // The remaining 3 takes Blue2 from 1 to 4, and with both values spent the turn passes to
        // player 1.
        Run("tap Blue2");
        Assert.Equal(4, Piece("Blue2").pos);
        Assert.Equal(Piece("Blue2").path[4], Find("Blue2").transform.localPosition);
        Assert.False(Interactive(0));
        Assert.True(Interactive(1));
    }

    [Fact]
    public void TwoUsableValuesAreOfferedAsOptions()
    {
        Start("GamePlay 1");
        Place("Blue1", 5);
        Run("press Dice0 add", "press Dice0 subtract");
        // The roll goes through the die's forOfflinePlayer1 button instead of a tap.
        Roll(0, 2, 3, "press Dice0 forOfflinePlayer1");
        // Option0 plays the first value and Option1 the second, so Option1 takes Blue1 from 5 to 8
        // and leaves the 2 in its moves.
        Run("tap Blue1");
        Assert.NotNull(Find("Blue1Option1"));
        Assert.Null(Find("Blue1Option2"));
        Run("tap Blue1Option1");
        Assert.Equal(8, Piece("Blue1").pos);
        Assert.Equal(new[] { 2 }, Piece("Blue1").moves);
        Assert.Null(Find("Blue1Option1"));
    }

    [Fact]
    public void TestPanelValuesStepWithinBounds()
    {
        Start("GamePlay 1");
        // add raises both fields by one (1, 0 becomes 2, 1) and subtract lowers both but stops at
        // 0: three presses give 1, 0, then 0, 0 twice.
        Run("type TestDice 1", "type TestDice1 0", "press Dice0 add");
        Assert.Equal(("2", "1"), (TextOf("TestDice"), TextOf("TestDice1")));
        Run("press Dice0 subtract", "press Dice0 subtract", "press Dice0 subtract");
        Assert.Equal(("0", "0"), (TextOf("TestDice"), TextOf("TestDice1")));

        // With testpanel off the panel is absent and a tap rolls a real value, recorded in
        // preTurns as 1 to 6.
        PlayerPrefs.SetInt("testpanel", 0);
        Open("GamePlay 1");
        Assert.Null(Find("TestPanel"));
        Run("tap Dice0", "wait 1.1");
        Assert.InRange(Get<DiceController>("Dice0").preTurns[0], 1, 6);
    }

    [Fact]
    public void OvershootAndTheHomeColumnWaitForACapture()
    {
        Start("GamePlay 1");
        // Without canGoHome, Blue1 at 50 takes neither the 3 nor the 5, and Blue2 at 55 would pass
        // 57 with either, so nothing moves and the turn passes.
        Place("Blue1", 50);
        Place("Blue2", 55, true);
        Roll(0, 3, 5);
        Assert.False(Piece("Blue1").isActive);
        Assert.False(Piece("Blue2").isActive);
        Assert.True(Interactive(1));
        Roll(1, 1, 1);

        Place("Blue1", 50, true);
        Roll(0, 3, 2);
        // Now 55 + 2 lands exactly on 57, the only move the 2 gives Blue2, and finishing one piece
        // in this mode does not end the game.
        Assert.Equal(new[] { 2 }, Piece("Blue2").moves);
        Run("tap Blue2");
        Assert.Equal((57, true, true), (Piece("Blue2").pos, Piece("Blue2").isFinished, Piece("Blue2").onsavehouse));
        Assert.Equal(string.Empty, TextOf("Winner"));
    }

    [Fact]
    public void ACaptureSendsThePieceHomeLetsTheMoverGoHomeAndRollAgain()
    {
        Start("GamePlay 1");
        // Blue 7 and Green 33 are one square, so Option0's 4 from 3 sends Green1 back to 0 and
        // lets Blue pieces go home; after the 1 is played, player 0 rolls again.
        Place("Blue1", 3);
        Place("Green1", 33);
        Place("Green2", 35);
        Roll(0, 4, 1);
        Run("tap Blue1", "tap Blue1Option0");
        Assert.Equal((7, 0, false), (Piece("Blue1").pos, Piece("Green1").pos, Piece("Green1").isAlive));
        Assert.True(Piece("Blue4").canGoHome);
        Run("tap Blue1");
        Assert.Equal(8, Piece("Blue1").pos);
        Assert.True(Interactive(0));
        Assert.False(Interactive(1));

        Place("Blue2", 5);
        Roll(0, 4, 1);
        Run("tap Blue2", "tap Blue2Option0");
        Assert.Equal(35, Piece("Green2").pos);
    }

    [Fact]
    public void AJointBlocksTheOtherPlayers()
    {
        Start("GamePlay 1");
        Place("Green1", 28);
        Place("Green2", 30);
        Place("Green3", 10);
        // Player 0 has no piece out and rolls no 6, so play passes to player 1, whose 2 joins
        // Green1 to Green2 on 30 and whose 3 moves Green3.
        Roll(0, 1, 1);
        Roll(1, 2, 3);
        Run("tap Green1", "tap Green1Option0", "tap Green3");
        Assert.True(Piece("Green1").isJoint && Piece("Green2").isSafe);
        Place("Blue1", 1);

        // The joint on Green 30 stands on Blue square 4, which a 4 or a 5 from square 1 would
        // cross, so Blue1 stays and the turn passes.
        Roll(0, 4, 5);
        Assert.False(Piece("Blue1").isActive);
        Assert.True(Interactive(1));
    }

    [Fact]
    public void TurnsPassAmongThePlayers()
    {
        // With three players the fourth seat is removed and its name left empty; rolls without a 6
        // pass the turn round and back to 0.
        Start("GamePlay 1", 3);
        Assert.Null(Find("Player3"));
        Assert.Equal(("Player 3", string.Empty), (TextOf("Name2"), TextOf("Name3")));
        for (int player = 0; player < 3; player++)
        {
            Assert.True(Interactive(player));
            Roll(player, 2, 3);
        }
        Assert.True(Interactive(0));
    }

    [Fact]
    public void TheFirstPieceHomeWinsAQuickGame()
    {
        // Mode 2 ends at the first finished piece: 52 + 5 reaches 57, and the profile goes from 4
        // games to 5 with one win and one two-player game.
        PlayerProfile.pProfile.totalGames = 4;
        Start("GamePlay 1", 2, 2);
        Place("Blue1", 52, true);
        Roll(0, 5, 1);
        Run("tap Blue1", "tap Blue1Option0");
        Assert.Equal("Player 1 wins!", TextOf("Winner"));
        Assert.False(Interactive(0) || Interactive(1));
        Assert.Equal((5, 1, 1), (PlayerProfile.pProfile.totalGames, PlayerProfile.pProfile.totalWon, PlayerProfile.pProfile.twoPlayerGames));
    }

    [Fact]
    public void TheComputerPlaysTheFlaggedPiece()
    {
        Start("GamePlay 2");
        Assert.Equal("Computer", TextOf("Name1"));
        Place("Blue1", 10);
        Place("Green3", 35);
        GameManager.Instance.doubleAgainDice = true;
        Roll(0, 2, 3);
        // Blue1 plays 2 then 3, ending on 15, the square of Green 41, so the computer's typed 6
        // takes Green3 from 35 to 41 and sends Blue1 back to 0.
        Run("tap Blue1", "tap Blue1Option0", "tap Blue1", "type TestDice 6", "type TestDice1 1", "wait 2.6");
        Assert.Equal((0, 41), (Piece("Blue1").pos, Piece("Green3").pos));
        Assert.Equal((31, false), (GameManager.Instance.diceNumbers, GameManager.Instance.doubleAgainDice));
        Assert.False(GameManager.Instance.attack3P);
        Run("wait 10");
        Assert.True(Interactive(0));
        Assert.False(GameManager.Instance.oneTimePostionsCheck);
    }

    [Fact]
    public void TheComputersDiceAndPiecesAnswerNoTap()
    {
        Start("GamePlay 2");
        Place("Green1", 10);
        Roll(0, 1, 1);
        Assert.False(Interactive(1));
        Run("tap Dice1");
        // Polls in 0.02 s frames, for at most two seconds, until the computer's piece is active,
        // so the tap lands on its move; the tap is ignored and the computer plays 1 + 1 itself,
        // from 10 to 12.
        for (int frame = 0; frame < 100 && !Piece("Green1").isActive; frame++)
        {
            Run("wait 0.02");
        }
        Run("tap Green1");
        Assert.Equal(10, Piece("Green1").pos);
        Run("wait 2");
        Assert.Equal(12, Piece("Green1").pos);
        Assert.True(Interactive(0));
    }

    [Fact]
    public void WaitingIndicatorSwingsWhileTheDiceWait()
    {
        Start("GamePlay 1");
        Run("wait 1");
        // The scale is above 1.15 at one second and below 1.05 at two, so the indicator swings
        // instead of holding one size.
        Assert.True(Find("WaitingIndicator").transform.localScale.x > 1.15f);
        Run("wait 1");
        Assert.True(Find("WaitingIndicator").transform.localScale.x < 1.05f);
    }

    [Fact]
    public void PieceSpritesFollowThePicksAndTheVoiceButtonFlips()
    {
        // Pick 1 on both players gives horse sprites; pick 0 with four players gives each colour a
        // different sprite.
        PlayerPrefs.SetInt("playerpic", 1);
        PlayerPrefs.SetInt("player2pic", 1);
        Start("GamePlay 1");
        Assert.Equal(("horse0", "horse2"), (Get<SpriteRenderer>("Blue1").sprite.name, Get<SpriteRenderer>("Green4").sprite.name));
        Assert.Equal("Green", Get<SpriteRenderer>("Green4Options").material.name);
        // Each press flips ChatVoice, first to 1 with the voiceOn sprite, then back to 0.
        Run("press RandomColorsPieces changingSpriteButton");
        Assert.Equal((1, "voiceOn"), (PlayerPrefs.GetInt("ChatVoice"), Get<UnityEngine.UI.Image>("Player1Voice").sprite.name));
        Run("press RandomColorsPieces changingSpriteButton");
        Assert.Equal(0, PlayerPrefs.GetInt("ChatVoice"));

        PlayerPrefs.SetInt("playerpic", 0);
        PlayerPrefs.SetInt("player2pic", 0);
        Start("GamePlay 1", 4);
        Assert.Equal(4, new[] { "Blue1", "Red1", "Green1", "Yellow1" }.Select(p => Get<SpriteRenderer>(p).sprite.name).Distinct().Count());
    }

    [Fact]
    public void ProfilePanelOfTheFallbackGame()
    {
        PlayerPrefs.SetInt("lvl", 2);
        PlayerPrefs.SetInt("twin", 3);
        PlayerPrefs.SetInt("tgames", 7);
        PlayerPrefs.SetInt("profileInfoControlFlag", 0);
        GameManager.Instance.onlineVOffline = true;
        Start("GamePlay 2");
        Run("tap Avatar0");
        Assert.Null(Find("ProfileInfo"));
        Run("tap Avatar1");
        Assert.Equal("Computer", TextOf("ProfileName"));
        // Tapping Avatar0 opens nothing, so player 0's panel is opened directly and shows lvl as
        // the level and twin of tgames as 3 of 7.
        Get<GameContoller>("GameController").OpenProfileInfo(0);
        Assert.Equal(("2", "3 of 7"), (TextOf("ProfileLevel"), TextOf("ProfileWon")));
    }
}
