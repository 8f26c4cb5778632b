/*
 * Accepts problems at four levels: user error, error, warning and info. Each level takes an
 * exception, a format string with arguments, or both. The same three overloads repeat per level,
 * so a new level needs all three.
 */
using System;

namespace ZallaRen.Common
{
	public interface IErrorSink
	{
		void ReportUserError(Exception exception);
		void ReportUserError(string format, params object[] arguments);
		void ReportUserError(Exception exception, string format, params object[] arguments);

		void ReportError(Exception exception);
		void ReportError(string format, params object[] arguments);
		void ReportError(Exception exception, string format, params object[] arguments);

		void ReportWarning(Exception exception);
		void ReportWarning(string format, params object[] arguments);
		void ReportWarning(Exception exception, string format, params object[] arguments);

		void ReportInfo(Exception exception);
		void ReportInfo(string format, params object[] arguments);
		void ReportInfo(Exception exception, string format, params object[] arguments);
	}
}
