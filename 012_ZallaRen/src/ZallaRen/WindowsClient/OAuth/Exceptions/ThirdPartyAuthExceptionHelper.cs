using System;
using ZallaRen.Common.Logging;

namespace ZallaRen.WindowsClient.OAuth.Exceptions
{
    /// <summary>
    /// Logs a sign-in exception before it is thrown, so that every failed sign-in leaves a trace.
    /// </summary>
    public sealed class ThirdPartyAuthExceptionHelper
    {
        private readonly ILogger m_logger;

        public ThirdPartyAuthExceptionHelper(ILogger logger)
        {
            m_logger = logger;
        }

        /// <summary>
        /// Logs exception, with message when one is given, and hands it back for throwing.
        /// </summary>
        public TException LogException<TException>(TException exception, string message = null)
            where TException : Exception
        {
            m_logger?.LogError(exception, message ?? exception.GetType().Name);
            return exception;
        }
    }
}
