using ZallaRen.AnalyticsProperties.Analyses.Smoothing;

namespace ZallaRen.Analytics.Analyses.Smoothing;

/// <summary>
/// The smoothing properties of the last calculation, with the document's variables applied, for the
/// analysis view to show.
/// </summary>
public sealed record SmoothingInternalSettings(SmoothingProperties Properties);
