using System;
using System.Threading.Tasks;

namespace ZallaRen;

/// <summary>
/// The typed forms of <see cref="IForeground"/>'s calls.
/// </summary>
public static class ForegroundExtensions
{
	/// <summary>
	/// invokes an action on the UI thread at normal priority
	/// </summary>
	public static void Invoke(this IForeground foreground, Action action)
	{
		foreground.Invoke(action, ForegroundPriority.Normal);
	}

	/// <summary>
	/// schedules an action on the UI thread at normal priority
	/// </summary>
	public static Task BeginInvoke(this IForeground foreground, Action action)
	{
		return foreground.BeginInvoke(action, ForegroundPriority.Normal);
	}

	/// <summary>
	/// schedules a function of two arguments on the UI thread at the given priority; the task gives its result, or
	/// its exception
	/// </summary>
	public static Task<TResult> BeginInvoke<T1, T2, TResult>(this IForeground foreground, Func<T1, T2, TResult> method, ForegroundPriority priority, T1 arg1, T2 arg2)
	{
		var result = new TaskCompletionSource<TResult>();
		foreground.BeginInvoke(new Action(() =>
		{
			try
			{
				result.SetResult(method(arg1, arg2));
			}
			catch (Exception e)
			{
				result.SetException(e);
			}
		}), priority);
		return result.Task;
	}
}
