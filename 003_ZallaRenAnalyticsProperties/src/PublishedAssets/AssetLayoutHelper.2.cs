using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

/// <summary>
/// Provides some helper extension methods for asset layouts in <see cref="PublishedAsset" />.
/// </summary>
[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class",
    Justification = "Contains only extension methods to assist consumption of the asset layout property")]
public static class AssetLayoutHelper
{
    /// <summary>
    /// Returns the expected number of container slots, for a given layout configuration.
    /// </summary>
    /// <param name="layout">The layout</param>
    /// <returns>The number of container slots.</returns>
    public static int Count(this AssetPageLayout layout)
    {
        // Each count is the number of slots the layout name describes; for example
        // SingleLeftVSplit4 gives 4, the same as Grid4.
        switch (layout)
        {
            case AssetPageLayout.OneChart:
                return 1;
            case AssetPageLayout.VerticalSplit2:
            case AssetPageLayout.HorizontalSplit2:
                return 2;
            case AssetPageLayout.SingleRightVSplit3:
            case AssetPageLayout.SingleLeftVSplit3:
            case AssetPageLayout.SingleTopHSplit3:
            case AssetPageLayout.SingleBottomHSplit3:
                return 3;
            case AssetPageLayout.SingleLeftVSplit4:
            case AssetPageLayout.SingleTopHSplit4:
            case AssetPageLayout.Grid4:
                return 4;
            case AssetPageLayout.Grid9:
                return 9;
            case AssetPageLayout.Grid16:
                return 16;
            // Any layout value not listed here, including one added to the enum later, throws
            // rather than defaulting to a count.
            default:
                throw new ArgumentOutOfRangeException(nameof(layout), layout, null);
        }
    }
}
