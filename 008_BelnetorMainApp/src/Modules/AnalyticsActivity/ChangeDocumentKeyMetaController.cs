/*
 * Opens a modal dialog for changing one document key, where the keyMeta string picks which view
 * model the resolver supplies and also names the usage counters. Both Show overloads follow the
 * same path: log, count usage, resolve the view model by keyMeta, initialize it from either a
 * manuscript or an explicit list of series, then show its window through the dialog host. A
 * Closing handler is attached only for the duration of that blocking ShowDialog call. The handler
 * flags the view model to close as soon as possible and holds the window open while the view model
 * is busy.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common.Logging;
using ZallaRen.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using ZallaRen.Common.Logging;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class ChangeDocumentKeyMetaController : IChangeDocumentKeyMetaController
    {
        private readonly IUsageCounter m_usageCounter;
        private readonly IResolver m_resolver;
        private readonly ILogger m_logger;
        private readonly IModalDialogHost m_dialogHost;
        /// <summary>
        /// Serves as the resolver key and as the counter suffix; for example keyMeta "Foo" resolves
        /// the view model registered as "Foo" and increments "MainApp.AnalyticsActivity.ChangeFoo".
        /// </summary>
        private readonly string m_keyMeta;

        public ChangeDocumentKeyMetaController(ILogger logger, IResolver resolver, IUsageCounter usageCounter,
                                               IModalDialogHost dialogHost, string keyMeta)
        {
            m_keyMeta = keyMeta;
            m_logger = logger;
            m_resolver = resolver;
            m_usageCounter = usageCounter;
            m_dialogHost = dialogHost;
        }

        void IChangeDocumentKeyMetaController.Show(ManuscriptDataModel manuscript, IManuscriptViewModel view)
        {
            m_logger.LogDebug("Opening change region dialog");
            m_usageCounter.Increment("MainApp.AnalyticsActivity.Change" + m_keyMeta);

            IChangeDocumentKeyMetaViewModel vm = m_resolver.Resolve<IChangeDocumentKeyMetaViewModel>(m_keyMeta);
            vm.Initialize(manuscript, view);

            var window = vm.Window;
            // ShowDialog blocks until the window closes, so the handler must be attached before
            // it; the finally block detaches it even when ShowDialog throws.
            window.Closing += HandleClosing;
            try
            {
                m_dialogHost.ShowDialog(vm.Window, vm.SettingsRepository, vm.ConfigurationName);
            }
            finally
            {
                window.Closing -= HandleClosing;
            }
        }

        void IChangeDocumentKeyMetaController.Show(IManuscriptViewModel view,
                                                   IReadOnlyCollection<(string region, string journal)> seriesIds,
                                                   bool enableDuplication)
        {
            m_logger.LogDebug("Opening change region dialog for explicit series");
            // The ".Explicit" suffix keeps this overload's count separate from the
            // manuscript-based one.
            m_usageCounter.Increment("MainApp.AnalyticsActivity.Change" + m_keyMeta + ".Explicit");

            IChangeDocumentKeyMetaViewModel vm = m_resolver.Resolve<IChangeDocumentKeyMetaViewModel>(m_keyMeta);             
            vm.Initialize(view, seriesIds, enableDuplication);

            var window = vm.Window;
            window.Closing += HandleClosing;
            try
            {
                m_dialogHost.ShowDialog(vm.Window, vm.SettingsRepository, vm.ConfigurationName);
            }
            finally
            {
                window.Closing -= HandleClosing;
            }
        }

        /// <summary>
        /// Acts only on windows implementing ILateClosingDialog, and other senders close normally.
        /// Setting CloseAsap and cancelling while IsBusy keeps the window open during running work.
        /// </summary>
        private static void HandleClosing(object sender, CancelEventArgs e)
        {
            if (sender is ILateClosingDialog closing)
            {
                var vm = closing.ViewModel;
                vm.CloseAsap = true;

                if (vm.IsBusy)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
