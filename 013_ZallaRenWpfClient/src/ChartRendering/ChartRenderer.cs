using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.ChartRendering
{
    /// <summary>
    /// Gives, for an analysis of the document whose container resolves it, a view model of its own
    /// in background render mode, so that the chart can be rendered at another size than the one on
    /// screen. The view model is made as the document makes one: resolved under the analysis' name
    /// and initialized on the document's manuscript.
    /// </summary>
    public sealed class ChartRenderer
    {
        public ChartRenderer(IResolver resolver, IManuscriptViewModel manuscript)
        {
            m_resolver = resolver;
            m_manuscript = manuscript;
        }

        public Guid AnalysisId
        {
            get => m_analysisId;
            set
            {
                m_analysisId = value;
                m_viewModel = null;
            }
        }

        public IPresentationViewModel ViewModel => m_viewModel ??= CreateViewModel();

        /// <summary>
        /// The size in pixels at which the document's chart is shown now; 0 by 0 when the shown
        /// analysis is no chart.
        /// </summary>
        public System.Windows.Size ActualSize => m_manuscript.ActivePresentationViewModel is IPresentationViewModel shown ? new System.Windows.Size(shown.ActualWidth, shown.ActualHeight) : default;

        private IPresentationViewModel CreateViewModel()
        {
            var information = m_manuscript.GetAnalysisInformation(AnalysisId);
            var analysis = m_resolver.Resolve<IAnalysisViewModel>(information.AnalysisName);
            analysis.Initialize(AnalysisId, m_manuscript, true);
            return (IPresentationViewModel)analysis;
        }

        private readonly IResolver m_resolver;
        private readonly IManuscriptViewModel m_manuscript;
        private Guid m_analysisId;
        private IPresentationViewModel? m_viewModel;
    }
}
