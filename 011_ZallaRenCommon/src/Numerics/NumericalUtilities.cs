using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common.Entities;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Text;

namespace ZallaRen.Common.Numerics
{
	/// <summary>
	/// Static helpers that count digits and decimals, pick a thousands-based scale and decimal
	/// count, format with separators or suffixes, parse suffixed text, and compare doubles by their
	/// ordered bit patterns.
	/// </summary>
	public static class NumericalUtilities
	{
		/// <summary>
		/// Initial capacity for the cached builder used by the string-returning suffix formatters.
		/// </summary>
		private const int MaxNumberLength = 24;

		/// <summary>
		/// Calculate the number of digits and decimals of a floating point number when its zeros have been "relaxed away".
		/// </summary>
		/// <param name="number">The number.</param>
		/// <param name="isPositive">Specifies whether the number is positive.</param>
		/// <param name="digits">The number of digits before the decimal point.</param>
		/// <param name="decimals">The number of digits after the decimal point.</param>
		/// <returns><b>true</b> if the number is finite.</returns>
		public static bool GetDoubleInfo(this double number, out bool isPositive, out int digits, out int decimals)
		{
			// By default, maximum 14 significant digits (out of 15 possible) are considered
			// when counting digits and decimals.
			return GetDoubleInfo(number, 14, out isPositive, out digits, out decimals);
		}

		/// <summary>
		/// Calculate the number of digits and decimals of a floating point number when its zeros have been "relaxed away".
		/// </summary>
		/// <param name="number">The number.</param>
		/// <param name="maxSignificantDigits">The maximum number of significant digits to round to when studying the double</param>
		/// <param name="isPositive">Specifies whether the number is positive.</param>
		/// <param name="digits">The number of digits before the decimal point.</param>
		/// <param name="decimals">The number of digits after the decimal point.</param>
		/// <returns><b>true</b> if the number is finite.</returns>
		public static bool GetDoubleInfo(double number, int maxSignificantDigits, out bool isPositive, out int digits, out int decimals)
		{
			// Non-finite input reports zero digits and decimals, counts as positive, and returns
			// false so callers can skip it.
			if (double.IsInfinity(number) || double.IsNaN(number))
			{
				isPositive = true;
				digits = 0;
				decimals = 0;
				return false;
			}

			// Zero is reported as one digit and no decimals, which also keeps Math.Log10 from
			// being called on zero below.
			if (number == 0)
			{
				isPositive = true;
				digits = 1;
				decimals = 0;
				return true;
			}

			isPositive = number >= 0;
			decimals = 0;
			int originalExponent = 0;
			double absNumber = Math.Abs(number);
			if (absNumber < 1)
			{
				digits = 0;
			}
			else
			{
				// Integer part length, e.g. 1234.5 gives (int)3.09 + 1 = 4; values below 1 count
				// as zero digits.
				digits = (int)Math.Log10(absNumber) + 1;
			}

			// We round to at most 14 significant numbers in the serialized decimal expansion
			// ( numbers like 10.000000000000001, which need 16 significant decimal places, appear even with lots of accuracy
			// if they are performed and then aggregated )
			string numberString = Math.Round(number, Math.Max(0, Math.Min(14, maxSignificantDigits - digits))).ToString(CultureInfo.InvariantCulture);

			// Skip a leading sign and the integer digits, stopping just past the decimal point or
			// at an exponent marker.
			int i = 0;
			for (; i < numberString.Length; ++i)
			{
				switch (numberString[i])
				{
					case '-':
						continue;
					case '.':
						++i;
						break;
					case 'E':
						break;
					default:
						continue;
				}
				break;
			}
			// Count the remaining characters as decimals until an exponent marker, whose value is
			// parsed and kept.
			while (i < numberString.Length)
			{
				if (numberString[i] == 'E')
				{
					// Round-trip formatting switches to exponent notation for very large or small
					// magnitudes, e.g. "1E-07" or "1.5E+20".
					originalExponent = int.Parse(numberString.Substring(i + 1), CultureInfo.InvariantCulture);
					break;
				}
				++decimals;
				++i;
				continue;
			}

			// Convert the original exponent style into decimals and something
			if (originalExponent != 0)
			{
				// Exponents above 52 are treated as integers whose digit count is capped at
				// maxSignificantDigits.
				if (originalExponent > 52)
				{
					decimals = 0;
					digits = maxSignificantDigits;
					return true;
				}
				// A negative exponent moves mantissa digits into the decimals, e.g. "1.5E-07" has
				// 1 decimal and becomes 8 decimals.
				if (originalExponent < 0)
				{
					decimals -= originalExponent;
					digits += originalExponent;
					if (digits < 0)
						digits = 0;
				}
				else
				{
					// A positive exponent moves decimals into the integer part; any excess is
					// clamped to zero decimals.
					decimals -= originalExponent;
					digits += originalExponent;
					if (decimals < 0)
						decimals = 0;
				}
			}

			// Once the integer part fills the significant digits, no decimals are worth showing.
			if (digits >= maxSignificantDigits)
			{
				decimals = 0;
				return true;
			}

			// A decimal count beyond the significant-digit budget is reset to zero rather than
			// capped.
			if (decimals > maxSignificantDigits)
				decimals = 0;

			return true;
		}

