using ZallaRen;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    /// <summary>
    /// Shows the series browser as a modal dialog; a cancelled dialog gives no result.
    /// </summary>
    public sealed class SeriesBrowserController : ISeriesBrowserController
    {
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_dialogHost;

        public SeriesBrowserController(IResolver resolver, IModalDialogHost dialogHost)
        {
            m_resolver = resolver;
            m_dialogHost = dialogHost;
        }

        SeriesBrowserResult ISeriesBrowserController.ShowDialog()
        {
            SeriesBrowserViewModel model = m_resolver.Resolve<SeriesBrowserViewModel>();
            bool? result = m_dialogHost.ShowDialog<ISeriesBrowserView, IWindowPositionConfiguration>(model);
            return result == true ? model.GetSeriesBrowserResult() : null;
        }
    }
}
