/*
 * Adapts the inherited transpose channel properties to the list and standard-channel view
 * interfaces. The list members forward to the inherited ones, while AnalysisChannelId, Description
 * and HasInputError are plain auto-properties that raise no change notification.
 */
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.ObjectModel;

namespace Belnetor.MainApp.Documents.Transpose
{
    public sealed class TransposeChannelViewProperties : TransposeChannelProperties, IStandardChannelView, IListChannel
    {
        bool IListChannel.IsList { get => base.IsList; set => base.IsList = value; }

        string IListChannel.ListId { get => base.ListId; set => base.ListId = value; }

        bool IListChannel.IsExpanded { get => base.IsExpanded; set => base.IsExpanded = value; }

        bool IListChannel.IsCustom { get => base.IsCustom; set => base.IsCustom = value; }

        bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

        string IListChannel.SortString { get => base.SortString; set => base.SortString = value; }

        public string AnalysisChannelId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Setting this raises no change notification, so a bound view won't see it change.
        /// </summary>
        public bool HasInputError { get; set; }

        /// <summary>
        /// Created once; the transpose view model casts each entry to
        /// TransposeChannelViewProperties when it cascades inclusion from a list to its children.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();
    }
}
