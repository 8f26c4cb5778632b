namespace ZallaRen.Analytics.Analyses.Histogram;

/// <summary>
/// Provides access to the output data of a histogram analysis.
/// </summary>
public interface IHistogramAnalysisOutputData
{
    /// <summary>
    /// Tries to get the output data for the given channel.
    /// </summary>
    /// <param name="channelId">The channel identifier.</param>
    /// <param name="data">The output data if found.</param>
    /// <returns>True if output data was found for the channel, false otherwise.</returns>
    bool TryGetOutputData(string channelId, out IHistogramChannelOutputData? data);
}
