using System.Runtime.CompilerServices;

namespace ZallaRen.Common.Entities;

/// <summary>
///     Estimates the frequency and weekday mask of a sequence of dates.
/// </summary>
public static class FrequencyEstimator
{
    /// <summary>
    /// Tried from coarsest to finest. The first frequency under which every date lands in a later
    /// period than the one before wins. Daily is the fallback when none passes.
    /// </summary>
    private static readonly SeriesCalendarFrequency[] FrequencyTestOrder =
    [
        SeriesCalendarFrequency.Annual,
        SeriesCalendarFrequency.SemiAnnual,
        SeriesCalendarFrequency.QuadMonthly,
        SeriesCalendarFrequency.Quarterly,
        SeriesCalendarFrequency.BiMonthly,
        SeriesCalendarFrequency.Monthly,
        SeriesCalendarFrequency.Weekly
    ];

    /// <summary>
    ///     Estimates the frequency of the specified dates.
    /// </summary>
    /// <param name="dates">The dates.</param>
    /// <param name="weekdayEstimationMinCount">
    ///     Minimum count of dates to use for weekday estimation. If not more than
    ///     <paramref name="weekdayEstimationMinCount" /> dates then a Monday-Friday combination is returned when no
    ///     weekend day occurs, otherwise the full week.
    /// </param>
    public static (SeriesCalendarFrequency Frequency, Weekdays DayMask) Estimate(
        IEnumerable<DateTime> dates,
        int weekdayEstimationMinCount = 10)
    {
        ArgumentNullExceptionEx.ThrowIfNull(dates, nameof(dates));

        var frequency = SeriesCalendarFrequency.Daily;
        // The copy is sorted only when frequencies are tried. With two or fewer dates the result
        // is always Daily, and the day mask does not depend on order.
        var sortedDates = dates.ToArray();
        if (sortedDates.Length > 2)
        {
            Array.Sort(sortedDates);
            foreach (var testFrequency in FrequencyTestOrder)
            {
                if (TryFrequency(testFrequency, sortedDates))
                {
                    frequency = testFrequency;
                    break;
                }
            }
        }

        // Only Daily and Weekly keep an estimated day mask. Coarser frequencies always report the
        // full week.
        if (frequency is SeriesCalendarFrequency.Daily or SeriesCalendarFrequency.Weekly)
        {
            // The mapping to a well-known combination is used only when there are more than
            // weekdayEstimationMinCount dates.
            return (frequency, EstimateDayMask(sortedDates, sortedDates.Length > weekdayEstimationMinCount));
        }

        return (frequency, Weekdays.FullWeek);
    }

    /// <summary>
    ///     Estimates the frequency of the specified <paramref name="values" /> treating consecutive values that are
    ///     approximately equal (see <see cref="ObservationValue.AreValuesApproximatelyEquals" />) as single values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="weekdayEstimationMinCount">
    ///     Minimum count of dates to use for weekday estimation. If not more than
    ///     <paramref name="weekdayEstimationMinCount" /> dates then a Monday-Friday combination is returned when no
    ///     weekend day occurs, otherwise the full week.
    /// </param>
    public static (SeriesCalendarFrequency Frequency, Weekdays DayMask) EstimateIgnoreDuplicates(
        IReadOnlyList<(DateTime Date, ObservationValue Value, MetaAttributeCollection? MetaAttributes)> values,
        int weekdayEstimationMinCount = 10)
    {
        var frequency = SeriesCalendarFrequency.Daily;
        // Values are used in the order given. Unlike Estimate, nothing is sorted here.
        if (values.Count > 2)
        {
            foreach (var testFrequency in FrequencyTestOrder)
            {
                if (TryFrequency(testFrequency, values))
                {
                    frequency = testFrequency;
                    break;
                }
            }
        }

        if (frequency is SeriesCalendarFrequency.Daily or SeriesCalendarFrequency.Weekly)
        {
            return (frequency, EstimateDayMask(values.Select(x => x.Date), values.Count > weekdayEstimationMinCount));
        }

        return (frequency, Weekdays.FullWeek);
    }

