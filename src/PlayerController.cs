using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject[] pieces;
}
