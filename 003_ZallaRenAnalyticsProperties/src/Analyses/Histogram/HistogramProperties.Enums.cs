/*
 * Declares histogram choices: output unit, normal distribution type, calculation method and
 * per-channel calculation method; in each enum the first member is the default value, zero.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.Histogram
{
    public enum HistogramOutputUnit
    {
        Relative,

        Count
    }

    public enum HistogramNormalDistributionType
    {
        None,

        Automatic,

        Manual
    }
    public enum HistogramCalculationMethod
    {
        Density,

        Cumulative
    }

    public enum HistogramChannelCalculationMethod
    {
        None,
        Uniform,
        UniformKernel,
        NormalKernel,
        Empirical,
    }
}
