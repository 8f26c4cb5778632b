/*
 * Computes rebased observation arrays. Each method first finds a reference value at the point in
 * time. That value is either the mean over several calendar rows, when a year or year-and-month
 * point covers more than one row, or the first value from the start that is neither zero nor
 * missing. The method then applies it to every observation by multiplying or shifting. When no
 * usable reference exists, the method returns an empty collection at the input's start index
 * instead of throwing. Full results keep the input's start index and length.
 */
using System;
using System.Runtime.CompilerServices;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.Rebase
{
    public static class RebaseCalculator
    {
        public static ObservationValueCollection CalculateAbsoluteRebase(SeriesCalendar calendar, ObservationValueCollection observations, double baseValue, PointInTime pointInTime, ObservationValue? factor = null)
        {
            // A zero base value is rejected at the start, even when a factor is supplied.
            if (baseValue == 0.0)
                throw new System.ArgumentOutOfRangeException(nameof(baseValue), baseValue, "The base value cannot be 0.");

            if (!factor.HasValue)
            {
                double valueAtPit;
                // Without a supplied factor, factor = baseValue / value at the point; for example,
                // base 100 and a value of 50 there give 2, which turns 60 into 120.
                if (IsMeanValueRequiredByPointInTime(pointInTime, calendar))
                {
                    // Mean will return NaN on an empty range. Makes no sense here, so handle this case separately.
                    var startIndex = pointInTime.GetCalendarIndex(calendar, false);
                    var endIndex = pointInTime.GetCalendarIndex(calendar, true);
                    // GetCalendarIndex with false and true gives the first and last row of the
                    // point, so the count is inclusive: rows 12 to 23 give 12.
                    var valueAtPitObservation = VectorCalculations.Mean(observations, startIndex, endIndex - startIndex + 1);
                    // A zero or missing mean would make the division meaningless, so the result is
                    // empty.
                    if (valueAtPitObservation.ValueAsZeroIfMissing == 0d)
                        return new ObservationValueCollection(Array.Empty<ObservationValue>(), observations.StartIndex);
                    valueAtPit = valueAtPitObservation.Value;
                }
                else
                {
                    // With no point in time, the search starts at the first stored observation.
                    var startIndex = pointInTime.IsEmpty ? observations.StartIndex : pointInTime.GetCalendarIndex(calendar, false);
                    int? firstValidIndex = FindFirstValidIndex(observations, startIndex);
                    if (firstValidIndex is null)
                        return new ObservationValueCollection(Array.Empty<ObservationValue>(), observations.StartIndex);
                    valueAtPit = observations[firstValidIndex.Value].Value;
                }
                factor = new ObservationValue(baseValue / valueAtPit);
            }

            var outputValues = new ObservationValue[observations.Count];
            var factorValue = factor.Value;
            // The span path indexes from zero, while the indexer path needs absolute calendar
            // indexes starting at StartIndex; both paths visit the same observations in order.
            if (observations.TryGetSpan(out var span))
            {
                for (var i = 0; i < outputValues.Length; i++)
                    outputValues[i] = span[i] * factorValue;
            }
            else
            {
                for (var i = 0; i < outputValues.Length; i++)
                    outputValues[i] = observations[observations.StartIndex + i] * factorValue;
            }
            return new ObservationValueCollection(outputValues, observations.StartIndex);
        }

        public static ObservationValueCollection CalculateRelativeRebase(SeriesCalendar calendar, ObservationValueCollection inputObservations, ObservationValueCollection baseObservations, PointInTime pointInTime, ObservationValue? factor = null)
        {
            // The factor is base over input at the point, so the output equals the base series
            // there; for example, input 20 and base 80 give 4, which turns 25 into 100.
            if (!factor.HasValue)
            {
                double valueAtPit;
                if (IsMeanValueRequiredByPointInTime(pointInTime, calendar))
                {
                    // Mean will return NaN on an empty range. Makes no sense here, so handle this case separately.
                    var startIndex = pointInTime.GetCalendarIndex(calendar, false);
                    var endIndex = pointInTime.GetCalendarIndex(calendar, true);
                    var inputValueAtPit = VectorCalculations.Mean(inputObservations, startIndex, endIndex - startIndex + 1);
                    var baseValueAtPit = VectorCalculations.Mean(baseObservations, startIndex, endIndex - startIndex + 1);
                    // If either mean is zero or missing, the result is empty.
                    if (inputValueAtPit.ValueAsZeroIfMissing == 0d || baseValueAtPit.ValueAsZeroIfMissing == 0d)
                        return new ObservationValueCollection(Array.Empty<ObservationValue>(), inputObservations.StartIndex);
                    valueAtPit = baseValueAtPit.Value / inputValueAtPit.Value;
                }
                else
                {
                    // With no point in time, the search starts where both collections have begun,
                    // at the later of the two start indexes.
                    var startIndex = pointInTime.IsEmpty ? Math.Max(inputObservations.StartIndex, baseObservations.StartIndex) : pointInTime.GetCalendarIndex(calendar, false);
                    int? firstValidIndex = FindFirstValidIndex(inputObservations, baseObservations, startIndex);
                    if (firstValidIndex is null)
                        return new ObservationValueCollection(Array.Empty<ObservationValue>(), inputObservations.StartIndex);
                    // Both values at this index are nonzero and present, as checked by the paired
                    // search.
                    valueAtPit = baseObservations[firstValidIndex.Value].Value / inputObservations[firstValidIndex.Value].Value;
                }
                factor = new ObservationValue(valueAtPit);
            }

            var outputValues = new ObservationValue[inputObservations.Count];
            var factorValue = factor.Value;
            if (inputObservations.TryGetSpan(out var span))
            {
                for (var i = 0; i < outputValues.Length; i++)
                    outputValues[i] = span[i] * factorValue;
            }
            else
            {
                for (var i = 0; i < outputValues.Length; i++)
                    outputValues[i] = inputObservations[inputObservations.StartIndex + i] * factorValue;
            }
            return new ObservationValueCollection(outputValues, inputObservations.StartIndex);
        }

        public static ObservationValueCollection CalculateAdditiveRebase(SeriesCalendar calendar, ObservationValueCollection observations, double baseValue, PointInTime pointInTime)
        {
            // Output = baseValue + observation - value at the point; for example, base 100 and 40
            // at the point turn 55 into 115.
            var baseValueObservation = new ObservationValue(baseValue);

            ObservationValue valueAtPit;
            if (IsMeanValueRequiredByPointInTime(pointInTime, calendar))
            {
                // Mean will return NaN on an empty range. Makes no sense here, so handle this case separately.
                var startIndex = pointInTime.GetCalendarIndex(calendar, false);
                var endIndex = pointInTime.GetCalendarIndex(calendar, true);
                var valueAtPitObservation = VectorCalculations.Mean(observations, startIndex, endIndex - startIndex + 1);
                // A zero or missing mean gives an empty result, as in the scaling methods.
                if (valueAtPitObservation.ValueAsZeroIfMissing == 0d)
                    return new ObservationValueCollection(Array.Empty<ObservationValue>(), observations.StartIndex);
                valueAtPit = valueAtPitObservation;
            }
            else
            {
                var startIndex = pointInTime.IsEmpty ? observations.StartIndex : pointInTime.GetCalendarIndex(calendar, false);
                int? firstValidIndex = FindFirstValidIndex(observations, startIndex);
                if (firstValidIndex is null)
                    return new ObservationValueCollection(Array.Empty<ObservationValue>(), observations.StartIndex);
                // The reference stays an ObservationValue, so the arithmetic below works on
                // ObservationValue rather than double.
                valueAtPit = observations[firstValidIndex.Value];
            }

            var outputValues = new ObservationValue[observations.Count];
            if (observations.TryGetSpan(out var span))
            {
                for (var i = 0; i < outputValues.Length; i++)
                    outputValues[i] = baseValueObservation + span[i] - valueAtPit;
            }
            else
            {
                for (var i = 0; i < outputValues.Length; i++)
                    outputValues[i] = baseValueObservation + observations[observations.StartIndex + i] - valueAtPit;
            }

            return new ObservationValueCollection(outputValues, observations.StartIndex);
        }
        /// <summary>
        /// A mean is needed only when the point names a year without a full date and spans several
        /// rows. That is a year alone on a calendar whose frequency ranks above Annual, or a year
        /// and month on a calendar ranking above Monthly.
        /// </summary>
        private static bool IsMeanValueRequiredByPointInTime(PointInTime pointInTime, GenesisCalendar calendar)
        {
            if (pointInTime.IsEmpty)
                return false;
            SeriesCalendarFrequency frequency = calendar.Frequency;
            if (pointInTime.HasYear && !pointInTime.HasDate)
            {
                if (!pointInTime.HasMonth && frequency > SeriesCalendarFrequency.Annual ||
                    pointInTime.HasMonth && frequency > SeriesCalendarFrequency.Monthly)
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int? FindFirstValidIndex(ObservationValueCollection observations, int startIndex)
        {
            // The index is absolute, so the loop ends at StartIndex plus Count; zero counts as
            // invalid, which keeps the later division by this value defined.
            for (var i = startIndex; i < observations.StartIndex + observations.Count; i++)
            {
                if (observations[i].ValueAsZeroIfMissing == 0d)
                    continue;
                return i;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int? FindFirstValidIndex(ObservationValueCollection observations, ObservationValueCollection observationsBase, int startIndex)
        {
            // The search stops at the earlier of the two ends, and an index qualifies only if both
            // base and input are nonzero and present there.
            var endIndex = Math.Min(observations.StartIndex + observations.Count, observationsBase.StartIndex + observationsBase.Count);
            for (var i = startIndex; i < endIndex; i++)
            {
                if (observationsBase[i].ValueAsZeroIfMissing == 0d)
                    continue;
                if (observations[i].ValueAsZeroIfMissing == 0d)
                    continue;
                return i;
            }
            return null;
        }
    }
}
