using System;

namespace ZallaRen.Common
{
    /// <summary>
    /// An interface for a class that can receive information about errors.
    /// </summary>
    public interface IErrorSink
    {
        /// <summary>
        /// Reports a user error.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        void ReportUserError(Exception exception);

        /// <summary>
        /// Reports a user error.
        /// </summary>
        /// <param name="format">A format string with the information about the exception.</param>
        /// <param name="arguments">The arguments for the format string.</param>
        void ReportUserError(string format, params object[] arguments);

        /// <summary>
        /// Reports a user error.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        /// <param name="format">The information passed as a format string at option.</param>
        /// <param name="arguments">The format arguments.</param>
        void ReportUserError(Exception exception, string format, params object[] arguments);

        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        void ReportError(Exception exception);

        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="format">A format string with the information about the exception.</param>
        /// <param name="arguments">The arguments for the format string.</param>
        void ReportError(string format, params object[] arguments);

        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        /// <param name="format">The information passed as a format string at option.</param>
        /// <param name="arguments">The format arguments.</param>
        void ReportError(Exception exception, string format, params object[] arguments);

        /// <summary>
        /// Reports a warning.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        void ReportWarning(Exception exception);

        /// <summary>
        /// Reports a warning.
        /// </summary>
        /// <param name="format">A format string with the information about the exception.</param>
        /// <param name="arguments">The arguments for the format string.</param>
        void ReportWarning(string format, params object[] arguments);

        /// <summary>
        /// Reports a warning.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        /// <param name="format">The information passed as a format string at option.</param>
        /// <param name="arguments">The format arguments.</param>
        void ReportWarning(Exception exception, string format, params object[] arguments);

        /// <summary>
        /// Reports information.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        void ReportInfo(Exception exception);

        /// <summary>
        /// Reports information.
        /// </summary>
        /// <param name="format">A format string with the information about the exception.</param>
        /// <param name="arguments">The arguments for the format string.</param>
        void ReportInfo(string format, params object[] arguments);

        /// <summary>
        /// Reports information.
        /// </summary>
        /// <param name="exception">The exception information.</param>
        /// <param name="format">The information passed as a format string at option.</param>
        /// <param name="arguments">The format arguments.</param>
        void ReportInfo(Exception exception, string format, params object[] arguments);
    }
}
