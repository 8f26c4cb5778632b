/*
 * Holds the browser's splitter position and a map of column widths keyed by string.
 */
using System.Collections.Generic;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public interface ISeriesBrowserState
    {
        double SplitterPosition { get; set; }
        IDictionary<string, double> ColumnWidth { get; }
    }
}
