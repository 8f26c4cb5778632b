using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;

namespace Belnetor.ComApi
{
    /// <summary>
    /// The foreground of the COM API, which has no UI thread: foreground work runs one piece at a
    /// time, as it would on a UI thread, through one exclusive scheduler. Invoke from foreground
    /// work runs at once; from any other thread it waits for its turn.
    /// </summary>
    public sealed class SynchronizedForeground : IForeground
    {
        public TaskScheduler TaskScheduler { get; } = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;

        public TaskScheduler TaskSchedulerWith(ForegroundPriority priority) => TaskScheduler;

        public Task BeginInvoke(Delegate method, ForegroundPriority priority, params object[] args)
        {
            return Task.Factory.StartNew(() => method.DynamicInvoke(args), CancellationToken.None, TaskCreationOptions.None, TaskScheduler);
        }

        public void Invoke(Delegate method, ForegroundPriority priority, params object[] args)
        {
            if (CheckAccess())
                method.DynamicInvoke(args);
            else
                BeginInvoke(method, priority, args).GetAwaiter().GetResult();
        }

        public bool CheckAccess() => TaskScheduler.Current == TaskScheduler;

        public void VerifyAccess()
        {
            if (!CheckAccess())
                throw new InvalidOperationException("Not called from the foreground.");
        }
    }
}
