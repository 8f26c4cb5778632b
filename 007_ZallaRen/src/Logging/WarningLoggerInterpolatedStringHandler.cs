/*
 * Collects an interpolated warning message only when the logger has warning logging enabled, so
 * messages that are filtered out do no formatting. Parts flow through a shared appender into a
 * StringBuilder from StringBuilderCache, and ToString returns the text.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using ZallaRen.Utilities;

namespace ZallaRen.Logging;

#nullable enable

[InterpolatedStringHandler]
public readonly ref struct WarningLoggerInterpolatedStringHandler
{
    private readonly StringBuilder? m_stringBuilder;
    private readonly AppendInterpolatedStringHandler m_handler;

    public WarningLoggerInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool shouldAppend)
    {
        m_stringBuilder = null;
        m_handler = default;

        // If this is false, the compiler calls no Append method, which matters because the default
        // handler holds no builder.
        shouldAppend = logger.IsWarningEnabled;

        if (shouldAppend)
        {
            m_stringBuilder = StringBuilderCache.GetOrCreate(16);
            // IFormattable values are formatted with invariant culture, independent of the current
            // culture.
            m_handler = new AppendInterpolatedStringHandler(literalLength, formattedCount, Builder, CultureInfo.InvariantCulture);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendLiteral(string value) => Handler.AppendLiteral(value);
    public void AppendFormatted<T>(T value) => Handler.AppendFormatted(value);
    public void AppendFormatted<T>(T value, string? format) => Handler.AppendFormatted(value, format);

    public override string ToString()
    {
        // There is no builder when warning logging was disabled, so the result is empty.
        return Builder is not null ? StringBuilderCache.GetStringAndReturn(Builder) : string.Empty;
    }

    internal StringBuilder? Builder => m_stringBuilder;
    private AppendInterpolatedStringHandler Handler => m_handler;
}
