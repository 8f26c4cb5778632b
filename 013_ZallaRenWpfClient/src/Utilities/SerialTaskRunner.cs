namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.Threading.Tasks;

  /// <summary>
  /// Runs delegates one at a time in call order. Each call waits for the call queued just before
  /// it.
  /// </summary>
  public sealed class SerialTaskRunner
  {
    /// <summary>
    ///   The locking object.
    /// </summary>
    private readonly object m_lock = new();

    /// <summary>
    ///   Holds a task that completes when any previous tasks have completed.
    /// </summary>
    private Task m_currentTask = Task.CompletedTask;

    public async Task Run(Func<Task> f)
    {
      var tcs = new TaskCompletionSource<bool>();
      Task previousTask;

      lock (m_lock)
      {
        previousTask = m_currentTask;
        m_currentTask = tcs.Task;
      }

      try
      {
        await previousTask.ConfigureAwait(false);
        await f().ConfigureAwait(false);
      }
      finally
      { 
        // This is set in finally and always succeeds. A faulting f therefore still releases the
        // next caller, and later callers never see an earlier exception.
        tcs.TrySetResult(true);
      }
    }
  }
}
