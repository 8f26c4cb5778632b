/*
 * Holds the table columns as an observable collection of TableColumnProperties, created once and
 * exposed without a setter.
 */
#nullable enable

using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class ColumnsProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<TableColumnProperties> Channels { get; } = new ObservableCollection<TableColumnProperties>();
    }
}
