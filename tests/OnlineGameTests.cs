/*
 * Plays the networked boards with the local player as "me" on the Server and each host join
 * command seating the next rival, then checks turns, moves and results through each
 * PlayerControllerOnline and the GameController. Piece moves follow the offline rules, but the
 * player objects also carry the turn, the dice values and the room state, and their Cmd methods
 * are called directly to act as a given seat. Several tests hang on timings: a turn timer that
 * rolls and moves for an idle player, five seconds before both players count as ready, and forty
 * seconds after which a lone player is sent to the computer game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class OnlineGameTests : GameTest
{
    private static PlayerControllerOnline Player(int id) => Get<PlayerControllerOnline>("Player" + id);
    private static GameContollerOnline Game => Get<GameContollerOnline>("GameController");

    /// <summary>
    /// The user and id are in place before Open so the local seat loads "me"; two players use the
    /// 1-on-1 scene, more use the four-player one, and count - 1 joins fill the other seats.
    /// </summary>
    private static void Start(int count, int mode = 0, int team = 0)
    {
        Server.AddUser("me", "Me Myself");
        PlayerProfile.pProfile.id = "me";
        PlayerPrefs.SetInt("playerCount", count);
        PlayerPrefs.SetInt("mode", mode);
        PlayerPrefs.SetInt("isTeamMode", team);
        PlayerPrefs.SetInt("testpanel", 1);
        Open(count == 2 ? "Modified1On1" : "Modified4Player");
        for (int i = 1; i < count; i++)
        {
            Run("join");
        }
        Run("wait 0.1");
    }


    [Fact]
    public void PlayersSpawnJoinAndTheFirstTurnGoesToPlayerZero()
    {
        PlayerPrefs.SetInt("playerCount", 2);
        Open("Modified1On1");
        // Before anyone joins only seat 0 exists, and its pieces are built under its object with
        // colour names.
        Assert.Equal((0, 0), (Player(0).id, PlayerPrefs.GetInt("allReady")));
        Assert.Same(Find("Player0").transform, Player(0).pieces[3].transform.parent);
        Assert.Equal("Blue4", Player(0).pieces[3].name);

        // Start reopens the scene, so the checks below see a fresh game with one rival joined.
        Start(2);
        Assert.Equal((1, 1), (Player(1).id, PlayerPrefs.GetInt("allReady")));
        Assert.Equal(("Me Myself", "Rival 1"), (Player(0).GetProfile().name, Player(1).GetProfile().name));
        Assert.Equal((0, 0), (Player(0).currentTurn, Game.playerTurn));
        Assert.True(Interactive(0));
        Assert.False(Interactive(1));
        Assert.True(GameManager.Instance.rotateboard2P);
        Assert.Null(Find("Processing"));

        // After five seconds allReady reaches 2, the room is named on every side, and the
        // matchmaking animation stops.
        Run("wait 5");
        Assert.Equal(2, PlayerPrefs.GetInt("allReady"));
        Assert.StartsWith("Room", GameManager.Instance.roomName);
        Assert.Equal((GameManager.Instance.roomName, GameManager.Instance.roomName), (PhotonNetwork.RoomName, Player(1).roomName));
        Assert.False(Get<Animator>("Matchmaking").enabled);
        Assert.Equal("avatar" + PlayerPrefs.GetInt("player2pic"), Get<UnityEngine.UI.Image>("Player2Pic").sprite.name);
        Assert.Equal(("avatar0", "avatar0"), (Get<SpriteRenderer>("Avatar0").sprite.name, Get<SpriteRenderer>("Avatar1").sprite.name));
    }

    [Fact]
    public void TheReadmesOnlineExampleTypedAsItStandsPlaysWithoutTheFallback()
    {
        // One sequence from guest sign-in to a roll: the 6 leaves the yard to 1 and the 3 takes
        // Blue1 on to 4.
        Run("press GooglePlayServices signinasGuest", "wait 1", "press EventHandler enableTestPanel", "press EventHandler OpenConfiguration 1",
            "press ConfigEventHandler Play1On1", "join", "type TestDice 6", "type TestDice1 3", "tap Dice0", "wait 1.2");
        Assert.Null(Find("Processing"));
        Assert.Equal(4, Piece("Blue1").pos);
        Roll(1, 6, 2);
        Assert.Equal(3, Piece("Green1").pos);
        // With a rival joined, forty-one seconds pass without the switch to the computer game that
        // a lone player gets.
        Run("wait 41");
        Assert.Equal("Modified1On1", Scene);
    }

    [Fact]
    public void ARollThroughTheHooksMovesTheOnlyPieceAndPassesTheTurn()
    {
        Start(2);
        // Blue1 is the only piece the roll can move, so both values are played without a tap, the
        // dice values reset to -1 and the turn passes.
        Roll(0, 6, 3);
        Assert.Equal((4, true), (Piece("Blue1").pos, Piece("Blue1").isAlive));
        Assert.Equal((-1, -1), (Player(0).diceNumber, Player(0).diceNumber1));
        Assert.Equal(("dice6", "dice3"), (Get<SpriteRenderer>("Dice0").sprite.name, Get<SpriteRenderer>("Dice0b").sprite.name));
        Assert.Equal((1, 1), (Player(1).currentTurn, Game.playerTurn));
        Assert.True(Interactive(1));
        Assert.False(Interactive(0));
    }

    [Fact]
    public void APieceMovesByTheTappedOption()
    {
        Start(2);
        Place("Blue1", 5);
        Place("Blue2", 10);
        Roll(0, 2, 3);
        // Option1 plays the 3 (10 to 13) and leaves 2 for Blue1, which a plain tap then plays from
        // 5 to 7; totalMoves counts the one option move.
        Run("tap Blue2", "tap Blue2Option1");
        Assert.Equal(13, Piece("Blue2").pos);
        Assert.Equal(0, Player(0).totalMoves - 1);
        Assert.Equal(new[] { 2 }, Piece("Blue1").moves);
        Assert.Null(Get<SpriteRenderer>("Turn0_1").sprite);
        Run("tap Blue1");
        Assert.Equal(7, Piece("Blue1").pos);
        Assert.True(Interactive(1));
    }

    [Fact]
    public void ACaptureSendsThePieceBackAndGivesAnotherRoll()
    {
        Start(2);
        Place("Blue1", 3);
        Place("Blue2", 20);
        Place("Green1", 33);
        // Blue 7 meets Green 33, so the 4 from 3 captures; after the 1 moves Blue2, player 0 keeps
        // the dice, and after 11 s the timer rolls the typed 4 again.
        Roll(0, 4, 1);
        Run("tap Blue1", "tap Blue1Option0");
        Assert.Equal((7, 0), (Piece("Blue1").pos, Piece("Green1").pos));
        Assert.True(Piece("Blue3").canGoHome);
        Run("tap Blue2");
        Assert.True(Interactive(0));
        Assert.Equal(0, PlayerPrefs.GetInt("repeatTurn"));
        Run("wait 11");
        Assert.Equal("dice4", Get<SpriteRenderer>("Turn0_0").sprite.name);
    }

    [Fact]
    public void JointsStackAndBlock()
    {
        Start(2);
        Place("Blue1", 5);
        Place("Blue2", 7);
        Place("Green1", 20);
        // The 2 brings Blue1 onto Blue2 at 7, and a joint draws its two pieces 0.3 to either side
        // of the square; then the 6 takes Blue3 out of the yard.
        Roll(0, 2, 6);
        Run("tap Blue1", "tap Blue1Option0");
        Assert.True(Piece("Blue1").isJoint && Piece("Blue2").isJoint);
        Assert.Equal(Piece("Blue1").path[7].x + 0.3f, Find("Blue1").transform.localPosition.x, 3);
        Assert.Equal(Piece("Blue2").path[7].x - 0.3f, Find("Blue2").transform.localPosition.x, 3);
        Run("tap Blue3");
        Assert.True(Interactive(1));

        // The joint on Blue 7 is Green 33, which a 3 reaches and a 4 crosses from 30, so Green1
        // cannot move and the turn goes back.
        Place("Green1", 30);
        Roll(1, 3, 4);
        Assert.False(Piece("Green1").isActive);
        Assert.True(Interactive(0));
    }

    [Fact]
    public void TurnsPassRoundFourPlayersAndTheTeamPartners()
    {
        // In team mode each seat is partnered with the one opposite, (i + 2) % 4; five rolls
        // without a 6 wrap the turn from 3 back to 0.
        Start(4, 0, 1);
        Assert.Equal(new[] { 2, 3, 0, 1 }, Enumerable.Range(0, 4).Select(i => Player(i).partnerId));
        Assert.Same(Find("Player2"), Game.GetPartner(2));
        for (int turn = 0; turn < 5; turn++)
        {
            Assert.True(Interactive(turn % 4));
            Roll(turn % 4, 2, 3);
            Assert.Equal((turn + 1) % 4, Game.playerTurn);
        }
    }

    [Fact]
    public void TheFirstPieceHomeFinishesAQuickGame()
    {
        Start(2, 2);
        // Set after Start so the game ends with 2 played; 54 + 3 finishes Blue1, and a second
        // later the Server records one win and two games.
        PlayerProfile.pProfile.totalGames = 1;
        Place("Blue1", 54, true);
        Place("Blue2", 10);
        Roll(0, 3, 1);
        Run("tap Blue1", "tap Blue1Option0");
        Assert.True(Piece("Blue1").isFinished);
        Assert.Equal("Me Myself wins!", TextOf("Winner"));
        Assert.False(Interactive(0) || Interactive(1));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("twin"), PlayerProfile.pProfile.totalGames));
        Run("wait 1");
        Assert.Equal((1, 2), ((int)Server.Users["me"]["game_won"], (int)Server.Users["me"]["game_played"]));
    }

    [Fact]
    public void TheTurnTimerRollsAndMovesForAWaitingPlayer()
    {
        Start(2);
        Place("Blue1", 5);
        Place("Blue2", 10);
        // The typed values stay for the timer's roll: nothing by 9.5 s, the 2 shown by 11 s, then
        // the timer plays 2 (5 to 7) by 21 s and 3 (7 to 10) by 32 s before passing the turn.
        Run("type TestDice 2", "type TestDice1 3", "wait 9.5");
        Assert.Null(Get<SpriteRenderer>("Turn0_0").sprite);
        Run("wait 1.5");
        Assert.Equal("dice2", Get<SpriteRenderer>("Turn0_0").sprite.name);
        Run("wait 8");
        Assert.Equal(5, Piece("Blue1").pos);
        Run("wait 2");
        Assert.Equal(7, Piece("Blue1").pos);
        Run("wait 11");
        Assert.Equal(10, Piece("Blue1").pos);
        Assert.True(Interactive(1));
    }

    [Fact]
    public void ChatVoiceAndRoomName()
    {
        Start(2);
        // Commands are called on the seat objects as that player would send them, and a 0.02 s
        // frame lets the results show.
        Player(1).CmdSendMessage("hello");
        Player(0).CmdvoiceChangingOnOff(0);
        Run("wait 0.02");
        Assert.Equal("hello\n", TextOf("Chat1"));
        Assert.NotNull(Find("VoiceOff"));
        Assert.Null(Find("VoiceOn"));
        Player(0).CmdvoiceChangingOnOff(1);
        Run("wait 0.02");
        Assert.NotNull(Find("VoiceOn"));

        // With the counter and completion flag set, the voice sent from seat 1 plays on that
        // seat's AudioSource.
        GameManager.Instance.voiceDataCounter = 2;
        GameManager.Instance.voiceDataComplete = true;
        Player(1).CmdSendVoice(0.5f);
        Run("wait 0.02");
        Assert.True(Get<AudioSource>("Player1").isPlaying);
    }

    [Fact]
    public void PlayersLeaveAndTheLastOneWins()
    {
        Start(4);
        // A seat that stops playing loses its pieces without ending the game, while two seats
        // leaving makes "me" the winner with no frame in between.
        Player(3).CmdIsPlayingChange(false);
        Run("wait 0.02");
        Assert.Null(Find("Yellow1"));
        Assert.Equal(string.Empty, TextOf("Winner"));
        Player(1).CmdLeaveTheGame(1);
        Player(2).CmdLeaveTheGame(2);
        Assert.Equal("Me Myself wins!", TextOf("Winner"));
    }

    [Fact]
    public void ATappedAvatarShowsThatPlayersProfile()
    {
        var rival = Server.AddUser("rival-1", "Rival 1");
        // No game_won is set, so the rival's panel reads 0 of 9, and totalEarnings reaches its
        // profile.
        rival["game_played"] = 9;
        rival["totalEarnings"] = 12;
        Start(2);
        Run("wait 1.2", "tap Avatar1");
        Assert.Equal(("Rival 1", "0 of 9"), (TextOf("ProfileName"), TextOf("ProfileWon")));
        Assert.Equal(12, Player(1).GetProfile().totalEarnings);
    }

    [Fact]
    public void WithNobodyJoiningTheComputerGameStartsAfterFortySeconds()
    {
        PlayerPrefs.SetInt("playerCount", 2);
        PlayerPrefs.SetInt("tgames", 9);
        Open("Modified1On1");
        // Held before the scene changes, so the host can still be checked after the switch.
        NetworkManager network = NetworkManager.singleton;
        // Still waiting at 39.5 s and in GamePlay 2 by 40.5 s; the switch counts a game (9 to 10)
        // and sets lvl and mode to 1.
        Run("wait 39.5");
        Assert.Equal("Modified1On1", Scene);
        Run("wait 1");
        Assert.Equal("GamePlay 2", Scene);
        Assert.Equal((10, 1, 1), (PlayerPrefs.GetInt("tgames"), PlayerPrefs.GetInt("lvl"), PlayerPrefs.GetInt("mode")));
        Assert.False(network.HostRunning);
        Assert.True(GameManager.Instance.vitrualPlayer);
    }
}
