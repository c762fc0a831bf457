using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offline game: playerCount players on one device (GamePlay 1), or the device's player
/// against the computer as players[1] (GamePlay 2). Turns pass among the players; each roll is
/// played under the rules by the player whose turn it is.
/// </summary>
public class GameContoller : MonoBehaviour
{
    public GameObject[] players;
    public Text[] names;
    public Text winnerText;
    public GameObject testPanel;
    public GameObject profileInfo;
    public Text profileName;
    public Text profileLevel;
    public Text profileWon;
    public bool vitrualPlayer;

    private int turn;
    private int count;

    void Start()
    {
        count = vitrualPlayer ? 2 : PlayerPrefs.GetInt("playerCount", 2);
        testPanel.SetActive(PlayerPrefs.GetInt("testpanel") == 1);
        string key = "playerName";
        for (int i = 0; i < players.Length; i++)
        {
            key += i;
            players[i].SetActive(i < count);
            Player(i).playerName = vitrualPlayer ? (i == 0 ? PlayerProfile.pProfile.name : "Computer") : PlayerPrefs.GetString(key, "Player " + (i + 1));
            names[i].text = i < count ? Player(i).playerName : string.Empty;
        }
        TakeTurn(0);
    }

    private PlayerController Player(int i)
    {
        return players[i].GetComponent<PlayerController>();
    }

    private void TakeTurn(int player)
    {
        turn = player;
        for (int i = 0; i < count; i++)
        {
            if (i != turn)
            {
                Player(i).dice.SetDiceInteraction(false);
            }
        }
        // The computer's dice answer no tap: they turn on only for its own roll.
        Player(turn).dice.SetDiceInteraction(!IsComputer(Player(turn)));
        Player(turn).dice.ClearPreviousTurns();
        GameManager.Instance.oneTimePostionsCheck = false;
        if (IsComputer(Player(turn)))
        {
            StartCoroutine(ComputerRoll());
        }
    }

    public bool IsComputer(PlayerController player)
    {
        return vitrualPlayer && player == Player(1);
    }

    public void Play(int num, int num1)
    {
        if (num == 6)
        {
            Player(turn).dice.Vibrate();
        }
        Player(turn).MakeTurn(num, num1);
        Moved(Player(turn));
    }

    /// <summary>After a roll or a move: the winner, what remains of the roll, or the next turn.</summary>
    public void Moved(PlayerController player)
    {
        if (player.IsGameOver())
        {
            Finish(player);
        }
        else if (!player.ActivatePieces())
        {
            NextTurn();
        }
        else if (IsComputer(player))
        {
            StartCoroutine(ComputerMove());
        }
    }

    private void NextTurn()
    {
        if (PlayerPrefs.GetInt("repeatTurn") == 1)
        {
            PlayerPrefs.SetInt("repeatTurn", 0);
            TakeTurn(turn);
        }
        else
        {
            TakeTurn((turn + 1) % count);
        }
    }

    private void Finish(PlayerController winner)
    {
        winnerText.text = winner.playerName + " wins!";
        for (int i = 0; i < count; i++)
        {
            Player(i).dice.SetDiceInteraction(false);
        }
        PlayerProfile.pProfile.totalGames++;
        PlayerProfile.pProfile.AddGameResult(winner == Player(0) ? 1 : 0, count == 2 ? 0 : 1);
    }

    /// <summary>Sends back the other players' piece standing at loc; true when one was.</summary>
    public bool DestroyPiece(Vector3 loc, PlayerController mover)
    {
        bool destroyed = false;
        for (int i = 0; i < count; i++)
        {
            destroyed |= Player(i) != mover && Player(i).DestroyPiece(loc);
        }
        return destroyed;
    }

    public bool IsBlocked(PieceHandler piece, int steps)
    {
        PlayerController own = piece.GetComponentInParent<PlayerController>();
        return Enumerable.Range(0, count).Any(i => Player(i) != own && Player(i).IsThereAJointInMyPath(piece, steps));
    }

    IEnumerator ComputerRoll()
    {
        yield return new WaitForSeconds(1);
        Player(1).dice.SetDiceInteraction(true);
        Player(1).dice.ComputerPlayer();
    }

    /// <summary>
    /// The computer moves the piece that AllPiecesPositions flags with the die it names, else the
    /// first piece that can move, and clears the flags.
    /// </summary>
    IEnumerator ComputerMove()
    {
        yield return new WaitForSeconds(0.5f);
        GameManager manager = GameManager.Instance;
        bool[] attack = { manager.attack1P, manager.attack2P, manager.attack3P, manager.attack4P };
        int value = manager.attack2Index ? manager.dice2Num : manager.dice1Num;
        PieceHandler[] pieces = Player(1).Pieces;
        PieceHandler piece = Enumerable.Range(0, 4).Where(i => attack[i]).Select(i => pieces[i]).FirstOrDefault(p => p.moves.Contains(value));
        manager.attack1P = manager.attack2P = manager.attack3P = manager.attack4P = manager.attack1Index = manager.attack2Index = false;
        if (piece == null)
        {
            piece = pieces.First(p => p.isActive);
            value = piece.moves[0];
        }
        piece.DoTheThing(piece.moves.IndexOf(value));
    }

    /// <summary>The profile panel with that player's name; the device's player also shows its offline record.</summary>
    public void OpenProfileInfo(int pID)
    {
        profileInfo.SetActive(true);
        profileName.text = Player(pID).playerName;
        profileLevel.text = pID == 0 ? string.Empty + PlayerPrefs.GetInt("lvl", 0) : string.Empty;
        profileWon.text = pID == 0 ? PlayerPrefs.GetInt("twin", 0) + " of " + PlayerPrefs.GetInt("tgames", 0) : string.Empty;
    }
}
