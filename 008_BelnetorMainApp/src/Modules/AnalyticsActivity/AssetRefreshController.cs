/*
 * Runs three refresh flows for published analytics content. Each flow builds a
 * ChartResourceRefreshDialogViewModel around a local RefreshResourceAsync callback and shows it
 * modally on the foreground scheduler; the real work happens only when the dialog invokes that
 * callback. GetSomeMetadata supplies title, thumbnail and a sources flag from an XML metadata
 * request. GetAnalyticsDocumentFromResource turns a downloaded resource string into a loaded
 * AnalyticsDocument that ChartResourceFactory can regenerate. The two published-asset flows give
 * regenerated resources fresh GUID ids, rewrite resource references and layout chart ids, save the
 * asset, and return a link built from AmplifyUrl and the storage id.
 */
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.PublishedAssetDtoService;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Services.ChartResourceFactory;
using ZallaRen.Common;
using ZallaRen.Common.Exceptions;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.PublishedAssets;
using ZallaRen.WpfClient.Settings;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using ChartResource = ZallaRen.Analytics.PublishedAssetDtoService.ChartResource;
using AssetDocument = ZallaRen.AnalyticsProperties.PublishedAssets.AssetDocument;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// Holds no per-call state, so each public method keeps its own view model and captured path
    /// inside its local callback.
    /// </summary>
    public sealed class AssetRefreshController
    {
        private readonly IResolver m_resolver;
        private readonly IQuanovelStorageProvider m_mbStorage;
        private readonly ModalDialogHost m_modalDialogHost;
        /// <summary>
        /// A delegate rather than an instance, so every refresh call obtains a factory from it at
        /// the moment of use.
        /// </summary>
        private readonly Func<ChartResourceFactory> m_chartResourceFactory;
        private readonly PublishedAssetDtoService m_publishedAssetService;
        private readonly IAmplifyConfiguration m_amplifyConfig;
        private readonly IDocumentFactory m_documentFactory;

        public AssetRefreshController(
            IResolver resolver,
            IQuanovelStorageProvider mbStorage,
            ModalDialogHost modalDialogHost,
            Func<ChartResourceFactory> chartResourceFactory,
            PublishedAssetDtoService publishedAssetService,
            IAmplifyConfiguration amplifyConfig,
            IDocumentFactory documentFactory)
        {
            m_resolver = resolver;
            m_mbStorage = mbStorage;
            m_modalDialogHost = modalDialogHost;
            m_chartResourceFactory = chartResourceFactory;
            m_publishedAssetService = publishedAssetService;
            m_amplifyConfig = amplifyConfig;
            m_documentFactory = documentFactory;
        }

        /// <summary>
        /// Fetches metadata up front for the dialog's title and image, then lets the callback
        /// create a brand-new .mbndc chart file beside the stored file instead of saving into the
        /// asset.
        /// </summary>
        public async Task ShowRefreshChartResourceDialog(Mri path)
        {
            TaskUtilities.VerifyAccess();

            string oldChartId = path.ChartId.ToString();
            TaskUtilities.VerifyAccess();
            // ConfigureAwait(true) keeps the continuation on the captured context, so the dialog
            // view model below is built there.
            var (imageData, title, allSourcesAvailableToQuanovel) = await GetSomeMetadata(path).ConfigureAwait(true);

            async Task<Uri?> RefreshResourceAsync()
            {
                // Awaiting the foreground scheduler resumes the callback on it before any storage
                // or download work starts.
                await m_resolver.Resolve<IForeground>().TaskScheduler;

                // The new chart file goes into the parent of the storage path; a missing or
                // non-directory parent stops the refresh before any download.
                var directory = (await m_mbStorage.GetPath(path.FileNameWithoutExtension).ConfigureAwait(true)).ParentPath();
                if (directory is null || !directory.IsDirectory)
                {
                    throw new ArgumentException("Could not determine directory for path.", nameof(path));
                }

                // ChartTitle is passed to Create as the new chart's title, so it is checked before
                // the network request.
                if (path.ChartTitle == null)
                {
                    throw new ArgumentException("Member ChartTitle was null.", nameof(path));
                }

                // Only one resource id is requested, so the first JSON element is read as a
                // dictionary and indexed by that same DocumentResource() key; if the key is
                // missing, the indexer throws KeyNotFoundException.
                var requestUrl = $"ClientsFile?a=get_asset_resources&id={path.Id}&resource_ids={oldChartId.DocumentResource()}";
                var response = await m_resolver.Resolve<IWebConnector>().DownloadJsonAsync<JsonDocument[]>(requestUrl).ConfigureAwait(true);
                var entityContentString = JsonSerializer.Deserialize<Dictionary<string, string>>(response[0])![oldChartId.DocumentResource()];

                var document = await GetAnalyticsDocumentFromResource(entityContentString).ConfigureAwait(true);

                // A random GUID name keeps the new file from colliding with any existing chart
                // file in the directory.
                var fileName = Guid.NewGuid().ToString() + ".mbndc";
                // Of the tuple Create returns, only the second element, the link, is kept and
                // handed back to the dialog.
                var (_, refreshedResourceLink, _, _) = await m_chartResourceFactory().Create(directory.Combine(fileName),
                    path.ChartTitle,
                    null,
                    null,
                    document,
                    document.ManuscriptData.PresentationAnalysisId,
                    allSourcesAvailableToQuanovel,
                    EntityDownloadReason.PublishNewChartResource).ConfigureAwait(true);

                return refreshedResourceLink;
            }

            // The fallback title "Chart Resource" is used when the metadata had no title element.
            var viewModel = m_resolver.Resolve<ChartResourceRefreshDialogViewModel>(
                new ChartResourceRefreshDialogViewModel.CtorParams(RefreshResourceAsync,
                    title ?? "Chart Resource",
                    true,
                    "Refresh this chart?",
                    "The chart has been refreshed.",
                    imageData));

            await m_resolver.Resolve<IForeground>().TaskScheduler;
            // Showing the dialog is the last step, after the awaited switch to the foreground
            // scheduler.
            m_modalDialogHost.ShowDialog(viewModel);
        }

        /// <summary>
        /// Regenerates a single chart inside a published asset and saves the asset with that
        /// chart's resources replaced.
        /// </summary>
        public async Task RefreshChartInPublishedAsset(Mri path)
        {
            TaskUtilities.VerifyAccess();

            if (path.ChartId == null)
            {
                throw new ArgumentException("Expected chart id as parameter", nameof(path));
            }

            // textual representation of chart id
            var chartId = path.ChartId.Value.ToString();

            // Declared before the local function so the callback can capture it; it is assigned
            // before the dialog is shown, and the null check inside the callback only guards that
            // order.
            ChartResourceRefreshDialogViewModel? viewModel = null;

            var thumb = await m_publishedAssetService.GetThumbnailForResource(path.Id, chartId).ConfigureAwait(true);

            var name = StringUtilities.IsNullOrWhiteSpace(path.ChartTitle) ? "Chart" : path.ChartTitle;

            viewModel = m_resolver.Resolve<ChartResourceRefreshDialogViewModel>(
                new ChartResourceRefreshDialogViewModel.CtorParams(RefreshResourceAsync, name ?? "Asset", false, "Refresh chart in asset", "The chart in the asset has been refreshed.", thumb));

            async Task<Uri?> RefreshResourceAsync()
            {
                TaskUtilities.VerifyAccess();

                if (viewModel == null)
                {
                    throw new UnreachableException("Calling this method should not be possible without initialising the view model.");
                }

                // Progress adds 33 after reading and 33 after regenerating, then jumps to 100;
                // from 0 that runs 33, 66, 100.
                const int asset_read_fraction = 33;
                viewModel.ProgressMessage = "Reading asset.";
                PublishedAssetDto publishedAssetDto = await m_publishedAssetService.GetAssetWithResources(path.WithoutQuery()).ConfigureAwait(true);

                viewModel.ProgressValue += asset_read_fraction;
                Uri? refreshedResourceLink;
                // Single demands exactly one document resource whose suffix-free id equals the
                // chart id; zero or several matches throw InvalidOperationException.
                var documentId = publishedAssetDto.ResourceReferences.Single(r => r.IsDocumentResource() && r.WithoutSuffix() == chartId);
                viewModel.ProgressMessage = FormattableString.Invariant($"Refreshing chart");

                // replacement
                var newChartResourceId = Guid.NewGuid();

                var metadata_ =
                    await m_publishedAssetService.GetAssetResources(path.WithoutQuery(),
                    new[] { documentId }).ConfigureAwait(true);

                // One id was requested, so exactly one entry is expected; Single throws otherwise.
                var document = await GetAnalyticsDocumentFromResource(metadata_.Single().Value).ConfigureAwait(true);

                var (entityResources, thumbnail) = await m_chartResourceFactory().GetResourcesWithThumbnail(document,
                    document.ManuscriptData.PresentationAnalysisId,
                    newChartResourceId.ToString(),
                    EntityDownloadReason.PublishNewChartResource).ConfigureAwait(true);

                viewModel.ProgressValue += asset_read_fraction;
                viewModel.ProgressMessage = "Saving asset.";

                // Resources holds only the regenerated entries, while ResourceReferences keeps
                // every reference whose suffix-free id differs from the chart id and appends the
                // new keys.
                publishedAssetDto.Resources = entityResources;
                publishedAssetDto.ResourceReferences = publishedAssetDto.ResourceReferences.Where(r => r.WithoutSuffix() != chartId).Concat(entityResources.Keys).ToList();

                publishedAssetDto.Path = (await m_mbStorage.GetPath(path.Id).ConfigureAwait(true));

                // OfType skips nulls and non-ChartResource entries, and Single requires exactly
                // one chart with the old id, which then takes the new GUID string.
                publishedAssetDto.Asset.Layout.Pages.SelectMany(p => p.Charts).ToList().OfType<ChartResource>().Single(c => c?.Id == chartId).Id = newChartResourceId.ToString();

                // The asset thumbnail changes only when the refreshed chart is the first chart on
                // the first page and the factory produced a thumbnail.
                if (publishedAssetDto.Asset?.Layout?.Pages?.First()?.Charts?.First()?.Id == chartId && thumbnail != null)
                {
                    // try to replace thumbnail
                    publishedAssetDto.SetThumbnail(thumbnail);
                }

                await m_publishedAssetService.Save(publishedAssetDto).ConfigureAwait(true);

                var publishedPath = await m_mbStorage.GetPath(path.Id).ConfigureAwait(true);
                var id = await m_mbStorage.GetId(publishedPath).ConfigureAwait(true);

                // The returned link points at the web view of the saved asset, keyed by the id
                // storage reports for its path.
                refreshedResourceLink = new Uri($"{m_amplifyConfig.AmplifyUrl}/asset/{id}");

                viewModel.ProgressValue = 100;
                viewModel.ProgressMessage = "Done.";

                return refreshedResourceLink;
            }

            await m_resolver.Resolve<IForeground>().TaskScheduler;
            m_modalDialogHost.ShowDialog(viewModel);
        }

        /// <summary>
        /// Regenerates every document resource of a published asset and rewrites all affected ids
        /// in one save.
        /// </summary>
        public async Task RefreshPublishedAsset(Mri path)
        {
            TaskUtilities.VerifyAccess();

            ChartResourceRefreshDialogViewModel? viewModel = null;

            TaskUtilities.VerifyAccess();
            var (thumb, title, allSourcesAvailableToQuanovel) = await GetSomeMetadata(path).ConfigureAwait(true);

            viewModel = null;
            viewModel = m_resolver.Resolve<ChartResourceRefreshDialogViewModel>(
                new ChartResourceRefreshDialogViewModel.CtorParams(RefreshResourceAsync, title ?? "Asset", false, "Refresh this asset?", "The asset has been refreshed.", thumb));

            async Task<Uri?> RefreshResourceAsync()
            {
                TaskUtilities.VerifyAccess();

                if (viewModel == null)
                {
                    throw new UnreachableException("Calling this method should not be possible without initialising the view model.");
                }

                await m_resolver.Resolve<IForeground>().TaskScheduler;

                Uri? refreshedResourceLink;
                // Ten points are reserved before and after the per-chart loop; with 4 charts each
                // step is (100 - 20) / 4 = 20, giving 10, 30, 50, 70, 90, then 100.
                const int asset_read_fraction = 10;
                viewModel.ProgressMessage = "Reading asset.";

                var publishedAssetDto = await m_publishedAssetService.GetAssetWithResources(path.WithoutQuery()).ConfigureAwait(true);

                viewModel.ProgressValue = asset_read_fraction;

                // Only document resources are refreshed; all other references pass through
                // unchanged.
                List<string> resourcesReferenceList = publishedAssetDto.ResourceReferences
                    .Where(r => r.IsDocumentResource()).ToList();

                var resourcesList =
                    await m_publishedAssetService.GetAssetResources(path.WithoutQuery(), resourcesReferenceList).ConfigureAwait(true);

                // Chart resource only
                Dictionary<string, string> entityContent = resourcesList;

                Dictionary<string, string> resources = new();

                // With no document resources the step is an infinite double, but the loop never
                // runs, so it is never added.
                double progressFractionStep = (100d - (2 * asset_read_fraction)) / entityContent.Count;

                // Maps each old suffix-free chart id to its new GUID so the layout can be
                // rewritten after all charts are regenerated.
                Dictionary<string, Guid> replacementChartIdLookup = new();

                // The first chart of the first page decides which regenerated thumbnail replaces
                // the asset's; null-conditional access makes an empty layout yield null, so no
                // thumbnail is replaced.
                var thumbnailChartId = publishedAssetDto.Asset.Layout.Pages.FirstOrDefault()?.Charts?.FirstOrDefault()?.Id;

                // WithIndex pairs each entry with its position, which only feeds the "n of total"
                // progress message.
                foreach (var ((documentId, entityContentString), index) in entityContent.WithIndex())
                {
                    viewModel.ProgressMessage = FormattableString.Invariant($"Refreshing chart {index + 1} of {entityContent.Count}");
                    var newChartResourceId = Guid.NewGuid();
                    var entityPartialUriString = documentId.WithoutSuffix();
                    replacementChartIdLookup[entityPartialUriString] = newChartResourceId;

                    var document = await GetAnalyticsDocumentFromResource(entityContentString).ConfigureAwait(true);

                    var (entityResources, chartThumb) = await m_chartResourceFactory().GetResourcesWithThumbnail(document,
                        document.ManuscriptData.PresentationAnalysisId,
                        newChartResourceId.ToString(),
                        EntityDownloadReason.PublishNewChartResource).ConfigureAwait(true);

                    if (entityPartialUriString == thumbnailChartId && chartThumb != null)
                    {
                        // try to replace thumbnail
                        publishedAssetDto.SetThumbnail(chartThumb);
                    }

                    // Resources from all charts are merged into one dictionary that becomes the
                    // asset's resource set.
                    resources.AddRange(entityResources);

                    viewModel.ProgressValue += progressFractionStep;
                }

                viewModel.ProgressMessage = "Saving asset.";

                // The storage path is assigned to the DTO and kept locally for the id lookup after
                // saving.
                var publishPath = publishedAssetDto.Path = (await m_mbStorage.GetPath(path.Id).ConfigureAwait(true));

                publishedAssetDto.Resources = resources;

                // Old references are compared without suffixes, so every suffix variant of a
                // refreshed chart is dropped before the new keys are appended.
                HashSet<string> old = resourcesReferenceList
                    .ToHashSet(r => r.WithoutSuffix());

                publishedAssetDto.ResourceReferences = publishedAssetDto.ResourceReferences.Where(
                    r => !old.Contains(r.WithoutSuffix())).Concat(resources.Keys).ToList();

                // ToList snapshots the charts before ids are changed in the loop.
                foreach (ChartResource? resource in publishedAssetDto.Asset.Layout.Pages.SelectMany(p => p.Charts).ToList().OfType<ChartResource>())
                {
                    var oldChartId = resource.Id;
                    if (replacementChartIdLookup.TryGetValue(oldChartId, out var newGuid))
                    {
                        // Since oldChartId is the whole Id, Replace turns it into exactly the new
                        // GUID string; for example an Id of "abc" mapped to a new GUID becomes
                        // that GUID's text.
                        resource.Id = resource.Id.Replace(oldChartId, newGuid.ToString());
                    }
                }

                await m_publishedAssetService.Save(publishedAssetDto).ConfigureAwait(true);

                var id = await m_mbStorage.GetId(publishPath).ConfigureAwait(true);

                refreshedResourceLink = new Uri($"{m_amplifyConfig.AmplifyUrl}/asset/{id}");

                viewModel.ProgressValue = 100;
                viewModel.ProgressMessage = "Done.";

                return refreshedResourceLink;
            }

            await m_resolver.Resolve<IForeground>().TaskScheduler;
            m_modalDialogHost.ShowDialog(viewModel);
        }

        /// <summary>
        /// Uses ConfigureAwait(false), so parsing may continue off the captured context; absent
        /// elements give a null title and thumbnail and a false flag.
        /// </summary>
        async Task<(byte[] thumbnail, string title, bool allSourcesAvailableToQuanovel)> GetSomeMetadata(Mri path)
        {
            var requestUrl = $"ClientsFile?a=get_metadata&ids={path.Id}";
            var xmlDownload = m_resolver.Resolve<IWebConnector>().DownloadXmlAsync(requestUrl).ConfigureAwait(false);
            // The XML reader is disposed when the method returns.
            using var metadataStream = XmlReader.Create((await xmlDownload).ResponseStream());

            // Expects a result/entry shape; title and thumbnail are children of entry, and the
            // flag sits under meta/publishmeta.
            XElement? flattenedResponse = XDocument.Load(metadataStream).Element("result")?.Element("entry");
            var title = flattenedResponse?.Element("title")?.Value;
            var thumbnailString = flattenedResponse?.Element("thumbnail")?.Value;

            // A thumbnail element with invalid base64 text makes Convert throw FormatException.
            var thumbnail = thumbnailString == null ? null : Convert.FromBase64String(thumbnailString);

            // The explicit bool? conversion of an XElement throws FormatException when the text is
            // not a valid boolean; a missing element gives false.
            var allSourcesAvailableToQuanovel = ((bool?)flattenedResponse?.Element("meta")?.Element("publishmeta")?.Element("AllSourcesAvailableToQuanovel")) ?? false;

            return (thumbnail, title, allSourcesAvailableToQuanovel);
        }

        /// <summary>
        /// Deserializes the stored asset document, loads the Document element under the
        /// published-asset XML namespace into ManuscriptLoadData, validates it, and copies it into
        /// a new AnalyticsDocument ready for chart generation.
        /// </summary>
        private async Task<AnalyticsDocument> GetAnalyticsDocumentFromResource(string strResource)
        {
            TaskUtilities.VerifyAccess();

            var assetDocument = PublishedAssetDtoService.ReadResource<AssetDocument>(strResource);
            var manuscriptDataXmlNode = XDocument.Load(new StringReader(assetDocument.EmbeddedDataXml));

            var document = m_documentFactory.Create<AnalyticsDocument>();
            var loadData = m_resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
            loadData.LoadFromXml(manuscriptDataXmlNode.Root.Element(ChartResourceFactoryBase.PublishedAssetXmlNamespace + "Document"));
            // Validation is awaited before LoadFromData, so the document is filled only from data
            // that passed it.
            await loadData.Validate().ConfigureAwait(true);

            document.ManuscriptData.LoadFromData(loadData);
            document.ManuscriptView.InitializePresentation();
            // The document exists only to feed the chart factory, and ShowInDocumentList is turned
            // off for it.
            document.ShowInDocumentList = false;

            return document;
        }
    }
}
