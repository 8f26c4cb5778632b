using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Services.ChartResourceFactory;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Settings;
using Unity;
using static ZallaRen.AnalyticsProperties.PublishedAssets.AssetStringExtensions;
using AssetChart = ZallaRen.Analytics.PublishedAssetDtoService.ChartResource;
using AssetInteractivity = ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity;
using AssetLayout = ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout;
using AssetPage = ZallaRen.Analytics.PublishedAssetDtoService.AssetPage;
using AssetPageLayout = ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout;
using ChartInteractivity = ZallaRen.AnalyticsProperties.PublishedAssets.AssetInteractivity;
using ChartResource = ZallaRen.AnalyticsProperties.PublishedAssets.ChartResource;
using PublishedAsset = ZallaRen.Analytics.PublishedAssetDtoService.PublishedAsset;
using PublishedAssetDto = ZallaRen.Analytics.PublishedAssetDtoService.PublishedAssetDto;
using PublishedAssetDtoService = ZallaRen.Analytics.PublishedAssetDtoService.PublishedAssetDtoService;
using PublishProfile = ZallaRen.AnalyticsProperties.PublishedAssets.PublishProfile;

namespace ZallaRen.WpfClient.PublishedAssets
{
	/// <summary>
	/// Makes chart resources of a document's presentation: the document, its input data and the
	/// calculated chart (<see cref="ChartResourceFactoryBase"/>, calculated again in a container of
	/// its own whose loaders collect what the calculation reads), with the presentation rendered as
	/// thumbnail, stored as a chart resource file on the Quanovel server. Each factory collects once:
	/// its callers take a new one per upload.
	/// </summary>
	public sealed class ChartResourceFactory : ChartResourceFactoryBase
	{
		private static readonly Size ThumbnailSize = new Size(300, 240);
		private readonly PublishedAssetDtoService m_publishedAssetService;
		private readonly IQuanovelStorageProvider m_storage;
		private readonly IAmplifyConfiguration m_amplifyConfig;

		public ChartResourceFactory(IErrorSink errorSink, IConverter converter, ILogger logger, IResolver global, IForeground foreground,
			IWebConnector webConnector, IAccountRoleSource accountRoleSource, IApplicationInformation applicationInformation,
			PublishedAssetDtoService publishedAssetService, IQuanovelStorageProvider storage, IAmplifyConfiguration amplifyConfig)
			: base(errorSink, converter, logger, CreateCollectingContainer(webConnector, accountRoleSource, applicationInformation, foreground, global))
		{
			m_publishedAssetService = publishedAssetService;
			m_storage = storage;
			m_amplifyConfig = amplifyConfig;
		}

		/// <summary>
		/// The resources of the presentation under names made from the resource id, and its
		/// thumbnail, rendered at the given size or the thumbnail size (none when it cannot be rendered;
		/// the failure is reported).
		/// </summary>
		public async Task<(Dictionary<string, string> Resources, byte[]? Thumbnail)> GetResourcesWithThumbnail(DataDocumentBase document, Guid presentationId, string resourceId, EntityDownloadReason reason, Size? size = null)
		{
			var thumbnail = Render(document, presentationId, size ?? ThumbnailSize);
			var resources = await GetResourcesFromStrippedModel(StripModel(document), presentationId, resourceId, thumbnail!, reason).ConfigureAwait(true);
			return (resources, thumbnail);
		}

		/// <summary>
		/// Stores the presentation as a chart resource at the path, offered in the sizes of the
		/// publish profile; the link opens it in Amplify.
		/// </summary>
		public Task<CreateChartResourceResult> Create(Mri path, string title, PublishProfile? profile, Mri? documentPath, DataDocumentBase document, Guid presentationId,
			bool allSourcesAvailableToQuanovel, EntityDownloadReason reason, CancellationToken cancellationToken = default)
			=> Store(path, title, profile, documentPath, document, presentationId, allSourcesAvailableToQuanovel, reason, null, cancellationToken);

