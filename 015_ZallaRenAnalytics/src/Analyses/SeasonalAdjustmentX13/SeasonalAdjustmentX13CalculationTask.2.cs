using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    /// <summary>
    /// Calculation task for SeasonalAdjustmentX13.
    /// </summary>
    public class SeasonalAdjustmentX13CalculationTask :
        ChannelCalculationTask<SeasonalAdjustmentX13Properties, SeasonalAdjustmentX13ChannelProperties>
    {
        private readonly IErrorSink m_errorSink;
        private readonly IHolidayRegressorInformationDownloader m_downloader;

        private const string TrendComp = "TrendComp";
        private const string SeasonalComp = "SeasonalComp";
        private const string IrregularComp = "IrregularComp";

        public SeasonalAdjustmentX13CalculationTask(IErrorSink errorSink, IHolidayRegressorInformationDownloader downloader)
        {
            m_errorSink = errorSink;
            m_downloader = downloader;
        }

        /// <summary>
        /// Calculation result for the seasonal adjustment trend component (SA-28.d12) if the property was true. If the property was false then null.
        /// </summary>
        public ChannelCalculationResult TrendCalculationResult { get; private set; }

        /// <summary>
        /// Calculation result for the seasonal adjustment seasonal component (SA-28.d10.a) if the property was true. If the property was false then null.
        /// </summary>
        public ChannelCalculationResult SeasonalComponentCalculationResult { get; private set; }

        /// <summary>
        /// Calculation result for the seasonal adjustment irregular component (SA-28.d13) if the property was true. If the property was false then null.
        /// </summary>
        public ChannelCalculationResult IrregularComponentCalculationResult { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is cacheable.
        /// </summary>
        public bool IsCacheable { get; set; }

        /// <summary>
        /// Gets or sets the holiday regressors.
        /// </summary>
        /// <value>The holiday regressors.</value>
        public IReadOnlyList<HolidayRegressor> HolidayRegressors { get; set; }


        /// <summary>
        /// Gets the method description for one particular calculation task (channel).
        /// </summary>
        public override string GetChannelAnalysisDescription(SeasonalAdjustmentX13ChannelProperties properties, ChannelCalculationResult result)
        {
            // No description is given when the adjustment does not apply to this channel.
            if (!SeasonalAdjustmentX13Analysis.ShouldDoAdjustment(properties, result.MetaAttributes))
            {
                return null;
            }

            switch (properties.Method)
            {
                case SeasonalAdjustmentX13Method.X11:
                    if (!properties.UseARIMA)
                        return "sa. X-11";
                    return "sa. X-11 ARIMA";
                case SeasonalAdjustmentX13Method.SEATS:
                    return "sa. SEATS";
                // Auto is described as X-11 here, whatever the hints chose.
                case SeasonalAdjustmentX13Method.Auto:
                    if (!properties.UseARIMA)
                        return "sa. X-11"; //Auto defaults to X11 and only uses SEATS is explicitly specific in the application
                    return "sa. X-11 ARIMA";  //Auto defaults to X11 ARIMA and only uses SEATS ARIMA is explicitly specific in the application
                // None and unknown methods yield no description.
                default:
                    break;
            }
            return null;
        }

        /// <inheritdoc/>
        protected override MetaAttributeCollection CreateChannelMetaAttributes(
            string analysisDescription, 
            AnalysisUnits analysisUnits, 
            SeasonalAdjustmentX13ChannelProperties properties, 
            ChannelCalculationResult inputResult)
        {
            var metaAttributes = base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
            if (metaAttributes == null)
                return null;

            // Add record of SA-28 properties used in calculation
            metaAttributes.Add(
                "AnalysisSeasonalAdjustment",
                string.Format(CultureInfo.InvariantCulture, "Method={0}, ARIMA={1}", properties.Method, properties.UseARIMA));

            // Hide most expensive series (SeasonAdj) when calculating conditional
            if (properties.IsConditional)
                metaAttributes.Hide("SeasonAdj");

            return metaAttributes;
        }

        /// <summary>
        /// Setup the calculation after calculation graph creation.
        /// </summary>
        public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
        {
            var hints = channel.MetaAttributes != null && channel.MetaAttributes.TryGetValues("X13Hints", out var hintsList)
                ? hintsList
                : new List<object>();

            try
            {
                // Only the first X13Hints value is read, and it must hold a JSON object. A
                // malformed value or a non-object throws, and the catch below or the caller
                // handles it, so none of the later settings in this block are applied.
                var hintsObject = hints.Count > 0
                    ? JsonNode.Parse(hints.First().ToString()).AsObject()
                    : new JsonObject();

                // DefaultMethod is filled only while it is None, so a value set earlier is never
                // overwritten by hints. A missing or unparsable Method hint falls back to X11.
                if (ChannelProperties.DefaultMethod == SeasonalAdjustmentX13Method.None)
                {
                    if(!hintsObject.TryGetPropertyValue("Method", out var value)
                        || !Enum.TryParse((string)value.AsValue(), out SeasonalAdjustmentX13Method defaultMethod))
                    {
                        defaultMethod = SeasonalAdjustmentX13Method.X11;
                    }

                    ChannelProperties.DefaultMethod = defaultMethod;
                }

                // For Auto, all options are first reset to fixed values and then overridden one by
                // one from the hints. So any value a user had set for these options is replaced. A
                // hint of the wrong JSON type makes its cast throw InvalidOperationException,
                // which the JsonException handler does not catch.
                if (ChannelProperties.Method == SeasonalAdjustmentX13Method.Auto)
                {
                    //When auto is passed in as a default we need to determine all three boolean values based on user passed in values or backend values
                    //Using the passed in values were appropriate otherwise using recommended Census defaults
                    ChannelProperties.UseARIMA = true;
                    ChannelProperties.UseTradingDayDetection = true;
                    ChannelProperties.UseEasterDetection = true;
                    ChannelProperties.UseAutoDetectOutlier = true;
                    ChannelProperties.UseConstantRegression = false;
                    ChannelProperties.HolidayType = string.Empty;

                    if (hintsObject.TryGetPropertyValue("UseARIMA", out var pUseARIMA))
                    {
                        ChannelProperties.UseARIMA = (bool)pUseARIMA.AsValue();
                    }

                    if (hintsObject.TryGetPropertyValue("UseTradingDayDetection", out var pUseTradingDayDetection))
                    {
                        ChannelProperties.UseTradingDayDetection = (bool)pUseTradingDayDetection.AsValue();
                    }

                    if (hintsObject.TryGetPropertyValue("UseEasterDetection", out var pUseEasterDetection))
                    {
                        ChannelProperties.UseEasterDetection = (bool)pUseEasterDetection.AsValue();
                    }

                    if (hintsObject.TryGetPropertyValue("UseAutoDetectOutlier", out var pUseAutoDetectOutlier))
                    {
                        ChannelProperties.UseAutoDetectOutlier = (bool)pUseAutoDetectOutlier.AsValue();
                    }
                    if (hintsObject.TryGetPropertyValue("UseConstantRegression", out var pUseConstantRegression))
                    {
                        ChannelProperties.UseConstantRegression = (bool)pUseConstantRegression.AsValue();
                    }
                    if (hintsObject.TryGetPropertyValue("HolidayType", out var pHolidayType))
                    {
                        ChannelProperties.HolidayType = (string)pHolidayType.AsValue();
                    }
                    //For unconditionals we don't do a default auto.  Sometimes there is a good reason for this.  If we can pull back the data that was
                    //passed in then print that out in the error message
                    if (hintsObject.TryGetPropertyValue("NoAuto", out var reasonForNoAuto))
                    {
                        // The reason is recorded only when the hints carry NoAuto. It is left
                        // unchanged otherwise.
                        ChannelProperties.ReasonForNoAutoCalculation = (string)reasonForNoAuto.AsValue();
                    }
                }

                //On conditional calcs we don't know whether a series is a stock but there should be a flag
                //from back end that acts that way
                ChannelProperties.IsStockSeriesByDefault = channel.MetaAttributes?.ContainsAny("Class", "stock") ?? false;
                // An Auto type defers to the Class attribute, a Stock type is forced to true, and
                // every other type (Flow) gives false.
                ChannelProperties.IsStockSeries = ChannelProperties.SeriesType switch
                {
                    SeasonalAdjustmentSeriesType.Auto
                    =>
                        ChannelProperties.IsStockSeriesByDefault,
                    SeasonalAdjustmentSeriesType.Stock
                    =>
                        true,
                    _
                    =>
                        false,
                };

            }
            catch (System.Text.Json.JsonException ex)
            {
                // Parse failures are reported rather than rethrown, so setup continues with
                // whatever properties were set before the failure.
                m_errorSink.ReportError(ex, "Unable to parse X13Hints: {0}", hints);
            }

            // Holidays are downloaded on every setup, even when the adjustment is later skipped.
            ChannelProperties.Holidays = await m_downloader.DownloadHolidayRegressors(cancellationToken).ConfigureAwait(false);


            IEnumerable<CalculationTaskInformation> channels = await base.Setup(channel, cancellationToken).ConfigureAwait(false);
            

            // Hide additional outputs
            if (ChannelProperties.Method == SeasonalAdjustmentX13Method.None
                || !SeasonalAdjustmentX13Analysis.ShouldDoAdjustment(ChannelProperties, channel.MetaAttributes))
            {
                return channels;
            }

            if (ChannelProperties.CalculateTrend)
            {
                ChannelProperties.SeasonalTrendChannelId = DetermineIdForAdditionalOutput(ChannelProperties.SeasonalTrendChannelId, TrendComp, channel);
                // The list id is built as ListId followed by AnalysisId and the suffix. With
                // ListId "L1", AnalysisId 7 and TrendComp, this gives "L17TrendComp". It stays
                // null outside lists.
                var id = channel.ListId != null ? channel.ListId + Result.AnalysisId.ToString() + TrendComp : null;
                channels = AddWellKnownCalculationTask(ChannelProperties.SeasonalTrendChannelId, id, "sa. trend comp", channels, channel);
                if (channel.ListId != null)
                {
                    // The list id is linked to its input channel and output channel so that list
                    // outputs can be matched later.
                    Result.InternalSettings.ListSettings().Add(new X13ListSettings(channel.ListId, id, channel.Id, ChannelProperties.SeasonalTrendChannelId));
                }
            }

            if (ChannelProperties.CalculateSeasonalComponent)
            {
                ChannelProperties.SeasonalComponentChannelId = DetermineIdForAdditionalOutput(ChannelProperties.SeasonalComponentChannelId, SeasonalComp, channel);
                var id = channel.ListId != null ? channel.ListId + Result.AnalysisId.ToString() + SeasonalComp : null;
                channels = AddWellKnownCalculationTask(ChannelProperties.SeasonalComponentChannelId, id, "sa. seasonal comp", channels, channel);
                if (channel.ListId != null)
                {
                    Result.InternalSettings.ListSettings().Add(new X13ListSettings(channel.ListId, id, channel.Id, ChannelProperties.SeasonalComponentChannelId));
                }
            }

            if (ChannelProperties.CalculateIrregularComponent)
            {
                ChannelProperties.IrregularComponentChannelId = DetermineIdForAdditionalOutput(ChannelProperties.IrregularComponentChannelId, IrregularComp, channel);
                var id = channel.ListId != null ? channel.ListId + Result.AnalysisId.ToString() + IrregularComp : null;
                channels = AddWellKnownCalculationTask(ChannelProperties.IrregularComponentChannelId, id, "sa. irregular comp", channels, channel);
                if (channel.ListId != null)
                {
                    Result.InternalSettings.ListSettings().Add(new X13ListSettings(channel.ListId, id, channel.Id, ChannelProperties.IrregularComponentChannelId));
                }
            }

            return channels;
        }

        public override void ConfigureOutputCalculationResults(SeasonalAdjustmentX13ChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
        {
            base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);

            // Each component result stays null when its flag was off, because its channel id then
            // matches no output and FirstOrDefault yields null.
            TrendCalculationResult = outputCalculationResults.FirstOrDefault(x => x.Id == calculationProperties.SeasonalTrendChannelId);
            SeasonalComponentCalculationResult = outputCalculationResults.FirstOrDefault(x => x.Id == calculationProperties.SeasonalComponentChannelId);
            IrregularComponentCalculationResult = outputCalculationResults.FirstOrDefault(x => x.Id == calculationProperties.IrregularComponentChannelId);

            // Compatibility is checked only on a successful primary output. The primary result
            // must be at index 0, and an empty list throws here.
            if (outputCalculationResults[0]?.MetaAttributes == null
                || outputCalculationResults[0]?.ErrorMessage != null)
            {
                return;
            }

            // The nested call settles Auto in two steps. The inner call maps DefaultMethod, with
            // Auto there giving null, and the outer call uses that value only when Method is Auto.
            // So Auto over a DefaultMethod of X11 checks as X11, and None at either level skips
            // the check.
            X13Method? method = GetAppliedMethod(
                calculationProperties.Method,
                GetAppliedMethod(calculationProperties.DefaultMethod, null));

            if (method != null
                && outputCalculationResults[0].MetaAttributes.TryGetFirstValue("Frequency", out string rawFrequencyValue))
            {
                var frequency = WellKnownAttributeNames.ParseFrequency(rawFrequencyValue);

                var compatError = X13Specification.GetFrequencyAndMethodCompatabilityError(
                    frequency,
                    method.Value,
                    calculationProperties.UseEasterDetection,
                    calculationProperties.UseTradingDayDetection);

                if (compatError != null)
                {
                    // One incompatible frequency and method pair marks every output, component
                    // channels included, with the same error.
                    outputCalculationResults.ForEach(r => r.ErrorMessage = compatError);
                }
            }
        }

        private IEnumerable<CalculationTaskInformation> AddWellKnownCalculationTask(string id, string listId, string description, IEnumerable<CalculationTaskInformation> channels, ChannelCalculationResult inputResult)
        {
            // The component channels reuse this task's meta attributes, frozen read-only, with the
            // component description. They pass false for the flag this argument controls.
            return channels.Append(new CalculationTaskInformation(
                id,
                description,
                CreateChannelMetaAttributes(
                    description,
                    AnalysisUnits.Default,
                    ChannelProperties,
                    inputResult).MakeReadOnly(),
                false,
                listId));
        }

        private string DetermineIdForAdditionalOutput(string oldId, string suffix, ChannelCalculationResult channel)
        {
            // A list channel or an unset id always gets a newly derived id, and the document then
            // requires the upgrade version. An existing id on a non-list channel is kept as it is.
            if (channel.ListId != null || oldId == null)
            {
                // Use the name of the output channel name from the old document version.
                Result.RequiredVersion = DocumentUpgrade.X13AdditionalOutputVersion;
                // The id is the channel id followed by AnalysisId and the suffix. For channel "C"
                // and AnalysisId 3, the trend id is "C3TrendComp".
                return channel.Id + Result.AnalysisId.ToString() + suffix;
            }

            // No need to change the output name. This is a configurator use-case.
            return oldId;
        }

        /// <summary>
        /// Auto returns the autoValue supplied by the caller, so a null autoValue gives null. Any
        /// unknown enum value throws.
        /// </summary>
        internal static X13Method? GetAppliedMethod(SeasonalAdjustmentX13Method input, X13Method? autoValue)
        {
            switch(input)
            {
                case SeasonalAdjustmentX13Method.None: return null;
                case SeasonalAdjustmentX13Method.X11: return X13Method.X11;
                case SeasonalAdjustmentX13Method.SEATS: return X13Method.SEATS;
                case SeasonalAdjustmentX13Method.Auto: return autoValue;
                default: throw new InvalidOperationException();
            }
        }
    }
}
