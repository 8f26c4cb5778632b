/*
 * Logging contract with five levels, each taking either a plain message or an exception plus
 * message, alongside per-level enabled switches and context stores. A default
 * LogWarning(Exception) overload forwards the exception's own Message as the text. Interpolated
 * string handler overloads let callers pass $"..." text directly, with a separate handler type for
 * each level.
 */
using System;
using System.Runtime.CompilerServices;
namespace ZallaRen.Common.Logging;

public interface ILogger
{
  void LogDebug(string message);
  void LogDebug(Exception exception, string message);

  void LogError(string message);
  void LogError(Exception exception, string message);

  void LogFatal(string message);
  void LogFatal(Exception exception, string message);

  void LogInfo(string message);
  void LogInfo(Exception exception, string message);

  void LogWarning(string message);
  void LogWarning(Exception exception, string message);

  /// <summary>
  /// Logs the exception as a warning, with its message as the text.
  /// </summary>
  void LogWarning(Exception exception) => LogWarning(exception, exception.Message);

  /// <summary>
  /// Callers can test these before building a message for a level.
  /// </summary>
  bool IsDebugEnabled { get; }
  bool IsErrorEnabled { get; }
  bool IsFatalEnabled { get; }
  bool IsInfoEnabled { get; }
  bool IsWarningEnabled { get; }

  /// <summary>
  /// Context stores at two scopes: shared globally, and per logical thread.
  /// </summary>
  IContextProperties GlobalProperties { get; }
  IContextProperties LogicalThreadProperties { get; }
  /// <summary>
  /// Named stacks kept per logical thread, found by key through IContextStacks.
  /// </summary>
  IContextStacks LogicalThreadStacks { get; }

  /// <summary>
  /// The empty-string argument makes C# pass this logger into the handler's constructor, so the
  /// handler is built with the logger that receives the message.
  /// </summary>
  void LogDebug([InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder);
  void LogDebug(Exception exception, [InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder);
  void LogInfo([InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder);
  void LogInfo(Exception exception, [InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder);
  void LogWarning([InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder);
  void LogWarning(Exception exception, [InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder);
  void LogError([InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder);
  void LogError(Exception exception, [InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder);
  void LogFatal([InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder);
  void LogFatal(Exception exception, [InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder);
}
