/// <summary>
/// The cloud service regions provided so far.
/// </summary>
public enum CloudServerRegion
{
    /// <summary>EU, Europe.</summary>
    EU,

    /// <summary>US, United States.</summary>
    US,

    /// <summary>Asia.</summary>
    Asia,

    /// <summary>JP, Japan.</summary>
    Japan
}
