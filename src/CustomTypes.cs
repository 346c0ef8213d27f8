/*
 * Declares the option sets the networking layer uses for authentication, room joining,
 * matchmaking, lobbies and logging, and for how a view syncs a transform or rigidbody and handles
 * ownership. Members with explicit numbers keep those numbers if reordered. The rest are numbered
 * by position from zero, so inserting a member shifts every value after it.
 */
#region Usings


using System;
#endregion

#pragma warning disable 1591

/// <summary>Available custom authentication types. Set with CustomAuthenticationService.AuthType.</summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>
    /// Custom is 0, the enum's default value, so an unset field of this type reads as Custom.
    /// </summary>
    Custom = 0,
    Steam = 1,
    Facebook = 2,

    /// <summary>
    /// byte.MaxValue is 255, kept apart from the low values used by the real types.
    /// </summary>
    None = byte.MaxValue
}

/// <summary>Available server (types) for internally used field: server. </summary>
internal enum JoinType
{
    /// <summary>
    /// Internal, so visible only inside this assembly; its values run 0 to 3 in declaration order.
    /// </summary>
    CreateGame,
    JoinGame,
    JoinRandomGame,
    JoinOrCreateOnDemand
}

/// <summary>
/// Options how the PhotonView handles a game-world transform, which is either serialized or interpolated.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>
    /// By position, All is 4 here.
    /// </summary>
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}

/// <summary>
/// Options how the PhotonView handles a rigidbody's velocities.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All,
}

/// <summary>Settings for the PhotonView ownership handling.</summary>
public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request,
}

/// <summary>Options to select the server for Matchmaking. Set on PhotonNetwork.MatchMakingMode.</summary>
public enum MatchmakingMode : byte
{
    /// <summary>Default mode: First fill the rooms, then start new ones. </summary>
    FillRoom = 0,

    /// <summary>
    /// Distributes players equally onto all available games server, to reduce rooms-per-server count.
    /// </summary>
    /// <remarks>Less efficient use of servers. Main usage is: don't use it.</remarks>
    SerialMatching = 1,

    /// <summary>Aimed at random matchmaking and when using multiple game servers. Select the next room randomly.</summary>
    RandomMatching = 2,
}

/// <summary>Used as Type/Enum of a Lobby.</summary>
public enum LobbyType : byte
{
    /// <summary>Default lobby type.</summary>
    Default = 0,

    /// <summary>Lobby type that supports filtering rooms with SQL-like conditions.</summary>
    SqlLobby = 2,
}

/// <summary>
/// Defines log output levels, which are global per client/application.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>PhotonLogLevel.ErrorsOnly limits logging to critical errors which might impact usability.</summary>
    ErrorsOnly,
    /// <summary>PhotonLogLevel.Informational hits lots of log statements to debug and trace actions and traffic of your app.</summary>
    Informational,
    /// <summary>PhotonLogLevel.Full logs all available output.</summary>
    Full,
}