    /// <summary>
    /// Consecutive approximately equal values may share a period, but a changed value must land in
    /// a later period. Each value is compared with the first value of the current run, not with its
    /// immediate predecessor.
    /// </summary>
    private static bool TryFrequency(
        SeriesCalendarFrequency frequency,
        IReadOnlyList<(DateTime Date, ObservationValue Value, MetaAttributeCollection? MetaAttributes)> values)
    {
        var calendar = new SeriesCalendar(frequency, Weekdays.FullWeek, values[0].Date, 0, 100);
        var lastIndex = 0;

        var lastValue = values[0].Value;
        for (var i = 1; i < values.Count; i++)
        {
            var tuple = values[i];
            var date = tuple.Date;
            var observationValue = tuple.Value;
            if (!observationValue.AreValuesApproximatelyEquals(lastValue))
            {
                // A changed value raises the required index to one above the last accepted index.
                // An unchanged value may keep the same index.
                lastIndex++;
                lastValue = observationValue;
            }

            var index = calendar.GetIndexFromTime(date);
            if (index < lastIndex)
            {
                return false;
            }

            lastIndex = index;
        }

        return true;
    }

    /// <summary>
    /// Period indices must strictly increase, so two dates in one period reject the frequency.
    /// Skipped periods are allowed.
    /// </summary>
    private static bool TryFrequency(SeriesCalendarFrequency frequency, IReadOnlyList<DateTime> dates)
    {
        var calendar = new SeriesCalendar(frequency, Weekdays.FullWeek, dates[0], 0, 100);
        // Starting at 1 means the second date must already reach index 1 or more.
        var lastIndex = 1;

        for (var i = 1; i < dates.Count; i++)
        {
            var date = dates[i];

            var index = calendar.GetIndexFromTime(date);
            if (index < lastIndex)
            {
                return false;
            }

            lastIndex = index + 1;
        }

        return true;
    }

    /// <summary>
    ///     Converts <paramref name="actual" /> weekday mask into a well-known combination.
    /// </summary>
    /// <param name="actual">The weekday to convert.</param>
    /// <returns>Weekday mask.</returns>
    public static Weekdays ConvertWeekdayToWellKnownCompositeValue(Weekdays actual)
    {
        switch (actual)
        {
            case Weekdays.SundayToThursday:
            case Weekdays.MondayToFriday:
            case Weekdays.SaturdayToWednesday:
            case Weekdays.MondayToThursdayAndSaturday:
            case Weekdays.SaturdayToThursday:
                return actual;
        }

        // Exact well-known masks were returned above. Otherwise the first combination that
        // contains every day wins, so the test order decides overlaps: Monday to Thursday alone
        // maps to MondayToFriday. An empty mask also maps to MondayToFriday.
        if ((actual & Weekdays.MondayToFriday) == actual)
        {
            return Weekdays.MondayToFriday;
        }

        if ((actual & Weekdays.MondayToThursdayAndSaturday) == actual)
        {
            return Weekdays.MondayToThursdayAndSaturday;
        }

        if ((actual & Weekdays.SundayToThursday) == actual)
        {
            return Weekdays.SundayToThursday;
        }

        if ((actual & Weekdays.SaturdayToWednesday) == actual)
        {
            return Weekdays.SaturdayToWednesday;
        }

        if ((actual & Weekdays.SaturdayToThursday) == actual)
        {
            return Weekdays.SaturdayToThursday;
        }

        return Weekdays.FullWeek;
    }

    /// <summary>
    /// With no dates the mask stays None, which becomes MondayToFriday on both paths.
    /// </summary>
    private static Weekdays EstimateDayMask(IEnumerable<DateTime> dates, bool manyValues)
    {
        var mask = Weekdays.None;
        foreach (var date in dates)
        {
            mask |= GenesisCalendar.DayOfWeekToWeekday(date.DayOfWeek);
        }

        if (manyValues)
        {
            return ConvertWeekdayToWellKnownCompositeValue(mask);
        }

        if ((mask & Weekdays.MondayToFriday) == mask)
        {
            // If no weekend days are present then assume five day per week, otherwise a full week.
            return Weekdays.MondayToFriday;
        }

        return Weekdays.FullWeek;
    }
}
