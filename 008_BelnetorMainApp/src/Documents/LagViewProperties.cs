/*
 * Serves as the view model for a lag analysis and keeps the visible lag channels in one observable
 * collection. Construction takes in the collaborators and wires the Help command. Initialize then
 * binds the model to a manuscript document and builds the fill-down and channel helpers that
 * depend on that document. Routed commands received through ICommandTarget go to one internal
 * helper.
 */
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed class LagViewProperties : LagProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IConverter m_converter;
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;

        public ObservableCollection<LagChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<LagChannelViewProperties>();

        public LagViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            // Help is the only routed command registered here; it opens the "laganalysis" topic.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => { showHelp.Show("laganalysis"); });
            State = state;
        }

        private Guid m_analysisId;
        /// <summary>
        /// Must run before FillDownHandler and Helper are used, since both stay null until it runs.
        /// A null document throws right after m_analysisId has been stored.
        /// </summary>
        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel manuscriptViewModel, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = manuscriptViewModel ?? throw new ArgumentNullException(nameof(manuscriptViewModel));
            FillDownHandler = new FillDownHandler<LagChannelViewProperties>(m_document);
            // The factory lambda creates a fresh channel view for each channel. No callback is
            // passed for channel updates, unlike the calculated-series analysis.
            Helper = new AnalysisViewHelperInstance<LagChannelViewProperties>(m_document, m_converter,VisibleChannels, m_analysisId, () => new LagChannelViewProperties(), null);
            // Set last, so code that reacts to this flag finds Helper and FillDownHandler already
            // built.
            IsInitializedWithData = true;
        }

        public FillDownHandler<LagChannelViewProperties> FillDownHandler { get; private set; }
        public IViewPropertiesState State {get;}
        /// <summary>
        /// Always false, whereas the calculated-series view model reports true.
        /// </summary>
        public bool IsBusyDuringCalculate { get { return false; } }

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value, nameof(IsInitializedWithData)); }
        }

        public AnalysisViewModelCapabilities Capabilities { get { return AnalysisViewModelCapabilities.None; } }
        public AnalysisViewHelperInstance<LagChannelViewProperties> Helper { get; private set; }

        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        /// <summary>
        /// The three command-target members pass routed events to m_routedCommandHelper, which
        /// holds the Help handler.
        /// </summary>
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
    }
}
