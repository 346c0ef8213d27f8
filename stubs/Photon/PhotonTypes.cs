// Stand-in for the Photon client's plain data types (players, rooms, options, messages, streams).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause
{
    ExceptionOnConnect, SecurityExceptionOnConnect, TimeoutDisconnect, InternalReceiveException, DisconnectByServer,
    DisconnectByServerLogic, DisconnectByServerUserLimit, Exception, InvalidRegion, MaxCcuReached, InvalidAuthentication
}

internal enum ClientState { Disconnected, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined }

[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute { }

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public readonly bool isLocal;

    public PhotonPlayer(bool isLocal, int actorID) { this.isLocal = isLocal; ID = actorID; }

    public bool isMasterClient { get { Room r = PhotonNetwork.room; return r != null && r.masterClientId == ID; } }

    public override string ToString() { return "Player " + ID + (isLocal ? " (local)" : ""); }
}

public class RoomOptions
{
    public int maxPlayers;
    public bool isOpen = true;
    public bool isVisible = true;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
    public string Name = "";

    public TypedLobby() { }
    public TypedLobby(string name) { Name = name ?? ""; }
}

public class Room
{
    public string name { get; internal set; }
    public int maxPlayers { get; set; }
    public bool open { get; set; }
    public bool visible { get; set; }
    public int playerCount { get { return players.Count; } }

    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterClientId;
    int lastActor;

    internal Room(string name, RoomOptions options)
    {
        options = options ?? new RoomOptions();
        this.name = name;
        maxPlayers = options.maxPlayers;
        open = options.isOpen;
        visible = options.isVisible;
    }

    internal bool HasSpace { get { return maxPlayers <= 0 || players.Count < maxPlayers; } }

    // The server gives each arriving player the next actor number; the first one is the master client.
    internal void Add(PhotonPlayer p)
    {
        p.ID = ++lastActor;
        players.Add(p);
        if (masterClientId == 0) masterClientId = p.ID;
    }

    public override string ToString() { return "Room '" + name + "' " + playerCount + "/" + maxPlayers + (open ? "" : " closed"); }
}

public class PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public readonly double timestamp;

    public PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
    {
        this.sender = sender;
        photonView = view;
        // The timestamp here is the local Time.time when the info object is created, whereas PUN
        // stamps an RPC with the server time at which it was sent.
        timestamp = Time.time;
    }
}

public class PhotonStream
{
    readonly bool writing;
    readonly List<object> data;
    int next;

    public PhotonStream(bool write, object[] incomingData)
    {
        writing = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return writing; } }
    public int Count { get { return data.Count; } }

    public void SendNext(object obj)
    {
        if (writing) data.Add(obj);
        else Debug.LogError("PhotonStream.SendNext called on a reading stream.");
    }

    public object ReceiveNext()
    {
        if (writing) { Debug.LogError("PhotonStream.ReceiveNext called on a writing stream."); return null; }
        return next < data.Count ? data[next++] : null;
    }

    public object[] ToArray() { return data.ToArray(); }
}

public static class PhotonExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// This class has an empty body in this stub, whereas Photon's OperationResponse carries the
    /// operation code, the return code, a debug message and the response parameters.
    /// </summary>
    public class OperationResponse
    {
    }
}
