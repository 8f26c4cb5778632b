#if !NET5_0_OR_GREATER
using System.Collections.Generic;

namespace System.Collections.Generic;

/// <summary>Represents a read-only, generic set of values.</summary>
/// <typeparam name="T">The type of items in the set.</typeparam>
public interface IReadOnlySet<T> : IReadOnlyCollection<T>
{
    /// <summary>Determines whether the set contains a specified element.</summary>
    /// <param name="item">The element to locate in the set.</param>
    /// <returns>true if the set contains the specified element; otherwise, false.</returns>
    bool Contains(T item);

    /// <summary>Determines whether the set is a subset of a specified collection.</summary>
    /// <param name="other">The collection to compare to the current set.</param>
    /// <returns>true if the current set is a subset of other; otherwise, false.</returns>
    bool IsSubsetOf(IEnumerable<T> other);

    /// <summary>Determines whether the set is a superset of a specified collection.</summary>
    /// <param name="other">The collection to compare to the current set.</param>
    /// <returns>true if the current set is a superset of other; otherwise, false.</returns>
    bool IsSupersetOf(IEnumerable<T> other);

    /// <summary>Determines whether the set and a specified collection contain the same elements.</summary>
    /// <param name="other">The collection to compare to the current set.</param>
    /// <returns>true if the current set is equal to other; otherwise, false.</returns>
    bool SetEquals(IEnumerable<T> other);

    /// <summary>Determines whether the set is a proper (strict) superset of a specified collection.</summary>
    /// <param name="other">The collection to compare to the current set.</param>
    /// <returns>true if the current set is a proper superset of other; otherwise, false.</returns>
    bool IsProperSupersetOf(IEnumerable<T> other);

    /// <summary>Determines whether the current set is a proper (strict) subset of a specified collection.</summary>
    /// <param name="other">The collection to compare to the current set.</param>
    /// <returns>true if the current set is a proper subset of other; otherwise, false.</returns>
    bool IsProperSubsetOf(IEnumerable<T> other);

    /// <summary>Determines whether the current set overlaps the specified collection.</summary>
    /// <param name="other">The collection to compare to the current set.</param>
    /// <returns>true if the current set overlaps other; otherwise, false.</returns>
    bool Overlaps(IEnumerable<T> other);
}
#endif
