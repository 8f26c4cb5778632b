/*
 * Wraps another ILogger and forwards a logging call only the first time its resulting text
 * appears, dropping every later call that yields the same text. Level switches and context
 * property accessors pass through unchanged. Each logging overload, directly or via another
 * overload, builds a key in a private ShouldBeLogged overload that formats with the invariant
 * culture and prepends any exception's Message. Every path ends in the single-string overload,
 * which checks and records the key under a lock. Only when it returns true is the call handed on
 * with its original arguments. The key ignores the level, so text already passed at one level is
 * suppressed at all others.
 */
namespace ZallaRen.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using ZallaRen.Common.Logging;

/// <summary>
/// Messages are unique in this logger.
/// </summary>
public sealed class NonSpammingLogger : ILogger
{
    /// <summary>
    /// All forwarding goes to this logger. The duplicate check never reads its level switches, so
    /// those settings do not affect which texts get recorded.
    /// </summary>
    private readonly ILogger m_logger;

    /// <summary>
    /// The set of messages seen so far only grows and is never cleared, so memory rises with each
    /// distinct message. Access is synchronised by locking on the set itself, so several threads
    /// may log concurrently.
    /// </summary>
    private readonly HashSet<string> m_alreadyLoggedMessages = new HashSet<string>();

    #region public constructors

    /// <summary>
    /// Stores the given logger as is, with no null check. A null value surfaces only when a
    /// property is read or a call passes the duplicate check and is forwarded.
    /// </summary>
    public NonSpammingLogger(ILogger logger)
    {
        m_logger = logger;
    }

    #endregion public constructors

    #region ILogger Members

    /// <inheritdoc />
    public bool IsDebugEnabled
        => m_logger.IsDebugEnabled;

    /// <inheritdoc />
    public bool IsErrorEnabled
        => m_logger.IsErrorEnabled;

    /// <inheritdoc />
    public bool IsFatalEnabled
        => m_logger.IsFatalEnabled;

    /// <inheritdoc />
    public bool IsInfoEnabled
        => m_logger.IsInfoEnabled;

    /// <inheritdoc />
    public bool IsWarningEnabled
        => m_logger.IsWarningEnabled;


    /// <inheritdoc />
    public IContextProperties GlobalProperties
        => m_logger.GlobalProperties;

    /// <inheritdoc />
    public IContextProperties LogicalThreadProperties
        => m_logger.LogicalThreadProperties;

    /// <inheritdoc />
    public IContextStacks LogicalThreadStacks
        => m_logger.LogicalThreadStacks;

    /// <inheritdoc />
    public void LogDebug(string message)
    {
        // The check runs before the level is considered. A Debug text sent while Debug is disabled
        // still uses up its single pass, so a later LogInfo with identical text returns without
        // logging.
        if (ShouldBeLogged(message))
        {
            m_logger.LogDebug(message);
        }
    }

    /// <inheritdoc />
    public void LogDebug(Exception exception, string message)
    {
        // With an exception, the key is the exception's Message followed directly by the text. The
        // exception type and stack trace are not part of it, so two different exception types with
        // equal messages and text count as one.
        if (ShouldBeLogged(exception, message))
        {
            m_logger.LogDebug(exception, message);
        }
    }

