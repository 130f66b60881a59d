/// <summary>
/// Lobby types available in Photon.
/// </summary>
public enum LobbyType : byte
{
    /// <summary>
    /// The Photon server's default lobby.
    /// </summary>
    Default = 0x01,

    /// <summary>
    /// A lobby of Type SqlLobby, so you can use SQL-like filters for matchmaking.
    /// </summary>
    SqlLobby = 0x02,
}
