/*
 * Scalar analysis in two phases that share a ScalarSettings object held in
 * result.InternalSettings. DoAnnounce needs no data: it orders the inputs, names groups and labels
 * from their meta attributes, keeps the group records stable, and stores an empty output per
 * group. DoCalculate reads the same settings back, rebuilds the same input order through
 * GetIncludedInputs and GetGroupType, and fills each output once. Because both phases select and
 * order the inputs in the same way, a group's index always points to the same members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    /// <summary>
    /// The older Scalar analysis: the included input series, in the order of the sort specification,
    /// are put into groups, and each operation reduces each group to one ordinal series with one
    /// value per member (one series for all inputs, a new group after every N inputs, N interleaved
    /// groups, or one series per input with one value per operation). The groups and labels are
    /// announced from the inputs; the values are calculated once the data is there.
    /// </summary>
    public sealed class ScalarAnalysis : IAnalysis
    {
        private readonly IConverter m_converter;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly ScalarUtilities m_scalarUtilities;
        private readonly IScalarSortSpecificationSource m_sortSpecificationSource;

        public static ScalarAnalysisInformation ScalarAnalysisInformation { get; } = new ScalarAnalysisInformation();

        public ScalarAnalysis(IConverter converter, ITitleGenerator titleGenerator, ScalarUtilities scalarUtilities,
                              IScalarSortSpecificationSource sortSpecificationSource, IUsageCounter usageCounter)
        {
            m_converter = converter;
            m_titleGenerator = titleGenerator;
            m_scalarUtilities = scalarUtilities;
            m_sortSpecificationSource = sortSpecificationSource;
            // The usage counter is incremented once per constructed analysis, not per calculation.
            usageCounter.Increment("Framework.Analysis.Scalar");
        }

        public IAnalysisInformation AnalysisInformation => ScalarAnalysisInformation;

        /// <summary>
        /// The announcement runs without series data, because titles and groups come only from the
        /// inputs' meta attributes.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        public async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When no input series has changed, the earlier announcement stays as it is and true
            // is returned.
            if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
            {
                return true;
            }

            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            // Variables are applied to the stored properties before the record is loaded, so the
            // loaded values are the resolved ones.
            analysisProperties.ApplyVariables(typeof(ScalarProperties), inputData.VariableLookup, m_converter);
            var properties = new ScalarProperties();
            analysisProperties.LoadRecord(properties, m_converter);

            var settings = new ScalarSettings
            {
                GroupCollection = properties.GroupCollection,
                LabelCollection = properties.LabelCollection,
            };
            // The settings are attached to the result first. Later steps fill in the sort
            // specification and the common title components on this same object, and DoCalculate
            // finds it here.
            result.InternalSettings = settings;

            // Without the sort description the inputs keep their own order.
            try
            {
                // Any failure to fetch the specification is swallowed, and the null that results
                // leaves the inputs unsorted.
                settings.SortSpecification = await m_sortSpecificationSource.GetSpecification().ConfigureAwait(false);
            }
            catch (Exception)
            {
                settings.SortSpecification = null;
            }

            // Only lists that are not ordinal are stored as internal settings.
            AnalysisHelper.StoreListsAsInternalSettings<ScalarChannelProperties>(m_converter, inputData, analysisProperties, result, list => !list.IsOrdinal);

            List<ChannelCalculationResult> inputs = GetIncludedInputs(analysisProperties, inputData, result, settings.SortSpecification, true);
            // Operations with no function are dropped, and the rest are ordered by Index.
            // DoCalculate applies the same filter, so both phases see the same operations.
            var operations = properties.Operations.Operations.Where(o => o.Function != ScalarFunction.None).OrderBy(o => o.Index).ToList();
            ScalarGroupOption groupType = GetGroupType(properties);
            // Clamped to at least 1, so the ceiling division and the modulo below never divide by
            // zero.
            int perGroup = Math.Max(1, properties.ChannelsPerGroup);

            await m_scalarUtilities.LoadTitleComponentsAndExcludedMeta(settings.CommonTitleComponents, properties.TitleComponents.TitleComponents.Where(tc => tc.Id != null), inputs).ConfigureAwait(false);

            TitleGeneratorResult titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
                "TimeSeries", inputs.Select(c => c.MetaAttributes ?? MetaAttributeCollection.Empty), cancellationToken: coordinator.CancellationToken).ConfigureAwait(false);

            // Group titles and position labels per grouping: the titles of a contiguous run are
            // joined by CalculateGroupTitle, those of an interleaved set by CalculatePartitionGroupTitle.
            int count = inputs.Count;
            List<string> groupTitles;
            List<string> positionLabels;
            switch (groupType)
            {
                case ScalarGroupOption.NewGroupAfterEvery:
                    // For example, with 7 inputs and 3 per group there are (7+2)/3 = 3 groups:
                    // inputs 0-2, 3-5 and 6. There are min(3,7) = 3 positions, and position 0 is
                    // named from inputs 0, 3 and 6.
                    groupTitles = Enumerable.Range(0, (count + perGroup - 1) / perGroup).Select(g => ScalarAnalysisHelper.CalculateGroupTitle(g, perGroup, titles)).ToList();
                    positionLabels = Enumerable.Range(0, Math.Min(perGroup, count)).Select(p => ScalarAnalysisHelper.CalculatePartitionGroupTitle(Enumerable.Range(0, count).Where(i => i % perGroup == p), titles)).ToList();
                    break;
                case ScalarGroupOption.Partition:
                    // Partition swaps the roles. With 7 inputs and 3 per group, group 0 is inputs
                    // 0, 3 and 6, and the 3 positions are named from the runs 0-2, 3-5 and 6.
                    groupTitles = Enumerable.Range(0, Math.Min(perGroup, count)).Select(g => ScalarAnalysisHelper.CalculatePartitionGroupTitle(Enumerable.Range(0, count).Where(i => i % perGroup == g), titles)).ToList();
                    positionLabels = Enumerable.Range(0, (count + perGroup - 1) / perGroup).Select(p => ScalarAnalysisHelper.CalculateGroupTitle(p, perGroup, titles)).ToList();
                    break;
                case ScalarGroupOption.OneSeriesPerInput:
                    // One group per input, whose positions are the operations.
                    groupTitles = titles.UniqueTitles.ToList();
                    positionLabels = operations.Select(o => o.Label ?? o.DefaultOperationDescription).ToList();
                    break;
                default:
                    // With no inputs there is no group at all. Otherwise there is one group titled
                    // with the common title, and each input is one position.
                    groupTitles = count == 0 ? new List<string>() : new List<string> { titles.CommonTitle ?? string.Empty };
                    positionLabels = titles.UniqueTitles.ToList();
                    break;
            }

            UpdateLabels(properties.LabelCollection, positionLabels);

            // One output per group and operation; with one series per input the operations are
            // the positions, so there is one output per group.
            var wanted = new List<(ScalarGroup Group, ScalarOperation Operation, int Index)>();
            // With one series per input, a single null operation produces one pass, because the
            // calculator handles all operations inside each series.
            foreach (ScalarOperation operation in groupType == ScalarGroupOption.OneSeriesPerInput ? new List<ScalarOperation> { null } : operations)
            {
                for (int g = 0; g < groupTitles.Count; g++)
                {
                    string operationId = operation?.ChannelId;
                    // An existing group is found by its operation id and index, so a group keeps
                    // its ChannelId, and whatever the user set on it, from one announcement to the
                    // next.
                    ScalarGroup group = properties.GroupCollection.Groups.FirstOrDefault(x => x.ParentOperationId == operationId && x.GroupRelativeIndex == g);
                    if (group == null)
                    {
                        group = new ScalarGroup { ChannelId = Manuscript.CreateChannelId(), ParentOperationId = operationId, GroupRelativeIndex = g };
                        properties.GroupCollection.Groups.Add(group);
                    }

                    group.DefaultTitle = groupTitles[g];
                    group.Operation = operation;
                    wanted.Add((group, operation, g));
                }
            }

            // Groups whose operation or index no longer exists are removed. ToList copies them
            // first, so the collection is not changed while it is being enumerated.
            foreach (ScalarGroup stale in properties.GroupCollection.Groups.Except(wanted.Select(w => w.Group)).ToList())
            {
                properties.GroupCollection.Groups.Remove(stale);
            }

            foreach (var (group, operation, index) in wanted)
            {
                List<ChannelCalculationResult> members = GroupMembers(groupType, inputs, index, perGroup);
                group.HasErrorInputChannel = members.Any(m => m.ErrorMessage != null);
                // The output inherits only the attributes that all members share, taken from the
                // members that have attributes.
                var parentMeta = MetaAttributeCollectionUtilities.Intersect(members.Select(m => m.MetaAttributes).Where(m => m != null).ToList());
                string operationDescription = operation == null ? null : operation.Label ?? operation.DefaultOperationDescription;
                MetaAttributeCollection meta = ScalarUtilities.CreateChannelMetaAttributes(group.Title, operationDescription, parentMeta.MakeImmutable(), operation);
                // The output is an ordinal series. It carries the first error among its members,
                // so DoCalculate skips it.
                result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(group.ChannelId, group.ChannelId, group.Title ?? string.Empty, meta, true)
                {
                    ErrorMessage = members.Select(m => m.ErrorMessage).FirstOrDefault(e => e != null)
                });
            }

            return true;
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Nothing is done without settings from DoAnnounce, or once they are marked
            // calculated. This means a second call never recalculates until a new announcement
            // replaces the settings.
            if (result.InternalSettings is not ScalarSettings settings || settings.IsCalculated)
            {
                return Task.FromResult(true);
            }

            var properties = new ScalarProperties();
            analysisProperties.LoadRecord(properties, m_converter);

            // The same ordering as in the announcement, this time without storing settings again.
            List<ChannelCalculationResult> inputs = GetIncludedInputs(analysisProperties, inputData, result, settings.SortSpecification, false);
            var operations = properties.Operations.Operations.Where(o => o.Function != ScalarFunction.None).OrderBy(o => o.Index).ToList();
            ScalarGroupOption groupType = GetGroupType(properties);
            int perGroup = Math.Max(1, properties.ChannelsPerGroup);

            // One ordinal point per label, in position order. Output point p is therefore labelled
            // with the label whose OutputRelativeIndex is p.
            List<ScalarLabel> labels = settings.LabelCollection.Labels.OrderBy(l => l.OutputRelativeIndex).ToList();
            var outputCalendar = new SeriesCalendar(0, labels.Count);
            var valueLabels = new ValueLabels(0, labels.Select(l => l.Text), labels.Select(l => l.Id));

            // Every input is read against the calendar of the first input that has a series.
            SeriesCalendar inputCalendar = inputs.Select(c => c.Series?.Calendar).FirstOrDefault(c => c != null);
            // One series per input uses the channels and operations directly. The other groupings
            // pass the observations and their original frequency, in input order, so a member is
            // addressed by its index.
            IScalarSeriesCalculator calculator = groupType == ScalarGroupOption.OneSeriesPerInput
                ? new ScalarSeriesCalculatorPerInputChannel(inputs, operations, outputCalendar, valueLabels)
                : new ScalarSeriesCalculator(inputs.Select(c => ScalarUtilities.GetObservationsAndOriginalFrequency(c.Series)).ToList(), inputCalendar, outputCalendar, valueLabels, groupType);

            foreach (ScalarGroup group in settings.GroupCollection.Groups)
            {
                ChannelCalculationResult output = result.OrdinalSeries.FindChannelCalculationResult(group.ChannelId);
                // Outputs that were not stored, or that already carry an error from a member, keep
                // no series.
                if (output == null || output.ErrorMessage != null)
                {
                    continue;
                }

                // For example, with fixed groups of 3, group 2 starts at input 6. For the other
                // groupings the group index itself is passed to the calculator together with
                // perGroup.
                int first = groupType == ScalarGroupOption.NewGroupAfterEvery ? group.GroupRelativeIndex * perGroup : group.GroupRelativeIndex;
                try
                {
                    ScalarCalculationResult calculation = calculator.CalculateScalarSeries(group.Operation, first, perGroup, new MetaAttributeCollection(output.MetaAttributes));
                    output.Series = calculation.Series;
                    output.ErrorMessage = calculation.ErrorMessage;
                }
                catch (InvalidDateRangeException ex)
                {
                    // Only an invalid date range is caught and turned into the group's error. Any
                    // other exception leaves the loop.
                    output.ErrorMessage = ex.Message;
                }
            }

            settings.IsCalculated = true;
            return Task.FromResult(true);
        }

        private static ScalarGroupOption GetGroupType(ScalarProperties properties)
        {
            // Groups of a fixed size and interleaved groups apply only while groups are turned on.
            return !properties.UseGroups && properties.ChannelGroupType is ScalarGroupOption.NewGroupAfterEvery or ScalarGroupOption.Partition
                ? ScalarGroupOption.OneSeries
                : properties.ChannelGroupType;
        }

        private List<ChannelCalculationResult> GetIncludedInputs(AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result, ScalarSortSpecification sortSpecification, bool storeSettings)
        {
            var included = new List<(ScalarChannelProperties Properties, ChannelCalculationResult Channel)>();
            foreach (ChannelCalculationResult channel in inputData.TimeSeries.ChannelCalculationResults)
            {
                // The settings are stored once, when the inputs are announced.
                var channelProperties = storeSettings
                    ? AnalysisHelper.LoadChannelPropertiesAndStoreSettings<ScalarChannelProperties>(m_converter, result, analysisProperties, channel)
                    : AnalysisHelper.LoadChannelProperties<ScalarChannelProperties>(m_converter, result, analysisProperties, channel);
                // The channel id and the meta attributes are set on the properties, because the
                // sort specification compares these property objects.
                channelProperties.AnalysisChannelId = channel.Id;
                channelProperties.MetaAttributes = channel.MetaAttributes;
                if (channelProperties.IsIncluded)
                {
                    included.Add((channelProperties, channel));
                }
            }

            // The view orders its channels by the same specification, so its group numbers match.
            IEnumerable<(ScalarChannelProperties Properties, ChannelCalculationResult Channel)> ordered = sortSpecification == null ? included : included.OrderBy(c => c.Properties, sortSpecification);
            return ordered.Select(c => c.Channel).ToList();
        }

        private static List<ChannelCalculationResult> GroupMembers(ScalarGroupOption groupType, List<ChannelCalculationResult> inputs, int index, int perGroup)
        {
            // For example, with 7 inputs and perGroup 3, fixed group 2 is [6], partition 1 is
            // inputs 1 and 4, and one series per input gives the single input at the index. Any
            // other grouping uses all inputs.
            return groupType switch
            {
                ScalarGroupOption.NewGroupAfterEvery => inputs.Skip(index * perGroup).Take(perGroup).ToList(),
                ScalarGroupOption.Partition => inputs.Where((_, i) => i % perGroup == index).ToList(),
                ScalarGroupOption.OneSeriesPerInput => inputs.Skip(index).Take(1).ToList(),
                _ => inputs,
            };
        }

        private static void UpdateLabels(ScalarLabels labels, List<string> positionLabels)
        {
            // A label keeps its id and user text at its position; positions beyond the count go.
            foreach (ScalarLabel stale in labels.Labels.Where(l => l.OutputRelativeIndex >= positionLabels.Count).ToList())
            {
                labels.Labels.Remove(stale);
            }

            // Each position 0 to Count-1 gets a label, either the existing one or a new one with a
            // new id. Only DefaultText is refreshed on it.
            for (int p = 0; p < positionLabels.Count; p++)
            {
                ScalarLabel label = labels.Labels.FirstOrDefault(l => l.OutputRelativeIndex == p);
                if (label == null)
                {
                    label = new ScalarLabel { Id = Manuscript.CreateChannelId(), OutputRelativeIndex = p };
                    labels.Labels.Add(label);
                }

                label.DefaultText = positionLabels[p];
            }
        }
    }
}
