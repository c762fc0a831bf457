using UnityEngine;

public class PieceHandler : MonoBehaviour
{
    public Vector3[] path;
    public int pos;
    public bool onsavehouse;

    public virtual void DoTheThing(int index)
    {
    }
}
