using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Charts.StepCollections;

/// <summary>
/// Calendar index collection for daily step.
/// </summary>
public sealed class DailyStepIndexCollection : CalendarIndexCollection {
	private readonly SeriesCalendar m_calendar;

	/// <summary>
	/// Initializes a new instance of the <see cref="DailyStepIndexCollection"/> class.
	/// </summary>
	/// <param name="calendar">The calendar.</param>
	/// <param name="range">The range.</param>
	/// <param name="step">The step.</param>
	/// <param name="labelMode">The label mode.</param>
	/// <param name="minorSampleWidth">Width of the minor sample.</param>
	/// <param name="majorSampleWidth">Width of the major sample.</param>
	public DailyStepIndexCollection(SeriesCalendar calendar, DataRange<int> range, int step, SeriesCalendarLabelMode labelMode, double minorSampleWidth, double majorSampleWidth)
		: base(range, step, labelMode, minorSampleWidth, majorSampleWidth) {
		if (calendar.Frequency != SeriesCalendarFrequency.Daily) {
			throw new ArgumentOutOfRangeException(nameof(calendar), calendar, $"Expected frequency {nameof(SeriesCalendarFrequency.Daily)}.");
		}

		// 1 ticks every observation, 2 four times per month, 3 twice per month.
		if (step is < 1 or > 3) {
			throw new ArgumentOutOfRangeException(nameof(step), step, "Must be between one and three.");
		}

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

		if (this.Step == 1) {
			// One index beyond each end is included, so ticks at the edges are not cut off.
			for (var i = rangeMinimum - 1; i <= rangeMaximum + 1; i++) {
				yield return i;
			}
		} else if (this.Step == 2) {
			var startMonth = this.m_calendar.GetTimeFromIndex(rangeMinimum);
			var firstDayOfMonth = new DateTime(startMonth.Year, startMonth.Month, 1);
			int lastObservationInMonth;
			do {
				// endMonth is the first day of the next month; calculateEnd is the last day of
				// this month.
				var lastDayOfMonth = (endMonth: firstDayOfMonth.AddMonths(1), calculateEnd: firstDayOfMonth.AddMonths(1).AddDays(-1));

				this.m_calendar.GetIndexInTimeSpan(firstDayOfMonth, lastDayOfMonth.calculateEnd, true, out var firstObservationInMonth);
				this.m_calendar.GetIndexInTimeSpan(firstDayOfMonth, lastDayOfMonth.calculateEnd, false, out lastObservationInMonth);

				// A quarter of the month's observations, e.g. 22 gives 5 and ticks at +0, +5, +10,
				// +15. Fewer than 4 observations give 0, so the four ticks repeat the first index.
				var realStep = (lastObservationInMonth - firstObservationInMonth + 1) / 4; // Step as count
				// The window is widened by one realStep on each side, so one tick beyond each edge
				// is kept.
				var realMinimum = rangeMinimum - realStep;
				var realMaximum = rangeMaximum + realStep;

				for (var i = 0; i < 4; i++) {
					var observationIndex = firstObservationInMonth + (realStep * i);
					if (observationIndex < realMinimum) {
						continue;
					} else if (observationIndex > realMaximum) {
						break;
					}

					yield return observationIndex;
				}

				firstDayOfMonth = lastDayOfMonth.endMonth;
			} while (lastObservationInMonth <= rangeMaximum);
		} else {
			var startMonth = this.m_calendar.GetTimeFromIndex(rangeMinimum);
			var firstDayOfMonth = new DateTime(startMonth.Year, startMonth.Month, 1);
			int lastObservationInMonth;
			do {
				var lastDayOfMonth = (endMonth: firstDayOfMonth.AddMonths(1), calculateEnd: firstDayOfMonth.AddMonths(1).AddDays(-1));

				this.m_calendar.GetIndexInTimeSpan(firstDayOfMonth, lastDayOfMonth.calculateEnd, true, out var firstObservationInMonth);
				this.m_calendar.GetIndexInTimeSpan(firstDayOfMonth, lastDayOfMonth.calculateEnd, false, out lastObservationInMonth);

				// Half the month's observations, e.g. 21 gives 10 and ticks at +0 and +10.
				var realStep = (lastObservationInMonth - firstObservationInMonth + 1) / 2; // Step as count
				var realMinimum = rangeMinimum - realStep;
				var realMaximum = rangeMaximum + realStep;

				for (var i = 0; i < 2; i++) {
					var observationIndex = firstObservationInMonth + (realStep * i);
					if (observationIndex < realMinimum) {
						continue;
					} else if (observationIndex > realMaximum) {
						break;
					}

					yield return observationIndex;
				}

				firstDayOfMonth = lastDayOfMonth.endMonth;
			} while (lastObservationInMonth <= rangeMaximum);
		}
	}

	/// <summary>
	/// Gets the frequency.
	/// </summary>
	public override SeriesCalendarFrequency Frequency => SeriesCalendarFrequency.Daily;
}
