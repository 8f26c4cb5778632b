/*
 * Maps each page layout to the number of slots it holds, e.g. Grid9 gives 9, while Section counts
 * as zero.
 */
using System;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

public static class AssetLayoutHelper
{
	public static int Count(this AssetPageLayout layout) => layout switch
	{
		AssetPageLayout.OneChart => 1,
		AssetPageLayout.VerticalSplit2 or AssetPageLayout.HorizontalSplit2 => 2,
		AssetPageLayout.SingleRightVSplit3 or AssetPageLayout.SingleLeftVSplit3 or AssetPageLayout.SingleTopHSplit3 or AssetPageLayout.SingleBottomHSplit3 => 3,
		AssetPageLayout.SingleLeftVSplit4 or AssetPageLayout.SingleTopHSplit4 or AssetPageLayout.Grid4 => 4,
		AssetPageLayout.Grid9 => 9,
		AssetPageLayout.Grid16 => 16,
		AssetPageLayout.Section => 0,
		_ => throw new ArgumentOutOfRangeException(nameof(layout), layout, null),
	};
}
