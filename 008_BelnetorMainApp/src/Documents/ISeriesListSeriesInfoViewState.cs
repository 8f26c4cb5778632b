using System.Collections.Generic;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Contains the state of the column layout of the series info column
/// in the series list channels
/// </summary>
public interface ISeriesListSeriesInfoViewState
{
    /// <summary>
    /// The width of the column by name
    /// </summary>
    IDictionary<string, double> ColumnWidth { get; }

    /// <summary>
    /// The zero-based index of the columns by name
    /// </summary>
    IList<string> ColumnState { get; }
}
