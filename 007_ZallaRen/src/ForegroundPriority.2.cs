namespace ZallaRen;

/// <summary>
///     Priority levels for exectution in the foreground.
/// </summary>
public enum ForegroundPriority : int
{
    /// <summary>
    ///     Executed with highest priority, for example for UI response.
    /// </summary>
    Highest = 0,

    /// <summary>
    ///     Executed with normal priority, meaning UI response gets to execut inbetween.
    /// </summary>
    Normal = 1,

    /// <summary>
    ///     Execute when nothing else is in the queue.
    /// </summary>
    Background = 2,
}
