/*
 * Sorts each channel's series ascending or descending by its own values, or by the values of a
 * referenced channel (relative sorting), optionally keeping only the last N sorted observations.
 * PreCalculation splits the tasks into ordinal and non-ordinal groups and computes one shared
 * output calendar per group. CalculateTask then uses that calendar instead of the series' own and
 * writes either the sorted series or an error message into the task's output.
 */
namespace ZallaRen.Analytics.Analyses.Sort;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Sort;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

public class SortAnalysis : CalculatorWithChannelsBase<SortProperties, SortChannelProperties, SortCalculationTask> {
    private readonly IConverter m_valueConverter;
    private readonly ITitleGenerator m_titleGenerator;

    /// <summary>
    /// These are shared output calendars, one per group, set in PreCalculation and read by every
    /// task; null means a task keeps its input series' calendar.
    /// </summary>
    private SeriesCalendar? m_calendar;
    private SeriesCalendar? m_ordinalCalendar;

    public SortAnalysis(
        IConverter converter,
        ILogger logger,
        IRecordFactory recordFactory,
        IUsageCounter usageCounter,
        ITitleGenerator titleGenerator,
        Func<SortCalculationTask> factory,
        IDictionaryAttributeCollectionSource attributeCollectionSource)
        : base(converter, logger, recordFactory, factory, a => a.AllChannelCalculationResults, _ => true) {
        usageCounter.Increment("Framework.Analysis.Sorting");

        m_valueConverter = converter;
        m_titleGenerator = titleGenerator;

        DictionarySource = attributeCollectionSource;
        ChannelsCanDependOnMultipleInputs = true;
    }

    public override IAnalysisInformation AnalysisInformation => SortAnalysisInformation;

    protected override bool UseConcurrentCalculations => true;

    protected override bool CreatesNewCalendar => true;

    /// <summary>
    /// Reports the referenced sort channel's id as this channel's dependency.
    /// </summary>
    protected override string GetDependencyChannelId(ListChannelBase c) => ((SortChannelProperties)c).SortChannelId;

    protected override bool StoreChannelPropertiesInInternalSettings => true;

    protected override bool PreCalculation(IReadOnlyCollection<SortCalculationTask> calculationTasks, ICalculationCoordinator coordinator) {
        // Grouping by IsOrdinal gives each kind its own calendar; a kind absent from this run
        // leaves its field as it was.
        foreach (var grouped in calculationTasks.GroupBy(t => t.InputCalculationResult.IsOrdinal)) {
            if (grouped.Key) {
                m_ordinalCalendar = CalculateCalendar(grouped);
            }
            else {
                m_calendar = CalculateCalendar(grouped);
            }
        }

        return true;
    }

    protected override bool PostCalculation(IEnumerable<SortCalculationTask> calculationTasks, ICalculationCoordinator coordinator) {
        m_calendar = null;

        return true;
    }

