/*
 * Carries the outcome of a sort as parallel arrays of sorted values and their labels. The
 * constructor rejects null arrays and arrays of unequal length, so that index i of each array
 * describes the same observation.
 */
namespace ZallaRen.Analytics.Analyses.Sort;

using ZallaRen.Common.Entities;
using System;

public sealed class SeriesObservationSortResult {
    public SeriesObservationSortResult(ObservationValue[] values, MetaAttributeCollection?[] labels) {
        ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));
        ArgumentNullExceptionEx.ThrowIfNull(labels, nameof(labels));

        if (values.Length != labels.Length) {
            throw new ArgumentException("values and labels must be of equal length.", nameof(values));
        }

        Values = values;
        Labels = labels;
    }

    public ObservationValue[] Values { get; }

    public MetaAttributeCollection?[] Labels { get; }
}
