/*
 * Serves as the view model for a whole arithmetic analysis. It wires the document, a fill-down
 * handler and a channel helper together, forwards every property change to the document, and
 * refreshes channels from the last calculation result. Initialize must run before
 * OnChannelsUpdated or the property listener fires, because both use the document and analysis id
 * stored there. The analysis-level missing input mode is pushed down to every channel so each
 * row's validation sees it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Documents
{
    public sealed class ArithmeticViewProperties :
        ArithmeticProperties,
        IAnalysisViewModel,
        ICommandTarget
    {
        public ArithmeticViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state, IRecordFactory recordFactory)
        {
            m_converter = converter;
            State = state;
            m_recordFactory = recordFactory;

            // Help commands routed to this target open the arithmetic analysis topic.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("arithmeticanalysis"));

            // Whenever the analysis-level mode changes, every current channel receives the same
            // value.
            Observe(nameof(SelectedMissingInputMode), () =>
            {
                Channels.ForEach(x => x.SelectedMissingInputMode = SelectedMissingInputMode);
            });
        }
        public FillDownHandler<ArithmeticChannelViewProperties>? FillDownHandler { get; private set; }
        public IViewPropertiesState State { get; }

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_document = document;
            m_analysisId = analysisId;

            FillDownHandler = new FillDownHandler<ArithmeticChannelViewProperties>(m_document);

            // The helper gets a factory for new channel rows and OnChannelsUpdated as its
            // callback.
            Helper = new AnalysisViewHelperInstance<ArithmeticChannelViewProperties>(m_document, m_converter, m_recordFactory, Channels,
                                                                                     VisibleChannels, m_analysisId,
                                                                                     () => new ArithmeticChannelViewProperties(), OnChannelsUpdated);

            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                // Each change is reported inside an undo scope from the document; when the scope
                // is null the change is still reported, but nothing is committed.
                using (var undo = m_document.MaybeClearSourcePropertyFor(m_analysisId, path, source, propertyName))
                {
                    // Helper.VariableLookup is read when a change arrives, so Helper must already
                    // be set, which the order of steps in Initialize ensures.
                    m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, Helper.VariableLookup);

                    undo?.Commit();
                }
            });

            // Set last, after the document, helper and listener are all in place.
            IsInitializedWithData = true;
        }
        private void OnChannelsUpdated()
        {
            SetUsableChannelSeriesOperands(m_document.GetCalculationResult(m_analysisId));
        }

        private void SetUsableChannelSeriesOperands(ReadOnlyCalculationResult? calculationResult)
        {
            // Does nothing when there is no result yet or when its settings are not arithmetic
            // properties.
            if (!(calculationResult?.InternalSettings is ArithmeticProperties settings))
                return;

            RelativeChannelHelper.SetRelativeChannels(m_document.GetInputListCalculationResult(m_analysisId), Channels, false);

            // Copies the calculated analysis settings onto this object after the operand channel
            // lists are refreshed.
            ManuscriptUtilities.ApplyProperties2<ArithmeticProperties>(settings, this, ManuscriptPropertiesBase.DefaultRecordFactory, null);

            // Pushes the mode again, so channels present now carry it even when the mode value did
            // not change during the apply.
            Channels.ForEach(x => x.SelectedMissingInputMode = SelectedMissingInputMode);
        }
        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }
        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;
        public AnalysisViewHelperInstance<ArithmeticChannelViewProperties> Helper { get; private set; }
        public ObservableCollection<ArithmeticChannelViewProperties> Channels { get; } = new ObservableCollection<ArithmeticChannelViewProperties>();
        public ObservableCollection<ArithmeticChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<ArithmeticChannelViewProperties>();

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private bool m_isInitializedWithData;
        private Guid m_analysisId;
        private IManuscriptDataViewModel? m_document;
    }
}
