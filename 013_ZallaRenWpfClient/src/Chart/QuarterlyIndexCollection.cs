namespace ZallaRen.WpfClient.Chart
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ZallaRen.DataSeries;
	using ZallaRen.WpfClient.ChartCommon;

	/// <summary>
	/// Covers all index collections which have a quarter as their main horizontal axis distance.
	/// </summary>
	public sealed class QuarterlyIndexCollection : CalendarIndexCollection
	{
		#region Fields

		private readonly SeriesCalendar m_calendar;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="QuarterlyIndexCollection" /> class.
		/// </summary>
		/// <param name="calendar">The calendar to use for describing the collection.</param>
		/// <param name="range">The the range of observation indices to enumerate.</param>
		/// <param name="step">The step length between observations in the generic sense: normally
		/// number of observations, but e.g. days in the weekly stepping.</param>
		/// <param name="labelMode">The label mode: minor labels, or major labels centered between
		/// tick marks, or major labels at tick marks.</param>
		/// <param name="minorSampleWidth">Estimated rendered width of a minor label, in device-independent units.</param>
		/// <param name="majorSampleWidth">Estimated rendered width of a major label, in device-independent units.</param>
		public QuarterlyIndexCollection(
			SeriesCalendar calendar,
			Range<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			double minorSampleWidth,
			double majorSampleWidth)
			: base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
		{
			SeriesCalendarFrequency f = calendar.Frequency;
			if (f != SeriesCalendarFrequency.Daily 
				&& f != SeriesCalendarFrequency.Weekly 
				&& f != SeriesCalendarFrequency.Monthly 
				&& f != SeriesCalendarFrequency.BiMonthly 
				&& f != SeriesCalendarFrequency.Quarterly)
			{
				throw new ArgumentOutOfRangeException(nameof(calendar), "Expected frequency Daily, Weekly, Monthly, BiMonthly, Quarterly.");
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

			if (m_calendar.Frequency == SeriesCalendarFrequency.Quarterly && this.Step == 1)
			{
				for (int index = startIndex - 1; index <= lastIndex + 1; index++)
				{
					yield return index;
				}
			}
			else
			{
				var startTime = m_calendar.GetTimeFromIndex(startIndex);
				// Snaps the start to the first day of its calendar quarter, so steps line up with
				// quarter boundaries.
				switch (startTime.Month)
				{
					case 1:
					case 2:
					case 3:
						startTime = new DateTime(startTime.Year, 1, 1);
						break;

					case 4:
					case 5:
					case 6:
						startTime = new DateTime(startTime.Year, 4, 1);
						break;

					case 7:
					case 8:
					case 9:
						startTime = new DateTime(startTime.Year, 7, 1);
						break;

					case 10:
					case 11:
					case 12:
						startTime = new DateTime(startTime.Year, 10, 1);
						break;
				}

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

					startTime = Increment(startTime, this.Step);
				}

				// go a little back so the boundary matches the step lengths
				startTime = Increment(startTime, -this.Step);

				// Skips empty quarters so the first index returned belongs to an observation.
				while (startTime <= endTime && m_calendar.GetIndexInTimeSpan(startTime, Increment(startTime, this.Step), true, out returnedIndex) == false)
				{
					startTime = Increment(startTime, this.Step);
				}

				// The last index is returned even when the lookup fails, as long as the out value
				// equals it.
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

		private static DateTime Increment(DateTime date, int step)
		{
			// A step counts quarters, so step 2 moves the date six months.
			return date.AddMonths(step * 3);
		}

		#endregion Methods
	}
}
