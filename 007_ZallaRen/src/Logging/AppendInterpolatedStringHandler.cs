using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZallaRen.Logging;

#nullable enable

// Appends the parts of an interpolated string into a supplied StringBuilder.
internal readonly struct AppendInterpolatedStringHandler
{
    // StringBuilder we're appending into. This is passed in because we can't create it here.
    private readonly StringBuilder m_stringBuilder;

    // Optionally passed when building the message with a format provider, for use by the implementation
    private readonly IFormatProvider? m_provider;

    /// <summary>
    /// literalLength and formattedCount are accepted to match the handler pattern but are not used
    /// for sizing.
    /// </summary>
    public AppendInterpolatedStringHandler(int literalLength, int formattedCount, StringBuilder stringBuilder, IFormatProvider? provider)
    {
        m_stringBuilder = stringBuilder;
        m_provider = provider;
    }

    public void AppendLiteral(string value)
    {
        m_stringBuilder.Append(value);
    }

    public void AppendFormatted<T>(T value)
    {
        // IFormattable values use the provider, which the level handlers set to invariant culture;
        // a null value appends nothing.
        if (value is IFormattable)
            m_stringBuilder.Append(((IFormattable)value).ToString(null, m_provider));
        else if (value != null)
            m_stringBuilder.Append(value.ToString());
    }

    public void AppendFormatted<T>(T value, string? format)
    {
        // A non-IFormattable value ignores the format string and uses plain ToString.
        if (value is IFormattable)
            m_stringBuilder.Append(((IFormattable)value).ToString(format, m_provider));
        else if (value != null)
            m_stringBuilder.Append(value.ToString());
    }
}
