/*
 * Holds the view state for a unit root test analysis. The constructor registers the Help command
 * and stores the view state. The explicit IAnalysisViewModel.Initialize call later binds the
 * object to a document and builds the fill-down handler and the helper that fills VisibleChannels
 * with new channel objects. Routed commands reaching this object through ICommandTarget all go to
 * one RoutedCommandHelper, so only the Help handler registered in the constructor responds.
 * FillDownHandler and Helper stay null until Initialize runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;

namespace Belnetor.MainApp.Documents
{
    public sealed class UnitRootTestViewProperties : UnitRootTestProperties, IAnalysisViewModel, ICommandTarget
    {
        public ObservableCollection<UnitRootTestChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<UnitRootTestChannelViewProperties>();
        private readonly IConverter m_converter;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        private Guid m_analysisId;

        public UnitRootTestViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            // showHelp is captured by the lambda and used only when Help executes, always with the
            // same fixed topic key.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("unitroottestanalysis"));
            State = state;
        }

        public bool IsBusyDuringCalculate
        {
            get
            {
                // This analysis never reports itself busy while calculating.
                return false;
            }
        }

        public bool IsInitializedWithData
        {
            get
            {
                return m_isInitializedWithData;
            }
            private set
            {
                this.UpdateProperty(ref m_isInitializedWithData, value);
            }
        }

        public FillDownHandler<UnitRootTestChannelViewProperties> FillDownHandler { get; private set; }

        public IViewPropertiesState State { get; }

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel documentViewModel, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            // The analysis id is stored before this null check, so a null document leaves
            // m_analysisId changed but nothing else built.
            m_document = documentViewModel ?? throw new ArgumentNullException("documentViewModel");
            FillDownHandler = new FillDownHandler<UnitRootTestChannelViewProperties>(m_document);
            Helper = new AnalysisViewHelperInstance<UnitRootTestChannelViewProperties>(m_document, m_converter, VisibleChannels, m_analysisId, () => new UnitRootTestChannelViewProperties(), null);
            // Set last, so a listener reacting to this change finds FillDownHandler and Helper
            // already assigned.
            IsInitializedWithData = true;
        }

        public AnalysisViewModelCapabilities Capabilities
        {
            // No optional capabilities are advertised for this analysis.
            get { return AnalysisViewModelCapabilities.None; }
        }

        public AnalysisViewHelperInstance<UnitRootTestChannelViewProperties> Helper { get; private set; }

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
