/*
 * Describes the index builder analysis to the framework with fixed values: its name, label,
 * description, group, and that it takes and produces time series while reporting no transitive
 * capability.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
   public class IndexBuilderAnalysisInformation : AnalysisInformationBase
   {
      /// <summary>
      /// Kept separate from DisplayName, which holds the readable label shown below.
      /// </summary>
      public override string AnalysisName => "IndexBuilder";

      public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Calculus;

      public override string DisplayName => "Index builder";

      public override string Description => "Builds an index";

      public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

      public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries;

      public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
   }
}
