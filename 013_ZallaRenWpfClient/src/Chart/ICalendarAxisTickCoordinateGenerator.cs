using System.Collections.Generic;

namespace ZallaRen.WpfClient.Chart
{
	/// <summary>
	/// Calculates the positions of major and minor time axis ticks and stores
	/// these values internally for future use.
	/// </summary>
	public interface ICalendarAxisTickCoordinateGenerator
	{
		/// <summary>
		/// Populated by the generator's own calculation and then reused on later reads.
		/// </summary>
		IEnumerable<CalendarAxisLabelCoordinate> MajorLabels { get; }
		IEnumerable<CalendarAxisLabelCoordinate> MinorLabels { get; }
		IEnumerable<CalendarAxisTickCoordinate> Ticks { get; }

		/// <summary>
		/// True when the generated labels would collide.
		/// </summary>
		bool LabelsOverlap { get; }
	}
}
