using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.RollingPrincipalComponent;

/// <summary>
/// Settings for <see cref="RollingPrincipalComponentAnalysis"/>.
/// </summary>
public interface IRollingPCASettings
{
    /// <summary>
    /// Gets or sets the frequency to use in the analysis. If set to <see langword="null" /> the input data will be checked for the specified frequency.
    /// If that fails an error will be returned.
    /// </summary>
    SeriesCalendarFrequency Frequency { get; set; }

    /// <summary>
    /// Gets or sets the inclusion title generator result.
    /// </summary>
    TitleGeneratorResult IncludedTitleGeneratorResult { get; set; }
}
