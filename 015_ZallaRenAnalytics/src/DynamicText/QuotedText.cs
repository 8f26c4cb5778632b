/*
 * Converts between plain and quoted forms of text tokens. Unescape strips surrounding quotes and
 * translates backslash escapes. EscapeIfNeeded quotes text and escapes whitespace, quote and
 * backslash characters when any are present. QuoteIfNeeded and UnquoteIfNeeded add or drop a
 * surrounding pair of quotes without escaping anything.
 */
using System;
using System.Linq;
using System.Text;
using ZallaRen.Common;

namespace ZallaRen.Analytics.DynamicText {

public static class QuotedText {

	private static readonly char[] NeedsQuoteCharacters = { ' ', '\\', '{', '}' };

	/// <summary>
	/// Only text starting with a double quote is processed; its first and last characters are
	/// dropped. Backslash escapes \\, \n, \t and \" are translated, and any other escape throws.
	/// Example: "a\tb" in quotes becomes a, a tab, then b.
	/// </summary>
	public static string Unescape(this string text) {
		if (string.IsNullOrEmpty(text))
			return text;
		if (text[0] != '"')
			return text;

		// Remove first and last chars and replace escaped characters

		bool inEscape = false;
		int segmentStart = 1;

		var sb = StringBuilderCache.GetOrCreate(16);
		var length = text.Length;
		for (int i = 1; i < length - 1; i++) {
			if (inEscape) {
				switch (text[i]) {
					case '\\':
						sb.Append('\\');
						break;
					case 'n':
						sb.Append('\n');
						break;
					case 't':
						sb.Append('\t');
						break;
					case '"':
						sb.Append('"');
						break;
					default:
						throw new ArgumentException($"Unrecognized escape character '{text[i]}'.", nameof(text));
				}
				// Literal copying resumes after the escape character.
				segmentStart = i + 1;
				inEscape = false;
			} else if (text[i] == '\\') {
				inEscape = true;
				sb.Append(text, segmentStart, i - segmentStart);
			}
		}
		sb.Append(text, segmentStart, length - segmentStart - 1);
		return StringBuilderCache.GetStringAndReturn(sb);
	}

	/// <summary>
	/// Text with no tab, newline, carriage return, space, quote or backslash is returned as is.
	/// Otherwise the text is quoted and those characters are escaped; for example x"y becomes
	/// "x\"y".
	/// </summary>
	public static string EscapeIfNeeded(this string text) {
		if (string.IsNullOrEmpty(text))
			return text;

		int FindFirst() {
			for (var i = 0; i < text.Length; i++) {
				switch (text[i]) {
					case '\t':
					case '\n':
					case '\r':
					case ' ':
					case '"':
					case '\\':
						return i;
				}
			}

			return text.Length;
		}

		var firstEscapeCharacterIndex = FindFirst();

		if (firstEscapeCharacterIndex >= text.Length)
			return text;

		var result = new StringBuilder("\"", text.Length);

		// The prefix before the first special character needs no escaping, so it is copied in one
		// piece.
		result.Append(text.Substring(0, firstEscapeCharacterIndex));

		for (int i = firstEscapeCharacterIndex; i < text.Length; i++) {
			var chr = text[i];
			switch (chr) {
				case '\r':
					result.Append(@"\r");
					continue;

				case '\n':
					result.Append(@"\n");
					continue;

				case '\t':
					result.Append(@"\t");
					continue;

				case '"':
					result.Append(@"\""");
					continue;

				case '\\':
					result.Append(@"\\");
					continue;
			}

			result.Append(chr);
		}

		result.Append('"');

		return result.ToString();
	}

	/// <summary>
	/// Wraps the text in quotes without escaping when it starts with '-' or contains a space,
	/// backslash or brace; for example -5 becomes "-5" in quotes.
	/// </summary>
	public static string QuoteIfNeeded(this string text) {
		if (string.IsNullOrEmpty(text))
			return text;

		if (text[0] == '-' || text.Any(c => NeedsQuoteCharacters.Contains(c)))
			return $"\"{text}\"";

		return text;
	}

	/// <summary>
	/// Strips one surrounding pair of quotes without unescaping. The length check leaves a lone
	/// quote character untouched.
	/// </summary>
	public static string UnquoteIfNeeded(this string text) {
		if (text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"')
			return text[1..^1];

		return text;
	}
}
}
