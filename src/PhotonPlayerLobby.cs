using Photon;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;


public class PhotonPlayerLobby : Photon.MonoBehaviour
{
    public static PhotonPlayerLobby lobby;
    public byte Version = 1;


    private void Awake()
    { 

        // Each Awake overwrites the static reference, so the most recently awakened lobby is the
        // one exposed.
        lobby = this;
    }


    // Use this for initialization when the scene has launched
    void Start()
    {
        PhotonNetwork.offlineMode = false;
        // The game version joins Version and the active scene build index, e.g. Version 1 in scene
        // 2 gives "1.2"; Photon matches only clients with equal version strings.
        PhotonNetwork.ConnectUsingSettings(Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);
        StartCoroutine(JoinOrCreateRoom());
       
    }

    

    //when photon disconnects for whatever reason, then this function will run
    public virtual void OnDisconnected(DisconnectCause cause)
    {
        Debug.Log(cause);
    }


    //when Photon is successfully connected to master server on its cloud, Debug it
    public virtual void OnConnectedToMaster()
    {
        Debug.Log("Player Has Connected To the Photon Master Server");
    }

    private IEnumerator JoinOrCreateRoom()
    {
        // After a fixed three-second wait, readiness is checked every frame, and joining or
        // creating starts only once Photon reports connectedAndReady.
        yield return new WaitForSeconds(3);
        while (!PhotonNetwork.connectedAndReady)
        {
            yield return null;
        }
        // A stored room name is joined; an empty one leads to creating a room, whose name is then
        // stored.
        if(GameManager.Instance.roomName != string.Empty)
        {
            PhotonNetwork.JoinRoom(GameManager.Instance.roomName);
        }
        else
        {
            createRoom();
        }
        
    }

    //function to join a random room when you hit "Random game" button
    public void JoinPlayerRoom()
    {
        PhotonNetwork.JoinRandomRoom();
    }


    //if you try to join a random room but fail, then this function will run
    public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Debug.Log("Tried to Join a random Game But Failed....");
        createRoom();
    }


    //create a custom room, if player tried to join a random game but there is no one to play as a result of which they failed
    void createRoom()
    {
        //create a unique number to set to your room name
        int randomRoomname = Random.Range(0, 10000);
        // Rooms are visible so random joins can find them, and they hold at most two players.
        RoomOptions roomOptions = new RoomOptions() { isVisible = true, IsOpen = true, maxPlayers = 2 };
        PhotonNetwork.CreateRoom("Room" + randomRoomname, roomOptions);
        GameManager.Instance.roomName = "Room" + randomRoomname;

    }

    //if you have tried to crate a room, but failed then this function will run
    public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        Debug.Log("Tried to create a new room but failed....");
        // Each retry picks a fresh random name, with no limit on attempts.
        createRoom();
    }

    // Update is called once per frame
    void Update()
    {
		
    }
}
