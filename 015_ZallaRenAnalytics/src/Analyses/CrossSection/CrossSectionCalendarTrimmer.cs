using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.CrossSection
{
	/// <summary>
	/// Trims a calendar to the range where all included series have values.
	/// </summary>
	public static class CrossSectionCalendarTrimmer
	{
		/// <summary>
		/// Trims leading and trailing positions of the calendar where any of the included series has a missing value.
		/// </summary>
		/// <param name="calendar">The calendar to trim.</param>
		/// <param name="includedSeriesList">The series to inspect.</param>
		/// <param name="startIndexLimit">The index beyond which the start is not trimmed.</param>
		/// <param name="endIndexLimit">The index before which the end is not trimmed.</param>
		public static SeriesCalendar TrimCalendar(SeriesCalendar calendar, IEnumerable<Series> includedSeriesList, int startIndexLimit, int endIndexLimit)
		{
			// Relative offsets are counted from the calendar's own start, so a calendar that is
			// already trimmed is trimmed further rather than reset.
			int originalStartIndex = calendar.StartIndex;
			int startIndex = 0;
			List<ObservationValueCollection> seriesValues = includedSeriesList.Select(a => a.Observations).ToList();

			for (int i = originalStartIndex; i < originalStartIndex + calendar.Count; i++)
			{
				var inspectIndex = i;
				// Stops at the limit even if values are still missing, so the start is never moved
				// past startIndexLimit.
				if (i >= startIndexLimit || !seriesValues.Select(values => values[inspectIndex]).Any(value => value.IsMissing))
				{
					// found first valid value
					break;
				}

				++startIndex;
			}

			int endIndex = 0;
			// The end loop compares i against this shifted limit but reads values at i +
			// originalStartIndex, so the limit is expressed relative to the calendar start.
			int endIndexLimitLocal = endIndexLimit - originalStartIndex;
			for (int i = calendar.Count - 1; i >= 0; i--)
			{
				{
					var inspectIndex = i;
					if (i < endIndexLimitLocal || !seriesValues.Select(values => values[inspectIndex + originalStartIndex]).Any(value => value.IsMissing))
					{
						break;
					}
				}

				--endIndex;
			}

			// Returns the same instance when nothing was trimmed, so callers can compare by
			// reference to detect a change.
			if (startIndex > 0 || endIndex < 0)
			{
				// startIndex is a positive count of leading positions dropped and endIndex a
				// negative count of trailing positions dropped.
				return new SeriesCalendar(calendar, startIndex, endIndex);
			}

			return calendar;
		}
	}
}
