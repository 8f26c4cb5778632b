/*
 * Extensions over ICollection<T>: a read-only wrapper, and a bulk add that hands off to
 * List<T>.AddRange when possible.
 */
using ZallaRen.Collections;
using System.Collections.Generic;

namespace ZallaRen.Utilities
{
  public static class CollectionExtensions
  {
    public static ReadOnlyCollection<T> AsReadOnly<T>(this ICollection<T> items)
    {
      return new ReadOnlyCollection<T>(items);
    }

    public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> items)
    {
      if (list is List<T> specialized)
      {
        specialized.AddRange(items);
        return;
      }

      // Fallback for other collections: one Add per item, in enumeration order.
      foreach (var item in items)
      {
        list.Add(item);
      }
    }
  }
}
