/*
 * Yields week tick indexes for a daily or weekly calendar, the only frequencies the constructor
 * accepts, and reports Weekly frequency either way. A weekly calendar with Step 1 gets every index
 * plus one beyond each end. A daily calendar strides from its January 1 index by Step times the
 * weekly count from GetObservationCountInOtherFrequency. Other weekly steps walk each year's week
 * ordinals 0 to 52 and restart at the next year's first week.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Charts.StepCollections
{
	public sealed class WeeklyStepIndexCollection : CalendarIndexCollection
	{
		private readonly SeriesCalendar m_calendar;

		public WeeklyStepIndexCollection(
			[NotNull] SeriesCalendar calendar,
			DataRange<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			double minorSampleWidth,
			double majorSampleWidth)
			: base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
		{
			switch (calendar.Frequency)
			{
			case SeriesCalendarFrequency.Daily:
			case SeriesCalendarFrequency.Weekly:
				break;

			default:
				throw new ArgumentOutOfRangeException("calendar", @"Expected frequency Daily or Weekly.");
			}

			m_calendar = calendar;
		}

		public override IEnumerator<int> GetEnumerator()
		{
			int rangeMinimum = this.Range.Minimum;
			int rangeMaximum = this.Range.Maximum;

			if (m_calendar.Frequency == SeriesCalendarFrequency.Weekly && this.Step == 1)
			{
				// A range of 10 to 12 yields 9, 10, 11, 12 and 13.
				int index = rangeMinimum - 1;

				while (index <= rangeMaximum + 1)
				{
					yield return index;
					index++;
				}
			}
			else if (m_calendar.Frequency == SeriesCalendarFrequency.Daily)
			{
				int weekCount = (int) m_calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Weekly, m_calendar.DayMask);
				DateTime time = m_calendar.GetTimeFromIndex(rangeMinimum);
				time = new DateTime(time.Year, 1, 1);
				DateTime endTime = m_calendar.GetTimeFromIndex(rangeMaximum);
				int index;
				m_calendar.GetIndexInTimeSpan(time, endTime, true, out index);

				// Skips whole strides until the index is within one stride below rangeMinimum.
				// With Step 2, a count of 5, a start of 0 and rangeMinimum 37, it stops at 30.
				while (index < rangeMinimum - this.Step * weekCount)
				{
					index += this.Step * weekCount;
				}

				while (index <= rangeMaximum + this.Step * weekCount)
				{
					yield return index;
					index += this.Step * weekCount;
				}
			}
			else
			{
				DateTime time = m_calendar.GetTimeFromIndex(rangeMinimum);
				int year = time.Year;
				DateTime startTime = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 0);
				DateTime endTime = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 52);
				int index, endIndex;
				m_calendar.GetIndexInTimeSpan(startTime, endTime, true, out index);
				m_calendar.GetIndexInTimeSpan(startTime, endTime, false, out endIndex);

				while (index < rangeMinimum - this.Step)
				{
					index += this.Step;
				}

				while (index <= rangeMaximum + this.Step)
				{
					// The yield break after the first index beyond rangeMaximum keeps a single
					// trailing tick.
					while (index <= endIndex && index <= rangeMaximum + this.Step)
					{
						yield return index;
						if (index > rangeMaximum)
						{
							yield break;
						}

						index += this.Step;
					}

					// Finds the next year whose week span gives both a first and a last index and
					// restarts the stride there. It also stops once endIndex exceeds rangeMaximum.
					do
					{
						year++;
						startTime = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 0);
						endTime = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 52);

						if (m_calendar.GetIndexInTimeSpan(startTime, endTime, true, out index) && m_calendar.GetIndexInTimeSpan(startTime, endTime, false, out endIndex))
							break;
					}
					while (endIndex <= rangeMaximum);
				}
			}
		}

		public override SeriesCalendarFrequency Frequency
		{
			get { return SeriesCalendarFrequency.Weekly; }
		}
	}
}
