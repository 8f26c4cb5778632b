namespace ZallaRen.WpfClient.Chart
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ZallaRen.DataSeries;
	using ZallaRen.WpfClient.ChartCommon;

	/// <summary>
	/// An enumerable collection of important observation indices in a series' calendar
	/// that has a <see cref="SeriesCalendarFrequency.Weekly"/> frequency.
	/// </summary>
	public sealed class WeeklyStepIndexCollection : CalendarIndexCollection
	{
		#region Fields

		private readonly SeriesCalendar m_calendar;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WeeklyStepIndexCollection" /> class.
		/// </summary>
		/// <param name="calendar">The calendar to use for describing the collection.</param>
		/// <param name="range">The the range of observation indices to enumerate.</param>
		/// <param name="step">The step length between observations in the generic sense: normally
		/// number of observations, but e.g. days in the weekly stepping.</param>
		/// <param name="labelMode">The label mode: minor labels, or major labels centered between
		/// tick marks, or major labels at tick marks.</param>
		/// <param name="minorSampleWidth">Estimated rendered width of a minor label, in device-independent units.</param>
		/// <param name="majorSampleWidth">Estimated rendered width of a major label, in device-independent units.</param>
		public WeeklyStepIndexCollection(
			SeriesCalendar calendar,
			Range<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			Double minorSampleWidth,
			Double majorSampleWidth)
			: base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
		{
			SeriesCalendarFrequency f = calendar.Frequency;
			if (f != SeriesCalendarFrequency.Daily && f != SeriesCalendarFrequency.Weekly)
			{
				throw new ArgumentOutOfRangeException(nameof(calendar), "Expected frequency Daily or Weekly.");
			}

			m_calendar = calendar;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Returns an enumerator that iterates through the collection of allowed indices.
		/// </summary>
		/// <returns>
		/// An IEnumerator(int) that can be used to iterate through the collection.
		/// </returns>
		/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created.</exception>
		/// <seealso cref="System.Collections.Generic.IEnumerable{Int32}"/>
		public override IEnumerator<int> GetEnumerator()
		{
			var startIndex = this.Range.Minimum;
			var lastIndex = this.Range.Maximum;

			if (m_calendar.Frequency == SeriesCalendarFrequency.Weekly && this.Step == 1)
			{
				for (int index = startIndex - 1; index <= lastIndex + 1; index++)
				{
					yield return index;
				}
			}
			else
			{
				int startIndexInSameYear;

				if (m_calendar.Frequency == SeriesCalendarFrequency.Daily)
				{
					// Step counts weeks, turned into observations with the number of shown days
					// per week from the day mask.
					int shownObservationsPerYear = (int)m_calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Weekly, m_calendar.DayMask);
					var startTime = m_calendar.GetTimeFromIndex(startIndex);
					startTime = new DateTime(startTime.Year, 1, 1);
					var lastTime = m_calendar.GetTimeFromIndex(lastIndex);
					m_calendar.GetIndexInTimeSpan(startTime, lastTime, true, out startIndexInSameYear);

					// Moves forward in whole week-steps from the year's first observation until it
					// comes within one step of the range start.
					while (startIndexInSameYear < startIndex - (Step * shownObservationsPerYear))
					{
						startIndexInSameYear += Step * shownObservationsPerYear;
					}

					// Enumeration runs one step past the range end so the last interval has a
					// closing tick.
					while (startIndexInSameYear <= lastIndex + (Step * shownObservationsPerYear))
					{
						yield return startIndexInSameYear;
						startIndexInSameYear += Step * shownObservationsPerYear;
					}
				}
				else
				{
					var startTime = m_calendar.GetTimeFromIndex(startIndex);
					int year = startTime.Year;
					var startDate = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 0);
					// Ordinals 0 to 52 span a year of weekly observations; the first and last
					// found anchor each year's steps.
					var endTime = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 52);
					m_calendar.GetIndexInTimeSpan(startDate, endTime, true, out startIndexInSameYear);
					int endIndexInSameYear;
					m_calendar.GetIndexInTimeSpan(startDate, endTime, false, out endIndexInSameYear);
					while (startIndexInSameYear < startIndex - this.Step)
					{
						startIndexInSameYear += this.Step;
					}

					while (startIndexInSameYear <= lastIndex + this.Step)
					{
						// Stops at the year end so each new year restarts its steps at its own
						// first week.
						while (startIndexInSameYear <= endIndexInSameYear && startIndexInSameYear <= lastIndex + this.Step)
						{
							yield return startIndexInSameYear;
							if (startIndexInSameYear > lastIndex)
							{
								yield break;
							}

							startIndexInSameYear += this.Step;
						}

						do
						{
							year++;
							startDate = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 0);
							endTime = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 52);
							// Years without observations in both directions are skipped; the loop
							// also ends once the year's last index passes the range end.
							if (m_calendar.GetIndexInTimeSpan(startDate, endTime, true, out startIndexInSameYear) &&
								m_calendar.GetIndexInTimeSpan(startDate, endTime, false, out endIndexInSameYear))
							{
								break;
							}
						}
						while (endIndexInSameYear <= lastIndex);
					}
				}
			}
		}

		#endregion Methods
	}
}
