// Stand-in for the Photon client's PhotonNetwork API, talking to the in-process server stand-in (PhotonServer).
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
    static bool offline;
    static ClientState state = ClientState.Disconnected;
    static Room currentRoom;
    static int lastViewId, lastRoomNumber;
    static readonly PhotonPlayer localPlayer = new PhotonPlayer(true, -1);

    public static bool autoJoinLobby = true;
    public static int sendRateOnSerialize = 10;

    public static PhotonPlayer player { get { return localPlayer; } }
    public static Room room { get { return currentRoom; } }
    public static bool inRoom { get { return currentRoom != null; } }
    public static bool connected { get { return offline || (state != ClientState.Disconnected && state != ClientState.ConnectingToMasterserver); } }
    public static bool isMasterClient { get { return offline || (currentRoom != null && currentRoom.masterClientId == localPlayer.ID); } }

    // Offline mode puts this client, as player 1 and master, in a room of its own; it can't start while connected.
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value && state != ClientState.Disconnected)
            {
                Debug.LogError("Can't start offline mode while connected.");
                return;
            }
            offline = value;
            currentRoom = null;
            localPlayer.ID = -1;
            // Unlike PUN, which sends OnConnectedToMaster when offline mode is switched on and
            // makes the offline room only on a later join or create call, this stub sends no
            // callback and makes the room at once.
            if (value)
            {
                currentRoom = new Room("offline room", new RoomOptions { maxPlayers = 1 });
                currentRoom.Add(localPlayer);
            }
        }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        offlineMode = false;
        if (state != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed: the client can only connect while disconnected.");
            return false;
        }
        state = ClientState.ConnectingToMasterserver;
        bool lobby = autoJoinLobby;
        // The answer comes one frame later from an in-process queue with no network, whereas PUN
        // waits for the real connection to the server.
        PhotonHandler.Later(() =>
        {
            state = lobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
            PhotonHandler.Send("OnConnectedToPhoton");
            PhotonHandler.Send(lobby ? "OnJoinedLobby" : "OnConnectedToMaster");
        });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (offline) return EnterOffline(false);
        if (!ReadyToJoin("JoinRandomRoom")) return false;
        ClientState back = state;
        state = ClientState.Joining;
        PhotonHandler.Later(() =>
        {
            Room r = PhotonServer.OpenRoom();
            if (r == null)
            {
                state = back;
                PhotonHandler.Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
                return;
            }
            Enter(r);
            PhotonHandler.Send("OnJoinedRoom");
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
    {
        if (offline) return EnterOffline(true);
        if (!ReadyToJoin("CreateRoom")) return false;
        ClientState back = state;
        state = ClientState.Joining;
        PhotonHandler.Later(() =>
        {
            // An unnamed room gets a counter name here, where the Photon server gives it a unique
            // generated name.
            string n = string.IsNullOrEmpty(roomName) ? "Room" + (++lastRoomNumber) : roomName;
            if (PhotonServer.rooms.Exists(x => x.name == n))
            {
                state = back;
                PhotonHandler.Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            Room r = new Room(n, roomOptions);
            PhotonServer.rooms.Add(r);
            Enter(r);
            PhotonHandler.Send("OnCreatedRoom");
            PhotonHandler.Send("OnJoinedRoom");
        });
        return true;
    }

    // Leaves the room (the server closes it) and the server; the callbacks follow next frame.
    public static void Disconnect()
    {
        if (offline)
        {
            offline = false;
            currentRoom = null;
            localPlayer.ID = -1;
        }
        else if (state == ClientState.Disconnected) return;
        bool wasInRoom = currentRoom != null;
        // The room is removed from the server even if others are still in it; on Photon the room
        // lives on for the players who remain.
        if (wasInRoom) PhotonServer.rooms.Remove(currentRoom);
        currentRoom = null;
        localPlayer.ID = -1;
        state = ClientState.Disconnected;
        PhotonHandler.Clear();
        PhotonHandler.Later(() =>
        {
            if (wasInRoom) PhotonHandler.Send("OnLeftRoom");
            PhotonHandler.Send("OnDisconnectedFromPhoton");
        });
    }

    // Clones the Resources prefab; its views get new ids and this client as owner.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (!offline && currentRoom == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate(\"" + prefabName + "\") failed: the client is not in a room.");
            return null;
        }
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate failed: no prefab \"" + prefabName + "\" in Resources.");
            return null;
        }
        // Only a local clone is made: unlike PUN, no instantiation is sent to the other players
        // and OnPhotonInstantiate is not called on the new object.
        GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
        SetViews(go.transform);
        return go;
    }

    static void SetViews(Transform t)
    {
        foreach (PhotonView v in t.GetComponents<PhotonView>())
        {
            v.ownerId = localPlayer.ID;
            v.viewID = localPlayer.ID * 1000 + (++lastViewId);
        }
        foreach (Transform child in t) SetViews(child);
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        return currentRoom == null ? null : currentRoom.players.Find(p => p.ID == id);
    }

    static bool ReadyToJoin(string op)
    {
        if (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby) return true;
        Debug.LogError(op + "() failed: the client must be connected to the master server and not in a room (state " + state + ").");
        return false;
    }

    static bool EnterOffline(bool created)
    {
        if (created) PhotonHandler.Send("OnCreatedRoom");
        PhotonHandler.Send("OnJoinedRoom");
        return true;
    }

    static void Enter(Room r)
    {
        r.Add(localPlayer);
        currentRoom = r;
        state = ClientState.Joined;
    }

    internal static void ResetClient()
    {
        offline = false;
        state = ClientState.Disconnected;
        currentRoom = null;
        localPlayer.ID = -1;
        lastViewId = lastRoomNumber = 0;
        autoJoinLobby = true;
        sendRateOnSerialize = 10;
        PhotonHandler.Clear(true);
    }
}

// The in-process stand-in of the Photon cloud: the rooms on the server and a second, idle player.
public static class PhotonServer
{
    internal static readonly List<Room> rooms = new List<Room>();

    public static void Reset()
    {
        rooms.Clear();
        PhotonNetwork.ResetClient();
    }

    internal static Room OpenRoom() { return rooms.Find(r => r.open && r.visible && r.HasSpace); }

    // A remote player does random matchmaking: it joins the local client's open room, which raises
    // OnPhotonPlayerConnected next frame. With no such room it only says so.
    public static void OpponentJoins()
    {
        Room r = PhotonNetwork.offlineMode ? null : PhotonNetwork.room;
        if (r == null || !(r.open && r.HasSpace))
        {
            Debug.LogWarning("The opponent can't join: " + (r == null ? "no room is open" : r.ToString()) + ".");
            return;
        }
        PhotonPlayer p = new PhotonPlayer(false, -1);
        PhotonHandler.Later(() =>
        {
            if (PhotonNetwork.room != r || !r.HasSpace) return;
            r.Add(p);
            PhotonHandler.Send("OnPhotonPlayerConnected", p);
        });
    }
}
