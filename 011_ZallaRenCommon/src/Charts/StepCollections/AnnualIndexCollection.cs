using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Charts.StepCollections;

/// <summary>
/// Calendar index collection for annual stepping
/// </summary>
public sealed class AnnualIndexCollection : CalendarIndexCollection {
    private readonly SeriesCalendar m_calendar;
    private readonly bool m_alignToLastYear;
    private readonly AnnualIndexReplaceAlignment m_replaceAlignTick;

    /// <summary>
    /// Initializes a new instance of the <see cref="AnnualIndexCollection"/> class.
    /// </summary>
    /// <param name="calendar">The calendar.</param>
    /// <param name="range">The total range.</param>
    /// <param name="step">The years steps.</param>
    /// <param name="labelMode">The label mode.</param>
    /// <param name="minorSampleWidth">Width of the minor sample.</param>
    /// <param name="majorSampleWidth">Width of the major sample.</param>
    /// <param name="alignToLastYear">
    /// if set to <c>true</c> [align to last year]. Only applies to 2-year stepping.
    /// </param>
    /// <param name="replaceAlignTick">
    /// Determines rather or not a tick mark should occur at the same time the "last year" should occur if 2-year alignment is in place.
    /// </param>
    public AnnualIndexCollection(SeriesCalendar calendar, DataRange<int> range, int step, SeriesCalendarLabelMode labelMode, double minorSampleWidth, double majorSampleWidth, bool alignToLastYear, AnnualIndexReplaceAlignment replaceAlignTick = AnnualIndexReplaceAlignment.None)
        : base(range, step, labelMode, minorSampleWidth, majorSampleWidth) {
        var frequency = calendar.Frequency;
        // Supported frequencies
        if (frequency != SeriesCalendarFrequency.Daily && frequency != SeriesCalendarFrequency.Weekly &&
            frequency != SeriesCalendarFrequency.Monthly  && frequency != SeriesCalendarFrequency.BiMonthly &&
            frequency != SeriesCalendarFrequency.Quarterly && frequency != SeriesCalendarFrequency.QuadMonthly &&
            frequency != SeriesCalendarFrequency.SemiAnnual && frequency != SeriesCalendarFrequency.Annual) {
            throw new ArgumentOutOfRangeException(nameof(calendar), "Expected frequency Daily, Weekly, Monthly, BiMonthly, Quarterly, QuadMonthly, SemiAnnualy, Annual.");
        }

        ArgumentOutOfRangeExceptionEx.ThrowIfLessThan(step, 1);

        this.m_calendar = calendar;
        this.m_alignToLastYear = alignToLastYear;
        this.m_replaceAlignTick = replaceAlignTick;
    }

    public override IEnumerator<int> GetEnumerator() {
        // Determine the year where we can start
        var rangeMinimum = Math.Max(this.Range.Minimum, this.m_calendar.ValidIndexRange.Item1);
        var rangeMaximum = Math.Min(this.Range.Maximum, this.m_calendar.ValidIndexRange.Item2);
        var startDate = this.m_calendar.GetTimeFromIndex(rangeMinimum);
        var year = startDate.Year;
        // Rounds down to a multiple of Step, e.g. 2013 with step 5 gives 2010.
        year = year / this.Step * this.Step;
        // The later step back by one Step would otherwise build a year below 1, which DateTime
        // rejects.
        if (year <= DateTime.MinValue.Year + this.Step) {
            year += this.Step * 2;
        }

        var endDate = this.m_calendar.GetTimeFromIndex(rangeMaximum);
        var endDateYear = endDate.Year;
        // The earlier of the range's end year and the year of the calendar's last valid
        // observation.
        var alignYear = Math.Min(endDateYear, this.m_calendar.GetTimeFromIndex(Math.Min(this.m_calendar.StartIndex + this.m_calendar.Count - 1, this.m_calendar.ValidIndexRange.Item2)).Year);

        // Always align to a multiple of step (and last year if set)
        if (this.m_alignToLastYear && this.Step == 2) {
            // With 2-year stepping, ticks take the parity of alignYear, e.g. alignYear 2023 moves
            // ticks to odd years.
            year += (alignYear % this.Step);
        }

        // Advances to the first year whose first observation reaches rangeMinimum; the step back
        // that follows keeps one tick before the range.
        while (CreateStartDateTime(year) <= endDate && this.m_calendar.GetIndexInTimeSpan(CreateStartDateTime(year), endDate, true, out var firstIndex) && firstIndex < rangeMinimum) {
            year += this.Step;
        }

        int next;

        year -= this.Step;

        // Skips steps that contain no observation.
        while (CreateStartDateTime(year) <= endDate && !this.m_calendar.GetIndexInTimeSpan(CreateStartDateTime(year), CreateStartDateTime(year + this.Step), true, out next)) {
            year += this.Step;
        }

        // Stopping one Step short of DateTime.MaxValue.Year keeps CreateStartDateTime(year + Step)
        // valid.
        while (year + this.Step <= DateTime.MaxValue.Year && CreateStartDateTime(year) <= endDate && (this.m_calendar.GetIndexInTimeSpan(CreateStartDateTime(year), endDate, true, out var firstIndex) || firstIndex == rangeMaximum)) {
            // Before alignment year, exclude all ticks where it's not on whole increments from the range
            if (this.m_alignToLastYear && year < alignYear && alignYear < year + this.Step) {
                if ((this.m_replaceAlignTick & AnnualIndexReplaceAlignment.Before) != 0) {
                    yield return firstIndex;
                }

                this.m_calendar.GetIndexInTimeSpan(CreateStartDateTime(alignYear), CreateStartDateTime(year + this.Step), true, out firstIndex);
                this.PriorityLabelIndex = firstIndex;

                if ((this.m_replaceAlignTick & AnnualIndexReplaceAlignment.After) == 0) {
                    year += this.Step;
                }
            }

            yield return firstIndex;
            year += this.Step;
        }

        // One trailing tick past the range, so the axis can draw up to its edge.
        if (year + this.Step <= DateTime.MaxValue.Year) {
            this.m_calendar.GetIndexInTimeSpan(CreateStartDateTime(year), DateTime.MaxValue, true, out var lastIndex);
            yield return lastIndex;
        }
    }
    public override SeriesCalendarFrequency Frequency => SeriesCalendarFrequency.Annual;

    internal static DateTime CreateStartDateTime(int year)
        => new(year, 1, 1);
}
