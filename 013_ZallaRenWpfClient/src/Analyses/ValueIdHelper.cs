/*
 * Reconciles calendar-indexed channels with the ValueId labels that the series carry between start
 * and end inclusive, then drops channels that no longer fit. The returned map goes from index to
 * id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses
{
  internal static class ValueIdHelper
  {
    public static Dictionary<int, string> UpdateCalendarIndex<T>(int start, int end, IChartPresentation properties, 
      SeriesCalendar calendar, Series[] series, ObservableCollection<T> channels) where T : ICalendarIndexItem
    {
      // Example: start 3 and end 5 give indexes 3, 4 and 5. For each index, the ids from all
      // series are merged with AllSameOrDefault, and empty results are dropped.
      var valueIds = Enumerable.Range(start, end - start + 1).
        Select(i => (i, series.Select(s => s?.Labels?[i]?.TryGetFirstValue<string>("ValueId", out var valueId) == true ? valueId : null).AllSameOrDefault()))
        .Where(t => !string.IsNullOrEmpty(t.Item2)).ToList();
      var indexes = valueIds.ToDictionaryLastIfKeyDuplicate(t => t.Item2, t => t.Item1);
      // These keys come from the range and are distinct, so ToDictionary cannot meet a duplicate.
      var ids = valueIds.ToDictionary(t => t.Item1, t => t.Item2);
      var calendarIndexes = new HashSet<int>();
      var invalidChannels = new List<T>();
      foreach (var channel in channels)
      {
        if (!string.IsNullOrEmpty(channel.ValueId))
        {
          if (indexes.TryGetValue(channel.ValueId, out var index))
          {
            (channel.Index, channel.PointInTime) = (index, new PointInTime(calendar, index));
          }
          else
          {
            invalidChannels.Add(channel);
            continue;
          }
        }
        else
        {
          channel.Index = channel.PointInTime.GetCalendarIndex(calendar, true);
          channel.ValueId = ids.TryGetValue(channel.Index, out var id) ? id : null;
        }
        // Add runs first, so the first channel at an index keeps it and any later one is removed;
        // duplicate or out-of-range channels also set SaveAllProperties.
        if (!calendarIndexes.Add(channel.Index) || channel.Index < start || channel.Index > end)
        {
          invalidChannels.Add(channel);
          properties.SaveAllProperties = true;
        }
      }
      // Removal waits until after the loop because changing the collection while foreach
      // enumerates it throws InvalidOperationException.
      invalidChannels.ForEach(c => channels.Remove(c));
      channels.Sort(c => c.Index);
      return ids;
    }
  }
}
