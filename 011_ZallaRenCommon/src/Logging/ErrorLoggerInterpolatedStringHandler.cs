using System.Runtime.CompilerServices;
using System.Text;

namespace ZallaRen.Common.Logging;

/// <summary>
/// An interpolated string handler that will append to a <see cref="ILogger.Error()"/> StringBuilder.
/// </summary>
[InterpolatedStringHandler]
public readonly ref struct ErrorLoggerInterpolatedStringHandler
{
    // StringBuilder to which to write.
    private readonly StringBuilder m_stringBuilder;
    // Handler used to do the actual formatting.
    private readonly AppendInterpolatedStringHandler m_handler;

    /// <summary>
    /// Initialize the <see cref="ErrorLoggerInterpolatedStringHandler"/> with the required StringBuilder instance.
    /// </summary>
    /// <param name="literalLength">The number of consecutive characters that are part of string literals within the interpolated string.</param>
    /// <param name="formattedCount">The total number of format replacements in the interpolated string.</param>
    /// <param name="logger">Current logger instance.</param>
    /// <param name="shouldAppend">If the value of the <paramref name="logger"/> is <see cref="LogLevel.Error"/>, may be enable.</param>
    public ErrorLoggerInterpolatedStringHandler(int literalLength, int formattedCount,
        ILogger logger, out bool shouldAppend)
    {
        // A struct constructor must assign every field, so both start empty. When error is off
        // they stay null and default.
        m_stringBuilder = null;
        m_handler = default;

        // When shouldAppend is false, the compiler skips every AppendLiteral and AppendFormatted
        // call, so the handler without a builder is never used and no value is formatted.
        shouldAppend = logger.IsErrorEnabled;
        if (shouldAppend)
        {
            // This must be assigned before the next line, which reads it through Builder. The
            // builder comes from a cache and goes back only through ToString; do not use it after
            // that call.
            m_stringBuilder = StringBuilderCache.GetOrCreate(16);
            // Values are formatted with the invariant culture, so log text does not change with
            // the thread culture.
            m_handler = new AppendInterpolatedStringHandler(literalLength, formattedCount, Builder, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Write the given string literal to the <see cref="ILogger.Error()"/> StringBuilder.
    /// </summary>
    /// <param name="value">The value to write.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AppendLiteral(string value) => Handler.AppendLiteral(value);

    /// <summary>
    /// Write the specified value to the <see cref="ILogger.Error()"/> StringBuilder.
    /// </summary>
    /// <typeparam name="T">The type of the value to write.</typeparam>
    /// <param name="value">The value to write.</param>
    public void AppendFormatted<T>(T value) => Handler.AppendFormatted(value);

    /// <summary>
    /// Write the specified value to the <see cref="ILogger.Error()"/> StringBuilder.
    /// </summary>
    /// <typeparam name="T">The type of the value to write.</typeparam>
    /// <param name="value">The value to write.</param>
    /// <param name="format">The format string.</param>
    public void AppendFormatted<T>(T value, string format) => Handler.AppendFormatted(value, format);

    /// <summary>
    /// Returns the string built from <see cref="ILogger.Error()"/> StringBuilder. This message should be passed to an logger.
    /// </summary>
    /// <returns>Formatted text to be sent to the logger through the underlying <see cref="ILogger"/>.</returns>
    public override string ToString() => Builder == null ? string.Empty : StringBuilderCache.GetStringAndReturn(Builder);

    /// <summary>
    /// Gets the text which should be written to <see cref="ILogger.Error()"/> StringBuilder.
    /// </summary>
    public StringBuilder Builder => m_stringBuilder;

    /// <summary>
    /// Data need for write to <see cref="ILogger.Error()"/> StringBuilder.
    /// </summary>
    private AppendInterpolatedStringHandler Handler => m_handler;
}
