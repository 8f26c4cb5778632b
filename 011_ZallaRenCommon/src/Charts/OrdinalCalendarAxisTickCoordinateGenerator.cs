using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common.Charts;

/// <summary>
/// Lays out ticks and labels for an integer index axis, choosing a step so that labels do not
/// overlap.
/// </summary>
public class OrdinalCalendarAxisTickCoordinateGenerator : ICalendarAxisTickCoordinateGenerator
{
    private static readonly int[] StepOneTwoFive = new[] { 1, 2, 5 };

    private List<CalendarAxisTickCoordinate> m_ticks;

    private List<CalendarAxisLabelCoordinate> m_majorLabels;

    /// <summary>
    /// This constructor analyzes the chart surface and determines the optimal step / frequency that
    /// can be used to <b>prevent overlaps in values labels</b> in the axis. This should only be
    /// used when the chart axis <see cref="ChartAxisLabelOverlapPolicy" /> is set <b>PreferFit</b>.
    /// </summary>
    /// <param name="valueLabels">This parameter is optional, pass <c>null</c> if not used.</param>
    public OrdinalCalendarAxisTickCoordinateGenerator(IFormatProvider formatProvider, IFrequencyLanguageProvider frequencyLanguageProvider, Language dataLanguage, ValueLabels valueLabels, DataRange<int> range, double axisLength, Func<string, double> measure, Func<int, double> plotAreaCoordinate)
    {
        int indexRange = range.Maximum - range.Minimum;

        if (valueLabels == null)
        {
            // This is optimized for quality, it picks the smallest step size that comfortably fits
            for (int powers = 0; powers < 6; powers++)
            {
                foreach (int multiplier in StepOneTwoFive)
                {
                    int step = multiplier * (int)Math.Pow(10, powers);

                    if (!CreateTicksAndLabels(new StepCollection(range, step), plotAreaCoordinate, step == 1, i => i.ToString(formatProvider), measure, stopAtFirstOverlap: true))
                    {
                        return;
                    }
                }
            }

            // If we didn't find a step size yet that prevents overlap, we will have to use a number
            // that is not a multiple of 10 or 5, so we have to determine the smallest step size that
            // might fit.

            // For this we calculate the largest value of the two endpoints and calculate how many
            // times it fits in the chart surface in total, that gives us a starting point
            double minLength = measure(range.Minimum.ToString(formatProvider));
            double maxLength = measure(range.Maximum.ToString(formatProvider));
            double candidate = Math.Max(minLength, maxLength);
            double maxLabels = axisLength / candidate;

            // Rounds up to the number of indices per label that can fit. For example, a range of
            // 100 with room for 30 labels gives a step of 4.
            int fittingStep = Math.Max(1, (int)(indexRange / maxLabels) + (indexRange % maxLabels > 0 ? 1 : 0));

            // This fallback does not set LabelsOverlap, so the property stays false here.
            CreateTicksAndLabels(new StepCollection(range, fittingStep), plotAreaCoordinate, fittingStep == 1, i => i.ToString(formatProvider), measure, false);
        }
        else
        {
            // Step size is always 1
            LabelsOverlap = CreateTicksAndLabels(new StepCollection(range, 1), plotAreaCoordinate, true, i => valueLabels.GetFullDescription(i, formatProvider, frequencyLanguageProvider, dataLanguage), measure, false);
        }
    }

    /// <summary>
    /// This constructor uses a user-defined step / frequency to calculate the major tick / value labels in the calendar axis.
    /// </summary>
    public OrdinalCalendarAxisTickCoordinateGenerator(IFormatProvider formatProvider, IFrequencyLanguageProvider frequencyLanguageProvider, Language dataLanguage, ValueLabels valueLabels, DataRange<int> range, Func<string, double> measure, Func<int, double> plotAreaCoordinate, int manualStepLength)
    {
        if (valueLabels == null)
        {
            CreateTicksAndLabels(new StepCollection(range, manualStepLength), plotAreaCoordinate, manualStepLength == 1, i => i.ToString(formatProvider), measure, false);
        }
        else
        {
            LabelsOverlap = CreateTicksAndLabels(new StepCollection(range, manualStepLength), plotAreaCoordinate, manualStepLength == 1, i => valueLabels.GetFullDescription(i, formatProvider, frequencyLanguageProvider, dataLanguage), measure, false);
        }
    }

    public bool LabelsOverlap { get; }

    public IEnumerable<CalendarAxisLabelCoordinate> MajorLabels => m_majorLabels;

    public IEnumerable<CalendarAxisLabelCoordinate> MinorLabels => Array.Empty<CalendarAxisLabelCoordinate>();

    public IReadOnlyList<CalendarAxisTickCoordinate> Ticks => m_ticks;

    #region Private methods

