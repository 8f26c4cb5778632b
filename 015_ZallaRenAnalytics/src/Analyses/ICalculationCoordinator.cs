using System.Threading;

using ZallaRen.Communication;

namespace ZallaRen.Analytics.Analyses;

/// <summary>
/// An abstraction that represents the surface area an analysis can interact with to orchestrate its calculation.
/// </summary>
/// <remarks>
/// The engine owns and implements the lifetime of this object.
/// </remarks>
public interface ICalculationCoordinator
{
    /// <summary>
    /// Increments the progress counter.
    /// </summary>
    /// <param name="taskId">The task identifier.</param>
    /// <param name="progressIncrease">The amount to increment the progress by.</param>
    void IncrementProgress(object taskId, int progressIncrease);

    /// <summary>
    /// Gets a value indicating whether the calculation cancellation is pending.
    /// </summary>
    bool CancellationPending { get; }

    /// <summary>
    /// Gets the cancellation token.
    /// </summary>
    CancellationToken CancellationToken { get; }

    /// <summary>
    /// Gets the communication cache preference.
    /// </summary>
    CachePreference CachePreference { get; }

    /// <summary>
    /// Gets the calculation context.
    /// </summary>
    CalculationContext CalculationContext { get; }
}