		/// <summary>
		/// Suggest what scale and max decimals to use when formatting a number.
		/// Example: 1,034,567.123456789 is suggested to be: scale=6 and decimals=1
		/// </summary>
		/// <param name="number">The number to use</param>
		/// <param name="significantDigits">Suggested minimum number of significant digits to display</param>
		/// <param name="scale">The scale the value should be sized by, in powers of 10. 2,031.23 would be 3 for thousands, 1234 would also be 3. 1,123,123,123 would be 9</param>
		/// <param name="decimals">The decimals to use after the value has been scaled</param>
		public static void SuggestDoubleFormatting(double number, int significantDigits, out int scale, out int decimals)
		{
			SuggestDoubleFormatting(number, significantDigits, true, out scale, out decimals);
		}

		/// <summary>
		/// Suggest what scale and max decimals to use when formatting a number.
		/// Example: 1,034,567.123456789 is suggested to be: scale=6 and decimals=1
		/// </summary>
		/// <param name="number">The number to use</param>
		/// <param name="significantDigits">Suggested minimum number of significant digits to display</param>
		/// <param name="mostReadable">Whether we should use the most readable notation or keep rounding effects to a minimum</param>
		/// <param name="scale">The scale the value should be sized by, in powers of 10. 2,031.23 would be 3 for thousands, 1234 would also be 3. 1,123,123,123 would be 9</param>
		/// <param name="decimals">The decimals to use after the value has been scaled</param>
		public static void SuggestDoubleFormatting(double number, int significantDigits, bool mostReadable, out int scale, out int decimals)
		{
			// Picks a thousands-aligned scale so the scaled value fits an SI suffix, then fills
			// the remaining significant digits with decimals.
			double absNumber = Math.Abs(number);
			int minDigits = significantDigits;
			int additionalDecimals = 0;
			double powScale;

			// Magnitudes at or below 1e-18, including zero, keep scale 0 and avoid taking the
			// logarithm of zero.
			if (absNumber > 1e-18)
			{
				// Decimal exponent of the leading digit, e.g. 1,034,567 gives 6 and 0.00042 gives
				// -4.
				int power = (int)Math.Floor(Math.Log10(absNumber));

				if (power >= 0)
				{
					// Power for thousand-style (SI) and better readability
					scale = (power / 3) * -3;
				}
				else
				{
					// Power for thousand-style (SI) and better readability
					scale = ((power - 2) / 3) * -3;
				}

				// Check for small values
				if (mostReadable && scale > -6 && scale < 6)
				{
					// No special scale
					scale = 0;

					// For small values we are more interested in decimals than in digits
					if (power < 0)
					{
						// Adds the leading zeros after the decimal point, e.g. 0.00042 has power
						// -4 and gets 3 extra decimals.
						additionalDecimals = scale - power - 1;
					}
				}
			}
			else
			{
				scale = 0;
			}

			powScale = Math.Pow(10, scale);

			int suggestedDecimals = 0;
			bool isPositive;
			int currentDigits;
			int currentDecimals;
			// Counts digits of the value after scaling, so 1,034,567.12 at scale -6 is studied as
			// 1.03456712.
			if (GetDoubleInfo(number * powScale, minDigits, out isPositive, out currentDigits, out currentDecimals) && currentDigits < significantDigits)
			{
				// Decimals needed to reach the target, never more than the value actually has.
				int missingDigits = Math.Min(significantDigits - currentDigits, currentDecimals);
				if (missingDigits > 0)
				{
					suggestedDecimals = missingDigits;
				}
			}

			decimals = suggestedDecimals + additionalDecimals;
		}

