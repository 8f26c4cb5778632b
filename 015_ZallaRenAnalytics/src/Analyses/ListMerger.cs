using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Merges the metadata of several lists into one list. Items of different lists stand for the
    /// same member when their key values are equal. The merged list holds the first list's items in
    /// order; with <c>appendUnmatched</c> the items of the later lists that match no earlier item
    /// follow in their order. The merge map has one row per merged item and one slot per input
    /// list: the index of the matching item in that list, or null. A null input list takes no part
    /// (its slots stay null).
    /// </summary>
    public static class ListMerger
    {
        public static Task<(ListMetadata MergedList, IReadOnlyList<int?[]> MergeMap)> Merge(IReadOnlyList<ListMetadata?> lists, IDictionaryAttributeCollectionSource attributeSource, bool appendUnmatched, CancellationToken cancellationToken)
        {
            var items = new List<ListChannelMetadata>();
            var map = new List<int?[]>();
            var rowByKey = new Dictionary<ListKeyValue, int>();

            for (int listIndex = 0; listIndex < lists.Count; listIndex++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var list = lists[listIndex];
                if (list == null)
                {
                    continue;
                }

                bool isFirst = items.Count == 0 && map.Count == 0;
                for (int itemIndex = 0; itemIndex < list.Items.Count; itemIndex++)
                {
                    var item = list.Items[itemIndex];
                    if (rowByKey.TryGetValue(item.KeyValue, out var row))
                    {
                        // The first item of a list with a key wins; a repeat in the same list is not mapped again.
                        map[row][listIndex] ??= itemIndex;
                    }
                    else if (isFirst || appendUnmatched)
                    {
                        var slots = new int?[lists.Count];
                        slots[listIndex] = itemIndex;
                        rowByKey[item.KeyValue] = map.Count;
                        map.Add(slots);
                        items.Add(item);
                    }
                }
            }

            var first = lists.FirstOrDefault(l => l != null);
            var merged = first == null ? new ListMetadata(string.Empty, null, items) : new ListMetadata(first, items);
            return Task.FromResult((merged, (IReadOnlyList<int?[]>)map));
        }
    }
}
