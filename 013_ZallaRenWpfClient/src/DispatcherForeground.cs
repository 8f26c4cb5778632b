/*
 * Implements IForeground on top of the WPF application dispatcher, so callers can run work on the
 * UI thread or get task schedulers bound to it. Every dispatcher call fetches
 * Application.Current's dispatcher afresh and throws once no Application exists. The constructor
 * captures one scheduler for Normal priority. Other priorities are translated to
 * DispatcherPriority values and served by dispatcher schedulers created on demand.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient
{
	/// <summary>
	///	Schedules executions on the UI thread.
	///	The constructor must be called from the UI thread.
	/// </summary>
	public sealed class DispatcherForeground : IForeground
	{
		/// <summary>
		/// Off the UI thread the current synchronization context is not the dispatcher's, so the
		/// scheduler is created inside Dispatcher.Invoke, which blocks until the UI thread runs it.
		/// </summary>
		public DispatcherForeground()
		{
			if (CheckAccess())
			{
				TaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
				return;
			}

			TaskScheduler = Dispatcher.Invoke(TaskScheduler.FromCurrentSynchronizationContext);
		}

		public TaskScheduler TaskScheduler { get; }

		public TaskScheduler TaskSchedulerWith(ForegroundPriority priority)
		{
			var dispatcherPriority = ToDispatcherPriority(priority);

			// Normal reuses the captured scheduler, while any other priority gets a new scheduler
			// on each call.
			return
				dispatcherPriority == DispatcherPriority.Normal
					? TaskScheduler
					: new DispatcherTaskScheduler(Dispatcher, dispatcherPriority);
		}

		public Task BeginInvoke(Delegate method, ForegroundPriority priority, params object[] args)
		{
			return Dispatcher.BeginInvoke(method, ToDispatcherPriority(priority), args).Task;
		}

		public void Invoke(Delegate method, ForegroundPriority priority, params object[] args)
		{
			Dispatcher.Invoke(method, ToDispatcherPriority(priority), args);
		}

		private static Dispatcher Dispatcher => (Application.Current?.Dispatcher)
			?? throw new InvalidOperationException("There is no Application, it has probably been shutdown.");

		/// <summary>
		/// Returns false instead of throwing when no Application exists, unlike the Dispatcher
		/// property.
		/// </summary>
		public bool CheckAccess()
		{
			return Application.Current?.Dispatcher.CheckAccess() ?? false;
		}

		public void VerifyAccess()
		{
			TaskUtilities.VerifyAccess();
		}

		private static DispatcherPriority ToDispatcherPriority(ForegroundPriority priority)
		{
			switch (priority)
			{
				// Background runs after input and rendering work, while Highest maps to Send, the
				// highest dispatcher priority.
				case ForegroundPriority.Background:
					return DispatcherPriority.Background;

				case ForegroundPriority.Normal:
					return DispatcherPriority.Normal;

				case ForegroundPriority.Highest:
					return DispatcherPriority.Send;

				case ForegroundPriority.Render:
					return DispatcherPriority.Render;

				case ForegroundPriority.UserInteraction:
					return DispatcherPriority.Input;

				default:
					throw new ArgumentOutOfRangeException(nameof(priority), priority, "Not a valid priority.");
			}
		}
	}
}
