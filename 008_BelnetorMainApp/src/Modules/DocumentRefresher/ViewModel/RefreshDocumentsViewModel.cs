/*
 * Refreshes the analytics documents in one directory. Once Initialize has supplied the directory
 * and the repository, StartCommand lists the files, either searching recursively or taking a plain
 * listing. It then queues the files with the .mbnd extension to a dataflow block that keeps up to
 * five refreshes in flight. Each refresh opens a document made by the Analytics activity's
 * factory, recalculates it and saves it, all on the UI scheduler, and updates ProgressMessage and
 * PercentageDone as it goes. CancelCommand and the view's Closed event share one cancellation
 * source, which stops the listing and any pending work. The dialog closes itself when there is
 * nothing to refresh or when the block completes.
 */
using ZallaRen;
using ZallaRen.Utilities.Async;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity;

using Prism.Commands;

using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Logging;
using ZallaRen.Common.Logging;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows;
using System.Windows.Input;


namespace Belnetor.MainApp.Modules.DocumentRefresher.ViewModel
{
   public sealed class RefreshDocumentsViewModel : ViewModelBase
   {
      private readonly IErrorSink m_errorSink;
      private readonly IActivityManager m_activityManager;
      private readonly ILogger m_logger;
      private readonly IForeground m_foreground;
      private bool m_isRefreshing;
      private IDirectoryItem m_directoryItem;
      private string m_progressMessage;
      private int m_percentageDone;
      /// <summary>
      /// Number of files finished in the current run. It is reset at each start and raised with
      /// Interlocked once per finished file.
      /// </summary>
      private int m_fileNumber = 0;
      /// <summary>
      /// A double, so the percentage division in OpenCalculateAndSave is not integer division. It
      /// holds the number of listed files.
      /// </summary>
      private double m_fileCount;
      /// <summary>
      /// A new source is created at each start. It stays null until the first start, and
      /// ExecuteCancel uses that to tell whether a run has begun.
      /// </summary>
      private CancellationTokenSource m_cancellationTokenSource;
      private bool m_isRecursive;

      private IStorageRepository m_storageRepository;

      /// <summary>
      /// ctor
      /// </summary>
      /// <param name="logger"></param>
      /// <param name="errorSink"></param>
      /// <param name="view"></param>
      /// <param name="activityManager"></param>
      /// <param name="foreground"></param>
      public RefreshDocumentsViewModel(ILogger logger, IErrorSink errorSink,
                                       IDialogView<RefreshDocumentsViewModel> view,
                                       IActivityManager activityManager,
                                       IForeground foreground)
      {
         // Must be built on the UI thread. It hooks the view's Closed event and sets itself as the
         // view's model, so the view is bound before Initialize is called.
         TaskUtilities.VerifyAccess();
         View = view;
         View.Closed += HandleViewClosed;
         m_logger = logger;
         m_errorSink = errorSink;
         m_activityManager = activityManager;
         m_foreground = foreground;
         m_progressMessage = string.Empty;

         StartCommand = new DelegateCommand<object>(ExecuteRefreshDocuments);
         CancelCommand = new DelegateCommand<object>(ExecuteCancel);
         view.Model = this;
      }

      /// <summary>
      /// IsRecursive
      /// </summary>
      public bool IsRecursive
      {
         // Read once at each start to choose between a recursive repository search and a plain
         // listing of the directory.
         get => m_isRecursive;
         set => this.UpdateProperty(ref m_isRecursive, value, nameof(IsRecursive));
      }

      /// <summary>
      /// Initialize
      /// </summary>
      /// <param name="directoryItem"></param>
      /// <param name="storageRepository"></param>
      public void Initialize(IDirectoryItem directoryItem,
                             IStorageRepository storageRepository)
      {
         // Must be called before StartCommand runs, because ExecuteRefreshDocuments throws while
         // either value is still null.
         m_directoryItem = directoryItem ?? throw new ArgumentNullException("directoryItem");
         m_storageRepository = storageRepository ?? throw new ArgumentNullException("storageRepository");
      }

      #region CancelCommand

      /// <summary>
      /// HandleViewClosed
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void HandleViewClosed(object sender, EventArgs e)
      {
         // The handler unsubscribes first, so it runs at most once for this view. Cancelling then
         // stops the listing and any queued or running file refreshes.
         View.Closed -= HandleViewClosed;

         // If the task is still running, cancel it.
         m_cancellationTokenSource?.Cancel();
      }

      /// <summary>
      /// CancelCommand
      /// </summary>
      public ICommand CancelCommand { get; }

      /// <summary>
      /// ExecuteCancel
      /// </summary>
      /// <param name="obj"></param>
      private void ExecuteCancel(object obj)
      {
         // If the task is still running, cancel it.
         if (m_cancellationTokenSource != null)
         {
            // After a run has started, cancelling closes the dialog with true; before any start it
            // closes with false. Closing also raises Closed, and that handler cancels the same
            // source again.
            m_cancellationTokenSource.Cancel();
            View.Close(true);
         }
         else
         {
            View.Close(false);
         }
      }

