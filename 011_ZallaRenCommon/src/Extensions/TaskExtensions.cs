using ZallaRen.Common.Logging;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains Task extensions methods.
/// </summary>
public static class TaskExtensions
{
	/// <summary>
	/// Gets a cancellation token that is already canceled.
	/// </summary>
	public static CancellationToken Canceled { get; } = new(canceled: true);

	/// <summary>
	/// Fire and forget with exception ignor extension method for Task.
	/// </summary>
	/// <param name="task">The task how shall be ran without the caller awaiting the execution.</param>
	/// <returns>The task itself.</returns>
	public static Task IgnoreExceptions(this Task task)
	{
		// Together these options leave only the faulted state, so the continuation runs only on
		// failure. Reading Exception marks it observed. The original task is returned, so awaiting
		// it still throws.
		task.ContinueWith(TouchTaskException, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
		return task;
	}

	/// <summary>
	/// Fire and forget that ignores exceptions and the result of the task.
	/// </summary>
	/// <param name="task">The task how shall be ran without the caller awaiting the result.</param>
	public static void IgnoreExceptionsAndResult(this Task task)
	{
		task.ContinueWith(TouchTaskException, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
	}

	/// <summary>
	/// Fire and forget report errors to <paramref name="errorSink"/>.
	/// </summary>
	/// <param name="task">The task.</param>
	/// <param name="errorSink">The error sink.</param>
	/// <param name="message">The message.</param>
	public static async void ReportError(this Task task, IErrorSink errorSink, string message)
	{
		try
		{
			// A canceled task also throws here, so cancellations are reported to the sink as
			// errors too.
			await task.ConfigureAwait(false);
		}
		catch (Exception e)
		{
			errorSink.ReportError(e, message);
		}
	}

	/// <summary>
	/// Fire and forget with exception ignor extension method for Task.
	/// </summary>
	/// <param name="task">The task how shall be ran without the caller awaiting the execution.</param>
	/// <param name="logger">The logger to log caught errors with.</param>
	/// <returns>The task itself.</returns>
	public static Task IgnoreExceptions(this Task task, ILogger logger)
	{
		// The logger is checked now, so a null fails at the call and not inside a later
		// continuation.
		ArgumentNullExceptionEx.ThrowIfNull(logger);

		task.ContinueWith(
			t => LogExceptionLog(t, logger),
			CancellationToken.None,
			TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously,
			TaskScheduler.Default);
		return task;
	}

	/// <summary>
	/// Waits for the task to be completed or the cancellation token to be signaled.
	/// </summary>
	/// <param name="task">The task.</param>
	/// <param name="cancellationToken">The cancellation token.</param>
	/// <returns>Task that is signaled when completed or canceled.</returns>
	public static async Task WaitAsync(this Task task, CancellationToken cancellationToken)
	{
		TaskCompletionSource<bool> tcs = new();
		// Passing the source as state avoids a closure, and the registration is removed once the
		// wait ends. A token that is already canceled runs the callback at once.
		using (CancellationTokenRegistration ctr = cancellationToken.Register(s => ((TaskCompletionSource<bool>)s!).TrySetResult(true), tcs))
		{
			// WhenAny never throws, so a faulted or canceled task ends the wait normally and its
			// exception is not rethrown here.
			await Task.WhenAny(task, tcs.Task).ConfigureAwait(false);
			// When both finish, the task wins and no exception is thrown. On cancellation the task
			// keeps running, and only the wait stops.
			if (!task.IsCompleted)
			{
				cancellationToken.ThrowIfCancellationRequested();
			}
		}
	}

	/// <summary>
	/// Creates a Task that's completed due to cancellation.
	/// </summary>
	/// <returns>The completed task.</returns>
	public static Task FromCanceled()
	{
		// Task.FromCanceled requires a token whose cancellation was requested, which Canceled
		// always is.
		return Task.FromCanceled(Canceled);
	}

	/// <summary>
	/// Creates a Task that's completed due to cancellation.
	/// </summary>
	/// <typeparam name="TResult">Specifies the result type of the task.</typeparam>
	/// <returns>The completed task.</returns>
	public static Task<TResult> FromCanceled<TResult>()
	{
		return Task.FromCanceled<TResult>(Canceled);
	}

	/// <summary>
	/// Gets a task that has already completed with the value true.
	/// </summary>
	public static Task<bool> CompletedTrue { get; } = Task.FromResult(true);

	/// <summary>
	/// Gets a task that has already completed with the value false.
	/// </summary>
	public static Task<bool> CompletedFalse { get; } = Task.FromResult(false);

	/// <summary>Dereferences the task exception of <paramref name="task" />, thus marking it as observed and avoiding warnings about unobserved exceptions.</summary>
	/// <param name="task">The completed task that has failed.</param>
	private static void TouchTaskException(this Task task)
	{
		_ = task.Exception;
	}

	/// <summary>Dereferences the task exception of <paramref name="task" />, thus marking it as observed and avoiding warnings about unobserved exceptions.</summary>
	/// <typeparam name="T">The type of task result.</typeparam>
	/// <param name="task">The completed task that has failed.</param>
	private static void TouchTaskException<T>(this Task task)
	{
		_ = task.Exception;
	}

	/// <summary>Fire and forget with exception ignore extension method for <see cref="Task{T}"/>.</summary>
	/// <typeparam name="T">The type of task result.</typeparam>
	/// <param name="task">The task how shall be ran without the caller awaiting the execution.</param>
	/// <returns><paramref name="task" />.</returns>
	public static Task<T> IgnoreExceptions<T>(this Task<T> task)
	{
		task.ContinueWith(TouchTaskException<T>, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
		return task;
	}

	/// <summary>Logs the task exception.</summary>
	/// <param name="task">The faulted task.</param>
	/// <param name="logger">The logger to log the exception with.</param>
	internal static void LogExceptionLog(Task task, ILogger logger)
	{
		// This is an AggregateException that wraps the actual failures.
		Exception exp = task.Exception;
		logger.LogError(exp, "IgnoreExceptions");
	}

	/// <summary>Continues a successful task with a function of its result; a fault or cancellation passes through.</summary>
	public static async Task<TResult> Then<T, TResult>(this Task<T> task, Func<T, TResult> next)
		=> next(await task.ConfigureAwait(true));

	/// <summary>Runs the next asynchronous step once the task has succeeded.</summary>
	public static async Task ThenTask<T>(this Task<T> task, Func<Task> next)
	{
		await task.ConfigureAwait(false);
		await next().ConfigureAwait(false);
	}
}
