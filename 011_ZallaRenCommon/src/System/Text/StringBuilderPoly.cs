using System.Collections.Generic;

namespace System.Text;

/// <summary>
/// A polyfill for the <see cref="StringBuilder"/> class.
/// </summary>
public static class StringBuilderPoly
{
    /// <summary>
    /// Appends the string returned by processing a sequence of objects.
    /// </summary>
    /// <typeparam name="T"> The type of the members of <paramref name="values"/>. </typeparam>
    /// <param name="this">
    /// The instance of the <see cref="StringBuilder"/> to append to.
    /// </param>
    /// <param name="separator"> The separator to include between elements. </param>
    /// <param name="values">
    /// An <see cref="IEnumerable{T}"/> that contains the objects to concatenate and append to the current
    /// instance of <paramref name="this"/>.
    /// </param>
    /// <returns>
    /// <paramref name="this"/> after the operation is complete.
    /// </returns>
    public static StringBuilder AppendJoin<T>(
        this StringBuilder @this, string separator, IEnumerable<T> values)
    {
        ArgumentNullExceptionEx.ThrowIfNull(@this);
        ArgumentNullExceptionEx.ThrowIfNull(values);

        // A null separator is treated as empty, so the elements are simply concatenated.
        separator ??= string.Empty;

        using IEnumerator<T> en = values.GetEnumerator();
        // An empty sequence appends nothing and returns the builder unchanged.
        if (!en.MoveNext())
        {
            return @this;
        }

        // The first element goes in without a separator, so separators appear only between
        // elements. Example: [1, 2, 3] with ", " gives "1, 2, 3".
        @this.Append(en.Current);
        while (en.MoveNext())
        {
            // A null element appends no text, but its separators still appear. Example: [a, null,
            // b] with "," gives "a,,b".
            @this.Append(separator).Append(en.Current);
        }

        return @this;
    }

    /// <summary>
    /// Appends the string returned by processing a sequence of objects.
    /// </summary>
    /// <typeparam name="T"> The type of the members of <paramref name="values"/>. </typeparam>
    /// <param name="this">
    /// The instance of the <see cref="StringBuilder"/> to append to.
    /// </param>
    /// <param name="separator"> The separator to include between elements. </param>
    /// <param name="values">
    /// An <see cref="IEnumerable{T}"/> that contains the objects to concatenate and append to the current
    /// instance of <paramref name="this"/>.
    /// </param>
    /// <returns>
    /// <paramref name="this"/> after the operation is complete.
    /// </returns>
    public static StringBuilder AppendJoin<T>(
        this StringBuilder @this, char separator, IEnumerable<T> values)
    {
        ArgumentNullExceptionEx.ThrowIfNull(@this);
        ArgumentNullExceptionEx.ThrowIfNull(values);

        using IEnumerator<T> en = values.GetEnumerator();
        // An empty sequence leaves the builder unchanged.
        if (!en.MoveNext())
        {
            return @this;
        }

        // Same pattern as the string overload: the separator goes only between elements, so [1, 2]
        // with '-' gives "1-2".
        @this.Append(en.Current);
        while (en.MoveNext())
        {
            @this.Append(separator).Append(en.Current);
        }

        return @this;
    }
}
