/*
 * Runs an Augmented Dickey-Fuller unit root test on each channel's input series and turns the
 * result into a 10-column report grid stored on that channel's task. CalculateTask reads the
 * series and channel settings, maps them to estimator flags, fits the regression and computes its
 * statistics. It then looks up a MacKinnon 1996 p-value from the first t-value and writes summary,
 * diagnostics and coefficient rows. Any exception in that work becomes a one-cell report holding
 * the exception message. PostCalculationTasks fills in a placeholder report when the result still
 * has no grid.
 */
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Analyses.VectorAutoregression;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Analytics.Econometrics.StatisticalTables;
using ZallaRen.Analytics.Econometrics.StatisticalTests;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
	/// <inheritdoc />
	public sealed class UnitRootTestAnalysis : CalculatorWithChannelsBase<UnitRootTestProperties, UnitRootTestChannelProperties, ChannelCalculationTask<UnitRootTestProperties, UnitRootTestChannelProperties>>
	{
		/// <summary>
		/// Gives the report a readable title for the series, used as the dependent-variable label
		/// in the coefficient rows.
		/// </summary>
		private readonly ITitleGenerator m_titleGenerator;

		/// <inheritdoc />
		public UnitRootTestAnalysis(IConverter converter, ILogger logger, RecordFactory recordFactory, IUsageCounter usageCounter, ITitleGenerator titleGenerator)
			: base(converter, logger, recordFactory, () => new ChannelCalculationTask<UnitRootTestProperties, UnitRootTestChannelProperties>())
		{
			m_titleGenerator = titleGenerator;
			// The usage counter is incremented each time an instance is constructed, not each time
			// a calculation runs.
			usageCounter.Increment(@"Framework.Analysis.UnitRootTest");
		}

		/// <inheritdoc />
		public override IAnalysisInformation AnalysisInformation => UnitRootTestAnalysisInformation;

		/// <inheritdoc />
		protected override bool CreatesNewCalendar => true;

		/// <inheritdoc />
		protected override bool CalculateTask(ChannelCalculationTask<UnitRootTestProperties, UnitRootTestChannelProperties> calculationTask, IProgressReportTracker progressReporter)
		{
			// The input's error message is copied first, so it is kept on every path, including
			// the early returns below.
			calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
			Series series = calculationTask.InputCalculationResult.Series;
			// With no series, or with method None below, no partial report is set and the task
			// still counts as done.
			if (series == null)
				return true;

			UnitRootTestChannelProperties channelProperties = calculationTask.ChannelProperties;
			if (channelProperties.Method == UnitRootTestMethod.None)
				return true;

			try
			{
				// Get the observations for the series
				ObservationValueCollection[] observations = new[] { series.Observations };
				// The window runs from the calendar's start date to the end time at index Count,
				// so it spans the whole calendar.
				PointInTime startTime = new PointInTime(series.Calendar.StartDate);
				PointInTime endTime = new PointInTime(series.Calendar.GetEndTimeFromIndex(series.Calendar.Count));

				// Intersect all observations and calendars
				SeriesIntersection intersection = new SeriesIntersection(observations, series.Calendar, startTime, endTime, false);
				// With only one series in the intersection, y is just that series' observations
				// inside the window.
				Numerical.Vector y = intersection.GetVector(series.Observations);

				// Additional metrics in equation
				bool constant = false;
				bool trend = false;
				// Constant sets only the constant, and Both sets constant and trend; None and any
				// other value leave both false, so this switch never asks for a trend alone.
				switch (calculationTask.ChannelProperties.IncludeInEquation)
				{
					case AdditionalMetric.Constant:
						constant = true;
						break;
					case AdditionalMetric.Both:
						constant = true;
						trend = true;
						break;
					case AdditionalMetric.None:
					default:
						break;
				}

				// Differential method
				int differentialMethod = 0;
				// Base gives 0 and FirstDifference gives 1; any other value keeps the default of
				// 0.
				switch (channelProperties.DifferentialMethod)
				{
					case DifferentialCalculationMethod.Base:
						differentialMethod = 0;
						break;
					case DifferentialCalculationMethod.FirstDifference:
						differentialMethod = 1;
						break;
				}

				// Estimate the model
				AugmentedDickeyFuller estimator = new AugmentedDickeyFuller(y, channelProperties.StartLag, channelProperties.EndLag, trend, constant, differentialMethod);
				// After Fit, the statistics are computed in a fixed sequence, all before any of
				// them is read for the report.
				estimator.Fit();
				estimator.ComputeBasicStatistics();
				estimator.ComputeStandardErrors();
				estimator.ComputeTValues();
				estimator.ComputePValues();

				// Returns the computed p-values from a MacKinnon 1996 table given
				Mackinnon1996Table mackinnonTable = new Mackinnon1996Table(estimator, TestStatisticType.Tau);
				// Only the first t-value is passed to the MacKinnon table as the test statistic.
				double pValue = mackinnonTable.GetPValue(estimator.TValues[0], 1);

				// The width of 10 must match the column count given to ReportGridData when the
				// rows are stored.
				var builder = new ReportBuilder(10);
				List<ReportRow> rows = new List<ReportRow>
				{
					builder.GetHeader("Augmented Dickey-Fuller unit root test"),
					builder.SimpleValueRow("Observations"      , "G", new ObservationValue(estimator.SampleSize)      , ReportCellStyle.FirstValueColumn),
					builder.SimpleValueRow("Degrees of freedom", "G", new ObservationValue(estimator.DegreesOfFreedom), ReportCellStyle.FirstValueColumn),
					builder.SimpleValueRow("Max lags"          , "G", new ObservationValue(estimator.DesignMatrix.MaxLag), ReportCellStyle.FirstValueColumn)
				};

				// The label comes from the design matrix, not from the local flags: both give
				// "intercept, trend", trend alone gives "trend", and neither leaves the string
				// empty, so the row is left out.
				string deterministics = string.Empty;
				if (estimator.DesignMatrix.HasConstant)
				{
					deterministics += "intercept";
					if (estimator.DesignMatrix.HasTrend)
						deterministics += ", trend";
				}
				else if (estimator.DesignMatrix.HasTrend)
				{
					deterministics = "trend";
				}

				if (!string.IsNullOrEmpty(deterministics))
					rows.Add(builder.MakeReportRow(@"Deterministic variables", deterministics));
				rows.Add(builder.GetEmptyRow());

				// Null hypothesis and p-value
				rows.Add(builder.GetText(@"Null hypothesis: The series has a root", ReportCellStyle.Bold, ReportCellAlignment.Left));
				rows.Add(builder.MakeRow(@"MacKinnon 1996, one sided p-value", new ObservationValue(pValue), false));
				rows.Add(builder.GetEmptyRow());

				// Regression diagnostics
				rows.Add(builder.MakeReportRow(new StaticTextCell("Regression diagnostics", null, ReportCellStyle.Bold, ReportCellAlignment.Center)));
				var diag = new RegressionDiagnostics(estimator);
				var header = ReportBuilderExtensions.GetIndividualEquationsCategories(false);
				rows.Add(new ReportRow(header));
				rows.Add(ReportBuilderExtensions.DiagnosticsToReportRow(diag, 10, 1, null));
				rows.Add(builder.GetEmptyRow());

				// Regression coefficients
				string dependent = m_titleGenerator.GetTitleForEntity(@"TimeSeries", series.MetaAttributes, null, CancellationToken.None).Result;
				rows.Add(builder.MakeReportRow(new StaticTextCell("Regression coefficients", null, ReportCellStyle.Bold, ReportCellAlignment.Center)));
				// The series title is the only equation label and "exo" is the only exogenous
				// label.
				IList<ReportRow> regressionRows = builder.GetCoefficientReportRows(estimator, new List<string> { dependent }, new List<string> { "exo" });
				rows.AddRange(regressionRows);
				rows.Add(builder.GetEmptyRow());

				// With the row added just above, the report ends in two empty rows.
				rows.Add(builder.GetEmptyRow());

				// Write report rows to calculation task
				calculationTask.PartialReportResult = new ReportGridData(10, rows);
			}
			catch (Exception ex)
			{
				// The log entry records the lag range and the differencing setting. The report is
				// replaced by a single-column message, and the task still returns true.
				Logger.LogError(ex, $"Unable to calculate unit root test for series {series.PrimaryName}, startlag={channelProperties.StartLag}, endlag={channelProperties.EndLag}, method={channelProperties.DifferentialMethod}");
				calculationTask.PartialReportResult = new ReportGridData(1, new ReportRow(new StaticTextCell(ex.Message)));
			}

			// Every path returns true, including failures, which appear only in the report text.
			return true;
		}

		/// <inheritdoc />
		protected override Task PostCalculationTasks(AnalysisProperties analysisProperties, CalculationResult result, ICalculationCoordinator coordinator)
		{
			// The placeholder is written only when no earlier step has already set a grid on the
			// result.
			result.ReportGridData ??= new ReportGridData(1, new ReportRow(new StaticTextCell(@"One or more series needs to be included for unit root test to be performed", null, ReportCellStyle.Italic, ReportCellAlignment.Left)));
			return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
		}

		/// <summary>Gets the analysis information related to this analysis</summary>
		public static UnitRootTestAnalysisInformation UnitRootTestAnalysisInformation { get; } = new UnitRootTestAnalysisInformation();
	}
}
