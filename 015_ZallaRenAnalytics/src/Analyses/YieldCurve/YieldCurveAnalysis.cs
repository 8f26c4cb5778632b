/*
 * Builds yield curves in two phases. DoAnnounce loads the properties and per-channel properties.
 * For every curve model and every date it announces an X and a Y ordinal channel, recording the
 * pair as an item in a YieldCurveInternalData kept in InternalSettings. DoCalculate runs that data
 * once: it bundles each input with its properties and finds a single latest index when a date asks
 * for the latest value. Each item's rates at its index then become maturities, converted values
 * and labels. A failing item gets the error on both outputs; a cancelled run stays marked for
 * calculation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.Numerical;
using ZallaRen.UsageStatistics;
using TaskExtensions = ZallaRen.Common.Extensions.TaskExtensions;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    /// <summary>
    /// Draws a yield curve for each curve model and date: the included series ordered by
    /// maturity, their rates at the date (the latest date on which the curves have data, or a
    /// fixed one), as spot rates, forward rates or discount factors, optionally on a cubic spline.
    /// Each curve gives two ordinal outputs: its maturities in years (X) and its values (Y), the
    /// points of the input series labelled with their maturity.
    /// </summary>
    public sealed class YieldCurveAnalysis : IAnalysis
    {
        private readonly IConverter m_converter;
        /// <summary>
        /// Used to intersect the meta attributes of a curve's input series.
        /// </summary>
        private readonly IEntityDefinitionCollectionSource m_definitionCollectionSource;

        public YieldCurveAnalysis(IConverter converter, IUsageCounter counter, IEntityDefinitionCollectionSource definitionCollectionSource)
        {
            m_converter = converter;
            m_definitionCollectionSource = definitionCollectionSource;
            counter.Increment("Framework.Analysis.YieldCurve");
        }

        public static YieldCurveAnalysisInformation YieldCurveAnalysisInformation { get; } = new YieldCurveAnalysisInformation();

        public IAnalysisInformation AnalysisInformation => YieldCurveAnalysisInformation;

        public bool NeedDataForAnnouncement => false;

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Unchanged inputs keep the outputs and internal data from the earlier announce.
            if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
            {
                return TaskExtensions.CompletedTrue;
            }

            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var properties = analysisProperties.LoadRecord<YieldCurveProperties>(m_converter);
            // A new data object starts with ShouldCalculate true, so the next DoCalculate runs.
            var data = new YieldCurveInternalData(properties);
            result.InternalSettings = data;

            AnalysisHelper.StoreListsAsInternalSettings<YieldCurveChannelProperties>(m_converter, inputData, analysisProperties, result, list => !list.IsOrdinal);
            foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
            {
                // Cancelling here returns false with only part of the channel properties loaded.
                if (coordinator.CancellationPending)
                {
                    return TaskExtensions.CompletedFalse;
                }

                // Keyed by channel id; a later channel with the same id overwrites an earlier one.
                data.ChannelProperties[channel.Id] = AnalysisHelper.LoadChannelPropertiesAndStoreSettings<YieldCurveChannelProperties>(m_converter, result, analysisProperties, channel);
            }

            foreach (var curve in properties.ModelSettings.Settings)
            {
                var included = curve.SeriesDefinitions.Definitions.Where(d => d.IsIncluded).Select(d => d.ChannelId).ToHashSet();
                // The outputs of a curve inherit only the meta attributes its included inputs have
                // in common; inputs without meta attributes are skipped.
                var meta = inputData.TimeSeries.ChannelCalculationResults
                                    .Where(c => included.Contains(c.Id) && c.MetaAttributes != null)
                                    .Select(c => c.MetaAttributes)
                                    .IntersectAttributesForCalculatedSeries(m_definitionCollectionSource)
                                    .MakeReadOnly();
                foreach (var date in properties.DateDefinitions.Dates)
                {
                    // Curve id "c1" and date id "d2" give the outputs "c1d2x" and "c1d2y".
                    string id = curve.ChannelId + date.ChannelId;
                    // A fixed date with no value leaves the description ending in ", ", since
                    // concatenating a null string adds nothing.
                    string description = curve.Name + ", " + (date.RepresentsLatestValue ? "latest" : date.Date?.ToString());
                    var x = CreateOutput(id + "x", description + ", maturity", meta);
                    var y = CreateOutput(id + "y", description, meta);
                    result.OrdinalSeries.StoreChannelCalculationResult(x);
                    result.OrdinalSeries.StoreChannelCalculationResult(y);
                    // The item ties the two output ids to their curve and date for DoCalculate.
                    data.Items.Add(new YieldCurveDataItem(x.Id, y.Id, curve, date));
                }
            }

            return TaskExtensions.CompletedTrue;
        }

        private static ChannelCalculationResult CreateOutput(string id, string description, MetaAttributeCollection parent)
        {
            // Copies the inherited attributes and adds the description and the ordinal frequency.
            var meta = new MetaAttributeCollection(parent, false)
            {
                { "FullDescription", description },
                { "Frequency", "ordinal" }
            };
            return new ChannelCalculationResult(id, id, description, meta.MakeReadOnly(), true);
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Runs only when announce left its data here and no earlier call has finished the
            // calculation.
            if (result.InternalSettings is not YieldCurveInternalData { ShouldCalculate: true } data)
            {
                return TaskExtensions.CompletedTrue;
            }

            // Cleared before the work starts so later calls skip it; the cancellation path below
            // sets it back.
            data.ShouldCalculate = false;

            // The calendar is taken from the first input without an error.
            SeriesCalendar calendar = null;
            // Inputs that have errors are still bundled, so that a curve using them can report
            // their message.
            var packages = new List<CalculationPackage>();
            foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
            {
                if (data.ChannelProperties.TryGetValue(channel.Id, out var channelProperties))
                {
                    packages.Add(new CalculationPackage(channelProperties, channel));
                    if (string.IsNullOrEmpty(channel.ErrorMessage))
                    {
                        // Only the first input without an error sets the calendar.
                        calendar ??= channel.Series.Calendar;
                    }
                }
            }

            // Stays 0, unused, unless some date asks for the latest value.
            int latestIndex = 0;
            // The latest index is found once for all items, so every "latest" curve uses the same
            // date. The formatted date is kept for the view.
            if (calendar != null && data.Items.Any(item => item.Date.RepresentsLatestValue))
            {
                latestIndex = GetLatestIndex(data.Items, packages, calendar);
                data.LatestDateEvaluation = SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null, calendar, latestIndex);
            }

            foreach (var item in data.Items)
            {
                if (coordinator.CancellationPending)
                {
                    // Cancellation between items marks the data for a full recalculation,
                    // including items already done.
                    data.ShouldCalculate = true;
                    return TaskExtensions.CompletedFalse;
                }

                var x = result.OrdinalSeries.FindChannelCalculationResult(item.XAxisOutputChannelId);
                var y = result.OrdinalSeries.FindChannelCalculationResult(item.YAxisOutputChannelId);
                // Only argument and invalid-operation errors become channel errors; anything else
                // propagates.
                try
                {
                    // No calendar means every input had an error or there were no inputs, so each
                    // item fails with the same message.
                    if (calendar == null)
                    {
                        throw new InvalidOperationException("Unable to calculate the yield curve since there are errors in the input series.");
                    }

                    var (xs, ys, labels) = CalculateCurve(data.Properties, item, latestIndex, packages, calendar);
                    // X and Y share an ordinal calendar running from 0 to the number of curve
                    // points.
                    var ordinalCalendar = new SeriesCalendar(0, xs.Length);
                    x.Series = new Series(x.Id, null, new ObservationValueCollection(xs), ordinalCalendar, x.MetaAttributes);
                    // Only the Y output carries the maturity labels.
                    y.Series = new Series(y.Id, null, new ObservationValueCollection(ys), ordinalCalendar, y.MetaAttributes, new ValueLabels(0, labels));
                }
                catch (Exception e) when (e is ArgumentException or InvalidOperationException)
                {
                    x.ErrorMessage = e.Message;
                    y.ErrorMessage = e.Message;
                }
            }

            return TaskExtensions.CompletedTrue;
        }

        /// <summary>
        /// The latest date on which every curve has its shortest and longest maturity, and at
        /// least half of its series.
        /// </summary>
        private static int GetLatestIndex(IEnumerable<YieldCurveDataItem> items, List<CalculationPackage> packages, SeriesCalendar calendar)
        {
            // Only items that ask for the latest date take part.
            var latestItems = items.Where(item => item.Date.RepresentsLatestValue).ToList();
            // The evaluator is given a function from a calendar index to the series of each latest
            // curve; curves with no data at that index are left out.
            return LatestYieldDateEvaluator.GetLatestForGroups(
                index => latestItems
                         .Select(item => YieldCurveAnalysisUtilities.GetDataForCurve(item, index, packages, out _))
                         .Where(curve => curve != null && curve.Length > 0)
                         .Select(curve => (IList<Series>)curve.Select(p => p.Result.Series).ToList())
                         .ToList(),
                calendar);
        }

        private static (ObservationValue[] X, ObservationValue[] Y, string[] Labels) CalculateCurve(
            YieldCurveProperties properties, YieldCurveDataItem item, int latestIndex, List<CalculationPackage> packages, SeriesCalendar calendar)
        {
            // Problems found while gathering the curve's data arrive as a message and are raised
            // as an exception.
            var curve = YieldCurveAnalysisUtilities.GetDataForCurve(item, latestIndex, packages, out string error);
            if (!string.IsNullOrEmpty(error))
            {
                throw new InvalidOperationException(error);
            }

            // One input with errors fails the whole curve.
            var failed = curve.FirstOrDefault(p => p.HasErrors);
            if (failed != null)
            {
                throw new InvalidOperationException(failed.ErrorMessage);
            }

            // Fixed dates are mapped onto the calendar of the inputs, and latest dates share
            // latestIndex.
            int index = item.Date.RepresentsLatestValue ? latestIndex : item.Date.Date.GetCalendarIndex(calendar, false);
            // Points with a missing rate are dropped so that maturities and rates stay paired.
            // Maturities 1, 2 and 5 with the rate at 2 missing give xs [1, 5].
            var points = curve.Select(p => (Maturity: new ObservationValue(p.Maturity), Rate: ToRateType(p.Result.Series.Observations[index], p, properties.YieldRate)))
                              .Where(p => !p.Rate.IsMissing)
                              .ToArray();
            var xs = points.Select(p => p.Maturity).ToArray();
            var ys = points.Select(p => p.Rate).ToArray();

            var model = item.Curve;
            // The forward length comes from the model's count and unit.
            double forwardLength = MaturityHelper.GetMaturityLength(model.CalculationCount, model.CalculationUnit);
            // Each forward kind returns new arrays of maturities and values; every other kind
            // keeps the points as read.
            var (rx, ry) = model.RateCalculation switch
            {
                YieldRateCalculationType.Forward => new ForwardRateCalculator(xs, ys, forwardLength).CalculateForwardRate(properties.YieldRate, properties.OutputUnit),
                YieldRateCalculationType.ForwardFixed => new ForwardRateCalculator(xs, ys, forwardLength).CalculateFixedForwardRate(properties.YieldRate, properties.OutputUnit),
                YieldRateCalculationType.ForwardBetweenInstruments => new ForwardRatesBetweenInstrumentsCalculator(xs, ys).Calculate(properties.YieldRate, properties.OutputUnit),
                _ => Tuple.Create(xs, ys),
            };

            // Without a spline every point gets a maturity label.
            int[] labelIndexes = Enumerable.Range(0, rx.Length).ToArray();
            // The spline reports through labelIndexes which of its points get a label; the others
            // keep an empty one.
            if (model.UseCubicNaturalSpline)
            {
                // The spline is drawn month by month between the points of the series.
                (rx, ry) = new YieldCurveSplineCalculator(rx, ry).Calculate(MaturityHelper.GetMaturityLength(1, SeriesCalendarFrequency.Monthly), out labelIndexes);
            }

            // Discount factors are derived only from spot rates, after any spline.
            if (model.RateCalculation == YieldRateCalculationType.Spot && properties.OutputUnit == YieldCurveOutputUnitType.DiscountFactors)
            {
                ry = DiscountFactorCalculator.CalculateDiscountFactors(rx, ry, properties.YieldRate);
            }

            // Unlabelled points default to an empty label.
            var labels = Enumerable.Repeat(string.Empty, rx.Length).ToArray();
            foreach (int labelIndex in labelIndexes)
            {
                labels[labelIndex] = MaturityHelper.TranslateMaturityLength(CultureInfo.CurrentCulture, rx[labelIndex]);
            }

            return (rx, ry, labels);
        }

        /// <summary>
        /// A rate of the series' own type turned into the curve's type, through its discount factor.
        /// </summary>
        private static ObservationValue ToRateType(ObservationValue rate, CalculationPackage package, YieldRateType rateType)
        {
            // Missing rates and rates already of the requested type are returned unchanged.
            if (rate.IsMissing || package.YieldRate == rateType)
            {
                return rate;
            }

            // Converts through a discount factor at the package's maturity: the rate of the
            // series' own type gives the factor, and the factor gives the rate of the requested
            // type.
            var maturity = new ObservationValue(package.Maturity);
            var discountFactor = package.YieldRate == YieldRateType.Effective
                                     ? DiscountFactorCalculator.CalculateDiscountFactorForEffectiveRate(rate, maturity)
                                     : DiscountFactorCalculator.CalculateDiscountFactorForSimpleRate(rate, maturity);
            // The original rate's observation properties are carried over.
            return new ObservationValue(
                rateType == YieldRateType.Effective
                    ? Financial.DiscountFactorToEffectiveRate(discountFactor.Value, package.Maturity)
                    : Financial.DiscountFactorToSimpleRate(discountFactor.Value, package.Maturity),
                rate.Properties);
        }

        /// <summary>
        /// Shared between DoAnnounce and DoCalculate, and read by the view as
        /// <see cref="IYieldCurveOutputData"/>.
        /// </summary>
        private sealed class YieldCurveInternalData : IYieldCurveOutputData
        {
            public YieldCurveInternalData(YieldCurveProperties properties)
            {
                Properties = properties;
            }

            /// <summary>
            /// True from creation and after a cancelled calculation, false once a calculation has
            /// run through.
            /// </summary>
            public bool ShouldCalculate { get; set; } = true;

            /// <summary>
            /// The formatted latest date. It stays null when no date asks for the latest value or
            /// no calendar was found.
            /// </summary>
            public string LatestDateEvaluation { get; set; }

            public YieldCurveProperties Properties { get; }

            /// <summary>
            /// Filled during announce with the per-channel properties of every input, keyed by
            /// channel id.
            /// </summary>
            public Dictionary<string, YieldCurveChannelProperties> ChannelProperties { get; } = new();

            /// <summary>
            /// One entry per curve and date, in announce order, each naming its X and Y outputs.
            /// </summary>
            public List<YieldCurveDataItem> Items { get; } = new();
        }
    }
}
