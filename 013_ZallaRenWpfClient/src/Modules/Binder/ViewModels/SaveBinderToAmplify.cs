/*
 * Uploads a binder's charts to Amplify as a draft published asset. SaveToAmplify checks the EULA,
 * flattens the binder tree into a numbered chart list plus folder and page ranges, and shows a
 * dialog where the user sets publish options. It then runs OnProgress under a progress popup.
 * OnProgress starts one render task per chart without waiting on each, and lays the charts out as
 * asset pages: title pages mark folder changes, and pages of up to four charts get multi-chart
 * layouts. Once every render has finished, the pages are serialized to JSON and stored with
 * metadata, and the asset's Amplify URL is then opened or copied. The dialog's publish infos are
 * matched to charts by position, so both flattened lists must share the same depth-first order.
 */
using ZallaRen.AccountSettings;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.ClientContract.Settings;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.PublishedAssets;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.Async;
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels;

public class SaveBinderToAmplify
{
    private readonly IOpenLinkInBrowser openLinkInBrowser;
    private readonly IStorageRepository storageRepository;
    private readonly ISettingsService settingsService;
    /// <summary>
    /// Used only after the upload, to look up the stored asset's id for the Amplify URL.
    /// </summary>
    private readonly IQuanovelStorageProvider mbStorage;
    private readonly IProgressTrackerController progressTracker;
    private readonly IErrorSink errorSink;
    private readonly IMessageBoxFacade messageBoxFacade;
    private readonly BinderDocumentManager binderDocumentManager;
    /// <summary>
    /// Invoked once per chart in CreateChartResource rather than held as a single instance.
    /// </summary>
    private readonly Func<ChartResourceFactory> chartResourceFactory;
    private readonly IAmplifyConfiguration amplifyConfig;
    private readonly IResolver resolver;
    private readonly AmplifyAccess amplifyAccess;
    private readonly IUsageCounter usageCounter;

    /// <summary>
    /// Supplies the binder's channel tree that FlattenCharts walks.
    /// </summary>
    private readonly BinderViewProperties properties;
    /// <summary>
    /// Supplies the binder name for the dialog and is passed to it along with the document manager.
    /// </summary>
    private readonly BinderViewModel model;

    public SaveBinderToAmplify(
        IOpenLinkInBrowser openLinkInBrowser,
        IStorageRepository storageRepository,
        ISettingsService settingsService,
        IQuanovelStorageProvider mbStorage,
        IProgressTrackerController progressTracker,
        IErrorSink errorSink,
        IMessageBoxFacade messageBoxFacade,
        BinderDocumentManager binderDocumentManager,
        Func<ChartResourceFactory> chartResourceFactory,
        IAmplifyConfiguration amplifyConfig,
        IResolver resolver,
        AmplifyAccess amplifyAccess,
        IUsageCounter usageCounter,
        BinderViewProperties properties,
        BinderViewModel model)
    {
        this.openLinkInBrowser = openLinkInBrowser;
        this.storageRepository = storageRepository;
        this.settingsService = settingsService;
        this.mbStorage = mbStorage;
        this.progressTracker = progressTracker;
        this.errorSink = errorSink;
        this.messageBoxFacade = messageBoxFacade;
        this.binderDocumentManager = binderDocumentManager;
        this.chartResourceFactory = chartResourceFactory;
        this.amplifyConfig = amplifyConfig;
        this.resolver = resolver;
        this.amplifyAccess = amplifyAccess;
        this.usageCounter = usageCounter;
        this.properties = properties;
        this.model = model;
    }

