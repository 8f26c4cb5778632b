/*
 * Lists API and feature access names as string constants. Each value comes from nameof, so it
 * equals its identifier. Renaming a constant therefore changes the string, and anything that
 * stores or compares these names would need the same change.
 */
namespace ZallaRen.Common
{
	/// <summary>
	/// see also WellKnownClaimTypes
	/// </summary>
	public static class WellKnownUserAccessNames
	{
		/* ----------------------------------------------------------------------------------------- */
		// API access

		public const string ApiSearch = nameof(ApiSearch);
		public const string ApiEntity = nameof(ApiEntity);
		public const string ApiRevisions = nameof(ApiRevisions);

		/* ----------------------------------------------------------------------------------------- */
		// Feature access

		public const string FeatureTalrotro = nameof(FeatureTalrotro);
		/// <summary>
		/// Talrotro and CyveLia also name SeriesProviderSourceMaskFlags members, but nothing here
		/// ties the two together.
		/// </summary>
		public const string FeatureCyveLia = nameof(FeatureCyveLia);
		public const string FeatureSdmx = nameof(FeatureSdmx);

		public const string FeatureRevisions = nameof(FeatureRevisions);

		public const string FeatureExportChartAnimation = nameof(FeatureExportChartAnimation);

		/// <summary>
		/// Each language has its own access name, so adding a language means adding a constant.
		/// </summary>
		public const string FeatureLanguageChinese = nameof(FeatureLanguageChinese);
		public const string FeatureLanguageJapanese = nameof(FeatureLanguageJapanese);

		public const string FeatureInternalTools = nameof(FeatureInternalTools);

		public const string FeatureMacroActivity = nameof(FeatureMacroActivity);

		public const string FeaturePublishAsset = nameof(FeaturePublishAsset);
		/// <summary>
		/// The Amplify names are independent strings; in this code, holding one implies nothing
		/// about the others.
		/// </summary>
		public const string FeatureAmplifyDataExplorer = nameof(FeatureAmplifyDataExplorer);
		public const string FeatureAmplifyAssetConsumer = nameof(FeatureAmplifyAssetConsumer);
		public const string FeatureAmplifyDataExplorerDownload = nameof(FeatureAmplifyDataExplorerDownload);
		public const string FeatureAmplifyDownloadInAnalysis = nameof(FeatureAmplifyDownloadInAnalysis);

		public const string FeatureAnalyticsVariables = nameof(FeatureAnalyticsVariables);

		public const string FeatureExternalAIAllowed = nameof(FeatureExternalAIAllowed);

		public const string FeatureQuanovelPremium = nameof(FeatureQuanovelPremium);

		public const string FeatureAITimeSeriesSearch = nameof(FeatureAITimeSeriesSearch);
	}
}
