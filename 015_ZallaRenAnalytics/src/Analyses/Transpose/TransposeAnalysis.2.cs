/*
 * Turns a set of ordinal series into their transpose during announcement: each observation
 * position of the included channels becomes one output series, and each included channel becomes
 * one ordinal value inside those series. DoAnnounce loads the analysis and per-channel properties,
 * keeps the output label and output series lists in TransposeProperties in step with the current
 * data, builds a row-by-channel value matrix, and stores excluded channels unchanged apart from a
 * zero-based calendar. DoCalculate does no work and returns true, so all results come from
 * DoAnnounce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;

using IConverter = ZallaRen.Common.IConverter;

namespace ZallaRen.Analytics.Analyses.Transpose
{
    public sealed class TransposeAnalysis : IAnalysis
    {
        /// <summary>
        /// Used to load the record and per-channel property objects from the stored analysis
        /// properties.
        /// </summary>
        private readonly IConverter m_converter;

        public static TransposeAnalysisInformation TransposeAnalysisInformation { get; } = new TransposeAnalysisInformation();

        /// <summary>
        /// True because the whole transposition runs in DoAnnounce, which reads inputData.
        /// </summary>
        public bool NeedDataForAnnouncement { get; } = true;

        public TransposeAnalysis(IConverter converter, IUsageCounter counter)
        {
            m_converter = converter;
            // The usage counter is incremented once for each constructed instance.
            counter.Increment("Framework.Analysis.Transpose");
        }

        public IAnalysisInformation AnalysisInformation
        {
            get { return TransposeAnalysisInformation; }
        }

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When no ordinal series has changed, the previous result is kept as it is and nothing
            // is rebuilt.
            if (!AnalysisHelper.HasSomeOrdinalSeriesChanged(analysisProperties, inputData, result))
            {
                return Task.FromResult(true);
            }

            // The result is emptied and set up again before refilling, so series from an earlier
            // run cannot linger.
            result.ClearAll();
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            var properties = analysisProperties.LoadRecord<TransposeProperties>(m_converter);
            result.InternalSettings = properties;

            AnalysisHelper.StoreListsAsInternalSettings<TransposeChannelProperties>(m_converter, inputData, analysisProperties, result, list => list.IsOrdinal);

            // Sorting by Id fixes the column order of the transposed values; each tuple pairs a
            // channel's loaded settings with the channel itself.
            var channels = inputData.OrdinalSeries.ChannelCalculationResults.OrderBy(c => c.Id).Select(channel => (AnalysisHelper.LoadChannelPropertiesAndStoreSettings<TransposeChannelProperties>(m_converter, result, analysisProperties, channel), channel)).ToList();
            var includedChannels = channels.Where(v => v.Item1.IsIncluded).ToList();

            // With nothing included, the result stays cleared and newly initiated but holds no
            // series.
            if (includedChannels.Count == 0)
            {
                return Task.FromResult(true);
            }

            var includedChannelIds = includedChannels.ToHashSet(c => c.Item2.Id);

            // A copy is iterated because labels are removed from the same list; labels of channels
            // that are no longer included are dropped.
            foreach (var t in properties.OutputLabels.Items.ToArray())
            {
                if (!includedChannelIds.Contains(t.Id))
                {
                    properties.OutputLabels.Items.Remove(t);
                }
            }

            for (var channelIndex = 0; channelIndex < includedChannels.Count; channelIndex++)
            {
                var c = includedChannels[channelIndex].Item2;

                // The label text is assembled from the selected title components in this order:
                // series description, list description, then the AnalysesDescription meta
                // attribute, each added with JoinNotEmptyWithComma.
                var description = IsTitleSelected(TitleOptions.SeriesName) ? c.Description : null;

                if (IsTitleSelected(TitleOptions.ListName))
                {
                    var list = inputData.Lists.ListFromListId(c.ListId);
                    if (list != null) description = description.JoinNotEmptyWithComma(list.Description);
                }

                if (IsTitleSelected(TitleOptions.AnalysisText) && c.MetaAttributes != null)
                {
                    if (c.MetaAttributes.TryGetFirstValue("AnalysesDescription", out string title)) description = description.JoinNotEmptyWithComma(title);
                }

                // An existing label only gets a new default; a new one is inserted at the
                // channel's position, or appended when the list is shorter, so label order follows
                // channel order.
                var outputLabel = properties.OutputLabels.Items.FirstOrDefault(l => l.Id == c.Id);

                if (outputLabel != null)
                {
                    outputLabel.Default = description;
                }
                else
                {
                    if (channelIndex < properties.OutputLabels.Items.Count)
                    {
                        properties.OutputLabels.Items.Insert(channelIndex, new TextAndDefault(c.Id, description));
                    }
                    else
                    {
                        properties.OutputLabels.Items.Add(new TextAndDefault(c.Id, description));
                    }
                }
            }

            // The first included channel with a series sets the row count and the index range read
            // from every channel; with none, the output series list is emptied and nothing is
            // stored.
            var firstInputSeries = includedChannels.Select(c => c.Item2.Series).Where(s => s != null).FirstOrDefault();

            if (firstInputSeries == null)
            {
                properties.OutputSeries.Items.Clear();
                return Task.FromResult(true);
            }

            var length = firstInputSeries.Calendar.Count;

            // One row per observation position, each row holding one value per included channel in
            // the sorted order.
            var output = new List<ObservationValue[]>(length);
            for (var i = 0; i < length; i++)
            {
                output.Add(new ObservationValue[includedChannels.Count]);
            }

            for (var channelIndex = 0; channelIndex < includedChannels.Count; channelIndex++)
            {
                var s = includedChannels[channelIndex].Item2.Series;

                // observationIndex walks the absolute indices of the first series' calendar while
                // outputIndex counts from zero; with StartIndex 3 and Count 2, indices 3 and 4
                // fill rows 0 and 1.
                for (int outputIndex = 0, observationIndex = firstInputSeries.Calendar.StartIndex;
                        observationIndex < firstInputSeries.Calendar.StartIndex + firstInputSeries.Calendar.Count;
                        observationIndex++, outputIndex++)
                {
                    // A channel without a series, or one whose observations begin after this
                    // index, contributes a missing value.
                    if (s == null || s.Observations.StartIndex > observationIndex)
                    {
                        output[outputIndex][channelIndex] = ObservationValue.Missing;
                    }
                    else
                    {
                        output[outputIndex][channelIndex] = s.Observations[observationIndex];
                    }
                }
            }


            // The meta attributes that all included channels share become the base for every
            // transposed series.
            var intersectedMetaAttributes = new[] { MetaAttributeCollectionUtilities.Intersect(includedChannels.Select(v => v.Item2.MetaAttributes).Where(l => l != null).ToList()) };

            // These labels name the positions inside each transposed series, one per included
            // channel, starting at 0.
            var outputLabels = new ValueLabels(0, properties.OutputLabels.Items.Select(l => l.Actual).ToList());

            // The shared calendar must fit both the transposed series and the longest excluded
            // series; three included channels and an excluded series of five observations give a
            // length of 5.
            var calendarLength = channels.Where(v => !v.Item1.IsIncluded).Select(v => v.Item2.Series).Select(s => s?.Observations.Count ?? 0).DefaultIfEmpty().Max();
            var calendar = new SeriesCalendar(0, Math.Max(includedChannels.Count, calendarLength));

            var excludedChannels = channels.Where(v => !v.Item1.IsIncluded).Select(v => v.Item2).ToList();
            foreach (var c in excludedChannels)
            {
                // Excluded channels pass through with their series moved onto the shared
                // zero-based calendar.
                result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(c)
                {
                    Series = TimeOffsetSeries(c.Series)
                });
            }

            inputData.CopyPassThroughLists(result, excludedChannels);

            for (int i = 0; i < length; ++i)
            {
                // Without labels on the first series, the row number itself becomes the name.
                var name = firstInputSeries.Labels?.GetFullDescription(firstInputSeries.Calendar.StartIndex + i) ?? i.ToString();
                // Output ids are BaseOutputId plus a four-digit row number, so row 7 gets the
                // suffix 0007.
                var id = $"{properties.BaseOutputId}{i:D4}";
                var textAndDefault = properties.OutputSeries.Items.FirstOrDefault(s => s.Id == id);

                if (textAndDefault != null)
                {
                    textAndDefault.Default = name;
                }
                else
                {
                    if (i < properties.OutputSeries.Items.Count)
                    {
                        properties.OutputSeries.Items.Insert(i, textAndDefault = new TextAndDefault(id, name));
                    }
                    else
                    {
                        properties.OutputSeries.Items.Add(textAndDefault = new TextAndDefault(id, name));
                    }
                }

                // Each series gets a copy of the shared attributes plus an ordinal frequency and
                // its own full description, then is made immutable.
                var metaAttributes = new MetaAttributeCollection(intersectedMetaAttributes[0], false)
                {
                     { "Frequency", "ordinal" },
                     { "FullDescription", textAndDefault.Actual }
                }.MakeImmutable();

                var series = new Series(
                        textAndDefault.Actual,
                        null,
                        new ObservationValueCollection(output[i], 0),
                        calendar,
                        metaAttributes,
                        outputLabels
                );

                result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(textAndDefault.Id, textAndDefault.Id, textAndDefault.Actual, metaAttributes, isOrdinal: true)
                {
                    Series = series
                });
            }

            // Entries left over from an earlier run with more rows are removed; 10 stored entries
            // and 6 rows drop entries 6 to 9.
            while (properties.OutputSeries.Items.Count > length)
            {
                properties.OutputSeries.Items.RemoveAt(length);
            }

            return Task.FromResult(true);

            // An option counts as selected only when it is present in TitleComponents and marked
            // included.
            bool IsTitleSelected(TitleOptions o) => properties.TitleComponents.Items.FirstOrDefault(t => t.Option == o)?.IsIncluded == true;

            // Keeps the series' values but places them on the shared calendar, rebasing the
            // observations to start at 0 unless they already do; null stays null.
            Series TimeOffsetSeries(Series s)
            {
                if (s == null)
                {
                    return null;
                }

                return new Series(
                    s.Name,
                    s.PrimaryName,
                    s.Observations.StartIndex == 0 ? s.Observations : new ObservationValueCollection(s.Observations, 0),
                    calendar,
                    s.MetaAttributes,
                    s.Labels
                );
            }
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            return Task.FromResult(true);
        }
    }
}
