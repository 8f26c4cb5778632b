using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report;

/// <summary>
/// Represents a single cell in a reports body or header table.
/// </summary>
public interface IReportCell
{
    /// <summary>
    /// Gets the entity identifier the cell refers to if any.
    /// </summary>
    IEntityIdentifier? EntityIdentifier { get; }

    /// <summary>
    /// Gets the type of the cell.
    /// </summary>
    ReportCellType CellType { get; }

    /// <summary>
    /// Gets a value indicating whether the cell may span multiple columns in it's row if there are more cells in the row.
    /// </summary>
    bool SpanSubsequentCells { get; }

    /// <summary>
    /// Gets the content of the cell.
    /// </summary>
    object? Content { get; }

    /// <summary>
    /// Gets the description for the cell content which should be shown as a tool-tip.
    /// </summary>
    string? ToolTip { get; }

    /// <summary>
    /// Gets the value of the cell when the value should not be shown in display.
    /// </summary>
    object? Value { get; }

    /// <summary>
    /// Gets the style to apply to the cell.
    /// </summary>
    ReportCellStyle CellStyle { get; }

    /// <summary>
    /// Gets the alignment of the cell.
    /// </summary>
    ReportCellAlignment CellAlignment { get; }

    /// <summary>
    /// Gets a value indicating whether the contents is based on entity data.
    /// </summary>
    bool IsBasedOnEntityData { get; }

    /// <summary>
    /// Gets a value indicating whether the cell is on the 1. row of the header.
    /// </summary>
    bool IsOnFirstLevelHeaderRow { get; }
}
