/*
 * Holds a DoCalculate flag and a Statistics2Properties value, both settable.
 */
namespace ZallaRen.Analytics.Analyses.Statistics2;

using ZallaRen.AnalyticsProperties.Analyses.Statistics2;

public sealed class Statistics2InternalSettings {
    public bool DoCalculate { get; set; }

    public Statistics2Properties Properties { get; set; }
}
