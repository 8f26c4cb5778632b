namespace ZallaRen.Common.Extensions;

/// <summary>
/// Provides a set of static methods that operate on <see cref="IReadOnlyList{T}"/>.
/// </summary>
public static class ReadOnlyListExtensions
{
	/// <summary>
	/// Returns the index of the first occurrence of a specified item in a read-only list.
	/// </summary>
	/// <typeparam name="T">The type of items in the read-only list.</typeparam>
	/// <param name="this">The read-only list to search.</param>
	/// <param name="target">The item in the list to locate.
	/// The value can be <see langword="null"/> for reference types.</param>
	/// <returns>
	/// The index of the first occurrence of <paramref name="target"/> within the entire list, if found;
	/// otherwise, <c>-1</c>.
	/// </returns>
	public static int IndexOf<T>(this IReadOnlyList<T> @this, T target)
	{
		ArgumentNullExceptionEx.ThrowIfNull(@this);

		// When the list also implements IList<T>, its own IndexOf is used. The loop below is only
		// the fallback and returns the same first-match index.
		if (@this is IList<T> list)
		{
			return list.IndexOf(target);
		}

		int index = 0;
		foreach (T element in @this)
		{
			// The static Equals accepts null on either side, so a null target finds the first null
			// element.
			if (Equals(element, target))
			{
				return index;
			}

			index++;
		}

		return -1;
	}

	/// <summary>
	/// Selects a specified number of elements as a list, following the given order of criteria.
	/// </summary>
	/// <remarks>
	/// If there are fewer than <paramref name="n"/> elements to select from <paramref name="this"/>, fewer elements are returned.
	/// </remarks>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
	/// <param name="this">A list to return elements from.</param>
	/// <param name="n">The maximum number of elements to return.</param>
	/// <param name="criteria">Criteria in order of priority that control how elements are selected.</param>
	/// <returns>
	/// A list of at most <paramref name="n"/> elements from the original <paramref name="this"/> list. Elements matching the
	/// first criterion are taken first, then elements matching the following criteria, each element at most once.
	/// If no criterion can be fulfilled, this method returns an empty list.
	/// </returns>
	public static List<T> TakeByCriterion<T>(this IReadOnlyList<T> @this, int n, params Func<T, bool>[] criteria)
	{
		// Sorted indices of the elements already taken, ending with a sentinel
		List<int> indices = new(1) { int.MaxValue };
		List<T> items = [];
		foreach (Func<T, bool> criterion in criteria)
		{
			// toBeIndex points at the smallest taken index not yet passed. The int.MaxValue
			// sentinel keeps it from running past the end of the list.
			int toBeIndex = 0;
			// With n of 0 or less nothing is taken. Results come grouped by criterion, then in
			// list order, e.g. for 1..5 with criteria (even, any) and n = 3 the result is [2, 4,
			// 1].
			for (int i = 0; i < @this.Count && items.Count() < n; i++)
			{
				// Skipping indices that an earlier criterion already took ensures each element is
				// returned at most once.
				if (i == indices[toBeIndex])
				{
					toBeIndex++;
					continue;
				}

				if (!criterion(@this[i]))
				{
					continue;
				}

				// Inserting at toBeIndex keeps the indices sorted. The increment moves the pointer
				// back past the new entry.
				indices.Insert(toBeIndex, i);
				toBeIndex++;
				items.Add(@this[i]);
			}
		}

		return items;
	}
}
