using System;

namespace ZallaRen.DataSeries;

/// <summary>
/// Flags combine, for example Forecast | Revision = 3.
/// </summary>
[Flags]
public enum ObservationProperties
{
    /// <summary>
    /// No flags set means a plain observed value.
    /// </summary>
    None = 0,

    /// <summary>
    /// Observation does not represent observed data.
    /// </summary>
    Forecast = 1,

    /// <summary>
    /// Observation does not represent the newest vintage.
    /// </summary>
    Revision = 2,

    /// <summary>
    /// Observation does not represent formally observed data.
    /// </summary>
    /// <remarks>
    /// Here until we remove it from serialized workspaces.
    /// </remarks>
    Skip = 4,

    /// <summary>
    /// Observation does not represent initial vintage.
    /// </summary>
    New = 8,

    /// <summary>
    /// Observation value does equal <c>non-existent</c> code.
    /// </summary>
    Error = 16
}
