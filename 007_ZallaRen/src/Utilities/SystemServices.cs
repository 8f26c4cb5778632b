/*
 * Puts the system's stopwatch, GUID creation and process start behind the interfaces that these
 * classes implement. The process methods all end in Process.Start; the async ones run it on the
 * thread pool after a cancellation check.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Utilities
{
	public sealed class StopwatchFactory : IStopwatchFactory
	{
		/// <summary>
		/// Timing starts when the adapter is made, not at a later call.
		/// </summary>
		public IStopwatch StartNew() => new StopwatchAdapter(Stopwatch.StartNew());

		private sealed class StopwatchAdapter : IStopwatch
		{
			private readonly Stopwatch m_stopwatch;

			public StopwatchAdapter(Stopwatch stopwatch) => m_stopwatch = stopwatch;

			public long ElapsedMilliseconds => m_stopwatch.ElapsedMilliseconds;
		}
	}

	public sealed class GuidGenerator : IGuidGenerator
	{
		public Guid NewGuid() => Guid.NewGuid();
	}

	/// <summary>
	/// Starts processes; a path alone is opened by the shell (a document with its program, a link
	/// in the browser).
	/// </summary>
	public sealed class ProcessStarter : IProcessStart
	{
		public void Start(string path) => Start(new ProcessStartInfo(path) { UseShellExecute = true });

		public void Start(string path, string arguments) => Start(new ProcessStartInfo(path, arguments) { UseShellExecute = true });

		/// <summary>
		/// Disposing the returned Process frees only its handle; the started process keeps running.
		/// </summary>
		public void Start(ProcessStartInfo processStartInfo) => Process.Start(processStartInfo)?.Dispose();

		public Task<Process> StartAsync(ProcessStartInfo processStartInfo, CancellationToken cancellationToken)
			=> StartAsync(processStartInfo, null!, cancellationToken);

		public Task<Process> StartAsync(ProcessStartInfo processStartInfo, Action<Process> processStartCallback, CancellationToken cancellationToken)
		{
			return Task.Run(() =>
			{
				// Passing the token to Task.Run cancels the task if it never started; this check
				// also catches a cancellation that came while the work waited in the queue.
				cancellationToken.ThrowIfCancellationRequested();
				// A start that gives no process faults the task with this exception.
				var process = Process.Start(processStartInfo) ?? throw new InvalidOperationException($"{processStartInfo.FileName} was not started.");
				processStartCallback?.Invoke(process);
				return process;
			}, cancellationToken);
		}

		/// <summary>
		/// Returns null when the system handed the start to a process that was already running.
		/// </summary>
		public Task<Process> StartAsyncAndReturnIfNew(ProcessStartInfo processStartInfo, CancellationToken cancellationToken)
		{
			return Task.Run(() =>
			{
				cancellationToken.ThrowIfCancellationRequested();
				return Process.Start(processStartInfo)!;
			}, cancellationToken);
		}
	}
}
