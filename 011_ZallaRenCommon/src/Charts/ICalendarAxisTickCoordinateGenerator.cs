using System.Collections.Generic;

namespace ZallaRen.Common.Charts
{
    /// <summary>
    /// A class that can generate tick and label coordinates for a calendar axis for a set of series.
    /// </summary>
    public interface ICalendarAxisTickCoordinateGenerator
    {
        /// <summary>
        /// Creates the set of major label coordinates.
        /// </summary>
        /// <returns>The computed coordinates</returns>
        IEnumerable<CalendarAxisLabelCoordinate> MajorLabels { get; }

        /// <summary>
        /// Creates the set of minor label coordinates.
        /// </summary>
        /// <returns>The computed coordinates</returns>
        IEnumerable<CalendarAxisLabelCoordinate> MinorLabels { get; }

        /// <summary>
        /// Creates the full set of axis tick coordinates.
        /// </summary>
        /// <returns>The computed coordinates</returns>
        IReadOnlyList<CalendarAxisTickCoordinate> Ticks { get; }

        /// <summary>
        /// Gets a value indicating whether the labels overlapped.
        /// </summary>
        /// <returns><see langword="true"/> if two or more labels overlapped, otherwise <see langword="false"/>.</returns>
        bool LabelsOverlap { get; }
    }
}
