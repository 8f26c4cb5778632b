using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
   /// <summary>
   /// A deterministic <see cref="IClock"/> pinned to a fixed baseline of <see cref="DateTime"/> at construction.
   /// <para>
   /// Used so that calculation context dates, and therefore the series signatures derived from them,
   /// are reproducible across runs.
   /// </para>
   /// </summary>
   public sealed class FixedClock : IClock
   {
      private readonly DateTime m_now;
      public FixedClock(DateTime now)
      {
         m_now = now;
      }

      /// <summary>
      /// Now and UtcNow return the same value regardless of its Kind, so both stay constant for the
      /// clock's lifetime.
      /// </summary>
      DateTime IClock.Now => m_now;

      DateTime IClock.UtcNow => m_now;

      /// <summary>
      /// Conversion still uses the machine's time zone, so only the pinned instant is fixed, not
      /// local-time results.
      /// </summary>
      DateTime IClock.ToLocalTime(DateTime dateTime) => dateTime.ToLocalTime();

      /// <summary>
      /// Delays are real; only the reported time is frozen.
      /// </summary>
      Task IClock.CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken) =>
         Task.Delay(millisecondsDelay, cancellationToken);
   }
}
