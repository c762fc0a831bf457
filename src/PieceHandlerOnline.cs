/*
 * Plays an online piece's move in the same steps as PieceHandler.DoTheThing, but captures and
 * joints go through the parent PlayerControllerOnline, and blocking is checked against the scene's
 * GameContollerOnline.
 */
using UnityEngine;

/// <summary>
/// A piece of an online game: the same rules, played through its PlayerControllerOnline.
/// </summary>
public class PieceHandlerOnline : PieceHandler
{
    public override void DoTheThing(int index)
    {
        int value = moves[index];
        PlayerControllerOnline player = GetComponentInParent<PlayerControllerOnline>();
        if (isJoint)
        {
            player.BreakJoint(gameObject);
        }
        Step(value);
        if (!onsavehouse && !isSafe && player.DestroyApponant(path[pos]))
        {
            player.setCanGoHome();
        }
        if (!onsavehouse)
        {
            player.MakeJoint(gameObject);
        }
        player.PlaceMultiplePiecesAtSamePos(pos);
        player.UpdateMoves(value);
        // Instead of calling a game controller's Moved, the player re-offers what is left of the
        // roll to its own pieces.
        player.ActivatePieces();
    }

    protected override bool IsBlocked(int steps)
    {
        return GameObject.Find("GameController").GetComponent<GameContollerOnline>().IsBlocked(gameObject, steps);
    }
}
