/*
 * Holds the per-channel settings of a correlation analysis for the view and lets the user pick
 * another channel to correlate with. Selecting an entry writes its AnalysisChannelId into
 * CorrelationChannelId, but this class does not map a stored id back to a selection;
 * SelectedRelativeChannelId simply reads the stored id. Candidate channels gain a leading None
 * entry, and no input errors are reported.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Correlation;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CorrelationChannelViewProperties :
        CorrelationChannelProperties,
        IDataErrorInfo,
        IListChannel,
        IStandardChannelView,
        IChannelWithRelativeChannels<CorrelationChannelViewProperties>
    {
        public CorrelationChannelViewProperties()
        {
            // The None entry has a null Value, so selecting it clears CorrelationChannelId.
            Observe(nameof(SelectedRelativeChannel), () => CorrelationChannelId = SelectedRelativeChannel?.Value?.AnalysisChannelId);
        }

        /// <summary>
        /// Set by channel lists as a metadata property
        /// </summary>
        [MetaProperty("Frequency")]
        public string? Frequency
        {
            get => m_frequency;
            set => UpdateProperty(ref m_frequency, value);
        }

        /// <summary>
        /// Plain auto-property with no change notification, unlike Description and Frequency.
        /// </summary>
        public string? AnalysisChannelId { get; set; }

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

        /// <summary>
        /// Validation always succeeds: every column and the object-level Error return empty
        /// strings.
        /// </summary>
        public string this[string columnName] => string.Empty;

        public string Error => string.Empty;


        /// <summary>
        /// Built per instance with a null value and the label None, so it stands for no correlation
        /// channel.
        /// </summary>
        private readonly ImmutableValueDescription<CorrelationChannelViewProperties> 
            m_noneImmutableValueDescription = new ImmutableValueDescription<CorrelationChannelViewProperties>(null, "None");

        public IEnumerable<ImmutableValueDescription<CorrelationChannelViewProperties>> Setup(IEnumerable<ImmutableValueDescription<CorrelationChannelViewProperties>> relativeChannels)
        {
            // Places None first, ahead of the given channels; the input sequence itself is not
            // changed.
            return relativeChannels.Prepend(m_noneImmutableValueDescription);
        }

        public IReadOnlyList<ImmutableValueDescription<CorrelationChannelViewProperties>>? RelativeChannels
        {
            get => m_relativeChannels;
            set => UpdateProperty(ref m_relativeChannels, value);
        }

        public ImmutableValueDescription<CorrelationChannelViewProperties>? SelectedRelativeChannel
        {
            get => m_selectedRelativeChannel;
            set => UpdateProperty(ref m_selectedRelativeChannel, value);
        }

        /// <summary>
        /// Reads the stored id directly, so it stays set even when no entry in RelativeChannels
        /// matches it.
        /// </summary>
        public string? SelectedRelativeChannelId => CorrelationChannelId;

        /// <summary>
        /// The IListChannel members forward to the inherited list settings unchanged.
        /// </summary>
        bool IListChannel.IsList
        {
            get => IsList;
            set => IsList = value;
        }

        /// <summary>
        /// The Id for the list this channel participates in
        /// </summary>
        string? IListChannel.ListId
        {
            get => ListId;
            set => ListId = value;
        }

        bool IListChannel.IsExpanded
        {
            get => IsExpanded;
            set => IsExpanded = value;
        }

        bool IListChannel.IsCustom
        {
            get => IsCustom;
            set => IsCustom = value;
        }

        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;
        string IListChannel.SortString
        {
            get => SortString;
            set => SortString = value;
        }
        /// <summary>
        /// Created once with the object and exposed read-only, so callers change its contents
        /// rather than replacing it.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        private string m_description;
        private bool m_hasInputError;
        private string? m_frequency;
        private ImmutableValueDescription<CorrelationChannelViewProperties>? m_selectedRelativeChannel;
        private IReadOnlyList<ImmutableValueDescription<CorrelationChannelViewProperties>>? m_relativeChannels;
    }
}
