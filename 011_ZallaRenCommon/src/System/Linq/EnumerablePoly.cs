using System.Collections.Generic;

namespace System.Linq;

/// <summary>
/// Provides extensions for the <see cref="IEnumerable{TValue}"/> class.
/// </summary>
public static class EnumerablePoly
{
    /// <summary>
    /// Breaks a enumerable collection into subsets of elements.
    /// </summary>
    /// <typeparam name="T"> The type of the elements of <paramref name="source"/>. </typeparam>
    /// <param name="source">
    /// The <see cref="IEnumerable{T}"/> whose elements to chunk.
    /// </param>
    /// <param name="batchSize"> The maximum size of each chunk. </param>
    /// <returns>
    /// An <see cref="IEnumerable{T}"/> of arrays of <typeparamref name="T"/>, each of which
    /// contains a single chunk.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// source is <see langword="null"/>.
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// batchSize is equal to or less than <c>0</c>.
    /// </exception>
    public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> source, int batchSize)
    {
        // This is an iterator method, so both checks run on the first MoveNext, not when Chunk is
        // called.
        ArgumentNullExceptionEx.ThrowIfNull(source);
        ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(batchSize);

        using IEnumerator<T> e = source.GetEnumerator();
        if (!e.MoveNext())
        {
            yield break;
        }

        int i;
        do
        {
            // Each chunk is a new array, so callers may keep or modify it without affecting later
            // chunks.
            var array = new T[batchSize];

            array[0] = e.Current;

            i = 1;

            while (i < batchSize && e.MoveNext())
            {
                array[i] = e.Current;
                ++i;
            }

            // Only the last chunk can be short. Example: 5 items with size 2 give [a, b], [c, d],
            // [e].
            if (i != array.Length)
            {
                Array.Resize(ref array, i);
            }

            // The loop goes on only after a full chunk. A short chunk means the source is
            // exhausted, so MoveNext is not called again.
            yield return array;
        }
        while (i >= batchSize && e.MoveNext());
    }

    /// <summary>
    /// Returns distinct elements from a sequence according to a specified key selector function.
    /// </summary>
    /// <typeparam name="T"> The type of the elements of <paramref name="this"/>. </typeparam>
    /// <typeparam name="TKey"> The type of key to distinguish elements by. </typeparam>
    /// <param name="this"> The enumerable to return distinct elements from. </param>
    /// <param name="keySelector"> A function to extract the key for each element. </param>
    /// <param name="equal">
    /// An <see cref="IEqualityComparer{TKey}"/> to compare values.
    /// </param>
    /// <returns> A sequence of elements. </returns>
    public static IEnumerable<T> DistinctBy<T, TKey>(
        this IEnumerable<T> @this, Func<T, TKey> keySelector, IEqualityComparer<TKey> equal = null)
    {
        // Because this is an iterator method, null arguments throw on the first enumeration, not
        // at the call.
        ArgumentNullExceptionEx.ThrowIfNull(@this);
        ArgumentNullExceptionEx.ThrowIfNull(keySelector);

        // A null comparer makes HashSet use the default equality for TKey.
        var knownKeys = new HashSet<TKey>(equal);
        foreach (T element in @this)
        {
            // Add returns false for a key already seen, so the first element with each key wins
            // and source order is kept. Example: keys 1, 2, 1 yield the first two elements.
            if (knownKeys.Add(keySelector.Invoke(element)))
            {
                yield return element;
            }
        }
    }

    /// <summary>
    /// Inverts the order of the elements in a sequence.
    /// </summary>
    /// <typeparam name="T">
    /// The type of the elements of <paramref name="source"/>.
    /// </typeparam>
    /// <param name="source"> A sequence of values to reverse. </param>
    /// <returns>
    /// A sequence whose elements correspond to those of the input sequence in reverse order.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// source is <see langword="null"/>.
    /// </exception>
    public static IEnumerable<T> Reverse<T>(this T[] source) => Enumerable.Reverse(source);
}
