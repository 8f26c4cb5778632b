/*
 * Yields tick indexes Step apart across the requested range clipped to the calendar's valid
 * indexes, with one extra tick at each end when it stays inside that range. For non-annual
 * calendars with Step other than 1, the first tick is realigned from the start of the first year.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Charts.StepCollections
{
	public sealed class StepIndexCollection : CalendarIndexCollection
	{
		private readonly SeriesCalendar m_calendar;

		public StepIndexCollection(
			[NotNull] SeriesCalendar calendar,
			DataRange<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			double minorSampleWidth,
			double majorSampleWidth)
			: base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
		{
			m_calendar = calendar;
		}

		public override IEnumerator<int> GetEnumerator()
		{
			int rangeMinimum = Math.Max(this.Range.Minimum, m_calendar.ValidIndexRange.Item1);
			int rangeMaximum = Math.Min(this.Range.Maximum, m_calendar.ValidIndexRange.Item2);
			int actualRangeMinimum = rangeMinimum;

			if (m_calendar.Frequency != SeriesCalendarFrequency.Annual && this.Step != 1)
			{
				// Adjust actual range minimum so it falls on a year boundary, to make the
				// ticks pretty.
				DateTime time = m_calendar.GetTimeFromIndex(rangeMinimum);
				time = new DateTime(time.Year, 1, 1);
				DateTime endTime = m_calendar.GetTimeFromIndex(rangeMaximum);
				// Walks from the index found for January 1 in Step increments, looking each index
				// up again, until it reaches rangeMinimum. Starting at 0 with Step 3 and
				// rangeMinimum 7, it passes 0, 3 and 6 and stops at 9.
				while (time <= endTime
						&& m_calendar.GetIndexInTimeSpan(time, endTime, true, out actualRangeMinimum)
						&& actualRangeMinimum < rangeMinimum)
				{
					actualRangeMinimum += this.Step;
					time = m_calendar.GetTimeFromIndex(actualRangeMinimum);
				}
			}

			int start = actualRangeMinimum - this.Step;
			// An extra leading tick that would land at or below the first valid index is dropped;
			// the trailing one is treated the same way at the top.
			if (start <= m_calendar.ValidIndexRange.Item1) start = actualRangeMinimum;

			int end = rangeMaximum + this.Step;
			if (end >= m_calendar.ValidIndexRange.Item2) end = rangeMaximum;

			for (int i = start; i <= end; i += this.Step)
			{
				yield return i;
			}
		}

		public override SeriesCalendarFrequency Frequency
		{
			get { return m_calendar.Frequency; }
		}
	}
}
