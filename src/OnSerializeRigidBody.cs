/// <summary>This enum defines which values are (automatically) sent in OnSerialize(...) if the PhotonView's Observe Option is set to OnSerializeRigidBody.
/// </summary>
/// <remarks>
/// This is not a flagged enum! So you can only set one option!
/// </remarks>
public enum OnSerializeRigidBody
{
    /// <summary>Selects to Synchronize only the Rigidbody's velocity.</summary>
    OnlyVelocity = 0,

    /// <summary>Selects to Synchronize only the Rigidbody's angularVelocity.</summary>
    OnlyAngularVelocity = 1,

    /// <summary>Selects to Synchronize Velocity, angularVelocity and rotation.</summary>
    All = 2
}
