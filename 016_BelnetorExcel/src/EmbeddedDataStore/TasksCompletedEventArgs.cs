/*
 * Event data telling whether a run of tasks ended by being canceled.
 */
namespace Belnetor.Excel.EmbeddedDataStore
{
  using System;

  public class TasksCompletedEventArgs : EventArgs
  {
    public TasksCompletedEventArgs(bool canceled)
    {
      this.Canceled = canceled;
    }

    public bool Canceled { get; private set; }
  }
}
