namespace ZallaRen.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZallaRen;
    using ZallaRen.DataSeries;
    using ZallaRen.Communication.Entity;

    /// <summary>
    /// Примитив для оценки частоты серии.
    /// </summary>
    public static class FrequencyEstimator
    {
        /// <summary>
        /// Order runs from the lowest frequency to the highest, and Estimate keeps the first match.
        /// So a series that fits both Annual and SemiAnnual is reported as Annual; changing the
        /// order changes the results.
        /// </summary>
        private static readonly SeriesCalendarFrequency[] FrequencyTestOrder =
        {
            SeriesCalendarFrequency.Annual,
            SeriesCalendarFrequency.SemiAnnual,
            SeriesCalendarFrequency.QuadMonthly,
            SeriesCalendarFrequency.Quarterly,
            SeriesCalendarFrequency.BiMonthly,
            SeriesCalendarFrequency.Monthly,
            SeriesCalendarFrequency.Weekly
        };

        /// <summary>
        /// Оценивает частоту набора дат.
        /// </summary>
        /// <param name="dates">Последовательность дат.</param>
        /// <param name="weekdayEstimationMinCount">
        /// Минимальное количество дат, превышение которого позволит применить собственный алгоритм выведения дней недели.
        /// </param>
        /// <remarks>
        /// Алгоритм проверяет список дат на соответствие дискретным временным календарям.
        /// Если получается, что даты соответствуют какому-либо дискретному календарю, частота присваивает это значение и выходит из цикла.
        /// Если даты соответствуют нескольким календарям, они проверяются в том порядке, в котором перечислены в FrequencyTestOrder.
        /// Следовательно, дискретный календарь с меньшей частотой будет более приоритетным, иначе говоря,
        /// если список дат соответствует и квартальному, и полугодовому календарю, то будет определено значение SemiAnnual.
        /// </remarks>
        public static (SeriesCalendarFrequency Frequency, Weekdays WeekdaMask) Estimate(
            IEnumerable<DateTime> dates,
            int weekdayEstimationMinCount = 10)
        {
            // Only this overload rejects null; EstimateIgnoreDuplicates reads values.Count
            // directly.
            ArgumentNullExceptionEx.ThrowIfNull(dates, nameof(dates));
            var frequency = SeriesCalendarFrequency.Daily;
            var array = dates.ToArray();
            // Two or fewer dates always count as Daily, because no calendar is tried.
            if (array.Length > 2)
            {
                // TryFrequency requires ascending dates, because it anchors the calendar at
                // element 0 and demands growing indices.
                Array.Sort(array);
                foreach (var f in FrequencyTestOrder)
                {
                    if (TryFrequency(f, array))
                    {
                        frequency = f;
                        break;
                    }
                }
            }
            if (frequency == SeriesCalendarFrequency.Daily || frequency == SeriesCalendarFrequency.Weekly)
            {
                // The mask is inferred only for Daily and Weekly; with 10 dates and the default
                // minimum of 10, the strict comparison still takes the conservative path.
                return (frequency, EstimateDayMask(array, array.Length > weekdayEstimationMinCount));
            }
            return (frequency, Weekdays.FullWeek);
        }

        /// <summary>
        /// Оценивает частоту набора пар дата-значение проигнорировав дубликаты.
        /// </summary>
        /// <param name="values">Последовательность пар дата-значение.</param>
        /// <param name="weekdayEstimationMinCount">
        /// Минимальное количество дат, превышение которого позволит применить собственный алгоритм выведения дней недели.
        /// </param>
        public static (SeriesCalendarFrequency Frequency, Weekdays WeekdaMask) EstimateIgnoreDuplicates(IReadOnlyList<(DateTime, ObservationValue, MetaAttributeCollection)> values, int weekdayEstimationMinCount = 10)
        {
            var frequency = SeriesCalendarFrequency.Daily;

            // This overload does not sort, so the values must already be in date order.
            if (values.Count > 2)
            {
                foreach (var f in FrequencyTestOrder)
                {
                    if (TryFrequency(f, values))
                    {
                        frequency = f;
                        break;
                    }
                }
            }
            if (frequency == SeriesCalendarFrequency.Daily || frequency == SeriesCalendarFrequency.Weekly)
            {
                return (frequency, EstimateDayMask(values.Select(x => x.Item1), values.Count > weekdayEstimationMinCount));
            }
            return (frequency, Weekdays.FullWeek);
        }

        /// <summary>
        /// Runs of approximately equal values may share one calendar index, so duplicate dates and
        /// repeated observations pass. A change of value forces the next index to be at least one
        /// higher.
        /// </summary>
        static bool TryFrequency(SeriesCalendarFrequency frequency, IReadOnlyList<(DateTime, ObservationValue, MetaAttributeCollection)> values)
        {
            var calendar = new SeriesCalendar(frequency, Weekdays.FullWeek, values[0].Item1);
            var lastIndex = 0;
            var lastValue = values[0].Item2;

            for (var i = 1; i < values.Count; i++)
            {
                var (time, value, _) = values[i];

                // если значения сменились, то это должно вызывать проверки
                // иначе может вообще отстутствовать второй вызов calendar.GetIndexFromTime
                // и ложно подтверждать частоту
                if (!value.AreValuesApproximatelyEquals(lastValue))
                {
                    // Any change of value requires a step forward. For example, with lastIndex 3
                    // and a new value at index 3, the check becomes 3 < 4 and fails.
                    lastIndex++;
                    lastValue = value;
                }

                var index = calendar.GetIndexFromTime(time);

                if (index < lastIndex)
                {
                    return false;
                }
                lastIndex = index;
            }

            return true;
        }

        /// <summary>
        /// Each date must fall in a calendar slot strictly after the previous one, so two dates in
        /// the same period reject the frequency. The first date occupies index 0 as the anchor,
        /// which is why lastIndex starts at 1.
        /// </summary>
        static bool TryFrequency(SeriesCalendarFrequency frequency, IReadOnlyList<DateTime> dates)
        {
            var calendar = new SeriesCalendar(frequency, Weekdays.FullWeek, dates[0]);
            var lastIndex = 1;

            for (var i = 1; i < dates.Count; i++)
            {
                var time = dates[i];

                var index = calendar.GetIndexFromTime(time);

                if (index < lastIndex)
                {
                    return false;
                }
                lastIndex = index + 1;
            }

            return true;
        }

        /// <summary>
        /// Test the actual weekday mask to match a well known <see cref="Weekdays"/> values.
        /// </summary>
        /// <param name="actual">Actual bitmask.</param>
        /// <returns>Well known mask value.</returns>
        public static Weekdays ConvertWeekdayToWellKnownCompositeValue(Weekdays actual)
        {
            // Exact well-known masks are returned unchanged.
            switch (actual)
            {
                case Weekdays.SundayToThursday:
                case Weekdays.MondayToFriday:
                case Weekdays.SaturdayToWednesday:
                case Weekdays.MondayToThursdayAndSaturday:
                case Weekdays.SaturdayToThursday:
                    return actual;
                default:
                    // A subset is widened to the first composite that contains it, tested in this
                    // order. For example, Monday alone becomes MondayToFriday, not
                    // SundayToThursday.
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
                    break;
            }
            // Masks that fit no composite, Weekdays.None included, fall back to FullWeek.
            return Weekdays.FullWeek;
        }

        static Weekdays EstimateDayMask(IEnumerable<DateTime> dates, bool manyValues)
        {
            var weekdaysMask = Weekdays.None;
            foreach (var date in dates)
            {
                weekdaysMask |= GenesisCalendar.DayOfWeekToWeekday(date.DayOfWeek);
            }
            // With few dates only the weekday pattern is trusted; anything outside Monday to
            // Friday becomes FullWeek.
            if (manyValues)
            {
                return ConvertWeekdayToWellKnownCompositeValue(weekdaysMask);
            }
            if ((weekdaysMask & Weekdays.MondayToFriday) == weekdaysMask)
            {
                return Weekdays.MondayToFriday;
            }
            return Weekdays.FullWeek;
        }
    }
}
