using System.Threading.Tasks;

namespace ZallaRen;

/// <summary>
///     Execute code in the "foreground", advance priority depending on importance.
/// </summary>
public interface IForeground
{
    /// <summary>
    ///     Get the task scheduler which has implemented foreground priority/importance.
    /// </summary>
    TaskScheduler TaskScheduler { get; }

    /// <summary>
    ///     Get the task scheduler with a specific priority.
    /// </summary>
    /// <param name="priority">Priority.</param>
    /// <returns>Task scheduler to which can be used to create <see cref="Task" /> objects.</returns>
    TaskScheduler TaskSchedulerWith(ForegroundPriority priority);

    /// <summary>
    ///     Start a task in the UI thread.
    /// </summary>
    /// <param name="method">Method to start.</param>
    /// <param name="priority">Priority.</param>
    /// <param name="args">Arguments.</param>
    /// <returns>Task to wait for.</returns>
    Task BeginInvoke(System.Delegate method, ForegroundPriority priority, params object[] args);

    /// <summary>
    ///     Invoke a method in the UI thread.
    /// </summary>
    /// <param name="method">Method to start.</param>
    /// <param name="priority">Priority.</param>
    /// <param name="args">Arguments.</param>
    void Invoke(System.Delegate method, ForegroundPriority priority, params object[] args);

    /// <summary>
    ///     Check if we are in the UI thread (similar to WPF CheckAccess).
    /// </summary>
    /// <returns>True if running within the designated UI thread.</returns>
    bool CheckAccess();

    /// <summary>
    ///     Verify that we are running within the designated UI thread, throw an exception if not (similar to WPF VerifyAccess).
    /// </summary>
    void VerifyAccess();
}
