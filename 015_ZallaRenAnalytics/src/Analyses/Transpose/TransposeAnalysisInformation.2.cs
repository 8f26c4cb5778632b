/*
 * Describes the transpose analysis to the framework: its name, group, display texts and that it
 * takes and produces ordinal data, with no transitive capability. When the analysis is added,
 * SetupAnalysisProperties stores a freshly created base output id, which TransposeAnalysis uses as
 * the prefix of its output series ids, and a TitleComponents channel list holding one component
 * that is already marked included.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.AnalyticsProperties.Expressions;
using ZallaRen.Common;
using ZallaRen.Common.Increments;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Analytics.Analyses.Transpose
{
    public class TransposeAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "Transpose";
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistic;
        public override string DisplayName => "Transpose";
        public override string Description => "Transpose a set of ordinal data";

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.Ordinal;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Ordinal;

        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;

        public override void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language)
        {
            // A new channel id is created for each added analysis, so output series ids of
            // different transpose analyses do not share a prefix.
            properties.StoreProperty("BaseOutputId", Manuscript.CreateChannelId());

            // The component is named after the option's enum text and marked included, then stored
            // as the only entry of the TitleComponents channel list.
            AnalysisChannelProperties title = ManuscriptPropertiesBase.CreateChannelProperties(TitleOptions.IncludeSeriesDescription.ToString());
            title.StoreProperty("IsIncluded", true);
            AnalysisChannelProperties titleChannelProperties = ManuscriptPropertiesBase.CreateChannelProperties();
            titleChannelProperties.StoreChannelProperties(title);

            properties.StoreProperty("TitleComponents", titleChannelProperties.ManuscriptPropertyStore);
        }
    }
}
