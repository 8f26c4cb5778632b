/*
 * Bundles a created chart with its link, thumbnail bytes and resource ids.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.WpfClient.PublishedAssets
{
    /// <summary>
    /// Record equality compares Thumbnail and ResourceIds by reference, not by contents.
    /// </summary>
    public record CreateChartResourceResult(ChartResource Chart, Uri Link, byte[] Thumbnail, IEnumerable<string> ResourceIds);
}
