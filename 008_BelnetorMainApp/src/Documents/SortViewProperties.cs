/*
 * Hosts the editable settings of a sort analysis and its channel list. The constructor stores
 * services and maps the Help command; the interface Initialize then builds the fill-down and
 * channel helpers, forwards property changes to the document and marks the object ready. Whenever
 * the helper calls back, OnChannelsUpdated wires each channel to the document and sibling list,
 * reloads the stored settings and supplies the relative channel choices.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Sort;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class SortViewProperties : SortProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        private Guid m_analysisId;

        public ObservableCollection<SortChannelViewProperties> Channels { get; } =
            new ObservableCollection<SortChannelViewProperties>();

        public ObservableCollection<SortChannelViewProperties> VisibleChannels { get; } =
            new ObservableCollection<SortChannelViewProperties>();

        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        public SortViewProperties(IConverter converter, IRecordFactory recordFactory, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            State = state;

            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("sortanalysis"));
        }

        public IViewPropertiesState State { get; }
        public FillDownHandler<SortChannelViewProperties> FillDownHandler { get; private set; }

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document;

            FillDownHandler = new FillDownHandler<SortChannelViewProperties>(m_document);

            // The helper gets both channel lists, a factory for new channels and OnChannelsUpdated
            // as its callback.
            Helper = new AnalysisViewHelperInstance<SortChannelViewProperties>(
                m_document, m_converter, m_recordFactory, Channels, VisibleChannels, m_analysisId, () => new SortChannelViewProperties(), OnChannelsUpdated);

            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) => m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName));

            // Set last, once the helpers and listener exist.
            IsInitializedWithData = true;
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        public AnalysisViewHelperInstance<SortChannelViewProperties> Helper { get; private set; }

        private void OnChannelsUpdated()
        {
            // Channels are wired first so that validation and undo transactions run by later
            // property writes find the document and sibling list.
            foreach (var channel in Channels)
            {
                channel.Initialize(m_document, Channels);
            }
            // With no calculation result or no stored properties, nothing is loaded and current
            // values stay.
            m_document.GetCalculationResult(m_analysisId)?.AnalysisProperties?.LoadRecord<SortViewProperties>(this, m_converter);
            // Supplies the channels' relative channel choices from the document's input list
            // result.
            RelativeChannelHelper.SetRelativeChannels(m_document.GetInputListCalculationResult(m_analysisId), Channels, true);
        }

        /// <summary>
        /// The command target members delegate to the helper that holds the Help mapping.
        /// </summary>
        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);
    }
}
