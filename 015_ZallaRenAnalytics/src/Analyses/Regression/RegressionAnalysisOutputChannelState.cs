using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.Numerical;
using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// Provides information about the output channels produced by the regression analysis.
/// </summary>
public sealed class RegressionAnalysisOutputChannelState
{
    private readonly Dictionary<string, List<ChannelCalculationResult>> m_coefficients = [];
    private readonly Dictionary<string, List<ChannelCalculationResult>> m_pvalues = [];
    private readonly Dictionary<string, List<ChannelCalculationResult>> m_tvalues = [];

    /// <summary>
    /// Gets or sets the calculated regression channel.
    /// </summary>
    public ChannelCalculationResult? RegressionChannelResult { get; set; }

    /// <summary>
    /// Gets or sets the calculated residuals channel.
    /// </summary>
    public ChannelCalculationResult? ResidualsChannelResult { get; set; }

    /// <summary>
    /// Gets or sets the calculated upper standard deviation band (+1sd) channel.
    /// </summary>
    public ChannelCalculationResult? UpperStdDevChannelResult { get; set; }

    /// <summary>
    /// Gets or sets the calculated lower standard deviation band (-1sd) channel.
    /// </summary>
    public ChannelCalculationResult? LowerStdDevChannelResult { get; set; }

    /// <summary>
    /// Gets or sets the calculated upper forecast confidence band channel.
    /// </summary>
    public ChannelCalculationResult? UpperConfidenceBand { get; set; }

    /// <summary>
    /// Gets or sets the calculated lower forecast confidence band channel.
    /// </summary>
    public ChannelCalculationResult? LowerConfidenceBand { get; set; }

    /// <summary>
    /// Gets or sets the calculated coefficient channels.
    /// </summary>
    public ChannelCalculationResult? Coefficients { get; set; }

    /// <summary>
    /// Gets or sets the calculated R^2 statistics channel.
    /// </summary>
    public ChannelCalculationResult? R2 { get; set; }

        /// <summary>
    /// Gets or sets the calculated DurbinWatson statistics channel.
    /// </summary>
    public ChannelCalculationResult? DurbinWatson { get; set; }

    /// <summary>
    /// Gets or sets the calculated Schwartz statistics channel.
    /// </summary>
    public ChannelCalculationResult? Schwarz { get; set; }

    /// <summary>
    /// Keeps per-model output series for coefficient, p-value and t-value channels; a dependant
    /// channel is always placed first, independents follow in the order they were added.
    /// </summary>
    public void AddModelOutputSeries(string modelId, ChannelCalculationResult channel, bool isDependant, RollingRegressionOutputChannelType type)
    {
        Dictionary<string, List<ChannelCalculationResult>> dictionary = GetTargetDictionary(type);

        // The list for a model is created on first use, so callers never need to register a model
        // beforehand.
        if (!dictionary.TryGetValue(modelId, out List<ChannelCalculationResult>? dependantResult))
        {
            dependantResult = [];
            dictionary.Add(modelId, dependantResult);
        }

        if (isDependant)
        {
            // Inserting at index 0 keeps the dependant at the front even if independents were
            // added earlier; a second dependant for the same model would push the first one to
            // index 1.
            dependantResult.Insert(0, channel);
        }
        else
        {
            dependantResult.Add(channel);
        }
    }

    /// <summary>
    /// Any type other than Coefficient, PValue or TValue throws ArgumentOutOfRangeException.
    /// </summary>
    private Dictionary<string, List<ChannelCalculationResult>> GetTargetDictionary(RollingRegressionOutputChannelType type)
    {
        return type switch
        {
            RollingRegressionOutputChannelType.Coefficient => m_coefficients,
            RollingRegressionOutputChannelType.PValue => m_pvalues,
            RollingRegressionOutputChannelType.TValue => m_tvalues,
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown channel type."),
        };
    }

    /// <summary>
    /// Returns the stored list itself, so changes by the caller alter the state; an unknown model
    /// yields a fresh empty list instead of null.
    /// </summary>
    public IList<ChannelCalculationResult> GetOutputSeriesForModel(string modelId, RollingRegressionOutputChannelType type)
    {
        ArgumentNullExceptionEx.ThrowIfNull(modelId);

        if (GetTargetDictionary(type).TryGetValue(modelId, out List<ChannelCalculationResult>? dependantResult))
        {
            return dependantResult;
        }
        
        return [];
    }
}
