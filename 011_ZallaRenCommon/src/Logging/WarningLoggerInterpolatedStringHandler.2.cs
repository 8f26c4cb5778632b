/*
 * Builds a log message from an interpolated string only when the logger has warnings enabled. If
 * warnings are on, the constructor takes a builder from StringBuilderCache and wraps it in the
 * standard StringBuilder append handler with invariant culture. The compiler then passes each
 * literal and hole to the Append methods, and ToString produces the message from the builder.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZallaRen.Common.Logging;

/// <summary>
/// Handles StringBuilder.Append when the string is created, but the SB is only allocated if warning is enabled.
/// </summary>
[InterpolatedStringHandler]
public readonly ref struct WarningLoggerInterpolatedStringHandler
{
	private readonly StringBuilder? builder;
	private readonly AppendInterpolatedStringHandler handler;

	public WarningLoggerInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool shouldAppend)
	{
		builder = null;
		handler = default;
		// When this is false, the compiler skips every Append call, so the default handler is
		// never used.
		shouldAppend = logger.IsWarningEnabled;
		if (shouldAppend)
		{
			builder = StringBuilderCache.GetOrCreate(16);
			handler = new AppendInterpolatedStringHandler(literalLength, formattedCount, Builder, CultureInfo.InvariantCulture);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void AppendLiteral(string value)
		=> Handler.AppendLiteral(value);

	public void AppendFormatted<T>(T value)
		=> Handler.AppendFormatted(value);

	public void AppendFormatted<T>(T value, string? format)
		=> Handler.AppendFormatted(value, format);

	public override string ToString()
	{
		if (Builder is null)
		{
			// Warnings are off, so there is no builder to read.
			return "";
		}

		return StringBuilderCache.GetStringAndReturn(Builder);
	}

	public StringBuilder? Builder => builder;
	private AppendInterpolatedStringHandler Handler => handler;
}
