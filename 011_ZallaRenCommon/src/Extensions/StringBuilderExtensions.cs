using System.Text;

namespace ZallaRen.Common.Extensions;

/// <summary>Provides a set of static methods that operate on <see cref="StringBuilder" />.</summary>
public static class StringBuilderExtensions
{
	/// <summary>Appends string values from the specified collection to the end of this <see cref="StringBuilder" />.</summary>
	/// <typeparam name="T">The type of elements in <paramref name="values" />.</typeparam>
	/// <param name="this">The <see cref="StringBuilder" /> to which to append values.</param>
	/// <param name="separator">The separator used to delimit values. If <see langword="null" />, nothing delimits values.</param>
	/// <param name="values">The values to append.</param>
	/// <param name="recurse">This method is called to append each value, and is expected to make one or more calls to Append to build a value.</param>
	/// <returns>A reference to this instance after the append operation has completed.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="this"/>, <paramref name="values"/>, or <paramref name="recurse"/> is <see langword="null" />.</exception>
	public static StringBuilder AppendRecurse<T>(this StringBuilder @this, string? separator, IEnumerable<T> values, Action<T> recurse)
	{
		ArgumentNullExceptionEx.ThrowIfNull(@this);
		ArgumentNullExceptionEx.ThrowIfNull(values);
		ArgumentNullExceptionEx.ThrowIfNull(recurse);

		// A null separator behaves like an empty one, so values are appended back to back.
		if (separator is null)
		{
			separator = string.Empty;
		}

		using IEnumerator<T> enumerator = values.GetEnumerator();
		// For an empty sequence nothing is appended and recurse is never called.
		if (!enumerator.MoveNext())
		{
			return @this;
		}

		// Separators go only between values, so three values give v1, sep, v2, sep, v3. The values
		// themselves are written only by recurse, which must append to this same builder.
		recurse(enumerator.Current);
		while (enumerator.MoveNext())
		{
			@this.Append(separator);
			recurse(enumerator.Current);
		}

		return @this;
	}

	/// <summary>
	/// Optionally appends a string to a <see cref="StringBuilder" />.
	/// </summary>
	/// <param name="this">The string builder.</param>
	/// <param name="condition">The condition determines whether the string should be appended.</param>
	/// <param name="s">The value to append.</param>
	/// <returns>This builder is returned without any changes if the <paramref name="condition"/> is false, otherwise the return value of Append.</returns>
	public static StringBuilder AppendIf(this StringBuilder @this, bool condition, string s) => condition ? @this.Append(s) : @this;
}
