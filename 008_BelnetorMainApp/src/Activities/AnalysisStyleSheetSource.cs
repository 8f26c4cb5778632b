namespace ZallaRen.AnalyticsProperties.Stylesheet;

/// <summary>
/// What a new style sheet starts from: the style sheet made from a document's presentation or
/// primary analysis, and the name of that analysis.
/// </summary>
public sealed record AnalysisStyleSheetSource(AnalysisStyleSheet StyleSheet, string? AnalysisName);
