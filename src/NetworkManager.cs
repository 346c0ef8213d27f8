using UnityEngine;

public class NetworkManager : Photon.MonoBehaviour
{
    [HideInInspector]
    public bool Connected;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Only a stage has the start countdown, so the menus and the results scene don't connect.
    void OnLevelWasLoaded(int level)
    {
        if (!PhotonNetwork.offlineMode && !Connected && GameObject.Find("Canvas/BeginCount"))
        {
            PhotonNetwork.ConnectUsingSettings("1.0");
        }
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    // No open room: open one and wait in it for the opponent.
    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null);
    }

    void OnJoinedRoom()
    {
        Connected = true;
    }

    // The second player is in: the master starts the countdown on both clients.
    void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("StartCount", PhotonTargets.AllViaServer);
        }
    }

    [RPC]
    void StartCount()
    {
        GameObject.Find("Canvas/BeginCount").GetComponent<BeginCount>().ReduceSeconds();
    }
}
