using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZallaRen.Logging.Log4Net;
using ZallaRen.Utilities;

namespace ZallaRen.Logging;

#nullable enable

/// <summary>
/// Discards every message and reports every level as disabled, so interpolated messages passed to
/// it are never formatted.
/// </summary>
public sealed class NullLogger : ILogger
{
    /// <summary>
    /// One shared instance is enough because the logger holds no state.
    /// </summary>
    public static ILogger Instance { get; } = new NullLogger();

    #region Implementation of ILogger

    public void LogDebug(String message)
    {
    }

    public void LogDebug(Exception exception, string? message)
    {
    }

    public void LogDebugFormat(string format, params object?[] arguments)
    {
    }

    public void LogDebugFormat(Exception exception, string format, params object[] arguments)
    {
    }

    public void LogError(string message)
    {
    }

    public void LogError(Exception? exception, string message)
    {
    }

    public void LogErrorFormat(string format, params object?[] arguments)
    {
    }

    public void LogErrorFormat(Exception? exception, string format, params object?[] arguments)
    {
    }

    public void LogFatal(string message)
    {
    }

    public void LogFatal(Exception? exception, string message)
    {
    }

    public void LogFatalFormat(string format, params object?[] arguments)
    {
    }

    public void LogFatalFormat(Exception? exception, string format, params object?[] arguments)
    {
    }

    public void LogInfo(string message)
    {
    }

    public void LogInfo(Exception? exception, string? message)
    {
    }

    public void LogInfoFormat(string format, params object?[] arguments)
    {
    }

    public void LogInfoFormat(Exception? exception, string format, params object?[] arguments)
    {
    }

    public void LogWarning(string message)
    {
    }

    public void LogWarning(Exception? exception, string message)
    {
    }

    public void LogWarningFormat(string format, params object?[] arguments)
    {
    }

    public void LogWarningFormat(Exception? exception, string format, params object?[] arguments)
    {
    }

    #region Convenience overloads

    /// <summary>
    /// Message with a single substitution parameter ({0})
    /// </summary>
    public void LogDebugFormat(string format, object arg0)
    {
    }


    /// <summary>
    /// Message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogDebugFormat(string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogDebugFormat(string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Exception and message with a single substitution parameter ({0})
    /// </summary>
    public void LogDebugFormat(Exception exception, string format, object arg0)
    {
    }


    /// <summary>
    /// Exception and message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogDebugFormat(Exception exception, string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Exception and message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogDebugFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Message with a single substitution parameter ({0})
    /// </summary>
    public void LogErrorFormat(string format, object arg0)
    {
    }


    /// <summary>
    /// Message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogErrorFormat(string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogErrorFormat(string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Exception and message with a single substitution parameter ({0})
    /// </summary>
    public void LogErrorFormat(Exception exception, string format, object arg0)
    {
    }


    /// <summary>
    /// Exception and message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogErrorFormat(Exception exception, string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Exception and message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogErrorFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Message with a single substitution parameter ({0})
    /// </summary>
    public void LogFatalFormat(string format, object arg0)
    {
    }


    /// <summary>
    /// Message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogFatalFormat(string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogFatalFormat(string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Exception and message with a single substitution parameter ({0})
    /// </summary>
    public void LogFatalFormat(Exception exception, string format, object arg0)
    {
    }


    /// <summary>
    /// Exception and message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogFatalFormat(Exception exception, string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Exception and message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogFatalFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Message with a single substitution parameter ({0})
    /// </summary>
    public void LogInfoFormat(string format, object arg0)
    {
    }


    /// <summary>
    /// Message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogInfoFormat(string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogInfoFormat(string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Exception and message with a single substitution parameter ({0})
    /// </summary>
    public void LogInfoFormat(Exception exception, string format, object arg0)
    {
    }


    /// <summary>
    /// Exception and message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogInfoFormat(Exception exception, string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Exception and message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogInfoFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Message with a single substitution parameter ({0})
    /// </summary>
    public void LogWarningFormat(string format, object arg0)
    {
    }


    /// <summary>
    /// Message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogWarningFormat(string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogWarningFormat(string format, object arg0, object arg1, object arg2)
    {
    }


    /// <summary>
    /// Exception and message with a single substitution parameter ({0})
    /// </summary>
    public void LogWarningFormat(Exception exception, string format, object arg0)
    {
    }


    /// <summary>
    /// Exception and message with two substitution parameters ({0}, {1})
    /// </summary>
    public void LogWarningFormat(Exception exception, string format, object arg0, object arg1)
    {
    }


    /// <summary>
    /// Exception and message with three substitution parameters ({0}, {1}, {2})
    /// </summary>
    public void LogWarningFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
    }

    #endregion

    #region Interpolated string overloads

    #region Debug

    /// <summary>
    /// The empty-string argument passes this logger to the handler, whose constructor checks the
    /// level before any formatting.
    /// </summary>
    public void LogDebug([InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder)
    {
    }

    public void LogDebug(Exception exception, [InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder)
    {
    }

    #endregion

    #region Info

    public void LogInfo([InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder)
    {
    }

    public void LogInfo(Exception exception, [InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder)
    {
    }

    #endregion

    #region Warning

    /// <summary>
    /// IsWarningEnabled is false here, so the handler rents no builder and ToString on it would
    /// give an empty string.
    /// </summary>
    public void LogWarning([InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder)
    {
    }

    public void LogWarning(Exception exception, [InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder)
    {
    }

    #endregion

    #region Error

    public void LogError([InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder)
    {
    }

    public void LogError(Exception exception, [InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder)
    {
    }

    #endregion

    #region Fatal

    public void LogFatal([InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder)
    {
    }

    public void LogFatal(Exception exception, [InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder)
    {
    }

    #endregion

    #endregion

    /// <summary>
    /// Every level is reported off so callers that check first, and the interpolated handlers, skip
    /// building messages.
    /// </summary>
    public Boolean IsDebugEnabled => false;

    public Boolean IsErrorEnabled => false;

    public Boolean IsFatalEnabled => false;

    public Boolean IsInfoEnabled => false;

    public Boolean IsWarningEnabled => false;

    /// <summary>
    /// Unlike the log methods, context properties are not discarded: they read and write log4net's
    /// global context, so values set here are seen by real loggers too.
    /// </summary>
    public IContextProperties GlobalProperties => new ContextPropertiesAdapter(log4net.GlobalContext.Properties, log4net.GlobalContext.Properties.Remove);

    /// <summary>
    /// Wraps log4net's logical thread context, so values follow the async flow and are shared with
    /// real loggers.
    /// </summary>
    public IContextProperties LogicalThreadProperties => new ContextPropertiesAdapter(log4net.LogicalThreadContext.Properties, log4net.LogicalThreadContext.Properties.Remove);

    /// <summary>
    /// A new adapter is made on each read, but all wrap the same log4net stacks.
    /// </summary>
    public IContextStacks LogicalThreadStacks => new ContextStacksAdapter(log4net.LogicalThreadContext.Stacks);

    #endregion
}
