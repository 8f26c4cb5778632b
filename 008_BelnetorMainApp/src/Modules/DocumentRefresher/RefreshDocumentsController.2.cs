/*
 * Shows the refresh-documents dialog for a directory and reports whether the user confirmed it.
 * The view model is resolved fresh for each call and initialized with the directory and repository
 * before its view is shown modally through the dialog host. A confirmed dialog is also counted in
 * usage statistics.
 */
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.FileStorage;
using ZallaRen.WpfClient.Modules.FileStore;
using Belnetor.MainApp.Modules.DocumentRefresher.ViewModel;
using System.Windows;

namespace Belnetor.MainApp.Modules.DocumentRefresher
{
    /// <inheritdoc cref="IRefreshDocumentsController" />
    public sealed class RefreshDocumentsController : IRefreshDocumentsController
    {
        private readonly ILogger m_logger;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IResolver m_resolver;
        private readonly IUsageCounter m_usageCounter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RefreshDocumentsController(ILogger logger, IResolver resolver, IModalDialogHost dialogHost, IUsageCounter usageCounter)
        {
            m_logger = logger;
            m_resolver = resolver;
            m_dialogHost = dialogHost;
            m_usageCounter = usageCounter;
        }

        /// <inheritdoc />
        bool IRefreshDocumentsController.Refresh(IDirectoryItem directoryItem, IStorageRepository storageRepository)
        {
            // Only the directory is null-checked here; the repository is passed on to the view
            // model unchecked.
            ArgumentNullExceptionEx.ThrowIfNull(directoryItem, nameof(directoryItem));
            m_logger.LogDebug($"Performing refresh of documents at '{directoryItem.Path}'");

            // Each refresh resolves a new view model, so no dialog state carries over from an
            // earlier call.
            var dialogViewModel = m_resolver.Resolve<RefreshDocumentsViewModel>();
            // Initialize must run before the view is shown so that the dialog opens already bound
            // to the target directory.
            dialogViewModel.Initialize(directoryItem, storageRepository);

            // The result is true only if the view is a WPF Window and ShowDialog returns true. A
            // false or null result, or a view that is not a Window, falls through to false.
            if (dialogViewModel.View is Window dialogWindow && m_dialogHost.ShowDialog(dialogWindow) == true)
            {
                // Usage is counted only on a confirmed refresh.
                m_usageCounter.Increment("MainApp.DocumentRefresher.Refresh");
                return true;
            }

            return false;
        }
    }
}
