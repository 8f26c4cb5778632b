using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Charts.StepCollections;

/// <summary>
/// Calendar index collection for quarterly stepping.
/// </summary>
public sealed class QuarterlyIndexCollection : CalendarIndexCollection {
	private readonly SeriesCalendar m_calendar;

	/// <summary>
	/// Initializes a new instance of the <see cref="QuarterlyIndexCollection"/> class.
	/// </summary>
	/// <param name="calendar">The calendar.</param>
	/// <param name="range">The total range.</param>
	/// <param name="step">The years steps.</param>
	/// <param name="labelMode">The label mode.</param>
	/// <param name="minorSampleWidth">Width of the minor sample.</param>
	/// <param name="majorSampleWidth">Width of the major sample.</param>
	public QuarterlyIndexCollection(SeriesCalendar calendar, DataRange<int> range, int step, SeriesCalendarLabelMode labelMode, double minorSampleWidth, double majorSampleWidth)
		: base(range, step, labelMode, minorSampleWidth, majorSampleWidth) {
		var frequency = calendar.Frequency;
		// Supported frequencies
		if (frequency != SeriesCalendarFrequency.Daily && frequency != SeriesCalendarFrequency.Weekly &&
			frequency != SeriesCalendarFrequency.Monthly && frequency != SeriesCalendarFrequency.BiMonthly &&
			frequency != SeriesCalendarFrequency.Quarterly
		) {
			throw new ArgumentOutOfRangeException(nameof(calendar), $"Expected frequency {nameof(SeriesCalendarFrequency.Daily)}, {nameof(SeriesCalendarFrequency.Weekly)}, {nameof(SeriesCalendarFrequency.Monthly)}, {nameof(SeriesCalendarFrequency.BiMonthly)}, {nameof(SeriesCalendarFrequency.Quarterly)}.");
		}

		ArgumentOutOfRangeExceptionEx.ThrowIfLessThan(step, 1);

		this.m_calendar = calendar;
	}

	/// <summary>
	/// Returns an enumerator that iterates through the collection.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
	/// </returns>
	public override IEnumerator<int> GetEnumerator() {
		var rangeMinimum = this.Range.Minimum;
		var rangeMaximum = this.Range.Maximum;

		// Every index plus one on each side, as for monthly step 1.
		if (this.m_calendar.Frequency == SeriesCalendarFrequency.Quarterly && this.Step == 1) {
			// Specific for quarterly quandl type series
			for (var i = rangeMinimum - 1; i <= rangeMaximum + 1; i++) {
				yield return i;
			}
		} else {
			var startDate = this.m_calendar.GetTimeFromIndex(rangeMinimum);
			var startMonth = startDate.Month;
			// Snaps to the start of the quarter, e.g. 14 May gives 1 April.
			if (startMonth is >= 1 and <= 3) {
				startDate = new DateTime(startDate.Year, 1, 1);
			} else if (startMonth is >= 4 and <= 6) {
				startDate = new DateTime(startDate.Year, 4, 1);
			} else if (startMonth is >= 7 and <= 9) {
				startDate = new DateTime(startDate.Year, 7, 1);
			} else {
				startDate = new DateTime(startDate.Year, 10, 1);
			}

			var endDate = this.m_calendar.GetTimeFromIndex(rangeMaximum);

			// Advances until the first observation reaches rangeMinimum; the step back that
			// follows keeps one tick before the range.
			while (startDate <= endDate && this.m_calendar.GetIndexInTimeSpan(startDate, endDate, true, out var firstIndex) && firstIndex < rangeMinimum) {
				startDate = Increment(startDate, this.Step);
			}

			startDate = Increment(startDate, -this.Step);

			// Skips quarters without observations.
			while (startDate <= endDate && !this.m_calendar.GetIndexInTimeSpan(startDate, Increment(startDate, this.Step), true, out var firstIndex)) {
				startDate = Increment(startDate, this.Step);
			}

			// Emits each quarter's first observation. A failed lookup that still reports
			// rangeMaximum keeps the loop going.
			while (startDate <= endDate && (this.m_calendar.GetIndexInTimeSpan(startDate, endDate, true, out var firstIndex) || firstIndex == rangeMaximum)) {
				yield return firstIndex;

				startDate = Increment(startDate, this.Step);
			}

			// One more tick after endDate; the lookup's result is not checked.
			this.m_calendar.GetIndexInTimeSpan(startDate, DateTime.MaxValue, true, out var lastIndex);
			yield return lastIndex;
		}
	}

	/// <summary>
	/// Step counts quarters, so step 2 moves six months.
	/// </summary>
	private static DateTime Increment(DateTime date, int step)
		=>  date.AddMonths(step * 3);

	/// <summary>
	/// Gets the frequency.
	/// </summary>
	public override SeriesCalendarFrequency Frequency => SeriesCalendarFrequency.Quarterly;
}
