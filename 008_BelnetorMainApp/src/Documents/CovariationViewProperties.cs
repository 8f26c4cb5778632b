/*
 * View model for a whole covariation analysis. It owns the channel collections and reports its
 * property changes to the hosting document. The constructor stores services and registers the Help
 * command handler. The parts that need the document are built only in Initialize: the fill-down
 * handler, the channel helper and the change listener. Initialize must run before any property of
 * this object changes, because OnPropertyChanged calls m_document without a null check. When the
 * helper reports channel updates, OnChannelsUpdated reloads this object from the latest
 * calculation result and refreshes the relative-channel choices.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties.Analyses.Covariation;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CovariationViewProperties : CovariationProperties, IAnalysisViewModel, ICommandTarget
    {
        public ObservableCollection<CovariationChannelViewProperties> Channels { get; } = new ObservableCollection<CovariationChannelViewProperties>();

        public ObservableCollection<CovariationChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<CovariationChannelViewProperties>();

        public CovariationViewProperties(IConverter converter, IRecordFactory recordFactory, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            // The Help command opens the topic "covariationanalysis".
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("covariationanalysis"));
            State = state;
        }

        public FillDownHandler<CovariationChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_document = document;
            m_analysisId = analysisId;

            // This cast requires the document to also implement IUndoTransactionTarget; otherwise
            // it throws InvalidCastException.
            FillDownHandler = new FillDownHandler<CovariationChannelViewProperties>((IUndoTransactionTarget)m_document);

            // The helper receives both channel collections, a factory for new channel rows, and
            // OnChannelsUpdated as its update callback.
            Helper = new AnalysisViewHelperInstance<CovariationChannelViewProperties>(m_document, m_converter, m_recordFactory, Channels, VisibleChannels, m_analysisId, () => new CovariationChannelViewProperties(), OnChannelsUpdated);

            // Forwards changes reported by the listener to the document, together with their path
            // and the items in that path.
            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) => m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null));

            // This is set last, so the flag turns true only after the helper and listener exist.
            // Its own change is also reported to the document through OnPropertyChanged.
            IsInitializedWithData = true;
        }

        public bool IsBusyDuringCalculate => false;

        private bool m_isInitializedWithData;

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        private Guid m_analysisId;

        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Every property change on this object, including inherited ones, is reported to the
            // document under this analysis id.
            m_document.PropertiesChanged(m_analysisId, this, args.PropertyName);
        }

        public AnalysisViewHelperInstance<CovariationChannelViewProperties> Helper { get; private set; }

        private IManuscriptDataViewModel m_document;

        private void OnChannelsUpdated()
        {
            var result = m_document.GetCalculationResult(m_analysisId);
            // Skips the update when there is no calculation result yet or it has no analysis
            // properties. Otherwise the result's properties are loaded into this object before the
            // relative channels are refreshed.
            if (result?.AnalysisProperties == null)
                return;
            ((ManuscriptPropertiesBase)result.AnalysisProperties).LoadRecord(this, m_converter);

            var relativeChannelCollector = m_document.GetInputListCalculationResult(m_analysisId);
            RelativeChannelHelper.SetRelativeChannels(relativeChannelCollector, Channels, false);
        }
                
        /// <summary>
        /// Holds the Help handler registered in the constructor. The three ICommandTarget members
        /// below delegate to it.
        /// </summary>
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        void ICommandTarget.PreviewExecute(System.Windows.Input.ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);

        void ICommandTarget.Execute(System.Windows.Input.ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);

        void ICommandTarget.CanExecute(System.Windows.Input.CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);
    }
}
