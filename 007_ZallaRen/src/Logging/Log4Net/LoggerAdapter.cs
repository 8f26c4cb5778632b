/*
 * Adapts a log4net ILog to the framework's ILogger. Each level check and each log call forwards to
 * the matching log4net member, and the interpolated-string overloads are turned into plain strings
 * first. The context objects are thin wrappers that read and write log4net's static GlobalContext
 * and LogicalThreadContext. As a result, every adapter shares the same properties and stacks,
 * whatever ILog it wraps.
 */
using System;
using log4net;
using ZallaRen.Common.Logging;

namespace ZallaRen.Logging.Log4Net;

/// <summary>
/// The framework's ILogger over a log4net logger; the context properties and stacks are log4net's
/// global and logical-thread contexts.
/// </summary>
public sealed class LoggerAdapter : ILogger
{
	private readonly ILog m_log;

	public LoggerAdapter(ILog log)
	{
		// Rejecting null here means no later call has to check m_log.
		m_log = log ?? throw new ArgumentNullException(nameof(log));
	}

	public bool IsDebugEnabled => m_log.IsDebugEnabled;
	public bool IsErrorEnabled => m_log.IsErrorEnabled;
	public bool IsFatalEnabled => m_log.IsFatalEnabled;
	public bool IsInfoEnabled => m_log.IsInfoEnabled;
	/// <summary>
	/// The framework's name differs from log4net's, which calls this level Warn.
	/// </summary>
	public bool IsWarningEnabled => m_log.IsWarnEnabled;

	/// <summary>
	/// Shared by the whole process: a value set through any adapter is visible to every logger's
	/// events.
	/// </summary>
	public IContextProperties GlobalProperties { get; } = new GlobalContextProperties();
	/// <summary>
	/// log4net's logical-thread context follows the logical call flow, so a value set before an
	/// await is still present after it.
	/// </summary>
	public IContextProperties LogicalThreadProperties { get; } = new ThreadContextProperties();
	public IContextStacks LogicalThreadStacks { get; } = new ThreadStacks();

	public void LogDebug(string message) => m_log.Debug(message);
	/// <summary>
	/// log4net takes the message first and the exception second, the reverse of the ILogger order.
	/// </summary>
	public void LogDebug(Exception exception, string message) => m_log.Debug(message, exception);
	public void LogError(string message) => m_log.Error(message);
	public void LogError(Exception exception, string message) => m_log.Error(message, exception);
	public void LogFatal(string message) => m_log.Fatal(message);
	public void LogFatal(Exception exception, string message) => m_log.Fatal(message, exception);
	public void LogInfo(string message) => m_log.Info(message);
	public void LogInfo(Exception exception, string message) => m_log.Info(message, exception);
	public void LogWarning(string message) => m_log.Warn(message);
	public void LogWarning(Exception exception, string message) => m_log.Warn(message, exception);

	/// <summary>
	/// Each handler is turned into a string and passed to the plain overload of the same level, so
	/// all text reaches log4net through the same ten methods above.
	/// </summary>
	public void LogDebug(DebugLoggerInterpolatedStringHandler builder) => LogDebug(builder.ToString());
	public void LogDebug(Exception exception, DebugLoggerInterpolatedStringHandler builder) => LogDebug(exception, builder.ToString());
	public void LogInfo(InfoLoggerInterpolatedStringHandler builder) => LogInfo(builder.ToString());
	public void LogInfo(Exception exception, InfoLoggerInterpolatedStringHandler builder) => LogInfo(exception, builder.ToString());
	public void LogWarning(WarningLoggerInterpolatedStringHandler builder) => LogWarning(builder.ToString());
	public void LogWarning(Exception exception, WarningLoggerInterpolatedStringHandler builder) => LogWarning(exception, builder.ToString());
	public void LogError(ErrorLoggerInterpolatedStringHandler builder) => LogError(builder.ToString());
	public void LogError(Exception exception, ErrorLoggerInterpolatedStringHandler builder) => LogError(exception, builder.ToString());
	public void LogFatal(FatalLoggerInterpolatedStringHandler builder) => LogFatal(builder.ToString());
	public void LogFatal(Exception exception, FatalLoggerInterpolatedStringHandler builder) => LogFatal(exception, builder.ToString());

	private sealed class GlobalContextProperties : IContextProperties
	{
		public object? this[string key]
		{
			get => GlobalContext.Properties[key];
			set => GlobalContext.Properties[key] = value;
		}

		public void Remove(string key) => GlobalContext.Properties.Remove(key);
	}

	private sealed class ThreadContextProperties : IContextProperties
	{
		public object? this[string key]
		{
			get => LogicalThreadContext.Properties[key];
			set => LogicalThreadContext.Properties[key] = value;
		}

		public void Remove(string key) => LogicalThreadContext.Properties.Remove(key);
	}

	private sealed class ThreadStacks : IContextStacks
	{
		/// <summary>
		/// Every lookup returns a new wrapper that holds only the key; the real stack always lives
		/// in LogicalThreadContext.
		/// </summary>
		public IContextStack this[string key] => new ThreadStack(key);
	}

	private sealed class ThreadStack : IContextStack
	{
		private readonly string m_key;

		public ThreadStack(string key) => m_key = key;

		public int Count => LogicalThreadContext.Stacks[m_key].Count;
		public void Clear() => LogicalThreadContext.Stacks[m_key].Clear();
		/// <summary>
		/// An empty string is returned in place of the null log4net gives when the stack is empty.
		/// </summary>
		public string Pop() => LogicalThreadContext.Stacks[m_key].Pop() ?? string.Empty;
		/// <summary>
		/// The returned IDisposable removes the pushed message when it is disposed, so a using
		/// block brackets the scope.
		/// </summary>
		public IDisposable Push(string message) => LogicalThreadContext.Stacks[m_key].Push(message);
	}
}
