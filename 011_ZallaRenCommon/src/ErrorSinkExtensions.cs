using System;
using System.IO;
using System.Threading;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Common
{
	/// <summary>
	/// <see cref="IErrorSink"/> extensions.
	/// </summary>
	public static class ErrorSinkExtensions
	{
		/// <summary>
		/// Runs a file operation (open, save) and returns whether it succeeded. A failure the user
		/// can mend (the file is missing, locked or not permitted, or a <see cref="UserErrorException"/>)
		/// is reported as a user error; a cancellation through <paramref name="cancellationTokenSource"/>
		/// is reported nowhere. Any other fault is not caught.
		/// </summary>
		public static bool TryCatchFile(this IErrorSink @this, Action action, CancellationTokenSource? cancellationTokenSource = null)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception exception) when (exception.IsOperationCanceled() && cancellationTokenSource is { IsCancellationRequested: true })
			{
				return false;
			}
			catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is UserErrorException)
			{
				@this.ReportUserError(exception);
				return false;
			}
		}
	

		/// <summary>
		/// Reports a fault of a file operation: one the user can mend (the file is missing, locked or
		/// not permitted, or a <see cref="UserErrorException"/>) as a user error, any other as an error.
		/// </summary>
		public static void ReportFileError(this IErrorSink @this, Exception exception, string format, params object[] arguments)
		{
			if (exception is IOException || exception is UnauthorizedAccessException || exception is UserErrorException)
				@this.ReportUserError(exception, format, arguments);
			else
				@this.ReportError(exception, format, arguments);
		}

		/// <summary>
		/// Runs the action; a fault is reported as an error and false returned. A cancellation through
		/// <paramref name="cancellationTokenSource"/> is reported nowhere.
		/// </summary>
		public static bool TryCatch(this IErrorSink @this, Action action, CancellationTokenSource? cancellationTokenSource = null)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception exception) when (exception.IsOperationCanceled() && cancellationTokenSource is { IsCancellationRequested: true })
			{
				return false;
			}
			catch (Exception exception)
			{
				@this.ReportError(exception);
				return false;
			}
		}
	}
}
