namespace ZallaRen.WpfClient.Chart
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ZallaRen.DataSeries;
	using ZallaRen.WpfClient.ChartCommon;

	/// <summary>
	/// Covers all index collections which have a month as their main horizontal axis distance.
	/// </summary>
	public sealed class MonthlyIndexCollection : CalendarIndexCollection
	{
		#region Fields

		private readonly SeriesCalendar m_calendar;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MonthlyIndexCollection" /> class.
		/// </summary>
		/// <param name="calendar">The calendar to use for describing the collection.</param>
		/// <param name="range">The the range of observation indices to enumerate.</param>
		/// <param name="step">The step length between observations in the generic sense: normally
		/// number of observations, but e.g. days in the weekly stepping.</param>
		/// <param name="labelMode">The label mode: minor labels, or major labels centered between
		/// tick marks, or major labels at tick marks.</param>
		/// <param name="minorSampleWidth">Estimated rendered width of a minor label, in device-independent units.</param>
		/// <param name="majorSampleWidth">Estimated rendered width of a major label, in device-independent units.</param>
		public MonthlyIndexCollection(
			SeriesCalendar calendar,
			Range<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			double minorSampleWidth,
			double majorSampleWidth)
			: base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
		{
			SeriesCalendarFrequency f = calendar.Frequency;
			// The calendar must be at most monthly, because the steps below count whole months.
			if (f != SeriesCalendarFrequency.Daily && f != SeriesCalendarFrequency.Weekly && f != SeriesCalendarFrequency.Monthly)
			{
				throw new ArgumentOutOfRangeException(nameof(calendar), "Expected frequency Daily, Weekly or Monthly.");
			}

			ArgumentOutOfRangeExceptionEx.ThrowIfLessThan(step, 1, nameof(step));

			m_calendar = calendar;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>An IEnumerator(int) that can be used to iterate through the collection.</returns>
		/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created.</exception>
		/// <seealso cref="CalendarIndexCollection.GetEnumerator"/>
		public override IEnumerator<int> GetEnumerator()
		{
			var startIndex = this.Range.Minimum;
			var lastIndex = this.Range.Maximum;

			if (m_calendar.Frequency == SeriesCalendarFrequency.Monthly && this.Step == 1)
			{
				// A monthly calendar with step 1 ticks every observation, padded by one index on
				// each side.
				for (int index = startIndex - 1; index <= lastIndex + 1; index++)
				{
					yield return index;
				}
			}
			else
			{
				var startTime = m_calendar.GetTimeFromIndex(startIndex);
				// Start at January so tick months line up with the year; with step 3, ticks fall
				// on January, April, July and October.
				startTime = new DateTime(startTime.Year, 1, 1);

				var endTime = m_calendar.GetTimeFromIndex(lastIndex);
				int returnedIndex;

				// skip forward until first point gets returned
				while (startTime <= endTime)
				{
					if (!m_calendar.GetIndexInTimeSpan(startTime, endTime, true, out returnedIndex))
					{
						break;
					}

					if (returnedIndex >= startIndex)
					{
						break;
					}

					// Steps jump whole multiples of Step months from January, which keeps the
					// alignment.
					startTime = Increment(startTime, this.Step);
				}

				// go a little back so the boundary matches the step lengths
				startTime = Increment(startTime, -this.Step);

				// Skips month windows that hold no observation, so the first index returned is a
				// real one.
				while (startTime <= endTime && m_calendar.GetIndexInTimeSpan(startTime, Increment(startTime, this.Step), true, out returnedIndex) == false)
				{
					startTime = Increment(startTime, this.Step);
				}

				// Also keeps going when the lookup fails but the out value equals the last index,
				// so the final observation is still returned.
				while (startTime <= endTime &&
					(m_calendar.GetIndexInTimeSpan(startTime, endTime, true, out returnedIndex) || returnedIndex == lastIndex))
				{
					yield return returnedIndex;
					startTime = Increment(startTime, this.Step);
				}

				// send the next value, it will be used to calculate the width of the last step.
				m_calendar.GetIndexInTimeSpan(startTime, DateTime.MaxValue, true, out returnedIndex);
				yield return returnedIndex;
			}
		}

		private static DateTime Increment(DateTime startDate, int step)
		{
			return startDate.AddMonths(step);
		}

		#endregion Methods
	}
}
