/*
 * Holds string constants that name user access rights, split into a group for API access and a
 * group for features.
 */
namespace ZallaRen.AccountSettings;


public static class WellKnownUserAccessNames
{
    /// <summary>
    /// Each value comes from nameof, so it equals the constant's own name, and renaming a constant
    /// also changes its string value.
    /// </summary>
    public const string ApiSearch = nameof(ApiSearch);
    public const string ApiEntity = nameof(ApiEntity);
    public const string ApiRevisions = nameof(ApiRevisions);

    public const string FeatureTalrotro = nameof(FeatureTalrotro);
    public const string FeatureCyveLia = nameof(FeatureCyveLia);
    public const string FeatureSdmx = nameof(FeatureSdmx);
    public const string FeatureRevisions = nameof(FeatureRevisions);
    public const string FeatureExportChartAnimation = nameof(FeatureExportChartAnimation);
    public const string FeatureLanguageChinese = nameof(FeatureLanguageChinese);
    public const string FeatureLanguageJapanese = nameof(FeatureLanguageJapanese);
    public const string FeatureInternalTools = nameof(FeatureInternalTools);
}
