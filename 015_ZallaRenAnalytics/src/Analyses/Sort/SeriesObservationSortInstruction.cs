/*
 * Links the key a value is sorted by with the value and label that move to the sorted position, so
 * that one series can be ordered by another series' values. It is immutable and uses member-wise
 * equality, in which a null Label equals only another null Label.
 */
namespace ZallaRen.Analytics.Analyses.Sort;

using ZallaRen.Common.Entities;
using System;
using System.Diagnostics.CodeAnalysis;

public readonly struct SeriesObservationSortInstruction : IEquatable<SeriesObservationSortInstruction> {
    public SeriesObservationSortInstruction(ObservationValue sourceValue, ObservationValue targetValue, MetaAttributeCollection label) {
        SourceValue = sourceValue;
        TargetValue = targetValue;
        Label = label;
    }

    /// <summary>
    /// Depends only on the sort key, so the target value may be present or missing either way.
    /// </summary>
    public bool IsMissing => SourceValue.IsMissing;

    public ObservationValue SourceValue { get; }

    public ObservationValue TargetValue { get; }

    [SuppressMessage("Design", "CA1720:Identifiers should not contain type names")]
    public MetaAttributeCollection? Label { get; }

    public bool Equals(SeriesObservationSortInstruction other) =>
        SourceValue.Equals(other.SourceValue) &&
        TargetValue.Equals(other.TargetValue) &&
        Equals(Label, other.Label);

    public override bool Equals(object? obj) {
        if (obj is SeriesObservationSortInstruction instruction) {
            return Equals(instruction);
        }
        return false;
    }

    public static bool operator ==(SeriesObservationSortInstruction left, SeriesObservationSortInstruction right) => left.Equals(right);

    public static bool operator !=(SeriesObservationSortInstruction left, SeriesObservationSortInstruction right) => !left.Equals(right);

    /// <summary>
    /// Equal instructions hash alike, since each of the three parts hashes through its own
    /// GetHashCode.
    /// </summary>
    public override int GetHashCode() => 27 * SourceValue.GetHashCode() + TargetValue.GetHashCode() + (Label?.GetHashCode() ?? 0);
}
