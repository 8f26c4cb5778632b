/*
 * View model for one index builder channel, adding description, input-error flag, frequency and a
 * selectable relative channel to the inherited channel properties. Setters go through
 * UpdateProperty. Choosing a relative channel writes its channel id to WeightSeriesChannelId. The
 * channel keeps a parent IndexBuilderViewProperties, set by Initialize, and uses it to restore
 * list weights under undo when IsCustom is switched off. List state is exposed through
 * IListChannel, and member channels are held in ListChannels.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed class IndexBuilderChannelViewProperties : IndexBuilderChannelProperties, 
                                                            IStandardChannelView,
                                                            IListChannel,
                                                            IChannelWithRelativeChannels<IndexBuilderChannelViewProperties>
    {
        private string m_description;
        private bool m_hasInputError;
        private IndexBuilderViewProperties m_parent;
        private ImmutableValueDescription<IndexBuilderChannelViewProperties> m_selectedRelativeChannel;
        private IReadOnlyList<ImmutableValueDescription<IndexBuilderChannelViewProperties>> m_relativeChannels;
        private string m_frequency;

        /// <summary>
        /// WeightSeriesChannelId follows the selection: the selected value's AnalysisChannelId, or
        /// null when nothing is selected. SelectedRelativeChannelId reads that value back.
        /// </summary>
        public IndexBuilderChannelViewProperties()
        {
            Observe(nameof(SelectedRelativeChannel), () => WeightSeriesChannelId = SelectedRelativeChannel?.Value?.AnalysisChannelId);
        }

        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        public ObservableCollection<IListChannel> ListChannels { get; } = [];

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

        [MetaProperty("Frequency")]
        public string Frequency
        {
            get => m_frequency;
            set => UpdateProperty(ref m_frequency, value);
        }

        /// <summary>
        /// Returns the given relative channels unchanged.
        /// </summary>
        public IEnumerable<ImmutableValueDescription<IndexBuilderChannelViewProperties>> Setup(IEnumerable<ImmutableValueDescription<IndexBuilderChannelViewProperties>> relativeChannels)
        {
            return relativeChannels;
        }

        public IReadOnlyList<ImmutableValueDescription<IndexBuilderChannelViewProperties>> RelativeChannels
        {
            get => m_relativeChannels;
            set => UpdateProperty(ref m_relativeChannels, value);
        }

        public ImmutableValueDescription<IndexBuilderChannelViewProperties> SelectedRelativeChannel
        {
            get => m_selectedRelativeChannel;
            set => UpdateProperty(ref m_selectedRelativeChannel, value);
        }

        public string SelectedRelativeChannelId => WeightSeriesChannelId;
        

        /// <summary>
        /// Has to be called before IsCustom is cleared, because that path reads the parent's
        /// Document.
        /// </summary>
        internal void Initialize(IndexBuilderViewProperties parent)
        {
            m_parent = parent;
        }
        
        [MetaProperty("PrimName")]
        public string PrimName { get; set; }

        /// <summary>
        /// Clearing IsCustom resets this channel's weights to the list value and raises the
        /// notification inside one undo transaction, so both are undone together. The transaction
        /// is committed only if neither step throws.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(IsCustom) && !IsCustom)
            {
                using var transaction = new ManuscriptViewModelUndoTransaction(m_parent.Document, $"Change of {nameof(IsCustom)} for {nameof(IndexBuilderChannelViewProperties)}");
                m_parent.ResetCustomWeightsToListValue(this);
                base.OnPropertyChanged(args);
                transaction.Commit();
            }
            else
            {
                base.OnPropertyChanged(args);
            }
        }
        
        /// <summary>
        /// These explicit IListChannel members forward to the inherited properties;
        /// LoadPropertiesFromList is read-only through the interface.
        /// </summary>
        bool IListChannel.IsList { get => IsList; set => IsList=value; }

        string IListChannel.ListId { get => ListId; set => ListId=value; }

        bool IListChannel.IsExpanded { get => IsExpanded; set => IsExpanded=value; }

        bool IListChannel.IsCustom { get => IsCustom; set => IsCustom=value; }

        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string IListChannel.SortString { get => SortString; set => SortString=value; }
    }
}
