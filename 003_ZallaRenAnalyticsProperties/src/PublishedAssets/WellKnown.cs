/*
 * Declares well-known asset resource kinds and page layouts; layouts take their numbers by
 * position, from OneChart at zero through Section at twelve.
 */
namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    public enum WellKnownAssetResource
    {
        Chart,
        Document,
        DocumentInput,
        Series
    }

    public enum AssetPageLayout
    {
        OneChart,
        VerticalSplit2,
        HorizontalSplit2,
        SingleRightVSplit3,
        SingleLeftVSplit3,
        SingleTopHSplit3,
        SingleBottomHSplit3,
        SingleLeftVSplit4,
        SingleTopHSplit4,
        Grid4,
        Grid9,
        Grid16,
        Section,
    }
}
