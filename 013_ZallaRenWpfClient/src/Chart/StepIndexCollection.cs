namespace ZallaRen.WpfClient.Chart
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ZallaRen.DataSeries;
	using ZallaRen.WpfClient.ChartCommon;

	/// <summary>
	/// An enumerable collection of observation indices with a per-observation step.
	/// </summary>
	public sealed class StepIndexCollection : CalendarIndexCollection
	{
		#region Fields

		private readonly SeriesCalendar m_calendar;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="StepIndexCollection" /> class.
		/// </summary>
		/// <param name="calendar">The calendar to use for describing the collection.</param>
		/// <param name="range">The the range of observation indices to enumerate.</param>
		/// <param name="step">The step length between observations in the generic sense: normally
		/// number of observations, but e.g. days in the weekly stepping.</param>
		/// <param name="labelMode">The label mode: minor labels, or major labels centered between
		/// tick marks, or major labels at tick marks.</param>
		/// <param name="minorSampleWidth">Estimated rendered width of a minor label, in device-independent units.</param>
		/// <param name="majorSampleWidth">Estimated rendered width of a major label, in device-independent units.</param>
		public StepIndexCollection(
			SeriesCalendar calendar,
			Range<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			Double minorSampleWidth,
			Double majorSampleWidth)
		: base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
		{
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
			// The requested range is clipped to the calendar's valid indices, so no index outside
			// it is turned into a time.
			var index = Math.Max(this.Range.Minimum, m_calendar.ValidIndexRange.Item1);
			var lastIndex = Math.Min(this.Range.Maximum, m_calendar.ValidIndexRange.Item2);

			// find the year which is the first yearly label we are going to show,
			// we need to go back a little in case the initial label doesn't fit well
			var returnedIndex = index;
			// Steps other than 1 are aligned to the first observation of a year, so labels repeat
			// at the same point each year.
			if ((m_calendar.Frequency != SeriesCalendarFrequency.Yearly) && this.Step != 1)
			{
				var startTime = m_calendar.GetTimeFromIndex(index);
				var endTime = m_calendar.GetTimeFromIndex(lastIndex);
				startTime = new DateTime(startTime.Year, 1, 1);

				while (startTime <= endTime)
				{
					if (m_calendar.GetIndexInTimeSpan(startTime, endTime, true, out returnedIndex) == false)
					{
						break;
					}

					if (returnedIndex >= index)
					{
						break;
					}

					// From here on the search moves by observation count and turns the index back
					// into a time each pass.
					returnedIndex += this.Step;
					startTime = m_calendar.GetTimeFromIndex(returnedIndex);
				}
			}

			var first = returnedIndex - this.Step;
			// One step before the first label is added only when it stays strictly inside the
			// valid range; otherwise the first label opens the sequence.
			if (first <= m_calendar.ValidIndexRange.Item1)
			{
				first = returnedIndex;
			}

			var last = lastIndex + this.Step;
			// Likewise, a step past the end is added only while it stays below the valid maximum.
			if (last >= m_calendar.ValidIndexRange.Item2)
			{
				last = lastIndex;
			}

			for (var i = first; i <= last; i += this.Step)
			{
				yield return i;
			}
		}

		#endregion Methods
	}
}
