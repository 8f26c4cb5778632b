/*
 * String keys for entries in analysis property sets. For AnalysisName and PresentationSizeUnit,
 * the key text differs from the member name.
 */
namespace ZallaRen.Analytics.Document
{
  public static class WellKnownAnalysisProperties
  {
    public const string AnalysisName = "Analysis";

    public const string ChannelOrdinal = "ChannelOrdinal";
    public const string AnalysisDescription = "AnalysisDescription";
    public const string AnalysisComment = "AnalysisComment";

    public const string PresentationSize = "PresentationSize";
    public const string PresentationSizeUnit = "Unit";
    public const string PresentationSizeInUnit = "PresentationSizeInUnit";
    public const string IsFixedSize = "IsFixedSize";

    public const string DocumentName = "DocumentName";
    /// <summary>
    /// ChartPresentationInformationBase stores the data language under this same literal.
    /// </summary>
    public const string DataLanguage = "DataLanguage";
  }
}
