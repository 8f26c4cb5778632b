/*
 * Collects an interpolated fatal message only when the logger has fatal logging enabled. Otherwise
 * the handler stays empty and no part is formatted. Parts are appended through a shared appender
 * into a cached StringBuilder, and ToString returns the text.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using ZallaRen.Utilities;

namespace ZallaRen.Logging;

#nullable enable

[InterpolatedStringHandler]
public readonly ref struct FatalLoggerInterpolatedStringHandler
{
    private readonly StringBuilder? m_stringBuilder;
    private readonly AppendInterpolatedStringHandler m_handler;

    public FatalLoggerInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool shouldAppend)
    {
        m_stringBuilder = null;
        m_handler = default;

        // A false value makes the compiler skip the Append calls, and the default handler could
        // not serve them.
        shouldAppend = logger.IsFatalEnabled;

        if (shouldAppend)
        {
            m_stringBuilder = StringBuilderCache.GetOrCreate(16);
            // Invariant culture keeps numbers and dates formatted the same whatever the thread's
            // culture is.
            m_handler = new AppendInterpolatedStringHandler(literalLength, formattedCount, Builder, CultureInfo.InvariantCulture);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendLiteral(string value) => Handler.AppendLiteral(value);
    public void AppendFormatted<T>(T value) => Handler.AppendFormatted(value);
    public void AppendFormatted<T>(T value, string? format) => Handler.AppendFormatted(value, format);

    public override string ToString()
    {
        // Disabled handlers have no builder, so an empty string comes back.
        return Builder is not null ? StringBuilderCache.GetStringAndReturn(Builder) : string.Empty;
    }

    internal StringBuilder? Builder => m_stringBuilder;
    private AppendInterpolatedStringHandler Handler => m_handler;
}
