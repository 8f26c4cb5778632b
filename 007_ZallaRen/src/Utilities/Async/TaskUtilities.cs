using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Utilities.Async
{
    /// <summary>
    /// Task helpers: completed tasks, switching to a task scheduler with <c>await</c>, and the
    /// thread-affinity check that the host configures.
    /// </summary>
    public static class TaskUtilities
    {
        /// <summary>
        /// The check that <see cref="VerifyAccess"/> runs. Nothing is checked until a host
        /// configures it (the WPF client routes it to the application's dispatcher).
        /// </summary>
        static Action s_verify = () => { };

        public static Task<bool> CompletedTrue => ZallaRen.Common.Extensions.TaskExtensions.CompletedTrue;

        public static Task<bool> CompletedFalse => ZallaRen.Common.Extensions.TaskExtensions.CompletedFalse;

        public static void ConfigureVerify(Action verify)
        {
            s_verify = verify ?? throw new ArgumentNullException(nameof(verify));
        }

        /// <summary>
        /// Throws when the caller is not on the thread that the configured check requires.
        /// </summary>
        public static void VerifyAccess()
        {
            s_verify();
        }

        public static Task<T> CreateCompletedTask<T>(T result) => Task.FromResult(result);

        public static Task<T> CreateCompletedTaskWithException<T>(Exception exception) => Task.FromException<T>(exception);

        public static Task<T[]> WhenAll<T>(IEnumerable<Task<T>> tasks) => Task.WhenAll(tasks);

        public static Task<T[]> WhenAll<T>(IEnumerable<ValueTask<T>> tasks) => Task.WhenAll(System.Linq.Enumerable.Select(tasks, t => t.AsTask()));

        /// <summary>
        /// Lets <c>await scheduler</c> continue on that scheduler; when the caller already runs
        /// there, it continues at once.
        /// </summary>
        public static SchedulerAwaiter GetAwaiter(this TaskScheduler scheduler) => new SchedulerAwaiter(scheduler, alwaysYield: false);

        /// <summary>
        /// Continues on the scheduler, always through its queue, even when the caller already
        /// runs there.
        /// </summary>
        public static SchedulerAwaitable AlwaysYield(TaskScheduler scheduler) => new SchedulerAwaitable(scheduler);

        public readonly struct SchedulerAwaitable
        {
            readonly TaskScheduler m_scheduler;

            public SchedulerAwaitable(TaskScheduler scheduler)
            {
                m_scheduler = scheduler;
            }

            public SchedulerAwaiter GetAwaiter() => new SchedulerAwaiter(m_scheduler, alwaysYield: true);
        }

        public readonly struct SchedulerAwaiter : INotifyCompletion
        {
            readonly TaskScheduler m_scheduler;
            readonly bool m_alwaysYield;

            public SchedulerAwaiter(TaskScheduler scheduler, bool alwaysYield)
            {
                m_scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
                m_alwaysYield = alwaysYield;
            }

            public bool IsCompleted => !m_alwaysYield && IsRunningOn(m_scheduler);

            public void OnCompleted(Action continuation)
            {
                Task.Factory.StartNew(continuation, CancellationToken.None, TaskCreationOptions.DenyChildAttach, m_scheduler);
            }

            public void GetResult()
            {
            }

            static bool IsRunningOn(TaskScheduler scheduler)
            {
                if (scheduler == TaskScheduler.Default)
                {
                    return Thread.CurrentThread.IsThreadPoolThread && TaskScheduler.Current == TaskScheduler.Default;
                }

                return TaskScheduler.Current == scheduler;
            }
        }
    }
}
