/*
 * One table row group, holding its rows as an ordered, get-only Channels collection. It sits
 * between TableProperties and TableRowProperties.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;
    using ZallaRen.FileStorage;
    using ZallaRen.Utilities;

    public class TableRowGroupProperties : OrderedChannelPropertiesBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<TableRowProperties> Channels { get; } = new ObservableCollection<TableRowProperties>();
    }
}
