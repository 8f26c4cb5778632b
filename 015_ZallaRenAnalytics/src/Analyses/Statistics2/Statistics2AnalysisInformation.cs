namespace ZallaRen.Analytics.Analyses.Statistics2;

using ZallaRen.AnalyticsProperties;

/// <summary>
/// Describes the statistics step. It consumes single-series results and lists and passes the same
/// kinds through, but adds no output capability of its own.
/// </summary>
public sealed class Statistics2AnalysisInformation : AnalysisInformationBase {
    public override string AnalysisName => "Statistics2";

    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

    public override string DisplayName => "Statistics";

    public override string Description => "Calculate various statistics";

    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

 public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;

    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

    /// <summary>
    /// Only a newly added instance (inserted or added after another) comes here and gets the
    /// default flag; settings stored on copied or loaded instances are left alone.
    /// </summary>
    public override void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Common.Translations.Language language) {
        properties.StoreProperty("UseDefaultChannelIdForAutoMethod", true);
    }
}
