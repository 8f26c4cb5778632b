using System.Collections.Generic;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="ICollection{T}"/>.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>
    /// Adds a set of items to the specified collection.
    /// </summary>
    /// <typeparam name="T">Item type of the collection.</typeparam>
    /// <param name="list">Collection to which the items should be added.</param>
    /// <param name="items">Items to add to the collection.</param>
    public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> items)
    {
        // List<T> uses its own AddRange. Any other collection gets one Add per item, so its own
        // rules for duplicates apply item by item.
        if (list is List<T> concreteList)
            concreteList.AddRange(items);
        else
            foreach (T item in items)
                list.Add(item);
    }

    /// <summary>
    /// Removes a set of items from the specified collection.
    /// </summary>
    /// <typeparam name="T">Item type of the collection.</typeparam>
    /// <param name="list">Collection from which the items should be removed.</param>
    /// <param name="items">Items to remove from the collection.</param>
    public static void RemoveAll<T>(this ICollection<T> list, IEnumerable<T> items)
    {
        // One Remove per item. Duplicates in items remove that many occurrences, and items that
        // are not present are skipped.
        foreach (T item in items)
            list.Remove(item);
    }
}
