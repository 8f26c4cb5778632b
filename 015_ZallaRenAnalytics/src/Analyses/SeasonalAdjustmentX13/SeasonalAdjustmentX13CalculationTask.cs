/*
 * Runs X-13 seasonal adjustment for a channel. Setup reads the channel's X13Hints JSON meta
 * attribute to fill in default or auto-detected model settings and decides whether the series
 * counts as a stock series. It then registers up to three extra output channels, for the trend,
 * seasonal and irregular components. ConfigureOutputCalculationResults later finds those outputs
 * by the ids Setup wrote into the channel properties, so Setup must run first. When the input
 * frequency does not fit the chosen method, it puts one error message on every output. For list
 * channels, component list mappings are added to the concurrent bag held in the result's internal
 * settings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;

using Unity;
using System.Text.Json.Nodes;
using System.Text.Json;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    /// <summary>
    /// The component result properties are set only by ConfigureOutputCalculationResults and are
    /// null when no output carries the matching id.
    /// </summary>
    public class SeasonalAdjustmentX13CalculationTask
        : ChannelCalculationTask<SeasonalAdjustmentX13Properties, SeasonalAdjustmentX13ChannelProperties>
    {
        /// <summary>
        /// Receives the JSON parse error from Setup, which then carries on with whatever properties
        /// it had already set.
        /// </summary>
        private readonly IErrorSink m_errorSink;
        /// <summary>
        /// These suffixes keep component channel ids and list ids distinct per component kind;
        /// because of nameof, each value equals its own name, e.g. "TrendComp".
        /// </summary>
        private const string TrendComp = nameof(TrendComp);
        private const string SeasonalComp = nameof(SeasonalComp);
        private const string IrregularComp = nameof(IrregularComp);

        public SeasonalAdjustmentX13CalculationTask(IErrorSink errorSink)
        {
            m_errorSink = errorSink;
        }
        public ChannelCalculationResult TrendCalculationResult { get; private set; }

        public ChannelCalculationResult SeasonalComponentCalculationResult { get; private set; }

        public ChannelCalculationResult IrregularComponentCalculationResult { get; private set; }

        public bool IsCacheable { get; set; }

        public IReadOnlyList<HolidayRegressor> HolidayRegressors { get; set; }

        /// <summary>
        /// Returns null for channels the adjustment skips, otherwise a short label chosen by
        /// method; Auto is labelled like X11, and the ARIMA flag only changes the label for those
        /// two.
        /// </summary>
        public override string GetChannelAnalysisDescription(SeasonalAdjustmentX13ChannelProperties properties, ChannelCalculationResult result)
        {
            if (!SeasonalAdjustmentX13Analysis.ShouldDoAdjustment(properties, result.MetaAttributes))
                return null; // Channel is filtered out from adjustment

            return
                properties.Method switch
                {
                    SeasonalAdjustmentX13Method.Auto or SeasonalAdjustmentX13Method.X11 => properties.UseARIMA ? "sa. X-11 ARIMA" : "sa. X-11",
                    SeasonalAdjustmentX13Method.SEATS => "sa. SEATS",
                    _ => null,
                };
        }

        /// <summary>
        /// Adds the method and ARIMA flag as an invariant-culture attribute, e.g. "Method=X11,
        /// ARIMA=True", and hides the SeasonAdj attribute for conditional properties; a null from
        /// the base means the channel was cancelled and is passed on as null.
        /// </summary>
        protected override MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, AnalysisUnits analysisUnits, SeasonalAdjustmentX13ChannelProperties properties, ChannelCalculationResult inputResult)
        {
            var metaAttributes = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
            if (metaAttributes == null)
                return null; // Channel cancelled

            metaAttributes.Add(
                   "AnalysisSeasonalAdjustment",
                   string.Format(CultureInfo.InvariantCulture, "Method={0}, ARIMA={1}", properties.Method, properties.UseARIMA)
                   );

            if (properties.IsConditional)
                metaAttributes.Hide("SeasonAdj");

            return metaAttributes;
        }

        /// <summary>
        /// Hint handling runs before the base setup, so the later filter check and the component
        /// setup see the settled method and flags.
        /// </summary>
        public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
        {
            // A missing meta attribute collection or a missing X13Hints value leaves an empty
            // list, which gives an empty hints object below.
            if (channel.MetaAttributes == null || !channel.MetaAttributes.TryGetValues("X13Hints", out var allHints))
                allHints = [];

            try
            {
                // Only the first X13Hints value is parsed; invalid JSON text throws JsonException,
                // which is caught below.
                JsonObject x13Hints = allHints.Count > 0 ? JsonNode.Parse(allHints.First().ToString()).AsObject() : [];

                // DefaultMethod None means it is not yet set: the hint's Method string is parsed
                // as the enum name, and a missing or unparsable value falls back to X11.
                if (ChannelProperties.DefaultMethod == SeasonalAdjustmentX13Method.None)
                {
                    // Initialize conditional properties
                    if (!x13Hints.TryGetPropertyValue(nameof(ChannelProperties.Method), out var method) || !Enum.TryParse<SeasonalAdjustmentX13Method>((string)method.AsValue(), out var defaultMethod))
                        defaultMethod = SeasonalAdjustmentX13Method.X11;
                    ChannelProperties.DefaultMethod = defaultMethod;
                }

                // Auto first resets every detection flag to its default and clears the holiday
                // type, then each hint present overrides one value; e.g. hints {"UseARIMA":false}
                // turn ARIMA off but leave trading day, Easter and outlier detection on.
                if (ChannelProperties.Method == SeasonalAdjustmentX13Method.Auto)
                {
                    // Defaults for the X13 model detection, overridden by the hints.
                    ChannelProperties.UseARIMA = true;
                    ChannelProperties.UseTradingDayDetection = true;
                    ChannelProperties.UseEasterDetection = true;
                    ChannelProperties.UseAutoDetectOutlier = true;
                    ChannelProperties.UseConstantRegression = false;
                    ChannelProperties.HolidayType = string.Empty;

                    if (x13Hints.TryGetPropertyValue(nameof(ChannelProperties.UseARIMA), out var useARIMA))
                        ChannelProperties.UseARIMA = (bool)useARIMA.AsValue();

                    if (x13Hints.TryGetPropertyValue(nameof(ChannelProperties.UseTradingDayDetection), out var useTD))
                        ChannelProperties.UseTradingDayDetection = (bool)useTD.AsValue();

                    if (x13Hints.TryGetPropertyValue(nameof(ChannelProperties.UseEasterDetection), out var useEaster))
                        ChannelProperties.UseEasterDetection = (bool)useEaster.AsValue();

                    if (x13Hints.TryGetPropertyValue(nameof(ChannelProperties.UseAutoDetectOutlier), out var useOutliers))
                        ChannelProperties.UseAutoDetectOutlier = (bool)useOutliers.AsValue();

                    if (x13Hints.TryGetPropertyValue(nameof(ChannelProperties.UseConstantRegression), out var useConstantRegression))
                        ChannelProperties.UseConstantRegression = (bool)useConstantRegression.AsValue();

                    if (x13Hints.TryGetPropertyValue(nameof(ChannelProperties.HolidayType), out var holidayTypeString))
                        ChannelProperties.HolidayType = (string)holidayTypeString.AsValue();

                    // The NoAuto hint is stored as the reason text and does not change Method.
                    if (x13Hints.TryGetPropertyValue("NoAuto", out var noAuto))
                        ChannelProperties.ReasonForNoAutoCalculation = (string)noAuto.AsValue();
                }

                // This deals with ChannelProperties.SeriesType = Stock and Flow;
                // For Auto type, a meta attribute tells whether the series
                // is considered as a stock series by default.
                ChannelProperties.IsStockSeriesByDefault = channel.MetaAttributes?.ContainsAny("Class", "stock") == true;
                // IsStockSeriesByDefault is true only when the Class attribute contains stock, and
                // a null collection gives false; an explicit Stock choice overrides it, and any
                // type other than Auto or Stock counts as not stock.
                ChannelProperties.IsStockSeries = ChannelProperties.SeriesType switch
                {
                    SeasonalAdjustmentSeriesType.Auto => ChannelProperties.IsStockSeriesByDefault,
                    SeasonalAdjustmentSeriesType.Stock => true,
                    _ => false
                };
            }
            catch (JsonException ex)
            {
                // The error is reported and setup continues, so properties set before the failing
                // step keep their new values and the rest keep their earlier ones.
                m_errorSink.ReportError(ex, "Unable to parse X13Hints: {0}", allHints);
            }

            // Component outputs are appended to this channel list by the local helper below.
            IEnumerable<CalculationTaskInformation> channels = await base.Setup(channel, cancellationToken).ConfigureAwait(false);

            // Channels skipped by the None method or by the adjustment filter get no component
            // outputs.
            if (ChannelProperties.Method == SeasonalAdjustmentX13Method.None || !SeasonalAdjustmentX13Analysis.ShouldDoAdjustment(ChannelProperties, channel.MetaAttributes))
                // Deal with filtered out channels.
                return channels; // Channel is filtered out from adjustment

            // Each component block follows the same steps: settle its id, add its output channel,
            // and for list channels record the source list id and channel id against the
            // component's list id and channel id.
            if (ChannelProperties.CalculateTrend)
            {
                ChannelProperties.SeasonalTrendChannelId = GetChannelId(ChannelProperties.SeasonalTrendChannelId, TrendComp);
                SetupAdditionalOutput(ChannelProperties.SeasonalTrendChannelId, TrendComp, "sa. trend comp");

                // The list id built here matches the one GetChannelListId gives the output
                // channel, e.g. list "L1" with analysis "A7" gives "L1A7TrendComp".
                if (channel.ListId != null)
                    Result.InternalSettings.ListSettings().Add(new(
                        channel.ListId,
                        channel.ListId + Result.AnalysisId + TrendComp,
                        channel.Id,
                        ChannelProperties.SeasonalTrendChannelId
                    ));
            }

            if (ChannelProperties.CalculateSeasonalComponent)
            {
                ChannelProperties.SeasonalComponentChannelId = GetChannelId(ChannelProperties.SeasonalComponentChannelId, SeasonalComp);
                SetupAdditionalOutput(ChannelProperties.SeasonalComponentChannelId, SeasonalComp, "sa. seasonal comp");

                if (channel.ListId != null)
                    Result.InternalSettings.ListSettings().Add(new(
                        channel.ListId,
                        channel.ListId + Result.AnalysisId + SeasonalComp,
                        channel.Id,
                        ChannelProperties.SeasonalComponentChannelId
                    ));
            }

            if (ChannelProperties.CalculateIrregularComponent)
            {
                ChannelProperties.IrregularComponentChannelId = GetChannelId(ChannelProperties.IrregularComponentChannelId, IrregularComp);
                SetupAdditionalOutput(ChannelProperties.IrregularComponentChannelId, IrregularComp, "sa. irregular comp");

                if (channel.ListId != null)
                    Result.InternalSettings.ListSettings().Add(new(
                        channel.ListId,
                        channel.ListId + Result.AnalysisId + IrregularComp,
                        channel.Id,
                        ChannelProperties.IrregularComponentChannelId
                    ));
            }

            return channels;

            // Appends one component output to the captured channels variable, which is why the
            // method returns that variable rather than the base result directly.
            void SetupAdditionalOutput(string id, string suffix, string description)
            {
                var analysisUnits = AnalysisUnits.Default;
                // Component outputs use default units and read-only meta attributes built from the
                // component description.
                channels = channels.Append(new CalculationTaskInformation(
                    id,
                    description,
                    CreateChannelMetaAttributes(description, analysisUnits, ChannelProperties, channel).MakeReadOnly(),
                    false,
                    GetChannelListId()
                    ));

                // Only list channels get a list id, made of the list id, the analysis id and the
                // suffix.
                string GetChannelListId()
                {
                    if (channel.ListId == null)
                        return null;

                    var listId = channel.ListId + Result.AnalysisId + suffix;
                    return listId;
                }
            }

            // A stored id is reused for channels outside a list; list channels, and channels with
            // no id yet, get channel id + analysis id + suffix, e.g. "C3A7SeasonalComp", and set
            // the result's required version to the additional-output version.
            string GetChannelId(string oldId = null, string suffix = null)
            {
                if (channel.ListId == null && oldId != null)
                    return oldId;

                Result.RequiredVersion = DocumentUpgrade.X13AdditionalOutputVersion;
                var newId = channel.Id + Result.AnalysisId + suffix;
                return newId;
            }
        }

        /// <summary>
        /// Looks up each component output by the id Setup stored; when the first output has meta
        /// attributes and no error, it checks its Frequency against the resolved method and the
        /// Easter and trading-day flags.
        /// </summary>
        public override void ConfigureOutputCalculationResults(SeasonalAdjustmentX13ChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
        {
            base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);

            TrendCalculationResult = outputCalculationResults.FirstOrDefault(x => x.Id == calculationProperties.SeasonalTrendChannelId);
            SeasonalComponentCalculationResult = outputCalculationResults.FirstOrDefault(x => x.Id == calculationProperties.SeasonalComponentChannelId);
            IrregularComponentCalculationResult = outputCalculationResults.FirstOrDefault(x => x.Id == calculationProperties.IrregularComponentChannelId);

            if (outputCalculationResults[0]?.MetaAttributes == null || outputCalculationResults[0]?.ErrorMessage != null)
                return;            

            // Auto resolves through DefaultMethod, e.g. Method Auto with DefaultMethod SEATS gives
            // SEATS; a null result or a missing Frequency attribute skips the check.
            var method = ToX13Method(calculationProperties.Method, ToX13Method(calculationProperties.DefaultMethod));
            if (method != null && outputCalculationResults[0].MetaAttributes.TryGetFirstValue<string>("Frequency", out var frequencyName))
            {
                SeriesCalendarFrequency frequency = WellKnownAttributeNames.ParseFrequency(frequencyName);
                string errorMessage = X13Specification.GetFrequencyAndMethodCompatabilityError(frequency, method.Value, calculationProperties.UseEasterDetection, calculationProperties.UseTradingDayDetection);
                if (errorMessage != null)
                {
                    // A compatibility error is copied to every output, the component outputs
                    // included.
                    outputCalculationResults.ForEach(r => r.ErrorMessage = errorMessage);
                }
            }
        }

        /// <summary>
        /// Maps the property enum to the X-13 method: None gives null, Auto gives the caller's
        /// fallback (null by default), and any other value goes to the exception helper.
        /// </summary>
        internal static X13Method? ToX13Method(SeasonalAdjustmentX13Method input, X13Method? autoValue = null)
        {
            switch (input)
            {
                case SeasonalAdjustmentX13Method.None:
                    return null;
                case SeasonalAdjustmentX13Method.X11:
                    return X13Method.X11;
                case SeasonalAdjustmentX13Method.SEATS:
                    return X13Method.SEATS;
                case SeasonalAdjustmentX13Method.Auto:
                    return autoValue;
                default:
                    ExceptionHelper.ThrowInvalidOperationException();
                    return null;
            }
        }

    }
}