    /// <summary>
    /// Returns true when any labels overlap. With stopAtFirstOverlap it returns before storing, so
    /// the ticks and labels from an earlier call are kept.
    /// </summary>
    private bool CreateTicksAndLabels(IEnumerable<int> indices, Func<int, double> plotAreaCoordinate, bool tickMarksForAllValues, Func<int, string> generateLabel, Func<string, double> measureLabel, bool stopAtFirstOverlap)
    {
        string previousLabel = null;
        double? previousCoordinate = null;

        // Keep track of where the previous label ends, this is used to detect overlapping labels
        double? lastLabelEnd = null;

        // When there is a tick for every value, each label is centred in the gap after its own
        // tick rather than on it.
        AddLabel labelAddCallback = tickMarksForAllValues ? AddLabelBetweenTickMarks : (AddLabel)AddLabelAtTickMark;

        var ticks = new List<CalendarAxisTickCoordinate>();
        var labels = new List<CalendarAxisLabelCoordinate>();
        bool overlap = false;
        int index = 0;

        // First phase, add all the ticks with accompanying labels
        foreach (int i in indices)
        {
            string label = generateLabel(i);
            double coordinate = plotAreaCoordinate(i);

            ticks.Add(new CalendarAxisTickCoordinate(i, coordinate, true));

            // For tick marks between values, a label is only added between two ticks, when we
            // have the coordinate for the next tick, so it is a delayed thing
            labelAddCallback(coordinate, label, previousCoordinate, previousLabel, labels);

            previousLabel = label;
            previousCoordinate = coordinate;
            index = i;

            if (!overlap)
            {
                if (tickMarksForAllValues)
                {
                    // Tick marks between values are a special case, a previous label is only added
                    // when we know we have a coordinate for the next tick
                    if (labels.Count > 0)
                    {
                        var label1 = labels[labels.Count - 1];
                        var tick1 = ticks[ticks.Count - 1];
                        double label1Size = measureLabel(label1.Label);

                        // The newest label is centred between the previous two ticks; overlap
                        // means its right half runs past the latest tick.
                        if (label1.Coordinate + (label1Size / 2) > tick1.Coordinate)
                        {
                            if (stopAtFirstOverlap)
                            {
                                // We can exit the method early, there are overlaps anyway so
                                // the rest would be irrelevant
                                return true;
                            }

                            overlap = true;
                        }
                    }
                }
                else
                {
                    // Tick marks at values
                    // This is a bit simpler, also, we don't need to remember previous labels, since
                    // there is one centered on each tick mark

                    // Don't do it the first time
                    if (!lastLabelEnd.HasValue)
                    {
                        lastLabelEnd = coordinate + (measureLabel(label) / 2);
                    }
                    else
                    {
                        double halfLabelWidth = measureLabel(label) / 2;
                        double labelStart = coordinate - halfLabelWidth;

                        if (labelStart < lastLabelEnd)
                        {
                            if (stopAtFirstOverlap)
                            {
                                // We can exit the method early, there are overlaps anyway so
                                // the rest would be irrelevant
                                return true;
                            }

                            overlap = true;
                        }

                        lastLabelEnd = coordinate + halfLabelWidth;
                    }
                }
            }
        }

        // Second phase, handle the extra tick with extra label
        // This is only done when we are using tick marks between values.
        // It is to draw the very last tick to close the axis
        if (tickMarksForAllValues)
        {
            // Closes the axis with a tick position one past the last index, so the final label
            // gets a gap to sit in. An empty index range places this at index 1.
            AddLabelBetweenTickMarks(plotAreaCoordinate(index + 1), string.Empty, previousCoordinate.GetValueOrDefault(), previousLabel, labels);

            if (!overlap && labels.Count > 1)
            {
                // Do the last label-to-tick count, to see if they overlap
                var label = labels[labels.Count - 1];
                var tick = ticks[ticks.Count - 1];
                double labelSize = measureLabel(label.Label);

                // This compares the left edge of the final label with the last tick in the list.
                if ((label.Coordinate - (labelSize / 2)) < tick.Coordinate)
                {
                    if (stopAtFirstOverlap)
                    {
                        // We can exit the method early, there are overlaps anyway so
                        // the rest would be irrelevant
                        return true;
                    }

                    overlap = true;
                }
            }
        }

        m_ticks = ticks;
        m_majorLabels = labels;

        return overlap;
    }

    private static void AddLabelAtTickMark(double coordinate, string label, double? previousCoordinate, string previousLabel, List<CalendarAxisLabelCoordinate> labels)
    {
        labels.Add(new CalendarAxisLabelCoordinate(coordinate, label, false));
    }

    private static void AddLabelBetweenTickMarks(double coordinate, string label, double? previousCoordinate, string previousLabel, List<CalendarAxisLabelCoordinate> labels)
    {
        if (previousCoordinate.HasValue)
        {
            // The label is centered between the previous tick and this one
            labels.Add(new CalendarAxisLabelCoordinate(previousCoordinate.Value + ((coordinate - previousCoordinate.Value) / 2), previousLabel, false));
        }
    }

    #endregion

    #region Private types

    /// <summary>
    /// This scans the whole range with the provided step size, selecting index values that
    /// might be used as a goal post for the handler labels.
    /// </summary>
    private sealed class StepCollection : IEnumerable<int>
    {
        private DataRange<int> m_range;

        private int m_step;

        public StepCollection(DataRange<int> range, int step)
        {
            m_range = range;
            m_step = step;
        }

        /// <summary>
        /// The maximum is included only when it lies on the step grid; the step must be positive or
        /// this loop never ends.
        /// </summary>
        public IEnumerator<int> GetEnumerator()
        {
            int index = m_range.Minimum;

            while (index <= m_range.Maximum)
            {
                yield return index;

                index += m_step;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    #endregion

    private delegate void AddLabel(double coordinate, string label, double? previousCoordinate, string previousLabel, List<CalendarAxisLabelCoordinate> labels);
}
