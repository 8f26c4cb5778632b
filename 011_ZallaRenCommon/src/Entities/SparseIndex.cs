using System;
using System.Collections.Generic;

namespace ZallaRen.Common.Entities;

/// <summary>
/// Represents the time of a series over time, which may have holes (i.e. "skipped date
/// ranges"). The time consists of a sorted list of skipped dates in series time, with their
/// "skipped total", so the actual series time can be converted back and forth.
/// </summary>
public sealed class SparseIndex
{
    /// <summary>
    /// Data for an item that is skipped for a series, including the number of items skipped before it, and the number of items it replaces in the sparse index.
    /// </summary>
    private struct SkipData : IEquatable<SkipData>
    {
        /// <summary>
        /// The item.
        /// </summary>
        public int Item;

        /// <summary>
        /// The skipped total.
        /// </summary>
        public int Total;

        /// <summary>
        /// The number of items.
        /// </summary>
        public int Length;

        public SkipData(int item, int total, int length)
        {
            Item = item;
            Total = total;
            Length = length;
        }

        public static bool operator ==(SkipData left, SkipData right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SkipData left, SkipData right)
        {
            return !left.Equals(right);
        }

        public bool Equals(SkipData other)
        {
            return Item == other.Item && Total == other.Total && Length == other.Length;
        }

        public override bool Equals(object obj)
        {
            return obj is SkipData other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashing on Item alone is consistent with Equals, since equal values always have
            // equal Items.
            return Item.GetHashCode();
        }
    }

    /// <summary>
    /// Skipped times in the form of ((time) => (skipped total, length)).
    /// </summary>
    private readonly List<SkipData> m_skippedRealToSparse = new();

    /// <summary>
    /// Skipped times in the form of ((time - skippedtotal) => (time, length)).
    /// </summary>
    private readonly List<SkipData> m_skippedSparseToReal = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="SparseIndex"/> class.
    /// </summary>
    public SparseIndex()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SparseIndex"/> class, with the
    /// skip-date information from the given index.
    /// </summary>
    /// <param name="skipIndex">The skip-index to use.</param>
    public SparseIndex(SparseIndex skipIndex)
    {
        // The lists are shared, not copied, so skips added to either instance show up in both.
        m_skippedRealToSparse = skipIndex.m_skippedRealToSparse;
        m_skippedSparseToReal = skipIndex.m_skippedSparseToReal;
    }

    /// <summary>
    /// Gets the total number of items that are skipped by this instance.
    /// </summary>
    public int SkipCount
    {
        get
        {
            if (m_skippedSparseToReal.Count == 0)
            {
                return 0;
            }

            // The last sparse-to-real entry holds the total of all skipped items.
            return m_skippedSparseToReal[m_skippedSparseToReal.Count - 1].Total;
        }
    }

    /// <summary>
    /// Clears this instance for reuse, removing all skipped dates.
    /// </summary>
    public void Clear()
    {
        m_skippedRealToSparse.Clear();
        m_skippedSparseToReal.Clear();
    }

    /// <summary>
    /// Gets the sparse index from the "real" item in series index.
    /// </summary>
    /// <param name="realItem">The real item to translate.</param>
    /// <returns>The sparse item, according to the sparse index system implemented in this class.</returns>
    public int GetSparseFromReal(int realItem)
    {
        // The comparer looks only at Item, so a miss gives the complement of the insertion point;
        // -1 means realItem comes before every skipped run.
        var indexOfNearestSkipped = m_skippedRealToSparse.BinarySearch(0, m_skippedRealToSparse.Count, new SkipData(realItem, 0, 0), ComparerInstance);
        if (indexOfNearestSkipped == -1)
        {
            return realItem;
        }

        if (indexOfNearestSkipped < 0)
        {
            // Moves to the last run starting before realItem, the only run that can contain it.
            indexOfNearestSkipped = ~indexOfNearestSkipped - 1;
        }

        var nearestSkipped = m_skippedRealToSparse[indexOfNearestSkipped];
        if (realItem < nearestSkipped.Item + nearestSkipped.Length)
        {
            // A skipped item maps to the sparse position of the start of its run.
            return nearestSkipped.Item - nearestSkipped.Total;
        }

        return realItem + 1 - nearestSkipped.Total - nearestSkipped.Length;
    }

