using System.Collections.Generic;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Persisted state of the search view.
    /// </summary>
    public interface ISearchActivityViewState
    {
        /// <summary>
        /// Get the column widths.
        /// </summary>
        IDictionary<string, double> ColumnWidth { get; }

        /// <summary>
        /// Gets the state of the column.
        /// </summary>
        /// <value>The state of the column.</value>
        IList<string> ColumnState { get; }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <value>The state of the group.</value>
        IDictionary<string, bool> GroupState { get; }

        /// <summary>
        /// Gets the version in which the column arrangement has changed.
        /// </summary>
        int Version { get; set; }
    }
}
