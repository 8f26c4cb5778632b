/*
 * Defines logging at five levels, debug, info, warning, error and fatal, each offered as plain
 * messages, composite format strings and interpolated string handlers, with or without an
 * exception. A flag per level reports whether it is enabled, so callers can skip building costly
 * messages, and context values and stacks are reached through the property and stack accessors.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZallaRen.Logging;

/// <summary>
/// A logging interface that when called may produce tracing messages to the
/// logging subsystem.
/// </summary>
public interface ILogger
{
    #region Logging methods

    /// <summary>
    /// Every level repeats the same ten-method pattern: a message, a message with an exception,
    /// then format overloads taking a params array or one to three separate arguments, each also
    /// offered with an exception first.
    /// </summary>
    void LogDebug(string message);
    void LogDebug(Exception exception, string message);
    /// <summary>
    /// A params array is allocated on each call that passes arguments, even when the level is off.
    /// </summary>
    void LogDebugFormat(string format, params object[] arguments);
    /// <summary>
    /// The one-, two- and three-argument overloads let common calls bind without building a params
    /// array.
    /// </summary>
    void LogDebugFormat(string format, object arg0);
    void LogDebugFormat(string format, object arg0, object arg1);
    void LogDebugFormat(string format, object arg0, object arg1, object arg2);
    /// <summary>
    /// Exception-first overloads mirror the plain ones so the exception travels apart from the
    /// format arguments.
    /// </summary>
    void LogDebugFormat(Exception exception, string format, params object[] arguments);
    void LogDebugFormat(Exception exception, string format, object arg0);
    void LogDebugFormat(Exception exception, string format, object arg0, object arg1);
    void LogDebugFormat(Exception exception, string format, object arg0, object arg1, object arg2);

    /// <summary>
    /// Error, fatal, info and warning follow the debug pattern exactly.
    /// </summary>
    void LogError(string message);
    void LogError(Exception exception, string message);
    void LogErrorFormat(string format, params object[] arguments);
    void LogErrorFormat(string format, object arg0);
    void LogErrorFormat(string format, object arg0, object arg1);
    void LogErrorFormat(string format, object arg0, object arg1, object arg2);
    void LogErrorFormat(Exception exception, string format, params object[] arguments);
    void LogErrorFormat(Exception exception, string format, object arg0);
    void LogErrorFormat(Exception exception, string format, object arg0, object arg1);
    void LogErrorFormat(Exception exception, string format, object arg0, object arg1, object arg2);

    void LogFatal(string message);
    void LogFatal(Exception exception, string message);
    void LogFatalFormat(string format, params object[] arguments);
    void LogFatalFormat(string format, object arg0);
    void LogFatalFormat(string format, object arg0, object arg1);
    void LogFatalFormat(string format, object arg0, object arg1, object arg2);
    void LogFatalFormat(Exception exception, string format, params object[] arguments);
    void LogFatalFormat(Exception exception, string format, object arg0);
    void LogFatalFormat(Exception exception, string format, object arg0, object arg1);
    void LogFatalFormat(Exception exception, string format, object arg0, object arg1, object arg2);

    void LogInfo(string message);
    void LogInfo(Exception exception, string message);
    void LogInfoFormat(string format, params object[] arguments);
    void LogInfoFormat(string format, object arg0);
    void LogInfoFormat(string format, object arg0, object arg1);
    void LogInfoFormat(string format, object arg0, object arg1, object arg2);
    void LogInfoFormat(Exception exception, string format, params object[] arguments);
    void LogInfoFormat(Exception exception, string format, object arg0);
    void LogInfoFormat(Exception exception, string format, object arg0, object arg1);
    void LogInfoFormat(Exception exception, string format, object arg0, object arg1, object arg2);

    void LogWarning(string message);
    void LogWarning(Exception exception, string message);
    void LogWarningFormat(string format, params object[] arguments);
    void LogWarningFormat(string format, object arg0);
    void LogWarningFormat(string format, object arg0, object arg1);
    void LogWarningFormat(string format, object arg0, object arg1, object arg2);
    void LogWarningFormat(Exception exception, string format, params object[] arguments);
    void LogWarningFormat(Exception exception, string format, object arg0);
    void LogWarningFormat(Exception exception, string format, object arg0, object arg1);
    void LogWarningFormat(Exception exception, string format, object arg0, object arg1, object arg2);

    #endregion

    #region Public properties

    /// <summary>
    /// One enabled flag per level, matching the five method families.
    /// </summary>
    bool IsDebugEnabled { get; }

    bool IsErrorEnabled { get; }

    bool IsFatalEnabled { get; }

    bool IsInfoEnabled { get; }

    bool IsWarningEnabled { get; }

    /// <summary>
    /// Keyed context values; GlobalProperties and LogicalThreadProperties share the
    /// IContextProperties shape.
    /// </summary>
    IContextProperties GlobalProperties { get; }

    IContextProperties LogicalThreadProperties { get; }

    /// <summary>
    /// Named context stacks, each reached through IContextStacks by string key.
    /// </summary>
    IContextStacks LogicalThreadStacks { get; }

    #endregion

    #region Interpolated logging methods 

    /// <summary>
    /// InterpolatedStringHandlerArgument with an empty name passes this logger to the handler's
    /// constructor, so the handler can see the logger that will receive the text.
    /// </summary>
    void LogDebug(
        [InterpolatedStringHandlerArgument("")]
        DebugLoggerInterpolatedStringHandler builder);

    /// <summary>
    /// The exception comes before the handler, matching the other exception overloads.
    /// </summary>
    void LogDebug(
        Exception exception,
        [InterpolatedStringHandlerArgument("")]
        DebugLoggerInterpolatedStringHandler builder);

    /// <summary>
    /// Each level has its own handler type; info uses InfoLoggerInterpolatedStringHandler.
    /// </summary>
    void LogInfo(
        [InterpolatedStringHandlerArgument("")]
        InfoLoggerInterpolatedStringHandler builder);

    void LogInfo(
        Exception exception,
        [InterpolatedStringHandlerArgument("")]
        InfoLoggerInterpolatedStringHandler builder);

    void LogWarning(
        [InterpolatedStringHandlerArgument("")]
        WarningLoggerInterpolatedStringHandler builder);

    void LogWarning(
        Exception exception,
        [InterpolatedStringHandlerArgument("")]
        WarningLoggerInterpolatedStringHandler builder);

    /// <summary>
    /// Only the plain level methods get handler overloads; the Format families have none.
    /// </summary>
    void LogError(
        [InterpolatedStringHandlerArgument("")]
        ErrorLoggerInterpolatedStringHandler builder);

    void LogError(
        Exception exception,
        [InterpolatedStringHandlerArgument("")]
        ErrorLoggerInterpolatedStringHandler builder);

    /// <summary>
    /// Fatal completes the set with a plain and an exception form.
    /// </summary>
    void LogFatal(
        [InterpolatedStringHandlerArgument("")]
        FatalLoggerInterpolatedStringHandler builder);

    void LogFatal(
        Exception exception,
        [InterpolatedStringHandlerArgument("")]
        FatalLoggerInterpolatedStringHandler builder);

    #endregion
}
