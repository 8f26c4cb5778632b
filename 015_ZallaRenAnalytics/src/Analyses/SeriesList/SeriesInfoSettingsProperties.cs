/*
 * Holds document-level settings for the series info view: whether they are used, which column
 * sorting uses and in which direction, and the list of columns.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public sealed class SeriesInfoSettingsProperties : PropertyChangedBase
    {
        /// <summary>
        /// Read-only and exposed without a setter, so anything bound to Columns always sees the
        /// same collection instance.
        /// </summary>
        private readonly ObservableCollection<SeriesInfoColumnProperties> m_columns = new ObservableCollection<SeriesInfoColumnProperties>();

        private bool m_isEnabled;
        /// <summary>
        /// Starts as an empty string, and the next field starts at -1; these are the same values
        /// the attributes below declare as defaults.
        /// </summary>
        private string m_sortByColumn = string.Empty;
        private int m_sortDirection = -1;

        [ManuscriptProperty("Use document for series info settings", Default = false)]
        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
            set
            {
                UpdateProperty(ref m_isEnabled, value);
            }
        }

        [ManuscriptProperty("Sort series info by specific column", Default = "")]
        public string SortByColumn
        {
            get
            {
                return m_sortByColumn;
            }
            set
            {
                UpdateProperty(ref m_sortByColumn, value);
            }
        }

        /// <summary>
        /// Stored as a plain int with no range check, so any value passed in is kept.
        /// </summary>
        [ManuscriptProperty("Sort direction for series info", Default = -1)]
        public int SortDirection
        {
            get
            {
                return m_sortDirection;
            }
            set
            {
                UpdateProperty(ref m_sortDirection, value);
            }
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesInfoColumnProperties> Columns
        {
            get
            {
                return m_columns;
            }
        }
    }
}
