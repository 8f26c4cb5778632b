using System;
using System.Threading;

namespace ZallaRen;

/// <summary>
///     Track progress and report progress updates.
/// </summary>
public interface IProgressReportTracker : IDisposable
{
    /// <summary>
    ///     Is cancellation pending? This is an alias for
    ///     (<see cref="CancellationToken.IsCancellationRequested"/> == true).
    /// </summary>
    bool CancellationPending { get; }

    /// <summary>
    ///     Get the cancellation token.
    /// </summary>
    CancellationToken CancellationToken { get; }

    /// <summary>
    ///     Update process steps and report progress if needed.
    ///     Indicate that process has begun (if no steps).
    ///     If this is a sub process, call Tick for the parent as well.
    /// </summary>
    /// <param name="steps">Number of steps performed, i.e., 1.</param>
    void Tick(int steps);

    /// <summary>
    ///     Check process steps.
    /// </summary>
    int Steps { get; set; }

    /// <summary>
    ///     Create a sub progress tracker, and increase process steps by <paramref name="steps" /> and by 1 while performing
    ///     <paramref name="target" />.
    ///     This will count the "outstanding" process steps of this sub tracker as steps in the main (i.e., progress 4/100 + '2
    ///     out of 10 steps in the sub tracker' becomes 4.2/100).
    /// </summary>
    /// <param name="target">Number of steps in the sub tracker.</param>
    /// <param name="steps">Number of steps registered with parent.</param>
    /// <returns>Sub tracker.</returns>
    IProgressReportTracker CreateSubTracker(int target, int steps);
}
