/*
 * Converts small series between monthly and quarterly calendars that start together. It checks
 * each way of aggregating to the lower frequency, how an extender fills an incomplete last
 * quarter, and each way of spreading a quarter back over its months. Series are built from plain
 * doubles by one helper and read back as plain doubles, with missing observations read as NaN.
 */
using System;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FrequencyConversion;
using ZallaRen.DataSeries.SeriesExtender;
using Xunit;

namespace Belnetor.Tests.Core;

public class FrequencyConversionTests
{
    /// <summary>
    /// Both calendars start on the same day at index 0, so months 0 to 2 fall in quarter 0.
    /// </summary>
    private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 12);
    private static readonly SeriesCalendar Quarterly = new(SeriesCalendarFrequency.Quarterly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 4);

    /// <summary>
    /// Observations start at the calendar's start index, and the metadata is empty and read-only.
    /// </summary>
    private static Series Create(SeriesCalendar calendar, params double[] values)
        => new("s", "s", new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), calendar.StartIndex), calendar, new MetaAttributeCollection().MakeReadOnly());

    private static double[] Values(Series series) => series.Observations.Select(v => v.Value).ToArray();

    [Fact]
    public void MonthsToQuartersAggregateEachQuarter()
    {
        var months = Create(Monthly, 1, 2, 3, 4, 5, 6);

        // For months 1, 2, 3 and 4, 5, 6, the last values are 3 and 6, the first values 1 and 4,
        // the sums 6 and 15, and the averages 2 and 5.
        Assert.Equal(new[] { 3.0, 6 }, Values(new LastValueToLowerFrequencyConverter(null).Convert(months, Quarterly)));
        Assert.Equal(new[] { 1.0, 4 }, Values(new FirstValueToLowerFrequencyConverter(null).Convert(months, Quarterly)));
        Assert.Equal(new[] { 6.0, 15 }, Values(new FlowToLowerFrequencyConverter(null).Convert(months, Quarterly)));
        Assert.Equal(new[] { 2.0, 5 }, Values(new AverageValueToLowerFrequencyConverter(null).Convert(months, Quarterly)));
        // Three monthly changes of 1 percent compound to (1.01³ - 1) × 100 = 3.0301 percent, not
        // the plain sum of 3.
        Assert.Equal(3.0301, Values(new PercentageChangeToLowerFrequencyConverter(null).Convert(Create(Monthly, 1, 1, 1), Quarterly))[0], 10);
    }

    [Fact]
    public void PartialQuarterIsMissingUnlessExtended()
    {
        // Only two of the second quarter's three months are present.
        var months = Create(Monthly, 1, 2, 3, 4, 5);

        // Without an extender the incomplete quarter is missing.
        Assert.True(new LastValueToLowerFrequencyConverter(null).Convert(months, Quarterly).Observations[1].IsMissing);
        // Repeating the last month fills the sixth month with 5, which becomes the quarter's last
        // value.
        Assert.Equal(5, new LastValueToLowerFrequencyConverter(new RepeatLastValueSeriesExtender()).Convert(months, Quarterly).Observations[1].Value);
        // The flow extender scales the partial sum 4 + 5 = 9 by 3/2, giving 13.5.
        Assert.Equal(13.5, new FlowToLowerFrequencyConverter(new FlowScaleLastSumSeriesExtender()).Convert(months, Quarterly).Observations[1].Value, 10);
        // The rate-of-change extender sets the missing month to 5 × 5/4 = 6.25, so the sum is 4 +
        // 5 + 6.25 = 15.25.
        Assert.Equal(15.25, new FlowToLowerFrequencyConverter(new RateOfChangeSeriesExtender()).Convert(months, Quarterly).Observations[1].Value, 10);
    }

    [Fact]
    public void QuartersToMonthsSpreadEachQuarter()
    {
        var quarters = Create(Quarterly, 3, 6);

        // Duplicating repeats each quarter's value in all three of its months.
        Assert.Equal(new[] { 3.0, 3, 3, 6, 6, 6 }, Values(new DuplicateToHigherFrequencyConverter().Convert(quarters, Monthly)));
        // A flow is split evenly: 3 / 3 = 1 and 6 / 3 = 2 per month.
        Assert.Equal(new[] { 1.0, 1, 1, 2, 2, 2 }, Values(new FlowToHigherFrequencyConverter().Convert(quarters, Monthly)));
        var linear = Values(new LinearInterpolationToHigherFrequencyConverter().Convert(quarters, Monthly));
        // Each quarter's value lands on its last month, so the first two months come before any
        // point and are missing. Between 3 and 6 the values step by 1.
        Assert.True(double.IsNaN(linear[0]) && double.IsNaN(linear[1]));
        Assert.Equal(new[] { 3.0, 4, 5, 6 }, linear.Skip(2));
        var pulse = Values(new PulseToHigherFrequencyConverter().Convert(quarters, Monthly));
        // A pulse keeps each quarter's value in a single month and leaves the other months
        // missing.
        Assert.Equal(new[] { 3.0, 6 }, pulse.Where(v => !double.IsNaN(v)));
        var spline = Values(new CubicInterpolationToHigherFrequencyConverter().Convert(Create(Quarterly, 3, 6, 12), Monthly));
        // The spline passes through each quarter's value at that quarter's last month, indices 2,
        // 5 and 8.
        Assert.Equal(new[] { 3.0, 6, 12 }, new[] { spline[2], spline[5], spline[8] });
    }
}
