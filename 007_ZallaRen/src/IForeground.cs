using System.Threading.Tasks;
using System;

namespace ZallaRen;

/// <summary>
/// Defines access to the applications UI thread
/// </summary>
public interface IForeground
{
	/// <summary>
	/// gets the applications UI SynchronizationContext (if the application does not have one this becomes the default
	/// ThreadPool context)
	/// </summary>
	TaskScheduler TaskScheduler { get; }

	/// <summary>
	/// gets a foreground task scheduler that schedules tasks with the given priority
	/// </summary>
	/// <param name="priority"></param>
	/// <returns></returns>
	TaskScheduler TaskSchedulerWith(ForegroundPriority priority);

	/// <summary>
	/// schedules and action on the UI thread at the given priority
	/// </summary>
	/// <param name="method"></param>
	/// <param name="priority"></param>
	/// <param name="args"></param>
	Task BeginInvoke(Delegate method, ForegroundPriority priority, params object[] args);

	/// <summary>
	/// invokes an action on the UI thread
	/// </summary>
	/// <param name="method"></param>
	/// <param name="priority"></param>
	/// <param name="args"></param>
	void Invoke(Delegate method, ForegroundPriority priority, params object[] args);

	/// <summary>
	/// when called form the UI thread or an action invoked on the UI thread it will return <c>true</c> otherwise
	/// <c>false</c>
	/// </summary>
	/// <returns></returns>
	bool CheckAccess();

	/// <summary>
	/// throw an <see cref="AccountSettings.InvalidAccessCheckException"/> when called from outside the UI thread
	/// </summary>
	/// <exception cref="InvalidOperationException"></exception>
	void VerifyAccess();
}
