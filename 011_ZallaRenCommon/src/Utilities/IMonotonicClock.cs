using System;
namespace ZallaRen.Common.Utilities;

/// <summary>
/// Use for measuring intervals. Unlike wall-clock time, it does not jump when the system clock
/// changes.
/// </summary>
public interface IMonotonicClock
{
  /// <summary>
  /// Gets the number of milliseconds that have elapsed since the monotonic clock started.
  /// </summary>
  long TickCount64 { get; }

  /// <summary>
  /// Gets the amount of elapsed time since the monotonic clock started.
  /// </summary>
  TimeSpan Elapsed { get; }
}
