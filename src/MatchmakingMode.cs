/// <summary>Defines how the matchmaking that's done on the Master Server works.</summary>
public enum MatchmakingMode : byte
{
    /// <summary>
    /// Fills up rooms (oldest first) to get players together as fast as possible. Default.
    /// </summary>
    /// <remarks>Makes most sense with MaxPlayers > 0 and games that can only start with more players.</remarks>
    FillRoom = 0,

    /// <summary>
    /// Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.
    /// </summary>
    /// <remarks>
    /// Keeps all available rooms at the same (max-)CCU, so when the CCU increases, more rooms get available.
    /// </remarks>
    SerialMatching = 1,

    /// <summary>
    /// Puts players into random rooms, depending on filters and the alphabetical lobby order.
    /// </summary>
    RandomMatching = 2,
}
