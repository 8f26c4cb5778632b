/*
 * Tests the missing-value converters. Fill places the values at calendar index 2 of a monthly
 * calendar and runs the converter. It reads the result from its StartIndex over its Count, writing
 * missing values as null so gaps stay visible in the expected arrays.
 */
using System;
using System.Linq;
using Xunit;
using ZallaRen.Analytics;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace Belnetor.Tests.Analytics
{
    // Missing observations filled by the forecast analysis and the series list: previous, next, zero, linear.
    public class MissingValueConverterTests
    {
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 12);

        private static double?[] Fill(ISeriesConverter converter, params double[] values)
        {
            // The 2 is the index of the first value, so the first value is the calendar's third
            // month.
            var series = new Series("s", "s", new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 2), Monthly, new MetaAttributeCollection().MakeReadOnly());
            var result = converter.Convert(series, Monthly).Observations;
            return Enumerable.Range(result.StartIndex, result.Count).Select(i => result[i].IsMissing ? (double?)null : result[i].Value).ToArray();
        }

        [Fact]
        public void MissingValuesAreFilledByTheirMethod()
        {
            double n = double.NaN;
            // Carrying forward cannot fill the leading gap. The trailing gap takes 4.
            Assert.Equal(new double?[] { null, 1, 1, 1, 4, 4 }, Fill(new MissingToPreviousValueConverter(), n, 1, n, n, 4, n));
            // Carrying backward fills the leading gap from 1 but leaves the trailing gap open.
            Assert.Equal(new double?[] { 1, 1, 4, 4, 4, null }, Fill(new MissingToNextValueConverter(), n, 1, n, n, 4, n));
            Assert.Equal(new double?[] { 0, 1, 0, 0, 4, 0 }, Fill(new MissingToZeroValueConverter(), n, 1, n, n, 4, n));
            // Between 1 and 4, three steps of 1 give 2 and 3. The ends lack a neighbour on one
            // side and stay missing.
            Assert.Equal(new double?[] { null, 1, 2, 3, 4, null }, Fill(new MissingToLinearInterpolationValueConverter(), n, 1, n, n, 4, n));
        }

        [Fact]
        public void OnlyTheGivenRangeIsFilled()
        {
            double n = double.NaN;
            // Calendar indexes 4 to 6 (the series starts at 2): the gap before stays, the horizon is filled from the last value.
            Assert.Equal(new double?[] { 1, null, 3, 3, 3, null }, Fill(new MissingToPreviousValueConverter(4, 3), 1, n, 3, n, n, n));
        }
    }
}