		/// <summary>
		/// Suggests a number of decimals to show for the specified number.
		/// </summary>
		/// <param name="number">The number to use</param>
		/// <param name="significantDigits">The number of significant digits the number must have.</param>
		/// <returns>The (maximum) number of decimal places suggested for the number to fill the significant digits</returns>
		/// <seealso cref="SuggestDoubleFormatting(double, int, out int, out int)" />
		public static int SuggestDoubleFormatting(double number, int significantDigits)
		{
			int digits;
			int decimals;
			bool isPositive;

			// Uses the default 14-digit rounding on the unscaled value; no scale is chosen here.
			if (GetDoubleInfo(number, out isPositive, out digits, out decimals))
			{
				if (digits < significantDigits)
				{
					int missingDigits = Math.Min(significantDigits - digits, decimals);
					if (missingDigits > 0)
					{
						return missingDigits;
					}
				}
			}

			// Show no decimals
			return 0;
		}

		/// <summary>
		/// Suggest what scale and max decimals to use when formatting a list of numbers.
		/// </summary>
		public static void SuggestDoubleFormatting(IReadOnlyCollection<ObservationValue> numbers, int significantDigits, out int scale, out int decimals)
		{
			// An empty series yields scale 0 and no decimals.
			if (numbers.Count == 0)
			{
				scale = 0;
				decimals = 0;
				return;
			}

			// The scale is chosen from the largest absolute value so every value shares one
			// suffix.
			double maxValue = double.MinValue;
			foreach (ObservationValue number in numbers)
			{
				double absNumber = Math.Abs(number.Value);
				if (absNumber > maxValue)
				{
					maxValue = absNumber;
				}
			}

			int maxSuggestedDecimals = significantDigits;
			// A largest magnitude of 1e-10 or less keeps scale 0.
			if (maxValue > 1e-10)
			{
				int power = (int)Math.Floor(Math.Log10(maxValue));
				// Power for thousand-style (SI) and better readability
				scale = (power / 3) * -3;

				// Check for small values
				if (scale > -6 && scale < 6)
				{
					// A largest value in the thousands stays unscaled, and the target and cap both
					// grow by two, since smaller values are more likely.
					if (scale == 3)
					{
						// We will be more likely to show smaller number
						// so a fraction more digits are shown for them.
						maxSuggestedDecimals = significantDigits += 2;
					}
					scale = 0;
				}
				else
				{
					// Values shown with a suffix allow one decimal fewer than the
					// significant-digit target.
					maxSuggestedDecimals = Math.Max(0, significantDigits - 1);
				}
			}
			else
			{
				scale = 0;
			}

			double powScale = Math.Pow(10, scale);

			// Returns the largest decimal count any value needs, stopping early once the cap is
			// reached.
			int RegularLoop()
			{
				double? lastNumber = null;

				int max = 0;

				foreach (ObservationValue rnumber in numbers)
				{
					double number = rnumber.Value;

					// For most cases we are interested in only the highest number of decimals.
					// Repeated numbers are skipped by checking the last number.
					if (number == lastNumber)
					{
						continue;
					}
					lastNumber = rnumber.Value;

					bool isPositive;
					int digits, decimals;
					if (GetDoubleInfo(rnumber.Value * powScale, significantDigits, out isPositive, out digits, out decimals))
					{
						if (digits < significantDigits)
						{
							// A nonzero value that rounds to no digits and no decimals returns the
							// cap at once.
							if (digits == 0 && decimals == 0 && Math.Abs(rnumber.Value) > 1e-18)
							{
								// We have an extremely small number
								return maxSuggestedDecimals;
							}
							int missingDigits = Math.Min(significantDigits - digits, decimals);
							if (missingDigits == maxSuggestedDecimals)
							{
								return maxSuggestedDecimals;
							}
							max = Math.Max(max, missingDigits);
						}
					}
				}

				return max;
			}

			decimals = RegularLoop();
		}

