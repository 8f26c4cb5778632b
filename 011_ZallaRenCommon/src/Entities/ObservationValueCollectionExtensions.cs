namespace ZallaRen.Common.Entities;

using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Numerics;

/// <summary>
/// Extensions converting from various collections into Observation value collections.
/// </summary>
public static class ObservationValueCollectionExtensions
{
    /// <summary>
    /// Select is lazy, and infinities become missing through the constructor.
    /// </summary>
    public static IEnumerable<ObservationValue> ToObservationValues(this IEnumerable<double> values, ObservationProperties properties = ObservationProperties.None) => values.Select(v => new ObservationValue(v, properties));

    public static ObservationValueCollection ToObservationValueCollection(this IEnumerable<double> values, int startIndex = 0, ObservationProperties properties = ObservationProperties.None) => new(values.ToObservationValues(properties).ToArray(), startIndex);

    public static IEnumerable<ObservationValue> ToObservationValues(this IEnumerable<int> values, ObservationProperties properties = ObservationProperties.None) => values.Select(v => new ObservationValue(v, properties));

    public static ObservationValueCollection ToObservationValueCollection(this IEnumerable<int> values, int startIndex = 0, ObservationProperties properties = ObservationProperties.None) => new(values.ToObservationValues(properties).ToArray(), startIndex);

    /// <summary>
    /// Creates an <see cref="ObservationValueCollection"/> from a value repeated several times.
    /// </summary>
    /// <param name="value">The value that is repeated</param>
    /// <param name="count">The number of repeated values</param>
    /// <param name="startIndex">The start index of the collection</param>
    /// <returns>A collection of values</returns>
    public static ObservationValueCollection CreateWithSingleValue(ObservationValue value, int count, int startIndex = 0) => new(Enumerable.Repeat(value, count).ToArray(), startIndex);

    public static ObservationValue Average(this ObservationValueCollection @this)
    {
        (ObservationValue sum, int count) = @this.SumAndCount();
        // Missing values are left out of both the sum and the count, so [2, missing, 4] averages
        // to 3. An empty or all-missing collection gives Missing. The flags of the counted values
        // carry over.
        return count <= 0 ? ObservationValue.Missing : sum / new ObservationValue(count);
    }

    public static (ObservationValue Sum, int Count) SumAndCount(this ObservationValueCollection @this)
    {
        var cAdder = new SumKahan();
        ObservationProperties properties = ObservationProperties.None;
        int count = 0;

        // Flags of missing values are not collected, so a missing forecast does not mark the sum.
        foreach (ObservationValue value in @this.Where(value => !value.IsMissing))
        {
            cAdder.Add(value.Value);
            properties |= value.Properties;
            count++;
        }

        return (new ObservationValue(cAdder.Sum, properties), count);
    }

    public static (ObservationValue value, int index) GetNearestValidValue(this ObservationValueCollection values, int index)
    {
        ObservationValue value = values[index];

        // Value is used from start or end if missing
        if (value.IsMissing)
        {
            // steps is the distance to the farther end: StartIndex 0, Count 5 and index 1 give
            // max(1, 3) = 3.
            int steps = Math.Max(index - values.StartIndex, (values.StartIndex + values.Count - 1) - index);

            // Right is probed before left at each distance, so the right side wins a tie. If
            // nothing is found, the result is a missing value with the original index.
            for (int step = 1; step <= steps; step++)
            {
                // Look to the right of index
                int j = index + step;
                value = values[j];
                if (!value.IsMissing)
                {
                    return (value, j);
                }

                // Look to the left of index
                j = index - step;
                value = values[j];
                if (!value.IsMissing)
                {
                    return (value, j);
                }
            }
        }

        return (value, index);
    }
}
