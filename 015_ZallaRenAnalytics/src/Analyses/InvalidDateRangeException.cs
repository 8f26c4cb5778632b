/*
 * Exception type for an invalid date range with the usual constructor set. The protected
 * SerializationInfo constructor lets the [Serializable] type be rebuilt by formatter-based
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace ZallaRen.Analytics.Analyses
{
    [Serializable]
    public class InvalidDateRangeException : Exception
    {
        public InvalidDateRangeException()
        {
        }

        public InvalidDateRangeException(string message)
            : base(message)
        {
        }

        public InvalidDateRangeException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected InvalidDateRangeException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
