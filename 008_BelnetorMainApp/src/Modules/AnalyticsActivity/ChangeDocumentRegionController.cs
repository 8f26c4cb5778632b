/*
 * Opens the region-change dialog in one of three modes: many file documents loaded by a task and
 * saved through a callback the caller supplies, a single manuscript view, or a manuscript view
 * limited to an explicit set of series. Each Show overload logs a debug line, increments its own
 * usage counter, resolves a ChangeDocumentRegionViewModel, initializes it for that mode and passes
 * it to the modal dialog host. The host's nullable result is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// Controller that shows the change document region dialog.
    /// </summary>
    public sealed class ChangeDocumentRegionController
    {
        private readonly IUsageCounter m_usageCounter;
        private readonly IResolver m_resolver;
        private readonly ILogger m_logger;
        private readonly IModalDialogHost m_dialogHost;

        public ChangeDocumentRegionController(ILogger logger, IResolver resolver, IUsageCounter usageCounter, IModalDialogHost dialogHost)
        {
            m_logger = logger;
            m_resolver = resolver;
            m_usageCounter = usageCounter;
            m_dialogHost = dialogHost;
        }

        /// <summary>
        /// Shows the dialog box.
        /// </summary>
        public bool? Show(Task<IReadOnlyList<IFileDocument>> filesTask, Func<IEnumerable<IFileDocument>, MultipleDocumentsChangeRegionDestinationViewModel, Task> saveTask, CancellationTokenSource cts, MultipleDocumentsChangeRegionDestinationViewModel? destinationViewModel = null)
        {
            m_logger.LogDebug("Opening change region dialog in multiple documents mode");
            m_usageCounter.Increment("MainApp.AnalyticsActivity.ChangeRegion.MultipleDocuments");
            var viewModel = m_resolver.Resolve<ChangeDocumentRegionViewModel>();
            // Initialization happens before ShowDialog so the dialog opens already holding the
            // files task, save callback and cancellation source; destinationViewModel stays null
            // when the caller omits it.
            viewModel.Initialize(filesTask, saveTask, cts, destinationViewModel);

            // The bool? result allows a null outcome alongside true and false, and callers receive
            // it as the host reports it.
            return m_dialogHost.ShowDialog(viewModel);
        }

        /// <summary>
        /// Shows the dialog box.
        /// </summary>
        public bool? Show(IManuscriptViewModel view)
        {
            m_logger.LogDebug("Opening change region dialog");
            // Each overload uses a different counter name, so the three modes can be told apart in
            // usage statistics.
            m_usageCounter.Increment("MainApp.AnalyticsActivity.ChangeRegion");
            var viewModel = m_resolver.Resolve<ChangeDocumentRegionViewModel>();
            viewModel.Initialize(view);

            return m_dialogHost.ShowDialog(viewModel);
        }

        /// <summary>
        /// Shows the dialog box.
        /// </summary>
        public bool? Show(IManuscriptViewModel view, IReadOnlyCollection<ChannelEntity> seriesIds, bool enableDuplication)
        {
            m_logger.LogDebug("Opening change region dialog for explicit series");
            m_usageCounter.Increment("MainApp.AnalyticsActivity.ChangeRegion.Explicit");
            var viewModel = m_resolver.Resolve<ChangeDocumentRegionViewModel>();
            // This mode also passes the chosen series and the duplication flag to the view model.
            viewModel.Initialize(view, seriesIds, enableDuplication);

            return m_dialogHost.ShowDialog(viewModel);
        }
    }
}
