namespace ZallaRen.WpfClient.Chart
{
	using System;
	using System.Collections.Generic;
	using ZallaRen.DataSeries;
	using ZallaRen.WpfClient.ChartCommon;

	/// <summary>
	/// An enumerable collection of important observation indices in a series' calendar
	/// that has a <see cref="SeriesCalendarFrequency.Daily"/> frequency.
	/// </summary>
	public sealed class DailyStepIndexCollection : CalendarIndexCollection
	{
		#region Fields

		private readonly SeriesCalendar m_calendar;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DailyStepIndexCollection" /> class.
		/// </summary>
		/// <param name="calendar">The calendar to use for describing the collection.</param>
		/// <param name="range">The the range of observation indices to enumerate.</param>
		/// <param name="step">The step length between observations in the generic sense: normally
		/// number of observations, but e.g. days in the weekly stepping.</param>
		/// <param name="labelMode">The label mode: minor labels, or major labels centered between
		/// tick marks, or major labels at tick marks.</param>
		/// <param name="minorSampleWidth">Estimated rendered width of a minor label, in device-independent units.</param>
		/// <param name="majorSampleWidth">Estimated rendered width of a major label, in device-independent units.</param>
		public DailyStepIndexCollection(
			SeriesCalendar calendar,
			Range<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			double minorSampleWidth,
			double majorSampleWidth)
			: base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
		{
			// The month-splitting below assumes one observation per calendar day in the daily
			// calendar.
			if (calendar.Frequency != SeriesCalendarFrequency.Daily)
			{
				throw new ArgumentOutOfRangeException(nameof(calendar), calendar, "Expected frequency Daily.");
			}

			// Step here is a mode rather than a distance: 1 is every observation, 2 is four ticks
			// per month and 3 is two ticks per month.
			if (step < 1 || step > 3)
			{
				throw new ArgumentOutOfRangeException(nameof(step), step, "Must be between one and three.");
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
			int rangeMinimum = this.Range.Minimum;
			int rangeMaximum = this.Range.Maximum;

			if (this.Step == 1)
			{
				// One extra index on each side gives the first and last intervals a neighbour, so
				// labels centred between ticks at the edges get a width.
				for (int index = rangeMinimum - 1; index <= rangeMaximum + 1; index++)
				{
					yield return index;
				}
			}
			else if (this.Step == 2)
			{
				var startTime = m_calendar.GetTimeFromIndex(rangeMinimum);
				var monthStart = new DateTime(startTime.Year, startTime.Month, 1);
				while (true)
				{
					var monthEndExclusive = monthStart.AddMonths(1);
					var monthEndInclusive = monthEndExclusive.AddDays(-1);
					int firstObservationInMonth;
					m_calendar.GetIndexInTimeSpan(monthStart, monthEndInclusive, true, out firstObservationInMonth);
					int lastObservationInMonth;
					m_calendar.GetIndexInTimeSpan(monthStart, monthEndInclusive, false, out lastObservationInMonth);
					// The month's observation count is split into four equal parts, rounding down;
					// a month of 22 observations gives a step of 5, so ticks land at offsets 0, 5,
					// 10 and 15.
					int realStep = ((lastObservationInMonth - firstObservationInMonth) + 1) / 4;

					// The range is widened by one real step so a tick just outside each edge is
					// still returned.
					int realMinimum = rangeMinimum - realStep, realMaximum = rangeMaximum + realStep;
					for (int quarterIndex = 0; quarterIndex < 4; quarterIndex++)
					{
						var index = firstObservationInMonth + (realStep * quarterIndex);
						if (index < realMinimum)
						{
							continue;
						}

						if (index > realMaximum)
						{
							break;
						}

						yield return index;
					}

					// The loop ends with the first month that reaches past the range, which
					// already holds the tick after the last visible one.
					if (lastObservationInMonth > rangeMaximum)
					{
						break;
					}

					monthStart = monthEndExclusive;
				}
			}
			else
			{
				var startTime = m_calendar.GetTimeFromIndex(rangeMinimum);
				var monthStart = new DateTime(startTime.Year, startTime.Month, 1);
				while (true)
				{
					var monthEndExclusive = monthStart.AddMonths(1);
					var monthEndInclusive = monthEndExclusive.AddDays(-1);
					int firstObservationInMonth;
					m_calendar.GetIndexInTimeSpan(monthStart, monthEndInclusive, true, out firstObservationInMonth);
					int lastObservationInMonth;
					m_calendar.GetIndexInTimeSpan(monthStart, monthEndInclusive, false, out lastObservationInMonth);
					// Same as above but in halves; 22 observations give a step of 11 and ticks at
					// offsets 0 and 11.
					int realStep = ((lastObservationInMonth - firstObservationInMonth) + 1) / 2;

					int realMinimum = rangeMinimum - realStep, realMaximum = rangeMaximum + realStep;
					for (int monthQuarter = 0; monthQuarter < 2; monthQuarter++)
					{
						var index = firstObservationInMonth + (realStep * monthQuarter);
						if (index < realMinimum)
						{
							continue;
						}

						if (index > realMaximum)
						{
							break;
						}

						yield return index;
					}

					if (lastObservationInMonth > rangeMaximum)
					{
						break;
					}

					monthStart = monthEndExclusive;
				}
			}
		}

		#endregion Methods
	}
}
