/*
 * Reconciles calendar channels with the value ids that series labels carry over the inclusive
 * index range start..end. It builds an index-to-id map, relocates or fills in each channel,
 * removes channels that don't fit, sorts the rest by index and returns the map.
 */
namespace ZallaRen.Analytics.Analyses
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    internal static class ValueIdHelper
    {

        public static Dictionary<int, string> UpdateCalendarIndex<T>(int start, int end, IChartPresentation properties, SeriesCalendar calendar, Series[] series, ObservableCollection<T> channels) where T : ICalendarIndexItem
        {
            var allIndices = Enumerable.Range(start, end - start + 1)
                .Select((i) =>
                {
                    // Each series contributes its label's ValueId, or null if the series, its
                    // labels or that label is absent; AllSameOrDefault merges them, and empty
                    // results are dropped next.
                    var valueId = series.Select((s) => s?.Labels?[i]?.TryGetFirstValue("ValueId", out string v) == true ? v : null).AllSameOrDefault();
                    return (i, valueId);
                })
                .Where((t) => !t.valueId.IsNullOrEmpty())
                .ToList();

            // Reverse lookup used to move channels that already carry a value id onto that id's
            // index.
            var valueIds = allIndices.ToDictionaryLastIfKeyDuplicate((t) => t.valueId, (t) => t.i);

            var indices = allIndices.ToDictionary((t) => t.i, (t) => t.valueId);

            var usedIndices = new HashSet<int>();
            var unusedChannels = new List<T>();
            foreach (var channel in channels)
            {
                if (!channel.ValueId.IsNullOrEmpty())
                {
                    if (valueIds.TryGetValue(channel.ValueId, out var index))
                    {
                        channel.Index = index;
                        channel.PointInTime = new PointInTime(calendar, index);
                    }
                    else
                    {
                        unusedChannels.Add(channel);
                        continue;
                    }
                }
                else
                {
                    // Without a value id, the index comes from the channel's point in time at the
                    // end of its interval.
                    channel.Index = channel.PointInTime.GetCalendarIndex(calendar, endOfInterval: true);
                    channel.ValueId = indices.TryGetValue(channel.Index, out var v) ? v : null;
                }

                // HashSet.Add returns false on a repeat, so a second channel on the same index is
                // removed; only this removal path sets SaveAllProperties.
                if (!usedIndices.Add(channel.Index) || channel.Index < start || channel.Index > end)
                {
                    unusedChannels.Add(channel);
                    properties.SaveAllProperties = true;
                }
            }

            // Removal is deferred until after the loop so the collection isn't modified while it
            // is enumerated.
            unusedChannels.ForEach((c) => channels.Remove(c));
            channels.Sort((c) => c.Index);

            return indices;
        }
    }
}
