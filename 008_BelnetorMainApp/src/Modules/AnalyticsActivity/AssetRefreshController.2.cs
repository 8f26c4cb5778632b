/*
 * Drives three refresh flows for published charts and assets. Each public method first gathers a
 * title and thumbnail, then builds a ChartResourceRefreshDialogViewModel around a local async
 * refresh callback, switches to the foreground scheduler and shows it through the modal dialog
 * host. The callbacks download existing document resources, rebuild an AnalyticsDocument from each
 * through GetAnalyticsDocumentFromResource, and have the chart resource factory regenerate output
 * under a fresh GUID. The single-chart flow writes a new .mbndc file beside the stored file, while
 * the asset flows swap resources, rewrite chart ids in the layout, save through the published
 * asset service and return a link built from AmplifyUrl and the stored id.
 */
using ZallaRen.WpfClient.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document.ManuscriptDataModel;
using ZallaRen.Analytics.PublishedAssetDtoService;
using ZallaRen.Common;
using ZallaRen.Common.Exceptions;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.AnalyticsProperties.Services.ChartResourceFactory;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.PublishedAssets;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
	public sealed class AssetRefreshController
	{
		/// <summary>
		/// Only stores the injected services; no argument is checked here, so a null dependency
		/// fails later at first use.
		/// </summary>
		public AssetRefreshController(
			IResolver resolver,
			IStorageRepository storage,
			ModalDialogHost modalDialogHost,
			ChartResourceFactory chartResourceFactory,
			IDefaultBrowser browser,
			PublishedAssetDtoService publishedAssetService,
			IAmplifyConfiguration amplifyConfig,
			IDocumentFactory documentFactory)
		{
			m_resolver = resolver;
			m_storage = storage;
			m_modalDialogHost = modalDialogHost;
			m_chartResourceFactory = chartResourceFactory;
			m_browser = browser;
			m_publishedAssetService = publishedAssetService;
			m_amplifyConfig = amplifyConfig;
			m_documentFactory = documentFactory;
		}

		public async Task ShowRefreshChartResourceDialog (Mri path)
		{
			TaskUtilities.VerifyAccess();

			// Captured once so the local callback can both request the resource and look it up in
			// the response by the same key.
			var oldChartId = path.ChartId.ToString();

			TaskUtilities.VerifyAccess();
			// ConfigureAwait(true) resumes on the calling context, since GetSomeMetadata itself
			// continues with ConfigureAwait(false).
			var (thumbnail, chartName, allSourcesAvailableToQuanovel) = await GetSomeMetadata(path).ConfigureAwait(true);

			ChartResourceRefreshDialogViewModel viewModel = this.m_resolver.Resolve<ChartResourceRefreshDialogViewModel>(new ChartResourceRefreshDialogViewModel.CtorParams(RefreshResourceExecute, chartName ?? "Chart Resource", isChartResource: true, "Refresh this chart?", "The chart has been refreshed.", thumbnail));

			// Awaiting the foreground TaskScheduler moves the continuation onto that scheduler
			// before the dialog is shown.
			await m_resolver.Resolve<IForeground>().TaskScheduler;

			m_modalDialogHost.ShowDialog(viewModel);

			// Passed to the view model as its refresh action; it closes over path, oldChartId and
			// allSourcesAvailableToQuanovel from the enclosing method.
			async Task<Uri?> RefreshResourceExecute()
			{
				await m_resolver.Resolve<IForeground>().TaskScheduler;

				var downloadPath = await m_storage.GetPath(path.FileNameWithoutExtension).ConfigureAwait(true);
				// The regenerated chart is written into the same folder as the stored file, so
				// that folder must exist as a directory.
				var publishFolder = downloadPath.ParentPath();
				if (publishFolder == null || !publishFolder.IsDirectory)
				{
					throw new ArgumentException("Could not determine directory for path.", nameof(path));
				}
				if (path.ChartTitle == null)
				{
					throw new ArgumentException("Member ChartTitle was null.", nameof(path));
				}

				// Only the one document resource for the old chart id is requested.
				var serviceLocation = $"ClientsFile?a=get_asset_resources&id={path.Id}&resource_ids={oldChartId.DocumentResource()}";

				var response = await m_resolver.Resolve<IWebConnector>().DownloadJsonAsync<JsonDocument[]>(serviceLocation).ConfigureAwait(true);

				// Only the first JSON element of the response is read, as a string-to-string map;
				// the indexer throws KeyNotFoundException if the requested key is absent.
				var results = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(response[0]);
				var oldChartResourceString = results![oldChartId.DocumentResource()];

				AnalyticsDocument document = await GetAnalyticsDocumentFromResource(oldChartResourceString).ConfigureAwait(true);



				// A GUID file name keeps the new chart from overwriting any existing file in the
				// publish folder.
				string mbndc_name = Guid.NewGuid().ToString() + ".mbndc";
				var newChartPath =
					await this.m_chartResourceFactory.Create(
						publishFolder.Combine(mbndc_name),
						path.ChartTitle,
						publishProfile: null,
						imageFolder: null,
						document,
						document.ManuscriptData.PresentationAnalysisId,
						allSourcesAvailableToQuanovel
						).ConfigureAwait(true);

				return newChartPath;
			}
		}

		/// <summary>
		/// Returns null for the title or thumbnail when the metadata entry lacks them, and false
		/// for AllSourcesAvailableToQuanovel when that flag is absent.
		/// </summary>
		private async Task<(byte[]? Thumbnail, string? Title, bool AllSourcesAvailableToQuanovel)> GetSomeMetadata(Mri path)
		{
			//This is an internal endpoint so exceptions will bubble up, and aren't handled here.
			string serviceLocation = $"ClientsFile?a=get_metadata&ids={path.Id}";
			// ConfigureAwait(false) lets parsing continue off the calling context, which is fine
			// because nothing below touches UI objects.
			var response = await m_resolver.Resolve<IWebConnector>().DownloadXmlAsync(serviceLocation).ConfigureAwait(false);
			using (XmlReader reader = XmlReader.Create(response.ResponseStream()))
			{
				// Expects a result/entry shape; any missing element turns into null through the
				// null-conditional chain rather than an exception.
				var rssElement = XDocument.Load(reader).Element("result")?.Element("entry");
				string? title = rssElement?.Element("title")?.Value;
				string? encodedThumbnail = rssElement?.Element("thumbnail")?.Value;
				// Thumbnail text must be valid Base64, otherwise Convert.FromBase64String throws
				// FormatException.
				byte[]? thumbnail = encodedThumbnail == null ? null : Convert.FromBase64String(encodedThumbnail);
				// The explicit bool? conversion of XElement parses the element text; a missing
				// element yields null and then false, while non-boolean text throws
				// FormatException.
				var allSourcesAvailableToQuanovel = (bool?)rssElement?.Element("meta")?.Element("publishmeta")?.Element("AllSourcesAvailableToQuanovel") ?? false;
				return (thumbnail, title, allSourcesAvailableToQuanovel);
			}
		}

		public async Task RefreshChartInPublishedAsset(Mri path)
		{
			TaskUtilities.VerifyAccess();

			if (path.ChartId == null)
			{
				throw new ArgumentException("Expected chart id as parameter", nameof(path));
			}
			string chartId = path.ChartId.ToString()!;

			Uri? refreshedResourceLink = null;
			ChartResourceRefreshDialogViewModel? viewModel = null;

			// The thumbnail is loaded before the dialog is built so the view model can show it
			// immediately.
			var thumbnailTask = m_publishedAssetService.GetThumbnailForResource(path.Id, chartId);
			var thumbnail = await thumbnailTask.ConfigureAwait(true);

			// A null or whitespace title becomes "Chart", so the later "Asset" fallback only
			// matters if StringUtilities treats null differently.
			string chartTitle = StringUtilities.IsNullOrWhiteSpace(path.ChartTitle) ? "Chart" : path.ChartTitle;

			// Assigned before ShowDialog because the local callback reads this captured variable
			// for progress reporting.
			viewModel = this.m_resolver.Resolve<ChartResourceRefreshDialogViewModel>(new ChartResourceRefreshDialogViewModel.CtorParams(RefreshChartResourceExecute, chartTitle ?? "Asset", isChartResource: false, "Refresh chart in asset", "The chart in the asset has been refreshed.", thumbnail));

			await m_resolver.Resolve<IForeground>().TaskScheduler;
			m_modalDialogHost.ShowDialog(viewModel);

			async Task<Uri?> RefreshChartResourceExecute ()
			{
				TaskUtilities.VerifyAccess();
				if (viewModel == null)
				{
					throw new UnreachableException("Calling this method should not be possible without initialising the view model.");
				}

				// Two increments of 33 bring progress to 66 before saving; it is then set to 100
				// on completion.
				int progressStep = 33;
				viewModel.ProgressMessage = "Reading asset.";
				var publishedAssetWithResources = await m_publishedAssetService.GetAssetWithResources(path.WithoutQuery()).ConfigureAwait(true);
				viewModel.ProgressValue += progressStep;

				// Single throws unless exactly one document resource has this chart id once its
				// suffix is removed.
				var oldChartResource = publishedAssetWithResources.Resources.Single(kv => kv.Key.IsDocumentResource() && kv.Key.WithoutSuffix() == chartId);

				// Drops every resource whose id without suffix matches the chart, not only the
				// document one. The query is lazy but bound to the original dictionary, and it is
				// materialised before Resources is replaced.
				var remainingResources = publishedAssetWithResources.Resources.Where(kv => kv.Key.WithoutSuffix() != chartId);

				viewModel.ProgressMessage = FormattableString.Invariant($"Refreshing chart");

				AnalyticsDocument document = await GetAnalyticsDocumentFromResource(oldChartResource.Value).ConfigureAwait(true);

				Guid newUUID = Guid.NewGuid();

				var (chartResources, thumbnail) = await m_chartResourceFactory.GetResourcesWithThumbnail(document, document.ManuscriptData.PresentationAnalysisId, newUUID.ToString()).ConfigureAwait(true);

				viewModel.ProgressValue += progressStep;
				viewModel.ProgressMessage = "Saving asset.";

				// ToDictionary throws ArgumentException if a regenerated key collides with a
				// remaining one.
				publishedAssetWithResources.Resources = remainingResources.Concat(chartResources).ToDictionary(kv => kv.Key, kv => kv.Value);

				publishedAssetWithResources.Path = await m_storage.GetPath(path.Id).ConfigureAwait(true);

				string? firstChartId = publishedAssetWithResources.Asset?.Layout?.Pages?.First()?.Charts?.First()?.Id;

				// Exactly one layout chart must carry the old id; replacing it with the new GUID
				// points the layout at the regenerated resources.
				ChartResource newChartResource = publishedAssetWithResources.Asset.Layout.Pages.SelectMany(p => p.Charts).Where(c => c != null).Single(c => c != null && c?.Id == chartId);
				newChartResource.Id = newChartResource.Id.Replace(chartId, newUUID.ToString());

				// The asset thumbnail is replaced only when the refreshed chart is the first chart
				// on the first page.
				if (firstChartId == chartId && thumbnail != null)
				{
					publishedAssetWithResources.SetThumbnail(thumbnail);
				}

				await m_publishedAssetService.Save(publishedAssetWithResources).ConfigureAwait(true);

				string assetId = await m_storage.GetId(await m_storage.GetPath(path.Id).ConfigureAwait(true)).ConfigureAwait(true);
				// The returned link is AmplifyUrl + "/asset/" + the storage id of the saved asset.
				refreshedResourceLink = new Uri(m_amplifyConfig.AmplifyUrl + "/asset/" + assetId);
				viewModel.ProgressValue = 100;
				viewModel.ProgressMessage = "Done.";
				return refreshedResourceLink;
			}
		}

		public async Task RefreshPublishedAsset(Mri path)
		{

			TaskUtilities.VerifyAccess();

			TaskUtilities.VerifyAccess();
			var (thumbnail, chartName, allSourcesAvailableToQuanovel) = await GetSomeMetadata(path).ConfigureAwait(true);

			ChartResourceRefreshDialogViewModel? viewModel = null;
			viewModel = this.m_resolver.Resolve<ChartResourceRefreshDialogViewModel>(new ChartResourceRefreshDialogViewModel.CtorParams(RefreshAssetExecute, chartName ?? "Asset", isChartResource: false, "Refresh this asset?", "The asset has been refreshed.", thumbnail));

			await m_resolver.Resolve<IForeground>().TaskScheduler;
			m_modalDialogHost.ShowDialog(viewModel);

			async Task<Uri?> RefreshAssetExecute()
			{
				TaskUtilities.VerifyAccess();
				if (viewModel == null)
				{
					throw new UnreachableException("Calling this method should not be possible without initialising the view model.");
				}
				await m_resolver.Resolve<IForeground>().TaskScheduler;
				viewModel.ProgressMessage = "Reading asset.";
				var publishedAssetWithResources = await m_publishedAssetService.GetAssetWithResources(path.WithoutQuery()).ConfigureAwait(true);

				// Progress starts at 10; the step spreads the remaining 80 over the charts, e.g. 4
				// charts gives 20 each, reaching 90 before saving. With no document resources the
				// step is infinite but the loop never applies it.
				int done = 10;
				viewModel.ProgressValue = done;

				Dictionary<string, string> newResources = new();

				var oldChartResources = publishedAssetWithResources.Resources.Where(kv => kv.Key.IsDocumentResource()).ToList();
				double step = (100.0 - (done * 2)) / oldChartResources.Count;

				// Keys are the old chart ids and values the GUIDs that replace them; the layout
				// rewrite below uses this map.
				Dictionary<string, Guid> idNewToOld = new();

				var firstPage = publishedAssetWithResources.Asset.Layout.Pages.FirstOrDefault();
				string? mainChartId = firstPage?.Charts?.FirstOrDefault()?.Id;

				for (int i = 0; i < oldChartResources.Count; i++)
				{
					viewModel.ProgressMessage = FormattableString.Invariant($"Refreshing chart {i + 1} of {oldChartResources.Count}");
					var oldChartResource = oldChartResources[i];
					Guid newUUID = Guid.NewGuid();

					string oldUUID = oldChartResource.Key.WithoutSuffix();
					// The GUID is generated before regeneration so the resource keys and the
					// layout id agree.
					idNewToOld[oldUUID] = newUUID;

					AnalyticsDocument document = await GetAnalyticsDocumentFromResource(oldChartResource.Value).ConfigureAwait(true);

					var (chartResources, thumbnail) = await m_chartResourceFactory.GetResourcesWithThumbnail(document, document.ManuscriptData.PresentationAnalysisId, newUUID.ToString()).ConfigureAwait(true);
					// Only the main chart, the first chart on the first page, supplies the asset
					// thumbnail.
					if (oldUUID == mainChartId && thumbnail != null)
					{
						publishedAssetWithResources.SetThumbnail(thumbnail);
					}


					newResources.AddRange(chartResources);

					viewModel.ProgressValue += step;
				}

				viewModel.ProgressMessage = "Saving asset.";

				publishedAssetWithResources.Path = await m_storage.GetPath(path.Id).ConfigureAwait(true);

				// The asset keeps only the resources produced in the loop; nothing else from the
				// downloaded resources is carried over.
				publishedAssetWithResources.Resources = newResources;

				// OfType skips null entries, and charts whose id is not in the map keep their
				// current id.
				foreach (var chart in publishedAssetWithResources.Asset.Layout.Pages.SelectMany(p => p.Charts).ToList().OfType<ChartResource>())
				{
					string oldUUID = chart.Id;
					if (idNewToOld.TryGetValue(oldUUID, out var newUUID))
					{
						chart.Id = chart.Id.Replace(oldUUID, newUUID.ToString());
					}
				}

				await m_publishedAssetService.Save(publishedAssetWithResources).ConfigureAwait(true);

				string assetId = await m_storage.GetId(publishedAssetWithResources.Path).ConfigureAwait(true);
				Uri refreshedResourceLink = new Uri(m_amplifyConfig.AmplifyUrl + "/asset/" + assetId);
				viewModel.ProgressValue = 100;
				viewModel.ProgressMessage = "Done.";
				return refreshedResourceLink;
			}
		}

		/// <summary>
		/// Decodes a resource string into an AssetDocument, parses its embedded XML, loads and
		/// validates the Document element into ManuscriptLoadData, then fills a fresh
		/// AnalyticsDocument from it.
		/// </summary>
		private async Task<AnalyticsDocument> GetAnalyticsDocumentFromResource(string strResource)
		{
			TaskUtilities.VerifyAccess();

			AssetDocument assetDoc = PublishedAssetDtoService.ReadResource<AssetDocument>(strResource);


			XDocument xdoc = XDocument.Load(new StringReader(assetDoc.EmbeddedDataXml));

			AnalyticsDocument document = m_documentFactory.Create<AnalyticsDocument>();

			ManuscriptLoadData loadData = this.m_resolver.Resolve<ManuscriptLoadData>();
			loadData.LoadFromXml(
				xdoc.Root!.Element(ChartResourceFactoryBase.PublishedAssetXmlNamespace + "Document")!
				);



			await loadData.Validate().ConfigureAwait(true);
			document.ManuscriptData.LoadFromData(loadData);
			// Presentation is initialised without layout, since the document is only used as input
			// for regeneration.
			document.ManuscriptView.InitializePresentation(skipLayout: true);


			// Kept out of the document list, so these working documents are never shown to the
			// user as open documents.
			document.ShowInDocumentList = false;

			return document;

		}

		private readonly IResolver m_resolver;
		private readonly IStorageRepository m_storage;
		private readonly ModalDialogHost m_modalDialogHost;
		private readonly ChartResourceFactory m_chartResourceFactory;
		private readonly IDefaultBrowser m_browser;
		private readonly PublishedAssetDtoService m_publishedAssetService;
		private readonly IAmplifyConfiguration m_amplifyConfig;
		private readonly IDocumentFactory m_documentFactory;

	}
}
