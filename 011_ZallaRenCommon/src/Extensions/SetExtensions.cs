using ZallaRen.Common.Collections;

namespace ZallaRen.Common.Extensions;

/// <summary>Extensions for interface <see cref="ISet{T}" />.</summary>
public static class SetExtensions
{
	/// <summary>Returns the given set as a read-only set, if it is not already one.</summary>
	/// <typeparam name="T">The type of elements in the set.</typeparam>
	/// <param name="items">The set.</param>
	/// <returns>The set as read-only.</returns>
	public static IReadOnlySet<T> AsReadOnlySet<T>(this ISet<T> items)
		=> items is IReadOnlySet<T> readOnlyItems ? readOnlyItems : new ReadOnlySet<T>(items);
}
