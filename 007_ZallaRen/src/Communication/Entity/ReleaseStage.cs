namespace ZallaRen.Communication.Entity;

/// <summary>
/// None is the default value, so an unset field reads as unknown.
/// </summary>
public enum ReleaseStage
{
    /// <summary>
    /// None or unknown release stage.
    /// </summary>
    None,

    /// <summary>
    /// Identifies a final release.
    /// </summary>
    Final,

    /// <summary>
    /// Identifies a preliminary staging.
    /// </summary>
    Preliminary,

    /// <summary>
    /// Identifies an advance release.
    /// </summary>
    Advance
}
