/*
 * Refreshes analytics documents in a directory from a dialog. Initialize must supply the directory
 * and repository before StartCommand runs. A run lists the files, either by a recursive search or
 * by a plain listing, then posts the .mbnd files to a dataflow ActionBlock that handles up to five
 * at once. Each file is opened in a new document from the Analytics activity's factory, then
 * calculated, saved and disposed on the foreground scheduler. The run's cancellation source is
 * shared with the Cancel command and with closing the view. Progress is derived from a shared
 * finished-file counter, and the dialog closes once the block completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Prism.Commands;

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
        /// Count of finished files, reset to 0 at each start and raised with Interlocked because
        /// several files finish concurrently.
        /// </summary>
        private int m_fileNumber;
        /// <summary>
        /// Kept as a double so the percentage division in OpenCalculateAndSave is not integer
        /// division.
        /// </summary>
        private double m_fileCount;
        /// <summary>
        /// Null until the first start, which lets ExecuteCancel tell whether a run was begun; a new
        /// source is created on each start.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;
        private bool m_isRecursive;
        private IStorageRepository m_storageRepository;

        public RefreshDocumentsViewModel(ILogger logger, IErrorSink errorSink, IDialogView<RefreshDocumentsViewModel> view,
                                         IActivityManager activityManager, IForeground foreground)
        {
            TaskUtilities.VerifyAccess();
            view.Model = this;
            View = view;
            // Closing the dialog cancels any running refresh; the handler unsubscribes itself on
            // the first close.
            View.Closed += HandleViewClosed;

            m_logger = logger;
            m_errorSink = errorSink;
            m_activityManager = activityManager;
            m_foreground = foreground;
            m_progressMessage = string.Empty;

            StartCommand = new DelegateCommand<object>(ExecuteRefreshDocuments);
            CancelCommand = new DelegateCommand<object>(ExecuteCancel);
        }

        public bool IsRecursive
        {
            get => m_isRecursive;
            set => UpdateProperty(ref m_isRecursive, value);
        }

        public void Initialize(IDirectoryItem directoryItem, IStorageRepository storageRepository)
        {
            m_directoryItem = directoryItem ?? throw new ArgumentNullException(nameof(directoryItem));
            m_storageRepository = storageRepository ?? throw new ArgumentNullException(nameof(storageRepository));
        }

        private void HandleViewClosed(object sender, EventArgs e)
        {
            View.Closed -= HandleViewClosed;
            m_cancellationTokenSource?.Cancel();
        }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Once a run has been started, Cancel stops it and closes the dialog with true; before any
        /// run it closes with false. The source is not cleared after a run ends, so a later Cancel
        /// also closes with true.
        /// </summary>
        private void ExecuteCancel(object obj)
        {
            if(m_cancellationTokenSource != null)
            {
                m_cancellationTokenSource.Cancel();
                View.Close(true);
            }
            else
            {
                View.Close(false);
            }
        }

        public ICommand StartCommand { get; }

        public IDialogView<RefreshDocumentsViewModel> View { get; }

        /// <summary>
        /// Returns the factory from the first activity named "Analytics"; when none exists it logs
        /// the error and returns null.
        /// </summary>
        private IDocumentFactory GetDocumentFactoryFromAnalyticsActivity()
        {
            foreach(var activity in m_activityManager.Activities)
            {
                if(activity.Name == "Analytics")
                {
                    return activity.Resolver.Resolve<IDocumentFactory>();
                }
            }

            m_logger.LogError("Could not find Analytics activity!");
            return null;
        }

        private async void ExecuteRefreshDocuments(object obj)
        {
            if(m_directoryItem is null || m_storageRepository is null)
            {
                // Both values come only from Initialize, so starting without calling it throws
                // here.
                throw new InvalidOperationException("Initialized() has not been called");
            }

            // Set before the file search so the UI shows the busy state while the search runs.
            IsRefreshing = true;
            var factory = GetDocumentFactoryFromAnalyticsActivity();
            if(factory == null)
            {
                m_errorSink.ReportError("Unable to refresh charts");
                IsRefreshing = false;
                return;
            }

            PercentageDone = 0;
            m_fileNumber = 0;
            m_cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = m_cancellationTokenSource.Token;
            // DownloadIfOlder is used both for the directory listing and for each document's
            // calculation.
            var cachePreference = CachePreference.DownloadIfOlder;
            var files = new List<IFileItem>();

            try
            {
                if(IsRecursive)
                {
                    ProgressMessage = "Searching sub directories for files...";
                    // Awaited on the UI thread, so the dialog stays responsive while the subfolder
                    // search runs.
                    files.AddRange(await m_storageRepository.Search(m_directoryItem.Path,
                                                                    "*.*", new[] { ".mbnd" },
                                                                    FieldsToSearch.All, true, false,
                                                                    cancellationToken).ConfigureAwait(true));
                }
                else
                {
                    files.AddRange(await m_directoryItem.ListFiles(cachePreference, cancellationToken).ConfigureAwait(true));
                }
            }
            catch(Exception ex)
            {
                // A failed listing is reported and a cancelled one is not; either ends the run here.
                if(!ex.IsOperationCanceled())
                {
                    m_errorSink.ReportError(ex, "Unable to refresh documents");
                }
                IsRefreshing = false;
                return;
            }

            // An empty listing closes the dialog with true without creating the dataflow block.
            if(files.Count == 0)
            {
                IsRefreshing = false;
                View.Close(true);
                return;
            }

            m_fileCount = files.Count;

            // The lambda captures this run's factory, cache preference and token, so every posted
            // file uses the same settings.
            Func<IFileItem, Task> refreshFile = file => RefreshFile(factory, file, cachePreference, cancellationToken);
            // Up to five files are processed concurrently, and results need not keep posting
            // order. SingleProducerConstrained fits because only the loop below posts. Cancelling
            // the token also cancels the block.
            var executionOptions = new ExecutionDataflowBlockOptions
            {
                CancellationToken = cancellationToken,
                MaxDegreeOfParallelism = 5,
                EnsureOrdered = false,
                SingleProducerConstrained = true,
            };
            var refreshActionBlock = new ActionBlock<IFileItem>(refreshFile, executionOptions);

            // Only files with a .mbnd extension, matched regardless of case, are posted.
            foreach(var fileItem in files.Where(a => a.Path.FileExtension.Equals(".mbnd", StringComparison.OrdinalIgnoreCase)))
            {
                refreshActionBlock.Post(fileItem);
            }
            // Complete lets Completion finish once every posted file has been handled.
            refreshActionBlock.Complete();
            // The continuation runs on the foreground scheduler at background priority. It reports
            // a fault unless that fault is a cancellation, then clears the busy state and closes
            // the dialog with true unless the block faulted. A cancelled block is not faulted, so
            // it also closes with true.
            refreshActionBlock.Completion.ContinueWith(task =>
                    {
                        task.IgnoreExceptions();
                        if(task.IsFaulted && !task.Exception.IsOperationCanceled())
                        {
                            m_errorSink.ReportError(task.Exception.UnwrapIfSingle(), "Unable to refresh documents");
                        }
                        IsRefreshing = false;
                        View.Close(!task.IsFaulted);
                    }, m_foreground.TaskSchedulerWith(ForegroundPriority.Background));
        }

        /// <summary>
        /// The document is created on the block's thread. The open, calculate and save work is
        /// scheduled on the foreground scheduler, and Unwrap returns a task that ends only when
        /// that async work finishes, so each parallel slot stays busy for the whole file.
        /// </summary>
        private Task RefreshFile(IDocumentFactory factory, IFileItem fileItem, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var document = factory.Create<AnalyticsDocument>();
            return Task.Factory.StartNew(() => OpenCalculateAndSave(document, fileItem, cachePreference, cancellationToken),
                                         cancellationToken, TaskCreationOptions.None, m_foreground.TaskSchedulerWith(ForegroundPriority.Background)).Unwrap();
        }

        private async Task OpenCalculateAndSave(AnalyticsDocument document, IFileItem file, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // This method is scheduled on the foreground scheduler by RefreshFile, so setting the
            // progress properties here happens on that scheduler.
            TaskUtilities.VerifyAccess();
            ProgressMessage = $"Processing {file.Description}...";

            // A failure while opening, calculating or saving is reported for this file only; the
            // document is still disposed and counted, and the other files go on.
            try
            {
                // A read-only file goes to the general catch and is reported for that file only.
                if(file.IsReadOnly)
                {
                    throw new InvalidOperationException("Read only file should never be refreshed");
                }

                await document.Open(file.Path, cancellationToken).ConfigureAwait(true);

                CalculationContext calcContext;

                // When a best presentation analysis is found, the calculation targets it;
                // otherwise a context without an analysis id is used. Both set OnlyAnnounce.
                if(document.ManuscriptData.TryFindBestPresentationAnalysisId(out var analysisId, out _))
                {
                    calcContext = new CalculationContext(analysisId, cachePreference) { OnlyAnnounce = true };
                }
                else
                {
                    calcContext = new CalculationContext(cachePreference) { OnlyAnnounce = true };
                }

                await document.CalculateAsync(calcContext, cancellationToken).ConfigureAwait(true);
                calcContext.LogCounters(m_logger);

                await document.Save(cancellationToken).ConfigureAwait(true);
            }
            catch(AggregateException aggException)
            {
                // Cancellation wrapped in an AggregateException is ignored. Other errors are
                // reported, unwrapped to the inner exception when there is only one.
                if(!aggException.IsOperationCanceled())
                {
                    m_errorSink.ReportError(aggException.UnwrapIfSingle(), "Unable to refresh document '{0}'", file.Description);
                }
            }
            catch(OperationCanceledException)
            {
            }
            catch(Exception ex)
            {
                m_errorSink.ReportError(ex, "Unable to refresh document '{0}'", file.Description);
            }
            finally
            {
                document.Dispose();
            }

            // The counter rises after the finally block, so failed and cancelled files also count.
            // For example, 3 files finished out of 8 gives 3 / 8.0 * 100 = 37.5, which is
            // truncated to 37.
            var finishedRefreshCount = Interlocked.Increment(ref m_fileNumber);
            PercentageDone = (int)(finishedRefreshCount / m_fileCount * 100.0);
        }

        /// <summary>
        /// True from the start of a run until an early return or the completion continuation clears
        /// it.
        /// </summary>
        public bool IsRefreshing
        {
            get => m_isRefreshing;
            set => UpdateProperty(ref m_isRefreshing, value);
        }

        public string ProgressMessage
        {
            get => m_progressMessage;
            set => UpdateProperty(ref m_progressMessage, value);
        }

        public int PercentageDone
        {
            get => m_percentageDone;
            set => UpdateProperty(ref m_percentageDone, value);
        }
    }
}
