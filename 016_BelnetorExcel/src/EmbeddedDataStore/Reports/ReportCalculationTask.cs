using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

#pragma warning disable RS0041

namespace Belnetor.Excel.EmbeddedDataStore.Reports;

/// <summary>
/// Represents an asynchronous excel Reportes output task
/// </summary>
public class ReportCalculationTask: CalculationTask
{
	/* Constructor Parameters */
	private readonly IOutputFormatter m_formatter;
	private readonly IReportsStoreDefinition m_reportData;

	/* Dependencies */
	private readonly IResolver m_resolver;

	/* Internal variables */
	private List<Pair<ReportTemplate, ManuscriptDataModel>> m_manuscripts =
		new List<Pair<ReportTemplate, ManuscriptDataModel>>();

	private bool m_isCancelled;

	/// <summary>
	/// Initializes a new instance of the <see cref="ReportCalculationTask"/> class.
	/// </summary>
	public ReportCalculationTask(IResolver resolver, ILogger logger,
		ICustomTitleGenerator titleGenerator,
		IOutputFormatter formatter, IReportsStoreDefinition reportsStoreDefinition)
		: base(logger, titleGenerator)
	{
		m_reportData = reportsStoreDefinition;
		m_formatter = formatter;
		m_resolver = resolver;
	}

	/// <inheritdoc/>
	public override async Task CreateOutput(IExcelWindowFacade window)
	{
		// Runs in the order templates were added to the list, which is the order their downloads
		// finished, not the order of CurrentReports.
		foreach (var manuscript in m_manuscripts)
		{
			var document = manuscript.Second;
			//Analysis guid set on the cell level
			var analysisId = document.FindParentAnalysisId(document.PrimaryAnalysisId);
			if (analysisId.Equals(Guid.Empty))
			{
				Logger.LogError($"Unable to locate ParentAnalysisId for PrimaryAnalysisId '{document.PrimaryAnalysisId}'");
				// Continues rather than returns, so one manuscript without an analysis id does not stop
				// output for every manuscript after it.
				continue;
			}

			var calculatedResult = document.GetCalculationResult(analysisId);
			if (calculatedResult is null)
			{
				Logger.LogError($"No calculation result for id '{analysisId}'");
				// As above, a missing result skips only this manuscript, not the whole output pass.
				continue;
			}

			await m_formatter.Format(null, calculatedResult.ReportGridData, default(TitleMode), window)
				.ConfigureAwait(false);
		}
	}

	/// <summary>
	/// Store outputting is executed on main thread and do not need to wait for completion
	/// There is no guarantee when OLE receive notification about completion and Excel object model
	/// does not need synchronized access to application context unlike this method
	/// </summary>
	/// <returns></returns>
	public override async Task Start()
	{
		// Must run on the UI thread; the awaits below resume there too, so m_manuscripts is only
		// touched from that thread.
		TaskUtilities.VerifyAccess();
		if (m_isCancelled) 
		{
			return;
		}

		try
		{
			var fileLoader = m_resolver.Resolve<IFileLoader>();
			// Downloads for all templates run at once; an empty CurrentReports completes at once
			// with nothing to output.
			await Task.WhenAll(m_reportData.CurrentReports.Select(r =>
				DownloadAndStartCalculations(fileLoader, r))).ConfigureAwait(true);
			IsCompleted = true;
		}
		finally
		{
			// Raised whether the calculations succeed or throw, so listeners always learn the task
			// has ended.
			OnTaskCompleted();
		}
	}

	private async Task DownloadAndStartCalculations(IFileLoader fileLoader, ReportTemplate report)
	{
		TaskUtilities.VerifyAccess();

		var document = m_resolver.Resolve<ManuscriptDataModel>();
		var downloadResult = await fileLoader.DownloadXmlFileAndDeserializeAsync<ManuscriptDataModel.ManuscriptLoadData>(report.TemplateSource,
			CachePreference.DownloadIfExpired, null, "config.general", CancellationToken.None).ConfigureAwait(true);
		// Cancel may arrive while the download is awaited; this check keeps a cancelled task from
		// adding a manuscript after Cancel cleared the list.
		if (m_isCancelled) 
		{
			return;
		}

		// Turns a failed download into an error carrying this message prefix; the failure surfaces
		// through Start's await.
		var data = downloadResult.Result(
			de => new DownloadException("Failed to download document template. " + de.Message));
		document.LoadFromData(data);

		foreach (var doc in report.ReportsItems)
		{
			// Entities are added in list order, so the user's ordering of ReportsItems carries
			// into the calculation.
			document.AddTemplateEntity(doc.PrimaryName);
		}

		document.CalculationsCompleted += CalculationsCompleted;
		document.CalculationsProgressChanged += CalculationsProgressChanged;

		// Added before calculating so Cancel can reach this document while CalculateAsync is still
		// running.
		m_manuscripts.Add(new Pair<ReportTemplate, ManuscriptDataModel>(report, document));
		await document.CalculateAsync(new CalculationContext(CachePreference.DownloadIfOlder, null), default).ConfigureAwait(true);
	}

	private void CalculationsProgressChanged(object sender, CalculateProgressChangedEventArgs e)
	{
		double numAnalyzes = m_manuscripts.Count;
		// The divisor is the number of manuscripts added so far, not the total, so early in a run
		// the share can exceed 100; with two added, an event of 60 gives 30.
		double progress = e.ProgressPercentage / numAnalyzes;

		// We find cases where we are over 100%: (46, 47, 59 - 100.0198019801980198019801980)
		if (progress > 100.0)
		{
			Logger.LogError($"Progress over 100. e.ProgressPercentage={e.ProgressPercentage} / {numAnalyzes} = {progress}");
			// Clamped so the reported value stays within 0 to 100.
			progress = 100.00;
		}

		ProgressPercentage = progress;
		OnTaskProgressChanged(e.ProgressPercentage, e.UserState);
	}

	private void CalculationsCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	{
		var doc = (ManuscriptDataModel)sender;
		// Handlers come off when each document finishes, so a completed document no longer feeds
		// progress.
		doc.CalculationsCompleted -= CalculationsCompleted;
		doc.CalculationsProgressChanged -= CalculationsProgressChanged;
	}

	/// <inheritdoc />
	public override void Cancel()
	{
		if (m_isCancelled) return;
		m_isCancelled = true;

		foreach (var item in m_manuscripts)
		{
			item.Second.CancelCalculation();
		}
		// Cleared after cancelling, so CreateOutput writes nothing for a cancelled task.
		m_manuscripts.Clear();
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);

		if (disposing)
		{
			m_manuscripts = null;
		}
	}
}
