using System.Collections.Generic;

namespace Belnetor.MainApp.Documents
{
    public interface ISeriesListSeriesInfoViewState
    {
        /// <summary>
        /// This is the width of each of the columns in the series list tree
        /// The string is the name of the bound property
        /// </summary>
        IDictionary<string, double> ColumnWidth
        {
            // Keys are bound property names; values are widths in device-independent units.
            get;
        }

        /// <summary>
        /// This is an ordered list of column names
        /// This is used to sore the state of the columns i.e the position
        /// of the columns a well as the visibility.
        /// </summary>
        IList<string> ColumnState
        {
            // The list order gives column position.
            get;
        }
    }
}
