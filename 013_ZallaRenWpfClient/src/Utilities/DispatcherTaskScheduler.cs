using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Runs tasks on a dispatcher's thread at the given priority.
	/// </summary>
	public sealed class DispatcherTaskScheduler : TaskScheduler
	{
		private readonly Dispatcher m_dispatcher;
		private readonly DispatcherPriority m_priority;

		public DispatcherTaskScheduler(Dispatcher dispatcher, DispatcherPriority priority)
		{
			m_dispatcher = dispatcher;
			m_priority = priority;
		}

		protected override void QueueTask(Task task)
		{
			m_dispatcher.BeginInvoke(m_priority, new Action(() => TryExecuteTask(task)));
		}

		/// <summary>
		/// Inline only on the dispatcher's thread, and not for a task already queued at its priority.
		/// </summary>
		protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
		{
			return !taskWasPreviouslyQueued && m_dispatcher.CheckAccess() && TryExecuteTask(task);
		}

		protected override IEnumerable<Task>? GetScheduledTasks() => null;
	}
}