		/// <summary>
		/// Suggests a scale and a number of decimals to show for the specified numbers.
		/// </summary>
		/// <param name="numbers">The numbers to examine.</param>
		/// <param name="significantDigits">The suggested minimum number of significant digits to display for all numbers.</param>
		/// <seealso cref="SuggestDoubleFormatting(double, int, out int, out int)" />
		/// <seealso cref="SuggestDoubleFormatting(IReadOnlyCollection{ObservationValue}, int, out int, out int)" />
		public static void SuggestDoubleFormatting(IReadOnlyCollection<double> numbers, int significantDigits, out int scale, out int decimals)
		{
			// An empty series yields scale 0 and no decimals.
			if (numbers.Count == 0)
			{
				scale = 0;
				decimals = 0;
				return;
			}

			// The scale is chosen from the largest absolute value so every value shares one
			// suffix.
			double maxValue = double.MinValue;
			foreach (double number in numbers)
			{
				double absNumber = Math.Abs(number);
				if (absNumber > maxValue)
				{
					maxValue = absNumber;
				}
			}

			int maxSuggestedDecimals = significantDigits;
			if (maxValue > 1e-10)
			{
				// Thousands-aligned scale from the leading-digit exponent, e.g. 2,031 has power 3
				// and gives scale -3.
				scale = (((int)Math.Floor(Math.Log10(maxValue))) / 3) * -3;

				// Check for small values
				if (scale > -6 && scale < 6)
				{
					if (scale == 3)
					{
						// We will be more likely to show smaller number
						// so a fraction more digits are shown for them.
						maxSuggestedDecimals = significantDigits += 2;
					}
					scale = 0;
				}
				else
				{
					maxSuggestedDecimals = Math.Max(0, significantDigits - 1);
				}
			}
			else
			{
				scale = 0;
			}

			double powScale = Math.Pow(10, scale);

			int RegularLoop()
			{
				double? lastNumber = null;

				int max = 0;

				foreach (double number in numbers)
				{
					// For most cases we are interested in only the highest number of decimals.
					// Repeated numbers are skipped by checking the last number.
					if (number == lastNumber)
					{
						continue;
					}
					lastNumber = number;

					bool isPositive;
					int digits, decimals;
					if (GetDoubleInfo(number * powScale, significantDigits, out isPositive, out digits, out decimals))
					{
						if (digits < significantDigits)
						{
							if (digits == 0 && decimals == 0 && Math.Abs(number) > 1e-18)
							{
								// We have an extremely small number
								return maxSuggestedDecimals;
							}
							int missingDigits = Math.Min(significantDigits - digits, decimals);
							if (missingDigits == maxSuggestedDecimals)
							{
								return maxSuggestedDecimals;
							}
							max = Math.Max(max, missingDigits);
						}
					}
				}

				return max;
			}

			decimals = RegularLoop();
		}

