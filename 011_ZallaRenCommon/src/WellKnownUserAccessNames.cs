/*
 * Collects user access names as string constants, so callers compare against one shared spelling.
 * Unlike the help topics, each value repeats its constant name exactly, including case, as in
 * ApiSearch or FeatureLegacyWebAPISearchLimit. Being const, each value is compiled into every
 * assembly that refers to it.
 */
namespace ZallaRen.Common
{
    /// <summary>
    /// Well-known user access names.
    /// </summary>
    public static class WellKnownUserAccessNames
    {
        /// <summary>
        /// The three names starting with "Api" come first, followed by those starting with
        /// "Feature".
        /// </summary>
        public const string ApiSearch = "ApiSearch";
        public const string ApiEntity = "ApiEntity";
        public const string ApiRevisions = "ApiRevisions";
        public const string FeatureTalrotro = "FeatureTalrotro";
        public const string FeatureCyveLia = "FeatureCyveLia";
        public const string FeatureSdmx = "FeatureSdmx";
        public const string FeatureRevisions = "FeatureRevisions";
        public const string FeatureExportChartAnimation = "FeatureExportChartAnimation";
        public const string FeatureLanguageChinese = "FeatureLanguageChinese";
        public const string FeatureLanguageJapanese = "FeatureLanguageJapanese";
        public const string FeatureInternalTools = "FeatureInternalTools";
        public const string FeatureMacroActivity = "FeatureMacroActivity";
        public const string FeaturePublishAsset = "FeaturePublishAsset";
        public const string FeatureAmplifyDataExplorer = "FeatureAmplifyDataExplorer";
        public const string FeatureAmplifyAssetConsumer = "FeatureAmplifyAssetConsumer";
        public const string FeatureAmplifyDataExplorerDownload = "FeatureAmplifyDataExplorerDownload";
        public const string FeatureAmplifyDownloadInAnalysis = "FeatureAmplifyDownloadInAnalysis";
        public const string FeatureAnalyticsVariables = "FeatureAnalyticsVariables";
        public const string FeatureExternalAIAllowed = "FeatureExternalAIAllowed";
        public const string FeatureQuanovelPremium = "FeatureQuanovelPremium";
        public const string FeatureTimeSeriesSearch2 = "FeatureTimeSeriesSearch2";
        public const string FeatureAmplifyAdmin = "FeatureAmplifyAdmin";
        /// <summary>
        /// Renaming a constant with refactoring tools leaves its string literal unchanged. The
        /// value must be edited as well to keep the name-equals-value pattern.
        /// </summary>
        public const string FeatureLegacyWebAPISearchLimit = "FeatureLegacyWebAPISearchLimit";
    }
}
