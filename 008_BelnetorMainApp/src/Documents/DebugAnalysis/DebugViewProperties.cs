/*
 * View model for the debug analysis view that adds three collapse toggles and channel collections
 * to DebugProperties. Initialize must be called first: it stores the analysis id and document and
 * builds the helper. The helper gets both channel collections, a factory for new channel view
 * properties, and OnChannelsUpdated. On each channel update, that callback reads this analysis's
 * calculation result from the document and applies its internal settings onto this object when
 * they are DebugProperties.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents.DebugAnalysis
{
    public class DebugViewProperties : DebugProperties, IAnalysisViewModel
    {
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private Guid m_analysisId;
        private IManuscriptDataViewModel m_document;
        /// <summary>
        /// All three sections start collapsed; the commands flip them.
        /// </summary>
        private bool m_isMetaCollapsed = true;
        private bool m_isLabelsCollapsed = true;
        private bool m_isListMetaCollapsed = true;

        public ObservableCollection<DebugChannelViewProperties> Channels { get; } = new ObservableCollection<DebugChannelViewProperties>();

        public ObservableCollection<DebugChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<DebugChannelViewProperties>();

        public DebugViewProperties(IConverter converter, IRecordFactory recordFactory)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;

            //// Create the commands.
            ChangeMetaCollapsedCommand = new DelegateCommand(ExecuteChangeMetaCollapsed);
            ChangeLabelsCollapsedCommand = new DelegateCommand(() => IsLabelsCollapsed = !IsLabelsCollapsed);
            ChangeListMetaCollapsedCommand = new DelegateCommand(ExecuteChangeListMetaCollapsed);

        }

        /// <summary>
        /// Always false; this view never reports itself busy while calculating.
        /// </summary>
        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData { get; private set; }

        public bool IsMetaCollapsed
        {
            get => this.m_isMetaCollapsed;
            set => UpdateProperty(ref m_isMetaCollapsed, value);
        }

        public bool IsLabelsCollapsed
        {
            get => this.m_isLabelsCollapsed;
            set => UpdateProperty(ref m_isLabelsCollapsed, value);
        }

        public bool IsListMetaCollapsed
        {
            get => this.m_isListMetaCollapsed;
            set => UpdateProperty(ref m_isListMetaCollapsed, value);
        }

        public ICommand ChangeMetaCollapsedCommand { get; }

        public ICommand ChangeLabelsCollapsedCommand { get; }

        public ICommand ChangeListMetaCollapsedCommand { get; }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        public AnalysisViewHelperInstance<DebugChannelViewProperties> Helper { get; private set; }

        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            // A null document throws before Helper is created, so IsInitializedWithData stays
            // false.
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            // The helper fills Channels and VisibleChannels using the factory lambda and calls
            // OnChannelsUpdated when the channels change.
            Helper = new AnalysisViewHelperInstance<DebugChannelViewProperties>(
                m_document,
                m_converter,
                m_recordFactory,
                Channels,
                VisibleChannels,
                m_analysisId,
                () => new DebugChannelViewProperties(),
                OnChannelsUpdated);

            IsInitializedWithData = true;
        }

        private void OnChannelsUpdated()
        {
            // Uses the analysis id and document stored by Initialize, so the callback depends on
            // Initialize having run.
            var result = m_document.GetCalculationResult(m_analysisId);
            // Returns when there is no result or no AnalysisProperties. Settings of any type other
            // than DebugProperties are ignored below.
            if (result?.AnalysisProperties == null) return;
            var properties = result.InternalSettings as DebugProperties;
            if (properties != null)
            {
                // Copies the calculated debug settings onto this view model through the record
                // factory.
                ManuscriptUtilities.ApplyProperties2(properties, this, m_recordFactory);
            }
        }

        public void ExecuteChangeMetaCollapsed() => IsMetaCollapsed = !IsMetaCollapsed;
        public void ExecuteChangeListMetaCollapsed() => IsListMetaCollapsed = !IsListMetaCollapsed;
    }
}