		/// <summary>
		/// Suggests a number of decimals to show for the specified numbers.
		/// </summary>
		/// <param name="numbers">The numbers to examine.</param>
		/// <param name="significantDigits">The suggested minimum number of significant digits to display for all numbers.</param>
		/// <returns>The (maximum) number of decimal places suggested for the numbers to fill the significant digits</returns>
		/// <seealso cref="SuggestDoubleFormatting(double, int, out int, out int)" />
		/// <seealso cref="SuggestDoubleFormatting(IReadOnlyCollection{ObservationValue}, int, out int, out int)" />
		public static int SuggestDoubleFormatting(IEnumerable<double> numbers, int significantDigits)
		{
			try
			{
				// Values that need no decimals or are not finite give zero, so a series of
				// only such values returns zero.
				return numbers.Max(number => {
					int digits, decimals;
					bool isPositive;
					if (GetDoubleInfo(number, 14, out isPositive, out digits, out decimals) && digits < significantDigits)
					{
						return Math.Min(significantDigits - digits, decimals);
					}
					return 0;
				});
			}
			catch (InvalidOperationException)
			{
				// Empty collection
				return 0;
			}
		}

		/// <summary>
		/// Returns the specified double formatted with the specified number of decimals and appends
		/// the result to the provided string builder.
		/// </summary>
		public static void FormatNumberWithDecimals(StringBuilder sb, IFormatProvider formatProvider, double number, int decimals)
		{
			sb.Append(FormatNumberWithDecimals(formatProvider, number, decimals));
		}

		/// <summary>
		/// Returns the specified double formatted with the specified number of decimals.
		/// </summary>
		public static string FormatNumberWithDecimals(IFormatProvider formatProvider, double number, int decimals)
		{
			// Cached literals for common counts avoid building a format string; a negative count
			// falls back to general formatting.
			var format = decimals switch
			{
				0 => "F0",
				1 => "F1",
				2 => "F2",
				3 => "F3",
				4 => "F4",
				5 => "F5",
				6 => "F6",
				7 => "F7",
				8 => "F8",
				9 => "F9",
				10 => "F10",
				11 => "F11",
				12 => "F12",
				13 => "F13",
				14 => "F14",
				15 => "F15",
				_ => decimals > 0 ? "F" + decimals.ToString() : "G"
			};
			return number.ToString(format, formatProvider);
		}

		/// <summary>
		/// Returns the specified double formatted with the specified number of decimals and appends
		/// the result to the provided string builder.
		/// </summary>
		public static void FormatNumberWithDecimalAndThousandSeparator(StringBuilder sb, IFormatProvider formatProvider, double number, int decimals)
		{
			sb.Append(FormatNumberWithDecimalAndThousandSeparator(formatProvider, number, decimals));
		}

		/// <summary>
		/// Returns the specified double formatted with the specified number of decimals.
		/// </summary>
		public static string FormatNumberWithDecimalAndThousandSeparator(IFormatProvider formatProvider, double number, int decimals)
		{
			// A negative count falls back to no decimals, unlike the general formatting used for
			// plain decimals.
			var format = decimals switch
			{
				0 => "N0",
				1 => "N1",
				2 => "N2",
				3 => "N3",
				4 => "N4",
				5 => "N5",
				6 => "N6",
				7 => "N7",
				8 => "N8",
				9 => "N9",
				10 => "N10",
				11 => "N11",
				12 => "N12",
				13 => "N13",
				14 => "N14",
				15 => "N15",
				_ => decimals > 0 ? "N" + decimals.ToString() : "N0"
			};

			return number.ToString(format, formatProvider);
		}

		/// <summary>
		/// Suggests the most suitable scale and decimals using the specified maximum number of digits.
		/// </summary>
		public static string FormatNumberWithSuffix(IFormatProvider formatProvider, double number, int significantDigits, bool mostReadable = true)
		{
			// The builder comes from StringBuilderCache and is handed back by GetStringAndReturn.
			var builder = StringBuilderCache.GetOrCreate(MaxNumberLength);
			FormatNumberWithSuffix(builder, formatProvider, number, significantDigits, mostReadable);
			return StringBuilderCache.GetStringAndReturn(builder);
		}

