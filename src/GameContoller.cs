using UnityEngine;

public class GameContoller : MonoBehaviour
{
    public GameObject[] players;

    public void Play(int num, int num1)
    {
    }

    public void OpenProfileInfo(int pID)
    {
    }
}
