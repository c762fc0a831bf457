using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Has no behaviour of its own; Update is empty.
/// </summary>
public class DummyScript : MonoBehaviour
{
    private int matchCount;
    NetworkManager manager;


    // Update is called once per frame
    void Update()
    {

    }
}
