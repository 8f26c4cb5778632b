using System;
using System.Threading;

namespace ZallaRen.Common.Utilities
{
    /// <summary>
    /// Uses weak references explicitly, which requires the callback not to hold any references to the target.
    /// Q: Why not using SchedulerWithProcessingQueue and WeakReference directly?
    /// A: Because a lot of code are using System.Threading.Timer directly. It is not realistic to mass change all of this code.
    /// </summary>
    public static class WeakTimerUtility
    {
        /// <summary>
        /// The timer holds the target only through a WeakReference, so the target can be collected.
        /// The caller still owns the returned Timer and must dispose it.
        /// </summary>
        public static Timer Create<T>(Action<T> action, T target, int dueTime, int period) where T : class
        {
            return Create(action, target,
                (callback, state) => new Timer(callback, state, dueTime, period));
        }

        public static Timer Create<T>(Action<T> action, T target, long dueTime, long period) where T : class
        {
            return Create(action, target,
                (callback, state) => new Timer(callback, state, dueTime, period));
        }

        public static Timer Create<T>(Action<T> action, T target, TimeSpan dueTime, TimeSpan period) where T : class
        {
            return Create(action, target,
                (callback, state) => new Timer(callback, state, dueTime, period));
        }

        private static Timer Create<T>(Action<T> callback, T target, Func<TimerCallback, object, Timer> timerFactory) where T : class
        {
            // The callback lambda captures only the action. The target travels as timer state, so
            // the timer keeps no strong path to it.
            return timerFactory(state => TimerCallbackAction(state, callback), new WeakReference<T>(target));
        }

        internal static void TimerCallbackAction<T>(object? state, Action<T> method) where T : class
        {
            // every time the callback fires, the weak reference is tested
            if (state is WeakReference<T> weakReference && weakReference.TryGetTarget(out T? reference))
            {
                method(reference);
            }
        }
    }
}
