/*
 * Collects an interpolated error message only when the logger has error logging enabled, so that
 * disabled calls do no formatting. Literal and formatted parts go to a shared appender that writes
 * into a StringBuilder taken from StringBuilderCache.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using ZallaRen.Utilities;

namespace ZallaRen.Logging;

#nullable enable

[InterpolatedStringHandler]
public readonly ref struct ErrorLoggerInterpolatedStringHandler
{
    private readonly StringBuilder? m_stringBuilder;
    private readonly AppendInterpolatedStringHandler m_handler;

    public ErrorLoggerInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool shouldAppend)
    {
        m_stringBuilder = null;
        m_handler = default;

        // When this is false, the compiler skips every Append call for the string, so the default
        // handler, which has no builder, is never used.
        shouldAppend = logger.IsErrorEnabled;

        if (shouldAppend)
        {
            m_stringBuilder = StringBuilderCache.GetOrCreate(16);
            m_handler = new AppendInterpolatedStringHandler(literalLength, formattedCount, Builder, CultureInfo.InvariantCulture);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendLiteral(string value) => Handler.AppendLiteral(value);
    public void AppendFormatted<T>(T value) => Handler.AppendFormatted(value);
    public void AppendFormatted<T>(T value, string? format) => Handler.AppendFormatted(value, format);

    public override string ToString()
    {
        // A disabled handler never received a builder, so it yields an empty string.
        return Builder is not null ? StringBuilderCache.GetStringAndReturn(Builder) : string.Empty;
    }

    internal StringBuilder? Builder => m_stringBuilder;
    private AppendInterpolatedStringHandler Handler => m_handler;
}
