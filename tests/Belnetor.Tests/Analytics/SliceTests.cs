using System;
using System.Linq;
using Xunit;
using ZallaRen.Analytics.Analyses.Slice;
using ZallaRen.AnalyticsProperties.Analyses.Slice;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The slice analysis: a series cut into one ordinal series per year, each rebased.
    public class SliceTests
    {
        [Fact]
        public void YearsBecomeSlicesOnOneOrdinalCalendar()
        {
            // January 2020 to June 2021: 1..12, then 50, 55, ..., 75.
            var monthly = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 18);
            double[] values = Enumerable.Range(1, 12).Select(v => (double)v).Concat(new double[] { 50, 55, 60, 65, 70, 75 }).ToArray();
            var series = new Series("s", "s", new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 0), monthly, new MetaAttributeCollection().MakeReadOnly());

            var (slices, hasLeaps) = SliceCalculator.SliceByFixedPeriodsNew(series, SlicePeriod.Year, false, null, null);
            Assert.False(hasLeaps);
            Assert.Equal(new[] { "2020", "2021" }, slices.Select(s => s.Id));

            // Both slices are numbered from month 1, so the common calendar holds months 1..12.
            var (calendar, skips) = SliceCalculator.GetSkipsAndCalendar(slices, false);
            Assert.Equal((1, 12), (calendar.StartIndex, calendar.Count));
            Assert.Empty(skips);

            // Rebased to 100 at the first value: 50 -> 100, 75 -> 150.
            Series slice2021 = slices[1].ToSeries(calendar, new MetaAttributeCollection().MakeReadOnly(), new RebaseOptions(true, false, 100), skips, null);
            var observations = slice2021.Observations;
            Assert.Equal(1, observations.StartIndex);
            Assert.Equal(new double[] { 100, 110, 120, 130, 140, 150 }, Enumerable.Range(1, observations.Count).Select(i => observations[i].Value));
        }

        [Fact]
        public void DailyLabelsWithoutALeapYearSkipTheTwentyNinthOfFebruary()
        {
            // Days 1..365 of common years: day 59 is 28 February, day 60 is 1 March, which is day 61 of a leap year.
            var labels = SeriesSlice.MakeLabels(SeriesCalendarFrequency.Daily, SlicePeriod.Year, false, false, null, 1, 365, false);
            Assert.Equal(59, labels[59].GetFirstValue<int>("FrequencyPeriodNumber"));
            Assert.Equal(61, labels[60].GetFirstValue<int>("FrequencyPeriodNumber"));
        }
    }
}
