using System.Collections.ObjectModel;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    ///<summary>
    /// TableRowProperties
    ///</summary>
    public class TableRowProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Channels
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<TableCellProperties> Channels { get; } = new ObservableCollection<TableCellProperties>();
    }
}
