/*
 * Adds composite-format logging for each level of the framework's ILogger. Every method checks the
 * matching level flag first, and only then formats the text and passes it to the plain ILogger
 * overload. When a level is off, string.Format is never called. So a wrong format string or costly
 * argument ToString calls cost nothing at a disabled level, and they only show up once the level
 * is turned on.
 */
using System;
using System.Globalization;
using ZallaRen.Common.Logging;

namespace ZallaRen.Logging;

/// <summary>
/// Composite-format logging on the framework's ILogger; the text is formatted only when the level
/// is enabled.
/// </summary>
public static class LoggerFormatExtensions
{
	public static void LogDebugFormat(this ILogger logger, string format, params object?[] arguments)
	{
		// Skipping Format when debug is off keeps verbose calls cheap. The arguments are still
		// boxed into the params array at the call site.
		if (logger.IsDebugEnabled) logger.LogDebug(Format(format, arguments));
	}

	public static void LogDebugFormat(this ILogger logger, Exception exception, string format, params object?[] arguments)
	{
		if (logger.IsDebugEnabled) logger.LogDebug(exception, Format(format, arguments));
	}

	public static void LogInfoFormat(this ILogger logger, string format, params object?[] arguments)
	{
		if (logger.IsInfoEnabled) logger.LogInfo(Format(format, arguments));
	}

	public static void LogInfoFormat(this ILogger logger, Exception exception, string format, params object?[] arguments)
	{
		if (logger.IsInfoEnabled) logger.LogInfo(exception, Format(format, arguments));
	}

	public static void LogWarningFormat(this ILogger logger, string format, params object?[] arguments)
	{
		if (logger.IsWarningEnabled) logger.LogWarning(Format(format, arguments));
	}

	public static void LogWarningFormat(this ILogger logger, Exception exception, string format, params object?[] arguments)
	{
		if (logger.IsWarningEnabled) logger.LogWarning(exception, Format(format, arguments));
	}

	public static void LogErrorFormat(this ILogger logger, string format, params object?[] arguments)
	{
		if (logger.IsErrorEnabled) logger.LogError(Format(format, arguments));
	}

	public static void LogErrorFormat(this ILogger logger, Exception exception, string format, params object?[] arguments)
	{
		if (logger.IsErrorEnabled) logger.LogError(exception, Format(format, arguments));
	}

	public static void LogFatalFormat(this ILogger logger, string format, params object?[] arguments)
	{
		if (logger.IsFatalEnabled) logger.LogFatal(Format(format, arguments));
	}

	public static void LogFatalFormat(this ILogger logger, Exception exception, string format, params object?[] arguments)
	{
		if (logger.IsFatalEnabled) logger.LogFatal(exception, Format(format, arguments));
	}

	/// <summary>
	/// The invariant culture makes the log text the same on every machine. For example, {0} with
	/// 1.5 always gives "1.5", never "1,5". A format that refers to a missing argument throws
	/// FormatException.
	/// </summary>
	private static string Format(string format, object?[] arguments) => string.Format(CultureInfo.InvariantCulture, format, arguments);
}
