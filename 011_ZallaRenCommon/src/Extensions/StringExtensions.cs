using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains string extensions methods.
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// Indicates whether the specified string is <c>null</c> or an empty string ("").
	/// </summary>
	/// <param name="this">The string to test.</param>
	/// <returns>True if the <paramref name="this"/> is null or an empty string (""); otherwise, false.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNullOrEmpty([NotNullWhen(false)] this string? @this) => string.IsNullOrEmpty(@this);

	/// <summary>
	/// Indicates whether a specified string is null, empty, or consists only of white-space characters
	/// </summary>
	/// <param name="this">The string to test</param>
	/// <returns>True if the <paramref name="this"/> parameter is null or <see cref="String.Empty"/>, or if <paramref name="this"/> consists exclusively of white-space characters.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNullOrWhiteSpace([NotNullWhen(false)] this string? @this) => string.IsNullOrWhiteSpace(@this);

	/// <summary>
	/// Joins two strings with a separator string if both strings are not empty. Returns the non empty string if only one of the two are non empty.
	/// </summary>
	/// <param name="this">The first string.</param>
	/// <param name="separator">The separator string.</param>
	/// <param name="other">The second string.</param>
	/// <returns>The joint string.</returns>
	public static string JoinNotEmpty(this string? @this, string separator, string? other)
	{
		// Null and empty are treated alike, and whitespace counts as content. E.g. ("a", ", ",
		// null) gives "a", ("a", ", ", "b") gives "a, b", and two empty inputs give "".
		if (IsNullOrEmpty(@this))
		{
			return other ?? string.Empty;
		}

		if (IsNullOrEmpty(other))
		{
			return @this;
		}

		return @this + separator + other;
	}

	/// <summary>
	/// Joins two strings with comma as separator if both strings are not empty. Returns the non empty string if only one of the two are non empty.
	/// </summary>
	/// <param name="this">The first string.</param>
	/// <param name="other">The second string.</param>
	/// <returns>The joint string.</returns>
	public static string JoinNotEmptyWithComma(this string? @this, string? other) => @this.JoinNotEmpty(", ", other);

	/// <summary>
	/// Takes the part of the string up to the first delim (usually *_*) in the string.
	/// </summary>
	/// <param name="this">The string in question.</param>
	/// <param name="delimiter">The delimiter to split with. Defaults to underscore ('_').</param>
	/// <returns>the part of the string up to the first delim (usually *_*) in the string.</returns>
	public static string TrimFromDelimiter(this string @this, char delimiter = '_')
	{
		// E.g. "abc_def_g" gives "abc". Without a delimiter the whole string is returned, and a
		// leading delimiter gives "".
		int index = @this.IndexOf(delimiter);
		return index >= 0 ? @this[..index] : @this;
	}

	/// <summary>
	/// Returns a new <see cref="SpanSplitCharEnumerator"/> instance over a <see cref="ReadOnlySpan{Char}"/>
	/// </summary>
	/// <param name="this">The <see cref="ReadOnlySpan{Char}"/> in question.</param>
	/// <param name="splitCharacter">The delimiter to split with.</param>
	/// <returns>A <see cref="SpanSplitCharEnumerator"/></returns>
	public static SpanSplitCharEnumerator EnumerateParts(this ReadOnlySpan<char> @this, char splitCharacter)
		=> new(@this, splitCharacter);

	/// <summary>
	/// Returns a <see cref="ReadOnlySpan{Char}"/> based enumerator, that provides
	/// array split functionality without actually splitting the string into many substrings.
	/// </summary>
	/// <param name="this">The string in question.</param>
	/// <param name="splitCharacter">The character that separates two different parts of the string.</param>
	/// <returns>A <see cref="SpanSplitCharEnumerator"/></returns>
	public static SpanSplitCharEnumerator EnumerateParts(this string @this, char splitCharacter)
		=> @this.AsSpan().EnumerateParts(splitCharacter);

	/// <summary>
	/// Enumerator wrapping <see cref="ReadOnlySpan{Char}"/> to provide string split functionality.
	/// </summary>
	public ref struct SpanSplitCharEnumerator
	{
		private readonly char m_splitCharacter;

		private ReadOnlySpan<char> m_remaining;

		private ReadOnlySpan<char> m_current;

		/// <summary>
		/// This flag stays true until the last part has been produced, so a trailing empty part is
		/// still returned once.
		/// </summary>
		private bool m_isEnumeratorActive;

		/// <summary>
		/// Initializes a new instance of the <see cref="SpanSplitCharEnumerator" /> structure.
		/// </summary>
		/// <param name="buffer">The string to use.</param>
		/// <param name="splitCharacter">The character that separates two different parts of the string.</param>
		internal SpanSplitCharEnumerator(ReadOnlySpan<char> buffer, char splitCharacter)
		{
			m_remaining = buffer;
			m_splitCharacter = splitCharacter;
			m_current = default;
			// GetEnumerator returns a copy, so each foreach over the same value starts from the
			// beginning.
			m_isEnumeratorActive = true;
		}

		/// <summary>
		/// Returns the <see cref="ReadOnlySpan{Char}"/> item at the current position of the enumerator.
		/// </summary>
		public readonly ReadOnlySpan<char> Current => m_current;

		/// <summary>
		/// Returns this <see cref="SpanSplitCharEnumerator"/> instance as an enumerator.
		/// </summary>
		/// <returns>This <see cref="SpanSplitCharEnumerator"/> instance as an enumerator.</returns>
		public readonly SpanSplitCharEnumerator GetEnumerator() => this;

		/// <summary>
		/// Advances the enumerator to the next item of the enumeration.
		/// </summary>
		/// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
		public bool MoveNext()
		{
			if (!m_isEnumeratorActive)
			{
				return false;
			}

			// Each call consumes one part plus its separator from the remaining span. No
			// substrings are allocated.
			int index = m_remaining.IndexOf(m_splitCharacter);
			if (index >= 0)
			{
				m_current = m_remaining[..index];
				m_remaining = m_remaining[(index + 1)..];
				return true;
			}

			// The last part is returned even when it is empty: "a,b," yields "a", "b", "", and an
			// empty input yields a single empty part.
			m_current = m_remaining;
			m_remaining = default;
			m_isEnumeratorActive = false;
			return true;
		}
	}

	/// <summary>
	/// Replaces all occurrences of any of the characters in the array.
	/// </summary>
	/// <param name="this">The string to replace the characters in.</param>
	/// <param name="oldValues">Characters to replace.</param>
	/// <param name="newValue">Character to replace with.</param>
	/// <returns>A copy of <paramref name="this"/> where all occurrences of any character in <paramref name="oldValues"/> has been replaced by <paramref name="newValue"/>.</returns>
	public static string Replace(this string @this, char[] oldValues, char newValue)
	{
		ArgumentNullExceptionEx.ThrowIfNull(@this);
		ArgumentNullExceptionEx.ThrowIfNull(oldValues);

		// An empty string or an empty set of characters returns the input instance unchanged.
		if (@this.Length == 0 || oldValues.Length == 0)
		{
			return @this;
		}

		// A single character goes to the built-in char Replace.
		if (oldValues.Length == 1)
		{
			return @this.Replace(oldValues[0], newValue);
		}

		// The search starts at the first hit. Characters before it are copied as they are, and a
		// string with no hit is not copied at all.
		int firstIndexOfOldValue = @this.IndexOfAny(oldValues);
		if (firstIndexOfOldValue < 0)
		{
			// Nothing to replace
			return @this;
		}

		char[] charArray = @this.ToCharArray();
		for (int i = firstIndexOfOldValue; i < charArray.Length; i++)
		{
			// Check if any of the replacement characket match the
			// character at this position
			for (int o = 0; o < oldValues.Length; o++)
			{
				if (charArray[i] == oldValues[o])
				{
					charArray[i] = newValue;
					// A position is replaced once, and newValue itself is never matched again.
					break;
				}
			}
		}

		return new string(charArray);
	}

	/// <summary>
	/// Remove all occurrences of any of the characters in the array.
	/// </summary>
	/// <param name="this">The string to remove the characters from.</param>
	/// <param name="toRemove">Characters to remove.</param>
	/// <returns>A copy of <paramref name="this"/> where all occurrences of any character in <paramref name="toRemove"/> has been removed.</returns>
	public static string RemoveAll(this string @this, char[] toRemove)
	{
		ArgumentNullExceptionEx.ThrowIfNull(@this);
		ArgumentNullExceptionEx.ThrowIfNull(toRemove);

		// Unlike Replace, an empty set of characters is rejected rather than treated as nothing to
		// do.
		if (toRemove.Length == 0)
		{
			throw new ArgumentException("Empty toRemove array", nameof(toRemove));
		}

		if (@this.Length == 0)
		{
			// Nothing to replace
			return @this;
		}

		int startIndex = 0;
		int firstIndex = @this.IndexOfAny(toRemove, startIndex);
		if (firstIndex < 0)
		{
			// Nothing to remove
			return @this;
		}

		StringBuilder builder = new StringBuilder(@this.Length);
		int nextIndex;

		// Copy the parts between the characters to remove.
		do
		{
			// Adjacent removed characters leave an empty run, which is skipped.
			if (firstIndex > startIndex)
			{
				builder.Append(@this[startIndex..firstIndex]);
			}

			// The next copy starts just after the removed character, e.g. "a-b--c" without '-'
			// gives "abc".
			startIndex = firstIndex + 1;

			nextIndex = @this.IndexOfAny(toRemove, startIndex);
			firstIndex = nextIndex;
		}
		while (nextIndex >= 0);

		if (startIndex == 0)
		{
			// Nothing changed
			return @this;
		}

		// Add the rest of the string that contained no characters to remove.
		if (startIndex < @this.Length)
		{
			// When the last character was removed, startIndex equals the length and no tail is
			// added.
			builder.Append(@this.Substring(startIndex));
		}

		return builder.ToString();
	}

	/// <summary>
	/// Splits the string from the end using the specified characters as separators, but not more than the specified number of substrings.
	/// </summary>
	/// <param name="this">The string to split.</param>
	/// <param name="separators">The separators to use when splitting the string.</param>
	/// <param name="count">The maximum number of substrings to use.</param>
	/// <returns>An array of substrings, the last part of the string first.</returns>
	public static string[] SplitReverse(this string @this, char[] separators, int count)
	{
		// A null or empty input gives an empty array, not an array holding an empty string.
		if (string.IsNullOrEmpty(@this))
		{
			return [];
		}

		if (count <= 1)
		{
			// Special case: no splitting is needed if the count is one or less.
			return [@this];
		}

		// Collect the separator positions to split at
		int charLength = count - 1;
		List<int> positions = new(charLength);
		// Scanning stops after count - 1 separators, so any earlier separators stay inside the
		// last, leftmost part.
		for (int i = @this.Length - 1; i >= 0 && positions.Count < charLength; i--)
		{
			char ch = @this[i];
			for (int j = 0; j < separators.Length; j++)
			{
				if (ch == separators[j])
				{
					positions.Add(i);
					break;
				}
			}
		}

		// Check if any separator chars were found.
		if (positions.Count == 0)
		{
			// Only one string found.
			return [@this];
		}

		string[] result = new string[positions.Count + 1];
		int end = @this.Length - 1;
		for (int i = 0; i < positions.Count; i++)
		{
			int pos = positions[i];
			// Each part runs from just after a separator up to end. Adjacent separators or a
			// trailing separator give "", e.g. "a." with count 2 gives ["", "a"].
			result[i] = @this.Substring(pos + 1, end - pos);
			end = pos - 1;
		}

		// The remaining string before the last found position is the last element.
		result[positions.Count] = @this.Substring(0, end + 1);

		return result;
	}

	/// <summary>
	/// Splits a string into substrings of a given length.
	/// </summary>
	/// <param name="this">The string to split.</param>
	/// <param name="length">The length of each substring.</param>
	/// <param name="trimEnd">
	/// If true, any trailing white space of each substring is trimmed when more than one substring is returned.
	/// If false, the substrings are returned as they are.</param>
	/// <returns>The substrings.</returns>
	/// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> was equal to or less than zero.</exception>
	public static string[] SplitLines(this string @this, int length, bool trimEnd)
	{
		ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(length);

		// This is ceiling division, e.g. 25 characters with length 10 give 3 segments of 10, 10
		// and 5. An empty string gives 0.
		int segments = (@this.Length + length - 1) / length;
		if (segments == 0)
		{
			return [];
		}
		else if (segments == 1)
		{
			// A single segment is returned as is, without trimming, even when trimEnd is true.
			return [@this];
		}

		string[] lines = new string[segments];
		int lineIndex = 0;
		int lineStart = 0;
		while (lineIndex < segments)
		{
			// Only the last segment can be shorter than length.
			string line = @this.Substring(lineStart, Math.Min(length, @this.Length - lineStart));
			if (trimEnd)
			{
				// Trimming can leave a line shorter than length or empty.
				line = line.TrimEnd();
			}

			lines[lineIndex] = line;

			lineIndex++;
			lineStart += length;
		}

		return lines;
	}

	/// <summary>
	/// Splits the specified string into non-empty strings separated by the new line separators of <see cref="StringConstants.NewLineCharacters"/>.
	/// </summary>
	/// <param name="this">The string to split.</param>
	/// <returns>An array of all non-empty strings between the new line separators.</returns>
	/// <remarks>
	/// The behavior of this method is equivalent to calling the Split method of <paramref name="this"/>
	/// with <see cref="StringSplitOptions.RemoveEmptyEntries"/> using <see cref="StringConstants.NewLineCharacters"/> as the delimiter.
	/// </remarks>
	public static string[] SplitAtNewLines(this string @this) => @this.Split(StringConstants.NewLineCharacters, StringSplitOptions.RemoveEmptyEntries);

	/// <summary>
	/// Transforms the first letter to upper case and removes whitespaces.
	/// </summary>
	/// <param name="this">The string to capitalize.</param>
	/// <returns>The capitalized string without whitespace.</returns>
	public static string CapitalizeAndRemoveWhiteSpace(this string @this)
	{
		if (string.IsNullOrEmpty(@this))
		{
			return @this;
		}

		StringBuilder builder = StringBuilderCache.GetOrCreate(16);

		bool leadingLetter = true;
		foreach (char c in @this)
		{
			// Leading whitespace is dropped and the first other character is upper-cased, even if
			// it is not a letter. Later letters keep their case, so " foo bar" gives "Foobar", and
			// whitespace-only input gives "".
			if (leadingLetter)
			{
				if (!char.IsWhiteSpace(c))
				{
					// The invariant culture keeps the result the same on every machine culture.
					builder.Append(char.ToUpperInvariant(c));
					leadingLetter = false;
				}
			}
			else
			{
				if (!char.IsWhiteSpace(c))
				{
					builder.Append(c);
				}
			}
		}

		return builder.GetStringAndReturn();
	}

	/// <summary>
	/// Capitalize first letter of @this.
	/// </summary>
	/// <param name="this">The string to capitalize.</param>
	/// <returns>The capitalized version of @this.</returns>
	public static string CapitalizeFirstLetter(this string @this)
	{
		if (string.IsNullOrEmpty(@this))
		{
			return @this;
		}

		// Only the first character changes: "abc" gives "Abc" and "hELLO" gives "HELLO".
		if (@this.Length == 1)
		{
			return @this.ToUpperInvariant();
		}

		return char.ToUpperInvariant(@this[0]) + @this[1..];
	}

	/// <summary>
	/// Counts the specified character in the provided string.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <param name="character">The character to count.</param>
	/// <returns>The number of characters found in the string.</returns>
	public static int CountCharacters(this string @this, char character)
	{
		int counter = 0;
		for (int i = 0; i < @this.Length; i++)
		{
			if (@this[i] == character)
			{
				counter++;
			}
		}

		return counter;
	}

	/// <summary>
	/// Returns the first line of the string.
	/// </summary>
	/// <param name="this">The string</param>
	/// <returns>The first line of the string.</returns>
	public static string FirstLine(this string @this)
	{
		ArgumentNullExceptionEx.ThrowIfNull(@this);

		// With count 2, splitting stops after the first part. Input made only of separators yields
		// no entries, so the fallback returns "" instead of null.
		return @this.Split(StringConstants.NewLineCharacters, 2, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
	}

	/// <summary>
	/// Determines whether the string is the same as another string, using ordinal case insensitive comparison rules.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <param name="other">The other string.</param>
	/// <returns>True if this string equals other, using ordinal case insensitive comparison rules, otherwise false.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool EqualsOrdinalIgnoreCase(this string @this, string other) => @this.Equals(other, StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Determines whether the start of the string is the same as another string, using ordinal comparison rules.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <param name="other">The other string.</param>
	/// <returns>True if this string starts with other, using ordinal comparison rules, otherwise false.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool StartsWithOrdinal(this string @this, string other) => @this.StartsWith(other, StringComparison.Ordinal);

	/// <summary>
	/// Determines whether the start of the string is the same as another string, using ordinal case insensitive comparison rules.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <param name="other">The other string.</param>
	/// <returns>True if this string starts with other, using ordinal case insensitive comparison rules, otherwise false.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool StartsWithOrdinalIgnoreCase(this string @this, string other) => @this.StartsWith(other, StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Determines whether the end of the string is the same as a specified string, using ordinal comparison rules.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <param name="other">The other string.</param>
	/// <returns>True if this string ends with other, using ordinal comparison rules, otherwise false.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool EndsWithOrdinal(this string @this, string other) => @this.EndsWith(other, StringComparison.Ordinal);

	/// <summary>
	/// Determines whether the end of the string is the same as an other string, using ordinal case insensitive comparison rules.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <param name="other">The other string.</param>
	/// <returns>True if this string ends with other, using ordinal case insensitive comparison rules, otherwise false.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool EndsWithOrdinalIgnoreCase(this string @this, string other) => @this.EndsWith(other, StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Surrounds by square brackets [...] if not empty, otherwise return the orginal string.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <returns>A version of @this surrounded by square brackets, if not empty.</returns>
	[return: NotNullIfNotNull("@this")]
	public static string? WrapWithSquareBrackets(this string? @this) => @this.IsNullOrEmpty() ? @this : @"[" + @this + @"]";

	/// <summary>
	/// Appends the (optionally surrounded by square brackets) other string to this string separated by a space if both are not empty.
	/// Returns this string if other is empty and return other string if this string is empty.
	/// </summary>
	/// <param name="this">The initial string.</param>
	/// <param name="other">The string to append.</param>
	/// <returns>The concatenated string.</returns>
	public static string AppendWithSquareBrackets(this string @this, string? other) => @this.JoinNotEmpty(" ", other.WrapWithSquareBrackets());

	/// <summary>
	/// Appends an ending to a string if the string not already ends with the ending.
	/// </summary>
	/// <param name="this">The first string.</param>
	/// <param name="ending">The ending.</param>
	/// <returns>The combined string.</returns>
	public static string AppendIfNotEndingWith(this string @this, string ending)
	{
		// The check ignores case, so "file.TXT" with ".txt" is returned unchanged. An empty ending
		// also leaves the string unchanged.
		return @this.EndsWith(ending, StringComparison.OrdinalIgnoreCase)
			? @this
			: @this + ending;
	}

	/// <summary>
	/// Appends an ending to a string if the string not already ends with the ending.
	/// </summary>
	/// <param name="this">The first string.</param>
	/// <param name="ending">The ending.</param>
	/// <returns>The combined string.</returns>
	public static string AppendIfNotEndingWith(this string @this, char ending)
	{
		// This overload compares the character exactly, and an empty string always gets the
		// character appended.
		return @this.Length > 0 && @this[^1] == ending
			? @this
			: @this + ending;
	}
}
