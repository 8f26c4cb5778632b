using System;
using System.Threading;

namespace ZallaRen.Common.Utilities
{
   /// <summary>
   /// Class which allows creating a timer which does not prevent the specified target from being garbage collected.
   /// </summary>
   public static class WeakTimerUtility
   {
      /// <summary>
      /// Creates the specified timer which does not prevent the specified target from being garbage collected.
      /// </summary>
      /// <typeparam name="T">the type of the target</typeparam>
      /// <param name="action">the action to invoke against the specified target</param>
      /// <param name="target">the target</param>
      /// <param name="dueTime">the timer's due time in milliseconds</param>
      /// <param name="period">the timer's period in milliseconds</param>
      /// <returns></returns>
      public static Timer Create<T>(Action<T> action, T target, Int32 dueTime, Int32 period)
         where T : class
      {
         // Negative values other than -1 make the Timer constructor throw; -1 means infinite, as
         // for Timer.
         return Create(action, target, (callback, state) => new Timer(callback, state, dueTime, period));
      }

      /// <summary>
      /// Creates the specified timer which does not prevent the specified target from being garbage collected.
      /// </summary>
      /// <typeparam name="T">the type of the target</typeparam>
      /// <param name="action">the action to invoke against the specified target</param>
      /// <param name="target">the target</param>
      /// <param name="dueTime">the timer's due time in milliseconds</param>
      /// <param name="period">the timer's period in milliseconds</param>
      /// <returns></returns>
      public static Timer Create<T>(Action<T> action, T target, Int64 dueTime, Int64 period)
         where T : class
      {
         return Create(action, target, (callback, state) => new Timer(callback, state, dueTime, period));
      }

      /// <summary>
      /// Creates the specified timer which does not prevent the specified target from being garbage collected.
      /// </summary>
      /// <typeparam name="T">the type of the target</typeparam>
      /// <param name="action">the action to invoke against the specified target</param>
      /// <param name="target">the target</param>
      /// <param name="dueTime">the timer's due time</param>
      /// <param name="period">the timer's period</param>
      /// <returns></returns>
      public static Timer Create<T>(Action<T> action, T target, TimeSpan dueTime, TimeSpan period)
         where T : class
      {
         return Create(action, target, (callback, state) => new Timer(callback, state, dueTime, period));
      }

      /// <summary>
      /// The timer holds only a WeakReference as its state. Once the target is collected, the
      /// callback does nothing, but the timer keeps firing until the caller disposes it.
      /// </summary>
      private static Timer Create<T>(Action<T> callback, T target, Func<TimerCallback, Object, Timer> timerFactory)
         where T : class
      {
         // The lambda must not capture the target itself; capturing it would keep the target alive
         // for as long as the timer lives.
         return timerFactory(state =>
                                {
                                   // The TryGetTarget result is held in a local so the target
                                   // stays alive while the callback runs.
                                   if (!(state is WeakReference<T> weakReference) ||
                                       !weakReference.TryGetTarget(out var followedTarget))
                                   {
                                      return;
                                   }

                                   callback(followedTarget);
                                }, new WeakReference<T>(target));
      }
   }
}
