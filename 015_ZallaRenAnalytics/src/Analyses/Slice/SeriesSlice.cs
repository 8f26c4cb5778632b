/*
 * Cuts a contiguous run out of an observation collection and turns it into a Series. Values is the
 * only state that changes after construction, because InsertLeapSkip may insert a skip marker or
 * shift the start. ToSeries rebases the values from the first valid one at or after RebaseIndex,
 * then either removes the given skip indices or turns skip markers into missing values, and builds
 * the Series. MakeLabels is static and builds period-number labels for yearly slices, stepping
 * over the same skip indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.Slice;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using static System.Globalization.CultureInfo;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Class representing a continuous slice of an input series.
    /// The end result can be one or more slice-series as defined by the user input.
    /// </summary>
    public class SeriesSlice
    {
        public SeriesSlice(
            String sliceName,
            ObservationValueCollection observations,
            int sliceStart,
            int count, 
            int rebaseStartIndex,
            int newStartIndex,
            string id,
            TimePeriod timePeriod)
        {
            System.ArgumentNullExceptionEx.ThrowIfNull(observations, nameof(observations));

            Id = id;
            TimePeriod = timePeriod;
            SliceName = sliceName;
            // sliceStart is an absolute index, so it is converted to an offset from the
            // collection's own start: a collection starting at 10 and sliceStart 15 give offset 5,
            // and newStartIndex is passed on as the slice's new start.
            Values = observations.Slice(sliceStart - observations.StartIndex, count, newStartIndex);
            RebaseIndex = rebaseStartIndex;
        }

        public string Id { get; }

        public TimePeriod TimePeriod { get; }

        public int StartIndex => Values.StartIndex;

        /// <summary>
        /// Absolute index where both rebase methods start looking for the first valid value.
        /// </summary>
        private int RebaseIndex { get; }

        public int Count => Values.Count;

        public ObservationValueCollection Values { get; private set; }

        public String SliceName { get; }

        /// <summary>
        /// Inserts a masked 'skip' of an Leap Year at given index.
        /// </summary>
        /// <param name="index"></param>
        public void InsertLeapSkip(int index)
        {
            // At or before the first position no value is inserted; the slice instead moves one
            // index later, so StartIndex 5 becomes 6.
            if (index <= 0)
            {
                Values = new ObservationValueCollection(Values, Values.StartIndex + 1);
                return;
            }
            
            // index is a list position, not an absolute index: [a, b, c] starting at 5 with index
            // 1 becomes [a, skip, b, c], still starting at 5, so every later value moves one index
            // on.
            var valuesList = Values.ToList();
            valuesList.Insert(index, new ObservationValue(double.NaN, ObservationProperties.Skip));
            Values = new ObservationValueCollection(valuesList.ToArray(), Values.StartIndex);
        }

        public Series ToSeries(SeriesCalendar ordinalCalendar, MetaAttributeCollection metaAttributes, RebaseOptions rebase, HashSet<int> skipIndices, ValueLabels labels)
        {
            ObservationValue ClearSkip(ObservationValue value)
            {
                if ((value.Properties & ObservationProperties.Skip) != ObservationProperties.None)
                {
                    return ObservationValue.Missing;
                }
                return value;
            }

            ObservationValueCollection returnable = MaybeRebase(rebase);

            // When skip indices are given, values at those absolute indices are dropped outright
            // rather than kept as missing values.
            if (skipIndices?.Count > 0)
            {
                List<ObservationValue> observationValueWithoutSkips = new List<ObservationValue>();
                for (int i = returnable.StartIndex; i < returnable.StartIndex + returnable.Count; i++)
                {
                    if (!skipIndices.Contains(i))
                    {
                        observationValueWithoutSkips.Add(ClearSkip(returnable[i]));
                    }
                }

                // The start moves back by the number of skip indices between the calendar start
                // and the slice start. With calendar start 0, slice start 100 and skips {59, 120}
                // the new start is 99, because 120 was already dropped in the loop. A slice
                // starting before the calendar start makes Enumerable.Range throw.
                int indexToSkip = returnable.StartIndex - Enumerable.Range(ordinalCalendar.StartIndex, returnable.StartIndex - ordinalCalendar.StartIndex).Count(skipIndices.Contains);
                returnable = new ObservationValueCollection(observationValueWithoutSkips.ToArray(), indexToSkip);
            }
            else
            {
                returnable = new ObservationValueCollection(returnable.Select(ClearSkip).ToArray(), returnable.StartIndex);
            }
            return new Series(SliceName, null, returnable.Trim(), ordinalCalendar, metaAttributes, labels);
        }

        private ObservationValueCollection MaybeRebase(RebaseOptions o)
        {
            // Multiplicative rebasing wins when both options are set; with neither, the unchanged
            // Values are used.
            if (o.Rebase)
            {
                return this.Rebase(new ObservationValue(o.RebaseStartValue));
            }

            if (o.AdditiveRebase)
            {
                return this.RebaseAdditive(new ObservationValue((o.RebaseStartValue)));
            }

            return Values;
        }

        private ObservationValueCollection Rebase(ObservationValue rebaseStartValue)
        {
            // When no valid value is found in the searched range, the values come back unscaled.
            var firstValue = FormulaFunctions.FirstValid(Values, RebaseIndex, Count);
            if (firstValue.IsMissing) return Values;

            // A first valid value of 50 and a start value of 100 give a factor of 2, so every
            // value is doubled.
            var mul = rebaseStartValue / firstValue;
            var newValues = new ObservationValue[this.Count];
            for (var i = 0; i < Count; ++i)
            {
                var val = Values[StartIndex + i];
                newValues[i] = val * mul;
            }

            return new ObservationValueCollection(newValues, this.StartIndex);
        }

        private ObservationValueCollection RebaseAdditive(ObservationValue level)
        {
            var firstValue = FormulaFunctions.FirstValid(Values, RebaseIndex, Count);
            if (firstValue.IsMissing) return Values;

            var newValues = new ObservationValue[this.Count];
            for (var i = 0; i < Count; ++i)
            {
                // Shifts each value by level minus the first valid value: level 100, first value
                // 40 and a value of 45 give 105.
                newValues[i] = level + Values[StartIndex + i] - firstValue;
            }

            return new ObservationValueCollection(newValues, this.StartIndex);
        }

        public static ValueLabels MakeLabels(SeriesCalendarFrequency inputFrequency, SlicePeriod slicePeriod, bool matchByOrdinal, bool isLegacy, HashSet<int> skipIndices, int startIndex, int count, bool hasLeapYear)
        {
            // Labels exist only for yearly slices not matched by ordinal, on daily, weekly,
            // monthly, quarterly or annual input; legacy monthly input is ruled out first.
            bool CanMakeLabels(SeriesCalendarFrequency frequency, SlicePeriod f, bool g)
            {
                if (frequency == SeriesCalendarFrequency.Monthly && isLegacy)
                {
                    return false;
                }
                return !g && f == SlicePeriod.Year && (frequency == SeriesCalendarFrequency.Daily || frequency == SeriesCalendarFrequency.Weekly || frequency == SeriesCalendarFrequency.Monthly || frequency == SeriesCalendarFrequency.Quarterly || frequency == SeriesCalendarFrequency.Annual);
            }
            if (!CanMakeLabels(inputFrequency, slicePeriod, matchByOrdinal))
            {
                return null;
            }

            var result = new List<MetaAttributeCollection>();
            var currentCount = count; // this enables us to add skipped values to count.  Variable "count" should not be used in any subsequent for loop logic.
            for (var i = startIndex; i < startIndex + currentCount; i++)
            {
                if (skipIndices?.Contains(i) == true)
                {
                    // Each skipped index widens the loop by one so that count labels are still
                    // produced: startIndex 58, count 3 and skips {59} label 58, 60 and 61.
                    currentCount++;
                    continue;
                }

                // For Leap Years we skip some date labels and then need to do inverse skipping somewhere else for graph.
                var period = !hasLeapYear && inputFrequency == SeriesCalendarFrequency.Daily && i >= 60 ?
                    (i + 1) :
                    i;

                // Without a leap year, daily indices from 60 on are numbered one higher, so index
                // 59 gets 59, index 60 gets 61, and period number 60 never appears.
                var meta = new MetaAttributeCollection {{"OriginalFrequency", WellKnownAttributeNames.FrequencyToString(inputFrequency)}, {"FrequencyPeriodNumber", period}};
                result.Add(meta);
            }

            return new ValueLabels(startIndex, result.ToArray());
        }

        public override string ToString()
        {
            return string.Format(InvariantCulture, "{0}, {1}: {2}", StartIndex, Count, SliceName);
        }
    }
}
