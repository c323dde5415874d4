#pragma warning disable 1591

/// <summary>Connection states of the client.</summary>
public enum ConnectionState
{
    /// <summary>Peer is created but not used yet.</summary>
    Disconnected,

    /// <summary>Connecting to master (includes connect, authenticate and join server steps).</summary>
    Connecting,

    /// <summary>Connected to master server (enables room list and game creation).</summary>
    Connected,

    /// <summary>The client disconnects (from any server).</summary>
    Disconnecting,

    /// <summary>
    /// InitializingApplication takes the implicit value 4, after Disconnecting.
    /// </summary>
    InitializingApplication	
}

/// <summary>
/// The values are implicit, from CreateGame=0 to JoinOrCreateOnDemand=3.
/// </summary>
internal enum JoinType
{
    CreateGame,
    JoinGame,
    JoinRandomGame,
    JoinOrCreateOnDemand
}

/// <summary>
/// Options for servers that PUN may connect to.
/// </summary>
/// <remarks>
/// Can be useful to switch for testing and best performance.
/// </remarks>
public enum ServerConnection
{
    /// <summary>
    /// The Master Server handles matchmaking.
    /// </summary>
    /// <remarks>
    /// Once a room is joined, the Game Server is used by all clients in that room.
    /// </remarks>
    MasterServer,

    /// <summary>
    /// Only for rare exceptions. By default, PUN will connect to the GameServer for you.
    /// </summary>
    /// <remarks>
    /// Homes the rooms and currently played matches.
    /// </remarks>
    GameServer,

    /// <summary>
    /// Used to find a region's server.
    /// </summary>
    NameServer
}

/// <summary>
/// Lite Custom Authentication (on Photon) Types are used to select the service that should verify
/// the provided client data.
/// </summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>Values for this attribute are provided by each externally supported system</summary>
    Custom = 0,

    /// <summary>Authenticates users by their Steam Account. Set auth values accordingly.</summary>
    Steam = 1,

    /// <summary>Authenticates users by their Facebook Account. Set auth values accordingly.</summary>
    Facebook = 2,

    /// <summary>
    /// None is 255, the largest value a byte can hold, which keeps it apart from the low-numbered
    /// services.
    /// </summary>
    None = 255
}

/// <summary>
/// Lobby types available in Photon. 
/// </summary>
public enum LobbyType : byte
{
    /// <summary>The default lobby type.</summary>
    Default=0,

    /// <summary>This lobby type is based on SQL-Filters which offer more options.</summary>
    SqlLobby=2,

    /// <summary>Lobby type for asynchronous random matchmaking.</summary>
    AsyncRandomLobby=3
}

/// <summary>
/// Options that define how ownership of an object can be transferred.
/// </summary>
public enum OwnershipOption
{
    /// <summary>(0) Owner is the creator of the object. Ownership can't be transfered. </summary>
    Fixed,

    /// <summary>(1) Any player can request ownership of this object. First come, first get. </summary>
    Takeover,

    /// <summary>(2) The current owner has to accept transfer of ownership.</summary>
    Request,
}


/// <summary>
/// Options to define how Rigidbody components get serialized by the PhotonRigidbodyView component.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>The PhotonRigidbodyView will serialize the velocity and position, but not serialize the angularVelocity.</summary>
    OnlyVelocity,
    /// <summary>The PhotonRigidbodyView will serialize only the angularVelocity (if attached) but not serialize the velocity or position.</summary>
    OnlyAngularVelocity,
    /// <summary>The PhotonRigidbodyView will serialize velocity, angularVelocity and position.</summary>
    All,
}


/// <summary>
/// Options to define how Transforms (e.g. on PhotonTransformView) get serialized.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>The PhotonTransformView will serialize only the position of the transform.</summary>
    OnlyPosition,
    /// <summary>The PhotonTransformView will serialize only the rotation of the transform.</summary>
    OnlyRotation,
    /// <summary>The PhotonTransformView will serialize only the scale of the transform.</summary>
    OnlyScale,
    /// <summary>The PhotonTransformView will serialize position and rotation of the transform.</summary> 
    PositionAndRotation,
    /// <summary>The PhotonTransformView will serialize position, rotation and scale of the transform.</summary> 
    All
}


/// <summary>
/// The options for logging that a Photon Client sends, depending on the loglevel.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal output. Note: Some might be "runtime errors" which you have to expect.</summary>
    ErrorsOnly,
    /// <summary>Logs some warnings, callback unhandled, player joined, etc. Use this to find when things go wrong (but with minor impact).</summary>
    Informational,
    /// <summary>Every operation and their result is logged. Every event is traced. Use this for debugging.</summary>
    Full
}

#pragma warning restore 1591
