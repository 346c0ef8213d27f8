/// <summary>
/// Defines the locally known states and assigns them a value (used by PUN).
/// </summary>
/// <remarks>
/// PhotonNetwork.connectionState and .connected are the most interesting values for developers.
/// PhotonNetwork.connectionStateDetailed uses these values but is more specific.
/// </remarks>
public enum ConnectionState
{
    /// <summary>Offline or not connected.</summary>
    Disconnected = 0,

    /// <summary>Connecting to a server.</summary>
    Connecting = 1,

    /// <summary>Connected to a server. Check PhotonNetwork.Server for the type of server.</summary>
    Connected = 2,

    /// <summary>Terminating an existing connection. When completed, state will turn into Disconnected.</summary>
    Disconnecting = 3,

    /// <summary>Only InState. Indicates the client uses a socket implementation and will initialize the network connection soon.</summary>
    InitializingApplication = 4,
}
