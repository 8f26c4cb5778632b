/*
 * One table row, holding its cells as an ordered, get-only Channels collection of
 * TableCellProperties.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;
    using ZallaRen.AnalyticsProperties.Analyses.Binder;

    public class TableRowProperties : OrderedChannelPropertiesBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<TableCellProperties> Channels { get; } = new ObservableCollection<TableCellProperties>();
    }
}
