namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

/// <summary>
/// Represents an object with the capability of invoking x13.
/// </summary>
public interface IX13Invoker
{
    /// <summary>
    /// Invokes X13 with the specified input file.
    /// </summary>
    /// <param name="x13Path">The path of the X13 directory.</param>
    /// <param name="specPath">The path to the X13 input file.</param>
    /// <param name="cancellationToken">A token used to cancel the task.</param>
    /// <returns>The exit code from calling X13.</returns>
    Task<int> Invoke(string x13Path, string specPath, CancellationToken cancellationToken);
}
