/*
 * Implements IErrorSink with empty method bodies. Every report returns at once without being
 * recorded, formatted or rethrown, whether it is an exception, a format string with arguments, or
 * both, and whatever its level: error, info, user error or warning.
 */
using System;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Services
{
    public class ErrorSink : IErrorSink
    {
        public void ReportError(Exception exception)
        {

        }

        /// <summary>
        /// The format string is never combined with the arguments here, so a malformed format or a
        /// null argument array causes no exception.
        /// </summary>
        public void ReportError(string format, params object[] arguments)
        {
            
        }

        public void ReportError(Exception exception, string format, params object[] arguments)
        {

        }

        public void ReportInfo(Exception exception)
        {
            
        }

        public void ReportInfo(string format, params object[] arguments)
        {
            
        }

        public void ReportInfo(Exception exception, string format, params object[] arguments)
        {
            
        }

        public void ReportUserError(Exception exception)
        {
        }

        public void ReportUserError(string format, params object[] arguments)
        {

        }

        public void ReportUserError(Exception exception, string format, params object[] arguments)
        {
            
        }

        public void ReportWarning(Exception exception)
        {
            
        }

        public void ReportWarning(string format, params object[] arguments)
        {
            
        }

        public void ReportWarning(Exception exception, string format, params object[] arguments)
        {
            
        }
    }
}
