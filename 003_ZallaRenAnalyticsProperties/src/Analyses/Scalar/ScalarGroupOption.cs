/*
 * Declares scalar grouping options; OneSeries, at zero, is the default value.
 */
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
    public enum ScalarGroupOption
    {
        OneSeries,

        NewGroupAfterEvery,

        Partition,

        OneSeriesPerInput
    }
}
