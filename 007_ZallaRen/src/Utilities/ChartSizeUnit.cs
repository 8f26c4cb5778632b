namespace ZallaRen.Utilities;

/// <summary>
/// Units used when a chart size is set.
/// </summary>
public enum ChartSizeUnit
{
    /// <summary>
    /// Size specified in pixels
    /// </summary>
    Pixel,

    /// <summary>
    /// Size specified in millimeters
    /// </summary>
    Millimeter,

    /// <summary>
    /// Size specified in inches
    /// </summary>
    Inch
}