    /// <summary>
    /// Gets the sparse index from the real item in series index.
    /// </summary>
    /// <param name="realItem">The real item to translate.</param>
    /// <returns>The sparse item, according to the sparse index system implemented in this class.</returns>
    public int GetSparseFromRealForward(int realItem)
    {
        var indexOfNearestSkipped = m_skippedRealToSparse.BinarySearch(0, m_skippedRealToSparse.Count, new SkipData(realItem, 0, 0), ComparerInstance);
        if (indexOfNearestSkipped == -1)
        {
            return realItem;
        }

        if (indexOfNearestSkipped < 0)
        {
            indexOfNearestSkipped = ~indexOfNearestSkipped - 1;
        }

        var nearestSkipped = m_skippedRealToSparse[indexOfNearestSkipped];
        if (realItem < nearestSkipped.Item + nearestSkipped.Length)
        {
            // Unlike GetSparseFromReal, a skipped item maps one position further, to the first
            // sparse item after the gap.
            return (nearestSkipped.Item + 1) - nearestSkipped.Total;
        }

        return realItem + 1 - nearestSkipped.Total - nearestSkipped.Length;
    }

    /// <summary>
    /// Gets the "real" item in index from the sparse one.
    /// </summary>
    /// <param name="sparseItem">The sparse item to translate.</param>
    /// <returns>The real item, given the sparse index.</returns>
    public int GetRealFromSparse(int sparseItem)
    {
        var indexOfNearestSkipped = m_skippedSparseToReal.BinarySearch(0, m_skippedSparseToReal.Count, new SkipData(sparseItem, 0, 0), ComparerInstance);
        if (indexOfNearestSkipped == -1)
        {
            return sparseItem;
        }

        if (indexOfNearestSkipped < 0)
        {
            indexOfNearestSkipped = ~indexOfNearestSkipped - 1;
        }

        // In this list Total counts everything skipped up to that point, so adding it turns the
        // sparse position back into a real one.
        return sparseItem + m_skippedSparseToReal[indexOfNearestSkipped].Total;
    }

    /// <summary>
    /// Checks if the given real item is skipped.
    /// </summary>
    /// <param name="realItem">The real item to check.</param>
    /// <returns><c>true</c> if the item is skipped, <c>false</c> otherwise.</returns>
    public bool IsRealItemSkipped(int realItem)
    {
        var indexOfNearestSkipped = m_skippedRealToSparse.BinarySearch(0, m_skippedRealToSparse.Count, new SkipData(realItem, 0, 0), ComparerInstance);
        if (indexOfNearestSkipped == -1)
        {
            return false;
        }

        if (indexOfNearestSkipped < 0)
        {
            indexOfNearestSkipped = ~indexOfNearestSkipped - 1;
        }

        var nearestSkipped = m_skippedRealToSparse[indexOfNearestSkipped];
        // Skipped only when it lies inside the nearest run that starts at or before it.
        return realItem < nearestSkipped.Item + nearestSkipped.Length;
    }

    /// <summary>
    /// Appends skipped real items, for the given range. Note: only use this function under circumstances you know what you are doing! Simply add all the items instead (using <see cref="SkipRealItem(int)"/>).
    /// </summary>
    /// <param name="item">The (real) item being skipped.</param>
    /// <param name="count">The number of items being skipped.</param>
    public void AppendSkippedRealItems(int item, int count)
    {
        ArgumentOutOfRangeExceptionEx.ThrowIfNegative(count, nameof(count));

        int newSkipTotal;
        if (m_skippedSparseToReal.Count == 0)
        {
            newSkipTotal = count;
        }
        else
        {
            var lastSkipped = m_skippedSparseToReal[m_skippedSparseToReal.Count - 1];
            newSkipTotal = lastSkipped.Total + count;

            // The new run must start in sparse terms after the last one, so runs can only be added
            // in increasing order.
            if (item - newSkipTotal <= lastSkipped.Item)
            {
                throw new ArgumentOutOfRangeException(nameof(item), item, "Can only append skipped indices");
            }
        }

        // Both lists get a run of count items whose last real item is one before item.
        m_skippedRealToSparse.Add(new SkipData(item - count, newSkipTotal + 1 - count, count));
        m_skippedSparseToReal.Add(new SkipData(item - newSkipTotal, newSkipTotal, count));
    }

