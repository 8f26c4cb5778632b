using System.Globalization;

namespace System;

/// <summary>
/// Provides polyfills for string formatting.
/// </summary>
public static class FormattableStringPoly
{
    /// <summary>
    /// Converts the value of this instance to a <see cref="string"/> using the formatting
    /// conventions of the <see cref="CultureInfo.CurrentCulture"/>.
    /// </summary>
    /// <param name="formattable"> The instance to format. </param>
    /// <returns>
    /// The <see cref="string"/> representation of the value of this instance as specified by
    /// <paramref name="formattable"/> using the formatting conventions of the current culture.
    /// </returns>
    public static string CurrentCulture(FormattableString formattable)
    {
        // Null is rejected before formatting.
        ArgumentNullExceptionEx.ThrowIfNull(formattable);

        // An interpolated string passed here stays a FormattableString. Example: $"{1.5}" becomes
        // "1,5" under a comma-decimal current culture.
        return formattable.ToString(CultureInfo.CurrentCulture);
    }
}
