using System.Collections.ObjectModel;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    ///<summary>
    /// TableRowGroupProperties
    ///</summary>
    public class TableRowGroupProperties : OrderedChannelPropertiesBase
    {

        /// <summary>
        /// Channels
        /// </summary>
        [ManuscriptChannelsProperty]
        // ReSharper disable once EventNeverSubscribedTo.Global
        public ObservableCollection<TableRowProperties> Channels { get; } =new ObservableCollection<TableRowProperties>();

    }
}
