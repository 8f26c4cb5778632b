/*
 * Gathers data terms for a set of series names and shows them in a modal dialog. Show filters the
 * names, runs DownloadCollection under a progress tracker, passes the result to a new
 * CheckDataTermsViewModel and opens the dialog; any exception along the way is reported, and then
 * no dialog appears. DownloadCollection fetches the terms in one request and loads each series to
 * read its Source. It then loads each distinct source entity to read a TermsUrl, and finally
 * attaches generated titles. Terms are matched to series by primary name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <inheritdoc cref="ICheckDataTermsController"/>
public class CheckDataTermsController : ICheckDataTermsController
{
	/// <summary>
	/// This factory is called once per Show, so each dialog gets its own view model.
	/// </summary>
	private readonly Func<CheckDataTermsViewModel> m_viewModelFunc;
	private readonly IModalDialogHost m_dialogHost;
	private readonly IDownloadAndDeserialize m_downloadAndDeserialize;
	private readonly ISeriesCatalog m_seriesCatalog;
	private readonly IEntityCatalog m_entityCatalog;
	private readonly IProgressTrackerController m_progressTrackerController;
	private readonly ITitleGenerator m_titleGenerator;
	private readonly IErrorSink m_errorSink;

	/// <summary>
	/// Initializes a new instance of the <see cref="CheckDataTermsController"/> class.
	/// </summary>
	public CheckDataTermsController(
		Func<CheckDataTermsViewModel> viewModelFunc,
		IModalDialogHost dialogHost,
		IDownloadAndDeserialize downloadAndDeserialize,
		ISeriesCatalog seriesCatalog,
		IEntityCatalog entityCatalog,
		IProgressTrackerController progressTrackerController,
		ITitleGenerator titleGenerator,
		IErrorSink errorSink)
	{
		this.m_viewModelFunc = viewModelFunc;
		this.m_dialogHost = dialogHost;
		this.m_downloadAndDeserialize = downloadAndDeserialize;
		this.m_seriesCatalog = seriesCatalog;
		this.m_entityCatalog = entityCatalog;
		this.m_titleGenerator = titleGenerator;
		this.m_errorSink = errorSink;
		m_progressTrackerController = progressTrackerController;
	}

	/// <inheritdoc cref="ICheckDataTermsController" />
	public void Show(IEnumerable<string> seriesNameListInput)
	{
		// Names for which Identifier.IsAnyInHouse returns true are dropped before anything is
		// downloaded.
		var seriesNameList = seriesNameListInput.Where(n => !Identifier.IsAnyInHouse(n)).ToList();

		// With no names left, no download starts and no dialog is shown.
		if (seriesNameList.Count == 0)
		{
			return;
		}

		var viewModel = m_viewModelFunc();
		try
		{
			var downloadTask = DownloadCollection(seriesNameList);
			// Any exception thrown while waiting or initializing is handled by the catch below,
			// which reports it and skips the dialog.
			var dataTermsCollection = m_progressTrackerController.Await(downloadTask, null, "Downloading terms...");
			viewModel.Initialize(dataTermsCollection);
		}
		catch (Exception e)
		{
			m_errorSink.ReportError(e, "Failed to download data terms");
			return;
		}

		m_dialogHost.ShowDialog(viewModel);
	}

	#region Private methods

	/// <summary>
	/// Downloads <see cref="DataTerms"/> for the series.
	/// </summary>
	private async Task<DataTermsCollection> DownloadCollection(IEnumerable<string> seriesNameList)
	{
		// First download the terms.
		var uri = "GetEntityRestrictions?ids=" + string.Join(@";", seriesNameList.Select(Uri.EscapeDataString));

		// The ids parameter holds every name escaped and joined by semicolons; for example, names
		// "a b" and "c" give ids=a%20b;c. A cached copy is reused unless it has expired.
		var termsDownload = await m_downloadAndDeserialize.Download<DataTermsCollection>(
				uri, null, null, null, "config.general", CachePreference.DownloadIfExpired, default)
			.ConfigureAwait(false);

		// The steps below change the entries of this collection in place rather than building a
		// new one.
		var dataTermsCollection = termsDownload.Result("Failed to download terms");

		// Download Series Data to get source
		var seriesList = await DownloadSeries(seriesNameList).ConfigureAwait(false);

		// Get Entities for unique sources in the series
		var seriesSources = new List<(string series, string source)>();

		// A series is paired only if it loaded without error and has both a primary name and a
		// Source attribute, and only its first Source value is used.
		foreach (var result in seriesList)
		{
			if (result.DownloadError is null && result.Data is not null &&
			    result.Data.PrimaryName is not null &&
			    result.Data.MetaAttributes.TryGetValues("Source", out var sourceList))
			{
				seriesSources.Add((result.Data.PrimaryName, (string)sourceList.First()!));
			}
		}

		// Distinct makes a source shared by several series load only once. For example, series A
		// and B from source S give one load of S, and S's TermsUrl is then written to the terms of
		// both A and B.
		var tasks = m_entityCatalog.LoadEntitiesAsync(seriesSources.Select(x => x.source).Distinct(), new CalculationContext(), CancellationToken.None);
		foreach (var task in tasks)
		{
			// The tasks are awaited one by one, and a failed entity load is skipped without
			// stopping the rest.
			var result = await task.ConfigureAwait(false);

			if (result.DownloadError is null &&
			    result.Data is not null &&
			    ((IEntityContent)result.Data).MetaAttributes.TryGetValues("TermsUrl", out var termsUrlList))
			{
				var termsUrl = (string)termsUrlList.First()!;

				foreach (var (seriesName, source) in seriesSources.Where(x => x.source == result.Data.PrimaryName))
				{
					//add termsURL to DataTerms with the seriesname
					foreach (var dataTerm in dataTermsCollection)
					{
						if (dataTerm.ActualPrimaryName == seriesName)
						{
							// A string the Uri constructor rejects makes it throw, which ends the
							// whole download; Show then reports the error.
							dataTerm.TermsUrl = new Uri(termsUrl);
						}
					}
				}
			}
		}

		// Only error-free series contribute metadata here, so its positions need not line up with
		// the input name list.
		var seriesMetaAttributes = GetSeriesMetaAttributes(seriesList);

		// Generate the titles
		var titles = await m_titleGenerator
			.GetCommonAndUniqueTitlesForEntities(
				"TimeSeries", seriesMetaAttributes, null, default(EmptyTitleTreatment), CancellationToken.None)
			.ConfigureAwait(false);

		// An empty common title leaves the collection's existing value as it is.
		if (!string.IsNullOrEmpty(titles.CommonTitle))
		{
			dataTermsCollection.CommonTitle = titles.CommonTitle;
		}

		// Zip pairs each metadata entry with a unique title by position and stops at the shorter
		// sequence. This relies on the titles coming back in the same order as the metadata.
		foreach ((var metaAttributeCollection, string title) in seriesMetaAttributes.Zip(titles.UniqueTitles, ValueTuple.Create))
		{
			// Entries without a PrimName attribute get no title. Otherwise the title is copied to
			// every term whose ActualPrimaryName equals that name.
			if (metaAttributeCollection.TryGetValues("PrimName", out var primaryNames))
			{
				string primaryName = (string)primaryNames.First()!;
				dataTermsCollection.Where(x => x.ActualPrimaryName == primaryName).ForEach(x => x.Title = title);
			}
		}

		return dataTermsCollection;
	}

	/// <summary>
	/// Download Series
	/// </summary>
	private async Task<IEnumerable<DownloadResult<Series>>> DownloadSeries(IEnumerable<string> names)
	{
		// Results are collected in task order, including failed ones, so callers must check
		// DownloadError themselves.
		var tasks = m_seriesCatalog.LoadSeriesAsync(names, new CalculationContext());

		var results = new List<DownloadResult<Series>>();
		foreach (var task in tasks)
		{
			var data = await task.ConfigureAwait(false);
			results.Add(data);
		}

		return results;
	}

	/// <summary>
	/// Metadata from downloaded results (without errors).
	/// </summary>
	internal static IEnumerable<MetaAttributeCollection> GetSeriesMetaAttributes(
		IEnumerable<DownloadResult<Series>> series)
	{
		var meta = new List<MetaAttributeCollection>();
		foreach (var result in series)
		{
			if (result.DownloadError is null && result.Data is not null)
			{
				meta.Add(result.Data.MetaAttributes);
			}
		}

		return meta;
	}

	#endregion
}
