/*
 * Reorders a series' values together with their labels and returns them as parallel arrays. One
 * overload sorts value/label pairs by the value itself. The other sorts instructions by
 * SourceValue but emits TargetValue and Label. Both follow the same flow: None keeps the input
 * order, Ascending uses the default ordering of ObservationValue, and Descending uses the nested
 * comparer.
 */
namespace ZallaRen.Analytics.Analyses.Sort;

using ZallaRen.AnalyticsProperties.Analyses.Sort;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

public static class SeriesObservationValueSorter {
    /// <summary>
    /// Both output arrays are as long as source, so an empty source gives two empty arrays in every
    /// direction.
    /// </summary>
    public static SeriesObservationSortResult Sort(Pair<ObservationValue, MetaAttributeCollection?>[] source, SortDirection direction) {
        ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));

        var values = new ObservationValue[source.Length];
        var labels = new MetaAttributeCollection[source.Length];

        Pair<ObservationValue, MetaAttributeCollection>[] result;
        switch (direction) {
            // There is no reordering here: items are unpacked in input order and returned early,
            // which skips the shared copy loop below.
            case SortDirection.None: {
                for (var i = 0; i < source.Length; i++) {
                    var pair = source[i];
                    values[i] = pair.First;
                    labels[i] = pair.Second;
                }

                return new SeriesObservationSortResult(values, labels);
            }
            case SortDirection.Ascending: {
                // LINQ ordering is stable, so equal values keep their input order in both
                // directions.
                result = source.OrderBy(value => value.First).ToArray();
                break;
            }
            case SortDirection.Descending: {
                result = source.OrderByDescending(value => value.First, new DescendingComparer()).ToArray();
                break;
            }

            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, "Unknown value for direction");
        }

        for (var i = 0; i < source.Length; i++) {
            var pair = result[i];
            values[i] = pair.First;
            labels[i] = pair.Second;
        }

        return new SeriesObservationSortResult(values, labels);
    }

    /// <summary>
    /// This works like the pair overload, but the key is SourceValue while the output carries
    /// TargetValue and Label. For example, sources 3, 1, 2 with targets a, b, c sorted ascending
    /// give b, c, a.
    /// </summary>
    public static SeriesObservationSortResult Sort(SeriesObservationSortInstruction[] source, SortDirection direction) {
        ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));

        var values = new ObservationValue[source.Length];
        var labels = new MetaAttributeCollection[source.Length];

        SeriesObservationSortInstruction[] result;
        switch (direction) {
            case SortDirection.None: {
                for (var i = 0; i < source.Length; i++) {
                    var instruction = source[i];
                    values[i] = instruction.TargetValue;
                    labels[i] = instruction.Label!;
                }

                return new SeriesObservationSortResult(values, labels);
            }
            case SortDirection.Ascending: {
                result = source.OrderBy(value => value.SourceValue).ToArray();
                break;
            }
            case SortDirection.Descending: {
                result = source.OrderByDescending(value => value.SourceValue, new DescendingComparer()).ToArray();
                break;
            }

            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, "Unknown value for direction");
        }

        for (var i = 0; i < source.Length; i++) {
            var instruction = result[i];
            values[i] = instruction.TargetValue;
            labels[i] = instruction.Label!;
        }

        return new SeriesObservationSortResult(values, labels);
    }

    private sealed class DescendingComparer : IComparer<ObservationValue> {
        /// <summary>
        /// A missing value counts as greater than any present value, so OrderByDescending places
        /// missing values first. Present values are compared with &lt;, and any value that is
        /// neither equal nor less counts as greater.
        /// </summary>
        public int Compare(ObservationValue x, ObservationValue y) {
            if (x == y) {
                return 0;
            }

            if (x.IsMissing) {
                return 1;
            }

            if (y.IsMissing) {
                return -1;
            }

            if (x < y) {
                return -1;
            }

            return 1;
        }
    }
}
