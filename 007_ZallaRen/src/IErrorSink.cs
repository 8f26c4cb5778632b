/*
 * Receives messages at four severities: user error, error, warning and info. Each severity has the
 * same three overloads: an exception alone, a composite format string with arguments, or both
 * together.
 */
using System;

namespace ZallaRen;

public interface IErrorSink
{
    #region User errors methods

    void ReportUserError(Exception exception);

    /// <summary>
    /// The arguments follow params rules, so a call with none passes an empty array.
    /// </summary>
    void ReportUserError(string format, params object[] arguments);

    void ReportUserError(Exception exception, string format, params object[] arguments);

    #endregion

    #region Error methods

    void ReportError(Exception exception);

    void ReportError(string format, params object[] arguments);

    void ReportError(Exception exception, string format, params object[] arguments);

    #endregion

    #region Warning methods

    void ReportWarning(Exception exception);

    void ReportWarning(string format, params object[] arguments);

    void ReportWarning(Exception exception, string format, params object[] arguments);

    #endregion

    #region Info methods

    void ReportInfo(Exception exception);

    void ReportInfo(string format, params object[] arguments);

    void ReportInfo(Exception exception, string format, params object[] arguments);

    #endregion
}
