/*
 * An ILogger that discards everything: each Is*Enabled property returns false and every Log
 * overload has an empty body. The context properties and stacks still store values, so code that
 * sets or reads them keeps working. Global properties are one dictionary per logger instance.
 * Logical-thread properties and stacks are created on first access within each async flow through
 * AsyncLocal, so flows that don't share an execution context each get their own.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Collections.Concurrent;

#nullable disable

namespace ZallaRen.Common.Logging
{
    public sealed class NullLogger : ILogger
    {
        /// <summary>
        /// Shared default instance; the constructor is public too, and each extra instance gets its
        /// own global properties and AsyncLocal slots.
        /// </summary>
        public static ILogger Instance { get; } = new NullLogger();
        public bool IsDebugEnabled => false;
        public bool IsErrorEnabled => false;
        public bool IsFatalEnabled => false;
        public bool IsInfoEnabled => false;
        public bool IsWarningEnabled => false;
        public IContextProperties GlobalProperties { get; } = new NullContextProperties();

        public IContextProperties LogicalThreadProperties
        {
            get
            {
                // If this first access happens inside an async method, the new object is stored in
                // that method's execution context and does not flow back to the caller, which will
                // create another one on its own first access.
                if (m_logicalThreadProperties.Value == null)
                    m_logicalThreadProperties.Value = new NullContextProperties();
                return m_logicalThreadProperties.Value;
            }
        }

        public IContextStacks LogicalThreadStacks
        {
            get
            {
                if (m_logicalThreadStacks.Value == null)
                    m_logicalThreadStacks.Value = new NullContextStacks();
                return m_logicalThreadStacks.Value;
            }
        }

        private readonly AsyncLocal<NullContextProperties> m_logicalThreadProperties = new AsyncLocal<NullContextProperties>();
        private readonly AsyncLocal<NullContextStacks> m_logicalThreadStacks = new AsyncLocal<NullContextStacks>();

        public NullLogger()
        {
        }

        private sealed class NullContextProperties : IContextProperties
        {
            public object this[string key]
            {
                // The ConcurrentDictionary indexer throws KeyNotFoundException for a key that was
                // never set, so reading an absent property is not a null result.
                get => m_properties[key];
                set => m_properties[key] = value;
            }

            /// <summary>
            /// Removing a key that is not present is a no-op.
            /// </summary>
            public void Remove(string key) => m_properties.TryRemove(key, out object _);

            private readonly ConcurrentDictionary<string, object> m_properties = new ConcurrentDictionary<string, object>();
        }

        private sealed class NullContextStacks : IContextStacks
        {
            /// <summary>
            /// GetOrAdd creates the stack on first use of a key, and later reads of the same key
            /// return that same stack.
            /// </summary>
            public IContextStack this[string key] => m_stacks.GetOrAdd(key, _ => new NullContextStack());

            private readonly ConcurrentDictionary<string, IContextStack> m_stacks = new ConcurrentDictionary<string, IContextStack>();
        }

        private sealed class NullContextStack : IContextStack
        {
            public int Count => m_messages.Count;
            public void Clear() => m_messages.Clear();
            /// <summary>
            /// An empty stack yields string.Empty rather than throwing, so it looks the same as
            /// popping a pushed empty message.
            /// </summary>
            public string Pop() => m_messages.TryPop(out var message) ? message : string.Empty;
            public IDisposable Push(string message)
            {
                m_messages.Push(message);
                // The returned handle pops one entry when disposed, which lets callers scope a
                // message with a using block.
                return new PopDisposable(m_messages);
            }

            private readonly ConcurrentStack<string> m_messages = new ConcurrentStack<string>();
        }

        private sealed class PopDisposable : IDisposable
        {
            private ConcurrentStack<string> m_stack;

            public PopDisposable(ConcurrentStack<string> stack) { m_stack = stack; }
            /// <summary>
            /// Removes whatever is on top at the time of the call, and an empty stack is left
            /// unchanged.
            /// </summary>
            public void Dispose() => m_stack.TryPop(out var _);
        }

        public void LogDebug(string message) { }
        public void LogDebug(Exception exception, string message) { }
        public void LogError(string message) { }
        public void LogError(Exception exception, string message) { }
        public void LogFatal(string message) { }
        public void LogFatal(Exception exception, string message) { }
        public void LogInfo(string message) { }
        public void LogInfo(Exception exception, string message) { }
        public void LogWarning(string message) { }
        public void LogWarning(Exception exception, string message) { }
        /// <summary>
        /// InterpolatedStringHandlerArgument("") hands this logger to the handler's constructor;
        /// the method body itself still ignores the result.
        /// </summary>
        public void LogDebug([InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder) { }
        public void LogDebug(Exception exception, [InterpolatedStringHandlerArgument("")] DebugLoggerInterpolatedStringHandler builder) { }
        public void LogInfo([InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder) { }
        public void LogInfo(Exception exception, [InterpolatedStringHandlerArgument("")] InfoLoggerInterpolatedStringHandler builder) { }
        public void LogWarning([InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder) { }
        public void LogWarning(Exception exception, [InterpolatedStringHandlerArgument("")] WarningLoggerInterpolatedStringHandler builder) { }
        public void LogError([InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder) { }
        public void LogError(Exception exception, [InterpolatedStringHandlerArgument("")] ErrorLoggerInterpolatedStringHandler builder) { }
        public void LogFatal([InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder) { }
        public void LogFatal(Exception exception, [InterpolatedStringHandlerArgument("")] FatalLoggerInterpolatedStringHandler builder) { }
    }
}