    /// <summary>
    /// Skips a real real item.
    /// </summary>
    /// <param name="realItem">The (real) item being skipped.</param>
    public void SkipRealItem(int realItem)
    {
        var indexOfNearestSkipped = m_skippedRealToSparse.BinarySearch(0, m_skippedRealToSparse.Count, new SkipData(realItem, 0, 0), ComparerInstance);
        // The same binary search as the lookups; a negative result after the adjustment means no
        // run starts before realItem.
        if (indexOfNearestSkipped < 0)
        {
            indexOfNearestSkipped = ~indexOfNearestSkipped - 1;
        }

        SkipData nearestSkipped;
        SkipData nearestSkippedReverse;
        if (indexOfNearestSkipped < 0)
        {
            // A first run of length one with total one is written to both lists.
            nearestSkipped = new SkipData(realItem, 1, 1);
            nearestSkippedReverse = nearestSkipped;
            m_skippedRealToSparse.Insert(0, nearestSkipped);
            m_skippedSparseToReal.Insert(0, nearestSkipped);
            indexOfNearestSkipped = 0;
        }
        else
        {
            nearestSkippedReverse = m_skippedSparseToReal[indexOfNearestSkipped];
            nearestSkipped = m_skippedRealToSparse[indexOfNearestSkipped];

            if (realItem < nearestSkipped.Item + nearestSkipped.Length)
            {
                // point is already skipped, so nothing to do.
                return;
            }

            // An item right after an existing run extends that run rather than adding an entry.
            if (realItem == nearestSkipped.Item + nearestSkipped.Length)
            {
                // this item is just added after the existing item
                nearestSkipped.Length++;
                m_skippedRealToSparse[indexOfNearestSkipped] = nearestSkipped;
                nearestSkippedReverse.Total++;
                nearestSkippedReverse.Length++;
                m_skippedSparseToReal[indexOfNearestSkipped] = nearestSkippedReverse;
            }
            else
            {
                // this item is a new entry
                indexOfNearestSkipped++;
                // The new entry's total continues from the total and length of the run before it.
                nearestSkipped = new SkipData(realItem, nearestSkipped.Total + nearestSkipped.Length, 1);
                m_skippedRealToSparse.Insert(indexOfNearestSkipped, nearestSkipped);

                nearestSkippedReverse = new SkipData(realItem - nearestSkipped.Total + 1, nearestSkipped.Total, 1);
                m_skippedSparseToReal.Insert(indexOfNearestSkipped, nearestSkippedReverse);
            }
        }

        // the skipped item must be translated to all the items after it
        if (indexOfNearestSkipped == m_skippedRealToSparse.Count - 1)
        {
            // its the last item, so no folding should work.
            return;
        }

        // first, see if we've closed a gap, so we can fold the list.
        var nextSkipped = m_skippedRealToSparse[indexOfNearestSkipped + 1];
        // If the new item touches the next run, the two runs are merged so runs never sit back to
        // back.
        if (nextSkipped.Item == realItem + 1)
        {
            // fold the two items
            nearestSkipped.Length += nextSkipped.Length;
            m_skippedRealToSparse[indexOfNearestSkipped] = nearestSkipped;
            m_skippedRealToSparse.RemoveAt(indexOfNearestSkipped + 1);

            var nextSkippedReverse = m_skippedSparseToReal[indexOfNearestSkipped + 1];
            nearestSkippedReverse.Total = nextSkippedReverse.Total + 1;
            nearestSkippedReverse.Length += nextSkippedReverse.Length;
            m_skippedSparseToReal[indexOfNearestSkipped] = nearestSkippedReverse;
            m_skippedSparseToReal.RemoveAt(indexOfNearestSkipped + 1);

            // if its the last gap, then we can be done now too
            if (indexOfNearestSkipped == m_skippedRealToSparse.Count - 1)
            {
                return;
            }
        }

        // Each later run now has one more skipped item before it, so its total goes up and its
        // sparse position moves down by one.
        for (var i = indexOfNearestSkipped + 1; i < m_skippedRealToSparse.Count; i++)
        {
            var itemStored = m_skippedRealToSparse[i];
            m_skippedRealToSparse[i] = new SkipData(itemStored.Item, itemStored.Total + 1, itemStored.Length);

            var itemStoredReverse = m_skippedSparseToReal[i];
            m_skippedSparseToReal[i] = new SkipData(itemStoredReverse.Item - 1, itemStoredReverse.Total + 1, itemStoredReverse.Length);
        }
    }

