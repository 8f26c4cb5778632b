using System;
using System.Diagnostics;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Regression
{
    /// <summary>
    /// <para>
    /// Stores the start and end row indexes of a required calendar range.
    /// </para>
    /// <para>
    /// The end index is exclusive. So the range [0, 10) includes the calendar indexes 0 to 9.
    /// </para>
    /// </summary>
    [DebuggerDisplay("RequiredRegressionCalendarRange({StartIndex} - {EndIndex})")]
    public struct RequiredRegressionCalendarRange : IEquatable<RequiredRegressionCalendarRange>
    {
        /// <summary>
        /// The row index of the calendar from where this range starts.
        /// </summary>
        public int? StartIndex { get; private set; }

        /// <summary>
        /// The row index of the calendar that is just after the end of this range.
        /// </summary>
        public int? EndIndex { get; private set; }

        /// <summary>
        /// Widens the range to cover every row the observations occupy, from their StartIndex for
        /// Count rows.
        /// </summary>
        public void RegisterRange(ObservationValueCollection observations)
            => this.RegisterRange(observations.StartIndex, observations.Count);

        /// <summary>
        /// Grows the range to the union of all registered spans and never shrinks it. A default
        /// instance has both bounds null, so the first call sets both. For example, [5, 10) after
        /// RegisterRange(2, 3) becomes [2, 10), and after RegisterRange(8, 6) becomes [2, 14). This
        /// is a mutable struct, so calling it on a copy leaves the original unchanged.
        /// </summary>
        public void RegisterRange(int startIndex, int count)
        {
            if (this.StartIndex is null || this.StartIndex > startIndex)
                this.StartIndex = startIndex;
            // The end is exclusive, so a count of 0 gives an end equal to startIndex.
            var outsideEndIndex = startIndex + count;
            if (this.EndIndex is null || this.EndIndex < outsideEndIndex)
                this.EndIndex = outsideEndIndex;
        }

        /// <summary>Indicates whether two <see cref="RequiredRegressionCalendarRange"/> instances are equal.</summary>
        /// <param name="left">A <see cref="RequiredRegressionCalendarRange"/> instance.</param>
        /// <param name="right">A <see cref="RequiredRegressionCalendarRange"/> instance.</param>
        /// <returns>True if the instances are equal; otherwise, false.</returns>
        public static bool operator ==(RequiredRegressionCalendarRange left, RequiredRegressionCalendarRange right)
            => left.StartIndex == right.StartIndex && left.EndIndex == right.EndIndex;

        /// <summary>Indicates whether two <see cref="RequiredRegressionCalendarRange"/> instances are unequal.</summary>
        /// <param name="left">A <see cref="RequiredRegressionCalendarRange"/> instance.</param>
        /// <param name="right">A <see cref="RequiredRegressionCalendarRange"/> instance.</param>
        /// <returns>True if the instances are unequal; otherwise, false.</returns>
        public static bool operator !=(RequiredRegressionCalendarRange left, RequiredRegressionCalendarRange right)
            => left.StartIndex != right.StartIndex || left.EndIndex != right.EndIndex;

        /// <inheritdoc />
        public bool Equals(RequiredRegressionCalendarRange other)
            => this.StartIndex == other.StartIndex && this.EndIndex == other.EndIndex;

        /// <inheritdoc />
        public override bool Equals(object? obj)
            => obj is RequiredRegressionCalendarRange v && this.Equals(v);

        /// <inheritdoc />
        public override int GetHashCode()
            => this.StartIndex.GetHashCode() ^ this.EndIndex.GetHashCode();
    }
}
