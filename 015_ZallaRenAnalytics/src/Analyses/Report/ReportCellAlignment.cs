namespace ZallaRen.Analytics.Analyses.Report;

/// <summary>
/// Horizontal alignment options.
/// </summary>
public enum ReportCellAlignment
{
    /// <summary>
    /// Left horizontal alignment.
    /// </summary>
    Left,

    /// <summary>
    /// Center horizontal alignment.
    /// </summary>
    Center,

    /// <summary>
    /// Right horizontal alignment.
    /// </summary>
    Right,
}
