/*
 * IClock backed directly by the system clock and Task.Delay. Its members are explicit, so they are
 * reached only through IClock.
 */
using ZallaRen.Common;

namespace ZallaRen.Utilities;

public sealed class Clock : IClock
{
    #region IClock Members

    DateTime IClock.Now => DateTime.Now;
    DateTime IClock.UtcNow => DateTime.UtcNow;

    DateTime IClock.ToLocalTime(DateTime dateTime) =>
        dateTime.ToLocalTime();

    Task IClock.CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken) =>
        Task.Delay(millisecondsDelay, cancellationToken);

    #endregion
}