      #endregion

      #region StartCommand

      /// <summary>
      /// StartCommand
      /// </summary>
      public ICommand StartCommand { get; }

      /// <summary>
      /// View
      /// </summary>
      public IDialogView<RefreshDocumentsViewModel> View { get; }

      /// <summary>
      /// Returns the document factory from the first activity named "Analytics". If there is none,
      /// it logs an error and returns null.
      /// </summary>
      private ZallaRen.WpfClient.Documents.IDocumentFactory GetDocumentFactoryFromAnalyticsActivity()
      {
         foreach (var a in m_activityManager.Activities)
         {
            if(a.Name == "Analytics")
            {
               return a.Resolver.Resolve<ZallaRen.WpfClient.Documents.IDocumentFactory>();
            }
         }

         m_logger.LogError("Could not find Analytics activity!");
         return null;
      }

      /// <summary>
      /// ExecuteRefreshDocuments
      /// </summary>
      /// <param name="obj"></param>
      private async void ExecuteRefreshDocuments(object obj)
      {
         // Because this method is async void, this exception is raised on the calling context
         // rather than returned to a caller.
         if (m_directoryItem == null || m_storageRepository == null)
         {
            throw new InvalidOperationException("Initialized() has not been called");
         }

         // Every exit path below sets IsRefreshing back to false, either directly or in the
         // completion continuation.
         IsRefreshing = true;

         var analyticsDocumentFactory = GetDocumentFactoryFromAnalyticsActivity();

         if (analyticsDocumentFactory == null)
         {
            m_errorSink.ReportError("Unable to refresh charts");
            IsRefreshing = false;
            return;
         }

         PercentageDone = 0;
         m_fileNumber = 0;

         // Setup our cancelation
         m_cancellationTokenSource = new CancellationTokenSource();
         CancellationToken token = m_cancellationTokenSource.Token;

         // DownloadIfOlder is used both for the plain directory listing and for every document
         // calculation in this run.
         var cachePreference = CachePreference.DownloadIfOlder;
         var files = new List<IFileItem>();
         try
         {
            if (IsRecursive)
            {
               ProgressMessage = "Searching sub directories for files...";
               // Both listings are awaited on the UI thread before any work is queued. A failed
               // listing is reported and a cancelled one is not; either ends the run here.
               files.AddRange(await m_storageRepository.Search(m_directoryItem.Path, "*.*", new[] { ".mbnd" }, FieldsToSearch.All, true, false, token).ConfigureAwait(true));
            }
            else
            {
               files.AddRange(await m_directoryItem.ListFiles(cachePreference, token).ConfigureAwait(true));
            }
         }
         catch (Exception ex)
         {
            if (!ex.IsOperationCanceled())
            {
               m_errorSink.ReportError(ex, "Unable to refresh documents");
            }
            IsRefreshing = false;
            return;
         }

         // An empty listing closes the dialog with true, because there is nothing to refresh.
         if (files.Count == 0)
         {
            IsRefreshing = false;
            View.Close(true);
            return;
         }

         // This count covers every listed file, while only the .mbnd files are queued below.
         m_fileCount = files.Count;

         // Setup the pipeline
         Func<IFileItem, Task> refreshFile = (IFileItem file) => RefreshFile(analyticsDocumentFactory, file, cachePreference, token);
         // Up to five files are in flight at once. Each refresh runs on the UI scheduler, so the
         // parallelism overlaps their awaits rather than using separate threads. The token drops
         // queued items, output order does not matter, and only the loop below posts to the block.
         var executionDataflowBlockOptions = new ExecutionDataflowBlockOptions()
         {
            MaxDegreeOfParallelism = 5,
            CancellationToken = token,
            EnsureOrdered = false,
            SingleProducerConstrained = true
         };
         var actionBlock = new ActionBlock<IFileItem>(refreshFile, executionDataflowBlockOptions);

         // Queue up the work
         foreach (IFileItem file in files.Where(a => a.Path.FileExtension.Equals(".mbnd", StringComparison.OrdinalIgnoreCase)))
         {
            actionBlock.Post(file);
         }

         // Wait for the work to complete
         actionBlock.Complete();

         // Runs on the UI scheduler whether the block finished, faulted or was cancelled. A
         // fault is reported, and the dialog then closes with false.
         actionBlock.Completion.ContinueWith(task =>
         {
            task.IgnoreExceptions();
            // When the block's token is cancelled, Completion ends cancelled rather than faulted,
            // so nothing is reported and the dialog closes with true.
            if (task.IsFaulted && !task.Exception.IsOperationCanceled())
            {
               m_errorSink.ReportError(task.Exception.UnwrapIfSingle(), "Unable to refresh documents");
            }
            IsRefreshing = false;
            View.Close(!task.IsFaulted);
         }, m_foreground.TaskSchedulerWith(ForegroundPriority.UserInteraction));
      }

