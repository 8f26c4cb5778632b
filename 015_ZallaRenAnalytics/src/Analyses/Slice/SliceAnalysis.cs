/*
 * Turns every included input channel into ordinal output channels, one per slice, and does all of
 * it during announcement. It reads the global slice properties once, loads and stores the
 * per-channel properties, and cuts each channel by the chosen kind of period. The slices of a
 * channel are then aligned on one shared ordinal calendar with skips, labelled and optionally
 * rebased. Channels that cannot be sliced get an error channel instead. DoCalculate has nothing
 * left to do.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Slice;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Slices each included time series into one ordinal series per period (year, quarter, month),
    /// per custom period, per run of equal values in a chosen series, or per window around custom
    /// points in time. The slices of one input share one ordinal calendar. The slices depend on
    /// the data, so all work happens in DoAnnounce.
    /// </summary>
    public sealed class SliceAnalysis : IAnalysis
    {
        /// <summary>
        /// Used both to apply variables to the properties and to load the global and per-channel
        /// records.
        /// </summary>
        private readonly IConverter m_converter;

        public static SliceAnalysisInformation SliceAnalysisInformation { get; } = new SliceAnalysisInformation();

        public SliceAnalysis(IConverter converter, IUsageCounter usageCounter)
        {
            m_converter = converter;
            usageCounter.Increment("Framework.Analysis.Slice");
        }

        public IAnalysisInformation AnalysisInformation => SliceAnalysisInformation;

        /// <summary>
        /// True because the number of output channels depends on how many slices the data yields,
        /// so announcement needs the input series.
        /// </summary>
        public bool NeedDataForAnnouncement => true;

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When no input series has changed, the outputs already in result are kept as they are
            // and nothing is recomputed.
            if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
            {
                return Task.FromResult(true);
            }

            // Old outputs are dropped before new ones are stored, so slices that no longer exist
            // do not linger.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            // Variables have to be substituted into the properties before LoadRecord reads them,
            // so these two steps keep this order.
            analysisProperties.ApplyVariables(typeof(SliceProperties), inputData.VariableLookup, m_converter);
            var properties = new SliceProperties();
            analysisProperties.LoadRecord(properties, m_converter);

            AnalysisHelper.StoreListsAsInternalSettings<SliceChannelProperties>(m_converter, inputData, analysisProperties, result, list => !list.IsOrdinal);

            // ToList loads, and stores the settings of, every channel, including excluded ones,
            // before the loop filters on IsIncluded.
            var channels = inputData.TimeSeries.ChannelCalculationResults
                .Select(channel => (Properties: AnalysisHelper.LoadChannelPropertiesAndStoreSettings<SliceChannelProperties>(m_converter, result, analysisProperties, channel), Channel: channel))
                .ToList();

            // The periods taken from a series are computed once here and shared by every channel.
            // For the other slice kinds this stays null and is not used.
            List<CustomSlicePeriod> periodsFromSeries = properties.SlicePeriod == SlicePeriod.FromSeries
                ? SliceCalculator.CustomSlicePeriodFromSeries(inputData.FindChannelCalculationResult(properties.SeriesSliceSourceId)?.Series).ToList()
                : null;

            // Built once; every slice of every channel is rebased with the same options.
            var rebase = new RebaseOptions(properties.UseRebase, properties.AdditiveRebase, properties.RebaseBaseValue);

            foreach (var (channelProperties, channel) in channels.Where(c => c.Properties.IsIncluded))
            {
                Series series = channel.Series;
                // A channel without data produces no slices. Its error, if it has one, is passed
                // on as an ordinal error channel; without an error the channel simply yields no
                // output.
                if (series == null)
                {
                    if (channel.ErrorMessage != null)
                    {
                        result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(channel.Id, channel.Description, channel.ErrorMessage, true, channel.ListId));
                    }

                    continue;
                }

                List<SeriesSlice> slices;
                // Only the fixed-period path sets this; the custom and point-in-time paths leave
                // it false for the labels.
                bool hasLeaps = false;
                switch (properties.SlicePeriod)
                {
                    case SlicePeriod.Custom:
                        slices = SliceCalculator.SliceByCustomPeriods(series, properties.CustomProperties.Periods);
                        break;
                    case SlicePeriod.FromSeries:
                        slices = SliceCalculator.SliceByCustomPeriods(series, periodsFromSeries);
                        break;
                    case SlicePeriod.CustomPointsInTime:
                        slices = SliceCalculator.SliceByCustomPointsInTime(series, properties.CustomPointsInTime);
                        break;
                    // Every other slice kind (such as year, quarter or month) goes through the
                    // fixed-period slicer, limited to the calculation range.
                    default:
                        (slices, hasLeaps) = SliceCalculator.SliceByFixedPeriodsNew(series, properties.SlicePeriod, properties.MatchByOrdinal, properties.CalculationRangeStart, properties.CalculationRangeEnd);
                        break;
                }

                // An empty slice list yields one error channel in place of the slices, so the user
                // sees why the channel has no output.
                if (slices.Count == 0)
                {
                    result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(channel.Id, channel.Description, "No slices in the calculation range.", true, channel.ListId));
                    continue;
                }

                // One calendar and one set of skips serve all slices of this channel, so equal
                // ordinals line up across slices; AvailableInAll is handed on to decide them.
                var (calendar, skips) = SliceCalculator.GetSkipsAndCalendar(slices, properties.AvailableInAll);
                ValueLabels labels = SeriesSlice.MakeLabels(series.Calendar.Frequency, properties.SlicePeriod, properties.MatchByOrdinal, properties.IsLegacy, skips, calendar.StartIndex, calendar.Count, hasLeaps);

                foreach (SeriesSlice slice in slices)
                {
                    // Each slice gets its own copy of the channel's meta attributes, marked as
                    // ordinal.
                    var meta = new MetaAttributeCollection(channel.MetaAttributes) { { "Frequency", "ordinal" } };
                    // Nested analyses add to the parent's description, as elsewhere: "Returns"
                    // and the slice "2020" give "Returns, 2020".
                    meta.Add("AnalysesDescription", channel.MetaAttributes != null && channel.MetaAttributes.TryGetFirstValue("AnalysesDescription", out string parent) ? parent + ", " + slice.SliceName : slice.SliceName);
                    // Frozen before it is shared by the channel result and its series.
                    meta.MakeImmutable();

                    // The slice id is appended after an underscore, so the outputs of one channel
                    // stay distinct as long as its slice ids do.
                    string id = channel.Id + "_" + slice.Id;
                    result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(id, channel.Id, channel.Description, meta, true, channel.ListId)
                    {
                        Series = slice.ToSeries(calendar, meta, rebase, skips, labels)
                    });
                }
            }

            return Task.FromResult(true);
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Everything was produced in DoAnnounce, so calculation only reports success.
            return Task.FromResult(true);
        }
    }
}
