/*
 * Holds an initially empty, change-notifying list of table column properties, marked with the
 * channels attribute.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;

    using ZallaRen.Analytics.Document;

    public class ColumnsProperties : Utilities.PropertyChangedBase
    {
        /// <summary>
        /// Get-only, so the list itself is never replaced; columns are added or removed in place.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<TableColumnProperties> Channels { get; } =
            new ObservableCollection<TableColumnProperties>();
    }
}
