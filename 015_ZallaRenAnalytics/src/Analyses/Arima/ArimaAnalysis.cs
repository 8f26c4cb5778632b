/*
 * Fits an ARIMA model to each channel's input time series, swaps the series for the model's fitted
 * estimate, and builds a report grid with fit statistics and the roots of the AR (Fi) and MA
 * (Theta) polynomials. The base calculator calls CalculateTask once per channel task. Each task
 * supplies the input result and channel properties, and receives the output series, error message
 * and partial report. The channel's Method either passes the series through or picks the error
 * distribution used for fitting. Failures while fitting or building the report are caught and
 * recorded on the output, but an unknown Method throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;

using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.Arima;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Estimators;
using ZallaRen.UsageStatistics;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Arima
{
	public sealed class ArimaAnalysis : CalculatorWithChannelsBase<ArimaProperties, ArimaChannelProperties, ArimaCalculationTask>
	{
		/// <summary>
		/// One shared instance, returned by every ArimaAnalysis through AnalysisInformation.
		/// </summary>
		public static ArimaAnalysisInformation ArimaAnalysisInformation { get; } = new ArimaAnalysisInformation();

		public ArimaAnalysis(IConverter converter, ILogger logger, IRecordFactory recordFactory, IUsageCounter usageCounter)
			: base(converter, logger, recordFactory, () => new ArimaCalculationTask())
		{
			// The usage counter goes up once per constructed analysis, not once per calculation.
			usageCounter.Increment("Framework.Analysis.ARIMA");
		}

		public override IAnalysisInformation AnalysisInformation
		{
			get { return ArimaAnalysisInformation; }
		}

		protected override bool CalculateTask(ArimaCalculationTask calculationTask, IProgressReportTracker progressReporter)
		{
			// The input error message is copied first, so an earlier error still reaches the
			// output when the series is null or Method is None. Only the catch block below
			// replaces it.
			calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

			Series series = calculationTask.InputCalculationResult.Series;
			if (series == null)
			{
				return true; //No data to process, but no error - just continue
			}

			ArimaChannelProperties channelProperties = calculationTask.ChannelProperties;
			ObservationValueCollection inputObservations = series.Observations;

			DistributionFamily familyCode;
			switch (channelProperties.Method)
			{
				// None passes the input series through unchanged and produces no report.
				case ArimaMethod.None:
					calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
					return true;
				case ArimaMethod.Gaussian:
					familyCode = DistributionFamily.Gaussian;
					break;
				case ArimaMethod.Laplacian:
					familyCode = DistributionFamily.Laplacian;
					break;
				default:
					// This throw sits outside the try block, so an unknown method escapes to the
					// caller instead of becoming an error message.
					throw new ArgumentOutOfRangeException(nameof(calculationTask), channelProperties.Method, "Unknown ARIMA method");
			}

			try
			{
				// Fits with the channel's p (AutoRegressiveLags), d (Difference), q
				// (MovingAverageLags), the Constant flag and the chosen family. Both PointInTime
				// bounds are passed as Empty.
				ARIMAModel model = new AutoregressiveMovingAverageCalculator(inputObservations, series.Calendar, PointInTime.Empty,
					PointInTime.Empty).ComputeModel(channelProperties.AutoRegressiveLags, channelProperties.Difference, channelProperties.MovingAverageLags, channelProperties.Constant, familyCode);

				// Runs before the estimator and report steps that read model.Fi and model.Theta.
				model.CalculateRoots();

				ARIMAEstimator estimator = model.Estimator;
				// The estimate must be computed before its observations are read at the output
				// step below.
				estimator.ComputeEstimate();
				estimator.ComputeResiduals();

				// Both the fitted and the residual observations start at the input's StartIndex,
				// so the output lines up with the input series.
				ObservationValueCollection outputObservations = estimator.Estimate.AsObservations(inputObservations.StartIndex);
				ObservationValueCollection residualObservations = estimator.Residuals.AsObservations(inputObservations.StartIndex);
				// Keeps the input's names and calendar but takes the output result's meta
				// attributes.
				calculationTask.OutputCalculationResult.Series = new Series(series.Name, series.PrimaryName, outputObservations, series.Calendar, calculationTask.OutputCalculationResult.MetaAttributes);

				// The grid is at least 10 columns wide and widens to the larger root count. For
				// example, 3 Fi roots and 12 Theta roots give 12 columns.
				int maxColumns = Math.Max(10, Math.Max(model.Fi?.Count ?? 0, model.Theta?.Count ?? 0));
				ReportBuilder calc = new ReportBuilder(maxColumns);
				List<ReportRow> reportDetails = new List<ReportRow> {
					calc.GetHeader("ARIMA report template v0.1 (beta)"),
					calc.SimpleValueRow("Observations", "G", new ObservationValue(estimator.SampleSize)),
					calc.SimpleValueRow("Degrees of freedom", "G", new ObservationValue(estimator.DegreesOfFreedom)),
					calc.SimpleValueRow("Max lags", "G", new ObservationValue(estimator.DesignMatrix.ColumnCount)),
					calc.SimpleValueRow("AIC", "G", new ObservationValue(estimator.AIC)),
					calc.SimpleValueRow("AICc", "G", new ObservationValue(estimator.AICc)),
					calc.SimpleValueRow("BIC", "G", new ObservationValue(estimator.BIC)),
					calc.SimpleValueRow("Log-Likelihood", "G", new ObservationValue(estimator.LogLikelihood)),
					calc.SimpleValueRow("D", "G", new ObservationValue(estimator.D)),
					calc.SimpleValueRow("P", "G", new ObservationValue(estimator.P)),
					calc.SimpleValueRow("Q", "G", new ObservationValue(estimator.Q)),

				};
				reportDetails.Add(calc.GetEmptyRow());
				
				// A null root list counts as zero roots. Magnitudes are computed once here so the
				// loops and warning checks below can reuse them.
				int rootsCount = model.Fi?.Count ?? 0;
				int thetaCount = model.Theta?.Count ?? 0;
				double[] fiRoots = model.Fi?.Select(x => x.Magnitude).ToArray() ?? Array.Empty<double>();
				double[] thetaRoots = model.Theta?.Select(x => x.Magnitude).ToArray() ?? Array.Empty<double>();

				if (rootsCount > 0)
				{
					List<StaticTextCell> fiRows = new List<StaticTextCell>();
					fiRows.Add(new StaticTextCell("Fi-roots", string.Empty, ReportCellStyle.Heading2, ReportCellAlignment.Left));
					fiRows.Add(new StaticTextCell("Fi-modulus", string.Empty, ReportCellStyle.Heading2, ReportCellAlignment.Left));
					// Every row is padded with blank cells to maxColumns, so all rows match the
					// grid width passed to ReportGridData.
					while (maxColumns > fiRows.Count)
					{
						fiRows.Add(new StaticTextCell(string.Empty, string.Empty, ReportCellStyle.Normal, ReportCellAlignment.Left));
					}
					reportDetails.Add(new ReportRow(fiRows.ToArray()));

					for (int i = 0; i < rootsCount; i++)
					{
						List<IReportCell> fiRootsList = new List<IReportCell>();
						var modulus = fiRoots[i];
						// Only a modulus strictly above 1 counts as outside the unit circle. A
						// modulus of 0.5, or exactly 1, gets the Error style and the "less than 1"
						// texts.
						var outsideUnitCircle = modulus > 1d;
						fiRootsList.Add(new StaticTextCell(ReportBuilder.ComplexToString(model.Fi![i]), outsideUnitCircle ? "root" : "root modulus less than 1", outsideUnitCircle ? ReportCellStyle.Normal : ReportCellStyle.Error, ReportCellAlignment.Left));
						fiRootsList.Add(new StaticTextCell(modulus.ToString(CultureInfo.InvariantCulture), outsideUnitCircle ? "modulus" : "modulus less than 1", outsideUnitCircle ? ReportCellStyle.Normal : ReportCellStyle.Error, ReportCellAlignment.Left));
						while (maxColumns > fiRootsList.Count)
						{
							fiRootsList.Add(new StaticTextCell(string.Empty, string.Empty, ReportCellStyle.Normal, ReportCellAlignment.Left));
						}
						reportDetails.Add(new ReportRow(fiRootsList));
					}
					// The warning uses a strict < 1, so a root with modulus exactly 1 is styled as
					// an error but does not trigger the warning.
					if (fiRoots.Any(x => x < 1d))
					{
						reportDetails.Add(calc.GetText("Warning: the ARIMA model is not causal", ReportCellStyle.Error, ReportCellAlignment.Center));
					}
					// This spacer row is only added after the Fi block. The Theta block ends
					// without one.
					reportDetails.Add(calc.GetEmptyRow());
				}
				if (thetaCount > 0)
				{
					List<StaticTextCell> thetaRows = new List<StaticTextCell>();
					thetaRows.Add(new StaticTextCell("Theta-root", string.Empty, ReportCellStyle.Heading2, ReportCellAlignment.Left));
					thetaRows.Add(new StaticTextCell("Theta-modulus", string.Empty, ReportCellStyle.Heading2, ReportCellAlignment.Left));
					while (maxColumns > thetaRows.Count)
					{
						thetaRows.Add(new StaticTextCell(string.Empty, string.Empty, ReportCellStyle.Normal, ReportCellAlignment.Left));
					}
					reportDetails.Add(new ReportRow(thetaRows.ToArray()));

					for (int i = 0; i < thetaCount; i++)
					{
						// Same row layout as the Fi loop: the root text, then its modulus, then
						// padding, with the same style rule.
						List<IReportCell> fiRootsList = new List<IReportCell>();
						var modulus = thetaRoots[i];
						var outsideUnitCircle = modulus > 1d;
						fiRootsList.Add(new StaticTextCell(ReportBuilder.ComplexToString(model.Theta![i]), outsideUnitCircle ? "root" : "root modulus less than 1", outsideUnitCircle ? ReportCellStyle.Normal : ReportCellStyle.Error, ReportCellAlignment.Left));
						fiRootsList.Add(new StaticTextCell(modulus.ToString(CultureInfo.InvariantCulture), outsideUnitCircle ? "modulus" : "modulus less than 1", outsideUnitCircle ? ReportCellStyle.Normal : ReportCellStyle.Error, ReportCellAlignment.Left));
						while (maxColumns > fiRootsList.Count)
						{
							fiRootsList.Add(new StaticTextCell(string.Empty, string.Empty, ReportCellStyle.Normal, ReportCellAlignment.Left));
						}
						reportDetails.Add(new ReportRow(fiRootsList));
					}
					// Flags the model as not invertible when any Theta root has modulus below 1.
					if (thetaRoots.Any(x => x < 1d))
					{
						reportDetails.Add(calc.GetText("Warning: the ARIMA model is not invertible", ReportCellStyle.Error, ReportCellAlignment.Center));
					}
				}
				// The report is only set when every step above succeeds. An exception before this
				// point leaves no report from this call.
				calculationTask.PartialReportResult = new ReportGridData(maxColumns, reportDetails);
			}
			catch (Exception e)
			{
				// The exception message replaces any copied input error and the output series is
				// cleared. The method still returns true, so processing continues with the next
				// task.
				calculationTask.OutputCalculationResult.ErrorMessage = e.Message;
				calculationTask.OutputCalculationResult.Series = null;
			}
			return true;
		}

	}

	/// <summary>
	/// Describes the analysis for registration: it sits in the Filters group, takes a time series,
	/// returns a time series plus a report, and passes no capabilities through transitively.
	/// </summary>
	public sealed class ArimaAnalysisInformation : AnalysisInformationBase
	{
		public override string AnalysisName => "ARIMA";
		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Filters;
		public override string DisplayName => "ARIMA";
		public override string Description => "Performs ARIMA on time series";
		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.Report;
		public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
	}
}
