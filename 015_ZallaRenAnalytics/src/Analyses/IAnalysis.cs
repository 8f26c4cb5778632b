using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses;

/// <summary>
/// Describes the state of the analysis calculation state machine.
/// </summary>
public enum CalculationState
{
    /// <summary>
    /// The calculation is announced or running, but the analysis is not ready to calculate yet due to missing input data.
    /// If data is missing, the analysis engine will individually calculate all analyses in <see cref="PendingAnnouncement"/> state.
    /// </summary>
    PendingAnnouncement,

    /// <summary>
    /// The calculation is announced or running and the analysis is ready to start calculation.
    /// </summary>
    PendingCalculation,

    /// <summary>
    /// The calculation has been started or completed and the analysis is currently not doing any calculations.
    /// </summary>
    Idle,

    /// <summary>
    /// The calculation is announced or running, but the analysis is unable to calculate because of an input error.
    /// </summary>
    Error,
}

/// <summary>
/// Describes the state of the analysis calculation state machine.
/// </summary>
public enum CalculationResultState
{
    /// <summary>
    /// The calculation is running but the result has not been announced yet.
    /// </summary>
    Unannounced,

    /// <summary>
    /// The <see cref="IAnalysis.DoAnnounce"/> method has been called so results have been announced and <see cref="IAnalysis.DoCalculate"/> calls can be expected soon.
    /// </summary>
    Announced,

    /// <summary>
    /// The results are ready to be retrieved i.e. <see cref="IAnalysis.DoCalculate"/> has been called.
    /// </summary>
    Ready,
}

/// <summary>
/// Represents an analysis that that can be added to the <see cref="AnalysisEngine"/>.
/// </summary>
public interface IAnalysis
{
    /// <summary>
    /// Gets the information about this analysis.
    /// </summary>
    IAnalysisInformation AnalysisInformation { get; }

    /// <summary>
    /// Gets a value indicating whether the analysis must have input data for the correct results to be announced.
    /// </summary>
    /// <remarks>
    /// If this value is true, analysis engine will schedule an additional <see cref="DoCalculate"/> call for inputs if required for an announce.
    /// It may be possible to announce without data e.g. PCA might be able to predict number of outputs.
    /// </remarks>
    bool NeedDataForAnnouncement { get; }

    /// <summary>
    /// Signals that the analysis should calculate the announcement which is results that can be expected without knowing the inputs.
    /// </summary>
    /// <param name="coordinator">The calculation coordinator.</param>
    /// <param name="taskId">Unique ID to indicate to client.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="inputData">The input calculation result.</param>
    /// <param name="result">The calculation result.</param>
    /// <returns>
    /// True if the announce may provide missing input data to identify the output, false if provide data would have no effect on the announce.
    /// <para>This does provide some context for engine callers (i.e. the <see cref="CalculationCoordinator"/>) if the input calculation should be triggered.</para>
    /// </returns>
    Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result);

    /// <summary>
    /// Calculate the analysis.
    /// </summary>
    /// <param name="coordinator">The calculation coordinator.</param>
    /// <param name="taskId">Unique ID to indicate to client.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="inputData">The input calculation result.</param>
    /// <param name="result">The calculation result.</param>
    /// <returns>True if the calculation was successful; false otherwise.</returns>
    Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result);
}
