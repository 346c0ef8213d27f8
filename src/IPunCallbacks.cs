using ExitGames.Client.Photon;

/// <summary>
/// Interface for PUN callbacks.
/// </summary>
public interface IPunCallbacks
{
    /// <summary>Called when your client is connected to the Photon Cloud.</summary>
    void OnConnectedToPhoton();

    /// <summary>Called when the local user left a room.</summary>
    void OnLeftRoom();

    /// <summary>
    /// Called when the current Masterclient left and a new Masterclient is assigned.
    /// </summary>
    /// <param name="newMasterClient">The new masterclient is sent as parameter</param>
    void OnMasterClientSwitched(PhotonPlayer newMasterClient);

    /// <summary>Called if PhotonNetwork.CreateRoom() failed. Most likely because the room name is already taken.</summary>
    void OnPhotonCreateRoomFailed(object[] codeAndMsg);

    /// <summary>Called if PhotonNetwork.JoinRoom() failed. Most likely the room got full, was removed or closed.</summary>
    void OnPhotonJoinRoomFailed(object[] codeAndMsg);

    /// <summary>When PhotonNetwork.CreateRoom() worked and you are in the game.</summary>
    void OnCreatedRoom();

    /// <summary>Called after the client joined the lobby.</summary>
    void OnJoinedLobby();

    /// <summary>Called after the client left the lobby.</summary>
    void OnLeftLobby();

    /// <summary>Called after a connection attempt to the Photon Cloud failed.</summary>
    void OnFailedToConnectToPhoton(DisconnectCause cause);

    /// <summary>Called for any connection-level error.</summary>
    void OnConnectionFail(DisconnectCause cause);

    /// <summary>Called after the connection to the Photon Cloud got disconnected.</summary>
    void OnDisconnectedFromPhoton();

    /// <summary>Called when a remote player instantiated a networked GameObject (with PhotonNetwork.Instantiate()).</summary>
    /// <remarks>
    /// This callback only needs to be implemented to react to a player instantiating GameObjects!
    /// </remarks>
    void OnPhotonInstantiate(PhotonMessageInfo info);

    /// <summary>
    /// Called when the client gets an updated list of rooms to join (while in Lobby).
    /// </summary>
    /// <remarks>
    /// After updating, the rooms can be accessed via PhotonNetwork.GetRoomList().
    /// </remarks>
    void OnReceivedRoomListUpdate();

    /// <summary>Called when entering a room (by creating or joining it). Called on all clients (including the Master Client).</summary>
    /// <remarks>
    /// This method is commonly used to instantiate player characters.
    /// If a match has to be started "actively", you can call an [PunRPC](@ref PhotonView.RPC) triggered by a user's button-press or a timer.
    ///
    /// When this is called, you can usually already access the existing players in the room via PhotonNetwork.playerList.
    /// Also, all custom properties should be already available as Room.customProperties. Check Room.playerCount to find out if
    /// enough players are in the room to start playing.
    /// </remarks>
    void OnJoinedRoom();

    /// <summary>Called when a remote player entered the room. This PhotonPlayer is already added to the playerlist at this time.</summary>
    /// <remarks>
    /// If your game starts with a certain number of players, this callback can be useful to check the
    /// Room.playerCount and find out if you can start.
    /// </remarks>
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer);

    /// <summary>Called when a remote player left the room.</summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);

    /// <summary>Called when a join operation to a random room failed (if any games are available).</summary>
    void OnPhotonRandomJoinFailed(object[] codeAndMsg);

    /// <summary>Called after the connection to the master is established and authenticated but only when PhotonNetwork.autoJoinLobby is false.</summary>
    /// <remarks>
    /// If you set PhotonNetwork.autoJoinLobby to true, OnJoinedLobby() will be called instead of this.
    ///
    /// You can join rooms and create them even without being in a lobby. The default lobby is used in that case.
    /// The list of available rooms won't become available unless you join a lobby via PhotonNetwork.joinLobby or set
    /// autoJoinLobby to true.
    /// </remarks>
    void OnConnectedToMaster();

    /// <summary>Called when the maximum number of concurrent users for the application was reached.</summary>
    void OnPhotonMaxCccuReached();

    /// <summary>Called when the custom properties of the room changed.</summary>
    /// <param name="propertiesThatChanged">The properties that were changed.</param>
    void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged);

    /// <summary>Called when the custom properties of a player changed.</summary>
    /// <param name="playerAndUpdatedProps">The player and the properties that were changed.</param>
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps);

    /// <summary>
    /// Called when the server sent the response to a FindFriends request and updated PhotonNetwork.Friends.
    /// </summary>
    /// <remarks>
    /// The server's response might not arrive before you joined or even created a room. We recommend only updating
    /// friends while not in a room and checking if this is still needed in the response.
    /// </remarks>
    void OnUpdatedFriendList();

    /// <summary>Called when custom authentication failed. Followed by disconnect!</summary>
    /// <remarks>
    /// Custom Authentication can fail due to user-input, bad tokens/secrets.
    /// If authentication is successful, this method is not called. Implement OnJoinedLobby() or OnConnectedToMaster() (as usual).
    ///
    /// During development of a game, it might also fail due to wrong configuration on the server side.
    /// In those cases, logging the debugMessage is very important.
    ///
    /// Unless you setup a custom authentication service for your app (in the [Dashboard](https://dashboard.photonengine.com)),
    /// this won't be called!
    /// </remarks>
    /// <param name="debugMessage">Contains a debug message why authentication failed. This has to be fixed during development.</param>
    void OnCustomAuthenticationFailed(string debugMessage);

    /// <summary>Called when your WebRpc response is available. See PhotonNetwork.WebRpc.</summary>
    /// <remarks>
    /// You can use PhotonNetwork.WebRpc to call a WebService and when it returns, you get this callback to handle its result.
    /// </remarks>
    /// <param name="response">Response provides several fields like ReturnCode or Parameters.</param>
    void OnWebRpcResponse(OperationResponse response);

    /// <summary>Called when another player requests ownership of a PhotonView.</summary>
    /// <param name="viewAndPlayer">The PhotonView and the requesting player.</param>
    void OnOwnershipRequest(object[] viewAndPlayer);
}
