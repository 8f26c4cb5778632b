using System.Threading.Tasks;
using System.Windows.Threading;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// Waits for a task on the UI thread while the dispatcher keeps processing messages, so work
    /// that continues on the dispatcher can finish.
    /// </summary>
    public static class WaitWithDispatcher
    {
        public static void Wait(Task task)
        {
            if (!task.IsCompleted)
            {
                var frame = new DispatcherFrame();
                task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }

            // Throws the task's own exception rather than an AggregateException.
            task.GetAwaiter().GetResult();
        }
    }
}
