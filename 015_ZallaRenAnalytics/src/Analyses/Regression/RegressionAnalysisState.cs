using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// The state of the regression analysis calculated off instance of the <see cref="BasicRegressionAnalysisCalculator"/> class.
/// </summary>
public class RegressionAnalysisState
{
    /// <summary>
    /// Gets the actual conditioned input calendar.
    /// </summary>
    public Dictionary<string, InternalChannelSettings> ActualInputChannelSettings { get; } = [];

    /// <summary>
    /// Gets or sets the properties of the analysis.
    /// </summary>
    public object? Properties { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether calculations for this analysis should not be overwritten by analyses with lower priority.
    /// </summary>
    public bool DoNotRecalculate { get; set; } = false;

    /// <summary>
    /// Gets a dictionary of output settings, based on the state object which is specific for each channel.
    /// </summary>
    /// <value>The output settings.</value>
    public Dictionary<string, RegressionAnalysisOutputChannelState> OutputSettings { get; } = [];

    /// <summary>
    /// Gets a dictionary of all the channels which are not part of the regression analysis but instead simply new channels which will be calculated using some other algorithm.
    /// </summary>
    public Dictionary<string, ChannelCalculationResult> PassThroughChannels { get; } = [];

    /// <summary>
    /// Gets or sets a value indicating whether the calendar returned must otherwise cover the full input calendar for existing channels,
    /// regardless of the current visible length. Otherwise, only previous calendar values will be returned.
    /// </summary>
    public bool CoverFullInputCalendar { get; set; }
}
