using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One piece: where it stands on its path and which dice values the rules let it use. path[0] is
/// its yard spot, [1] its start square, [1..51] the ring, [52..56] its home column and [57] home.
/// </summary>
public class PieceHandler : MonoBehaviour
{
    public Vector3[] path;
    public int pos;
    public bool isAlive;
    public bool isActive;
    public bool isFinished;
    public bool isJoint;
    public bool isSafe;
    public bool onsavehouse;
    public bool canGoHome;
    public List<int> moves = new List<int>();

    private static readonly int[] safeSquares = { 1, 9, 14, 22, 27, 35, 40, 48 };
    private DiceOptionController options;

    void Start()
    {
        options = GetComponentInChildren<DiceOptionController>();
        transform.localPosition = path[pos];
    }

    public static bool IsSafeSquare(int square)
    {
        return System.Array.IndexOf(safeSquares, square) >= 0;
    }

    /// <summary>
    /// Marks the piece active for this dice value when the rules allow the move: out of the yard on
    /// a 6 only, never past home, into the home column only after a capture, never over a joint.
    /// </summary>
    public void SetActive(int move)
    {
        int target = isAlive ? pos + move : 1;
        if (isFinished || !gameObject.activeSelf || moves.Contains(move) || (!isAlive && move != 6) ||
            target > 57 || (target > 51 && !canGoHome) || IsBlocked(target - pos))
        {
            return;
        }
        moves.Add(move);
        isActive = true;
    }

    public void SetDeactive()
    {
        ClearMoves();
        gameObject.SetActive(false);
    }

    public void ClearMoves()
    {
        moves.Clear();
        isActive = false;
        if (options != null)
        {
            options.HideOptions();
            options.ClearOptions();
        }
    }

    /// <summary>Back to the yard.</summary>
    public void DestroyPiece(int pos)
    {
        this.pos = 0;
        isAlive = isJoint = isSafe = onsavehouse = false;
        transform.localPosition = path[0];
    }

    void OnMouseDown()
    {
        // The computer moves its own pieces: a tap on one does nothing.
        PlayerController player = GetComponentInParent<PlayerController>();
        if (!isActive || (player != null && GameObject.Find("GameController").GetComponent<GameContoller>().IsComputer(player)))
        {
            return;
        }
        if (moves.Count == 1)
        {
            DoTheThing(0);
            return;
        }
        options.ClearOptions();
        foreach (int move in moves)
        {
            options.AddOption(move);
        }
        options.ShowOptions();
    }

    /// <summary>Moves by the value of the given option under the rules.</summary>
    public virtual void DoTheThing(int index)
    {
        int value = moves[index];
        PlayerController player = GetComponentInParent<PlayerController>();
        GameContoller game = GameObject.Find("GameController").GetComponent<GameContoller>();
        if (isJoint)
        {
            player.BreakJoint(this);
        }
        Step(value);
        if (!onsavehouse && !isSafe && game.DestroyPiece(path[pos], player))
        {
            player.setCanGoHome();
        }
        if (!onsavehouse)
        {
            player.MakeJoint(this);
        }
        player.UpdateMoves(value);
        game.Moved(player);
    }

    protected void Step(int value)
    {
        if (isAlive)
        {
            pos += value;
        }
        else
        {
            isAlive = true;
            pos = 1;
        }
        transform.localPosition = path[pos];
        onsavehouse = pos > 51;
        isFinished = pos == 57;
        isSafe = IsSafeSquare(pos);
    }

    /// <summary>True when another player's joint stands on the next steps of this piece's path.</summary>
    protected virtual bool IsBlocked(int steps)
    {
        return GameObject.Find("GameController").GetComponent<GameContoller>().IsBlocked(this, steps);
    }
}
