/*
 * Each call resolves a revision history view model, initializes it with the primary name and the
 * value-error flag, and hands it to the modal dialog host. The host pairs it with the dialog view
 * and the window position setting that are named by the type arguments.
 */
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory
{
    /// <summary>
    /// Shows the revision history dialog for a series, a new dialog each time.
    /// </summary>
    public sealed class SeriesRevisionHistoryController : ISeriesRevisionHistoryController
    {
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_modalDialogHost;

        public SeriesRevisionHistoryController(IResolver resolver, IModalDialogHost modalDialogHost)
        {
            m_resolver = resolver;
            m_modalDialogHost = modalDialogHost;
        }

        public void ShowDialogForSeries(string primaryName, bool showValueErrors = false)
        {
            var dialogViewModel = m_resolver.Resolve<SeriesRevisionHistoryViewModel>();
            // The model is set up before it reaches the host, so the dialog opens on the requested
            // series.
            dialogViewModel.Initialize(primaryName, showValueErrors);
            m_modalDialogHost.ShowDialog<IDialogView<SeriesRevisionHistoryViewModel>, IWindowPositionConfiguration>(dialogViewModel);
        }
    }
}
