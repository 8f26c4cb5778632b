using System.Globalization;

namespace System;

/// <summary>
/// Provides methods for extending the functionality of the <see cref="IFormattable"/> string
/// representation.
/// </summary>
public static class FormattableStringEx
{
    /// <summary>
    /// Converts the value of the specified <see cref="IFormattable"/> to its equivalent string
    /// representation using the formatting conventions of the current culture.
    /// </summary>
    /// <param name="formattable"> The instance to format. </param>
    /// <returns>
    /// The string representation of the value of <paramref name="formattable"/>, formatted using
    /// the culture-specific formatting information for the current culture.
    /// </returns>
    public static string CurrentCulture(IFormattable formattable)
    {
        // Null is rejected here, before any formatting is attempted.
        ArgumentNullExceptionEx.ThrowIfNull(formattable);

        // A null format keeps the instance's own placeholder formats. Only the culture is chosen,
        // so the decimal and group separators follow the calling thread.
        return formattable.ToString(format: null, CultureInfo.CurrentCulture);
    }
}
