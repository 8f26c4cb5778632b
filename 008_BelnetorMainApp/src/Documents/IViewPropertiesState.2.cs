/*
 * Persisted view state that holds two separate sets of column widths, each keyed by name.
 */
using System.Collections.Generic;

namespace Belnetor.MainApp.Documents
{
    public interface IViewPropertiesState
    {
        IDictionary<string, double> ColumnWidth { get; }
        IDictionary<string, double> ColumnWidth2 { get; }
    }
}
