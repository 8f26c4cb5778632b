using System.Collections.Generic;
using JetBrains.Annotations;

namespace ZallaRen.Common.Charts
{
	/// <summary>
	/// This interface is used to get axis coordinates relative to the chart plot area when the
	/// chart only has calendars. These chart runs only use indexes, so a coordinate generator
	/// is meant to map indexes to coordinates.
	/// </summary>
	public interface ICalendarAxisTickCoordinateGenerator
	{
		/// <summary>
		/// Neither label sequence may be null; they may be empty.
		/// </summary>
		[NotNull]
		IEnumerable<CalendarAxisLabelCoordinate> MajorLabels { get; }

		[NotNull]
		IEnumerable<CalendarAxisLabelCoordinate> MinorLabels { get; }

		[NotNull]
		[ItemNotNull]
		IReadOnlyList<CalendarAxisTickCoordinate> Ticks { get; }

		/// <summary>
		/// True when the labels would overlap when drawn.
		/// </summary>
		bool LabelsOverlap { get; }
	}
}
