using System;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// The time span that a slice was cut from: a single point (a fixed period or a custom point in
    /// time), or a period closed at its start, at its end or at both.
    /// </summary>
    public sealed class TimePeriod
    {
        private TimePeriod(DateTime? start, DateTime? end)
        {
            Start = start;
            End = end;
        }

        /// <summary>Null when the period is open at its start.</summary>
        public DateTime? Start { get; }

        /// <summary>Null when the period is open at its end.</summary>
        public DateTime? End { get; }

        public static TimePeriod CreateSinglePoint(DateTime time) => new TimePeriod(time, time);

        public static TimePeriod CreateClosedStartPeriod(DateTime start) => new TimePeriod(start, null);

        public static TimePeriod CreateClosedEndPeriod(DateTime end) => new TimePeriod(null, end);

        public static TimePeriod CreateClosedPeriod(DateTime start, DateTime end) => new TimePeriod(start, end);
    }

    /// <summary>
    /// How a slice is rebased: multiplicatively (<see cref="Rebase"/>) or additively so that its
    /// first valid value equals <see cref="RebaseStartValue"/>.
    /// </summary>
    public readonly record struct RebaseOptions(bool Rebase, bool AdditiveRebase, double RebaseStartValue);
}
