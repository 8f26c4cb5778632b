using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Charts.StepCollections;

/// <summary>
///   Calendar index collection for monthly stepping.
/// </summary>
public sealed class MonthlyIndexCollection : CalendarIndexCollection {
	private readonly SeriesCalendar m_calendar;

	/// <summary>
	///   Initializes a new instance of the <see cref="MonthlyIndexCollection" /> class.
	/// </summary>
	/// <param name="calendar">The calendar.</param>
	/// <param name="range">The total range.</param>
	/// <param name="step">The years steps.</param>
	/// <param name="labelMode">The label mode.</param>
	/// <param name="minorSampleWidth">Width of the minor sample.</param>
	/// <param name="majorSampleWidth">Width of the major sample.</param>
	public MonthlyIndexCollection(SeriesCalendar calendar, DataRange<int> range, int step, SeriesCalendarLabelMode labelMode, double minorSampleWidth, double majorSampleWidth)
		: base(range, step, labelMode, minorSampleWidth, majorSampleWidth) {
		var frequency = calendar.Frequency;
		// Supported frequencies
		if (frequency != SeriesCalendarFrequency.Daily &&
			frequency != SeriesCalendarFrequency.Weekly &&
			frequency != SeriesCalendarFrequency.Monthly) {
			throw new ArgumentOutOfRangeException(nameof(calendar), $"Expected frequency {SeriesCalendarFrequency.Daily}, {SeriesCalendarFrequency.Weekly} or {SeriesCalendarFrequency.Monthly}.");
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

		// Every index plus one on each side, the same as daily step 1.
		if (this.m_calendar.Frequency == SeriesCalendarFrequency.Monthly && this.Step == 1) {
			// Specific for monthly quandl type series
			for (var i = rangeMinimum - 1; i <= rangeMaximum + 1; i++) {
				yield return i;
			}
		} else {
			var startDate = this.m_calendar.GetTimeFromIndex(rangeMinimum);
			// Starting on 1 January aligns ticks to January, e.g. step 3 gives Jan, Apr, Jul, Oct.
			startDate = new DateTime(startDate.Year, 1, 1);
			var endDate = this.m_calendar.GetTimeFromIndex(rangeMaximum);

			// Advances until the first observation reaches rangeMinimum; the step back that
			// follows keeps one tick before the range.
			while (startDate <= endDate && this.m_calendar.GetIndexInTimeSpan(startDate, endDate, true, out var firstIndex) && firstIndex < rangeMinimum) {
				startDate = Increment(startDate, this.Step);
			}

			startDate = Increment(startDate, -this.Step);

			// Skips periods without observations.
			while (startDate <= endDate && !this.m_calendar.GetIndexInTimeSpan(startDate, Increment(startDate, this.Step), true, out var firstIndex)) {
				startDate = Increment(startDate, this.Step);
			}

			// Emits each period's first observation. A failed lookup that still reports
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

	private static DateTime Increment(DateTime startDate, int step)
		=> startDate.AddMonths(step);

	/// <summary>
	/// Gets the frequency.
	/// </summary>
	public override SeriesCalendarFrequency Frequency => SeriesCalendarFrequency.Monthly;
}
