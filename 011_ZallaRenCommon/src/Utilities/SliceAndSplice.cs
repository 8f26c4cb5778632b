/*
 * Groups elements by key while remembering each element's original index. The caller processes
 * each group from Slice and returns the results, either in one Splice call or gathered with
 * PartialSplice. The results are then put back at the original indices. For keys a, b, a, the
 * groups are a:[0,2] and b:[1], so m_positions is [0,2,1], and results x, y, z land at 0, 2 and 1.
 * This relies on Slice and m_positions walking m_groups in the same order; m_groups is never
 * changed after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Common.Utilities
{
    public sealed class SliceAndSplice<TGroupKey, TElement>
    {
        public SliceAndSplice(IEnumerable<TElement> elements, Func<TElement, TGroupKey> getGroupKey)
        {
            var index = 0;
            foreach (var element in elements)
            {
                // Keys go into a Dictionary, so its key comparison decides what counts as the same
                // group.
                var key = getGroupKey(element);

                if (!m_groups.TryGetValue(key, out var groupData))
                {
                    groupData = new GroupData();
                    m_groups.Add(key, groupData);
                }

                groupData.Elements.Add(element);
                groupData.Positions.Add(index);
                index++;
            }

            // The capacity is the total element count; positions are listed group by group, in the
            // same order Slice yields the groups.
            m_positions = new List<int>(index);
            foreach (var g in m_groups)
            {
                m_positions.AddRange(g.Value.Positions);
            }
        }

        public IEnumerable<(TGroupKey key, IReadOnlyCollection<TElement> elements)> Slice()
        {
            // Lazy; each group's list is exposed read-only and in the order its elements were
            // added.
            return m_groups.Select(x => (x.Key, (IReadOnlyCollection<TElement>)x.Value.Elements));
        }

        public IReadOnlyList<TResult> Splice<TResult>(IEnumerable<IEnumerable<TResult>> elements)
        {
            // The results must come group by group in Slice order, with exactly one result for
            // each element.
            return InternalSplice(elements.SelectMany(e => e));
        }

        public void PartialSplice<TResult>(IEnumerable<TResult> elements)
        {
            ArgumentNullExceptionEx.ThrowIfNull(elements, nameof(elements));

            // m_splice is an object, so results of any TResult can be stored. The pieces are
            // chained lazily with Concat and only enumerated when Splice runs; later calls must
            // use the same TResult.
            if (m_splice == null)
            {
                m_splice = elements;
            }
            else if (m_splice is IEnumerable<TResult> spliceIEnumerable)
            {
                m_splice = spliceIEnumerable.Concat(elements);
            }
            else
            {
                throw new ArgumentException("Elements have a different type than before", nameof(elements));
            }
        }

        public IReadOnlyList<TResult> Splice<TResult>()
        {
            // With no PartialSplice calls, an empty sequence is spliced, which succeeds only if
            // there were no elements. Splice does not reset m_splice, so later PartialSplice calls
            // keep appending to it.
            return InternalSplice(m_splice as IEnumerable<TResult> ?? Array.Empty<TResult>());
        }

        private TResult[] InternalSplice<TResult>(IEnumerable<TResult> elements)
        {
            var result = new TResult[m_positions.Count];

            int i = 0;
            foreach (var e in elements)
            {
                // Too many results throw from the m_positions indexer once i reaches its count.
                result[m_positions[i++]] = e;
            }

            // Too few results leave i short and throw here.
            if (i != m_positions.Count)
            {
                throw new ArgumentException("The number elements was incorrect", nameof(elements));
            }

            return result;
        }

        private sealed class GroupData
        {
            public GroupData()
            {
                Elements = new List<TElement>();
                Positions = new List<int>();
            }

            public List<TElement> Elements { get; }

            public List<int> Positions { get; }
        }

        private readonly Dictionary<TGroupKey, GroupData> m_groups = new Dictionary<TGroupKey, GroupData>();

        private readonly List<int> m_positions;

        private object m_splice;
    }
}
