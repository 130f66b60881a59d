/// <summary>
/// Four internal modes: create, join, join random, and join or create on demand.
/// </summary>
internal enum JoinType
{
    CreateGame,
    JoinGame,
    JoinRandomGame,
    JoinOrCreateOnDemand,
}
