/*
 * Describes the sorting analysis to the framework. It gives the analysis's names and description,
 * places it in the Transformations group, accepts time series and ordinal series, declares no
 * output capability, and passes both series kinds through.
 */
namespace ZallaRen.Analytics.Analyses.Sort;

using ZallaRen.AnalyticsProperties;

public sealed class SortAnalysisInformation : AnalysisInformationBase {
    public override string AnalysisName => "Sorting";

    public override string DisplayName => "Sorting"; //NLOC

    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;

    public override string Description => "Sort series"; //NLOC

    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;

    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
}
