namespace ZallaRen.Analytics.Analyses.Report;

/// <summary>
/// Types of cell values that can be displayed.
/// </summary>
public enum ReportCellType
{
    /// <summary>
    /// Empty cell type.
    /// </summary>
    Empty,

    /// <summary>
    /// Text cell type.
    /// </summary>
    Text,

    /// <summary>
    /// Number cell type.
    /// </summary>
    Number,

    /// <summary>
    /// Boolean cell type.
    /// </summary>
    Boolean,

    /// <summary>
    /// Date cell type.
    /// </summary>
    PointInTime,

    /// <summary>
    /// URL cell type.
    /// </summary>
    Url,

    /// <summary>
    /// Email cell type.
    /// </summary>
    Email,

    /// <summary>
    /// Path to file in Sharepoint.
    /// </summary>
    ServerDocPath,
}
