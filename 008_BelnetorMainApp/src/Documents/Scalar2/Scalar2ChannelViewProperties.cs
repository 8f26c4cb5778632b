/*
 * Adapts the inherited channel properties to the list and standard-channel view interfaces and
 * adds view-only state. Each explicit interface member forwards straight to the inherited member,
 * so reads and writes through the interface and through the class share one stored value. IsUsed
 * and HasInputError raise change notification, MetaAttributes does not, and ListChannels holds
 * child channels.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.ObjectModel;

namespace Belnetor.MainApp.Documents.Scalar2
{
    public sealed class Scalar2ChannelViewProperties : Scalar2ChannelProperties, IStandardChannelView, IListChannel
    {
        private bool m_hasInputError;
        private bool m_isUsed;

        bool IListChannel.IsList { get => base.IsList; set => base.IsList = value; }

        string IListChannel.ListId { get => base.ListId; set => base.ListId = value; }

        bool IListChannel.IsExpanded { get => base.IsExpanded; set => base.IsExpanded = value; }

        bool IListChannel.IsCustom { get => base.IsCustom; set => base.IsCustom = value; }

        bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

        string IListChannel.SortString { get => base.SortString; set => base.SortString = value; }

        string IStandardChannelView.AnalysisChannelId { get => base.AnalysisChannelId; set => base.AnalysisChannelId = value; }

        string IStandardChannelView.Description { get => base.Description; set => base.Description = value; }

        public bool IsUsed
        {
            get => m_isUsed;
            // UpdateProperty raises notification for IsUsed, so bindings follow usage changes.
            set => UpdateProperty(ref m_isUsed, value, nameof(IsUsed));
        }

        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value, nameof(HasInputError));
        }

        /// <summary>
        /// Plain auto-property: replacing the collection raises no change notification.
        /// </summary>
        public MetaAttributeCollection MetaAttributes { get; set; }

        /// <summary>
        /// Created once and getter-only, so anyone holding the reference keeps seeing the same
        /// collection as children are added or removed.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();
    }
}
