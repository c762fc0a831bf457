/*
 * Holds one offline player's pieces, its dice and the dice values not yet spent this turn.
 * GameContoller calls MakeTurn with a roll, then ActivatePieces to offer those values to the
 * pieces. A moved piece calls BreakJoint and MakeJoint, captures other players' pieces through
 * DestroyPiece, and spends its value with UpdateMoves. A joint is two of this player's live pieces
 * on one square: both become safe and block other players' pieces from passing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One player of an offline game: its four pieces, its dice and the dice values left this turn.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public GameObject[] pieces;
    public DiceController dice;
    public string playerName;
    private List<int> moves = new List<int>();

    /// <summary>
    /// Looks up the PieceHandler components again on every read, so each use builds a new array
    /// over the same scene objects.
    /// </summary>
    public PieceHandler[] Pieces => pieces.Select(p => p.GetComponent<PieceHandler>()).ToArray();

    public void MakeTurn(int num, int num1)
    {
        // Replaces whatever remained of the last roll. A roll of 6 and 3 gives [6, 3], and a
        // double 4 gives [4, 4], so each die is spent on its own.
        moves = new List<int> { num, num1 };
    }

    /// <summary>Offers what remains of the roll to the pieces; false when no piece can use it.</summary>
    public bool ActivatePieces()
    {
        foreach (PieceHandler piece in Pieces)
        {
            piece.ClearMoves();
            // Each piece is cleared, then offered every value left. SetActive ignores a value the
            // piece already holds, so [4, 4] shows a single option of 4.
            moves.ForEach(piece.SetActive);
        }
        return Pieces.Any(p => p.isActive);
    }

    public void UpdateMoves(int moveMade)
    {
        // Removes only the first match, so after a 4 is spent from [4, 4] one 4 is still left.
        moves.Remove(moveMade);
        dice.UpdatePreviousTurns(moveMade);
        foreach (PieceHandler piece in Pieces)
        {
            piece.ClearMoves();
        }
    }

    public bool IsGameOver()
    {
        int finished = Pieces.Count(p => p.isFinished);
        // In mode 2 the first piece to reach home ends the game; otherwise all four must finish.
        return finished == 4 || (finished > 0 && PlayerPrefs.GetInt("mode") == 2);
    }

    private PieceHandler Partner(PieceHandler piece)
    {
        // Only live pieces pair, so the pieces in the yard, all at pos 0, never form a joint.
        return Pieces.FirstOrDefault(p => p != piece && p.isAlive && p.pos == piece.pos);
    }

    public void MakeJoint(PieceHandler piece)
    {
        PieceHandler other = Partner(piece);
        if (other != null)
        {
            other.isJoint = piece.isJoint = other.isSafe = piece.isSafe = true;
        }
    }

    public void BreakJoint(PieceHandler piece)
    {
        PieceHandler other = Partner(piece);
        if (other != null)
        {
            other.isJoint = piece.isJoint = false;
            // Only the partner gets its safety back from its square here; Step then recomputes the
            // moving piece's isSafe after the move.
            other.isSafe = PieceHandler.IsSafeSquare(other.pos);
        }
    }

    public bool IsThereAJointInMyPath(PieceHandler piece, int stepsToMove)
    {
        // Compares board positions rather than indices, because each player's path is different.
        // It checks the squares 1 to stepsToMove ahead, and piece.pos + j stays in range because
        // SetActive rejects a target past 57 before it asks.
        return Pieces.Any(p => p.isJoint && Enumerable.Range(1, stepsToMove).Any(j => p.path[p.pos] == piece.path[piece.pos + j]));
    }

    /// <summary>Sends this player's piece standing at loc back to the yard; true when one was.</summary>
    public bool DestroyPiece(Vector3 loc)
    {
        // Matches within half a unit, because two players' path points for a shared square are
        // separate vectors.
        PieceHandler piece = Pieces.FirstOrDefault(p => p.isAlive && Vector3.Distance(p.path[p.pos], loc) < 0.5f);
        if (piece == null)
        {
            return false;
        }
        // A capture gives the capturing side another turn. GameContoller.NextTurn reads this flag
        // and resets it.
        PlayerPrefs.SetInt("repeatTurn", 1);
        piece.DestroyPiece(piece.pos);
        if (SettingsManager.settings.sound)
        {
            SoundManager.dismissalAudioSource.Play();
        }
        return true;
    }

    public void setCanGoHome()
    {
        // After any capture, every piece of this player may enter the home column.
        foreach (PieceHandler piece in Pieces)
        {
            piece.canGoHome = true;
        }
    }
}