    /// <inheritdoc />
    public void LogDebugFormat(string format, params object[] arguments)
    {
        // The key is built here with string.Format. A malformed format throws FormatException from
        // this check before anything is recorded or forwarded.
        if (ShouldBeLogged(format, arguments))
        {
            // The wrapped logger receives the original format and arguments. The prebuilt key
            // string is used only for the check and is then discarded.
            m_logger.LogDebugFormat(format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogDebugFormat(Exception exception, string format,
        params object[] arguments)
    {
        // Formatting happens first and the exception's Message is prepended to the result. For
        // example, Message "Timeout" with format "at {0}" and argument 5 gives the key "Timeoutat
        // 5".
        if (ShouldBeLogged(exception, format, arguments))
        {
            m_logger.LogDebugFormat(exception, format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogError(string message)
    {
        // The set of seen texts is shared by all levels. If the same text was logged earlier
        // through LogDebug, this call is a no-op.
        if (ShouldBeLogged(message))
        {
            m_logger.LogError(message);
        }
    }

    /// <inheritdoc />
    public void LogError(Exception exception, string message)
    {
        // A null exception contributes nothing to the key. LogError(null, "x") and LogError("x")
        // therefore share one entry, and only the first of the two is forwarded.
        if (ShouldBeLogged(exception, message))
        {
            m_logger.LogError(exception, message);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(string format, params object[] arguments)
    {
        // Arguments become part of the key after formatting. "{0} failed" with "A" and then with
        // "B" gives two distinct keys and both are forwarded, while a repeat of "A" is dropped.
        if (ShouldBeLogged(format, arguments))
        {
            m_logger.LogErrorFormat(format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(Exception exception, string format,
        params object[] arguments)
    {
        if (ShouldBeLogged(exception, format, arguments))
        {
            m_logger.LogErrorFormat(exception, format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogFatal(string message)
    {
        if (ShouldBeLogged(message))
        {
            m_logger.LogFatal(message);
        }
    }

    /// <inheritdoc />
    public void LogFatal(Exception exception, string message)
    {
        if (ShouldBeLogged(exception, message))
        {
            m_logger.LogFatal(exception, message);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(string format, params object[] arguments)
    {
        // The key is formatted with the invariant culture, so a double 1.5 becomes "1.5" whatever
        // the current culture. Only this invariant text decides suppression.
        if (ShouldBeLogged(format, arguments))
        {
            m_logger.LogFatalFormat(format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(Exception exception, string format,
        params object[] arguments)
    {
        if (ShouldBeLogged(exception, format, arguments))
        {
            m_logger.LogFatalFormat(exception, format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogInfo(string message)
    {
        // The set is a per-instance field. Separate instances wrapping the same logger each start
        // empty, so each passes a given text once.
        if (ShouldBeLogged(message))
        {
            m_logger.LogInfo(message);
        }
    }

    /// <inheritdoc />
    public void LogInfo(Exception exception, string message)
    {
        if (ShouldBeLogged(exception, message))
        {
            m_logger.LogInfo(exception, message);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(string format, params object[] arguments)
    {
        if (ShouldBeLogged(format, arguments))
        {
            m_logger.LogInfoFormat(format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(Exception exception, string format,
        params object[] arguments)
    {
        // Key parts are joined without a separator. An exception Message "ab" with text "c" and a
        // Message "a" with text "bc" both produce the key "abc".
        if (ShouldBeLogged(exception, format, arguments))
        {
            m_logger.LogInfoFormat(exception, format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogWarning(string message)
    {
        if (ShouldBeLogged(message))
        {
            m_logger.LogWarning(message);
        }
    }

    /// <inheritdoc />
    public void LogWarning(Exception exception, string message)
    {
        if (ShouldBeLogged(exception, message))
        {
            m_logger.LogWarning(exception, message);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(string format, params object[] arguments)
    {
        if (ShouldBeLogged(format, arguments))
        {
            m_logger.LogWarningFormat(format, arguments);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(Exception exception, string format,
        params object[] arguments)
    {
        if (ShouldBeLogged(exception, format, arguments))
        {
            m_logger.LogWarningFormat(exception, format, arguments);
        }
    }
    #endregion ILogger Members

    #region private methods

    /// <summary>
    /// For a null exception, exception?.Message yields null, and string concatenation treats null
    /// as empty. The key is then the message alone.
    /// </summary>
    private bool ShouldBeLogged(Exception exception, string message)
    {
        return ShouldBeLogged(exception?.Message + message);
    }       

    /// <summary>
    /// Serves the params-array public overloads. A null format makes string.Format throw
    /// ArgumentNullException before the lock is taken.
    /// </summary>
    private bool ShouldBeLogged(string format, params object[] arguments)
    {
        string message = string.Format(CultureInfo.InvariantCulture, format, arguments);

        return ShouldBeLogged(message);
    }

    /// <summary>
    /// The one-, two- and three-argument forms mirror the public fixed-arity overloads. Each builds
    /// the key with the matching string.Format overload.
    /// </summary>
    private bool ShouldBeLogged(string format, object arg0)
    {
        string message = string.Format(CultureInfo.InvariantCulture, format, arg0);

        return ShouldBeLogged(message);
    }

    private bool ShouldBeLogged(string format, object arg0, object arg1)
    {
        string message = string.Format(CultureInfo.InvariantCulture, format, arg0, arg1);

        return ShouldBeLogged(message);
    }

    private bool ShouldBeLogged(string format, object arg0, object arg1, object arg2)
    {
        string message = string.Format(CultureInfo.InvariantCulture, format, arg0, arg1, arg2);

        return ShouldBeLogged(message);
    }

    /// <summary>
    /// The text is formatted before the Message is prepended, so placeholders in format index only
    /// the arguments and never refer to the exception.
    /// </summary>
    private bool ShouldBeLogged(Exception exception, string format, params object[] arguments)
    {
        string message = exception?.Message + string.Format(CultureInfo.InvariantCulture, format, arguments);

        return ShouldBeLogged(message);
    }

    private bool ShouldBeLogged(Exception exception, string format, object arg0)
    {
        string message = exception?.Message + string.Format(CultureInfo.InvariantCulture, format, arg0);

        return ShouldBeLogged(message);
    }

    private bool ShouldBeLogged(Exception exception, string format, object arg0, object arg1)
    {
        string message = exception?.Message + string.Format(CultureInfo.InvariantCulture, format, arg0, arg1);

        return ShouldBeLogged(message);
    }

    private bool ShouldBeLogged(Exception exception, string format, object arg0, object arg1, object arg2)
    {
        string message = exception?.Message + string.Format(CultureInfo.InvariantCulture, format, arg0, arg1, arg2);

        return ShouldBeLogged(message);
    }

    /// <summary>
    /// Every other overload ends here. Contains and Add run inside one lock, so two threads logging
    /// the same new text cannot both find it absent; only one gets true. A null message is stored
    /// like any other key, since HashSet&lt;string&gt; accepts null.
    /// </summary>
    private bool ShouldBeLogged(string message)
    {
        lock (m_alreadyLoggedMessages)
        {
            // The set uses the default string comparer, which is ordinal. Texts that differ only
            // in case or trailing spaces are distinct keys.
            if (m_alreadyLoggedMessages.Contains(message))
            {
                return false;
            }
            else
            {
                // The text is recorded before the wrapped logger is called. If that call throws,
                // the text is still marked, and a retry with the same text is dropped.
                m_alreadyLoggedMessages.Add(message);

                return true;
            }
        }
    }

    #endregion private methods

    /// <inheritdoc />
    public void LogDebugFormat(string format, object arg0)
    {
        // A single argument passed here formats to the same text as the same value passed through
        // the params overload. The two calls share one key, so only the first is forwarded.
        if (ShouldBeLogged(format, arg0))
        {
            m_logger.LogDebugFormat(format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogDebugFormat(string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(format, arg0, arg1))
        {
            m_logger.LogDebugFormat(format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogDebugFormat(string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(format, arg0, arg1, arg2))
        {
            m_logger.LogDebugFormat(format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogDebugFormat(Exception exception, string format, object arg0)
    {
        if (ShouldBeLogged(exception, format, arg0))
        {
            m_logger.LogDebugFormat(exception, format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogDebugFormat(Exception exception, string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1))
        {
            m_logger.LogDebugFormat(exception, format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogDebugFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1, arg2))
        {
            m_logger.LogDebugFormat(exception, format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(string format, object arg0)
    {
        if (ShouldBeLogged(format, arg0))
        {
            m_logger.LogErrorFormat(format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(format, arg0, arg1))
        {
            m_logger.LogErrorFormat(format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(format, arg0, arg1, arg2))
        {
            m_logger.LogErrorFormat(format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(Exception exception, string format, object arg0)
    {
        if (ShouldBeLogged(exception, format, arg0))
        {
            m_logger.LogErrorFormat(exception, format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(Exception exception, string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1))
        {
            m_logger.LogErrorFormat(exception, format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogErrorFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1, arg2))
        {
            m_logger.LogErrorFormat(exception, format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(string format, object arg0)
    {
        // A null arg0 formats as an empty string, so "{0}!" with null gives the key "!".
        if (ShouldBeLogged(format, arg0))
        {
            m_logger.LogFatalFormat(format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(format, arg0, arg1))
        {
            m_logger.LogFatalFormat(format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(format, arg0, arg1, arg2))
        {
            m_logger.LogFatalFormat(format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(Exception exception, string format, object arg0)
    {
        if (ShouldBeLogged(exception, format, arg0))
        {
            m_logger.LogFatalFormat(exception, format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(Exception exception, string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1))
        {
            m_logger.LogFatalFormat(exception, format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogFatalFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1, arg2))
        {
            m_logger.LogFatalFormat(exception, format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(string format, object arg0)
    {
        // A placeholder beyond the supplied argument, such as {1} here, makes string.Format throw
        // FormatException in the check. Nothing is then recorded or forwarded.
        if (ShouldBeLogged(format, arg0))
        {
            m_logger.LogInfoFormat(format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(format, arg0, arg1))
        {
            m_logger.LogInfoFormat(format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(format, arg0, arg1, arg2))
        {
            m_logger.LogInfoFormat(format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(Exception exception, string format, object arg0)
    {
        if (ShouldBeLogged(exception, format, arg0))
        {
            m_logger.LogInfoFormat(exception, format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(Exception exception, string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1))
        {
            m_logger.LogInfoFormat(exception, format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogInfoFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1, arg2))
        {
            m_logger.LogInfoFormat(exception, format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(string format, object arg0)
    {
        if (ShouldBeLogged(format, arg0))
        {
            m_logger.LogWarningFormat(format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(format, arg0, arg1))
        {
            m_logger.LogWarningFormat(format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(string format, object arg0, object arg1, object arg2)
    {
        if (ShouldBeLogged(format, arg0, arg1, arg2))
        {
            m_logger.LogWarningFormat(format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(Exception exception, string format, object arg0)
    {
        if (ShouldBeLogged(exception, format, arg0))
        {
            m_logger.LogWarningFormat(exception, format, arg0);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(Exception exception, string format, object arg0, object arg1)
    {
        if (ShouldBeLogged(exception, format, arg0, arg1))
        {
            m_logger.LogWarningFormat(exception, format, arg0, arg1);
        }
    }

    /// <inheritdoc />
    public void LogWarningFormat(Exception exception, string format, object arg0, object arg1, object arg2)
    {
        // As with every overload above, an earlier call with the same formatted text and exception
        // Message suppresses this call, whatever its level or overload.
        if (ShouldBeLogged(exception, format, arg0, arg1, arg2))
        {
            m_logger.LogWarningFormat(exception, format, arg0, arg1, arg2);
        }
    }

    /// <inheritdoc />
    public void LogDebug([InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder) =>
        LogDebug(builder.ToString());
    
    /// <inheritdoc />
    public void LogDebug(Exception exception, [InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder) =>
        LogDebug(exception, builder.ToString());

    /// <inheritdoc />
    public void LogInfo([InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder) =>
        LogInfo(builder.ToString());

    /// <inheritdoc />
    public void LogInfo(Exception exception, [InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder) =>
        LogInfo(exception, builder.ToString());

    /// <inheritdoc />
    public void LogWarning([InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder) =>
        LogWarning(builder.ToString());

    /// <inheritdoc />
    public void LogWarning(Exception exception, [InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder) =>
        LogWarning(exception, builder.ToString());

    /// <inheritdoc />
    public void LogError([InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder) =>
        LogError(builder.ToString());

    /// <inheritdoc />
    public void LogError(Exception exception, [InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder) =>
        LogError(exception, builder.ToString());

    /// <inheritdoc />
    public void LogFatal([InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder) =>
        LogFatal(builder.ToString());

    /// <inheritdoc />
    public void LogFatal(Exception exception, [InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder) =>
        LogFatal(exception, builder.ToString());
}