    protected override bool CalculateTask(SortCalculationTask calculationTask, IProgressReportTracker progressReporter) {
        // The input's error message is carried over first, so each early return below still passes
        // it on unless it is replaced.
        calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
        SeriesObservationSortResult result;

        var properties = calculationTask.ChannelProperties;
        var direction = properties.SortDirection;

        var sortChannelResult = calculationTask.RelativeSortChannel;
        // With nothing to sort, the input series is passed through unchanged.
        if (direction == SortDirection.None && sortChannelResult == null) {
            calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
            return true;
        }

        // If the referenced channel produced no series, this channel fails with that channel's
        // error.
        if (sortChannelResult is { Series: null }) {
            calculationTask.OutputCalculationResult.ErrorMessage = $"Error in referenced series '{sortChannelResult.ErrorMessage}'";
            return true;
        }

        // A limit of -1 is rejected and the output series is cleared.
        if (properties.OutputObservationLimit == -1) {
            calculationTask.OutputCalculationResult.Series = null;
            calculationTask.OutputCalculationResult.ErrorMessage = "Invalid number as observation limit.";
            return true;
        }

        var series = calculationTask.InputCalculationResult.Series;
        if (series is null) {
            return true;
        }

        var calendar = series.Calendar;

        // This is called only after result is assigned below. With no limit (null or 0) all sorted
        // values are kept. Otherwise the last values are kept at their own positions: for example,
        // 10 values with limit 3 give start 7, keeping values 7 to 9 at StartIndex + 7. A limit
        // above the count keeps every value.
        ObservationValueCollection GetObservations() {
            if (properties.OutputObservationLimit is null or 0) {
                return new ObservationValueCollection(result.Values, calendar.StartIndex).Trim();
            }

            var length = Math.Min(properties.OutputObservationLimit.Value, result.Values.Length);
            var start = result.Values.Length - length;

            var observations = new ArraySegment<ObservationValue>(result.Values, start, length).ToArray();

            return new ObservationValueCollection(observations, calendar.StartIndex + start).Trim();
        }

        var observationsResult = series.Observations;
        var hasLabels = series.Labels is not null;
        var labels = series.Labels;

        // NB: Relative sorting
        if (sortChannelResult is not null) {
            // Loads the referenced channel's stored settings, overlaid by its list's settings when
            // the channel belongs to a list.
            var sortChannelProperties = calculationTask.GetRelativeChannelProperties(m_valueConverter);
            if (sortChannelProperties is null) {
                Logger.LogError("Unable to find setting for source channel.");
                return true;
            }

            // The direction comes from the referenced channel, not from this one; if the
            // referenced channel has no direction, there is no order to follow and this channel
            // fails.
            direction = sortChannelProperties.SortDirection;
            if (direction == SortDirection.None) {
                calculationTask.OutputCalculationResult.Series = null;
                calculationTask.OutputCalculationResult.ErrorMessage = "Referenced series has no direction set";
                return true;
            }

            var sourceObservations = sortChannelResult.Series!.Observations;
            var excludeMissing = calculationTask.CommonProperties.ExcludeMissingRelativeObservations;

            var instructions = new SeriesObservationSortInstruction[calendar.Count];
            for (var i = 0; i < calendar.Count; i++) {
                // Both series are read at the same absolute index, so each slot pairs the
                // referenced value with this series' value and label.
                var sourceObservationIndex = i + calendar.StartIndex;
                var sourceObservation = sourceObservations[sourceObservationIndex];
                var targetObservation = observationsResult[sourceObservationIndex];

                // When ExcludeMissingRelativeObservations is set, a value whose key is missing
                // becomes Missing and so carries no data into its sorted position.
                if (excludeMissing && sourceObservation.IsMissing) {
                    targetObservation = ObservationValue.Missing;
                }

                var label = hasLabels ? labels![sourceObservationIndex] : null;

                var instruction = new SeriesObservationSortInstruction(sourceObservation, targetObservation, label);
                instructions[i] = instruction;
            }

            result = SeriesObservationValueSorter.Sort(instructions, direction);
        }
        else {
            var source = new Pair<ObservationValue, MetaAttributeCollection?>[calendar.Count];

            for (var i = 0; i < source.Length; i++) {
                var index = i + calendar.StartIndex;
                var label = hasLabels ? labels![index] : null;

                source[i] = Pair.Create(observationsResult[index], label);
            }

            result = SeriesObservationValueSorter.Sort(source, direction);
        }

        // Labels are rebuilt in sorted order so that each stays with its value; input without
        // labels gives output without labels.
        if (hasLabels) {
            labels = new ValueLabels(calendar.StartIndex, result.Labels, m_titleGenerator);
        }

        // Uses the group calendar from PreCalculation when one exists, and otherwise the input
        // series' own calendar.
        var sourceCalendar = calculationTask.InputCalculationResult.IsOrdinal ? m_ordinalCalendar : m_calendar;
        var outputCalendar = sourceCalendar ?? calendar;

        calculationTask.OutputCalculationResult.Series = new Series(
            series.Name,
            series.PrimaryName,
            GetObservations(),
            outputCalendar,
            calculationTask.OutputCalculationResult.MetaAttributes,
            labels);

        return true;
    }

    /// <summary>
    /// As soon as any task sorts nothing or has no limit, returns unchanged the calendar of the
    /// first task seen so far that has a series. Only when every task sorts with a nonzero limit is
    /// the calendar cut using the largest limit: for example, 100 slots with limits 10 and 25 pass
    /// 75 as the second argument. An empty group gives null.
    /// </summary>
    private static SeriesCalendar? CalculateCalendar(IEnumerable<SortCalculationTask> calculationTasks) {
        SeriesCalendar? calendar = null;
        var maxObservationLimit = 1;

        foreach (var task in calculationTasks) {
            calendar ??= task.InputCalculationResult.Series?.Calendar;

            var direction = task.ChannelProperties.SortDirection;
            var relativeChannelResult = task.RelativeSortChannel;

            if (direction != SortDirection.None || relativeChannelResult != null) {
                if (task.ChannelProperties.OutputObservationLimit is { } limit and not 0) {
                    maxObservationLimit = Math.Max(maxObservationLimit, limit);
                    continue;
                }
            }

            return calendar;
        }

        if (calendar is not null && maxObservationLimit < calendar.Count) {
            calendar = new SeriesCalendar(calendar, calendar.Count - maxObservationLimit, 0);
        }

        return calendar;
    }

    public static SortAnalysisInformation SortAnalysisInformation { get; } = new();
}
