/*
 * Serves as the view model for a whole correlation analysis and connects the document, fill-down
 * handling and the channel helper once Initialize runs. Every property change goes straight to the
 * document, with no undo scope and no variable lookup. When the helper reports updated channels,
 * the analysis settings are reloaded from the last calculation result. The ordinal flag is then
 * worked out again from channel frequencies, and the relative channel choices are rebuilt.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Correlation;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CorrelationViewProperties :
        CorrelationProperties,
        IAnalysisViewModel,
        ICommandTarget
    {
        public CorrelationViewProperties(IConverter converter, IRecordFactory recordFactory, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            // Help commands routed to this target open the correlation analysis topic.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("correlationanalysis"));
            State = state;
        }

        public FillDownHandler<CorrelationChannelViewProperties>? FillDownHandler { get; private set; }
        public IViewPropertiesState State { get; }

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_document = document;
            m_analysisId = analysisId;

            FillDownHandler = new FillDownHandler<CorrelationChannelViewProperties>(m_document);

            // OnChannelsUpdated is the helper's callback and relies on m_document, which is
            // assigned just above.
            Helper = new AnalysisViewHelperInstance<CorrelationChannelViewProperties>(m_document, m_converter, m_recordFactory,
                                                                                      Channels, this.VisibleChannels, analysisId, () => new CorrelationChannelViewProperties(),
                                                                                      OnChannelsUpdated);
            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null);
            });
            // Set only after the helper and listener exist.
            IsInitializedWithData = true;
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }
        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        private void OnChannelsUpdated()
        {
            FullReadOnlyCalculationResult? calculationResult = m_document.GetCalculationResult(m_analysisId);
            // Returns early when no result or no stored analysis properties are available yet,
            // which leaves IsOrdinal unchanged.
            if (calculationResult?.AnalysisProperties == null)
                return;

            // Loads the calculated properties into this object before the flag and the relative
            // channels are worked out.
            calculationResult.AnalysisProperties.LoadRecord(this, m_converter);

            // Channels with no Frequency are skipped; if none has one, All over the empty set
            // gives true. For example, two channels with an ordinal frequency and one with null
            // give true, while any non-ordinal frequency gives false.
            IsOrdinal = Channels.Where(c => c.Frequency != null).All(c => WellKnownAttributeNames.IsOrdinal(c.Frequency!));

            // Rebuilds each channel's relative choices from the input list result, after the
            // settings are loaded.
            RelativeChannelHelper.SetRelativeChannels(m_document.GetInputListCalculationResult(m_analysisId), Channels, false);
        }

        /// <summary>
        /// Set again on each channel refresh that finds a result; the public setter also allows
        /// outside changes between refreshes.
        /// </summary>
        public bool IsOrdinal
        {
            get => m_isOrdinal;
            set => UpdateProperty(ref m_isOrdinal, value);
        }

        public AnalysisViewHelperInstance<CorrelationChannelViewProperties> Helper { get; private set; }
        public ObservableCollection<CorrelationChannelViewProperties> Channels { get; } = new ObservableCollection<CorrelationChannelViewProperties>();
        public ObservableCollection<CorrelationChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<CorrelationChannelViewProperties>();

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private IManuscriptDataViewModel? m_document;
        private bool m_isInitializedWithData;
        private Guid m_analysisId;
        private bool m_isOrdinal;
    }
}
