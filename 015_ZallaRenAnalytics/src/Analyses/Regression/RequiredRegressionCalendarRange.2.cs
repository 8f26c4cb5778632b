/*
 * Accumulates the smallest start index and the largest end index over all observation ranges
 * registered with it. Both values stay null until the first registration.
 */
namespace ZallaRen.Analytics.Analyses.Regression;

public struct RequiredRegressionCalendarRange : IEquatable<RequiredRegressionCalendarRange>
{
    public int? StartIndex { get; private set; }

    public int? EndIndex { get; private set; }

    /// <summary>
    /// As a mutable struct, calling RegisterRange on a copy leaves the original unchanged.
    /// </summary>
    public void RegisterRange(ObservationValueCollection observations) =>  RegisterRange(observations.StartIndex, observations.Count);

    /// <summary>
    /// EndIndex is exclusive: registering (5, 3) gives 5 to 8, and a later (2, 10) widens it to 2
    /// to 12.
    /// </summary>
    public void RegisterRange(int startIndex, int count)
    {
        if (StartIndex is null || StartIndex.Value > startIndex)
        {
            StartIndex = startIndex;
        }

        var endIndex = startIndex + count;

        if (EndIndex is null || EndIndex.Value < endIndex)
        {
            EndIndex = endIndex;
        }
    }

    public static bool operator ==(RequiredRegressionCalendarRange left, RequiredRegressionCalendarRange right) => left.StartIndex == right.StartIndex && left.EndIndex == right.EndIndex;

    public static bool operator !=(RequiredRegressionCalendarRange left, RequiredRegressionCalendarRange right) => left.StartIndex != right.StartIndex || left.EndIndex != right.EndIndex;

    public bool Equals(RequiredRegressionCalendarRange other) => StartIndex == other.StartIndex && EndIndex == other.EndIndex;

    public override bool Equals(object? obj) => obj is RequiredRegressionCalendarRange range ? Equals(range) : false;

    /// <summary>
    /// Equal ranges have equal start and end indexes, so they hash alike.
    /// </summary>
    public override int GetHashCode() => StartIndex.GetHashCode() ^ EndIndex.GetHashCode();
}
