using System.Text;

namespace ZallaRen.Common.Logging;

/// <summary>
/// Formats interpolated values and appends them to a <see cref="ILogger"/> StringBuilder.
/// </summary>
internal readonly struct AppendInterpolatedStringHandler
{
    // StringBuilder to which to write.
    private readonly StringBuilder m_stringBuilder;
    // The format provider.
    private readonly IFormatProvider m_provider;

    /// <summary>
    /// Initialize the <see cref="AppendInterpolatedStringHandler"/> with the required StringBuilder instance.
    /// </summary>
    /// <param name="literalLength">The number of consecutive characters that are part of string literals within the interpolated string.</param>
    /// <param name="formattedCount">The total number of format replacements in the interpolated string.</param>
    /// <param name="stringBuilder">StringBuilder to which to write data.</param>
    /// <param name="provider">The format provider used to format <see cref="IFormattable"/> values.</param>
    public AppendInterpolatedStringHandler(int literalLength, int formattedCount, 
        StringBuilder stringBuilder, IFormatProvider provider)
    {
        // The builder is written to directly, so text appears in it as each part is appended.
        m_stringBuilder = stringBuilder;
        m_provider = provider;
    }

    /// <summary>
    /// Write the given string literal to the StringBuilder.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void AppendLiteral(string value) => m_stringBuilder.Append(value);

    /// <summary>
    /// Write the specified value to the StringBuilder.
    /// </summary>
    /// <typeparam name="T">The type of the value to write.</typeparam>
    /// <param name="value">The value to write.</param>
    public void AppendFormatted<T>(T value)
    {
        // IFormattable values use the provider with the default format. Other values use their own
        // ToString. A null value appends nothing.
        if (value is IFormattable formattableValue)
            m_stringBuilder.Append(formattableValue.ToString(null, m_provider));
        else if (value != null)
            m_stringBuilder.Append(value.ToString());
    }

    /// <summary>
    /// Write the specified value to the StringBuilder.
    /// </summary>
    /// <typeparam name="T">The type of the value to write.</typeparam>
    /// <param name="value">The value to write.</param>
    /// <param name="format">The format string.</param>
    public void AppendFormatted<T>(T value, string format)
    {
        // The format string applies only to IFormattable values. Other values ignore it and use
        // their own ToString, and a null value appends nothing.
        if (value is IFormattable formattableValue)
            m_stringBuilder.Append(formattableValue.ToString(format, m_provider));
        else if (value != null)
            m_stringBuilder.Append(value.ToString());
    }
}