		/// <summary>
		/// As <see cref="Create"/>, the chart shown as an image of the given size (a NaN height or
		/// width takes the thumbnail's), made with the document data.
		/// </summary>
		public Task<CreateChartResourceResult> CreateImage(Mri path, string title, Size size, Mri? documentPath, DataDocumentBase document, Guid presentationId,
			bool allSourcesAvailableToQuanovel, EntityDownloadReason reason, CancellationToken cancellationToken = default)
			=> Store(path, title, null, documentPath, document, presentationId, allSourcesAvailableToQuanovel, reason,
				new Size(double.IsNaN(size.Width) ? ThumbnailSize.Width : size.Width, double.IsNaN(size.Height) ? ThumbnailSize.Height : size.Height), cancellationToken);

		private async Task<CreateChartResourceResult> Store(Mri path, string title, PublishProfile? profile, Mri? documentPath, DataDocumentBase document, Guid presentationId,
			bool allSourcesAvailableToQuanovel, EntityDownloadReason reason, Size? imageSize, CancellationToken cancellationToken)
		{
			var id = Guid.NewGuid().ToString();
			var (resources, thumbnail) = await GetResourcesWithThumbnail(document, presentationId, id, reason, imageSize).ConfigureAwait(true);
			if (imageSize != null && thumbnail == null)
				throw new InvalidOperationException("The chart could not be rendered.");
			cancellationToken.ThrowIfCancellationRequested();

			var usedSeriesNames = document.ManuscriptData.UsedSeriesNames?.ToArray() ?? Array.Empty<string>();
			var chart = new ChartResource(id, title, string.Empty, string.Empty, new ObservableCollection<string>(), usedSeriesNames, new ChartInteractivity(), documentPath!, profile!)
			{
				Created = DateTimeOffset.Now,
				AllSourcesAvailableToQuanovel = allSourcesAvailableToQuanovel,
				IsImageWithDocumentData = imageSize != null,
			};
			var page = new AssetPage(id, title, null, AssetPageLayout.OneChart,
				new Collection<AssetChart> { new AssetChart(id, title, null, null, null, usedSeriesNames, null, documentPath) });
			var asset = new PublishedAsset(new AssetLayout(new Collection<AssetPage> { page }), new AssetInteractivity());
			var metadata = new FileMetadata { Thumbnail = thumbnail };
			await m_publishedAssetService.Save(new PublishedAssetDto(path, asset, metadata, resources.Keys.ToList(), resources)).ConfigureAwait(true);

			var link = new Uri($"{m_amplifyConfig.AmplifyUrl}/asset/{await m_storage.GetId(path).ConfigureAwait(true)}");
			return new CreateChartResourceResult(chart, link, thumbnail!, resources.Keys.ToList());
		}

		/// <summary>
		/// The document read again into the collecting container, so that its calculation goes
		/// through the collecting loaders.
		/// </summary>
		private ManuscriptDataModel StripModel(DataDocumentBase document)
		{
			var scope = Container.CreateChildContainer();
			var data = scope.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
			data.LoadFromXml(document.ManuscriptData.SaveToXmlElement());
			var model = scope.Resolve<ManuscriptDataModel>();
			model.LoadFromData(data);
			return model;
		}

		private byte[]? Render(DataDocumentBase document, Guid presentationId, Size size)
		{
			var renderer = new ChartRenderer(document.Resolver, document.ManuscriptView) { AnalysisId = presentationId };
			return new ImageGenerator(m_errorSink).CreateImageAsBytes(renderer.ViewModel, size, true, 96);
		}

		private static IUnityContainer CreateCollectingContainer(IWebConnector webConnector, IAccountRoleSource accountRoleSource, IApplicationInformation applicationInformation, IForeground foreground, IResolver global)
		{
			var bootstrapper = new AvaloniaChartResourceFactoryBootstrapper(webConnector, accountRoleSource, applicationInformation, foreground, global);
			bootstrapper.Run();
			return bootstrapper.Container!;
		}
	}
}
