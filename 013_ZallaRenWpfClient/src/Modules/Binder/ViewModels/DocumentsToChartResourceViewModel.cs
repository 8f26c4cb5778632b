/*
 * Loads several chart documents and builds one PublishInformation per chart so they can be
 * published together from the dialog. The constructor hooks the view to this model and starts a
 * fire-and-forget load that the constructor does not await. That load first runs the base Load,
 * then starts one per-chart Load at a time and lets them run concurrently, each filling its own
 * PublishInformation. Once all have finished, the list is assigned in the same order as the
 * incoming charts. Each chart gets a title, thumbnail, restrictions and either a width or a size
 * profile.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Communication.Download;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	public class DocumentsToChartResourceViewModel : BinderToChartResourceViewModelBase
	{
		private readonly IDocumentManager m_documentManager;

		public DocumentsToChartResourceViewModel(IDialogView<BinderToChartResourceViewModelBase> view, IModalDialogHost modalDialogHost, IResolver resolver, IStorageRepository storageRepository, ISettingsRepository settings, IDownloadAndDeserialize downloadAndDeserialize, IProgressTrackerController progressTracker, IErrorSink errorSink, ILogger logger, DocumentKeepAlive documentKeepAlive, IReadOnlyCollection<Mri> charts, Func<ChartSizeViewModel> chartSizeViewModelFactory, Func<ChartWidthViewModel> chartWidthViewModelFactory, IShowHelpTopic showHelp, IDocumentManager documentManager, IDefaultBrowser defaultBrowser, IAmplifyConfiguration amplifyConfig)
			: base(view, modalDialogHost, resolver, storageRepository, settings, downloadAndDeserialize, progressTracker, errorSink, logger, documentKeepAlive, chartSizeViewModelFactory, chartWidthViewModelFactory, showHelp, defaultBrowser, amplifyConfig, false, "uploadmultiplechartsdialog")
		{
			view.Model = this;
			m_documentManager = documentManager;

			InternalLoad(charts);
		}

		/// <summary>
		/// Because this is async void, every failure must be caught here; nothing awaits it.
		/// </summary>
		async void InternalLoad(IReadOnlyCollection<Mri> charts)
		{
			TaskUtilities.VerifyAccess();

			try
			{
				await Load().ConfigureAwait(true);

				// Each PublishInformation is created and added before its load completes, so the
				// list order always matches the order of the charts collection.
				List<PublishInformation> pis = new List<PublishInformation>(charts.Count);
				List<Task> loads = new List<Task>(charts.Count);
				foreach (Mri x in charts)
				{
					PublishInformation pi = new PublishInformation();
					loads.Add(Load(x, pi));
					pis.Add(pi);
				}

				await Task.WhenAll(loads).ConfigureAwait(true);
				// PublishInformations is assigned only after every load has finished, so the
				// dialog never sees a half-built list.
				PublishInformations = pis;
			}
			catch (Exception ex)
			{
				ErrorSink.ReportError(ex, "Failed to load documents");
			}
		}

		private static string GetTitle(DataDocumentBase document, Mri path, Guid presentationId)
		{
			string title;
			// The ?. yields null when there is no calculation result, which falls to the default
			// case.
			switch (((ReadOnlyCalculationResult)document.ManuscriptData.GetCalculationResult(presentationId))?.InternalSettings)
			{
				case ChartPresentationSettings timeSettings:
					title = timeSettings.Properties?.MainTitle.TitleResult;
					break;
				case BarChartPresentationSettings barChartSettings:
					title = barChartSettings.Properties?.MainTitle.TextOutput;
					break;
				case PieChartPresentationSettings pieSettings:
					title = pieSettings.Properties?.MainTitle.TextOutput;
					break;
				default:
					title = null;
					break;
			}

			// The ?? chain falls back only on null. If a title is empty rather than null, the
			// description and name are skipped and the file name is used instead.
			title = title ?? document.ManuscriptView.GetAnalysisDescription(presentationId) ?? document.ManuscriptView.GetAnalysisName(presentationId);

			if (title.IsNullOrEmpty())
			{
				title = path.FileNameWithoutExtension;
			}

			return !title.IsNullOrEmpty() ? title : "My chart resource";
		}

		async Task Load(Mri path, PublishInformation pi)
		{
			TaskUtilities.VerifyAccess();

			try
			{
			// Value is read from the path's chart id; a path without one fails here, and the error
			// is reported below.
			Guid presentationId = path.ChartId.Value;
			using (var loadedDocument = await m_documentManager.LoadDocument(path.WithoutQuery(), null, null, CancellationToken.None).ConfigureAwait(true))
			{
				// The shared document is kept alive for five minutes after the using block
				// disposes the loaded handle.
				DocumentKeepAlive.KeepAlive(loadedDocument.Document.Share(), TimeSpan.FromMinutes(5));
				var document = (DataDocumentBase)(object)loadedDocument.Document;

				CalculationResultSnapshot resultSnapshot = await document.CalculateAsync(new CalculationContext()).ConfigureAwait(true);
				FullReadOnlyCalculationResult result = resultSnapshot.Results[presentationId];
				pi.Document = document;

				pi.Title = GetTitle(document, path, presentationId);

				pi.Thumbnail = await LoadThumbnail(document, presentationId).ConfigureAwait(true);
				pi.Restrictions = await LoadRestrictions(document, result).ConfigureAwait(true);

				// Bar charts return here and never get a size profile. A bar chart whose width
				// mode is not Auto gets neither profile.
				if (result.InternalSettings is BarChartPresentationSettings barChartSettings)
				{
					BarChartProperties barProps = barChartSettings.Properties;
					if (barProps?.WidthMode == WidthMode.Auto)
					{
						// ShowWidthProfiles is shared by the whole dialog, so a single auto-width
						// bar chart is enough to show width profiles.
						ShowWidthProfiles = true;
						pi.CanSetWidthProfile = true;
						pi.PublishProfile = SelectedWidthProfile;

						// A per-chart width view model is created only when the restrictions show
						// the licensed data banner.
						if (pi.Restrictions.ShowLicensedDataBanner)
						{
							pi.ChartWidths = CreateChartWidthViewModel();
						}
					}

					return;
				}

				ShowSizeProfiles = true;
				pi.CanSetSizeProfile = true;
				pi.PublishProfile = SelectedSizeProfile;

				if (pi.Restrictions.ShowLicensedDataBanner)
				{
					// The size view model starts from the chart's current size.
					pi.ChartSizes = CreateChartSizeViewModel(GetCurrentSize(document, result));
				}
			}
			}
			catch (Exception ex)
			{
				// The failure is reported per document. Its PublishInformation stays in the list
				// with whatever fields were already set.
				ErrorSink.ReportError(ex, "Failed to load document");
			}
		}
	}
}
