/*
 * Each test builds AggregateChannelViewProperties with a null argument and sets ChannelFrequency
 * first, because the offered periods, the start-date and rolling flags and the SelectedPeriod
 * check all follow from the channel's own frequency. Periods holds two kinds of pairs, so the
 * assertions split it by the pair's second type.
 */
using System.Linq;
using Belnetor.MainApp.Documents;
using Xunit;
using ZallaRen.AnalyticsProperties.Analyses.Aggregate;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The aggregation periods that the aggregate analysis offers a channel: none, all in one
    /// group, and for a calendar channel the frequencies lower than its own.
    /// </summary>
    public class AggregateChannelViewTests
    {
        [Fact]
        public void AMonthlyChannelIsOfferedTheLowerFrequencies()
        {
            var channel = new AggregateChannelViewProperties(null!) { ChannelFrequency = "monthly" };

            // OfType keeps the order within each kind, so both sequences are checked in order:
            // None then All, and the calendar frequencies from BiMonthly up to Annual.
            var periods = channel.Periods.ToList();

            Assert.Equal(new[] { AggregatePeriod.None, AggregatePeriod.All }, periods.OfType<Pair<string, AggregatePeriod>>().Select(p => p.Second));
            Assert.Equal(new[] { SeriesCalendarFrequency.BiMonthly, SeriesCalendarFrequency.Quarterly, SeriesCalendarFrequency.QuadMonthly, SeriesCalendarFrequency.SemiAnnual, SeriesCalendarFrequency.Annual },
                periods.OfType<Pair<string, SeriesCalendarFrequency>>().Select(p => p.Second));
        }

        [Fact]
        public void AnOrdinalChannelAggregatesOnlyAsOneGroup()
        {
            // An ordinal channel has no calendar frequencies, so All is the only grouping besides
            // None.
            var channel = new AggregateChannelViewProperties(null!) { ChannelFrequency = "ordinal", Period = AggregatePeriod.All };

            // Only the None and All pairs remain, and with no calendar both the start date and
            // rolling are turned off.
            Assert.Equal(2, channel.Periods.Count());
            Assert.False(channel.CanSpecifyStartDate);
            Assert.False(channel.IsRollingEnabled);
        }

        [Fact]
        public void AFrequencyAboveTheChannelsIsFlagged()
        {
            // With Period set to AggregatePeriod.Period, SelectedPeriod reports Frequency. Monthly
            // is finer than the quarterly channel, so the indexer returns the error text.
            var channel = new AggregateChannelViewProperties(null!) { ChannelFrequency = "quarterly", Period = AggregatePeriod.Period, Frequency = SeriesCalendarFrequency.Monthly };

            Assert.Equal(SeriesCalendarFrequency.Monthly, channel.SelectedPeriod);
            Assert.Equal("Selected aggregation frequency is not available", channel[nameof(channel.SelectedPeriod)]);
            // Annual is coarser than quarterly, so the same indexer then returns no error text.
            channel.Frequency = SeriesCalendarFrequency.Annual;
            Assert.Equal(string.Empty, channel[nameof(channel.SelectedPeriod)]);
        }
    }
}
