/*
 * Turns evaluated values into display strings for dynamic text. Format dispatches on the runtime
 * type and sends numbers through FormatObservationValue, which reads significant digits from the
 * context's formatting groups. FormatAttributeValue chooses between the attribute definition's
 * presentation text and Format according to the definition's type. FormatDateTime resolves a
 * format from the series frequency when none is given, then uses either the calendar formatter for
 * week and quarter labels or standard DateTime formatting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.DynamicText {
public static class ValueUtilities {

	/// <summary>
	/// Null yields null. Dates use the short date pattern of the output culture. An int is widened
	/// to double and formatted like a double.
	/// </summary>
	public static string Format(object value, IExpressionContext context) {
		if (value == null)
			return null;

		// The string case must precede the IEnumerable case, since a string is enumerable and
		// would otherwise be joined character by character.
		if (value is string s)
			return s;

		if (value is DateTime dateTime)
			return dateTime.ToString("d", context.OutputCulture);
		if (value is double doubleNumber)
			return ValueUtilities.FormatObservationValue(new ObservationValue(doubleNumber), null, context);
		if (value is int intNumber)
			return ValueUtilities.FormatObservationValue(new ObservationValue((double)intNumber), null, context);
		if (value is (ObservationValue observationValue, string _))
			return ValueUtilities.FormatObservationValue(observationValue, null, context);

		// Elements are formatted recursively and joined with ", ". Unsupported element types throw
		// like a top-level value.
		if (value is IEnumerable enumerable)
			return string.Join(", ", enumerable.Cast<object>().Select(v => ValueUtilities.Format(v, context)));

		throw new ArgumentOutOfRangeException(nameof(value), value, "Unexpected value type.");
	}

	/// <summary>
	/// Boolean, String and value-list Int32 attributes use the definition's presentation text.
	/// Other Int32, Double and DateTime attributes use Format, and any other type code throws.
	/// </summary>
	public static async ValueTask<string> FormatAttributeValue(object value, DictionaryAttributeDefinition definition, IExpressionContext context, CancellationToken cancellationToken) {
		switch (definition.TypeCode) {
			case TypeCode.Boolean:
			case TypeCode.String:
				return await definition.GetValuePresentationText(value, cancellationToken).ConfigureAwait(false);

			// This guarded case must precede the plain Int32 case, or value-list integers would be
			// formatted as numbers.
			case TypeCode.Int32 when definition.UsesValueList:
				return await definition.GetValuePresentationText(value, cancellationToken).ConfigureAwait(false);

			case TypeCode.Int32:
			case TypeCode.Double:
			case TypeCode.DateTime:
				return Format(value, context);

			default:
				throw new ArgumentOutOfRangeException(nameof(value), value, "Unhandled value type.");
		}
	}

	/// <summary>
	/// A null group name is looked up as the empty-string key. When no entry matches, 3 digits are
	/// used, which gives the format "A3".
	/// </summary>
	public static string FormatObservationValue(ObservationValue value, string formatGroupName, IExpressionContext context) {
		if (!context.FormattingGroups.TryGetValue(formatGroupName ?? string.Empty, out int digits))
			digits = DefaultSignificantDigits;

		string format = "A" + digits;
		return value.ToString(format, context.OutputCulture, context.MagnitudeNameProvider, false);
	}

	public static string FormatDateTime(
		DateTime dateTime,
		SeriesCalendarFrequency? frequency, string format,
		string restriction,
		IFrequencyLanguageProvider frequencyLanguageProvider,
		IFormatProvider outputCulture) {

		// A frequency-derived format replaces only a null or "A" format; any other explicit format
		// is kept.
		if (frequency != null)
			if (format == null || format == "A")
				format = GetFormatFromFrequency(outputCulture, frequency.Value);

		// In most of our functions we use single character formats in a way that exploits the way the .NET
		// String.Format function works. For implementing prefixes, we use SeriesCalendarFormatter.FormatPointInTime, however. 
		// This function uses the format name, e.g. W instead of d. We should not have to deal with both.
		// Therefore, when an unexpected string is used as format, we use the default format now as a fallback.
		if (format == null)
			format = "d";

		// Only the "date" restriction keeps a UTC value as it is; otherwise UTC values are shown
		// in local time.
		if (restriction != "date")
			if (dateTime.Kind == DateTimeKind.Utc)
				dateTime = dateTime.ToLocalTime();

		// "W" and "Q" produce two calendar label parts joined by a space. Any other format string
		// goes to DateTime.ToString.
		switch (format) {
			case "W": {
					SeriesCalendarFormatter.FormatPointInTimeParts(
						outputCulture,
						frequencyLanguageProvider,
						SeriesCalendarFrequency.Weekly,
						SeriesCalendarLabelMode.Year,
						includeCentury: true,
						dateTime,
						out string yearText,
						out string weekText);
					return yearText + " " + weekText;
				}
			case "Q": {
					const bool showWeek = true;
					SeriesCalendarFormatter.FormatPointInTimeParts(
						outputCulture,
						frequencyLanguageProvider,
						SeriesCalendarFrequency.Quarterly,
						SeriesCalendarLabelMode.PartOfYear,
						showWeek,
						dateTime,
						out string first,
						out string second);
					return first + " " + second;
				}
			default:
				return dateTime.ToString(format, outputCulture);
		}
	}

	/// <summary>
	/// Maps a frequency to a format string: "yyyy" for yearly, the custom "Q" or "W" codes, the
	/// culture's year-month pattern for month-based frequencies, and "d" otherwise. An unlisted
	/// frequency throws.
	/// </summary>
	private static string GetFormatFromFrequency(IFormatProvider provider, SeriesCalendarFrequency frequency) {
		switch (frequency) {
			case SeriesCalendarFrequency.Year:
				return "yyyy";
			case SeriesCalendarFrequency.Quarterly:
				return "Q";
			case SeriesCalendarFrequency.Monthly:
			case SeriesCalendarFrequency.SemiAnnual:
			case SeriesCalendarFrequency.BiMonthly:
			case SeriesCalendarFrequency.QuadMonthly:
				return PointInTime.GetYearMonthPattern(provider);
			case SeriesCalendarFrequency.Weekly:
				return "W";
			case SeriesCalendarFrequency.Daily:
			case SeriesCalendarFrequency.None:
				return "d";
			default:
				throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Invalid frequency.");
		}
	}

	public const int DefaultSignificantDigits = 3;
}
}
