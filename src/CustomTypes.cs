using UnityEngine;

#pragma warning disable 1591

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication,
}

/// <summary>
/// Implementers write and read their synchronized state through the stream.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

/// <summary>Defines an interface to create and destroy GameObjects by prefab name.</summary>
public interface IPunPrefabPool
{
    /// <summary>Called to get an instance of a prefab. Must return valid GameObject or null.</summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>Called to destroy (or just return) the instance of a prefab.</summary>
    void Destroy(GameObject gameObject);
}

/// <summary>
/// Byte keys for encryption data parameters.
/// </summary>
public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}


/// <summary>
/// Values are 0 and 10, not contiguous, so do not treat them as indexes.
/// </summary>
public enum EncryptionMode
{
    PayloadEncryption = 0,
    DatagramEncryption = 10
}

public enum AuthModeOption
{
    Auth = 0,
    AuthOnce = 1,
    AuthOnceWss = 2
}


/// <summary>
/// Byte-backed. Value 1 is not defined, so casting it yields no named member.
/// </summary>
public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}


/// <summary>
/// Byte-backed join variants, 0 to 3.
/// </summary>
public enum JoinMode : byte
{
    Default = 0,
    CreateIfNotExists = 1,
    JoinOrRejoin = 2,
    RejoinOnly = 3
}


/// <summary>
/// Join types do change the low level join operation. They don't reflect different variations of matchmaking!
/// </summary>
/// <remarks>
/// These values are internally used, so they done add any capability to the game logic or client.
/// </remarks>
internal enum JoinType
{
    /// <summary>Create a room means: the client expects to be the only person in this room.</summary>
    CreateRoom,
    /// <summary>Joining a room expects an existing room.</summary>
    JoinRoom,
    /// <summary>The most basic join of a room doesn't specify if you expect a new or existing room.</summary>
    JoinRandomRoom,
    /// <summary>Joins a room if it exists, otherwise creates it.</summary>
    JoinOrCreateRoom
}

/// <summary>
/// Byte-backed matchmaking modes, 0 to 2.
/// </summary>
public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}
