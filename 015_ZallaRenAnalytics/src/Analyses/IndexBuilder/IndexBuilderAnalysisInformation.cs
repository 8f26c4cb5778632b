using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
   /// <summary>
   /// Registration metadata: a cross-sectional analysis that combines several series.
   /// TransitiveCapabilities is None.
   /// </summary>
   public class IndexBuilderAnalysisInformation : AnalysisInformationBase
   {
      public override string AnalysisName => "IndexBuilder";

      public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.CrossSectional;

      public override string DisplayName => "Index builder";

      public override string Description => "Builds an index";

      public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.Regular;

      public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Regular;

      public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
   }
}
