using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The online game: players join in order, the turn passes through each player's currentTurn
/// SyncVar, a 10 s timer plays for a player who waits too long, and the game ends with a winner.
/// </summary>
public class GameContollerOnline : MonoBehaviour
{
    public int playerTurn;
    public GameObject board;
    public GameObject testPanel;
    public Text winnerText;
    public Text[] chatTexts;
    public GameObject voiceOn;
    public GameObject voiceOff;
    public GameObject profileInfo;
    public Text profileName;
    public Text profileLevel;
    public Text profileWon;

    private readonly List<PlayerControllerOnline> players = new List<PlayerControllerOnline>();
    private static readonly string[] colours = { "bluepiece", "redpiece", "greenpiece", "yellowpiece" };
    private TimerType timerType;
    private float timeLeft;
    private bool timerRunning;
    private bool finished;

    void Start()
    {
        PlayerPrefs.SetInt("allReady", 0);
        testPanel.SetActive(PlayerPrefs.GetInt("testpanel") == 1);
    }

    void Update()
    {
        if (!timerRunning)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timerRunning = false;
            if (timerType == TimerType.Dice)
            {
                players[playerTurn].PlayRandom();
            }
            else
            {
                players[playerTurn].MoveRandom();
            }
        }
    }

    /// <summary>A player joins: its id in order of arrival, its partner; the first turn once all are in.</summary>
    public void AddPlayer(GameObject player)
    {
        PlayerControllerOnline controller = player.GetComponent<PlayerControllerOnline>();
        controller.SetId(players.Count);
        controller.UpdatePartnerId(PlayerPrefs.GetInt("isTeamMode") == 1 ? (controller.id + 2) % 4 : -1);
        players.Add(controller);
        if (players.Count == PlayerPrefs.GetInt("playerCount"))
        {
            PlayerPrefs.SetInt("allReady", 1);
            players[0].UpdateMove(0);
        }
    }

    /// <summary>Turns the board once so that the given colour sits at the bottom.</summary>
    public void SetOrientation(string tag)
    {
        if (!GameManager.Instance.rotateboard2P)
        {
            GameManager.Instance.rotateboard2P = true;
            board.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90 * System.Array.IndexOf(colours, tag)));
        }
    }

    /// <summary>The turn passes on: to the same player after a capture, else to the next one still playing.</summary>
    public void ChangeTurn()
    {
        if (finished)
        {
            return;
        }
        PlayerControllerOnline current = players[playerTurn];
        if (PlayerPrefs.GetInt("repeatTurn") == 1)
        {
            PlayerPrefs.SetInt("repeatTurn", 0);
            current.ToggleDice(true);
            ResetTimer(TimerType.Dice);
            StartTimer();
            return;
        }
        int next = playerTurn;
        do
        {
            next = (next + 1) % players.Count;
        } while (!players[next].isPlaying && next != playerTurn);
        current.UpdateMove(next);
    }

    /// <summary>A player's currentTurn changed to turn: that player takes the turn.</summary>
    public void ChangeTurn(int turn)
    {
        playerTurn = turn;
        foreach (PlayerControllerOnline player in players.Where(p => p.id != turn))
        {
            player.ToggleDice(false);
        }
        ResetTimer(TimerType.Dice);
        StartTimer();
        PlayerControllerOnline next = players[turn];
        if (next.isLocalPlayer && next.currentTurn != turn)
        {
            next.UpdateMove(turn);
        }
    }

    /// <summary>The roll of the player whose turn it is, in a move list as long as the one the player keeps.</summary>
    public void Play(int num, int num1)
    {
        int[] moves = new int[7];
        moves[0] = num;
        moves[1] = num1;
        players[playerTurn].MakeTurn(moves, 2);
    }

    public void ResetTimer(TimerType type)
    {
        // A piece timer needs a piece to move: after a capture the capturer's roll timer stays.
        if (type == TimerType.Piece && !players[playerTurn].pieces.Any(p => p.GetComponent<PieceHandler>().isActive))
        {
            return;
        }
        timerType = type;
        timeLeft = 10;
        timerRunning = false;
    }

    public void StartTimer()
    {
        timerRunning = !finished;
    }

    /// <summary>Asks every player of another colour to send back its piece at v; true when one did.</summary>
    public bool DesrtroyPiece(Vector3 v, string tag)
    {
        bool destroyed = false;
        foreach (PlayerControllerOnline player in players.Where(p => p.tag != tag))
        {
            destroyed |= player.DestroyPiece(v);
        }
        return destroyed;
    }

    public bool IsBlocked(GameObject piece, int steps)
    {
        return players.Any(p => p.tag != piece.tag && p.IsThereAJointInMyPath(piece, steps));
    }

    public GameObject GetPartner(int id)
    {
        return players[id].gameObject;
    }

    public void FinishGame(int winnerId)
    {
        if (finished)
        {
            return;
        }
        finished = true;
        timerRunning = false;
        winnerText.text = Name(players[winnerId]) + " wins!";
        players.ForEach(p => p.ToggleDice(false));
        PlayerProfile.pProfile.totalGames++;
        PlayerProfile.pProfile.AddGameResult(winnerId == 0 ? 1 : 0, players.Count == 2 ? 0 : 1);
    }

    private static string Name(PlayerControllerOnline player)
    {
        return player.GetProfile() != null ? player.GetProfile().name : "Player " + (player.id + 1);
    }

    /// <summary>The player's pieces leave the board; the last one playing wins.</summary>
    public void OnPlayerLeftTheGame(int id)
    {
        players[id].DisablePlayer();
        List<PlayerControllerOnline> playing = players.Where(p => p.isPlaying).ToList();
        if (playing.Count == 1)
        {
            FinishGame(playing[0].id);
        }
    }

    public void ShowChatMessage(int id, string msg)
    {
        chatTexts[id].text = msg;
    }

    public void receiveRoomName(string name)
    {
        GameManager.Instance.roomName = name;
    }

    public void receiveVoiceOnOff(int flag)
    {
        voiceOn.SetActive(flag == 1);
        voiceOff.SetActive(flag == 0);
    }

    /// <summary>The profile panel with that player's downloaded profile.</summary>
    public void OpenProfileInfo(int id)
    {
        Profile profile = players[id].GetProfile();
        if (profile == null)
        {
            return;
        }
        profileInfo.SetActive(true);
        profileName.text = profile.name;
        profileLevel.text = string.Empty + profile.level;
        profileWon.text = profile.totalWon + " of " + profile.totalGames;
    }

    /// <summary>Leaves the match; the caller has loaded the next scene.</summary>
    public void ReturnToLobby()
    {
        NetworkManager.singleton.StopHost();
    }
}
