using System;
using System.Threading;
using System.Threading.Tasks;

using JetBrains.Annotations;

namespace ZallaRen.Common
{
    /// <summary>
    /// An interface for how to retrieve the current time.
    /// </summary>
    public interface IClock
    {
        /// <summary>
        /// Gets the current date and time on this computer,
        /// expressed as the local time.
        /// </summary>
        [Pure]
        DateTime Now { get; }

        /// <summary>
        /// Gets the current date and time on this computer,
        /// expressed as the Coordinated Universal Time (UTC).
        /// </summary>
        [Pure]
        DateTime UtcNow { get; }

        /// <summary>
        /// Converts the value of the current <see cref="System.DateTime"/> object to local time.
        /// </summary>
        /// <param name="dateTime">A <see cref="System.DateTime"/> value to convert.</param>
        /// <returns>An object whose <see cref="System.DateTime.Kind"/> property is
        /// <see cref="System.DateTimeKind.Local"/>, and whose value is the local time equivalent
        /// to the value of the current <see cref="System.DateTime"/> object, or
        /// <see cref="System.DateTime.MaxValue"/> if the converted value is too large to be
        /// represented by a <see cref="System.DateTime"/> object, or
        /// <see cref="System.DateTime.MinValue"/> if the converted value too small to be
        /// represented a as <see cref="System.DateTime"/> object.</returns>
        [Pure]
        DateTime ToLocalTime(DateTime dateTime);

        /// <summary>
        /// Creates a <see cref="Task" /> that will complete after some delay.
        /// </summary>
        /// <param name="millisecondsDelay">The delay in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token to observe.</param>
        Task CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken);
    }
}
