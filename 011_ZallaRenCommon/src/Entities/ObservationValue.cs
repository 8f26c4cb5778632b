/*
 * Holds one time-series observation as a double plus a set of ObservationProperties flags, and
 * supplies arithmetic, math functions, comparison, formatting and parsing for it. NaN is the only
 * representation of a missing value. The constructors turn infinity into NaN, so an overflow or a
 * division by zero from the operators also ends up missing. The arithmetic operators, Pow, Mod and
 * Atan2 OR together the flags of both operands, so a forecast or error flag on either input
 * carries into the result. Equality looks at the value and the flags, while ordering looks only at
 * the value. The formatting overloads write a missing value as "n/a" and put "(F) " in front of
 * forecast values, a prefix that TryParse removes again.
 */
namespace ZallaRen.Common.Entities;

using System;
using System.Globalization;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;

/// <summary>
/// Represents a value of a time series with up to 4 additional properties.
/// </summary>
public readonly struct ObservationValue : IEquatable<ObservationValue>, IComparable<ObservationValue>, IFormattable
{
    /// <summary>
    /// Represent a value not observed/forecast/known.
    /// </summary>
    public static readonly ObservationValue Missing = new ObservationValue(Double.NaN);

    /// <summary>
    /// Represent the value zero.
    /// </summary>
    public static readonly ObservationValue Zero = new ObservationValue(0);

    /// <summary>
    /// Flags carried alongside the value. They never change a numeric result, only equality,
    /// hashing, the Is* flag tests and the forecast prefix in formatting.
    /// </summary>
    private readonly ObservationProperties m_properties;

    /// <summary>
    /// Never holds infinity, because every constructor maps it to NaN; NaN here means the
    /// observation is missing.
    /// </summary>
    private readonly double m_value;

    /// <summary>
    /// Infinite input is stored as missing, so new ObservationValue(1.0 / 0) equals Missing.
    /// </summary>
    public ObservationValue(double value)
    {
        this.m_properties = ObservationProperties.None;

        // Normalize infinity
        this.m_value = Double.IsInfinity(value) ? Double.NaN : value;
    }

    public ObservationValue(double value, ObservationProperties properties)
    {
        this.m_value = Double.IsInfinity(value) ? Double.NaN : value;
        this.m_properties = properties;
    }

    /// <summary>
    /// Keeps the value of other and adds extraProperties to its flags; flags can be added this way
    /// but never removed.
    /// </summary>
    public ObservationValue(ObservationValue other, ObservationProperties extraProperties)
        : this(other.Value, other.Properties | extraProperties)
    {
    }

    public double Value => this.m_value;

    /// <summary>
    /// Convert.ToInt32 rounds to the nearest integer with ties going to the even one, so 2.5 gives
    /// 2 and 3.5 gives 4. It throws OverflowException outside the int range.
    /// </summary>
    public int ValueAsInteger
    {
        get
        {

            if (this.IsMissing)

                throw new InvalidOperationException("A missing value cannot be converted to an int.");

            return Convert.ToInt32(this.m_value);

        }
    }

    /// <summary>
    /// Lets sums and truth tests treat a missing observation as 0 without checking IsMissing first.
    /// </summary>
    public double ValueAsZeroIfMissing => this.IsMissing ? 0 : this.Value;

    public bool IsMissing => Double.IsNaN(this.m_value);

    public bool IsForecast => (this.Properties & ObservationProperties.Forecast) != 0;

    public bool IsRevision => (this.Properties & ObservationProperties.Revision) != 0;

    public bool IsError => (this.Properties & ObservationProperties.Error) != 0;

    /// <summary>
    /// Missing counts as 0 and is therefore false. Anything from 0.5 upward is true, so 0.49 is
    /// false.
    /// </summary>
    public bool IsTrue => IsValueTrue(this.ValueAsZeroIfMissing);

    public static bool IsValueTrue(double value) => value >= 0.5;

    public ObservationProperties Properties => this.m_properties;

    public static ObservationValue Pow(ObservationValue value, ObservationValue exponent)
    {
        // Infinite results such as Pow(10, 400) become missing through the constructor. A missing
        // base or exponent gives a missing result except where Math.Pow returns a number for NaN
        // input, as Pow(x, 0) returns 1.
        return new(Math.Pow(value.Value, exponent.Value), value.Properties | exponent.Properties);
    }

    public static ObservationValue Mod(ObservationValue value1, ObservationValue value2)
    {
        // Floored modulo: the result takes the sign of value2, so Mod(-7, 3) = -7 - 3 *
        // Floor(-2.33) = -7 + 9 = 2, where the % operator gives -1. A zero divisor makes the
        // quotient infinite and the result missing.
        return new(value1.Value - (value2.Value * Math.Floor(value1.Value / value2.Value)), value1.Properties | value2.Properties);
    }

    public static ObservationValue Log(ObservationValue value)
    {
        // Out-of-domain input comes out missing: Log of a negative number is NaN, and Log(0) is
        // negative infinity, which the constructor also turns into NaN.
        return new(Math.Log(value.Value), value.Properties);
    }

    public static ObservationValue Log10(ObservationValue value)
    {
        return new(Math.Log10(value.Value), value.Properties);
    }

    public static ObservationValue Abs(ObservationValue value)
    {
        return new(Math.Abs(value.Value), value.Properties);
    }

    public static ObservationValue Acos(ObservationValue value)
    {
        return new(Math.Acos(value.Value), value.Properties);
    }

    public static ObservationValue Asin(ObservationValue value)
    {
        return new(Math.Asin(value.Value), value.Properties);
    }

    public static ObservationValue Atan(ObservationValue value)
    {
        return new(Math.Atan(value.Value), value.Properties);
    }

    public static ObservationValue Atan2(ObservationValue x, ObservationValue y)
    {
        return new(Math.Atan2(x.Value, y.Value), x.Properties | y.Properties);
    }

    public static ObservationValue Ceiling(ObservationValue value)
    {
        return new(Math.Ceiling(value.Value), value.Properties);
    }

    public static ObservationValue Cos(ObservationValue value)
    {
        return new(Math.Cos(value.Value), value.Properties);
    }

    public static ObservationValue Cosh(ObservationValue value)
    {
        return new(Math.Cosh(value.Value), value.Properties);
    }

    public static ObservationValue Floor(ObservationValue value)
    {
        return new(Math.Floor(value.Value), value.Properties);
    }

    public static ObservationValue Exp(ObservationValue value)
    {
        return new(Math.Exp(value.Value), value.Properties);
    }

    public static ObservationValue Sign(ObservationValue value)
    {
        // Unlike the other one-argument functions, a missing input returns Missing itself, so its
        // flags are dropped. Otherwise the result is -1, 0 or 1 with the input's flags.
        return value.IsMissing ? Missing : new ObservationValue(Math.Sign(value.Value), value.Properties);
    }

    public static ObservationValue Sin(ObservationValue value)
    {
        return new(Math.Sin(value.Value), value.Properties);
    }

    public static ObservationValue Sinh(ObservationValue value)
    {
        return new(Math.Sinh(value.Value), value.Properties);
    }

    public static ObservationValue Sqrt(ObservationValue value)
    {
        return new(Math.Sqrt(value.Value), value.Properties);
    }

    public static ObservationValue Tan(ObservationValue value)
    {
        return new(Math.Tan(value.Value), value.Properties);
    }

    public static ObservationValue Tanh(ObservationValue value)
    {
        return new(Math.Tanh(value.Value), value.Properties);
    }

    public static ObservationValue Truncate(ObservationValue value)
    {
        return new(Math.Truncate(value.Value), value.Properties);
    }

    public static ObservationValue Max(ObservationValue left, ObservationValue right)
    {
        // Any missing operand makes the result missing, but the result still carries the flags of
        // both sides.
        if (left.IsMissing || right.IsMissing)
        {
            return new(Double.NaN, left.Properties | right.Properties);
        }

        // A strictly larger side is returned unchanged with only its own flags; the flags of both
        // sides are merged only on a tie.
        if (left.Value > right.Value)
        {
            return left;
        }

        if (left.Value < right.Value)
        {
            return right;
        }

        return new(left.Value, left.Properties | right.Properties);
    }

    public static ObservationValue Min(ObservationValue left, ObservationValue right)
    {
        // Mirrors Max: a missing operand gives missing with merged flags, a strictly smaller side
        // comes back with its own flags only, and a tie merges both.
        if (left.IsMissing || right.IsMissing)
        {
            return new ObservationValue(Double.NaN, left.Properties | right.Properties);
        }

        if (left.Value > right.Value)
        {
            return right;
        }

        if (left.Value < right.Value)
        {
            return left;
        }

        return new ObservationValue(left.Value, left.Properties | right.Properties);
    }

    public static bool operator ==(ObservationValue left, ObservationValue right)
    {
        // Two missing values count as equal when their flags match, unlike IEEE NaN comparison. A
        // value and its forecast-flagged copy are never equal.
        return ((Double.IsNaN(left.Value) && Double.IsNaN(right.Value)) || (left.Value == right.Value)) && (left.Properties == right.Properties);
    }

    public static bool operator !=(ObservationValue left, ObservationValue right)
    {
        // The exact logical negation of ==, so exactly one of == and != is true for any pair.
        return ((!Double.IsNaN(left.Value) || !Double.IsNaN(right.Value)) && (left.Value != right.Value)) || (left.Properties != right.Properties);
    }

    /// <summary>
    /// Add, Subtract, Multiply and Divide give the same results as these operators.
    /// </summary>
    public static ObservationValue operator +(ObservationValue left, ObservationValue right)
    {
        return new(left.Value + right.Value, left.Properties | right.Properties);
    }

    public static ObservationValue Add(ObservationValue left, ObservationValue right)
    {
        return new(left.Value + right.Value, left.Properties | right.Properties);
    }

    public static ObservationValue operator -(ObservationValue left, ObservationValue right)
    {
        return new(left.Value - right.Value, left.Properties | right.Properties);
    }

    public static ObservationValue Subtract(ObservationValue left, ObservationValue right)
    {
        return new(left.Value - right.Value, left.Properties | right.Properties);
    }

    public static ObservationValue operator *(ObservationValue left, ObservationValue right)
    {
        return new(left.Value * right.Value, left.Properties | right.Properties);
    }

    public static ObservationValue Multiply(ObservationValue left, ObservationValue right)
    {
        return new(left.Value * right.Value, left.Properties | right.Properties);
    }

    public static ObservationValue operator /(ObservationValue left, ObservationValue right)
    {
        // Dividing by zero gives infinity or NaN, and both are stored as missing: 1/0 and 0/0 both
        // come out missing.
        return new(left.Value / right.Value, left.Properties | right.Properties);
    }

    public static ObservationValue Divide(ObservationValue left, ObservationValue right)
    {
        return new(left.Value / right.Value, left.Properties | right.Properties);
    }

    public bool Equals(ObservationValue other)
    {
        return this == other;
    }

    public bool AreValuesApproximatelyEquals(ObservationValue other)
    {
        // Compares values only and ignores the flags, unlike Equals. NumericalUtilities decides
        // the tolerance.
        return NumericalUtilities.AreValuesApproximatelyEqual(this.Value, other.Value);
    }

    public bool AreValuesApproximatelyEquals(ObservationValue other, int precision)
    {
        return NumericalUtilities.AreValuesApproximatelyEqual(this.Value, other.Value, precision);
    }

    public override bool Equals(object obj)
    {
        // The runtime type must match exactly, so a boxed ObservationValue compares by value and
        // flags, and any other type is unequal.
        if (obj == null || (typeof(ObservationValue) != obj.GetType()))
        {
            return false;
        }

        return this == (ObservationValue)obj;
    }

    public override int GetHashCode()
    {
        return this.m_value.GetHashCode() ^ this.Properties.GetHashCode();
    }

    public static bool operator >(ObservationValue left, ObservationValue right)
    {
        // Ordering ignores the flags and follows IEEE rules: any comparison with a missing value
        // is false, so Missing is neither greater nor less than 1.
        return left.Value > right.Value;
    }

    public static bool operator <(ObservationValue left, ObservationValue right)
    {
        return left.Value < right.Value;
    }

    public static bool operator >=(ObservationValue left, ObservationValue right)
    {
        return left.Value >= right.Value;
    }

    public static bool operator <=(ObservationValue left, ObservationValue right)
    {
        return left.Value <= right.Value;
    }

    public int CompareTo(ObservationValue other)
    {
        // Unlike the operators, double.CompareTo places NaN before every number, so sorting puts
        // missing values first. Because the flags are ignored, CompareTo can return 0 for values
        // that Equals reports as unequal.
        return this.Value.CompareTo(other.Value);
    }

    public override string ToString()
    {
        // "r" is the round-trip format, so the default text parses back to the same double under
        // the current culture.
        return this.ToString("r", CultureInfo.CurrentCulture);
    }

    public string ToString(IFormatProvider formatProvider)
    {
        return this.ToString("r", formatProvider);
    }

    public string ToString(string? format, IFormatProvider? formatProvider)
    {
        string result;
        // A missing value prints as "n/a", which TryParse cannot read back. A missing forecast
        // still gets the prefix and prints as "(F) n/a".
        if (this.IsMissing)
        {
            result = "n/a";
        }
        else
        {
            // Formats starting with 'A' choose a number of significant digits and a suffix through
            // NumericalUtilities: 'A' alone means 3 digits and "A5" means 5. Any other format,
            // including null, goes to double.ToString.
            if (!format.IsNullOrEmpty() && format[0] == 'A')
            {
                int sd = DetermineSignificantDigits(format);
                double v = this.Value;
                result = NumericalUtilities.FormatNumberWithSuffix(formatProvider, v, sd, true);
            }
            else
            {
                result = this.Value.ToString(format, formatProvider);
            }
        }

        // Only the forecast flag shows in the text; revision and error flags leave no mark.
        if (this.IsForecast)
        {
            return "(F) " + result;
        }

        return result;
    }

    public string ToString(string? format, IFormatProvider? formatProvider, bool useThousandSeparator, bool displayForecast = true)
    {
        string result;
        if (this.IsMissing)
        {
            result = "n/a";
        }
        else
        {
            if (!String.IsNullOrEmpty(format) && format[0] == 'A')
            {
                int sd = DetermineSignificantDigits(format);
                double v = this.Value;
                result = useThousandSeparator ? NumericalUtilities.FormatNumberWithSuffixAndThousandSeparator(formatProvider, v, sd, true) : NumericalUtilities.FormatNumberWithSuffix(formatProvider, v, sd, true);
            }
            else
            {
                // With no format and thousand separators requested, "N2" is used, so 1234.5 prints
                // as "1,234.50" under the invariant culture. An explicit format overrides this,
                // and the separator flag is then ignored.
                result = String.IsNullOrEmpty(format) && useThousandSeparator
                    ? this.Value.ToString("N2", formatProvider)
                    : this.Value.ToString(format, formatProvider);
            }
        }

        // With displayForecast false, forecast values are written without the "(F) " prefix.
        if (this.IsForecast && displayForecast)
        {
            return "(F) " + result;
        }

        return result;
    }

    public string ToString(string? format, IFormatProvider? formatProvider, IScaleMagnitudeNameProvider scaleMagnitudeNameProvider, bool useThousandSeparator = false)
    {
        // This overload never writes the forecast prefix.
        return this.IsMissing ? "n/a" : FormatValue(this.Value, format, formatProvider, scaleMagnitudeNameProvider, useThousandSeparator);
    }

    public static string FormatValue(double value, string? format, IFormatProvider? formatProvider, IScaleMagnitudeNameProvider scaleMagnitudeNameProvider, bool useThousandSeparator = false)
    {
        // Without a leading 'A', the format goes straight to double.ToString and the magnitude
        // provider is not consulted.
        if (String.IsNullOrEmpty(format) || format[0] != 'A')
        {
            return value.ToString(format, formatProvider);
        }

        int sd = DetermineSignificantDigits(format);
        // SuggestDoubleFormatting returns a power-of-ten scale and a decimal count. The value is
        // multiplied by 10^scale, and the magnitude name is looked up for -scale. For example, a
        // suggested scale of -3 turns 12345 into 12.345 and asks for the name of scale 3.
        NumericalUtilities.SuggestDoubleFormatting(value, sd, out int scale, out int decimals);
        string text = useThousandSeparator
            ? NumericalUtilities.FormatNumberWithDecimalAndThousandSeparator(formatProvider, value * Math.Pow(10, scale), decimals)
            : NumericalUtilities.FormatNumberWithDecimals(formatProvider, value * Math.Pow(10, scale), decimals);
        string magnitude = scaleMagnitudeNameProvider.GetNameForScale(-scale);
        // A blank magnitude name leaves just the number, with no trailing space.
        return String.IsNullOrWhiteSpace(magnitude) ? text : text + " " + magnitude;
    }

    private static int DetermineSignificantDigits(string format)
    {
        // Anything after 'A' that is not an integer falls back to 3, so "A" and "Ax" both mean 3
        // digits, while "A7" means 7.
        if (format.Length == 1 || !Int32.TryParse(format.Substring(1), NumberStyles.Any, CultureInfo.InvariantCulture, out int sd))
        {
            sd = 3;
        }

        return sd;
    }

    /// <summary>
    /// Uses the same scaling rule as FormatValue but with a scale and decimals chosen by the
    /// caller: scale 2 multiplies the value by 100 and looks up the name for -2. No forecast prefix
    /// is written.
    /// </summary>
    public string ToString(int decimals, int scale, IFormatProvider formatProvider, IScaleMagnitudeNameProvider magnitudeNameProvider, bool useThousandSeparator = false)
    {
        string result;
        if (this.IsMissing)
        {
            result = "n/a";
        }
        else
        {
            string text = useThousandSeparator ?
                NumericalUtilities.FormatNumberWithDecimalAndThousandSeparator(formatProvider, this.Value * Math.Pow(10, scale), decimals) :
                NumericalUtilities.FormatNumberWithDecimals(formatProvider, this.Value * Math.Pow(10, scale), decimals);
            result = String.IsNullOrEmpty(magnitudeNameProvider.GetNameForScale(-scale)) ? text : (text + " " + magnitudeNameProvider.GetNameForScale(-scale));
        }

        return result;
    }

    /// <summary>
    /// Parses an observation value.
    /// </summary>
    /// <param name="text">A string containing the text to parse.</param>
    /// <param name="formatProvider">The format provider parse the text with.</param>
    /// <param name="value">Receives the observation value result.</param>
    /// <returns>True if parsed successfully otherwise false.</returns>
    public static bool TryParse(string text, IFormatProvider formatProvider, out ObservationValue value)
    {
        // Both arguments must be non-null; a null throws instead of returning false.
        ArgumentNullExceptionEx.ThrowIfNull(text, nameof(text));
        ArgumentNullExceptionEx.ThrowIfNull(formatProvider, nameof(formatProvider));

        ObservationProperties properties;

        // Only the forecast flag survives a round trip through text. The "(F) " prefix that
        // ToString writes is matched without regard to case and removed before the number is
        // parsed.
        if (text.StartsWith("(F) ", StringComparison.OrdinalIgnoreCase))
        {
            properties = ObservationProperties.Forecast;
            text = text.Substring(4);
        }
        else
        {
            properties = ObservationProperties.None;
        }

        // NumberStyles.Any accepts thousands separators, currency symbols, parentheses and
        // exponents of the provider's culture. A parsed infinity still ends up missing through the
        // constructor.
        if (Double.TryParse(text, NumberStyles.Any, formatProvider, out double result))
        {
            value = new ObservationValue(result, properties);
            return true;
        }
        else
        {
            // On failure, including the text "n/a", value is set to Missing and the method returns
            // false.
            value = Missing;
            return false;
        }
    }
}