    public async Task SaveToAmplify()
    {
        TaskUtilities.VerifyAccess();
        // Without an accepted EULA nothing is uploaded; the user may only be sent to the Amplify
        // site before returning.
        if (!await amplifyAccess.CheckEula().ConfigureAwait(true))
        {
            if (messageBoxFacade.ShowDialog(
                    text: "You must accept the End User License Agreement before saving charts to Amplify.\nDo you want to visit the Amplify website to read and accept the EULA now?",
                    caption: "Quanovel",
                    buttons: new[] { ("OK", "ok"), ("Cancel", "cancel") },
                    defaultButton: "ok",
                    icon: TaskDialogIcon.Warning) == "ok")
            {
                openLinkInBrowser.BrowseTo(new Uri(amplifyConfig.AmplifyUrl));
            }
            return;
        }

        // Chart numbering starts at zero, so each chart's index equals its position in chartInfos,
        // which the multi-chart page code relies on when indexing.
        var startIndex = 0;

        var (chartInfos, paginationInfos) = FlattenCharts(properties.Channels, ref startIndex);
        // First() throws on a binder with no charts. The reference kept here is later compared by
        // identity to pick the thumbnail.
        var firstPresentation = chartInfos.First().Item2;

        var vm = resolver.Resolve<BinderToChartResourceViewModel>(
            new PresentationInformation(model.Name),
            chartInfos,
            paginationInfos,
            model,
            binderDocumentManager);

        usageCounter.Increment(vm.ShouldOpenChartResourceInAmplify ? "Framework.WpfClient.CreateDraftAssetFromPresentation.OpenAmplify" : "Framework.WpfClient.CreateDraftAssetFromPresentation");
        var result = resolver.Resolve<IModalDialogHost>().ShowDialog(vm);
        // A cancelled or closed dialog (false or null) ends the save before any rendering.
        if (!result.HasValue || !result.Value)
        {
            return;
        }

        var progressBar = new ProgressBar();
        // One progress step per chart plus one for the final file write, e.g. 3 charts give p =
        // 0.25 and four steps reach 1.0.
        var p = 1.0 / (chartInfos.Count + 1);

        var cts = new CancellationTokenSource();
        try
        {
            // OnProgress is started here with the token of the same source that is handed to the
            // tracker. The filter below swallows only cancellations raised by that source.
            progressTracker.AwaitWithPopup(
               OnProgress(() => progressBar.Progress += p, cts.Token),
               cts,
               "Adding charts to Amplify asset",
               progressBar);
        }
        catch (OperationCanceledException) when (cts.IsCancellationRequested)
        {
        }

        async Task OnProgress(Action onProgress, CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();

            var thumbnail = Array.Empty<byte>();

            var pages = new List<AssetPage>();
            var resourceIds = new ConcurrentBag<string>();
            var tasks = new List<Task>();

            // Page ranges are consumed in order. A LinkedList is used so that
            // MaybeAddTitleIfTooBig can put the remainder of a split page back at the front.
            var pageInfos = new LinkedList<PaginationInfo>(paginationInfos.Where(f => f is { PageStart: not null, FolderStart: null }));

            var folderInfos = new List<PaginationInfo>();
            folderInfos.AddRange(paginationInfos.Where(f => f is { PageStart: null, FolderStart: not null }));
            // Folder ranges are dequeued in FlattenCharts order, where an outer folder precedes
            // folders nested at the same start, so outer folders are pushed first.
            var folderQueue = new Queue<PaginationInfo>(folderInfos);

            // Holds the folders enclosing the current chart. hasActiveFolder marks that the set
            // changed and a title page is due.
            var activeFolders = new Stack<PaginationInfo>();
            bool hasActiveFolder = false;

            var pageInfo = PopPageInfo(pageInfos);
            var publishInfos = FlattenInfos(vm.PublishInformations);
            foreach (var ((index, chartData), publishInfo) in chartInfos.ZipSafe(publishInfos))
            {
                if (pageInfo is not null)
                {
                    // Charts after the first of a multi-chart page are skipped because the page's
                    // first index already queued renders for all of them.
                    if (index > pageInfo.PageStart && index < pageInfo.PageStart + pageInfo.PageLength)
                    {
                        continue;
                    }

                    // At the exact end of the current page range, the next range becomes current.
                    // That range may be the remainder of a split page.
                    if (index == pageInfo.PageStart + pageInfo.PageLength)
                    {
                        pageInfo = PopPageInfo(pageInfos);
                    }
                }

                // Closing a folder also sets the flag, so leaving a folder emits a title page
                // naming only the folders still open, possibly an empty title.
                while (activeFolders.Count > 0 && index >= activeFolders.Peek().FolderLength + activeFolders.Peek().FolderStart)
                {
                    activeFolders.Pop();
                    hasActiveFolder = true;
                }

                while (folderQueue.Count > 0 && index == folderQueue.Peek().FolderStart)
                {
                    activeFolders.Push(folderQueue.Dequeue());
                    hasActiveFolder = true;
                }

                // Stack enumeration runs from the top, so the innermost folder name comes first,
                // e.g. "Inner / Outer".
                var title = string.Join(" / ", activeFolders.Select(f => f.Name));

                if (hasActiveFolder)
                {
                    hasActiveFolder = false;

                    var folderPage = AssetPage.WithLayout(AssetPageLayout.Title);
                    folderPage.Title = title;
                    pages.Add(folderPage);
                }

                AssetPage page;
                // A null pageInfo makes the comparison false, so charts outside any page range get
                // a Single layout.
                if (index == pageInfo?.PageStart && pageInfo.PageLength is > 0)
                {
                    // Pages longer than four are split: e.g. a 6-chart page at index 10 becomes a
                    // Quadruple for 10–13, and a pushed-back range at 14 of length 2 later yields
                    // a Double.
                    var layout = pageInfo.PageLength switch
                    {
                        1 => AssetPageLayout.Single,
                        2 => AssetPageLayout.Double,
                        3 => AssetPageLayout.Triple,
                        4 => AssetPageLayout.Quadruple,
                        _ => MaybeAddTitleIfTooBig(ref pageInfo)
                    };

                    page = AssetPage.WithLayout(layout);
                    page.Title = pageInfo.Name;
                }
                else
                {
                    page = AssetPage.WithLayout(AssetPageLayout.Single);
                }

                if (page.Layout == AssetPageLayout.Single)
                {
                    // Single pages render the current chart directly, whether it is a one-chart
                    // page or an unpaged chart.
                    tasks.Add(WriteChartResource(page, 0, chartData, publishInfo));
                }
                else if (page.Layout == AssetPageLayout.Quadruple)
                {
                    tasks.Add(WriteChartResource(page, 0, chartInfos[index].Item2, publishInfos[index]));
                    tasks.Add(WriteChartResource(page, 2, chartInfos[index + 1].Item2, publishInfos[index + 1]));
                    tasks.Add(WriteChartResource(page, 1, chartInfos[index + 2].Item2, publishInfos[index + 2]));
                    tasks.Add(WriteChartResource(page, 3, chartInfos[index + 3].Item2, publishInfos[index + 3]));
                }
                else
                {
                    // Double and Triple layouts fill slots in chart order.
                    for (var i = 0; i < pageInfo.PageLength; i++)
                    {
                        tasks.Add(WriteChartResource(page, i, chartInfos[index + i].Item2, publishInfos[index + i]));
                    }
                }

                // Yields between pages so the UI thread can process other work while render tasks
                // run.
                await Task.Yield();
                pages.Add(page);
            }

            // When the binder has any page range, an untitled title page is put first unless a
            // folder title page already leads.
            if (paginationInfos.Any(f => f.FolderStart is null) && pages.First().Layout != AssetPageLayout.Title)
            {
                pages.Insert(0, AssetPage.WithLayout(AssetPageLayout.Title));
            }

            // Waiting on all renders before serializing ensures every page slot, the thumbnail and
            // the resource id set are complete.
            await Task.WhenAll(tasks).ConfigureAwait(true);

            cancellationToken.ThrowIfCancellationRequested();

            var assetAuthor = await this.settingsService.Load<AssetAuthorSettings>(AssetAuthorSettings.Key).ConfigureAwait(true);

            // Copies the page list into an ObservableCollection, the form in which AssetLayout
            // takes its pages.
            var observablePages = new ObservableCollection<AssetPage>();
            foreach (var page in pages)
            {
                observablePages.Add(page);
            }

            var json = JsonSerializer.Serialize(
                new PublishedAsset(new AssetLayout(observablePages),
                    new AssetInteractivity(enableSharing: true, enableExport: true, enableDownloadRawData: true, includeExpressions: true, includeAssetTitle: true, includeBranding: false, includeAssetContributorsFromPublisher: false)) { PublisherEmail = assetAuthor?.Email });

            var data = Encoding.UTF8.GetBytes(json);

            // Each save gets a fresh GUID file name in the directory chosen in the dialog.
            var path = vm.SelectedDirectory.DirectoryItem.Path.Combine(Guid.NewGuid() + ".mbnda");

            var quanovelSettings = new PublishedAssetFileMeta(assetAuthor?.Author, isPublished: true, accessSettings: new PublishedAssetAccessSettingsMeta(requiresAmplifyAccount: false, allowSharing: true, sharedWith: [], sharedWithGroups: []), copyrightOwner: assetAuthor?.Company, false, null);

            // The payload carries the JSON bytes, their length and all resource ids the charts
            // used, joined with ";".
            await storageRepository.WriteFile(
                path,
                [data, data.Length, null, resourceIds.JoinStrings(";")],
                new FileMetadata()
                {
                    Title = vm.Title,
                    Thumbnail = thumbnail,
                    PublishedAssetFileMeta = quanovelSettings
                },
                true).ConfigureAwait(true);

            // Final progress step, counted by the +1 in p.
            onProgress.Invoke();

            this.messageBoxFacade.ShowDialog(
                text: vm.ShouldOpenChartResourceInAmplify ? "Presentation was successfully uploaded as a draft to Amplify, and will now be opened." : "Presentation was successfully uploaded as a draft to Amplify.",
                "Uploaded to Amplify",
                buttons: new[] { ("OK", "ok") },
                defaultButton: "ok",
                icon: TaskDialogIcon.Information);

            // The id is looked up from the path just written, so the URL points at this upload.
            var assetId = await this.mbStorage.GetId(path).ConfigureAwait(true);
            var amplifyUrl = new Uri(FormattableString.Invariant($"{amplifyConfig.AmplifyUrl}/asset/{assetId}"));

            if (vm.ShouldOpenChartResourceInAmplify)
            {
                this.openLinkInBrowser.BrowseTo(amplifyUrl);
            }
            else
            {
                ClipboardUtilities.SetClipboardText(amplifyUrl.AbsoluteUri, this.errorSink);
            }

            // Shortens the current page to four charts and queues the rest as an unnamed page
            // range starting four charts later.
            AssetPageLayout MaybeAddTitleIfTooBig(ref PaginationInfo page)
            {
                pageInfos.AddFirst(new PaginationInfo(null, null, null, page.PageStart + 4, page.PageLength - 4));
                page = page with { PageLength = 4 };
                return AssetPageLayout.Quadruple;
            }

            // Fills the given slot once the chart resource exists and advances progress by one
            // chart step.
            async Task WriteChartResource(AssetPage page, int index, PresentationViewProperties chartData, PublishInformation publishInfo)
            {
                page.Charts[index] = await CreateChartResource(chartData, publishInfo, cancellationToken).ConfigureAwait(false);
                onProgress.Invoke();
            }

            // Renders one chart into a temp file in the target directory. Image export needs
            // ImageSize set, since .Value throws on null; otherwise the publish profile is used.
            async Task<ChartResource> CreateChartResource(PresentationViewProperties chartData, PublishInformation publishInfo, CancellationToken cancellationToken)
            {
                var tempPath = CreateTempPath();

                ChartResource resource;
                byte[] image;
                IEnumerable<string> usedResourceIds;
                if (publishInfo.Restrictions.ExportAsImage)
                {
                    (resource, _, image, usedResourceIds) = await chartResourceFactory().CreateImage(
                        tempPath,
                        publishInfo.Title,
                        publishInfo.ImageSize.Value,
                        chartData.DocumentPath2,
                        publishInfo.Document,
                        chartData.PresentationId,
                        publishInfo.Restrictions.AllSourcesAvailableToQuanovel,
                        default(EntityDownloadReason),
                        cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    (resource, _, image, usedResourceIds) = await chartResourceFactory().Create(
                        tempPath,
                        publishInfo.Title,
                        publishInfo.PublishProfile,
                        chartData.DocumentPath2,
                        publishInfo.Document,
                        chartData.PresentationId,
                        publishInfo.Restrictions.AllSourcesAvailableToQuanovel,
                        default(EntityDownloadReason),
                        cancellationToken).ConfigureAwait(false);
                }

                // Resource ids go into a ConcurrentBag because render tasks can complete
                // concurrently.
                usedResourceIds.ForEach(resourceIds.Add);
                // Only the first flattened chart's image becomes the asset thumbnail. If it is
                // never rendered, the thumbnail stays empty.
                if (ReferenceEquals(chartData, firstPresentation))
                {
                    thumbnail = image;
                }

                return resource;
            }
        }

        Mri CreateTempPath()
        {
            return vm.SelectedDirectory.DirectoryItem.Path.Combine(Guid.NewGuid() + ".mbndctemp");
        }
    }

    /// <summary>
    /// Depth-first flattening that keeps only leaves: nodes with children are replaced by their
    /// flattened children, e.g. [A{B, C}, D] gives [B, C, D].
    /// </summary>
    private static List<PublishInformation> FlattenInfos(List<PublishInformation> infos)
    {
        var result = new List<PublishInformation>();

        foreach (var publishInformation in infos)
        {
            if (publishInformation.Children is not null)
            {
                result.AddRange(FlattenInfos(publishInformation.Children));
            }
            else
            {
                result.Add(publishInformation);
            }
        }

        return result;
    }

    /// <summary>
    /// Depth-first walk that numbers presentations through the shared startIndex and records each
    /// folder and page as a start and length range. A container's entry is added before those of
    /// its contents. E.g. a folder holding one chart and then a two-chart page, starting at 0,
    /// yields charts 0–2, folder (0, 3) and page (1, 2).
    /// </summary>
    private static (List<(int, PresentationViewProperties)>, List<PaginationInfo>) FlattenCharts(ICollection<BinderItemPropertiesBase> channels, ref int startIndex)
    {
        var channelsResult = new List<(int, PresentationViewProperties)>();
        var paginationInfos = new List<PaginationInfo>();

        foreach (var channel in channels)
        {
            switch (channel)
            {
                case FolderViewProperties folder:
                    {
                        var folderStart = startIndex;
                        var (innerChannelsResult, innerPaginationInfos) = FlattenCharts(folder.Channels, ref startIndex);

                        channelsResult.AddRange(innerChannelsResult);
                        // Length is how far the shared counter advanced inside the container, so
                        // it counts nested charts too.
                        var folderLength = startIndex - folderStart;
                        paginationInfos.Add(new PaginationInfo(folder.Name, PageStart: null, PageLength: null, FolderStart: folderStart, FolderLength: folderLength));
                        paginationInfos.AddRange(innerPaginationInfos);
                        break;
                    }
                case PageViewProperties page:
                    {
                        var pageStart = startIndex;
                        var (innerChannelsResult, innerPaginationInfos) = FlattenCharts(page.Channels, ref startIndex);

                        channelsResult.AddRange(innerChannelsResult);
                        var pageLength = startIndex - pageStart;
                        paginationInfos.Add(new PaginationInfo(page.Name, FolderStart: null, FolderLength: null, PageStart: pageStart, PageLength: pageLength));
                        paginationInfos.AddRange(innerPaginationInfos);
                        break;
                    }
                case PresentationViewProperties presentation:
                    channelsResult.Add((startIndex++, presentation));
                    break;
                // Other item kinds are ignored and take no index.
                default:
                    break;
            }
        }

        return (channelsResult, paginationInfos);
    }

    /// <summary>
    /// Removes and returns the first range, or null when none remain.
    /// </summary>
    private static PaginationInfo? PopPageInfo(LinkedList<PaginationInfo> pageInfos)
    {
        PaginationInfo? pageInfo = null;
        if (pageInfos.Count > 0)
        {
            pageInfo = pageInfos.First();
            pageInfos.RemoveFirst();
        }

        return pageInfo;
    }
}
