/*
 * Describes the Transpose analysis to the framework: its name, group and description, and that it
 * takes and produces ordinal series while passing no capability through. When the analysis is
 * added, it also seeds its stored properties.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.Transpose
{
	public class TransposeAnalysisInformation : AnalysisInformationBase
	{
		public override string AnalysisName => "Transpose";

		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.SeriesOperations;

		public override string DisplayName => "Transpose";

		public override string Description => "Transpose a set of ordinal data";

		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;

    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.OrdinalSeries;

		public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;

		/// <summary>
		/// Each new analysis gets a fresh base id, which TransposeAnalysis uses as the prefix of
		/// its output series ids. It also gets a title-component container holding one entry, keyed
		/// by the SeriesName option name, that starts out included.
		/// </summary>
		public override void SetupAnalysisProperties(AnalysisAddOperation operation,
			AnalysisProperties properties, Language language)
		{
      properties.StoreProperty(nameof(TransposeProperties.BaseOutputId), Manuscript.CreateChannelId());
      var titleProperties = ManuscriptPropertiesBase.CreateChannelProperties(TitleOptions.SeriesName.ToString());
      titleProperties.StoreProperty(nameof(TransposeChannelProperties.IsIncluded), true);
      var titleContainer = ManuscriptPropertiesBase.CreateChannelProperties();
      titleContainer.StoreChannelProperties(titleProperties);
      properties.StoreProperty(nameof(TransposeProperties.TitleComponents),
        titleContainer.ManuscriptPropertyStore);
		}
	}
}
