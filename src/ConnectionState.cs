/// <summary>An enumeration of the available connection states.</summary>
public enum ConnectionState
{
    /// <summary>Connection state value: Disconnected.</summary>
    Disconnected,

    /// <summary>Connection state value: Connecting.</summary>
    Connecting,

    /// <summary>Connection state value: Connected.</summary>
    Connected,

    /// <summary>Connection state value: Disconnecting.</summary>
    Disconnecting,

    /// <summary>Connection state value: InitializingApplication.</summary>
    InitializingApplication,
}
