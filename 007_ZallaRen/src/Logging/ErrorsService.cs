/*
 * Collects the errors reported while the program runs, logs each one, and announces every change
 * through an ErrorEvent so a display can refresh. ErrorsServiceSink turns the sink's format and
 * exception overloads into AddError calls. NullErrorService keeps nothing, and
 * DefaultErrorRegistration wires the storing service and the sink into the container as
 * singletons. All access to the stored list takes one lock, and the event is raised only after
 * that lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Services.Events;

namespace ZallaRen.Logging
{
	/// <summary>
	/// Keeps the errors reported during the run for display, and logs each.
	/// </summary>
	public sealed class ErrorsService : IErrorsService
	{
		private readonly object m_lock = new object();
		/// <summary>
		/// One entry per reported error: the data, whether it was a user problem, and whether it
		/// has since been marked old. Insertion order is kept.
		/// </summary>
		private readonly List<(ErrorData Error, bool IsUserProblem, bool IsOld)> m_errors = new();
		private readonly ILogger m_logger;
		private readonly IEventAgency m_events;

		public ErrorsService(ILogger logger, IEventAgency events)
		{
			m_logger = logger;
			m_events = events;
		}

		public bool HasLogonError { get; private set; }

		/// <summary>
		/// Hands out a copy taken under the lock, so callers can enumerate it while other threads
		/// add or remove errors.
		/// </summary>
		public IList<ErrorData> CreateErrorsSnapshot()
		{
			lock (m_lock)
				return m_errors.Select(e => e.Error).ToList();
		}

		public void RemoveErrors(IEnumerable<ErrorData> toRemove)
		{
			// The set is built before the lock is taken and matches entries by ErrorData's own
			// equality. All stored duplicates of an entry are removed, and entries not present are
			// ignored.
			var remove = new HashSet<ErrorData>(toRemove);
			lock (m_lock)
				m_errors.RemoveAll(e => remove.Contains(e.Error));
			// The event fires after the lock is released, so handlers can call back into this
			// service without blocking on it.
			PublishChange();
		}

		public void MarkAllUserErrorsAsOld()
		{
			// Tuples in a list are values, so each one is replaced whole rather than changed in
			// place. Entries that are not user problems keep their IsOld flag.
			lock (m_lock)
				for (var i = 0; i < m_errors.Count; i++)
					if (m_errors[i].IsUserProblem)
						m_errors[i] = (m_errors[i].Error, true, true);
			PublishChange();
		}

		public void AddError(bool userProblem, ErrorKind kind, Exception exception, string message)
		{
			// The error goes to the log before it is stored, so it is logged even if no one ever
			// views the stored list. Any kind other than Error or Warning is logged as
			// information.
			switch (kind)
			{
				case ErrorKind.Error: m_logger.LogError(exception, message); break;
				case ErrorKind.Warning: m_logger.LogWarning(exception, message); break;
				default: m_logger.LogInfo(exception, message); break;
			}

			// The text falls back from message to the exception's message to an empty string, so a
			// null message and a null exception still store an entry.
			lock (m_lock)
				m_errors.Add((new ErrorData(0, 0, message ?? exception?.Message ?? string.Empty, null, null, exception), userProblem, false));
			PublishChange();
		}

		/// <summary>
		/// The publish result is passed to IgnoreExceptionsAndResult and not awaited, so AddError
		/// and the other callers return without waiting for subscribers.
		/// </summary>
		private void PublishChange() => m_events.GetEvent<ErrorEvent, object?>().Publish(null).IgnoreExceptionsAndResult();
	}

	/// <summary>
	/// An error service that keeps nothing, for a program that shows no errors.
	/// </summary>
	public sealed class NullErrorService : IErrorsService
	{
		public bool HasLogonError => false;

		/// <summary>
		/// A new empty list on each call, so a caller that changes its snapshot affects no one
		/// else.
		/// </summary>
		public IList<ErrorData> CreateErrorsSnapshot() => new List<ErrorData>();

		public void RemoveErrors(IEnumerable<ErrorData> toRemove)
		{
		}

		public void MarkAllUserErrorsAsOld()
		{
		}

		public void AddError(bool userProblem, ErrorKind kind, Exception exception, string message)
		{
		}
	}

	/// <summary>
	/// Passes what is reported to the error service.
	/// </summary>
	public sealed class ErrorsServiceSink : IErrorSink
	{
		private readonly IErrorsService m_errors;

		/// <summary>
		/// Every Report call below maps to one AddError call. The user flag, the kind and the
		/// exception are chosen by the overload.
		/// </summary>
		public ErrorsServiceSink(IErrorsService errors) => m_errors = errors;

		/// <summary>
		/// Exception-only overloads use the exception's own message as the text.
		/// </summary>
		public void ReportUserError(Exception exception) => m_errors.AddError(true, ErrorKind.Error, exception, exception.Message);
		/// <summary>
		/// string.Format runs before AddError, so a malformed format string throws here and nothing
		/// is logged or stored.
		/// </summary>
		public void ReportUserError(string format, params object[] arguments) => m_errors.AddError(true, ErrorKind.Error, null!, string.Format(format, arguments));
		public void ReportUserError(Exception exception, string format, params object[] arguments) => m_errors.AddError(true, ErrorKind.Error, exception, string.Format(format, arguments));
		public void ReportError(Exception exception) => m_errors.AddError(false, ErrorKind.Error, exception, exception.Message);
		public void ReportError(string format, params object[] arguments) => m_errors.AddError(false, ErrorKind.Error, null!, string.Format(format, arguments));
		public void ReportError(Exception exception, string format, params object[] arguments) => m_errors.AddError(false, ErrorKind.Error, exception, string.Format(format, arguments));
		public void ReportWarning(Exception exception) => m_errors.AddError(false, ErrorKind.Warning, exception, exception.Message);
		public void ReportWarning(string format, params object[] arguments) => m_errors.AddError(false, ErrorKind.Warning, null!, string.Format(format, arguments));
		public void ReportWarning(Exception exception, string format, params object[] arguments) => m_errors.AddError(false, ErrorKind.Warning, exception, string.Format(format, arguments));
		public void ReportInfo(Exception exception) => m_errors.AddError(false, ErrorKind.Information, exception, exception.Message);
		public void ReportInfo(string format, params object[] arguments) => m_errors.AddError(false, ErrorKind.Information, null!, string.Format(format, arguments));
		public void ReportInfo(Exception exception, string format, params object[] arguments) => m_errors.AddError(false, ErrorKind.Information, exception, string.Format(format, arguments));
	}

	public static class DefaultErrorRegistration
	{
		/// <summary>
		/// The sink is resolved with the IErrorsService from this same container, so both
		/// registrations normally share one ErrorsService.
		/// </summary>
		public static void Register(global::Unity.IUnityContainer container)
		{
			ZallaRen.Unity.UnityContainerExtensions.RegisterSingletonIfMissing<IErrorsService, ErrorsService>(container);
			ZallaRen.Unity.UnityContainerExtensions.RegisterSingletonIfMissing<IErrorSink, ErrorsServiceSink>(container);
		}
	}
}