		/// <summary>
		/// Suggests the most suitable scale and decimals using the specified maximum number of digits.
		/// </summary>
		public static string FormatNumberWithSuffixAndThousandSeparator(IFormatProvider formatProvider, double number, int significantDigits, bool mostReadable = true)
		{
			var builder = StringBuilderCache.GetOrCreate(MaxNumberLength);
			FormatNumberWithSuffixAndThousandSeparator(builder, formatProvider, number, significantDigits, mostReadable);
			return StringBuilderCache.GetStringAndReturn(builder);
		}

		/// <summary>
		/// Suggests the most suitable scale and decimals using the specified maximum number of digits.
		/// </summary>
		public static void FormatNumberWithSuffix(StringBuilder sb, IFormatProvider formatProvider, double number, int significantDigits, bool mostReadable = true)
		{
			int scale;
			int decimals;
			// The scale is a negative power, so multiplying by 10^scale shrinks the value and the
			// suffix uses -scale, e.g. 1,034,567 becomes 1.0 with "M".
			SuggestDoubleFormatting(number, significantDigits, mostReadable, out scale, out decimals);
			FormatNumberWithDecimals(sb, formatProvider, number * Math.Pow(10, scale), decimals);
			sb.Append(GetScaleSuffix(-scale));
		}

		/// <summary>
		/// Suggests the most suitable scale and decimals using the specified maximum number of digits.
		/// </summary>
		public static void FormatNumberWithSuffixAndThousandSeparator(StringBuilder sb, IFormatProvider formatProvider, double number, int significantDigits, bool mostReadable = true)
		{
			int scale;
			int decimals;
			SuggestDoubleFormatting(number, significantDigits, mostReadable, out scale, out decimals);
			FormatNumberWithDecimalAndThousandSeparator(sb, formatProvider, number * Math.Pow(10, scale), decimals);
			sb.Append(GetScaleSuffix(-scale));
		}

		/// <summary>
		/// Tries to parse a number optionally followed by a scale suffix.
		/// </summary>
		public static bool TryParseNumberWithSuffix(IFormatProvider formatProvider, string text, out double number)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				number = double.NaN;
				return false;
			}

