/*
 * Checks how ObservationDateValueCollection turns dated cells into a series. Dates may arrive out
 * of order, a cell can mark a skip date, and a value can be added without a date. Adjust then
 * sorts the observations and fills gaps. GetLastAndPreviousObservation and
 * ToObservationValueCollection read the adjusted state, so Adjust must run before both.
 */
using System;
using System.Linq;
using Xunit;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The observations of an in-house template column as InHouseSeriesData collects them (dates in any
    /// order, "S" cells as skip dates) and InHouseTemplate makes them into a series.
    /// </summary>
    public class InHouseObservationTests
    {
        [Fact]
        public void DatesAreSortedGapsMissingSkipDatesInTheCalendarAndTheLastObservationsPassOverMissing()
        {
            var collection = ObservationDateValueCollection.CreateWithExtendedRange(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, PointInTime.MinimumAllowedSelectableDate);
            collection.Add(new DateTime(2020, 3, 1), new ObservationValue(3));
            // Added after March, so order depends on the SortByDate adjustment.
            collection.Add(new DateTime(2020, 1, 1), new ObservationValue(1));
            collection.AddSkipDate(new DateTime(2020, 4, 1));
            // No date is given, so the value takes the next slot after the skip date, which is
            // May.
            collection.Add(new ObservationValue(double.NaN));
            // Sorting puts January first. FillMissingPoints inserts February as missing.
            collection.Adjust(DateValueAdjustProperties.SortByDate | DateValueAdjustProperties.FillMissingPoints);

            // The last non-missing value is March (3), since May is NaN, and the previous one is
            // January (1), since February is a filled gap. endDate is the date of that last
            // observation.
            var observations = collection.GetLastAndPreviousObservation(MissingDateMarker.Special, out var endDate);
            var (values, calendar) = collection.ToObservationValueCollection(true);

            Assert.Equal(new DateTime(2020, 1, 1), collection.StartDate);
            Assert.Equal((3.0, 1.0), (observations.First!.Value.Value, observations.Second!.Value.Value));
            Assert.Equal(new DateTime(2020, 3, 1), endDate);
            // The values are January 1, February missing, March 3 and May NaN; April is absent
            // because it is skipped.
            Assert.Equal(new[] { false, true, false, true }, values.Select(v => v.IsMissing).ToArray());
            Assert.True(calendar.IsTimeSkipped(new DateTime(2020, 4, 1)));
            // Index 3 is May, because the calendar passes over the skipped April.
            Assert.Equal(new DateTime(2020, 5, 1), calendar.GetTimeFromIndex(3));
        }
    }
}
