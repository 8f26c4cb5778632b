/*
 * Builds the dialog model for saving a binder's presentations, arranged as a tree of folders,
 * pages and chart leaves, where each leaf loads its chart document asynchronously. The constructor
 * starts InternalLoad. InternalLoad runs the base Load and builds the tree through
 * PopulatePublishInfo, which nests nodes recursively and queues one Load task per presentation.
 * Every one of those tasks waits on m_waitable, so no document loads until PublishInformations is
 * assigned and a short delay has passed. When all tasks finish, saving is allowed only if no node
 * in the tree has an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using System.Threading;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{    
    public class BinderToChartResourceViewModel : BinderToChartResourceViewModelBase
    {
        /// <summary>
        /// Presentations in tree order. PaginationInfoIndex is compared with folder and page start
        /// and end positions to decide where nesting begins and ends.
        /// </summary>
        private readonly List<(int PaginationInfoIndex, PresentationViewProperties Properties)> m_presentations;
        private readonly List<PaginationInfo> m_paginationInfo;
        private readonly BinderDocumentManager m_binderDocumentManager;
        /// <summary>
        /// Gate that opens once the tree is built. Every LoadDocument call awaits it, so leaf
        /// loading cannot run before PublishInformations is set.
        /// </summary>
        private readonly TaskCompletionSource<bool> m_waitable = new TaskCompletionSource<bool>();

        /// <summary>
        /// Started by the constructor, so callers can await the whole loading sequence, including
        /// every chart load.
        /// </summary>
        public Task LoadingTask { get; }
        public BinderToChartResourceViewModel(IDialogView<BinderToChartResourceViewModelBase> view, IModalDialogHost modalDialogHost, IResolver resolver, IStorageRepository storageRepository, ISettingsRepository settings, IDownloadAndDeserialize downloadAndDeserialize, IProgressTrackerController progressTracker, IErrorSink errorSink, ILogger logger, DocumentKeepAlive documentKeepAlive, List<(int PaginationInfoIndex, PresentationViewProperties Properties)> presentations, List<PaginationInfo> paginationInfo, PresentationInformation info, Func<ChartSizeViewModel> chartSizeViewModelFactory, Func<ChartWidthViewModel> chartWidthViewModelFactory, IShowHelpTopic showHelp, BinderDocumentManager binderDocumentManager, IDefaultBrowser defaultBrowser, IAmplifyConfiguration amplifyConfig) : base(view, modalDialogHost, resolver, storageRepository, settings, downloadAndDeserialize, progressTracker, errorSink, logger, documentKeepAlive, chartSizeViewModelFactory, chartWidthViewModelFactory, showHelp, defaultBrowser, amplifyConfig, true, "uploadpresentationdialog")
        {
            Title = info.Title;
            view.Model = this;
            m_binderDocumentManager = binderDocumentManager;
            m_paginationInfo = paginationInfo;
            m_presentations = presentations;
            // Stays false until every chart has loaded without error.
            AreChartsLoaded = false;
            LoadingTask = InternalLoad();
        }

        private async Task InternalLoad()
        {
            // Checks the calling thread. The ConfigureAwait(true) awaits below keep each
            // continuation on that captured context.
            TaskUtilities.VerifyAccess();
            try
            {
                await Load().ConfigureAwait(true);

                var loadTasks = new List<Task>();
                // The first pagination entry becomes nextPage here. The recursive calls consume
                // the rest of the queue through the shared queue, nextPage and currentIndex.
                var queue = new Queue<PaginationInfo>(m_paginationInfo);
                var currentIndex = 0;
                var nextPage = queue.Count > 0 ? queue.Dequeue() : null;
                // The top-level call covers every presentation, starting at index 0.
                this.PublishInformations = this.PopulatePublishInfo(queue, 0, m_presentations.Count, ref nextPage, ref currentIndex, loadTasks);

                await Task.Delay(200).ConfigureAwait(true);
                // The Load tasks are already queued but are paused in LoadDocument until this gate
                // opens.
                m_waitable.TrySetResult(true); //Allow loading of documents

                await Task.WhenAll(loadTasks).ConfigureAwait(true);
                // SelectRecursive flattens folders, pages and leaves together, so an error on any
                // node disables saving.
                AreChartsLoaded = PublishInformations.SelectRecursive(info => info.Children).All(info => !info.HasError);
                if (!AreChartsLoaded)
                {
                    ErrorSink.ReportUserError("One or more charts could not be loaded, so saving this presentation to Amplify is disabled. See the errors below the chart titles. Restore the missing documents or remove the affected charts from the presentation, then try again.");
                }
            }
            catch (Exception e)
            {
                ErrorSink.ReportError(e, "Failed to load presentation");
            }
        }

        private async Task Load(PublishInformation pi, PresentationViewProperties p)
        {
            TaskUtilities.VerifyAccess();
            try
            {
                var document = await LoadDocument(p).ConfigureAwait(true);
                if (document is null)
                {
                    // A missing document is recorded as an error on the node instead of being
                    // thrown. Any message already on p takes precedence.
                    pi.ErrorMessage = p.ErrorMessage ?? "The referenced document could not be found.";
                    return;
                }

                var r = await document.CalculateAsync(new CalculationContext(), CancellationToken.None).ConfigureAwait(true);
                // Results are keyed by presentation id. A missing key means the document no longer
                // contains this chart.
                if (!r.Results.TryGetValue(p.PresentationId, out var readOnlyCalculationResult))
                {
                    pi.ErrorMessage = p.ErrorMessage ?? "The chart could not be loaded from the document.";
                    return;
                }

                pi.Thumbnail = await LoadThumbnail(document, p.PresentationId).ConfigureAwait(true);
                pi.Restrictions = await LoadRestrictions(document, readOnlyCalculationResult).ConfigureAwait(true);
                pi.Document = document;
                // A chart without bar-chart settings uses size profiles. A bar chart in
                // StandardizeChartWidth mode uses width profiles. Any other bar chart gets
                // neither.
                var barChartPresentationSettings = document.ManuscriptData.GetCalculationResult(p.PresentationId)?.InternalSettings as BarChartPresentationSettings;

                if (barChartPresentationSettings == null)
                {
                    this.ShowSizeProfiles = true;
                    pi.CanSetSizeProfile = true;
                    pi.PublishProfile = this.SelectedSizeProfile;

                    // A per-chart size model is created only when the licensed data banner
                    // applies.
                    if (pi.Restrictions.ShowLicensedDataBanner)
                    {
                        pi.ChartSizes = this.CreateChartSizeViewModel(GetCurrentSize(document, readOnlyCalculationResult));
                    }
                }
                else if (barChartPresentationSettings?.Properties?.WidthMode == WidthMode.StandardizeChartWidth)
                {
                    this.ShowWidthProfiles = true;
                    pi.CanSetWidthProfile = true;
                    pi.PublishProfile = this.SelectedWidthProfile;

                    if (pi.Restrictions.ShowLicensedDataBanner)
                    {
                        pi.ChartWidths = this.CreateChartWidthViewModel();
                    }
                }
            }
            catch (Exception e)
            {
                // The error is stored on the node, so the all-nodes check in InternalLoad sees it
                // and disables saving.
                pi.ErrorMessage = e.Message;
                ErrorSink.ReportError(e, "Failed to load document " + p.ActualDocumentPath?.FileNameWithoutExtension);
            }
        }

        /// <summary>
        /// Consumes presentations from currentIndex while currentIndex &lt; currentStartIndex +
        /// currentLength. For example, take five presentations whose PaginationInfoIndex matches
        /// their position, and nextPage with PageStart 1 and PageLength 2. Index 0 becomes a leaf.
        /// At index 1, a page node recurses with start 1 and length 2, takes in indices 1 and 2,
        /// and returns with currentIndex at 3. The outer loop then continues at 3.
        /// </summary>
        private List<PublishInformation> PopulatePublishInfo(Queue<PaginationInfo> pagination, int currentStartIndex, int currentLength, ref PaginationInfo? nextPage, ref int currentIndex, List<Task> loadTasks)
        {
            var presInfos = new List<PublishInformation>();
            while (currentIndex < currentStartIndex + currentLength)
            {
                var currentPres = m_presentations.ElementAt(currentIndex);
                if (nextPage != null)
                {
                    // The folder check runs before the page check, so a folder starting at the
                    // same index wraps the page.
                    if (currentPres.PaginationInfoIndex == nextPage.FolderStart)
                    {
                        var length = nextPage.FolderLength;
                        var name = nextPage.Name;

                        // The following entry is dequeued before recursing, so the nested call
                        // tests against the next boundary, not this one.
                        nextPage = pagination.Count > 0 ? pagination.Dequeue() : null;
                        var pubInfo = new PublishInformation
                        {
                            Title = $"Folder: {name}",
                            Children = this.PopulatePublishInfo(pagination, currentPres.PaginationInfoIndex, length!.Value, ref nextPage, ref currentIndex, loadTasks),
                        };
                        presInfos.Add(pubInfo);
                        // currentIndex is not incremented here, because the recursive call already
                        // moved it past its children.
                        continue;
                    }
                    if (currentPres.PaginationInfoIndex == nextPage.PageStart) //Is Page
                    {
                        var length = nextPage.PageLength;
                        var name = nextPage.Name;

                        nextPage = pagination.Count > 0 ? pagination.Dequeue() : null;
                        var pubInfo = new PublishInformation
                        {
                            Title = name,
                            Children = this.PopulatePublishInfo(pagination, currentPres.PaginationInfoIndex, length!.Value, ref nextPage, ref currentIndex, loadTasks),
                        };
                        presInfos.Add(pubInfo);
                        continue;
                    }
                    // A presentation that sits exactly at the end of the pending entry's range
                    // causes that entry to be skipped and the next one dequeued. The presentation
                    // itself still becomes a leaf. A null length makes the sum null, so that
                    // comparison is false.
                    if (currentPres.PaginationInfoIndex == nextPage?.PageLength + nextPage?.PageStart || currentPres.PaginationInfoIndex == nextPage?.FolderLength + nextPage?.FolderStart)
                    {
                        nextPage = pagination.Count > 0 ? pagination.Dequeue() : null;
                    }
                }

                var pi = new PublishInformation
                {
                    Title = currentPres.Properties.Name,
                };
                // The load starts immediately but pauses inside LoadDocument until m_waitable
                // completes.
                loadTasks.Add(this.Load(pi, currentPres.Properties));
                presInfos.Add(pi);
                currentIndex++;
            }
            return presInfos;
        }

        private async Task<DataDocumentBase?> LoadDocument(PresentationViewProperties p)
        {
            TaskUtilities.VerifyAccess();
            await m_waitable.Task.ConfigureAwait(true);
            var documentReference = await m_binderDocumentManager.LoadDocument(p).ConfigureAwait(true);
            if (documentReference is null)
            {
                return null;
            }
            // Keeps the document reference alive for five minutes after loading.
            DocumentKeepAlive.KeepAlive(documentReference, TimeSpan.FromMinutes(5));
            // The cast throws if the loaded document is not a DataDocumentBase. That throw is then
            // caught in Load.
            return (DataDocumentBase)documentReference.Document;
        }
    }
}
