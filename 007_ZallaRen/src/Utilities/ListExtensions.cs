namespace ZallaRen.Utilities
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Домашние <see cref="IList{T}"/> расширения.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Performs binary search to list.
        /// </summary>
        /// <typeparam name="T">The type of items.</typeparam>
        /// <param name="list">List to perform search.</param>
        /// <param name="index">The first index to search from.</param>
        /// <param name="length">Length of subrange to search at.</param>
        /// <param name="value">Value to locate.</param>
        /// <param name="comparer">Custom comparer.</param>
        public static int BinarySearch<T>(this IList<T> list, int index, int length, T value, IComparer<T> comparer = null) => InternalBinarySearch(list, index, length, value, comparer);

        /// <summary>
        /// Performs binary search to list.
        /// </summary>
        /// <typeparam name="T">The type of items.</typeparam>
        /// <param name="list">List to perform search.</param>
        /// <param name="value">Value to locate.</param>
        public static int BinarySearch<T>(this IList<T> list, T value) => InternalBinarySearch(list, 0, list.Count, value, null);

        /// <summary>
        /// Append a collection of items to <see cref="List{T}"/>.
        /// </summary>
        /// <typeparam name="T">The type of items.</typeparam>
        /// <param name="list">List to perform append.</param>
        /// <param name="items">A collection of items to add</param>
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            // List<T>.AddRange can add in bulk; other IList implementations get one Add per item
            // in enumeration order.
            if (list is List<T> l)
            {
                l.AddRange(items);
            }
            else
            {
                foreach (var item in items)
                {
                    list.Add(item);
                }
            }
        }

        private static int InternalBinarySearch<T>(IList<T> list, int index, int length, T value, IComparer<T> comparer)
        {
            if(comparer == null)
            {
                comparer = Comparer<T>.Default;
            }
            // The search uses an inclusive window [low, high]. A length of zero makes high equal to
            // index minus 1, so the loop is skipped and ~index is returned.
            var low = index;
            var high = index + length - 1;
            while (low <= high)
            {
                // The midpoint is computed as low + (high - low) / 2 rather than (low + high) / 2 to avoid
                // int overflow on large indices.
                var middle = low + (high - low >> 1);
                var comparison = comparer.Compare(list[middle], value);
                if (comparison == 0)
                {
                    // With duplicates, any matching index may be returned, not necessarily the
                    // first.
                    return middle;
                }

                if (comparison < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }
            // When nothing matches, the bitwise complement of the insertion point is returned,
            // which is always negative. For example, an insertion point of 2 gives -3, and ~result
            // recovers 2, as in List<T>.BinarySearch.
            return ~low;
        }
    }
}