    /// <summary>
    /// Restores the specified real item to the index.
    /// </summary>
    /// <param name="realItem">The (real) item being included.</param>
    public void IncludeRealItem(int realItem)
    {
        var indexOfNearestSkipped = m_skippedRealToSparse.BinarySearch(0, m_skippedRealToSparse.Count, new SkipData(realItem, 0, 0), ComparerInstance);
        if (indexOfNearestSkipped < 0)
        {
            indexOfNearestSkipped = ~indexOfNearestSkipped - 1;
        }

        // No run starts at or before realItem, so it was never skipped.
        if (indexOfNearestSkipped < 0)
        {
            return;
        }

        var nearestSkipped = m_skippedRealToSparse[indexOfNearestSkipped];
        // Past the end of the nearest run means the item is not skipped, so there is nothing to
        // restore.
        if (realItem >= nearestSkipped.Item + nearestSkipped.Length)
        {
            return;
        }

        if (nearestSkipped.Length == 1)
        {
            // then we remove the whole entry
            m_skippedRealToSparse.RemoveAt(indexOfNearestSkipped);
            m_skippedSparseToReal.RemoveAt(indexOfNearestSkipped);
            if (indexOfNearestSkipped >= m_skippedRealToSparse.Count)
            {
                return; // if that was the last item, then we're done
            }

            // elsewhere, we enter the normal mode of modifying all other entries subsequent of indexOfNearestSkipped
            indexOfNearestSkipped--;
        }
        else if (realItem == nearestSkipped.Item)
        {
            // adjust both ways
            nearestSkipped.Item++;
            nearestSkipped.Length--;
            m_skippedRealToSparse[indexOfNearestSkipped] = nearestSkipped;

            var nearestSkippedReverse = m_skippedSparseToReal[indexOfNearestSkipped];
            nearestSkippedReverse.Item++;
            nearestSkippedReverse.Length--;
            nearestSkippedReverse.Total--;
            m_skippedSparseToReal[indexOfNearestSkipped] = nearestSkippedReverse;
        }
        else if (realItem == nearestSkipped.Item + nearestSkipped.Length - 1)
        {
            // only adjust one way, since its the last skipped realItem.
            nearestSkipped.Length--;
            m_skippedRealToSparse[indexOfNearestSkipped] = nearestSkipped;

            var nearestSkippedReverse = m_skippedSparseToReal[indexOfNearestSkipped];
            nearestSkippedReverse.Length--;
            nearestSkippedReverse.Total--;
            m_skippedSparseToReal[indexOfNearestSkipped] = nearestSkippedReverse;
            if (indexOfNearestSkipped >= m_skippedRealToSparse.Count - 1)
            {
                return; // if its the last item we're done
            }
        }
        else
        {
            // We need to split this item in two
            var itemsBefore = realItem - nearestSkipped.Item;
            // Splitting keeps the items before realItem in the existing run and starts a new run
            // at realItem + 1 with the rest.
            var skipData = new SkipData(realItem + 1, nearestSkipped.Total + itemsBefore, nearestSkipped.Length - itemsBefore - 1);

            // stay on the same index to read the rest, and insert the following one.
            nearestSkipped.Length = itemsBefore;
            m_skippedRealToSparse[indexOfNearestSkipped] = nearestSkipped;
            m_skippedRealToSparse.Insert(indexOfNearestSkipped + 1, skipData);

            var nearestSkippedReverse = m_skippedSparseToReal[indexOfNearestSkipped];
            var skipDataReverse = new SkipData(nearestSkippedReverse.Item + 1, nearestSkippedReverse.Total - 1, skipData.Length);

            nearestSkippedReverse.Total -= nearestSkippedReverse.Length - itemsBefore;
            nearestSkippedReverse.Length = itemsBefore;
            m_skippedSparseToReal[indexOfNearestSkipped] = nearestSkippedReverse;
            m_skippedSparseToReal.Insert(indexOfNearestSkipped + 1, skipDataReverse);

            indexOfNearestSkipped++;
        }

        // Each later run has one skipped item fewer before it, so its total drops and its sparse
        // position moves up by one.
        for (var i = indexOfNearestSkipped + 1; i < m_skippedRealToSparse.Count; i++)
        {
            var itemStored = m_skippedRealToSparse[i];
            m_skippedRealToSparse[i] = new SkipData(itemStored.Item, itemStored.Total - 1, itemStored.Length);

            var itemStoredReverse = m_skippedSparseToReal[i];
            m_skippedSparseToReal[i] = new SkipData(itemStoredReverse.Item + 1, itemStoredReverse.Total - 1, itemStoredReverse.Length);
        }
    }

