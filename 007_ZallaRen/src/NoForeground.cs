using System;
using System.Threading.Tasks;

namespace ZallaRen;

/// <summary>
/// The foreground of a program without a user interface thread: work runs on the calling thread,
/// and scheduled work on the thread pool.
/// </summary>
public sealed class NoForeground : IForeground
{
	public static NoForeground Instance { get; } = new NoForeground();

	private NoForeground()
	{
	}

	public TaskScheduler TaskScheduler => TaskScheduler.Default;

	public TaskScheduler TaskSchedulerWith(ForegroundPriority priority) => TaskScheduler.Default;

	public Task BeginInvoke(Delegate method, ForegroundPriority priority, params object[] args)
	{
		return Task.Run(() => method.DynamicInvoke(args));
	}

	public void Invoke(Delegate method, ForegroundPriority priority, params object[] args)
	{
		method.DynamicInvoke(args);
	}

	public bool CheckAccess() => true;

	public void VerifyAccess()
	{
	}
}
