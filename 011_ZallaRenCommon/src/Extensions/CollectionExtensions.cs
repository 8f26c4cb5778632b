using System;
using System.Collections.Generic;
using System.Linq;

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

    /// <summary>
    /// Removes every item of the specified collection that matches the predicate.
    /// </summary>
    /// <typeparam name="T">Item type of the collection.</typeparam>
    /// <param name="list">Collection from which the items should be removed.</param>
    /// <param name="predicate">Condition that the items to remove meet.</param>
    public static void Remove<T>(this ICollection<T> list, Func<T, bool> predicate)
    {
        // The matches are gathered first, so the collection is not changed while it is read.
        foreach (T item in list.Where(predicate).ToList())
            list.Remove(item);
    }
}
