/*
 * Root view model for a statistics analysis, holding the visible channel rows. Initialize must run
 * before use: it stores the analysis id and document, builds the fill-down and channel helpers,
 * and starts forwarding every property change under this object to the document. When the helper
 * reports updated channels, the properties stored with the calculation result are loaded back into
 * this object.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Statistics;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class StatisticsViewProperties : StatisticsProperties, IAnalysisViewModel, IDataErrorInfo, ICommandTarget
    {
        private readonly IConverter m_converter;
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        public ObservableCollection<StatisticsChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<StatisticsChannelViewProperties>();
        private System.Guid m_analysisId;
        private AnalysisViewHelperInstance<StatisticsChannelViewProperties> m_analysisViewHelper;

        public StatisticsViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            // The Help command opens the statistics analysis topic; the ICommandTarget methods
            // below delegate to this helper.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("statisticsanalysis"));
            State = state;
        }

        public FillDownHandler<StatisticsChannelViewProperties> FillDownHandler { get; private set; }
        public IViewPropertiesState State { get; }

        void IAnalysisViewModel.Initialize(System.Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document;

            // FillDownHandler stays null until this point.
            FillDownHandler = new FillDownHandler<StatisticsChannelViewProperties>(m_document);

            // The helper is given OnChannelsUpdated, which reads m_document, so the document must
            // already be stored above.
            m_analysisViewHelper = new AnalysisViewHelperInstance<StatisticsChannelViewProperties>(
                m_document,
                m_converter,
                VisibleChannels,
                m_analysisId,
                () => new StatisticsChannelViewProperties(),
                OnChannelsUpdated);

            // Each change is reported to the document under this analysis id together with its
            // path, items and source; the last two arguments are passed as null.
            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
                m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null));

            // Set last, so the flag turns true only once the helpers and the listener are in
            // place.
            IsInitializedWithData = true;
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        private void OnChannelsUpdated()
        {
            // A missing result, or a result without analysis properties, leaves this object as it
            // is.
            var result = m_document.GetCalculationResult(m_analysisId);
            result?.AnalysisProperties?.LoadRecord(this, m_converter);
        }

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.PreviewExecute(e);
        }

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.Execute(e);
        }

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
        {
            m_routedCommandHelper.CanExecute(e);
        }

        /// <summary>
        /// There is no field-level validation at this level; every name yields an empty string.
        /// </summary>
        public string this[string columnName] => string.Empty;
        public string Error => string.Empty;
    }
}
