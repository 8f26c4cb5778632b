/*
 * Computes rebased observation collections by multiplying every observation by one factor. The
 * factor is chosen so that the series takes a target value at a base point. The absolute form
 * targets a fixed base value; the relative form targets the base series' value at the same point.
 * The factor comes from the first usable observation at or after the base point, or from means
 * over the calendar range that a coarse base point covers. A missing or zero denominator yields an
 * empty collection. A caller may pass the factor directly to skip that search.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.Rebase;

public static class RebaseCalculator
{
    /// <summary>
    /// A factor supplied by the caller is used as is, but baseValue is still checked for zero.
    /// </summary>
    public static ObservationValueCollection CalculateAbsoluteRebase(SeriesCalendar calendar, ObservationValueCollection observations, double baseValue, PointInTime pointInTime, ObservationValue? factor = null)
    {
        if (baseValue == 0.0)
        {
            throw new ArgumentOutOfRangeException(nameof(baseValue), baseValue, "The base value cannot be 0.");
        }

        if (!factor.HasValue)
        {
            double factorDenominator;
            if (IsMeanValueRequiredByPointInTime(pointInTime, calendar))
            {
                var baseValueFromIndex = pointInTime.GetCalendarIndex(calendar, false);
                var baseValueToIndex = pointInTime.GetCalendarIndex(calendar, true);
                // The range is inclusive at both ends, so indexes 8 to 11 give a mean over 4
                // observations.
                ObservationValue baseObservationValue = VectorCalculations.Mean(observations, baseValueFromIndex, baseValueToIndex - baseValueFromIndex + 1);
                // A zero or missing mean cannot serve as a divisor, so the result is an empty
                // collection at the input's start index.
                if (baseObservationValue.ValueAsZeroIfMissing == 0.0)
                {
                    return new ObservationValueCollection([], observations.StartIndex);
                }

                factorDenominator = baseObservationValue.Value;
            }
            else
            {
                // Without a base point, the search starts at the first observation.
                var baseValueObservationIndex = pointInTime.IsEmpty ? observations.StartIndex : pointInTime.GetCalendarIndex(calendar, false);
                var firstValidIndex = FindFirstValidIndex(observations, baseValueObservationIndex);
                if (!firstValidIndex.HasValue)
                {
                    return new ObservationValueCollection([], observations.StartIndex);
                }

                factorDenominator = observations[firstValidIndex.Value].Value;
            }

            // Example: baseValue 100 over a denominator of 50 gives factor 2.
            factor = new(baseValue / factorDenominator);
        }

        var observationValueArray = new ObservationValue[observations.Count];
        var f = factor.Value;

        // The span path reads storage directly, while the fallback indexes by calendar index from
        // StartIndex. Both keep the input's length and start index.
        if (observations.TryGetSpan(out var inputSpan))
        {
            for (var i = 0; i < observationValueArray.Length; i++)
            {
                observationValueArray[i] = inputSpan[i] * f;
            }
        }
        else
        {
            for (var i = 0; i < observationValueArray.Length; i++)
            {
                observationValueArray[i] = observations[observations.StartIndex + i] * f;
            }
        }

        return new ObservationValueCollection(observationValueArray, observations.StartIndex);
    }

    public static ObservationValueCollection CalculateRelativeRebase(SeriesCalendar calendar, ObservationValueCollection inputObservations, ObservationValueCollection baseObservations, PointInTime pointInTime, ObservationValue? factor = null)
    {
        if (!factor.HasValue)
        {
            double factorValue;
            if (IsMeanValueRequiredByPointInTime(pointInTime, calendar))
            {
                var baseValueFromIndex = pointInTime.GetCalendarIndex(calendar, false);
                var baseValueToIndex = pointInTime.GetCalendarIndex(calendar, true);
                ObservationValue inputObservationValue = VectorCalculations.Mean(inputObservations, baseValueFromIndex, baseValueToIndex - baseValueFromIndex + 1);
                ObservationValue baseObservationValue = VectorCalculations.Mean(baseObservations, baseValueFromIndex, baseValueToIndex - baseValueFromIndex + 1);
                if (inputObservationValue.ValueAsZeroIfMissing == 0.0 || baseObservationValue.ValueAsZeroIfMissing == 0.0)
                {
                    return new ObservationValueCollection([], inputObservations.StartIndex);
                }

                // Example: an input mean of 50 and a base mean of 200 give factor 4, so the
                // rebased input equals the base at the base point.
                factorValue = baseObservationValue.Value / inputObservationValue.Value;
            }
            else
            {
                // Without a base point, the search begins where both collections have started.
                var baseValueObservationIndex = pointInTime.IsEmpty ? Math.Max(inputObservations.StartIndex, baseObservations.StartIndex) : pointInTime.GetCalendarIndex(calendar, false);
                var firstValidIndex = FindFirstValidIndex(inputObservations, baseObservations, baseValueObservationIndex);
                if (!firstValidIndex.HasValue)
                {
                    return new ObservationValueCollection([], inputObservations.StartIndex);
                }

                // Both values come from the same calendar index, the first where neither is zero
                // or missing.
                factorValue = baseObservations[firstValidIndex.Value].Value / inputObservations[firstValidIndex.Value].Value;
            }

            factor = new(factorValue);
        }

        var observationValueArray = new ObservationValue[inputObservations.Count];
        var value = factor.Value;
        if (inputObservations.TryGetSpan(out var inputSpan))
        {
            for (var i = 0; i < observationValueArray.Length; i++)
            {
                observationValueArray[i] = inputSpan[i] * value;
            }
        }
        else
        {
            for (var i = 0; i < observationValueArray.Length; i++)
            {
                observationValueArray[i] = inputObservations[inputObservations.StartIndex + i] * value;
            }
        }

        return new ObservationValueCollection(observationValueArray, inputObservations.StartIndex);
    }

    /// <summary>
    /// A mean is needed only when the base point names a year but no date and is coarser than the
    /// calendar. That means a year alone with a frequency above Annual, or a year and month with a
    /// frequency above SemiAnnual.
    /// </summary>
    private static bool IsMeanValueRequiredByPointInTime(PointInTime pointInTime, GenesisCalendar calendar)
    {
        if (pointInTime.IsEmpty)
        {
            return false;
        }

        SeriesCalendarFrequency frequency = calendar.Frequency;
        if (pointInTime.HasYear && !pointInTime.HasDate)
        {
            if (!pointInTime.HasMonth && frequency > SeriesCalendarFrequency.Annual || pointInTime.HasMonth && frequency > SeriesCalendarFrequency.SemiAnnual)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Treats missing and zero values alike as unusable, and returns null when none remains before
    /// the end of the collection.
    /// </summary>
    private static int? FindFirstValidIndex(ObservationValueCollection observations, int startIndex)
    {
        for (var i = startIndex; i < observations.StartIndex + observations.Count; i++)
        {
            if (observations[i].ValueAsZeroIfMissing != 0.0)
            {
                return i;
            }
        }

        return null;
    }

    private static int? FindFirstValidIndex(ObservationValueCollection observations, ObservationValueCollection observationsBase, int startIndex)
    {
        // Stops at the earlier of the two collection ends, so the search never reads past either
        // series.
        int endIndex = Math.Min(observations.StartIndex + observations.Count, observationsBase.StartIndex + observationsBase.Count);

        for (var i = startIndex; i < endIndex; i++)
        {
            if (observationsBase[i].ValueAsZeroIfMissing != 0.0 && observations[i].ValueAsZeroIfMissing != 0.0)
            {
                return i;
            }
        }

        return null;
    }
}
