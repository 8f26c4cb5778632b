/*
 * Holds the working state of a Scalar2 analysis: its properties, a calculated flag, intermediate
 * channel results and per-calculation settings grouped by string key, the common title components
 * and the meta keys to leave out of labels.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;

namespace ZallaRen.Analytics.Analyses.Scalar2;

public class InternalScalar2Settings
{
    public Scalar2Properties Properties { get; set; } = null;
    public bool IsCalculated { get; set; } = false;

    public Dictionary<string, List<ChannelCalculationResult>> PerInputIntermediate { get; } = new Dictionary<string, List<ChannelCalculationResult>>();
    public Dictionary<string, List<PerCalculationSettings>> PerCalculationIntermediate { get; } = new Dictionary<string, List<PerCalculationSettings>>();
    public List<Analyses.Scalar.TitleComponent> CommonTitleComponents { get; set; } = new List<Analyses.Scalar.TitleComponent>();
    public HashSet<string> KeysToExcludeFromLabel { get; set; } = new HashSet<string>();
}
