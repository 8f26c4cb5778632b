using System.Windows;
using ZallaRen;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using Prism.Regions;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    /// <summary>
    /// Shows the series browser as a modal dialog; a cancelled dialog gives no result.
    /// </summary>
    public sealed class SeriesBrowserController : ISeriesBrowserController
    {
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IRegionManager m_regionManager;

        public SeriesBrowserController(IResolver resolver, IModalDialogHost dialogHost, IRegionManager regionManager)
        {
            m_resolver = resolver;
            m_dialogHost = dialogHost;
            m_regionManager = regionManager;
        }

        SeriesBrowserResult ISeriesBrowserController.ShowDialog()
        {
            SeriesBrowserViewModel model = m_resolver.Resolve<SeriesBrowserViewModel>();

            // The dialog gets its own region manager, which creates the dialog's Browsers region.
            var view = (Window)model.View;
            IRegionManager regionManager = m_regionManager.CreateRegionManager();
            RegionManager.SetRegionManager(view, regionManager);
            RegionManager.UpdateRegions();

            // The tabs in the order of SelectedBrowserIndex: the browse tree, then the text search.
            IRegion browsers = regionManager.Regions["Browsers"];
            browsers.Add(CreateBrowser(BrowseMode.Browse, "Browse", model.BrowserState));
            browsers.Add(CreateBrowser(BrowseMode.Search, "Search", model.TextSearchState));

            bool? result = m_dialogHost.ShowDialog<ISeriesBrowserView, IWindowPositionConfiguration>(model);
            return result == true ? model.GetSeriesBrowserResult() : null;
        }

        /// <summary>
        /// A browser over the time series tree with its own saved state.
        /// </summary>
        private object CreateBrowser(BrowseMode browseMode, string header, IEntityBrowserState state)
        {
            IEntityBrowseViewModel browser = m_resolver.Resolve<IEntityBrowseViewModel>();
            browser.BrowseMode = browseMode;
            browser.TreeName = "selectseries";
            browser.Header = header;
            browser.State = state;
            browser.Reload();
            return browser.View;
        }
    }
}
