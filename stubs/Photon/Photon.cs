// Stand-in for Photon PUN, a game server: plain. Rooms are kept in memory, and the callbacks that a
// lobby script defines are called on every Photon.MonoBehaviour in the scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

public enum DisconnectCause
{
    DisconnectByClientLogic,
    DisconnectByServerLogic,
    ExceptionOnConnect,
}

public class RoomOptions
{
    public bool isVisible = true;
    public bool IsOpen = true;
    public byte maxPlayers;
}

public static class SceneManagerHelper
{
    public static int ActiveSceneBuildIndex => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}

public static class PhotonNetwork
{
    private sealed class Room
    {
        public RoomOptions options;
        public int players;
    }

    private static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

    public static bool offlineMode;
    public static bool connected { get; private set; }
    /// <summary>The connection is made at once, so it is ready as soon as it is there.</summary>
    public static bool connectedAndReady => connected;
    /// <summary>The name of the room this client is in, or null.</summary>
    public static string RoomName { get; private set; }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        // Connects and calls OnConnectedToMaster before returning, while PUN only starts
        // connecting here and calls back later.
        connected = true;
        Callback("OnConnectedToMaster");
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (rooms.TryGetValue(roomName, out Room room) && Joinable(room))
        {
            Enter(roomName, room);
            return true;
        }
        // A failed join is only logged here, while PUN reports it through OnPhotonJoinRoomFailed.
        Debug.Log("[photon] no open room " + roomName);
        return false;
    }

    public static bool JoinRandomRoom()
    {
        KeyValuePair<string, Room> open = rooms.FirstOrDefault(r => r.Value.options.isVisible && Joinable(r.Value));
        if (open.Key == null)
        {
            Callback("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
            return false;
        }
        Enter(open.Key, open.Value);
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions)
    {
        if (rooms.ContainsKey(roomName))
        {
            Callback("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
            return false;
        }
        Room room = new Room { options = roomOptions };
        rooms[roomName] = room;
        Enter(roomName, room);
        return true;
    }

    private static bool Joinable(Room room)
    {
        return room.options.IsOpen && (room.options.maxPlayers == 0 || room.players < room.options.maxPlayers);
    }

    /// <summary>
    /// Entering calls neither OnCreatedRoom nor OnJoinedRoom, which PUN sends once a create or join
    /// succeeds.
    /// </summary>
    private static void Enter(string name, Room room)
    {
        room.players++;
        RoomName = name;
    }

    private static void Callback(string name, params object[] args)
    {
        foreach (GameObject go in Engine.Objects)
        {
            foreach (Photon.MonoBehaviour script in go.GetComponents<Photon.MonoBehaviour>())
            {
                Engine.Invoke(script, name, args);
            }
        }
    }
}
