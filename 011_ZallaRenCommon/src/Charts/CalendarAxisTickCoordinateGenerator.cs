/*
 * Works out where the tick marks and the major and minor labels of a calendar time axis go, given
 * an index range, a pixel length, margins, a text-measuring function and an index-to-pixel
 * mapping. Each constructor first clamps the index range. It then pulls candidate index
 * collections one at a time from a lazy generator: GetIndices for automatic stepping, or
 * GetManualStepIndices for a user-chosen step. TryGetTicksAndLabels fills the three instance lists
 * from a candidate and returns false as soon as two labels collide. After a failed candidate the
 * lists are cleared and the next candidate is tried, so the first candidate that fits wins; if
 * none fits, the lists stay empty. Static fields cache the widest month-name width across all
 * instances, keyed by January's text and measured width.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Charts.StepCollections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common.Charts
{
    /// <summary>
    /// Generator for calendar axis ticks and labels.
    /// </summary>
    public class CalendarAxisTickCoordinateGenerator : ICalendarAxisTickCoordinateGenerator
    {
        /// <summary>
        /// Shared signature of the four local label adders in TryGetTicksAndLabels, so that one
        /// spanning adder or one on-tick adder can be picked per row before the index loop runs.
        /// </summary>
        private delegate void AddLabel(double coordinate, string label, double labelWidth, bool isPriorityLabel);

        /// <summary>
        /// Minimum pixel gap required between two consecutive labels in the overlap checks; the
        /// automatic fallback step also adds it to the widest sample label.
        /// </summary>
        private const int LabelMargin = 5;
        /// <summary>
        /// Month label modes, ordered from longest to shortest text, so the least abbreviated mode
        /// is tried first at each step size. The abbreviation level selects which of the three
        /// arrays is used.
        /// </summary>
        private static readonly SeriesCalendarLabelMode[] AllLabelModes = { SeriesCalendarLabelMode.FullMonth, SeriesCalendarLabelMode.ShortMonth, SeriesCalendarLabelMode.VeryShortMonth };
        private static readonly SeriesCalendarLabelMode[] ShortLabelModes = { SeriesCalendarLabelMode.FullMonth, SeriesCalendarLabelMode.ShortMonth };
        private static readonly SeriesCalendarLabelMode[] NoAbbreviationsLabelModes = { SeriesCalendarLabelMode.FullMonth };
        /// <summary>
        /// Step multiples tried for bimonthly, quadmonthly, semiannual and quarterly candidates,
        /// and as month steps in the manual path's sibling arrays.
        /// </summary>
        private static readonly int[] StepOneTwo = { 1, 2 };
        /// <summary>
        /// Day steps tried for daily calendars when the minimum detail is Day.
        /// </summary>
        private static readonly int[] StepOneTwoThree = { 1, 2, 3 };
        /// <summary>
        /// Combined with StepOneTenHundred to give annual steps of 1, 2, 5, 10, 20, 50, 100, 200
        /// and 500 years, tried in that order.
        /// </summary>
        private static readonly int[] StepOneTwoFive = { 1, 2, 5 };
        /// <summary>
        /// Decimal bases multiplied by each StepOneTwoFive entry to build the annual step ladder.
        /// </summary>
        private static readonly int[] StepOneTenHundred = { 1, 10, 100 };
        /// <summary>
        /// Month steps tried for monthly calendars.
        /// </summary>
        private static readonly int[] StepOneToFour = { 1, 2, 3, 4 };
        /// <summary>
        /// Week steps tried for weekly calendars when the minimum detail is Day.
        /// </summary>
        private static readonly int[] StepOneTwoFourThrirteen = { 1, 2, 4, 13 };
        /// <summary>
        /// Cache key for the widest full month name: January's name and its measured width. If both
        /// still match on a later call, the stored width is reused without measuring the other
        /// eleven names.
        /// </summary>
        private static (string Label, double Width) LongMonthSampleKey;
        /// <summary>
        /// Widest full month name found for the locale and measure recorded in LongMonthSampleKey.
        /// </summary>
        private static double LongMonthSampleWidth;
        /// <summary>
        /// Cache key for the widest abbreviated month name, built from the abbreviated January text
        /// and its width.
        /// </summary>
        private static (string Label, double Width) ShortMonthSampleKey;
        /// <summary>
        /// Widest abbreviated month name found for the locale and measure recorded in
        /// ShortMonthSampleKey.
        /// </summary>
        private static double ShortMonthSampleWidth;

        /// <summary>
        /// Output tick list, appended in index order by TryGetTicksAndLabels and cleared whenever a
        /// candidate is rejected.
        /// </summary>
        private readonly List<CalendarAxisTickCoordinate> m_ticks = new List<CalendarAxisTickCoordinate>();
        /// <summary>
        /// Major label output, trimmed at the chart edges after the index loop and possibly
        /// extended by one label for the trailing span.
        /// </summary>
        private readonly List<CalendarAxisLabelCoordinate> m_majorLabels = new List<CalendarAxisLabelCoordinate>();
        /// <summary>
        /// Minor label output, filled only when the candidate has a second label row.
        /// </summary>
        private readonly List<CalendarAxisLabelCoordinate> m_minorLabels = new List<CalendarAxisLabelCoordinate>();

        /// <summary>
        /// Creates a new instance of the <see cref="CalendarAxisTickCoordinateGenerator"/> class.
        /// </summary>
        /// <param name="locale">The number and string format locale/culture.</param>
        /// <param name="calendar">The calendar domain.</param>
        /// <param name="languageProvider">The language provider used for generating calendar labels in the correct language.</param>
        /// <param name="range">The range of indices to mark as ticks.</param>
        /// <param name="length">The overall length of the axis.</param>
        /// <param name="leftMargin">The size of the left margin (in pixels).</param>
        /// <param name="rightMargin">The size of the right margin (in pixels).</param>
        /// <param name="distanceToLeftChartEdge">The distance to the left chart edge (in pixels). The labels may stick out this far to the left of the axis.</param>
        /// <param name="distanceToRightChartEdge">The distance to the right chart edge (in pixels). The labels may stick out this far to the right of the axis.</param>
        /// <param name="measure">The <see cref="Func{TInput, TResult}"/> to use for measuring the space of a label.</param>
        /// <param name="plotAreaCoordinate">The <see cref="Func{TInput, TResult}"/> for taking an index and determining the plot area coordinate.</param>
        /// <param name="minimumDetail">The minimum interval used for labels.</param>
        /// <param name="includeCentury">Whether to include the century centuries position in two-digit years.</param>
        /// <param name="abbreviationLevel">The abbreviation level to use for the time labels.</param>
        /// <param name="alignToLastYear">Whether or not to align the replace step labels to the last year.</param>
        /// <param name="majorFormat">The major format of the labels, or null.</param>
        /// <param name="minorFormat">The minor format of the labels, or null or string.Empty.</param>
        public CalendarAxisTickCoordinateGenerator(IFormatProvider locale, SeriesCalendar calendar, IFrequencyLanguageProvider languageProvider, DataRange<int> range, double length, double leftMargin, double rightMargin, double distanceToLeftChartEdge, double distanceToRightChartEdge, Func<string, double> measure, Func<int, double> plotAreaCoordinate, TimeAxisMinimumDetail minimumDetail, bool includeCentury, TimeAxisAbbreviationLevel abbreviationLevel, bool alignToLastYear, string majorFormat, string minorFormat)
        {
            // Keeps the working range one year inside DateTime's limits, so that converting
            // indices back to times cannot run past DateTime.MinValue or MaxValue.
            int minIndex = calendar.GetIndexFromTime(DateTime.MinValue.AddYears(1));
            int maxIndex = calendar.GetIndexFromTime(DateTime.MaxValue.AddYears(-1));
            minIndex = Math.Max(minIndex, range.Minimum);
            maxIndex = Math.Min(maxIndex, range.Maximum);
            // A range lying entirely outside those limits collapses to the single index minIndex
            // instead of becoming reversed. For example, a requested maximum below minIndex leaves
            // both bounds equal to minIndex.
            if (maxIndex < minIndex)
                maxIndex = minIndex;

            range = new DataRange<int>(minIndex, maxIndex);
            // The generator is lazy, so sample strings are measured only for candidates that are
            // actually reached; enumeration stops at the first candidate that fits.
            foreach (var indices in GetIndices(locale, calendar, languageProvider, range, measure, plotAreaCoordinate, minimumDetail, includeCentury, abbreviationLevel, alignToLastYear, majorFormat, minorFormat))
            {
                // Automatic candidates are always checked for overlap, so only a layout whose
                // labels do not collide is accepted.
                if (TryGetTicksAndLabels(locale, languageProvider, includeCentury, calendar, length, leftMargin, rightMargin, distanceToLeftChartEdge, distanceToRightChartEdge, indices, measure, plotAreaCoordinate, majorFormat, minorFormat, false))
                    return;

                // TryGetTicksAndLabels appends as it goes and can return false midway, so the
                // partial results must be discarded before the next candidate is tried.
                m_ticks.Clear();
                m_majorLabels.Clear();
                m_minorLabels.Clear();
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CalendarAxisTickCoordinateGenerator"/> class.
        /// </summary>
        /// <param name="locale">The number and string format locale/culture.</param>
        /// <param name="calendar">The calendar domain.</param>
        /// <param name="languageProvider">The language provider used for generating calendar labels in the correct language.</param>
        /// <param name="range">The range of indices to mark as ticks.</param>
        /// <param name="length">The overall length of the axis.</param>
        /// <param name="leftMargin">The size of the left margin (in pixels).</param>
        /// <param name="rightMargin">The size of the right margin (in pixels).</param>
        /// <param name="distanceToLeftChartEdge">The distance to the left chart edge (in pixels). The labels may stick out this far to the left of the axis.</param>
        /// <param name="distanceToRightChartEdge">The distance to the right chart edge (in pixels). The labels may stick out this far to the right of the axis.</param>
        /// <param name="measure">The <see cref="Func{TInput,TResult}"/>.</param>
        /// <param name="plotAreaCoordinate">The <see cref="Func{TInput, TResult}"/> for taking an index and determining the plot area coordinate.</param>
        /// <param name="includeCentury">Whether to include the century centuries position in two-digit years.</param>
        /// <param name="abbreviationLevel">The abbreviation level to use for the time labels.</param>
        /// <param name="manualStepLength">The manual step length number.</param>
        /// <param name="manualStepUnit">The manual step length unit.</param>
        /// <param name="alignToLastYear">Whether or not to align the replace step labels to the last year.</param>
        /// <param name="majorFormat">The major format of the labels, or null.</param>
        /// <param name="minorFormat">The minor format of the labels, or null or string.Empty.</param>
        public CalendarAxisTickCoordinateGenerator(IFormatProvider locale, SeriesCalendar calendar, IFrequencyLanguageProvider languageProvider, DataRange<int> range, double length, double leftMargin, double rightMargin, double distanceToLeftChartEdge, double distanceToRightChartEdge, Func<string, double> measure, Func<int, double> plotAreaCoordinate, bool includeCentury, TimeAxisAbbreviationLevel abbreviationLevel, int manualStepLength, TimeAxisManualStepUnit manualStepUnit, bool alignToLastYear, string majorFormat, string minorFormat)
        {
            // Same clamping to one year inside DateTime's range as in the automatic constructor.
            int minIndex = calendar.GetIndexFromTime(DateTime.MinValue.AddYears(1));
            int maxIndex = calendar.GetIndexFromTime(DateTime.MaxValue.AddYears(-1));
            minIndex = Math.Max(minIndex, range.Minimum);
            maxIndex = Math.Min(maxIndex, range.Maximum);
            if (maxIndex < minIndex)
                maxIndex = minIndex;

            // From here on, every candidate uses the clamped range.
            range = new DataRange<int>(minIndex, maxIndex);

            // GetManualStepIndices throws ArgumentOutOfRangeException for an unknown step unit on
            // its first MoveNext, which happens inside this block. The catch leaves all three
            // lists empty.
            try
            {
                // Each candidate carries its own ignoreOverlap flag. A candidate with the flag set
                // is always accepted, because every false return in TryGetTicksAndLabels is
                // guarded by the overlap checks.
                foreach ((var indices, bool ignoreOverlap) in GetManualStepIndices(locale, calendar, languageProvider, range, length, measure, includeCentury, abbreviationLevel, manualStepLength, manualStepUnit, alignToLastYear, majorFormat))
                {
                    // On success the filled lists are kept and construction ends.
                    if (TryGetTicksAndLabels(locale, languageProvider, includeCentury, calendar, length, leftMargin, rightMargin, distanceToLeftChartEdge, distanceToRightChartEdge, indices, measure, plotAreaCoordinate, majorFormat, minorFormat, ignoreOverlap))
                        return;

                    // Discards the partial output of a rejected candidate before the next one is
                    // tried.
                    m_ticks.Clear();
                    m_majorLabels.Clear();
                    m_minorLabels.Clear();
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Any partial output from a candidate being processed when the exception was
                // thrown is discarded as well.
                m_ticks.Clear();
                m_majorLabels.Clear();
                m_minorLabels.Clear();
            }
        }

        /// <summary>
        /// Translates a manual step (length plus unit) into candidate index collections. When the
        /// calendar is coarser than the requested unit, the step length is rescaled once into the
        /// calendar's own observations and handed on to the unit of the calendar's frequency
        /// through goto. The rescaling rounds up, so the step never drops below one index.
        /// </summary>
        private static IEnumerable<(CalendarIndexCollection indices, bool ignoreOverlap)> GetManualStepIndices(IFormatProvider locale, SeriesCalendar calendar, IFrequencyLanguageProvider languageProvider, DataRange<int> range, double length, Func<string, double> measure, bool includeCentury, TimeAxisAbbreviationLevel abbreviationLevel, int manualStepLength, TimeAxisManualStepUnit manualStepUnit, bool alignToLastYear, string majorFormat)
        {
            // These stay zero when a major format is given; TryGetTicksAndLabels then measures
            // each formatted label itself instead of using sample widths.
            double sampleWidth = 0;
            double majorSampleWidth = 0;

            switch (manualStepUnit)
            {
                case TimeAxisManualStepUnit.Day:
                    // Enum order makes coarser frequencies compare lower. For example, a weekly
                    // calendar takes this branch and converts the day count into weeks before
                    // jumping on.
                    if (calendar.Frequency < SeriesCalendarFrequency.Daily)
                    {
                        // only if the calendar is any coarser than Daily, we need to adjust the manual step length to the next coarser frequency
                        double dayStepFactor = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Daily, calendar.DayMask);
                        // Rounding up keeps the step at least one index. With a factor of 0.2 and
                        // a 3-day step, 3 × 0.2 = 0.6 becomes 1.
                        manualStepLength = (int)Math.Ceiling(manualStepLength * dayStepFactor);

                        // and fall through for further adjustments for coarser frequencies
                        if (calendar.Frequency == SeriesCalendarFrequency.Weekly)
                            goto case TimeAxisManualStepUnit.Week;

                        if (calendar.Frequency == SeriesCalendarFrequency.Monthly)
                            goto case TimeAxisManualStepUnit.Month;

                        if (calendar.Frequency == SeriesCalendarFrequency.Quarterly)
                            goto case TimeAxisManualStepUnit.Quarter;

                        goto case TimeAxisManualStepUnit.Year;
                    }
                    else
                    {
                        // With a custom major format, no sample strings are measured, and the zero
                        // widths are passed on unchanged.
                        if (majorFormat.IsNullOrEmpty())
                        {
                            SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.DayOfMonth, includeCentury, out string majorSample, out string minorSample);
                            sampleWidth = measure(minorSample);
                            majorSampleWidth = measure(majorSample);
                        }

                        // May raise the requested step so that the steps on a short axis stay at
                        // least five pixels apart.
                        manualStepLength = EnsureStepsAreReasonable(calendar, SeriesCalendarFrequency.Daily, manualStepLength, range, length);
                        // Only a single day candidate exists, so it is marked to ignore overlap
                        // and is always accepted.
                        yield return (new StepIndexCollection(calendar, range, manualStepLength, SeriesCalendarLabelMode.DayOfMonth, sampleWidth, majorSampleWidth), true);
                    }

                    break;

                case TimeAxisManualStepUnit.Week:
                    if (calendar.Frequency < SeriesCalendarFrequency.Weekly)
                    {
                        // only if the calendar is any coarser than Weekly, we need to adjust the manual step length to the next coarser frequency
                        double weekStepFactor = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Weekly, calendar.DayMask);
                        manualStepLength = (int)Math.Ceiling(manualStepLength * weekStepFactor);

                        // and fall through for further adjustments for coarser frequencies
                        if (calendar.Frequency == SeriesCalendarFrequency.Monthly)
                            goto case TimeAxisManualStepUnit.Month;

                        if (calendar.Frequency == SeriesCalendarFrequency.Quarterly)
                            goto case TimeAxisManualStepUnit.Quarter;

                        goto case TimeAxisManualStepUnit.Year;
                    }
                    else
                    {
                        // Sample widths come from the formatter's week samples and are only used
                        // when no custom major format is given.
                        if (majorFormat.IsNullOrEmpty())
                        {
                            SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Week, includeCentury, out string majorSample, out string minorSample);
                            sampleWidth = measure(minorSample);
                            majorSampleWidth = measure(majorSample);
                        }

                        manualStepLength = EnsureStepsAreReasonable(calendar, SeriesCalendarFrequency.Weekly, manualStepLength, range, length);
                        // A single week candidate, accepted regardless of label collisions.
                        yield return (new WeeklyStepIndexCollection(calendar, range, manualStepLength, SeriesCalendarLabelMode.Week, sampleWidth, majorSampleWidth), true);
                    }

                    break;

                case TimeAxisManualStepUnit.Month:
                    if (calendar.Frequency < SeriesCalendarFrequency.Monthly)
                    {
                        // only if the calendar is any coarser than Monthly, we need to adjust the manual step length to the next coarser frequency
                        double monthStepFactor = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Monthly, calendar.DayMask);
                        manualStepLength = (int)Math.Ceiling(manualStepLength * monthStepFactor);

                        // and fall through for further adjustments for coarser frequencies
                        if (calendar.Frequency == SeriesCalendarFrequency.Quarterly)
                            goto case TimeAxisManualStepUnit.Quarter;

                        goto case TimeAxisManualStepUnit.Year;
                    }
                    else
                    {
                        // The step is adjusted before the label modes are tried, so every month
                        // candidate uses the same step.
                        manualStepLength = EnsureStepsAreReasonable(calendar, SeriesCalendarFrequency.Monthly, manualStepLength, range, length);

                        if (majorFormat.IsNullOrEmpty())
                        {
                            // Very short month labels are not in this list; they are offered
                            // separately below, and only at the All abbreviation level.
                            var monthLabelModes = abbreviationLevel == TimeAxisAbbreviationLevel.NoAbbreviations ? NoAbbreviationsLabelModes : ShortLabelModes;
                            foreach (var labelMode in monthLabelModes)
                            {
                                SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, labelMode, includeCentury, out string majorSample, out string minorSample);
                                sampleWidth = measure(minorSample);
                                majorSampleWidth = measure(majorSample);
                                var monthlyStepIndexCollection = new MonthlyIndexCollection(calendar, range, manualStepLength, labelMode, sampleWidth, majorSampleWidth);
                                // Skips a mode that has a minor label row whose minor sample alone
                                // is wider than the whole axis.
                                if (!monthlyStepIndexCollection.HasMinorLabel || sampleWidth <= length)
                                    yield return (monthlyStepIndexCollection, labelMode == monthLabelModes.Last() && abbreviationLevel != TimeAxisAbbreviationLevel.All);
                            }
                        }

                        if (!majorFormat.IsNullOrEmpty())
                        {
                            // With a custom major format, the label text comes from the format
                            // strings, so the mode only shapes the index collection and the widths
                            // are left at zero.
                            yield return (new MonthlyIndexCollection(calendar, range, manualStepLength, SeriesCalendarLabelMode.VeryShortMonth, 0, 0), true);
                        }
                        else if (abbreviationLevel == TimeAxisAbbreviationLevel.All)
                        {
                            // The very short month candidate at the All level ends the month
                            // sequence and is always accepted.
                            SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.VeryShortMonth, includeCentury, out string majorSample, out string minorSample);
                            yield return (new MonthlyIndexCollection(calendar, range, manualStepLength, SeriesCalendarLabelMode.VeryShortMonth, measure(minorSample), measure(majorSample)), true);
                        }
                    }

                    break;

                case TimeAxisManualStepUnit.Quarter:
                    if (calendar.Frequency < SeriesCalendarFrequency.Quarterly)
                    {
                        // only if the calendar is any coarser than Quarterly, we need to adjust the manual step length to the next coarser frequency
                        double quarterStepFactor = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Quarterly, calendar.DayMask);
                        manualStepLength = (int)Math.Ceiling(manualStepLength * quarterStepFactor);
                        // Quarter steps on a coarser calendar are rescaled once and then handled
                        // as years.
                        goto case TimeAxisManualStepUnit.Year;
                    }
                    else
                    {
                        if (majorFormat.IsNullOrEmpty())
                        {
                            // Quarter sample widths, measured only without a custom major format.
                            SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Quarter, includeCentury, out string majorSample, out string minorSample);
                            sampleWidth = measure(minorSample);
                            majorSampleWidth = measure(majorSample);
                        }

                        manualStepLength = EnsureStepsAreReasonable(calendar, SeriesCalendarFrequency.Quarterly, manualStepLength, range, length);
                        // A single quarter candidate that is always accepted.
                        yield return (new QuarterlyIndexCollection(calendar, range, manualStepLength, SeriesCalendarLabelMode.Quarter, sampleWidth, majorSampleWidth), true);
                    }

                    break;

                case TimeAxisManualStepUnit.Year:
                    // The Year case is also the target of every rescaling jump from the finer
                    // units, so manualStepLength may already be in the calendar's own observations
                    // here.
                    if (majorFormat.IsNullOrEmpty())
                    {
                        SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Year, includeCentury, out string majorSample, out string minorSample);
                        sampleWidth = measure(minorSample);
                        majorSampleWidth = measure(majorSample);
                    }

                    // The target frequency for the five-pixel minimum is annual, whatever unit the
                    // jump came from.
                    manualStepLength = EnsureStepsAreReasonable(calendar, SeriesCalendarFrequency.Annual, manualStepLength, range, length);

                    // When aligning to the last year, the three replace-alignment variants are
                    // tried first and must fit without overlap. A step of exactly 2 skips them.
                    if (manualStepLength != 2 && alignToLastYear)
                    {
                        foreach (var alignment in new[] { AnnualIndexReplaceAlignment.Both, AnnualIndexReplaceAlignment.Before, AnnualIndexReplaceAlignment.After })
                        {
                            yield return (new AnnualIndexCollection(calendar, range, manualStepLength, SeriesCalendarLabelMode.Year, sampleWidth, majorSampleWidth, alignToLastYear, alignment), false);
                        }
                    }

                    // Unaligned annual candidate yielded last with ignoreOverlap set, so the Year
                    // path always ends in an accepted candidate.
                    yield return (new AnnualIndexCollection(calendar, range, manualStepLength, SeriesCalendarLabelMode.Year, sampleWidth, majorSampleWidth, alignToLastYear, AnnualIndexReplaceAlignment.None), true);
                    break;

                default:
                    // Thrown lazily on the first enumeration and caught by the manual-step
                    // constructor.
                    throw new ArgumentOutOfRangeException(nameof(manualStepUnit));
            }
        }

        /// <summary>
        /// Returns the larger of the requested step and the smallest step that keeps consecutive
        /// steps about five pixels apart on this axis. Example: a range of 1000 indices on a
        /// 500-pixel axis with an observation factor of 1 gives ceil(1000 × 5 / 500) = 10, so a
        /// requested step of 3 becomes 10.
        /// </summary>
        private static int EnsureStepsAreReasonable(SeriesCalendar calendar, SeriesCalendarFrequency targetFrequency, int manualStepLength, DataRange<int> range, double length)
        {
            // ensure that there are not too many steps (on small axes)
            // 5 pixels distance between two steps for small axes
            double observationCountInOtherFrequency = calendar.GetObservationCountInOtherFrequency(targetFrequency, calendar.DayMask);
            // The index span times 5 is computed in integers, and the division is done in double
            // because length is double.
            return Math.Max(manualStepLength, (int)Math.Ceiling((range.Maximum - range.Minimum) * 5 / (length * observationCountInOtherFrequency)));
        }

        /// <inheritdoc />
        public IEnumerable<CalendarAxisLabelCoordinate> MinorLabels => m_minorLabels;

        /// <inheritdoc />
        public IEnumerable<CalendarAxisLabelCoordinate> MajorLabels => m_majorLabels;

        /// <inheritdoc />
        public IReadOnlyList<CalendarAxisTickCoordinate> Ticks => m_ticks;

        /// <inheritdoc />
        public bool LabelsOverlap => false;

        /// <summary>
        /// Walks the candidate's indices in order, turning each into a pixel coordinate and a
        /// major/minor label pair. A major tick is emitted when the major label text changes, or at
        /// every index when there is only one label row; unchanged major labels between changes get
        /// minor ticks. Labels in spanning mode are placed when the next boundary is reached,
        /// centred in the span they cover. The method returns false at the first collision unless
        /// ignoreOverlap is set. After the loop it trims or checks labels at the chart edges and
        /// appends a label for the span after the last boundary.
        /// </summary>
        private bool TryGetTicksAndLabels(IFormatProvider locale, IFrequencyLanguageProvider languageProvider, bool includeCentury, SeriesCalendar calendar, double length, double leftMargin, double rightMargin, double distanceToLeftChartEdge, double distanceToRightChartEdge, CalendarIndexCollection calendarIndices, Func<string, double> measure, Func<int, double> plotAreaCoordinate, string majorFormat, string minorFormat, bool ignoreOverlap)
        {
            // The plot area lies between the margins. Ticks and labels whose coordinate falls
            // outside it are not emitted, although labels may extend past it up to the chart-edge
            // distances.
            double adjustedRight = length - rightMargin;
            double adjustedLeft = leftMargin;

            // State of the last emitted major and minor boundary. Everything is null until the
            // first index is processed, which makes the first spanning call add nothing.
            double? previousMajorCoordinate = null;
            double? previousMinorCoordinate = null;
            string previousMajorLabel = null;
            string previousMinorLabel = null;
            double? previousMajorLabelWidth = null;
            double? previousMinorLabelWidth = null;
            // Last major label text at or left of the right bound; used as a centred fallback when
            // no major label and no major tick survive.
            string lastLabel = null;

            // Places the previous label in the span ending at the current coordinate. Example:
            // previous 100, current 180 gives x = 140; with a width of 60, the label covers 110 to
            // 170. The label's own text and width are not used here, because it is placed only
            // when the next boundary arrives.
            void AddLabelToList(double coordinate, string label, double? previousCoordinate, string previousLabel, double? previousLabelWidth, List<CalendarAxisLabelCoordinate> labels, bool isPriorityLabel)
            {
                if (previousCoordinate == null || previousLabel == null || previousLabelWidth == null)
                    return;

                // it is enough to take only the current width, as we are either big enough, or nothing is considered to overlap further down the road
                // take overlapping labels into account which are at the edges
                var x = previousCoordinate.Value + (coordinate - previousCoordinate.Value) / 2.0;
                // Half-width of the label being placed, which is the previous one, since it
                // occupies the span that starts at previousCoordinate.
                var w2 = previousLabelWidth.Value / 2.0;
                if (x - w2 < -distanceToLeftChartEdge)
                {
                    // Pushes the label right until its left edge sits at the chart edge, but never
                    // left of the plot area. Example: left distance 10, half-width 30 and left
                    // margin 20 give x = max(20, 20) = 20.
                    x = Math.Max(adjustedLeft, -distanceToLeftChartEdge + w2);

                    // make sure we don't overlap with the next label
                    if (x + w2 > coordinate)
                        x = coordinate - w2;
                }
                else if (x + w2 > length + distanceToRightChartEdge)
                {
                    // Mirror image at the right edge: pulls the label left until it fits within
                    // the chart's right edge, without going past the plot area.
                    x = Math.Min(adjustedRight, length + distanceToRightChartEdge - w2);

                    // Make sure we don't overlap with the previous label, i.e. it's guaranteed that the space for two of the labels is enough.
                    // So the line will have to avoid one of them.
                    if (x - w2 < (previousCoordinate ?? 0.0))
                        x = previousCoordinate.Value + w2;
                }

                // Labels whose adjusted centre ends up outside the plot area are dropped.
                if (ApproximatelyGreaterOrEqual(x, adjustedLeft) && ApproximatelyLessOrEqual(x, adjustedRight))
                    labels.Add(new CalendarAxisLabelCoordinate(x, previousLabel, isPriorityLabel));
            }

            // On-tick placement: the current label goes exactly at its own coordinate, as long as
            // it lies within the plot area; the previous-state arguments are not consulted.
            void AddMissedLabelToList(double coordinate, string label, double? previousCoordinate, string previousLabel, List<CalendarAxisLabelCoordinate> labels, bool isPriorityLabel)
            {
                if (ApproximatelyGreaterOrEqual(coordinate, adjustedLeft) && ApproximatelyLessOrEqual(coordinate, adjustedRight))
                    labels.Add(new CalendarAxisLabelCoordinate(coordinate, label, isPriorityLabel));
            }

            // Local functions capture the previous-state variables by reference, so each call
            // reads whatever values they hold at that moment. That is why the label call in the
            // loop must come before the state is updated.
            void AddMajorLabel(double coordinate, string label, double labelWidth, bool isPriorityLabel) => AddLabelToList(coordinate, label, previousMajorCoordinate, previousMajorLabel, previousMajorLabelWidth, m_majorLabels, isPriorityLabel);
            void AddMissedMajorLabel(double coordinate, string label, double labelWidth, bool isPriorityLabel) => AddMissedLabelToList(coordinate, label, previousMajorCoordinate, previousMajorLabel, m_majorLabels, isPriorityLabel);
            void AddMinorLabel(double coordinate, string label, double labelWidth, bool isPriorityLabel) => AddLabelToList(coordinate, label, previousMinorCoordinate, previousMinorLabel, previousMinorLabelWidth, m_minorLabels, isPriorityLabel);
            void AddMissedMinorLabel(double coordinate, string label, double labelWidth, bool isPriorityLabel) => AddMissedLabelToList(coordinate, label, previousMinorCoordinate, previousMinorLabel, m_minorLabels, isPriorityLabel);

            // True when the candidate has two label rows. With a custom major format, that depends
            // only on whether a minor format is given. When true, a major label appears once per
            // change of major text and a minor label at every index; when false, every index gets
            // its own major label.
            var addMajorTicks = !string.IsNullOrEmpty(majorFormat) ? !string.IsNullOrEmpty(minorFormat) : calendarIndices.HasMinorLabel;
            var majorTickMarksForAllValues = calendarIndices.TickMarksForAllValues;
            // With a custom major format, tick marks for all values are kept only when the
            // collection steps at the calendar's own frequency.
            if (!string.IsNullOrEmpty(majorFormat))
                majorTickMarksForAllValues &= calendarIndices.Frequency == calendar.Frequency;

            var minorTickMarksForAllValues = calendarIndices.TickMarksForAllValues;
            // The same frequency restriction applies to the minor row, but only when both custom
            // formats are given.
            if (!string.IsNullOrEmpty(majorFormat) && !string.IsNullOrEmpty(minorFormat))
                minorTickMarksForAllValues &= calendarIndices.Frequency == calendar.Frequency;

            // Spanning placement is used for major labels when there are ticks for all values or a
            // second row, and for minor labels only when both hold; otherwise labels sit on their
            // ticks.
            var addExtraMajorTicks = majorTickMarksForAllValues || addMajorTicks;
            var addExtraMinorTicks = minorTickMarksForAllValues && addMajorTicks;

            AddLabel majorLabelMethod = addExtraMajorTicks ? new AddLabel(AddMajorLabel) : AddMissedMajorLabel;
            AddLabel minorLabelMethod = addExtraMinorTicks ? new AddLabel(AddMinorLabel) : AddMissedMinorLabel;

            int? previousValue = null;
            foreach (var value in calendarIndices)
            {
                // Consecutive duplicates are skipped before previousValue is updated, so a run of
                // equal indices produces one tick.
                if (value == previousValue) // for year collections with additional month steps, we would otherwise regenerate major label in quarter frequency
                    continue;

                previousValue = value;
                // Pixel position from the caller's mapping; it is not clamped, so indices outside
                // the visible area give coordinates outside the margins.
                var coordinate = plotAreaCoordinate(value);
                // Produces both label parts, using custom formats when given and otherwise the
                // collection's label mode.
                FormatPointInTimeParts(locale, languageProvider, includeCentury, calendar, calendarIndices, value, majorFormat, minorFormat, out string labelMajor, out string labelMinor);

                // Starts a new major segment when the major text changes, or at every index in
                // single-row mode.
                if (!addMajorTicks || !Equals(previousMajorLabel, labelMajor))
                {
                    // Custom formats are measured per label; otherwise the collection's
                    // precomputed sample width stands in for every label.
                    var majorLabelWidth = !string.IsNullOrEmpty(majorFormat) ? measure(labelMajor) : calendarIndices.MajorSampleWidth;
                    // The previous label occupies the space after previousMajorCoordinate, so its
                    // width is the one that matters; the current width is only used for the first
                    // boundary.
                    var overlapMajorLabelWidth = previousMajorLabelWidth ?? majorLabelWidth;

                    if (!ignoreOverlap && previousMajorCoordinate.HasValue)
                    {
                        // Example: previous coordinate 100 and width 40 need the next boundary
                        // beyond 145; a boundary at 145 or less rejects the whole candidate,
                        // leaving partial lists for the caller to clear.
                        if (previousMajorCoordinate.Value + overlapMajorLabelWidth + LabelMargin >= coordinate)
                            return false;
                    }

                    // Major tick, emitted only inside the plot area, while the label logic below
                    // still runs for boundaries outside it.
                    if (ApproximatelyGreaterOrEqual(coordinate, adjustedLeft) && ApproximatelyLessOrEqual(coordinate, adjustedRight))
                    {
                        m_ticks.Add(new CalendarAxisTickCoordinate(value, coordinate, true));
                    }

                    // With a nullable left side, the comparison below is false while no previous
                    // boundary exists.
                    if (addMajorTicks)
                    {
                        // make sure the label does overlap with the first tick
                        if (previousMajorCoordinate < adjustedLeft && coordinate - adjustedLeft > overlapMajorLabelWidth)
                            previousMajorCoordinate = adjustedLeft;
                    }

                    // Places the label of the span that ends here, or the current label in on-tick
                    // mode, and flags it as priority when this index is the collection's priority
                    // index.
                    majorLabelMethod(coordinate, labelMajor, majorLabelWidth, value == calendarIndices.PriorityLabelIndex);
                    previousMajorLabel = labelMajor;
                    previousMajorCoordinate = coordinate;
                    previousMajorLabelWidth = majorLabelWidth;

                    // Records the newest major text at or left of the right bound, even when its
                    // coordinate lies left of the plot area.
                    if (ApproximatelyLessOrEqual(coordinate, adjustedRight))
                        lastLabel = labelMajor;
                }
                else if (addMajorTicks && ApproximatelyGreaterOrEqual(coordinate, adjustedLeft) && ApproximatelyLessOrEqual(coordinate, adjustedRight))
                {
                    // Minor tick for an index whose major text did not change, in two-row mode
                    // only.
                    m_ticks.Add(new CalendarAxisTickCoordinate(value, coordinate, false));
                }

                // In two-row mode every index gets a minor label, checked against the previous
                // minor label with the same gap rule as the major row.
                if (addMajorTicks)
                {
                    var minorLabelWidth = !string.IsNullOrEmpty(minorFormat) ? measure(labelMinor) : calendarIndices.MinorSampleWidth;
                    var overlapMinorLabelWidth = previousMinorLabelWidth ?? minorLabelWidth;

                    if (!ignoreOverlap && previousMinorCoordinate.HasValue)
                    {
                        if (previousMinorCoordinate.Value + overlapMinorLabelWidth + LabelMargin >= coordinate)
                            return false;
                    }

                    // Minor labels are never marked as priority.
                    minorLabelMethod(coordinate, labelMinor, minorLabelWidth, false);
                    previousMinorLabel = labelMinor;
                    previousMinorCoordinate = coordinate;
                    previousMinorLabelWidth = minorLabelWidth;
                }
            }

            // Without a minor format, the outermost minor labels are only checked and a failure
            // rejects the candidate; with a minor format, minor labels past the chart edges are
            // trimmed instead.
            if (string.IsNullOrEmpty(minorFormat))
            {
                if (!ignoreOverlap)
                {
                    // the first label coordinates are at 0.0, need to measure on our own
                    if (m_minorLabels.Count > 0)
                    {
                        // make sure that we are not too close towards either edge
                        if (!CheckLabelLeftEdgeOverlap(distanceToLeftChartEdge, measure, m_minorLabels[0]))
                            return false;

                        // Checks the last minor label against the right chart edge; a label that
                        // sticks out rejects the candidate.
                        if (!CheckLabelRightEdgeOverlap(length, distanceToRightChartEdge, measure, m_minorLabels[m_minorLabels.Count - 1]))
                            return false;
                    }
                }
            }
            else
            {
                // With a custom minor format, labels past either chart edge are removed instead of
                // rejecting the candidate.
                RemoveItemsBeforeLeftEdge(distanceToLeftChartEdge, measure, m_minorLabels);
                RemoveItemsAfterRightEdge(length, distanceToRightChartEdge, measure, m_minorLabels);
            }

            // Major labels are always trimmed at both chart edges, in every mode.
            RemoveItemsBeforeLeftEdge(distanceToLeftChartEdge, measure, m_majorLabels);
            RemoveItemsAfterRightEdge(length, distanceToRightChartEdge, measure, m_majorLabels);

            // we only have to add missing labels (at the very end) if there are ticks
            if (addExtraMajorTicks)
            {
                // In spanning mode, the span after the last boundary has no following boundary to
                // trigger its label, so it is built here.
                CalendarAxisLabelCoordinate? lastCalendarAxisLabelCoordinate = null;
                if (m_majorLabels.Count == 0)
                {
                    // Returns the last major tick, or null when no major tick lies inside the plot
                    // area.
                    CalendarAxisTickCoordinate? lastTick = m_ticks.LastOrDefault(t => t.IsMajor);

                    if (lastTick == null)
                    {
                        // With no major tick at all, the most recent visible major text is centred
                        // on the axis.
                        lastCalendarAxisLabelCoordinate = new CalendarAxisLabelCoordinate(length / 2, lastLabel, false);
                    }
                    else
                    {
                        // Pixels left between the last major tick and the axis end.
                        var missingPortion = length - lastTick.Value.Coordinate;
                        var previousMajorLabelWidth2 = majorFormat != null ? measure(previousMajorLabel) : calendarIndices.MajorSampleWidth;

                        // When the remaining space is narrower than the major sample width, the
                        // label starts at the tick and may extend past the axis end; otherwise it
                        // is centred in the remaining span.
                        if (missingPortion < calendarIndices.MajorSampleWidth)
                            lastCalendarAxisLabelCoordinate = new CalendarAxisLabelCoordinate(lastTick.Value.Coordinate + previousMajorLabelWidth2 / 2, previousMajorLabel, false);
                        else
                            lastCalendarAxisLabelCoordinate = new CalendarAxisLabelCoordinate(lastTick.Value.Coordinate + (length - lastTick.Value.Coordinate) / 2, previousMajorLabel, false);
                    }
                }
                else if (previousMajorCoordinate != null)
                {
                    // Example: length 500, last boundary 440 and width 80 give a remainder of 60,
                    // which is less than 80, so the label centres at 480; with a width of 40 it
                    // would centre at 470.
                    var missingPortion = length - previousMajorCoordinate.Value;
                    var lastMajorLabelWidth = !string.IsNullOrEmpty(majorFormat) ? measure(previousMajorLabel) : calendarIndices.MajorSampleWidth;

                    if (missingPortion < lastMajorLabelWidth)
                        lastCalendarAxisLabelCoordinate = new CalendarAxisLabelCoordinate(previousMajorCoordinate.Value + lastMajorLabelWidth / 2, previousMajorLabel, false);
                    else
                        lastCalendarAxisLabelCoordinate = new CalendarAxisLabelCoordinate(previousMajorCoordinate.Value + (length - previousMajorCoordinate.Value) / 2, previousMajorLabel, false);
                }

                // The trailing label is added only if it also fits within both chart edges.
                if (lastCalendarAxisLabelCoordinate != null && CheckLabelLeftEdgeOverlap(distanceToLeftChartEdge, measure, lastCalendarAxisLabelCoordinate.Value) && CheckLabelRightEdgeOverlap(length, distanceToRightChartEdge, measure, lastCalendarAxisLabelCoordinate.Value))
                {
                    m_majorLabels.Add(lastCalendarAxisLabelCoordinate.Value);
                }
            }

            // Reached whenever no collision was found, and always when ignoreOverlap is set.
            return true;
        }

        /// <summary>
        /// Removes labels from the front while the first one sticks out past the left chart edge.
        /// It stops at the first label that fits, so labels after it are not re-checked.
        /// </summary>
        private static void RemoveItemsBeforeLeftEdge(double distanceToLeftChartEdge, Func<string, double> measure, List<CalendarAxisLabelCoordinate> items)
        {
            while (items.Count > 0)
            {
                var calendarAxisMajorLabelCoordinate = items[0];

                if (CheckLabelLeftEdgeOverlap(distanceToLeftChartEdge, measure, calendarAxisMajorLabelCoordinate))
                    break;

                items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Removes labels from the back while the last one sticks out past the right chart edge,
        /// stopping at the first that fits.
        /// </summary>
        private static void RemoveItemsAfterRightEdge(double length, double distanceToRightChartEdge, Func<string, double> measure, List<CalendarAxisLabelCoordinate> items)
        {
            for (var i = items.Count - 1; i >= 0; i--)
            {
                var calendarAxisMajorLabelCoordinate = items[i];

                if (CheckLabelRightEdgeOverlap(length, distanceToRightChartEdge, measure, calendarAxisMajorLabelCoordinate))
                    break;

                items.RemoveAt(i);
            }
        }

        /// <summary>
        /// A label fits on the left when its centre is at or right of 0 and its left edge, using
        /// its measured text width, reaches no further left than the chart edge distance. Example:
        /// centre 10, width 40 and distance 5 put the left edge at -10, which needs 10 pixels, so
        /// the label fails.
        /// </summary>
        private static bool CheckLabelLeftEdgeOverlap(double distanceToLeftChartEdge, Func<string, double> measure, CalendarAxisLabelCoordinate label)
        {
            // The centre of the label is compared with 0, the start of the axis, and not with the
            // left margin.
            if (!ApproximatelyGreaterOrEqual(label.Coordinate, 0.0))
                return false;

            double width = measure(label.Label);
            double leftBoundWhenOverCenter = label.Coordinate - (width / 2);

            // we are over the center of the interpolation line, so we just have to ensure that the line will not cross further down (see previous code)
            return ApproximatelyGreaterOrEqual(distanceToLeftChartEdge + leftBoundWhenOverCenter, 0.0);
        }

        /// <summary>
        /// Mirror of the left check: the centre must be at or before length, and the right edge
        /// must be at or before length plus the right chart edge distance.
        /// </summary>
        private static bool CheckLabelRightEdgeOverlap(double length, double distanceToRightChartEdge, Func<string, double> measure, CalendarAxisLabelCoordinate label)
        {
            // The centre is compared with the axis end, not with the right margin.
            if (!ApproximatelyLessOrEqual(label.Coordinate, length))
                return false;

            double width = measure(label.Label);
            double rightBoundWhenOverCenter = label.Coordinate + (width / 2);

            // we are over the center of the interpolation line, so we just have to ensure that the line will not cross further down (see previous code)
            return ApproximatelyLessOrEqual(rightBoundWhenOverCenter, length + distanceToRightChartEdge);
        }

        /// <summary>
        /// Chooses how an index becomes its two label parts. Custom formats are applied to the
        /// index's time; week and quarter modes on a calendar of another frequency are formatted as
        /// that frequency from the time; everything else goes through the calendar-aware formatter
        /// with the index.
        /// </summary>
        private static void FormatPointInTimeParts(IFormatProvider locale, IFrequencyLanguageProvider languageProvider, bool includeCentury, SeriesCalendar calendar, CalendarIndexCollection calendarIndices, int index, string majorFormat, string minorFormat, out string major, out string minor)
        {
            if (!string.IsNullOrEmpty(majorFormat))
            {
                var time = calendar.GetTimeFromIndex(index);

                try
                {
                    // A format string the time type rejects yields the literal text "ERR", which
                    // is then measured and placed like any other label.
                    major = time.FormatString(majorFormat, locale);
                }
                catch (FormatException)
                {
                    major = "ERR";
                }

                try
                {
                    // An empty minor text without a minor format keeps the two-row logic working,
                    // with an empty second row.
                    if (!string.IsNullOrEmpty(minorFormat))
                        minor = time.FormatString(minorFormat, locale);
                    else
                        minor = string.Empty;
                }
                catch (FormatException)
                {
                    minor = "ERR";
                }
            }
            else if (calendarIndices.LabelMode == SeriesCalendarLabelMode.Week && calendar.Frequency != SeriesCalendarFrequency.Weekly)
            {
                // Week labels on a non-weekly calendar are formatted as if the time were a weekly
                // observation.
                var time = calendar.GetTimeFromIndex(index);
                SeriesCalendarFormatter.FormatPointInTimeParts(locale, languageProvider, SeriesCalendarFrequency.Weekly, SeriesCalendarLabelMode.Week, includeCentury, time, out major, out minor);
            }
            else if (calendarIndices.LabelMode == SeriesCalendarLabelMode.Quarter && calendar.Frequency != SeriesCalendarFrequency.Quarterly)
            {
                // Quarter labels on a non-quarterly calendar are formatted as if the time were a
                // quarterly observation.
                var time = calendar.GetTimeFromIndex(index);
                SeriesCalendarFormatter.FormatPointInTimeParts(locale, languageProvider, SeriesCalendarFrequency.Quarterly, SeriesCalendarLabelMode.Quarter, includeCentury, time, out major, out minor);
            }
            else
            {
                // The default path formats directly from the calendar index in the collection's
                // label mode.
                SeriesCalendarFormatter.FormatPointInTimeParts(calendar, locale, languageProvider, calendarIndices.LabelMode, includeCentury, index, out major, out minor);
            }
        }

        /// <summary>
        /// Lazily yields automatic candidates, generally from finer to coarser steps. The
        /// calendar's frequency picks the entry case, the minimum detail may skip the finer stages,
        /// and goto chains each case into the annual ladder and then into a computed fallback step.
        /// An unknown abbreviation level throws on the first enumeration, and no catch in the
        /// automatic constructor stops it.
        /// </summary>
        private static IEnumerable<CalendarIndexCollection> GetIndices(IFormatProvider locale, SeriesCalendar calendar, IFrequencyLanguageProvider languageProvider, DataRange<int> calendarIndexRange, Func<string, double> measure, Func<int, double> plotAreaCoordinate, TimeAxisMinimumDetail minimumDetail, bool includeCentury, TimeAxisAbbreviationLevel abbreviationLevel, bool alignToLastYear, string majorFormat, string minorFormat)
        {
            // Number of index intervals in the range, used by the fallback step computation.
            int intervalCount = calendarIndexRange.Maximum - calendarIndexRange.Minimum;
            double sampleWidth = 0;
            double majorSampleWidth = 0;

            SeriesCalendarLabelMode[] monthLabelModes;
            switch (abbreviationLevel)
            {
                case TimeAxisAbbreviationLevel.All:
                    monthLabelModes = AllLabelModes;
                    break;
                case TimeAxisAbbreviationLevel.Short:
                    monthLabelModes = ShortLabelModes;
                    break;
                case TimeAxisAbbreviationLevel.NoAbbreviations:
                    monthLabelModes = NoAbbreviationsLabelModes;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(abbreviationLevel), abbreviationLevel, @"Invalid abbreviation level.");
            }

            switch (calendar.Frequency)
            {
                #region Daily and Weekly

                case SeriesCalendarFrequency.Daily:
                    // Day steps are offered only when the minimum detail is Day; otherwise the
                    // daily calendar starts at the monthly stage.
                    if (minimumDetail != TimeAxisMinimumDetail.Day)
                        goto case SeriesCalendarFrequency.Monthly;

                    if (majorFormat.IsNullOrEmpty())
                    {
                        SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.DayOfMonth, includeCentury, out string majorSample, out string minorSample);
                        sampleWidth = measure(minorSample);
                        majorSampleWidth = measure(majorSample);
                    }

                    foreach (var i in StepOneTwoThree) // 3 is necessary because we always assume that we have a process to skip digits in numbers when there are too many labels
                        yield return new DailyStepIndexCollection(calendar, calendarIndexRange, i, SeriesCalendarLabelMode.DayOfMonth, sampleWidth, majorSampleWidth);
                    // Daily calendars continue with monthly candidates after the day steps.
                    goto case SeriesCalendarFrequency.Monthly;

                case SeriesCalendarFrequency.Weekly:
                    // Weekly calendars skip the monthly stage and go straight to annual candidates
                    // when the detail is coarser than Day.
                    if (minimumDetail != TimeAxisMinimumDetail.Day)
                        goto case SeriesCalendarFrequency.Annual;

                    if (majorFormat.IsNullOrEmpty())
                    {
                        SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Week, includeCentury, out string majorSample, out string minorSample);
                        sampleWidth = measure(minorSample);
                        majorSampleWidth = measure(majorSample);
                    }

                    foreach (var i in StepOneTwoFourThrirteen) // 13 is necessary because we always assume that there are 13 weeks in a quarter when generating X*13 limiting special-case steps
                        yield return new WeeklyStepIndexCollection(calendar, calendarIndexRange, i, SeriesCalendarLabelMode.Week, sampleWidth, majorSampleWidth);
                    // After the week steps, weekly calendars also go directly to the annual
                    // ladder.
                    goto case SeriesCalendarFrequency.Annual;

                #endregion

                #region Monthly

                case SeriesCalendarFrequency.Monthly:
                    // Monthly candidates need a minimum detail of Day or Month; any other detail
                    // goes straight to the annual ladder.
                    if (minimumDetail is not (TimeAxisMinimumDetail.Day or TimeAxisMinimumDetail.Month))
                        goto case SeriesCalendarFrequency.Annual;

                    // Step is the outer loop and mode the inner one, so a step of 1 with very
                    // short names is tried before a step of 2 with full names.
                    foreach (int i in StepOneToFour) // 4 is necessary because we always assume that we have a process to skip digits in numbers when there are too many labels
                    {
                        if (majorFormat.IsNullOrEmpty())
                        {
                            // These widths come from the locale's DateTimeFormatInfo month names
                            // and year digit samples, not from the language provider.
                            foreach (var (labelMode, calendarSampleWidth, calendarMajorSampleWidth) in GetMonthLabelConfigurations(locale, monthLabelModes, includeCentury, measure))
                            {
                                yield return new MonthlyIndexCollection(calendar, calendarIndexRange, i, labelMode, calendarSampleWidth, calendarMajorSampleWidth);
                            }
                        }
                        else
                        {
                            // With a custom major format, the Year mode and zero widths are used,
                            // and the labels come from the format strings.
                            yield return new MonthlyIndexCollection(calendar, calendarIndexRange, i, SeriesCalendarLabelMode.Year, 0, 0);
                        }
                    }
                    goto case SeriesCalendarFrequency.Annual;

                case SeriesCalendarFrequency.BiMonthly:
                    // Bimonthly calendars use general step collections with steps 1 and 2.
                    if (minimumDetail is not (TimeAxisMinimumDetail.Day or TimeAxisMinimumDetail.Month))
                        goto case SeriesCalendarFrequency.Annual;

                    foreach (int i in StepOneTwo)
                    {
                        if (majorFormat.IsNullOrEmpty())
                        {
                            foreach (var (labelMode, calendarSampleWidth, calendarMajorSampleWidth) in GetMonthLabelConfigurations(locale, monthLabelModes, includeCentury, measure))
                            {
                                yield return new StepIndexCollection(calendar, calendarIndexRange, i, labelMode, calendarSampleWidth, calendarMajorSampleWidth);
                            }
                        }
                        else
                        {
                            yield return new StepIndexCollection(calendar, calendarIndexRange, i, SeriesCalendarLabelMode.Year, 0, 0);
                        }
                    }
                    goto case SeriesCalendarFrequency.Annual;

                // Quadmonthly calendars also use steps 1 and 2, but measure their widths through
                // the formatter's samples for each mode.
                case SeriesCalendarFrequency.QuadMonthly:
                    if (minimumDetail is not (TimeAxisMinimumDetail.Day or TimeAxisMinimumDetail.Month))
                        goto case SeriesCalendarFrequency.Annual;

                    foreach (int i in StepOneTwo)
                    {
                        if (majorFormat.IsNullOrEmpty())
                        {
                            foreach (var labelMode in monthLabelModes)
                            {
                                SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, labelMode, includeCentury, out string majorSample, out string minorSample);
                                yield return new StepIndexCollection(calendar, calendarIndexRange, i, labelMode, measure(minorSample), measure(majorSample));
                            }
                        }
                        else
                        {
                            yield return new StepIndexCollection(calendar, calendarIndexRange, i, SeriesCalendarLabelMode.Year, 0, 0);
                        }
                    }
                    goto case SeriesCalendarFrequency.Annual;

                #endregion

                #region Halfyearly, Quarterly and Annual

                case SeriesCalendarFrequency.SemiAnnual:
                case SeriesCalendarFrequency.Quarterly:

                    // Semiannual and quarterly calendars share this case: quarter-mode steps 1 and
                    // 2 are offered only for Day or Month detail, and otherwise the annual ladder
                    // follows directly.
                    if (minimumDetail is TimeAxisMinimumDetail.Day or TimeAxisMinimumDetail.Month)
                    {
                        if (majorFormat.IsNullOrEmpty())
                        {
                            SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Quarter, includeCentury, out string majorSample, out string minorSample);
                            sampleWidth = measure(minorSample);
                            majorSampleWidth = measure(majorSample);
                        }

                        foreach (int i in StepOneTwo)
                            yield return new StepIndexCollection(calendar, calendarIndexRange, i, SeriesCalendarLabelMode.Quarter, sampleWidth, majorSampleWidth);
                    }

                    goto case SeriesCalendarFrequency.Annual;

                case SeriesCalendarFrequency.Annual:

                    // Year sample widths, shared by every annual candidate below; they stay at
                    // their earlier values when a custom major format is given.
                    if (majorFormat.IsNullOrEmpty())
                    {
                        SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Year, includeCentury, out string majorSample, out string minorSample);
                        sampleWidth = measure(minorSample);
                        majorSampleWidth = measure(majorSample);
                    }

                    // Tries years 1, 2, 5, 10, 20, 50, 100, 200 and 500. Steps above 2 get the
                    // three replace-alignment variants when aligning to the last year, always
                    // followed by None.
                    foreach (var i in StepOneTenHundred) // several different bases of ten and hundred to detect century and millenium step sizes
                        foreach (var adder in StepOneTwoFive)
                            foreach (var alignment in (alignToLastYear && adder * i > 2 ? new[] { AnnualIndexReplaceAlignment.Both, AnnualIndexReplaceAlignment.Before, AnnualIndexReplaceAlignment.After, AnnualIndexReplaceAlignment.None } : new[] { AnnualIndexReplaceAlignment.None })) // with additional full-year steps
                            {
                                var annualIndexCollection = new AnnualIndexCollection(calendar, calendarIndexRange, adder * i, SeriesCalendarLabelMode.Year, sampleWidth, majorSampleWidth, alignToLastYear, alignment);
                                yield return annualIndexCollection;
                            }

                    // The annual ladder always ends with the computed fallback step.
                    goto default;

                #endregion

                default:

                    // With a custom major format, widths are sampled from the formatted labels at
                    // three indices of the range.
                    if (!majorFormat.IsNullOrEmpty())
                    {
                        majorSampleWidth = GetMaximumFormattedLabelWidth(calendar, calendarIndexRange, locale, measure, majorFormat);
                        sampleWidth = (!string.IsNullOrEmpty(minorFormat) ? GetMaximumFormattedLabelWidth(calendar, calendarIndexRange, locale, measure, minorFormat) : 0);
                    }
                    else
                    {
                        SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Year, includeCentury, out string majorSample, out string minorSample);
                        sampleWidth = measure(minorSample);
                        majorSampleWidth = measure(majorSample);
                    }

                    // Widest expected label plus the required gap between labels.
                    double maxLabelWidth = Math.Max(sampleWidth, majorSampleWidth) + LabelMargin;
                    // Pixel span of the whole index range, taken from the caller's mapping.
                    double length = plotAreaCoordinate(calendarIndexRange.Maximum) - plotAreaCoordinate(calendarIndexRange.Minimum);
                    double maxLabelCount = maxLabelWidth > 0 ? length / maxLabelWidth : length;
                    // Rounds intervalCount / maxLabelCount up, with a minimum of 1. Example: a
                    // 600-pixel span with 40 pixels per label fits 15 labels; 100 intervals give 6
                    // plus 1 for the remainder, so the step is 7. A non-positive label count gives
                    // a single step over the whole interval.
                    int stepSize = maxLabelCount > 0 // otherwise possible division by zero 
                                       ? Math.Max(1, (int) (intervalCount / maxLabelCount) + (intervalCount % maxLabelCount > 0 ? 1 : 0))
                                       : Math.Max(1, intervalCount);
                    // Yearly label mode on a general step collection, with this computed step.
                    yield return new StepIndexCollection(calendar, calendarIndexRange, stepSize, SeriesCalendarLabelMode.Year, sampleWidth, majorSampleWidth);
                    // The computed step is the last candidate; enumeration ends here.
                    yield break;
            }
        }

        /// <summary>
        /// Lazily pairs each month label mode with its minor and major sample widths, in the order
        /// of the given mode array.
        /// </summary>
        private static IEnumerable<(SeriesCalendarLabelMode, double calendarSampleWidth, double calendarMajorSampleWidth)> GetMonthLabelConfigurations(IFormatProvider provider, SeriesCalendarLabelMode[] labelModes, bool includeCentury, Func<string, double> measure)
        {
            foreach (var labelMode in labelModes)
            {
                (var calendarSampleWidth, var calendarMajorSampleWidth) = GetMonthSampleWidths(provider, labelMode, includeCentury, measure);

                yield return (labelMode, calendarSampleWidth, calendarMajorSampleWidth);
            }
        }

        /// <summary>
        /// Every month mode uses year digits as the major sample: four with the century, two
        /// without. The minor sample is the widest full name, the widest abbreviated name, or one
        /// "W" for very short months. The tuple returns the minor width first.
        /// </summary>
        private static (double minorWidth, double majorWidth) GetMonthSampleWidths(IFormatProvider provider, SeriesCalendarLabelMode labelMode, bool includeCentury, Func<string, double> measure)
        {
            double calendarMajorSampleWidth;
            double calendarSampleWidth;
            switch (labelMode)
            {
                case SeriesCalendarLabelMode.FullMonth:
                    calendarMajorSampleWidth = measure(includeCentury ? "9999" : "99");
                    calendarSampleWidth = GetLongMonthSampleWidth(provider, measure);
                    break;

                case SeriesCalendarLabelMode.ShortMonth:
                    calendarMajorSampleWidth = measure(includeCentury ? "9999" : "99");
                    calendarSampleWidth = GetShortMonthSampleWidth(provider, measure);
                    break;

                case SeriesCalendarLabelMode.VeryShortMonth:
                    calendarMajorSampleWidth = measure(includeCentury ? "9999" : "99");
                    calendarSampleWidth = measure("W");
                    break;

                default:
                    // Only the three month modes are accepted; any other mode throws.
                    throw new ArgumentOutOfRangeException(nameof(labelMode), labelMode, @"Only for months.");
            }

            return (calendarSampleWidth, calendarMajorSampleWidth);
        }

        /// <summary>
        /// Returns the widest of the twelve full month names for the provider's DateTimeFormatInfo.
        /// Measuring January first lets a repeated call with the same locale text and measured
        /// width skip the other eleven measurements.
        /// </summary>
        private static double GetLongMonthSampleWidth(IFormatProvider provider, Func<string, double> measure)
        {
            var formatInfo = DateTimeFormatInfo.GetInstance(provider);
            var januaryText = formatInfo.GetMonthName(1);
            var januaryWidth = measure(januaryText);

            // The deconstruction pattern always matches a tuple, so reuse depends only on both the
            // text and the width equalling the stored key. A change of font or measure alters the
            // width and forces a new scan.
            if (LongMonthSampleKey is var (sampleLabel, sampleLabelWidth) && sampleLabel == januaryText && sampleLabelWidth is var januaryWidth2 && januaryWidth2 == januaryWidth)
                return LongMonthSampleWidth;

            var maxWidth = januaryWidth;
            for (var month = 2; month <= 12; month++)
            {
                var monthName = formatInfo.GetMonthName(month);
                var monthNameWidth = measure(monthName);
                if (monthNameWidth > maxWidth)
                    maxWidth = monthNameWidth;
            }

            // The key and the result are stored only after a full scan.
            LongMonthSampleKey = (januaryText, januaryWidth);
            LongMonthSampleWidth = maxWidth;
            return maxWidth;
        }

        /// <summary>
        /// Same cache scheme as the full-name version, applied to abbreviated month names and its
        /// own pair of static fields.
        /// </summary>
        private static double GetShortMonthSampleWidth(IFormatProvider provider, Func<string, double> measure)
        {
            var formatInfo = DateTimeFormatInfo.GetInstance(provider);
            var januaryText = formatInfo.GetAbbreviatedMonthName(1);
            var januaryWidth = measure(januaryText);

            if (ShortMonthSampleKey is var (sampleLabel, sampleLabelWidth) && sampleLabel == januaryText && sampleLabelWidth is var januaryWidth2 && januaryWidth2 == januaryWidth)
                return ShortMonthSampleWidth;

            var maxWidth = januaryWidth;
            for (var month = 2; month <= 12; month++)
            {
                var monthName = formatInfo.GetAbbreviatedMonthName(month);
                var monthNameWidth = measure(monthName);
                if (monthNameWidth > maxWidth)
                    maxWidth = monthNameWidth;
            }

            ShortMonthSampleKey = (januaryText, januaryWidth);
            ShortMonthSampleWidth = maxWidth;
            return maxWidth;
        }

        /// <summary>
        /// Estimates the widest formatted label by formatting only the first, middle and last index
        /// of the range. Example: range 10..20 samples 10, 15 and 20. A format the time rejects is
        /// measured as "ERR".
        /// </summary>
        internal static double GetMaximumFormattedLabelWidth(SeriesCalendar calendar, DataRange<int> calendarIndexRange, IFormatProvider locale, Func<string, double> measure, string format)
        {
            var intervalCount = calendarIndexRange.Maximum - calendarIndexRange.Minimum;
            double maxWidth = 0;

            foreach (int i in new[] { calendarIndexRange.Minimum, calendarIndexRange.Minimum + intervalCount / 2, calendarIndexRange.Maximum })
            {
                var time = calendar.GetTimeFromIndex(i);
                string label;

                try
                {
                    label = time.FormatString(format, locale);
                }
                catch (FormatException)
                {
                    label = "ERR";
                }

                maxWidth = Math.Max(maxWidth, measure(label));
            }

            return maxWidth;
        }

        /// <summary>
        /// True for a strict less-than, or when the values count as equal within
        /// NumericalUtilities' tolerance, so rounding noise at a margin does not drop a tick or a
        /// label.
        /// </summary>
        private static bool ApproximatelyLessOrEqual(double x, double y)
        {
            if (x < y)
                return true;

            return NumericalUtilities.AreValuesApproximatelyEqual(x, y);
        }

        /// <summary>
        /// Greater-than counterpart, using the same tolerance for the equal case.
        /// </summary>
        private static bool ApproximatelyGreaterOrEqual(double x, double y)
        {
            if (x > y)
                return true;

            return NumericalUtilities.AreValuesApproximatelyEqual(x, y);
        }
    }
}
