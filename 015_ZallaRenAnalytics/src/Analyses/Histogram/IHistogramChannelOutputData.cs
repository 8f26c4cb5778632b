using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Histogram;

/// <summary>
/// Output data of a single histogram channel.
/// </summary>
public interface IHistogramChannelOutputData
{
    /// <summary>
    /// Gets the standard deviation.
    /// </summary>
    ObservationValue StandardDeviation { get; }

    /// <summary>
    /// Gets the mean.
    /// </summary>
    ObservationValue Mean { get; }

    /// <summary>
    /// Gets the width of a bin.
    /// </summary>
    ObservationValue BinWidth { get; }
}
