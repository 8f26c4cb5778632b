using System.Collections.Generic;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Stores the width of the columns in views with lists of series names/properties with ids
/// </summary>
public interface IViewPropertiesState
{
    /// <summary>
    /// Both maps store widths by string key, and each is independent of the other.
    /// </summary>
    IDictionary<string, double> ColumnWidth { get; }
    IDictionary<string, double> ColumnWidth2 { get;}
}