      /// <summary>
      /// RefreshFile
      /// </summary>
      /// <param name="factory"></param>
      /// <param name="fileItem"></param>
      /// <param name="cachePreference"></param>
      /// <param name="cancellationToken"></param>
      /// <returns></returns>
      private Task RefreshFile(ZallaRen.WpfClient.Documents.IDocumentFactory factory, IFileItem fileItem, CachePreference cachePreference, CancellationToken cancellationToken)
      {
         // The document is created before the work moves to the UI scheduler. From then on
         // OpenCalculateAndSave owns it and disposes it.
         var doc = factory.Create<AnalyticsDocument>();
         // Unwrap makes the returned task finish when the whole async refresh ends, not when it
         // starts. This way the block's limit of five counts complete refreshes.
         return Task.Factory.StartNew(() => OpenCalculateAndSave(doc, fileItem, cachePreference, cancellationToken), cancellationToken, TaskCreationOptions.None, m_foreground.TaskSchedulerWith(ForegroundPriority.UserInteraction)).Unwrap();
      }

      /// <summary>
      /// OpenCalculateAndSave
      /// </summary>
      /// <param name="doc"></param>
      /// <param name="file"></param>
      /// <param name="cachePreference"></param>
      /// <param name="cancellationToken"></param>
      /// <returns></returns>
      private async Task OpenCalculateAndSave(AnalyticsDocument doc, IFileItem file, CachePreference cachePreference, CancellationToken cancellationToken)
      {
         // Runs on the UI thread, so the bound properties can be set directly.
         TaskUtilities.VerifyAccess();
         ProgressMessage = "Processing " + file.Description + "...";
         // A failure while opening, calculating or saving is reported for this file only; the
         // document is still disposed and counted, and the other files go on.
         try
         {
            // A read-only file throws inside the try, so it is reported for that file alone and
            // still counted in the progress.
            if (file.IsReadOnly)
            {
               throw new InvalidOperationException("Read only file should never be refreshed");
            }

            await doc.Open(file.Path, cancellationToken).ConfigureAwait(true);
            doc.ShowInDocumentList = false;

            CalculationContext context;

            // The calculation starts from the best presentation analysis when one is found, and
            // otherwise from the root of the analysis tree. Either way it is a Refresh that uses
            // this run's cache preference.
            if (doc.ManuscriptData.TryFindBestPresentationAnalysisId(out var bestApproximatePlacement, out _))
            {
               context = new CalculationContext(bestApproximatePlacement, EntityDownloadReason.Document, cachePreference){ CalculationType = CalculationKind.Refresh};
            }
            else
            {
               context = new CalculationContext(doc.ManuscriptData.AnalysisTreeRoot.AnalysisId, EntityDownloadReason.Document, cachePreference){ CalculationType = CalculationKind.Refresh};
            }

            await doc.CalculateAsync(context, cancellationToken).ConfigureAwait(true);

            context.LogCounters(m_logger);

            await doc.Save(doc.Path, null, cancellationToken).ConfigureAwait(true);
         }
         catch (AggregateException ae)
         {
            // A cancellation wrapped in an aggregate is ignored, like a plain cancellation. Any
            // other aggregate is reported, unwrapped when it holds a single exception.
            if(!ae.IsOperationCanceled())
            {
               m_errorSink.ReportError(ae.UnwrapIfSingle(), "Unable to refresh document '{0}'", file.Description);
            }
         }
         catch (OperationCanceledException)
         {
            // Operation was cancelled as part of the process
         }
         catch (Exception ex)
         {
            m_errorSink.ReportError(ex, "Unable to refresh document '{0}'", file.Description);
         }
         finally
         {
            doc.Dispose();
         }

         // Update the progress indicator
         var value = Interlocked.Increment(ref m_fileNumber);
         // Files are counted in the order they finish, including those that ended in error or
         // cancellation inside the try. For example, the third of eight files gives (3/8)*100 =
         // 37.5, which is truncated to 37.
         PercentageDone = (int)((value/m_fileCount) * 100d);
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// IsRefreshing
      /// </summary>
      public bool IsRefreshing
      {
         // True from the start of a run until the listing fails or finds nothing, or until the
         // block completes.
         get => m_isRefreshing;
         set => this.UpdateProperty(ref m_isRefreshing, value, nameof(IsRefreshing));
      }

      /// <summary>
      /// ProgressMessage
      /// </summary>
      public string ProgressMessage
      {
         get => m_progressMessage;
         set => this.UpdateProperty(ref m_progressMessage, value, nameof(ProgressMessage));
      }

      /// <summary>
      /// PercentageDone
      /// </summary>
      public int PercentageDone
      {
         get => m_percentageDone;
         set => this.UpdateProperty(ref m_percentageDone, value, nameof(PercentageDone));
      }
      #endregion

   }
}
