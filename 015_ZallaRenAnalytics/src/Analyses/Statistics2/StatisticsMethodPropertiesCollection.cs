/*
 * Holds the ObservableCollection of StatisticsMethodProperties entries that Statistics2Properties
 * exposes through its nested Methods property.
 */
namespace ZallaRen.Analytics.Analyses.Statistics2
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    using System.Collections.ObjectModel;

    public class StatisticsMethodPropertiesCollection : PropertyChangedBase
    {
        /// <summary>
        /// Getter-only, so this collection instance is never replaced; entries are added or removed
        /// in place.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<StatisticsMethodProperties> Properties { get; } = new ObservableCollection<StatisticsMethodProperties>();
    }
}
