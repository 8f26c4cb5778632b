/*
 * Opens the refresh-documents dialog for a directory. It resolves a view model, initialises it
 * with the directory and the storage repository, and shows its view modally through the dialog
 * host. It returns true, and counts one usage, only when the view is a WPF Window and the dialog
 * ends with a true result; in every other case it returns false.
 */
using System;
using System.Collections.Generic;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.FileStore;
using Belnetor.MainApp.Modules.DocumentRefresher.ViewModel;
using ZallaRen.UsageStatistics;


namespace Belnetor.MainApp.Modules.DocumentRefresher
{
   public sealed class RefreshDocumentsController : IRefreshDocumentsController
   {
      private readonly ILogger m_logger;
      private readonly IModalDialogHost m_dialogHost;
      private readonly IResolver m_resolver;
      private readonly IUsageCounter m_usageCounter;

      public RefreshDocumentsController(ILogger logger, IResolver resolver,
                                        IModalDialogHost dialogHost,
                                        IUsageCounter usageCounter)
      {
         m_logger = logger;
         m_resolver = resolver;
         m_dialogHost = dialogHost;
         m_usageCounter = usageCounter;
      }

      #region IRefreshDocumentsController implementation

      /// <summary>
      /// A null directoryItem throws here. A null storageRepository is passed on, and the view
      /// model's Initialize rejects it.
      /// </summary>
      bool IRefreshDocumentsController.Refresh(IDirectoryItem directoryItem,
                                               IStorageRepository storageRepository)
      {
         if (directoryItem == null)
         {
            throw new ArgumentNullException("directoryItem");
         }

         m_logger.LogDebug($"Performing refresh of documents at '{directoryItem.Path}'");

         var viewModel = m_resolver.Resolve<RefreshDocumentsViewModel>();

         viewModel.Initialize(directoryItem, storageRepository);

         // A view that is not a Window is never shown, and the method returns false.
         var window = viewModel.View as System.Windows.Window;
         if (window != null)
         {
            // GetValueOrDefault(false) treats a null dialog result the same as false, so no usage
            // is counted.
            if (m_dialogHost.ShowDialog(window).GetValueOrDefault(false))
            {
               m_usageCounter.Increment("MainApp.DocumentRefresher.Refresh");
               return true;
            }
         }

         return false;
      }

      #endregion
   }
}
