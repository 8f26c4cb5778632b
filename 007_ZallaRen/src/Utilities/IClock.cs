namespace ZallaRen.Utilities;

using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Interface capturing time-related queries, simplifying testing
/// </summary>
public interface IClock
{
    /// <summary>
    /// Current local time
    /// </summary>
    DateTime Now { get; }

    /// <summary>
    /// Current universal coordinated time
    /// </summary>
    DateTime UtcNow { get; }

    /// <summary>
    /// Converts the given coordinated universal time to local time
    /// </summary>
    /// <param name="dateTime">A <see cref="DateTime"/> representing the 
    /// time in Coordinated Universal Time</param>
    DateTime ToLocalTime(DateTime dateTime);

    /// <summary>
    /// Creates a task that completes after the specified delay
    /// </summary>
    /// <param name="millisecondsDelay">Number of milliseconds to wait for</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken);
}
