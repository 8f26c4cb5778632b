/*
 * Opens the Overview dialog for an embedded OLE object. It resolves the dialog view model and
 * hands it the object's stored definition or a fresh one. It then scopes a region manager to the
 * dialog window, injects one entity browser into that window's "Browsers" region and shows the
 * dialog through the modal dialog host. Notifications use the window's regions only inside that
 * scope, and any failure is logged, reported and rethrown.
 */
using System;
using System.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore.Overview;
using Belnetor.Excel.Modules.Overview.View;
using Belnetor.Excel.Modules.Overview.ViewModel;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using Belnetor.Excel.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.Notifications;
using Prism.Regions;

#pragma warning disable CS1591

namespace Belnetor.Excel.Modules.Overview
{
    public sealed class OverviewController : DataStoreController, IOverviewController
    {
        private readonly IErrorSink m_errorSink;
        private readonly NotificationController m_notificationController;
        private readonly ILogger m_logger;
        private readonly IRegionManager m_regionManager;
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_dialogHost;
        
        public OverviewController(IResolver resolver, 
            IModalDialogHost dialogHost, 
            IRegionManager regionManager,
            ICultureChanger cultureChanger, 
            ILogger logger,
            IErrorSink errorSink,
            IOutputSettings outputSettings, 
            IClock clock,
            NotificationController notificationController)
            : base(cultureChanger, logger, outputSettings, clock)
        {
            m_resolver = resolver;
            m_dialogHost = dialogHost;
            m_regionManager = regionManager;
            m_logger = logger;
            m_errorSink = errorSink;
            m_notificationController = notificationController;
        }

        void IOverviewController.ShowOverview(IOleObjectFacade oleObject, IExcelWindowFacade excelWindow)
        {
            try
            {
                var vm = m_resolver.Resolve<OverviewViewModel>();

                // Reuses the definition embedded in oleObject when TryGetDataStore finds one.
                // Otherwise a new definition is built from the current output settings, with
                // NewTarget taken from PreferNewSheet.
                if (!TryGetDataStore(oleObject, out IOverviewDataStoreDefinition dataStore))
                {
                    dataStore = new OverviewDataStoreDefinition(OutputSettings){NewTarget = OutputSettings.PreferNewSheet};
                }
                
                // The task performer is bound to the same OLE object the data store came from
                // before the view model receives it.
                var taskPerformer = m_resolver.Resolve<TaskPerformer>();
                taskPerformer.OleObject = oleObject;

                vm.Initialize(dataStore, oleObject, taskPerformer, excelWindow);

                // The view must be a WPF Window; any other type throws InvalidCastException, which
                // the catch below logs, reports and rethrows.
                var view = (System.Windows.Window)vm.View;

                // The region manager attached here belongs to this window, so the "Browsers"
                // region below is looked up in the window's own regions rather than the shell's.
                var viewRegionManager = RegionManagerHelper.AttachRegionManager(m_regionManager, view);

                // Disposing this scope at the end of the using block ends the notification
                // controller's use of the window's region manager; that happens only after
                // ShowDialog returns.
                using (m_notificationController.UseRegionManager(viewRegionManager))
                {
                    // We can't use a view from injection, so we have to manually create one browser
                    // view model here.
                    var browser = m_resolver.Resolve<IEntityBrowseViewModel>();

                    // We have a limited amount of browser types we support, overview needs the browse mode.
                    browser.BrowseMode = BrowseMode.BrowseWithJustOneInstance;

                    // The browser is given the same BrowserState instance the view model exposes,
                    // so both work on one state object.
                    browser.State = vm.BrowserState;

                    // Separate the browser settings based on the dialog name.
                    browser.TreeName = "browse";

                    // Use a specific header
                    browser.Header = "Overview";

                    // Reload runs after mode, state, tree name and header are set, so it loads
                    // with those values.
                    browser.Reload();

                    // Add the browser to the created scope, this will be inspected when querying
                    // the scope region with all views.
                    viewRegionManager.Regions["Browsers"].Add(browser.View);

                    m_dialogHost.ShowDialog(vm);
                }
            }
            catch (Exception e)
            {
                // The exception is logged only when error logging is enabled, but it is always
                // reported to the error sink; throw; then rethrows it with its original stack
                // trace.
                if (m_logger.IsErrorEnabled)
                    m_logger.LogError(e, "Error showing the Overview dialog.");

                m_errorSink.ReportError(e, "Error showing the Overview dialog.");
                throw;
            }
        }
    }
}
