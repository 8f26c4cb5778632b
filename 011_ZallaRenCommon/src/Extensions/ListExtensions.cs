namespace ZallaRen.Common.Extensions;

/// <summary>
/// Extension methods for the <see cref="List{T}"/> class.
/// </summary>
public static class ListExtensions
{
	/// <summary>
	/// Performs a binary search in this list using the provided comparer.
	/// If no comparer is provided, the <see cref="Comparer{T}.Default"/> comparer is used.
	/// </summary>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
	/// <param name="list">The list to search in.</param>
	/// <param name="index">The zero-based starting index in the list.</param>
	/// <param name="length">The number of elements in the list to search.</param>
	/// <param name="value">The element to search for.</param>
	/// <param name="comparer">The comparer to use for comparison of elements, if provided.</param>
	/// <returns>The zero-based index of <paramref name="value"/> in the range [<paramref name="index"/>, <paramref name="index"/>+<paramref name="length"/>[,
	/// or the ones' complement of where the element should be found.</returns>
	public static int BinarySearch<T>(this IList<T> list, int index, int length, T value, IComparer<T>? comparer = null) => InternalBinarySearch(list, index, length, value, comparer);

	/// <summary>
	/// Performs a binary search in this list using the <see cref="Comparer{T}.Default"/> comparer.
	/// </summary>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
	/// <param name="list">The list to search in.</param>
	/// <param name="value">The element to search for.</param>
	/// <returns>The zero-based index of <paramref name="value"/> in the list,
	/// or the ones' complement of where the element should be found.</returns>
	public static int BinarySearch<T>(this IList<T> list, T value) => InternalBinarySearch(list, 0, list.Count, value, null);

	/// <summary>
	/// Inserts a collection of elements into this list at the specified index.
	/// </summary>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
	/// <param name="list">The list to insert elements in.</param>
	/// <param name="index">The zero-based index where the new elements should be inserted.</param>
	/// <param name="items">The collection of elements.</param>
	public static void InsertRange<T>(this IList<T> list, int index, IEnumerable<T> items)
	{
		// A concrete List<T> uses its own InsertRange, which shifts the tail once instead of once
		// per item.
		if (list is List<T> concreteList)
		{
			concreteList.InsertRange(index, items);
		}
		else
		{
			foreach (T item in items)
			{
				// Incrementing the index keeps the items in enumeration order, e.g. inserting [a,
				// b] at 1 into [x, y] gives [x, a, b, y].
				list.Insert(index++, item);
			}
		}
	}

	/// <summary>
	/// Performs a binary search in this list using the provided comparer.
	/// </summary>
	/// <remarks>
	/// This search follows the same steps as <see cref="Array.BinarySearch{T}(T[], int, int, T, IComparer{T})"/>.
	/// </remarks>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
	/// <param name="list">The list to search in.</param>
	/// <param name="index">The zero-based starting index in the list.</param>
	/// <param name="length">The number of elements in the list to search.</param>
	/// <param name="value">The element to search for.</param>
	/// <param name="comparer">The comparer to use for comparison of elements, if provided.
	/// If <paramref name="comparer"/> is <see langword="null"/>, the <see cref="Comparer{T}.Default"/> comparer is used instead.</param>
	/// <returns>The zero-based index of <paramref name="value"/> in the range [<paramref name="index"/>, <paramref name="index"/>+<paramref name="length"/>[,
	/// or the ones' complement of where the element should be found.</returns>
	private static int InternalBinarySearch<T>(IList<T> list, int index, int length, T value, IComparer<T>? comparer)
	{
		comparer ??= Comparer<T>.Default;

		int lowIndex = index;
		// The high bound is inclusive; with a length of 0 it is below the low bound, so the loop
		// is skipped and ~index is returned.
		int highIndex = index + length - 1;
		while (lowIndex <= highIndex)
		{
			// This midpoint form stays within int range where (low + high) / 2 could overflow for
			// large indices.
			int middleIndex = lowIndex + ((highIndex - lowIndex) >> 1);

			int comparison = comparer.Compare(list[middleIndex], value);
			if (comparison == 0)
			{
				// When the range holds equal elements, any one of their indices may be returned,
				// not necessarily the first.
				return middleIndex;
			}
			else if (comparison < 0)
			{
				lowIndex = middleIndex + 1;
			}
			else
			{
				highIndex = middleIndex - 1;
			}
		}

		// The range must be sorted by the same comparer. On a miss, lowIndex is the insertion
		// point and its complement is always negative, e.g. searching 5 in [1, 3, 7] gives ~2 =
		// -3, and a miss at 0 gives -1.
		return ~lowIndex;
	}
}
