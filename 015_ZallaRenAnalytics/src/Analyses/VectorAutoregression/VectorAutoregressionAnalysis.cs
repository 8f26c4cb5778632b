/*
 * Estimates vector autoregression models in two phases. DoAnnounce reads the properties and, for
 * each endogenous series of each model, announces a fitted channel, optional upper and lower
 * confidence band channels and an optional residual channel. It keeps these with the properties in
 * a State stored in InternalSettings. DoCalculate fetches that State and estimates each model
 * once. It fills the announced channels and builds a report grid with a header, the sample range,
 * information criteria and per-equation diagnostics. A model that fails writes its message into
 * the report and into all its channels, and the remaining models still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Regression;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Numerical;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    /// <summary>
    /// Estimates each vector autoregression model of the properties on the input time series: the
    /// endogenous series are modelled on their own lags (and the lags of the exogenous series),
    /// the fitted values run on as forecasts up to the forecast end, and a report shows the fit of
    /// every equation.
    /// </summary>
    public sealed class VectorAutoregressionAnalysis : IAnalysis
    {
        /// <summary>
        /// The width of every report row and of the final grid.
        /// </summary>
        private const int ReportColumns = 10;
        /// <summary>
        /// These four kinds serve both as suffixes of the output channel ids and as the third part
        /// of the State.Outputs key.
        /// </summary>
        private const string Fitted = "var";
        private const string Upper = "upper";
        private const string Lower = "lower";
        private const string Residuals = "res";

        private readonly IConverter m_converter;
        private readonly ILogger m_logger;

        public VectorAutoregressionAnalysis(IConverter converter, ILogger logger, IUsageCounter usageCounter)
        {
            m_converter = converter;
            m_logger = logger;
            usageCounter.Increment("Framework.Analysis.VectorAutoregression");
        }

        public static VectorAutoregressionAnalysisInformation VectorAutoregressionAnalysisInformation { get; } = new VectorAutoregressionAnalysisInformation();

        public IAnalysisInformation AnalysisInformation => VectorAutoregressionAnalysisInformation;

        /// <summary>
        /// False because the set of output channels depends only on the properties and the ids of
        /// the inputs, not on their values.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // The work is skipped only when a State from an earlier announce exists and the inputs
            // are unchanged. A missing State forces a full announce.
            if (result.InternalSettings is State && !AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
            {
                return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
            }

            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var properties = new VectorAutoregressionProperties();
            analysisProperties.LoadRecord(properties, m_converter);
            var state = new State(properties);
            // A fresh State starts with IsCalculated false, so the next DoCalculate estimates
            // again.
            result.InternalSettings = state;

            // ToDictionary needs unique channel ids; a duplicate id throws.
            var inputs = inputData.TimeSeries.ChannelCalculationResults.ToDictionary(c => c.Id);
            var models = properties.Models.Models;
            foreach (var model in models)
            {
                // The model name is appended only when there is more than one model, so with
                // models A and B the fitted channel reads "var, predicted, A".
                var modelSuffix = models.Count > 1 ? ", " + model.Name : string.Empty;
                foreach (var definition in Endogenous(model))
                {
                    // An endogenous definition without a matching input channel gets no outputs;
                    // CalculateModel leaves it out of the equations too.
                    if (!inputs.TryGetValue(definition.ChannelId, out var input))
                    {
                        continue;
                    }

                    // One fitted and one residual channel per equation, named by analysis, model and series.
                    var baseId = analysisProperties.Id.ToString() + model.ChannelId + definition.ChannelId;
                    // With a base id of "abc", the fitted, band and residual channels become
                    // "abcvar", "abcupper", "abclower" and "abcres".
                    if (model.OutputEndogenous)
                    {
                        state.Outputs[(model, definition.ChannelId, Fitted)] = Announce(result, baseId + Fitted, input, "var, predicted" + modelSuffix, null, null);
                        if (model.UseConfidenceInterval)
                        {
                            // The two bands share one stripe graph, upper first.
                            state.Outputs[(model, definition.ChannelId, Upper)] = Announce(result, baseId + Upper, input, "var, conf. band upper" + modelSuffix, baseId + Upper, 0);
                            // The lower band uses the upper band's id as its group hint, so both
                            // land in one stripe group, ordered 0 then 1.
                            state.Outputs[(model, definition.ChannelId, Lower)] = Announce(result, baseId + Lower, input, "var, conf. band lower" + modelSuffix, baseId + Upper, 1);
                        }
                    }

                    if (model.OutputResiduals)
                    {
                        state.Outputs[(model, definition.ChannelId, Residuals)] = Announce(result, baseId + Residuals, input, "var, residuals" + modelSuffix, null, null);
                    }
                }
            }

            return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Returning false before touching the State leaves IsCalculated unset, so a later run
            // does the whole calculation.
            if (coordinator.CancellationPending)
            {
                return ZallaRen.Common.Extensions.TaskExtensions.CompletedFalse;
            }

            // Without a State from DoAnnounce there are no channels to fill, so this is treated as
            // an argument error.
            var state = result.InternalSettings as State ?? throw new ArgumentException("Error in vector autoregression analysis; state was not set during announce.");
            // Once calculated, later calls return at once until a new announce replaces the State.
            if (state.IsCalculated)
            {
                return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
            }

            var inputs = inputData.TimeSeries.ChannelCalculationResults.ToDictionary(c => c.Id);
            var models = state.Properties.Models.Models;
            var rows = new List<ReportRow>();
            var builder = new ReportBuilder(ReportColumns);
            foreach (var model in models)
            {
                // A blank row separates the report sections of consecutive models.
                if (rows.Count > 0)
                {
                    rows.Add(builder.GetEmptyRow());
                }

                rows.Add(builder.GetHeader(models.Count > 1 ? "Vector autoregression, " + model.Name : "Vector autoregression"));
                // Only these exception types are turned into report errors; any other exception
                // propagates out of DoCalculate.
                try
                {
                    CalculateModel(model, inputs, state, builder, rows);
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is SingularException || e is ArithmeticException)
                {
                    m_logger.LogDebug($"VectorAutoregressionAnalysis: {e.Message}");
                    rows.Add(builder.GetText(e.Message, ReportCellStyle.Error));
                    // Every output channel announced for the failing model carries the same
                    // message. Channels already filled by earlier models are left alone.
                    foreach (var output in state.Outputs.Where(o => o.Key.Model == model))
                    {
                        output.Value.ErrorMessage = e.Message;
                    }
                }
            }

            result.ReportGridData = new ReportGridData(ReportColumns, rows);
            // Set even when some models failed, because their errors are already recorded in the
            // report and channels.
            state.IsCalculated = true;
            return ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;
        }

        private static void CalculateModel(VectorAutoregressionModel model, IReadOnlyDictionary<string, ChannelCalculationResult> inputs, State state, ReportBuilder builder, List<ReportRow> rows)
        {
            // The order of this list fixes the equation index: projection.Values[i],
            // endogenousValues[i] and equations[i] all refer to endogenous[i].
            var endogenous = Endogenous(model).Where(d => inputs.ContainsKey(d.ChannelId)).ToList();
            // Only channel-type exogenous definitions whose input exists take part.
            var exogenous = model.Series.InputSeries
                .Where(d => d.UsageType == UsageType.Exogenous && d.SeriesType == VectorAutoregressionSeriesDefinitionType.Channel && inputs.ContainsKey(d.ChannelId))
                .ToList();
            if (endogenous.Count < 2)
            {
                throw new InvalidOperationException("A vector autoregression needs two endogenous series or more");
            }

            // The first endogenous or exogenous input without a series aborts the model, reporting
            // its own error or a "no data" text.
            var missing = endogenous.Concat(exogenous).Select(d => inputs[d.ChannelId]).FirstOrDefault(c => c.Series == null);
            if (missing != null)
            {
                throw new InvalidOperationException(string.IsNullOrEmpty(missing.ErrorMessage) ? "There is no data for " + missing.Description : missing.ErrorMessage);
            }

            // Every series is read on the calendar of the first endogenous one.
            var calendar = inputs[endogenous[0].ChannelId].Series.Calendar;
            // Reuses the observations when the series has the very same calendar instance.
            // Otherwise it moves their start index onto the first endogenous calendar, so an equal
            // but distinct calendar is still re-indexed.
            ObservationValueCollection OnCalendar(VectorAutoregressionSeriesDefinition d)
            {
                var series = inputs[d.ChannelId].Series;
                var observations = series.Observations;
                return ReferenceEquals(series.Calendar, calendar)
                    ? observations
                    : new ObservationValueCollection(observations, series.Calendar.GetIndexInOtherCalendar(calendar, observations.StartIndex));
            }

            var endogenousValues = endogenous.Select(OnCalendar).ToList();
            // The CalculateDiff flags are passed in the same order as the endogenous values.
            var calculator = new VectorAutoregressionCalculator(endogenousValues, exogenous.Select(OnCalendar).ToList(), calendar,
                model.Start, model.End, endogenous.Select(d => d.CalculateDiff).ToArray());

            // The lags of a variable: the ticked lags that name it (or, without a cross channel,
            // that stand on its own definition); with none ticked, 1 up to the maximum.
            int[] Lags(VectorAutoregressionSeriesDefinition variable, Func<VectorAutoregressionSeriesDefinition, VectorAutoregressionLagDefinitions> select, int minimum, int maximum)
            {
                // Lags are gathered from the lag lists of all definitions, not only the variable's
                // own. If A ticks lags 2 and 1 without a cross channel and B ticks lag 3 with
                // cross channel A, A gets [1, 2, 3].
                var lags = model.Series.InputSeries
                    .SelectMany(owner => select(owner).Lags.Where(l => l.IsLagged && !l.IsVariableLag && (l.CrossChannelId ?? owner.ChannelId) == variable.ChannelId))
                    .Select(l => l.Index)
                    .Where(i => i >= minimum)
                    .Distinct()
                    .OrderBy(i => i)
                    .ToArray();
                // With no ticked lags the fallback always starts at 1, even for exogenous series.
                // A maximum of 4 gives [1, 2, 3, 4], and a maximum of 0 or below still gives [1].
                return lags.Length > 0 ? lags : Enumerable.Range(1, Math.Max(1, maximum)).ToArray();
            }

            // Endogenous lags start at 1, while exogenous lags may include 0, the same period.
            var endogenousLags = endogenous.Select(d => Lags(d, s => s.EndogenousLags, 1, model.MaximumEndogenousLags)).ToArray();
            var exogenousLags = exogenous.Select(d => Lags(d, s => s.ExogenousLags, 0, model.MaximumExogenousLags)).ToArray();
            var qualification = new VectorAutoregressionModelQualification(model.InformationCriteriaType, model.IsEigenvalueStabilityRequired);
            // An intercept is used only when every endogenous definition asks for one.
            var varModel = calculator.BuildVectorAutoregressionModel(endogenousLags, exogenousLags, endogenous.All(d => d.Intercept), null, qualification);

            // The common range of the series used for estimation. Residuals cover it and the
            // forecast horizon is counted from its end.
            var intersection = calculator.SeriesIntersection;
            // The number of periods past the sample end, never negative. A sample ending at index
            // 100 with a forecast end at index 106 gives 6, and an empty forecast end gives 0.
            var horizon = model.ForecastEnd == null || model.ForecastEnd.IsEmpty ? 0 : Math.Max(0, model.ForecastEnd.GetCalendarIndex(calendar, true) - intersection.EndIndex);
            var projection = calculator.PredictHorizon(varModel, model.UseConfidenceInterval, horizon, model.ConfidenceInterval, model.IncludeParameterUncertainty, CancellationToken.None);

            for (var i = 0; i < endogenous.Count; i++)
            {
                // Indexed by calendar position, so it can be read directly at the indexes of the
                // errors and of the sample.
                var fitted = projection.Values[i];
                if (state.Outputs.TryGetValue((model, endogenous[i].ChannelId, Fitted), out var fittedChannel))
                {
                    fittedChannel.Series = new Series(fittedChannel.Description, null, fitted, calendar, fittedChannel.MetaAttributes);
                }

                // The bands are the forecasts plus and minus the error half-widths of the forecast periods.
                var errors = projection.Errors?[i];
                // Runs once with sign 1 for the upper band and once with −1 for the lower, and not
                // at all without errors. A forecast of 2.0 with an error of 0.5 gives 2.5 and 1.5.
                for (var sign = 1; errors != null && sign >= -1; sign -= 2)
                {
                    if (state.Outputs.TryGetValue((model, endogenous[i].ChannelId, sign > 0 ? Upper : Lower), out var bandChannel))
                    {
                        // The band spans only the range of the errors, not the whole fitted
                        // series.
                        var band = Enumerable.Range(errors.StartIndex, errors.Count).Select(index => fitted[index] + new ObservationValue(sign) * errors[index]).ToArray();
                        bandChannel.Series = new Series(bandChannel.Description, null, new ObservationValueCollection(band, errors.StartIndex), calendar, bandChannel.MetaAttributes);
                    }
                }

                if (state.Outputs.TryGetValue((model, endogenous[i].ChannelId, Residuals), out var residualChannel))
                {
                    // Residuals are actual minus fitted on each index of the estimation sample: an
                    // actual of 3.1 and a fitted 2.9 give 0.2.
                    var actual = endogenousValues[i];
                    var residuals = Enumerable.Range(intersection.StartIndex, intersection.Count)
                        .Select(index => actual[index] - fitted[index])
                        .ToArray();
                    residualChannel.Series = new Series(residualChannel.Description, null, new ObservationValueCollection(residuals, intersection.StartIndex), calendar, residualChannel.MetaAttributes);
                }
            }

            rows.Add(builder.GetTextRow("Estimation sample range " + intersection.StartDateString + " - " + intersection.EndDateString));
            // The information criteria are printed to five decimals.
            rows.Add(builder.GetTextRow("Observations " + varModel.SampleSize + ", Akaike " + varModel.Akaike.ToString("0.00000") + ", Schwarz " + varModel.Schwarz.ToString("0.00000") + ", Hannan-Quinn " + varModel.HannanQuinn.ToString("0.00000")));
            // Runs before the per-equation rows below are built from the estimation results; a
            // null lag length is passed when autocorrelated lags are off.
            varModel.ComputeStatistics(model.UseAutocorrelatedLags ? model.AutocorrelatedLagLength : null);
            rows.Add(new ReportRow(ReportBuilderExtensions.GetIndividualEquationsCategories()));
            var equations = varModel.IndividualSeriesEstimationResults;
            for (var i = 0; i < equations.Count; i++)
            {
                // An equation is named by its custom name, or else by the description of its
                // input.
                rows.Add(equations[i].DiagnosticsToReportRow(ReportColumns, i, endogenous[i].CustomEquationName ?? inputs[endogenous[i].ChannelId].Description));
            }
        }

        /// <summary>
        /// Shared by DoAnnounce and CalculateModel so that both pick the same endogenous
        /// definitions in the same order; non-channel definitions are left out.
        /// </summary>
        private static IEnumerable<VectorAutoregressionSeriesDefinition> Endogenous(VectorAutoregressionModel model)
        {
            return model.Series.InputSeries.Where(d => d.UsageType == UsageType.Endogenous && d.SeriesType == VectorAutoregressionSeriesDefinitionType.Channel);
        }

        /// <summary>
        /// Creates and stores one output channel. Its description joins the input's description
        /// with the analysis text, and a non-null group hint places it in a stripe graph group.
        /// </summary>
        private static ChannelCalculationResult Announce(CalculationResult result, string channelId, ChannelCalculationResult input, string analysisDescription, string groupHint, int? sortOrderHint)
        {
            var channel = new ChannelCalculationResult(channelId, channelId, input.Description.JoinNotEmptyWithComma(analysisDescription),
                RegressionAnalysis.CreateChannelMetaAttributes(analysisDescription, input.MetaAttributes, groupHint, groupHint == null ? null : GraphGroupType.Stripe, sortOrderHint), false);
            result.TimeSeries.StoreChannelCalculationResult(channel);
            return channel;
        }

        /// <summary>
        /// What announce hands to calculate: the properties and the announced output channels,
        /// keyed by model, endogenous series and kind (fitted, band or residuals).
        /// </summary>
        private sealed class State
        {
            public State(VectorAutoregressionProperties properties)
            {
                Properties = properties;
            }

            public VectorAutoregressionProperties Properties { get; }

            /// <summary>
            /// Filled in DoAnnounce and read in DoCalculate; a key is missing when its output was
            /// not requested.
            /// </summary>
            public Dictionary<(VectorAutoregressionModel Model, string ChannelId, string Kind), ChannelCalculationResult> Outputs { get; } = new();

            /// <summary>
            /// Guards DoCalculate against estimating twice for the same announce.
            /// </summary>
            public bool IsCalculated { get; set; }
        }
    }
}