    /// <summary>
    /// Move the given item by a certain number of points.
    /// </summary>
    /// <param name="distance">The amount of indexes to translate the skipped items.</param>
    public void Translate(int distance)
    {
        // Only positions move; totals and lengths stay, so the skip pattern is shifted as a whole.
        for (var i = 0; i < m_skippedRealToSparse.Count; i++)
        {
            var item = m_skippedRealToSparse[i];
            item.Item += distance;
            m_skippedRealToSparse[i] = item;
        }

        for (var i = 0; i < m_skippedSparseToReal.Count; i++)
        {
            var item = m_skippedSparseToReal[i];
            item.Item += distance;
            m_skippedSparseToReal[i] = item;
        }
    }

    /// <summary>
    /// Gets the skipped items.
    /// </summary>
    public IEnumerable<int> GetSkippedItems()
    {
        foreach (var skipData in m_skippedRealToSparse)
        {
            for (var test = 0; test < skipData.Length; test++)
            {
                yield return skipData.Item + test;
            }
        }
    }

    /// <summary>
    /// Get the skipped items that are part of a sparse date range.
    /// </summary>
    /// <param name="sparseItem1">Sparse index of first date, inclusive.</param>
    /// <param name="sparseItem2">Sparse index of last date, exclusive.</param>
    public IEnumerable<int> GetSkippedItemsBetween(int sparseItem1, int sparseItem2)
    {
        foreach (var skipData in m_skippedRealToSparse)
        {
            // The sparse position of the run's start decides whether the whole run is listed.
            var sparseItem = skipData.Item - skipData.Total;
            if (sparseItem >= sparseItem1 && sparseItem < sparseItem2)
            {
                for (var test = 0; test < skipData.Length; test++)
                {
                    yield return skipData.Item + test;
                }
            }
        }
    }

    /// <summary>
    /// Comparer instance.
    /// </summary>
    private static readonly IComparer<SkipData> ComparerInstance = new CompareSkipData();

    /// <summary>
    /// A class that allows comparing values of <see cref="SkipData"/>.
    /// </summary>
    private sealed class CompareSkipData : IComparer<SkipData>
    {
        /// <summary>
        /// Only Item is compared, which lets a probe with zero total and length find runs in
        /// BinarySearch.
        /// </summary>
        public int Compare(SkipData first, SkipData second)
        {
            if (first.Item < second.Item)
            {
                return -1;
            }

            if (first.Item > second.Item)
            {
                return 1;
            }

            return 0;
        }
    }
}