			// Only the last character is checked for a suffix; whitespace inside is not trimmed.
			int lenMinusOne = text.Length - 1;
			char lastChar = text[lenMinusOne];
			if (char.IsDigit(lastChar))
			{
				// No thousands separators are accepted, so the output of the separator formatters
				// cannot be read back here.
				return double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, formatProvider, out number);
			}

			double modifier;
			switch (lastChar)
			{
				case 'y':
					modifier = 0.000000000000000000000001;
					break;
				case 'z':
					modifier = 0.000000000000000000001;
					break;
				case 'a':
					modifier = 0.000000000000000001;
					break;
				case 'f':
					modifier = 0.000000000000001;
					break;
				case 'p':
					modifier = 0.000000000001;
					break;
				case 'n':
					modifier = 0.000000001;
					break;
				case 'µ':
					modifier = 0.000001;
					break;
				case 'm':
					modifier = 0.001;
					break;
				case 'k':
					modifier = 1_000;
					break;
				case 'M':
					modifier = 1_000_000;
					break;
				case 'G':
					modifier = 1_000_000_000;
					break;
				case 'T':
					modifier = 1_000_000_000_000;
					break;
				case 'P':
					modifier = 1_000_000_000_000_000;
					break;
				// 'E' is the exa suffix; a number ending in "E" is never read as exponent
				// notation.
				case 'E':
					modifier = 1_000_000_000_000_000_000;
					break;
				case 'Z':
					modifier = 1e21;
					break;
				case 'Y':
					modifier = 1e24;
					break;
				default:
					number = double.NaN;
					return false;
			}

			// The exponent style is not allowed before a suffix, so "1E3k" fails, and a bare
			// suffix leaves an empty string that fails to parse.
			if (!double.TryParse(text.Substring(0, lenMinusOne), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, formatProvider, out number))
			{
				return false;
			}

			number = number * modifier;
			return true;
		}

		/// <summary>
		/// Spells out any power of ten from -26 to 26; other values become "10**" plus the
		/// exponent.
		/// </summary>
		public static string GetScaleName(int scale)
		{
			return scale switch
			{
				-26 => "hundred-septillionth",
				-25 => "ten-septillionth",
				-24 => "septillionth",
				-23 => "hundred-sextillionth",
				-22 => "ten-sextillionth",
				-21 => "sextillionth",
				-20 => "hundred-quintillionth",
				-19 => "ten-quintillionth",
				-18 => "quintillionth",
				-17 => "hundred-quadrillionth",
				-16 => "ten-quadrillionth",
				-15 => "quadrillionth",
				-14 => "hundred-trillionth",
				-13 => "ten-trillionth",
				-12 => "trillionth",
				-11 => "hundred-billionth",
				-10 => "ten-billionth",
				-9 => "billionth",
				-8 => "hundred-millionth",
				-7 => "ten-millionth",
				-6 => "millionth",
				-5 => "hundred-thousandth",
				-4 => "ten-thousandth",
				-3 => "thousandth",
				-2 => "hundredth",
				-1 => "tenth",
				0 => "",
				1 => "ten",
				2 => "hundred",
				3 => "thousand",
				4 => "ten-thousand",
				5 => "hundred-thousand",
				6 => "million",
				7 => "ten-million",
				8 => "hundred-million",
				9 => "billion",
				10 => "ten-billion",
				11 => "hundred-billion",
				12 => "trillion",
				13 => "ten-trillion",
				14 => "hundred-trillion",
				15 => "quadrillion",
				16 => "ten-quadrillion",
				17 => "hundred-quadrillion",
				18 => "quintillion",
				19 => "ten-quintillion",
				20 => "hundred-quintillion",
				21 => "sextillion",
				22 => "ten-sextillion",
				23 => "hundred-sextillion",
				24 => "septillion",
				25 => "ten-septillion",
				26 => "hundred-septillion",
				_ => "10**" + scale
			};
		}

		/// <summary>
		/// Maps multiples of three to SI prefixes; other scales fall back to exponent text such as
		/// "E+27" or "E-5".
		/// </summary>
		public static string GetScaleSuffix(int scale)
		{
			return scale switch
			{
				-24 => "y",
				-21 => "z",
				-18 => "a",
				-15 => "f",
				-12 => "p",
				-9 => "n",
				-6 => "µ",
				-3 => "m",
				0 => "",
				3 => "k",
				6 => "M",
				9 => "G",
				12 => "T",
				15 => "P",
				18 => "E",
				21 => "Z",
				24 => "Y",
				_ => scale > 0 ? "E+" + scale : "E" + scale
			};
		}

		/// <summary>
		/// Rounds to the given number of significant digits, e.g. 1234.5 with 2 digits has
		/// magnitude 4, p10 0.01, and gives 1200.
		/// </summary>
		public static double RoundValue(this double number, int digits)
		{
			// For rounding numbers
			ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(digits, nameof(digits));
			// Zero would give a magnitude of negative infinity here, so it is returned as is.
			if (number == 0)
				return number;
			double magnitude = Math.Floor(Math.Log10(Math.Abs(number)) + 1);
			double p10 = Math.Pow(10, digits - magnitude);
			// Adding 0.499999 rather than 0.5 makes exact halves round down for positive values.
			double rounded = Math.Floor(number * p10 + 0.499999) / p10;
			return rounded;
		}
		
		public static bool AreValuesApproximatelyEqual(this double first, double second)
		{
			// Default tolerance of 901 units in the last place.
			return AreValuesApproximatelyEqual(first, second, 901);
		}

		/// <summary>
		/// Approximated comparison of double values to be used by parsers in serialization tests.
		/// </summary>
		public static bool AreValuesApproximatelyEqual15(double first, double second)
		{
			// A precision of 22 sets the zero threshold to 2.2e-15 when either side is zero.
			var data = MantissaDiff(first, second, 22);
			long ulpDiff = data.Item1;
			bool zeroMantissa = data.Item2;

			// A zero difference comes only from a zero operand or an unrepresentable difference;
			// the flag decides both.
			if (ulpDiff == 0)
			{
				return zeroMantissa;
			}
			if (ulpDiff <= 5)
			{
				return true;
			}

			// Differences from 6 to 44 units are settled by comparing 15-digit round-trip strings.
			if (ulpDiff >= 45)
			{
				return false;
			}
			else
			{
				// Fall back to comparing the 15 significant digit representations
				string fstring = first.ToString("G15", CultureInfo.InvariantCulture);
				string sstring = second.ToString("G15", CultureInfo.InvariantCulture);
				return fstring == sstring;
			}
		}
		
		/// <summary>
		/// Performs an approximated comparison of floats.
		/// </summary>
		public static bool AreValuesApproximatelyEqual(double first, double second, int precision)
		{
			// The precision is both the allowed ulp difference and, through MantissaDiff, the
			// absolute tolerance around zero.
			var data = MantissaDiff(first, second, precision);
			long ulpDiff = data.Item1;
			bool zeroMantissa = data.Item2;

			// A difference of zero means the helper used its flag, so identical nonzero values go
			// through the final comparison instead.
			if (ulpDiff == 0)
			{
				return zeroMantissa;
			}

			return ulpDiff <= precision;
		}

		/// <summary>
		/// Both the real and imaginary parts must match within the precision.
		/// </summary>
		public static bool AreValuesApproximatelyEqual(Complex first, Complex second, int precision)
		{
			return AreValuesApproximatelyEqual(first.Real, second.Real, precision)
				&& AreValuesApproximatelyEqual(first.Imaginary, second.Imaginary, precision);
		}

		/// <summary>
		/// Computes maximum needed non-decimal digits and decimals for a collection of values for 'perfect' serialization
		/// </summary>
		public static (int MaximumSignificantDigits, int MaximumDecimalDigits) GetMaxDoubleInfo(IReadOnlyCollection<double> values)
		{
			int maxDigits = 0;
			int maxDecimals = 0;

			foreach (var value in values)
			{
				// Non-finite values report zero digits and decimals, so they never raise the
				// maxima.
				GetDoubleInfo(value, out _, out int currentDigits, out int currentDecimals);

				if (currentDigits > maxDigits)
				{
					maxDigits = currentDigits;
				}

				if (currentDecimals > maxDecimals)
				{
					maxDecimals = currentDecimals;
				}
			}

			return (maxDigits, maxDecimals);
		}

		/// <summary>
		/// Computes the difference of the lexicographically ordered bit patterns of the numbers.
		/// When either number is zero, the difference is zero and the bool tells whether the other number is close to zero.
		/// </summary>
		private static (long, bool) MantissaDiff(double first, double second, int precision)
		{
			ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(precision, nameof(precision));

			// Make longs lexicographically ordered as twos-complement longs
			long firstLong = BitConverter.DoubleToInt64Bits(first);
			// Negative doubles have the sign bit set; this maps them below all positive patterns
			// so integer order matches numeric order.
			if (firstLong < 0)
			{
				firstLong = long.MinValue - firstLong;
			}
			// Positive zero gives zero; negative zero maps to long.MinValue and is compared as an
			// ordinary pattern.
			if (firstLong == 0)
			{
				// The mantissa is zero and the exponent is zero, we have a zero
				return (0, Math.Abs(second) < (precision * 1e-16));
			}

			// Make longs lexicographically ordered as twos-complement longs
			long secondLong = BitConverter.DoubleToInt64Bits(second);
			if (secondLong < 0)
			{
				secondLong = long.MinValue - secondLong;
			}
			if (secondLong == 0)
			{
				// The mantissa is zero and the exponent is zero, we have a zero
				return (0, Math.Abs(first) < (precision * 1e-16));
			}
			// Values of opposite sign can overflow this subtraction and wrap.
			long resultLong = firstLong - secondLong;
			// Handle underflow when using twos-complement long slop
			if (resultLong == long.MinValue)
			{
				// Minimum long difference is not representable
				return (0, false);
			}
			if (resultLong < 0L)
			{
				resultLong = -resultLong;
			}

			return (resultLong, true);
		}
	}
}
