using UnityEngine;

public class PieceHandlerOnline : PieceHandler
{
    public bool isAlive;
    public bool isActive;
    public bool isFinished;
    public bool isJoint;
    public bool isSafe;
    public bool canGoHome;

    public void SetActive(int move)
    {
    }

    public void SetDeactive()
    {
    }

    public void ClearMoves()
    {
    }

    public void DestroyPiece(int pos)
    {
    }
}
