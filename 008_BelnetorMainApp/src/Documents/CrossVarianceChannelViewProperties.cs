/*
 * Adds view-side state to a cross-variance channel: a description, an input-error flag, an
 * analysis channel id and a collection of nested list channels, each change raised through
 * UpdateProperty. The explicit IListChannel members forward straight to the inherited list
 * properties, so code that handles list channels generically reads and writes the same values the
 * base class holds.
 */
using System.Collections.ObjectModel;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossVariance;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CrossVarianceChannelViewProperties : CrossVarianceChannelProperties, IStandardChannelView, IListChannel
    {
        private bool m_hasInputError;
        private string m_description;

        public CrossVarianceChannelViewProperties()
        {
            // Starts false, and IListChannel exposes this flag only as read-only, so list-channel
            // code cannot turn it on through the interface.
            LoadPropertiesFromList = false;
        }

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        public bool HasInputError
        {
            get => m_hasInputError;

            set => UpdateProperty(ref m_hasInputError, value);
        }

        bool IListChannel.IsList { get => IsList; set => IsList = value; }
        string IListChannel.ListId { get => ListId; set => ListId = value; }
        bool IListChannel.IsExpanded { get => IsExpanded; set => IsExpanded = value; }
        bool IListChannel.IsCustom { get => IsCustom; set => IsCustom = value; }
        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;
        string IListChannel.SortString { get => SortString; set => SortString = value; }
    }
}
