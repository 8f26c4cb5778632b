/*
 * Runs an Augmented Dickey-Fuller unit root test on each channel's input series and turns the
 * fitted model into a partial report grid. CalculateTask does the work for one channel: it aligns
 * the observations to the series calendar, maps the channel settings to intercept, trend and
 * differencing options, fits the estimator, and looks up a MacKinnon p-value. The report it builds
 * holds sample figures, the p-value, regression diagnostics and the coefficients. A failure is
 * logged and replaced by a one-cell report holding the message. PostCalculationTasks puts a notice
 * in place when the combined result ends up with no report grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Analyses.VectorAutoregression;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.Analytics.Econometrics.StatisticalTables;
using ZallaRen.Analytics.Econometrics.StatisticalTests;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Estimators;
using ZallaRen.Numerical.StatisticalTables;
using ZallaRen.Utilities.Async;
using ZallaRen.UsageStatistics;
using Unity;

namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
    public sealed class UnitRootTestAnalysis :
        CalculatorWithChannelsBase<UnitRootTestProperties, UnitRootTestChannelProperties,
            ChannelCalculationTask<UnitRootTestProperties, UnitRootTestChannelProperties>>
    {
        /// <summary>
        /// Used only to name the series in the coefficient rows.
        /// </summary>
        private readonly ITitleGenerator m_titleGenerator;

        /// <summary>
        /// A single static instance is returned through AnalysisInformation, so every calculator
        /// instance reports the same metadata.
        /// </summary>
        public static UnitRootTestAnalysisInformation UnitRootTestAnalysisInformation { get; } =
            new UnitRootTestAnalysisInformation();
        
        /// <summary>
        /// The base receives a factory that creates an empty channel task for each channel. Each
        /// construction increments the usage counter once under a fixed key.
        /// </summary>
        public UnitRootTestAnalysis(
            IConverter converter,
            ILogger logger,
            IRecordFactory recordFactory,
            IUsageCounter usageCounter,
            ITitleGenerator titleGenerator) :
            base(converter, logger, recordFactory,
                () => new ChannelCalculationTask<UnitRootTestProperties, UnitRootTestChannelProperties>())
        {
            m_titleGenerator = titleGenerator;
            usageCounter.Increment("Framework.Analysis.UnitRootTest");
        }

        public override IAnalysisInformation AnalysisInformation => UnitRootTestAnalysisInformation;

        protected override bool CreatesNewCalendar => true;

        /// <summary>
        /// Returns true on every path, including skipped channels and caught failures. Results are
        /// passed on only through PartialReportResult and the copied error message.
        /// </summary>
        protected override bool CalculateTask(
            ChannelCalculationTask<UnitRootTestProperties, UnitRootTestChannelProperties> calculationTask,
            IProgressReportTracker progressReporter)
        {
            // The error message is copied before the early returns, so a skipped channel still
            // carries the upstream error.
            calculationTask.OutputCalculationResult.ErrorMessage =
                calculationTask.InputCalculationResult.ErrorMessage;

            var series = calculationTask.InputCalculationResult.Series;

            // With no series, no partial report is set here. PostCalculationTasks may then add its
            // notice.
            if (series == null)
            {
                return true;
            }

            var maybeStationarySignals = series.Observations;

            var unitRootProperties = calculationTask.ChannelProperties;

            if (unitRootProperties.Method == UnitRootTestMethod.None)
            {
                return true;
            }

            try
            {
                // SeriesIntersection takes a set of signals, so the single observation set is
                // wrapped in a one-element array.
                var maybeStationarySignalData = new[]
                {
                    maybeStationarySignals
                };
                var startTime = new PointInTime(series.Calendar.StartDate);
                var endTime = new PointInTime(series.Calendar.GetEndTimeFromIndex(series.Calendar.Count));

                var maybeStationarySignalIntersection =
                                new SeriesIntersection(maybeStationarySignalData, series.Calendar, startTime, endTime, false)
;

                // Index 0 takes the only signal back out of the intersection as a vector.
                Vector signalVector = maybeStationarySignalIntersection.GetVector(maybeStationarySignals, 0);

                bool hasConstant = false;
                bool hasTrend = false;
                // InterceptOnly gives a constant only, and TrendAndIntercept gives both a constant
                // and a trend. None and any unknown value give neither term, so no trend-only
                // option can be chosen here.
                switch (calculationTask.ChannelProperties.IncludeInEquation)
                {
                    case AdditionalMetric.InterceptOnly:
                        hasConstant = true;
                        break;
                    case AdditionalMetric.TrendAndIntercept:
                        hasConstant = true;
                        hasTrend = true;
                        break;
                    default:
                    case AdditionalMetric.None:
                        break;
                }

                // The estimator takes the number of extra differences: 0 for None, which is also
                // used for unknown values, 1 for FirstOrder and 2 for SecondOrder.
                int differentialMethod = 0;
                switch (unitRootProperties.DifferentialMethod)
                {
                    default:
                    case DifferentialCalculationMethod.None:
                        differentialMethod = 0;
                        break;
                    case DifferentialCalculationMethod.FirstOrder:
                        differentialMethod = 1;
                        break;
                    case DifferentialCalculationMethod.SecondOrder:
                        differentialMethod = 2;
                        break;
                }
                // StartLag and EndLag go unchanged to the estimator, and the lag choice between
                // them is made there. MaxLag reports the result below.
                var adf = new AugmentedDickeyFuller(signalVector, unitRootProperties.StartLag,
                    unitRootProperties.EndLag, hasConstant, hasTrend, differentialMethod);

                // The calls run in this order because each step reads earlier results: t-values
                // need standard errors. The lookup below reads TValues[0], which ComputeTValues
                // fills.
                adf.Fit();
                adf.ComputeBasicStatistics();
                adf.ComputeStandardErrors();
                adf.ComputeTValues();
                adf.ComputePValues();
                // The Tau table is queried with the first coefficient's t-value. The result is
                // shown as the one-sided p-value.
                double pvalue = new Mackinnon1996Table(adf, TestStatisticType.Tau).GetPValue(adf.TValues[ 0 ],
                    1);

                // The same 10 recurs in DiagnosticsToReportRow and in the ReportGridData these
                // rows go into, so a change must be applied to all three.
                ReportBuilder rb = new ReportBuilder(10);
                var rows = new List<ReportRow> {
                    rb.GetHeader("Augmented Dickey-Fuller unit root test"),
                    rb.SimpleValueRow( "Observations", "G" , new ObservationValue( adf.SampleSize ) ),
                    rb.SimpleValueRow( "Degrees of freedom", "G", new ObservationValue( adf.DegreesOfFreedom ) ),
                    rb.SimpleValueRow( "Max lags", "G", new ObservationValue( adf.DesignMatrix.MaxLag ) )
                };

                // The text is read from the design matrix rather than from the local flags. For
                // example, constant plus trend gives "intercept, trend" and trend alone gives
                // "trend"; with neither, the row is left out.
                string deterministicVariables = string.Empty;
                if (adf.DesignMatrix.HasConstant)
                {
                    deterministicVariables += "intercept";
                    if (adf.DesignMatrix.HasTrend)
                    {
                        deterministicVariables += ", trend";
                    }
                }
                else if (adf.DesignMatrix.HasTrend)
                {
                    deterministicVariables += "trend";
                }
                if (!string.IsNullOrEmpty(deterministicVariables))
                {
                    rows.Add(rb.MakeReportRow("Deterministic variables", deterministicVariables));
                }

                rows.Add(rb.GetEmptyRow());

                rows.Add(rb.GetText("Null hypothesis: The series has a root",
                    ReportCellStyle.Heading2, ReportCellAlignment.Left));
                rows.Add(rb.MakeRow("MacKinnon 1996, one sided p-value", new ObservationValue(pvalue), false));
                rows.Add(rb.GetEmptyRow());

                rows.Add(rb.MakeReportRow(new Cell[] {
                    new StaticTextCell("Regression diagnostics", null, ReportCellStyle.Heading2, ReportCellAlignment.Center),
                }));

                // The diagnostics are computed from the fitted estimator. The category header
                // comes from the vector autoregression report helpers, so the column layout
                // matches that analysis.
                var diagnostics = new RegressionDiagnostics(adf);
                var diagnosticsHeader = Analyses.VectorAutoregression.ReportBuilderExtensions.GetIndividualEquationsCategories(false);

                rows.Add(new ReportRow(diagnosticsHeader));
                rows.Add(VectorAutoregression.ReportBuilderExtensions.DiagnosticsToReportRow(diagnostics, 10, 1));

                rows.Add(rb.GetEmptyRow());

                // .Result blocks until the title task finishes, with no cancellation. If that task
                // faults, the exception is raised here and handled by the catch below.
                var variableName = m_titleGenerator
                    .GetTitleForEntity("TimeSeries", series.MetaAttributes, null, CancellationToken.None).Result;
                rows.Add(rb.MakeReportRow(new Cell[] {
                    new StaticTextCell("Regression coefficients", null, ReportCellStyle.Heading2, ReportCellAlignment.Center),
                }));

                // The coefficient rows take the series title as the variable name, together with
                // the label "exo".
                IList<ReportRow> coefficients = rb.GetCoefficientReportRows(adf, new[] { variableName },
                                new[] { "exo" });

                rows.AddRange(coefficients);

                rows.Add(rb.GetEmptyRow());
                rows.Add(rb.GetEmptyRow());

                // The full grid is stored only when every step above succeeds.
                calculationTask.PartialReportResult = new ReportGridData(10, rows);
            }
            catch (Exception e)
            {
                // The log entry records the series name and the lag and differencing settings. The
                // channel then gets a one-column grid showing the exception message, so the
                // failure stays visible in the report.
                Logger.LogError(
                    e,
                    $"Unable to calculate unit root test for series {series.PrimaryName}, startlag={unitRootProperties.StartLag}, endlag={unitRootProperties.EndLag}, method={unitRootProperties.DifferentialMethod}");
                calculationTask.PartialReportResult = new ReportGridData(1,
                    new[] {
                        new ReportRow(new[] {
                            new StaticTextCell(e.Message, null, ReportCellStyle.Normal, ReportCellAlignment.Left),
                        })
                    });
            }
            return true;
        }

        /// <summary>
        /// Only fills in a heading-style notice when no report grid was produced, and leaves an
        /// existing grid untouched. It returns an already completed true task, so nothing is
        /// awaited.
        /// </summary>
        protected override Task PostCalculationTasks(
            AnalysisProperties analysisProperties,
            CalculationResult result,
            ICalculationCoordinator coordinator)
        {
            if (result.ReportGridData == null)
            {
                result.ReportGridData = new ReportGridData(1, new[] {
                        new ReportRow(new[] {
                            new StaticTextCell("One or more series needs to be included for unit root test to be performed", null, ReportCellStyle.Heading2, ReportCellAlignment.Left),
                        })
                    });
            }
            return TaskUtilities.CompletedTrue;
        }
    }
}
